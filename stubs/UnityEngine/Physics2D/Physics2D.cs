// Stands in for UnityEngine.Physics2D: overlap queries by layer mask, and the per-frame step that moves
// bodies, lands falling bodies on solid colliders and sends trigger and collision messages, for the
// layer pairs that collide.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		const float Gravity = -9.81f, Skin = 0.01f;

		class Contact { public Collider2D a, b; public bool trigger; }
		static List<Contact> contacts = new List<Contact>();

		// The layer pairs whose colliders pass through each other (the project's collision matrix).
		static readonly bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		static bool Collide(Collider2D a, Collider2D b) { return !ignored[a.gameObject.layer, b.gameObject.layer]; }

		public static Collider2D OverlapPoint(Vector2 point) { return Overlap(point, 0f, ~0); }

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return Overlap(point, radius, layerMask); }

		// Only colliders on the mask's layers count; like Unity, the hit with the lowest z wins.
		static Collider2D Overlap(Vector2 p, float r, int layerMask)
		{
			Collider2D best = null;
			foreach (Collider2D c in Live())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && Touches(c, p, r) && (best == null || c.transform.position.z < best.transform.position.z))
					best = c;
			return best;
		}

		static List<Collider2D> Live()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					list.Add(c);
			return list;
		}

		static bool Touches(Collider2D c, Vector2 p, float r)
		{
			CircleCollider2D circle = c as CircleCollider2D;
			if (circle != null)
				return Vector2.Distance(circle.transform.TransformPoint(circle.center), p) <= circle.WorldRadius + r + Skin;
			Bounds b = c.bounds;
			float dx = p.x - Mathf.Clamp(p.x, b.min.x, b.max.x), dy = p.y - Mathf.Clamp(p.y, b.min.y, b.max.y);
			return dx * dx + dy * dy <= (r + Skin) * (r + Skin);
		}

		static bool Overlaps(Collider2D a, Collider2D b)
		{
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null)
				return Touches(b, ca.transform.TransformPoint(ca.center), ca.WorldRadius);
			if (cb != null)
				return Touches(a, cb.transform.TransformPoint(cb.center), cb.WorldRadius);
			Bounds p = a.bounds, q = b.bounds;
			return p.min.x <= q.max.x + Skin && q.min.x <= p.max.x + Skin && p.min.y <= q.max.y + Skin && q.min.y <= p.max.y + Skin;
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f)
				return;
			List<Collider2D> all = Live();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body == null || !body.gameObject.activeInHierarchy)
					continue;
				// A kinematic body moves by its velocity alone: no gravity, no landing.
				if (!body.isKinematic)
					body.velocity += new Vector2(0f, Gravity * body.gravityScale * dt);
				Vector2 move = body.velocity * dt;
				body.transform.position += (Vector3)move;
				if (body.angularVelocity != 0f)
					body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity * dt, Vector3.forward) * body.transform.rotation;
				if (!body.isKinematic)
					Land(body, move.y, all);
			}

			// A trigger pair touches when either side has a body; any other pair when at least one side has a
			// body that physics moves.
			all = Live();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Collider2D c in all)
				bodies.Add(c.Body());
			List<Contact> now = new List<Contact>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody2D p = bodies[i], q = bodies[j];
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					bool meet = trigger ? p != null || q != null : (p != null && !p.isKinematic) || (q != null && !q.isKinematic);
					if (meet && p != q && Collide(all[i], all[j]) && Overlaps(all[i], all[j]))
						now.Add(new Contact { a = all[i], b = all[j], trigger = trigger });
				}
			List<Contact> before = contacts;
			contacts = now;

			foreach (Contact c in now)
			{
				Contact old = before.Find(o => (o.a == c.a && o.b == c.b) || (o.a == c.b && o.b == c.a));
				if (old != null)
					before.Remove(old);
				// A collider whose object an earlier message of this step deactivated gets no more messages but its exit.
				if (c.a.gameObject.activeInHierarchy && c.b.gameObject.activeInHierarchy)
					Send(c, old == null ? "Enter" : "Stay");
			}
			foreach (Contact c in before)
				if (c.a != null && c.b != null)
					Send(c, "Exit");
		}

		// A falling body whose solid collider came down onto a solid collider rests on its top.
		static void Land(Rigidbody2D body, float dy, List<Collider2D> all)
		{
			if (body.velocity.y > 0f)
				return;
			float push = 0f;
			foreach (Collider2D own in all)
			{
				if (own.isTrigger || own.Body() != body)
					continue;
				Bounds a = own.bounds;
				foreach (Collider2D other in all)
				{
					if (other.isTrigger || other.Body() == body || !Collide(own, other))
						continue;
					Bounds b = other.bounds;
					float top = b.max.y;
					bool across = a.max.x > b.min.x && a.min.x < b.max.x;
					bool cameDown = a.min.y - dy >= top - Skin || a.center.y >= top;
					if (across && a.min.y < top && cameDown)
						push = Mathf.Max(push, top - a.min.y);
				}
			}
			if (push > 0f)
			{
				body.transform.position += new Vector3(0f, push, 0f);
				body.velocity = new Vector2(body.velocity.x, 0f);
			}
		}

		static void Send(Contact c, string phase)
		{
			if (c.trigger)
			{
				Tell(c.a, "OnTrigger" + phase + "2D", c.b);
				Tell(c.b, "OnTrigger" + phase + "2D", c.a);
			}
			else
			{
				Tell(c.a, "OnCollision" + phase + "2D", new Collision2D { gameObject = c.b.gameObject });
				Tell(c.b, "OnCollision" + phase + "2D", new Collision2D { gameObject = c.a.gameObject });
			}
		}

		// Unity tells the collider's object and, when it differs, the object of its body.
		static void Tell(Collider2D c, string message, object arg)
		{
			Rigidbody2D body = c.Body();
			Tell(c.gameObject, message, arg);
			if (body != null && body.gameObject != c.gameObject)
				Tell(body.gameObject, message, arg);
		}

		static void Tell(GameObject go, string message, object arg)
		{
			if (go != null && go.activeInHierarchy)
				Engine.Message(go, message, arg, true, false);
		}
	}
}
