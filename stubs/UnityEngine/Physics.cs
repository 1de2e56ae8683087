// Stand-in for UnityEngine's colliders (state only: no physics runs).
namespace UnityEngine
{
	/// <summary>Collider: enabled flag.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>Box collider.</summary>
	public class BoxCollider : Collider { }
}
