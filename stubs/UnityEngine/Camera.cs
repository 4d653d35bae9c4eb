// Stand-in for the Unity engine (not rebuilt): Camera (no rendering; screen and world points map one to one),
// Ray, RaycastHit, Physics and Physics2D (no physics engine: a ray or a point hits the enabled box colliders of
// the running objects, boxes placed at their object's position, unturned and unscaled; a ray hits an upright capsule
// collider as the box around it, of Unity's default radius 0.5).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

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
		/// <summary>Every enabled BoxCollider or CapsuleCollider of a running object that the ray enters (from in front of it).</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					CapsuleCollider capsule = c as CapsuleCollider;
					Collider collider = box ?? (Collider)capsule;
					if (collider == null || collider.destroyed || !collider.enabled) continue;
					Vector3 center = box != null ? box.center : capsule.center;
					Vector3 size = box != null ? box.size : new Vector3(1f, capsule.height, 1f);
					float t;
					if (Enters(ray, go.transform.position + center, size * 0.5f, out t))
						hits.Add(new RaycastHit { point = ray.origin + ray.direction * t, collider = collider });
				}
			}
			return hits.ToArray();
		}

		// The slab test: the distance at which the ray enters the box, if it does.
		static bool Enters(Ray ray, Vector3 center, Vector3 half, out float enter)
		{
			float near = 0f, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { center.x - half.x, center.y - half.y, center.z - half.z };
			float[] hi = { center.x + half.x, center.y + half.y, center.z + half.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { enter = 0f; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
				if (near > far) { enter = 0f; return false; }
			}
			enter = near;
			return true;
		}
	}

	public static class Physics2D
	{
		/// <summary>Fills results with the enabled BoxCollider2Ds of running objects that hold the point; their count.</summary>
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
		{
			int n = 0;
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					BoxCollider2D box = c as BoxCollider2D;
					if (box == null || box.destroyed || !box.enabled || n >= results.Length) continue;
					Vector3 at = go.transform.position;
					if (System.Math.Abs(point.x - at.x - box.offset.x) <= box.size.x * 0.5f
						&& System.Math.Abs(point.y - at.y - box.offset.y) <= box.size.y * 0.5f)
						results[n++] = box;
				}
			}
			return n;
		}
	}
}
