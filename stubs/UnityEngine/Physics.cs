// Stand-in for the Unity engine (not Unity's code): physics on spheres. Every collider is a sphere
// round its transform. Each fixed step moves the non-kinematic rigidbodies by their velocity, swept
// so that a fast body stops at the first collider in its way, then tells both objects, once, when
// two colliders come to touch (at least one with a rigidbody, and not the same one): first the side
// whose body the step moved, then the side it hit. No gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
		public bool enabled = true;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal Vector3 center => transform.position;
	}

	public class CharacterController : Collider { }

	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders(int layerMask = -1) => Host.objects
			.Where(g => !g.destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
			.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

		/// <summary>Distance along a unit ray to a sphere, or -1; a ray that starts inside it misses.</summary>
		static float RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius)
		{
			Vector3 oc = origin - center;
			float c = oc.sqrMagnitude - radius * radius;
			if (c <= 0) return -1;
			float b = Vector3.Dot(oc, dir), disc = b * b - c;
			if (disc < 0) return -1;
			float t = -b - (float)System.Math.Sqrt(disc);
			return t >= 0 ? t : -1;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Colliders(layerMask))
			{
				float t = RaySphere(origin, dir, c.center, c.radius);
				if (t >= 0 && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = c };
				}
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Colliders(layerMask).Where(c => Vector3.Distance(c.center, position) <= radius + c.radius).ToArray();

		internal static void Step(float dt)
		{
			List<Collider> all = Colliders();
			Dictionary<Collider, Rigidbody> bodyOf = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var moved = new HashSet<Rigidbody>();
			foreach (Rigidbody body in bodyOf.Values.Where(b => b != null && !b.isKinematic).Distinct().ToList())
			{
				float distance = (body.velocity * dt).magnitude;
				if (distance == 0) continue;
				moved.Add(body);
				Vector3 dir = body.velocity.normalized;
				foreach (Collider own in all.Where(c => bodyOf[c] == body && !c.isTrigger))
					foreach (Collider other in all.Where(c => bodyOf[c] != body && !c.isTrigger && !touching.Contains(Key(own, c))))
					{
						float t = RaySphere(own.center, dir, other.center, own.radius + other.radius);
						if (t >= 0 && t < distance) distance = t;
					}
				body.transform.position += dir * distance;
			}
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodyOf[a], rb = bodyOf[b];
					var key = Key(a, b);
					if (ra == rb || Vector3.Distance(a.center, b.center) > a.radius + b.radius + 1e-3f) { touching.Remove(key); continue; }
					if (!touching.Add(key)) continue;
					if (moved.Contains(rb) && !moved.Contains(ra)) (a, b) = (b, a);
					if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
					else { Tell(a, "OnCollisionEnter", new Collision { collider = b }); Tell(b, "OnCollisionEnter", new Collision { collider = a }); }
				}
			touching.RemoveWhere(k => !all.Contains(k.Item1) || !all.Contains(k.Item2));
		}

		static (Collider, Collider) Key(Collider a, Collider b) => a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

		static void Tell(Collider c, string message, object arg)
		{
			foreach (Component m in c.gameObject.components.ToList())
				if (!c.gameObject.destroyed) Host.Send(m, message, arg);
		}
	}
}
