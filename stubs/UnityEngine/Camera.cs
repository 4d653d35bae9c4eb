// Stand-in for the Unity engine (not rebuilt): Camera (no rendering; screen and world points map one to one),
// Ray, RaycastHit, Physics and Physics2D (no physics: a ray hits nothing).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The running camera tagged "MainCamera", else the first running camera; null if none.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam == null || cam.destroyed || !cam.enabled) continue;
						if (go.CompareTag("MainCamera")) return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public static class Physics2D
	{
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results) { return 0; }
	}
}
