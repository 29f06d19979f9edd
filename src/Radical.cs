// Transform helpers.
using UnityEngine;

public static class Radical
{
	/// <summary>
	/// Depth-first: each child, then its whole subtree, before the next sibling; inactive children
	/// count too, and null means no match.
	/// </summary>
	public static Transform FindChildIncludingDeactivated(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child;

			Transform found = FindChildIncludingDeactivated(child, name);
			if (found != null)
				return found;
		}
		return null;
	}
}
