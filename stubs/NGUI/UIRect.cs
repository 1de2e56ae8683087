// Stands in for NGUI's UIRect: the common base of widgets and panels (alpha, edges, cached game object).
using UnityEngine;

/// <summary>
/// Something on the UI with an alpha and four edges that other widgets can anchor to.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }

	public abstract float alpha { get; set; }

	/// <summary>
	/// Centres of the left, top, right and bottom edges, in the space of relativeTo (world space when null).
	/// </summary>
	public abstract Vector3[] GetSides(Transform relativeTo);

	/// <summary>
	/// The four edge centres of a box of the given size around this transform's origin.
	/// </summary>
	protected Vector3[] SidesOf(float w, float h, Transform relativeTo)
	{
		Vector3[] sides = new Vector3[4];
		sides[0] = new Vector3(-w * 0.5f, 0f, 0f);
		sides[1] = new Vector3(0f, h * 0.5f, 0f);
		sides[2] = new Vector3(w * 0.5f, 0f, 0f);
		sides[3] = new Vector3(0f, -h * 0.5f, 0f);
		for (int i = 0; i < 4; i++)
		{
			sides[i] = transform.TransformPoint(sides[i]);
			if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		}
		return sides;
	}
}
