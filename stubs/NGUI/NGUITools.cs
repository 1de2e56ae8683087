// Stands in for NGUI's NGUITools: helpers to add UI children and find the UI root.
using UnityEngine;

/// <summary>
/// UI hierarchy helpers.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// A copy of prefab placed under parent at the parent's origin, unrotated and unscaled, keeping
	/// the prefab's name.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent.transform);
		go.name = prefab.name;
		Transform t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// The topmost object above go (go itself when it has no parent).
	/// </summary>
	public static GameObject GetRoot(GameObject go)
	{
		return go.transform.root.gameObject;
	}
}
