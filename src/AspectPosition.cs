using UnityEngine;

/// <summary>
/// Places the object at a local position blended between its 16:9 and 4:3 layouts by screen aspect.
/// </summary>
public class AspectPosition : MonoBehaviour {
	public Vector3 position16x9;
	public Vector3 position4x3;

	public void UpdatePosition() {
		transform.localPosition = Helpers.LerpVectorByAspects(position16x9, position4x3);
	}
}
