// A stand-in for the Unity engine: plain physics. Colliders are axis-aligned boxes or spheres
// around their transform; overlaps send trigger and collision messages (see Engine.Step);
// OverlapSphere and Raycast test those shapes. Rigidbody and CharacterController move at once;
// there are no other dynamics and the ground is flat.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}

		public bool isTrigger;

		// The shape in world space.
		internal virtual Shape GetShape () { return Shape.Sphere (transform.position, 0f); }

		internal static Vector3 Offset (Transform t, Vector3 center) { return t.position + t.rotation * center; }
	}

	// An axis-aligned box (center, half extents) or a sphere (center, radius).
	internal struct Shape
	{
		public bool box;
		public Vector3 center, half;
		public float radius;

		public static Shape Box (Vector3 center, Vector3 half) { return new Shape { box = true, center = center, half = half }; }
		public static Shape Sphere (Vector3 center, float radius) { return new Shape { center = center, radius = radius }; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape GetShape () {
			return Shape.Box (Offset (transform, center), new Vector3 (Math.Abs (size.x) / 2, Math.Abs (size.y) / 2, Math.Abs (size.z) / 2));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Shape GetShape () { return Shape.Sphere (Offset (transform, center), radius); }
	}

	// A collider (a sphere of its radius) that is moved by script, always on the flat ground.
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		public bool isGrounded { get { return true; } }

		internal override Shape GetShape () { return Shape.Sphere (transform.position, radius); }

		public void Move (Vector3 motion) { transform.position = transform.position + motion; }

		// Moves speed * deltaTime; the upward part of speed is ignored.
		public bool SimpleMove (Vector3 speed) {
			transform.position = transform.position + new Vector3 (speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		// Kept as set; nothing integrates it.
		public Vector3 velocity;
		// Forces are recorded only.
		internal readonly List<Vector3> forces = new List<Vector3> ();

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition (Vector3 position) { transform.position = position; }

		public void AddForce (Vector3 force) { forces.Add (force); }

		public void AddRelativeForce (Vector3 force) { forces.Add (transform.rotation * force); }
	}

	// What OnCollisionEnter receives: the other side.
	public class Collision
	{
		readonly Collider other;

		internal Collision (Collider other) { this.other = other; }

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal Vector3 hitPoint;
		internal float hitDistance;

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
	}

	public static class Physics
	{
		// Enabled colliders on active scene objects whose shape touches the sphere (triggers too).
		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			List<Collider> found = new List<Collider> ();
			foreach (Collider c in Engine.ActiveColliders ())
				if (SphereTouches (position, radius, c.GetShape ())) found.Add (c);
			return found.ToArray ();
		}

		// The nearest collider along the ray within maxDistance (triggers too). A collider that
		// holds the origin is not hit, as in Unity.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool any = false;
			float best = maxDistance;
			foreach (Collider c in Engine.ActiveColliders ()) {
				float t;
				if (!RayHits (origin, dir, c.GetShape (), out t) || t > best) continue;
				any = true;
				best = t;
				hitInfo.hitCollider = c;
				hitInfo.hitDistance = t;
				hitInfo.hitPoint = origin + dir * t;
			}
			return any;
		}

		internal static bool Overlap (Shape a, Shape b) {
			if (a.box && b.box) {
				Vector3 d = a.center - b.center;
				return Math.Abs (d.x) <= a.half.x + b.half.x && Math.Abs (d.y) <= a.half.y + b.half.y && Math.Abs (d.z) <= a.half.z + b.half.z;
			}
			if (a.box) return SphereTouches (b.center, b.radius, a);
			return SphereTouches (a.center, a.radius, b);
		}

		static bool SphereTouches (Vector3 center, float radius, Shape s) {
			if (s.box) {
				Vector3 min = s.center - s.half, max = s.center + s.half;
				Vector3 closest = new Vector3 (Mathf.Clamp (center.x, min.x, max.x), Mathf.Clamp (center.y, min.y, max.y), Mathf.Clamp (center.z, min.z, max.z));
				return (closest - center).sqrMagnitude <= radius * radius;
			}
			float r = radius + s.radius;
			return (s.center - center).sqrMagnitude <= r * r;
		}

		static bool RayHits (Vector3 o, Vector3 d, Shape s, out float t) {
			t = 0;
			if (s.box) {
				Vector3 min = s.center - s.half, max = s.center + s.half;
				if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z) return false;
				float tMin = 0f, tMax = float.PositiveInfinity;
				if (!Slab (o.x, d.x, min.x, max.x, ref tMin, ref tMax)) return false;
				if (!Slab (o.y, d.y, min.y, max.y, ref tMin, ref tMax)) return false;
				if (!Slab (o.z, d.z, min.z, max.z, ref tMin, ref tMax)) return false;
				t = tMin;
				return true;
			}
			Vector3 oc = o - s.center;
			float cc = oc.sqrMagnitude - s.radius * s.radius;
			if (cc < 0) return false;
			float b = Vector3.Dot (oc, d);
			float disc = b * b - cc;
			if (disc < 0) return false;
			t = -b - (float)Math.Sqrt (disc);
			return t >= 0;
		}

		static bool Slab (float o, float d, float min, float max, ref float tMin, ref float tMax) {
			if (Math.Abs (d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
			tMin = Math.Max (tMin, t1);
			tMax = Math.Min (tMax, t2);
			return tMin <= tMax;
		}
	}
}
