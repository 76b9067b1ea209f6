using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// The children go at the end of the frame, as Destroy does.
	/// </summary>
	public static void DestroyAllChildren(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// The children are gone before the next line runs.
	/// </summary>
	public static void DestroyAllChildrenImmediate(this Transform transform)
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}
}
