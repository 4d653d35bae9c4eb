// Stand-in for the Unity engine (not rebuilt): colliders (plain holders; no physics).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
	}

	public class Collider2D : Behaviour { }
}
