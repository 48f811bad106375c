// A stand-in for the Unity engine: simple axis-aligned physics (collider boxes, triggers, raycasts, the character
// controller). No physics engine: rotation is ignored and nothing falls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get; set; }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal bool solidLive { get { return on && !destroyed && go.activeInHierarchy && !go.asset; } }

		internal void Box(Vector3 offset, out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + offset + Vector3.Scale(LocalCenter, s);
			Vector3 h = Vector3.Scale(LocalSize, s) * 0.5f;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h;
			max = c + h;
		}

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// This stub tests the capsule, and the character controller below, as an axis-aligned box.
		/// Unity collides and casts against the rounded capsule shape instead.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	public sealed class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

		// Moves the transform axis by axis; an axis whose move would enter a solid collider is refused.
		public void Move(Vector3 motion)
		{
			// Move returns nothing here, while Unity's returns CollisionFlags. A blocked axis is
			// dropped whole rather than moved up to the contact or slid along it.
			Vector3 start = transform.position;
			Vector3 done = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				Vector3 step = axis == 0 ? new Vector3(motion.x, 0, 0) : axis == 1 ? new Vector3(0, motion.y, 0) : new Vector3(0, 0, motion.z);
				if (step == Vector3.zero) continue;
				if (!Physics.Blocked(this, done, done + step)) done += step;
			}
			transform.position = start + done;
			float dt = Time.deltaTime;
			velocity = dt > 0 ? done * (1 / dt) : Vector3.zero;
		}
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>
		/// This stub only stores the velocity and nothing moves the body by it. Unity integrates a
		/// non-kinematic body's velocity each physics step.
		/// </summary>
		public Vector3 velocity { get; set; }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in Host.scene)
				foreach (Component c in g.components)
					if (c is Collider col && col.solidLive) list.Add(col);
			return list;
		}

		internal static bool Blocked(Collider mover, Vector3 from, Vector3 to)
		{
			mover.Box(to, out Vector3 min, out Vector3 max);
			mover.Box(from, out Vector3 fmin, out Vector3 fmax);
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || c.go == mover.go || ignored.Contains((mover, c))) continue;
				c.Box(Vector3.zero, out Vector3 cmin, out Vector3 cmax);
				if (Collider.Overlap(min, max, cmin, cmax) && !Collider.Overlap(fmin, fmax, cmin, cmax)) return true;
			}
			return false;
		}

		// Sends OnTriggerEnter/Stay/Exit to both objects of each pair that starts, keeps or stops overlapping.
		internal static void Triggers()
		{
			List<Collider> cols = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				cols[i].Box(Vector3.zero, out Vector3 amin, out Vector3 amax);
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// This stub needs no Rigidbody for a trigger pair to get messages. Unity sends
					// them only when one of the two has a Rigidbody or a CharacterController.
					if (!a.isTrigger && !b.isTrigger || a.go == b.go || ignored.Contains((a, b))) continue;
					b.Box(Vector3.zero, out Vector3 bmin, out Vector3 bmax);
					if (Collider.Overlap(amin, amax, bmin, bmax)) now.Add(touching.Contains((b, a)) ? (b, a) : (a, b));
				}
			}
			foreach ((Collider a, Collider b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(a, b, message);
			}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && a.solidLive && b.solidLive) Send(a, b, "OnTriggerExit");
			touching = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (a.solidLive && b.solidLive) Host.Message(a.go, message, b);
			if (a.solidLive && b.solidLive) Host.Message(b.go, message, a);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, ~4, QueryTriggerInteraction.UseGlobal);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				c.Box(Vector3.zero, out Vector3 min, out Vector3 max);
				float t = Enter(origin, d, min, max);
				if (t > 0 && t <= best)
				{
					best = t;
					hit = true;
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = origin + d * t;
				}
			}
			return hit;
		}

		// Distance along the ray to where it enters the box; -1 if it misses or starts inside.
		static float Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				if (os[i] <= mins[i] || os[i] >= maxs[i]) inside = false;
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			if (inside) return -1;
			return tmin > 0 ? tmin : -1;
		}
	}
}
