/*
 * Pushes the inspector's offset and distance to global shader values every frame, also in edit
 * mode, while enableCurve is set. It turns the _CURVE_ON keyword on at enable and always turns it
 * off at disable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CurveVortex : MonoBehaviour
{
	public bool enableCurve;
	public Vector4 offset;
	public float distance;

	void OnEnable()
	{
		if(enableCurve)
		{
			Shader.EnableKeyword ("_CURVE_ON");
			Shader.SetGlobalVector("_QOffset", offset);
			Shader.SetGlobalFloat("_Dist", distance);
		}
	}

	void Update()
	{
		if(enableCurve)
		{
			Shader.SetGlobalVector("_QOffset", offset);
			Shader.SetGlobalFloat("_Dist", distance);
		}
	}

	void OnDisable()
	{
		Shader.DisableKeyword ("_CURVE_ON");
	}
}
