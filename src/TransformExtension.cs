using System.Collections.Generic;
using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// Destroys every child object of the transform at once, so children added next are the only
	/// ones counted.
	/// </summary>
	public static void DestroyChildren(this Transform transform)
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// The direct children whose object is on the given layer, in child order.
	/// </summary>
	public static List<Transform> GetChildrenByLayerIndex(this Transform transform, int layerIndex)
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.layer == layerIndex)
			{
				children.Add(child);
			}
		}
		return children;
	}
}
