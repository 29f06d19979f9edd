// Stand-in for the Unity engine's colliders: they keep their settings and simulate nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }
}
