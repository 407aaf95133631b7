// Stand-in for UnityEngine (Unity engine): box colliders, rigidbodies under gravity, ray casts and overlap spheres.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// The base collider gives a zero-size box at its position in this stub, while Unity's
		/// bounds cover the collider's real shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);

		// The world box that holds the rotated, scaled collider, as Unity's bounds.
		public override Bounds bounds {
			get {
				Vector3 half = Vector3.Scale(transform.localScale, size) * 0.5f;
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(half.x, 0, 0), y = r * new Vector3(0, half.y, 0), z = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
				                              Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y),
				                              Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;

		internal void Step(float dt) {
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Colliders() {
			var list = new List<Collider>();
			foreach (GameObject go in Engine.Live())
				if (go.active)
					foreach (Component c in go.GetComponents(typeof(Collider)))
						if (((Collider) c).enabled) list.Add((Collider) c);
			return list;
		}

		// The nearest collider along the ray, leaving out those the ray starts inside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = distance;
			bool hit = false;
			foreach (Collider c in Colliders()) {
				// The ray is tested against the world-aligned bounds box, so a rotated BoxCollider
				// can be hit in its corners where Unity, which tests the rotated box itself, would
				// miss.
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float enter;
				if (!Enter(b, origin, d, out enter) || enter > nearest) continue;
				nearest = enter;
				hit = true;
				hitInfo.collider = c;
				hitInfo.distance = enter;
				hitInfo.point = origin + d * enter;
			}
			return hit;
		}

		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float enter) {
			float tMin = 0, tMax = float.MaxValue;
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(along[i]) < 1e-8f) {
					if (from[i] < min[i] || from[i] > max[i]) { enter = 0; return false; }
					continue;
				}
				float t1 = (min[i] - from[i]) / along[i], t2 = (max[i] - from[i]) / along[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			enter = tMin;
			return tMin <= tMax;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			var found = new List<Collider>();
			foreach (Collider c in Colliders()) {
				// This is also checked against the bounds box, not against the collider's shape as
				// in Unity.
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((closest - position).magnitude <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
