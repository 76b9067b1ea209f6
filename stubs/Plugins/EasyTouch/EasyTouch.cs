// Stand-in for the EasyTouch input plug-in: only its scene object and static Instance.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public static EasyTouch Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
