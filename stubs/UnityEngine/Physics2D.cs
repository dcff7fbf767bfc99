// Stand-in for Unity's 2D physics, plain: bodies integrated in the fixed step (gravity, drag, area effectors),
// a dynamic body's solid colliders pushed out of solid colliders that have no body (losing the velocity into
// them, and standing on one stops it sliding), trigger messages to both sides, and OverlapCircleNonAlloc by layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float drag;
		public float gravityScale = 1f;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		internal Vector2 force;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal Vector2 HalfExtents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}
	}

	public class AreaEffector2D : Behaviour
	{
		public float forceAngle;
		public float forceMagnitude;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			gravity = new Vector2(0, -9.81f);
			touching = new HashSet<(Collider2D, Collider2D)>();
		}

		internal static void Forget(Collider2D collider)
		{
			touching.RemoveWhere(p => p.Item1 == collider || p.Item2 == collider);
		}

		/// <summary>
		/// The default mask of -1 takes every layer, Ignore Raycast included. Unity's default is
		/// Physics2D.DefaultRaycastLayers, which leaves that layer out.
		/// </summary>
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
		{
			int count = 0;
			foreach (Collider2D c in Engine.colliders)
			{
				if (count >= results.Length) break;
				if (!c.Live || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (Push(c, point, radius, out _)) results[count++] = c;
			}
			return count;
		}

		internal static void Step(float dt)
		{
			Rigidbody2D[] bodies = Engine.bodies.FindAll(b => !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
			Collider2D[] live = Engine.colliders.FindAll(c => c.Live).ToArray();
			ApplyEffectors(bodies, live);
			foreach (Rigidbody2D body in bodies)
			{
				if (body.bodyType == RigidbodyType2D.Dynamic)
				{
					body.velocity += (gravity * body.gravityScale + body.force / Math.Max(body.mass, 0.0001f)) * dt;
					body.velocity *= 1f / (1f + body.drag * dt);
				}
				body.force = Vector2.zero;
				if (body.bodyType != RigidbodyType2D.Static) body.position += body.velocity * dt;
			}
			foreach (Rigidbody2D body in bodies)
				if (body.bodyType == RigidbodyType2D.Dynamic) Collide(body, live);
			Triggers(live);
		}

		private static void ApplyEffectors(Rigidbody2D[] bodies, Collider2D[] live)
		{
			foreach (Collider2D area in live)
			{
				AreaEffector2D effector = area.GetComponent<AreaEffector2D>();
				// Unity also requires the collider's usedByEffector flag, and by default turns
				// forceAngle by the object's rotation. Here any enabled trigger with the component
				// pushes along the world angle.
				if (effector == null || !effector.enabled || !area.isTrigger) continue;
				float angle = effector.forceAngle * Mathf.Deg2Rad;
				var f = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * effector.forceMagnitude;
				foreach (Rigidbody2D body in bodies)
				{
					if (body.bodyType != RigidbodyType2D.Dynamic) continue;
					foreach (Collider2D c in live)
						if (c != area && !c.isTrigger && c.attachedRigidbody == body && Overlap(area, c, out _)) { body.force += f; break; }
				}
			}
		}

		/// <summary>
		/// Only solid colliders with no body stop a dynamic body. In Unity, dynamic bodies also
		/// collide with each other and with bodied colliders, and OnCollisionEnter2D, Stay and Exit
		/// messages are sent, which this code never does.
		/// </summary>
		private static void Collide(Rigidbody2D body, Collider2D[] live)
		{
			foreach (Collider2D own in live)
			{
				if (own.isTrigger || own.attachedRigidbody != body) continue;
				foreach (Collider2D other in live)
				{
					if (other.isTrigger || other.attachedRigidbody != null) continue;
					if (!Overlap(own, other, out Vector2 push)) continue;
					body.position += push;
					Vector2 normal = push.normalized;
					float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
					if (into < 0) body.velocity -= normal * into;
					// Unity would slow sliding through friction from physics materials. Here a
					// push whose normal has y above 0.7, a slope within about 45 degrees of flat,
					// zeroes the horizontal velocity at once.
					if (normal.y > 0.7f) body.velocity = new Vector2(0, body.velocity.y);
				}
			}
		}

		private static void Triggers(Collider2D[] live)
		{
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in live)
			{
				Rigidbody2D body = a.attachedRigidbody;
				if (body == null) continue;
				foreach (Collider2D b in live)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || b.attachedRigidbody == body) continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (now.Contains(pair) || !Overlap(a, b, out _)) continue;
					now.Add(pair);
				}
			}
			foreach (var pair in now)
				Notify(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching)
				if (!now.Contains(pair)) Notify(pair, "OnTriggerExit2D");
			touching = now;
		}

		private static void Notify((Collider2D, Collider2D) pair, string message)
		{
			Deliver(pair.Item1, pair.Item2, message);
			Deliver(pair.Item2, pair.Item1, message);
		}

		private static void Deliver(Collider2D to, Collider2D other, string message)
		{
			// A collider that was disabled or destroyed gets no OnTriggerExit2D here. Unity, with
			// Physics2D.callbacksOnDisable on by default, still sends the exit when one side is
			// disabled or destroyed.
			if (!to.Live || other.destroyed) return;
			to.gameObject.SendMessage(message, other);
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, other);
		}

		/// <summary>Whether two colliders overlap, and the push that moves the first out of the second.</summary>
		private static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
		{
			if (a is CircleCollider2D circle) return Push(b, circle.Center, circle.WorldRadius, out push);
			var box = (BoxCollider2D)a;
			if (b is CircleCollider2D other)
			{
				bool hit = Push(a, other.Center, other.WorldRadius, out Vector2 back);
				push = -back;
				return hit;
			}
			Vector2 ha = box.HalfExtents, hb = ((BoxCollider2D)b).HalfExtents;
			Vector2 d = a.Center - b.Center;
			float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y);
			push = Vector2.zero;
			if (ox <= 0 || oy <= 0) return false;
			push = ox < oy ? new Vector2(d.x < 0 ? -ox : ox, 0) : new Vector2(0, d.y < 0 ? -oy : oy);
			return true;
		}

		/// <summary>Whether a circle overlaps a collider, and the push that moves the circle out of it.</summary>
		private static bool Push(Collider2D c, Vector2 center, float radius, out Vector2 push)
		{
			push = Vector2.zero;
			if (c is CircleCollider2D circle)
			{
				Vector2 d = center - circle.Center;
				float r = radius + circle.WorldRadius, m = d.magnitude;
				if (m > r) return false;
				push = m > 1e-5f ? d / m * (r - m) : new Vector2(0, r);
				return true;
			}
			var box = (BoxCollider2D)c;
			Vector2 h = box.HalfExtents, bc = box.Center;
			var closest = new Vector2(Mathf.Clamp(center.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(center.y, bc.y - h.y, bc.y + h.y));
			Vector2 delta = center - closest;
			float dist = delta.magnitude;
			if (dist > radius) return false;
			if (dist > 1e-5f) push = delta / dist * (radius - dist);
			else
			{
				Vector2 d = center - bc;
				float ox = h.x + radius - Math.Abs(d.x), oy = h.y + radius - Math.Abs(d.y);
				push = ox < oy ? new Vector2(d.x < 0 ? -ox : ox, 0) : new Vector2(0, d.y < 0 ? -oy : oy);
			}
			return true;
		}
	}
}
