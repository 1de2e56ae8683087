// Stand-in for UnityEngine.Gizmos: editor drawing, no-ops here.
namespace UnityEngine
{
	/// <summary>Editor gizmo drawing; draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
