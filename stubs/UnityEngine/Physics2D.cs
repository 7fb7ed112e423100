// Stand-in for the Unity engine: the 2D physics types. No physics is simulated: bodies and colliders hold what
// they are given, and contacts are delivered by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force }

	public class PhysicsMaterial2D : Object
	{
		public float bounciness;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;

		// Bodies are not simulated, so there is nothing to put to sleep or wake.
		public void Sleep() { }
		public void WakeUp() { }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			// Velocity changes at once here. Unity's Force mode instead adds the force to the body
			// and applies it at the next physics step.
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
		internal readonly HashSet<Collider2D> mIgnored = new HashSet<Collider2D>();
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public Rigidbody2D rigidbody;
		public ContactPoint2D[] contacts = new ContactPoint2D[0];

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public struct Ray2D
	{
		public Vector2 origin;
		public Vector2 direction;

		public Ray2D(Vector2 origin, Vector2 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore)
			{
				a.mIgnored.Add(b);
				b.mIgnored.Add(a);
			}
			else
			{
				a.mIgnored.Remove(b);
				b.mIgnored.Remove(a);
			}
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return RaycastAll(origin, direction, float.PositiveInfinity, -1);
		}

		// Hits the enabled circle colliders of active objects whose layer is in the mask, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			// Box and edge colliders are never hit here, though Unity's RaycastAll reports every
			// 2D collider type.
			foreach (CircleCollider2D c in Object.FindObjectsOfType<CircleCollider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector2 center = c.transform.position;
				float along = Vector2.Dot(center - origin, dir);
				float r = c.radius * Mathf.Abs(c.transform.lossyScale.x);
				Vector2 closest = origin + dir * along;
				float off = (center - closest).magnitude;
				if (along < 0f || off > r)
					continue;
				float d = along - Mathf.Sqrt(r * r - off * off);
				if (d > distance)
					continue;
				RaycastHit2D hit = new RaycastHit2D();
				hit.collider = c;
				hit.distance = Mathf.Max(d, 0f);
				hit.point = origin + dir * hit.distance;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
