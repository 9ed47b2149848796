// Stand-in for Unity's Physics2D (UnityEngine): queries (Raycast, RaycastAll, BoxCastAll) against the
// enabled colliders of active GameObjects on simple axis-aligned geometry (boxes and circles, rotation
// ignored), and Simulate(step), which moves the Rigidbody2Ds and sends trigger messages
// (OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D) for collider pairs that start, keep or stop
// overlapping. As in Unity, a pair needs a trigger and a non-static body on at least one side.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		private static Vector2 s_Gravity = new Vector2(0f, -9.81f);
		private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();

		// Trigger pairs that overlapped at the end of the previous step, in the order they began.
		private static List<ContactPair> s_Contacts = new List<ContactPair>();
		private static HashSet<long> s_ContactKeys = new HashSet<long>();

		public static bool queriesHitTriggers { get; set; } = true;

		public static bool queriesStartInColliders { get; set; } = true;

		private struct ContactPair
		{
			public Collider2D a;
			public Collider2D b;
			public long key;
		}

		private struct Shape
		{
			public Collider2D collider;
			public Vector2 center;
			public Vector2 halfSize;
			public float radius;

			public bool IsCircle { get { return radius >= 0f; } }
		}

		#region - Registration -
		internal static void RegisterCollider(Collider2D collider)
		{
			if (!s_Colliders.Contains(collider))
			{
				s_Colliders.Add(collider);
			}
		}

		/// <summary>
		/// A collider that is disabled (or whose GameObject is deactivated or destroyed) leaves at once: its
		/// trigger pairs end and both sides get OnTriggerExit2D, as in Unity.
		/// </summary>
		internal static void UnregisterCollider(Collider2D collider)
		{
			s_Colliders.Remove(collider);
			List<ContactPair> ended = new List<ContactPair>();
			for (int i = s_Contacts.Count - 1; i >= 0; i--)
			{
				ContactPair pair = s_Contacts[i];
				if (ReferenceEquals(pair.a, collider) || ReferenceEquals(pair.b, collider))
				{
					ended.Insert(0, pair);
					s_Contacts.RemoveAt(i);
					s_ContactKeys.Remove(pair.key);
				}
			}
			for (int i = 0; i < ended.Count; i++)
			{
				SendPair("OnTriggerExit2D", ended[i]);
			}
		}

		private static bool IsLive(Collider2D collider)
		{
			if (collider == null || collider.gameObject == null)
			{
				return false;
			}
			return collider.isActiveAndEnabled;
		}

		private static bool IsSimulated(Collider2D collider, out Rigidbody2D body)
		{
			body = collider.attachedRigidbody;
			return body == null || body.simulated;
		}

		private static Shape GetShape(Collider2D collider)
		{
			Shape shape;
			shape.collider = collider;
			collider.GetWorldShape(out shape.center, out shape.halfSize, out shape.radius);
			return shape;
		}

		/// <summary>The colliders a query can hit: live, simulated, in the mask, triggers only if queriesHitTriggers.</summary>
		private static List<Shape> QueryShapes(int layerMask)
		{
			List<Shape> shapes = new List<Shape>();
			for (int i = s_Colliders.Count - 1; i >= 0; i--)
			{
				if (s_Colliders[i] == null)
				{
					s_Colliders.RemoveAt(i);
				}
			}
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider2D collider = s_Colliders[i];
				if (!IsLive(collider))
				{
					continue;
				}
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				if (collider.isTrigger && !queriesHitTriggers)
				{
					continue;
				}
				Rigidbody2D body;
				if (!IsSimulated(collider, out body))
				{
					continue;
				}
				shapes.Add(GetShape(collider));
			}
			return shapes;
		}
		#endregion

		#region - Raycast -
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = CastAll(origin, Vector2.zero, direction, distance, layerMask);
			return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return CastAll(origin, Vector2.zero, direction, distance, layerMask).ToArray();
		}

		/// <summary>Sweeps an axis-aligned box of the given (full) size; angle is ignored.</summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			Vector2 half = new Vector2(Mathf.Abs(size.x) * 0.5f, Mathf.Abs(size.y) * 0.5f);
			return CastAll(origin, half, direction, distance, layerMask).ToArray();
		}

		/// <summary>
		/// Casts a box of half size castHalf (zero for a ray) from origin along direction up to distance and
		/// returns every hit sorted by distance. Shapes overlapping the start are hit at distance 0 when
		/// queriesStartInColliders is on.
		/// </summary>
		private static List<RaycastHit2D> CastAll(Vector2 origin, Vector2 castHalf, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (float.IsNaN(distance) || distance < 0f)
			{
				distance = 0f;
			}
			Vector2 dir = direction.normalized;
			List<Shape> shapes = QueryShapes(layerMask);
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape shape = shapes[i];
				float t;
				Vector2 normal;
				bool hit;
				if (shape.IsCircle)
				{
					hit = CastAgainstCircle(origin, castHalf, dir, distance, shape.center, shape.radius, out t, out normal);
				}
				else
				{
					hit = RayAabb(origin, dir, distance, shape.center, shape.halfSize + castHalf, out t, out normal);
				}
				if (!hit)
				{
					continue;
				}
				if (t <= 0f && !queriesStartInColliders)
				{
					continue;
				}
				Vector2 centroid = origin + dir * t;
				Vector2 point = ContactPoint(shape, centroid, castHalf, normal, t);
				hits.Add(new RaycastHit2D(shape.collider, point, t));
			}
			// Stable sort by distance (registration order breaks ties).
			List<KeyValuePair<int, RaycastHit2D>> ordered = new List<KeyValuePair<int, RaycastHit2D>>();
			for (int i = 0; i < hits.Count; i++)
			{
				ordered.Add(new KeyValuePair<int, RaycastHit2D>(i, hits[i]));
			}
			ordered.Sort(delegate (KeyValuePair<int, RaycastHit2D> l, KeyValuePair<int, RaycastHit2D> r)
			{
				int c = l.Value.distance.CompareTo(r.Value.distance);
				return c != 0 ? c : l.Key.CompareTo(r.Key);
			});
			hits.Clear();
			for (int i = 0; i < ordered.Count; i++)
			{
				hits.Add(ordered[i].Value);
			}
			return hits;
		}

		/// <summary>
		/// The point on the hit shape: for a ray, where it enters (or the origin if it starts inside); for a
		/// box cast, the point of the shape nearest to the box's centre at the time of the hit.
		/// </summary>
		private static Vector2 ContactPoint(Shape shape, Vector2 centroid, Vector2 castHalf, Vector2 normal, float t)
		{
			if (castHalf.x == 0f && castHalf.y == 0f)
			{
				return centroid;
			}
			if (shape.IsCircle)
			{
				Vector2 nearest = new Vector2(
					Mathf.Clamp(shape.center.x, centroid.x - castHalf.x, centroid.x + castHalf.x),
					Mathf.Clamp(shape.center.y, centroid.y - castHalf.y, centroid.y + castHalf.y));
				Vector2 toNearest = nearest - shape.center;
				if (toNearest.sqrMagnitude > shape.radius * shape.radius)
				{
					return shape.center + toNearest.normalized * shape.radius;
				}
				return nearest;
			}
			return new Vector2(
				Mathf.Clamp(centroid.x, shape.center.x - shape.halfSize.x, shape.center.x + shape.halfSize.x),
				Mathf.Clamp(centroid.y, shape.center.y - shape.halfSize.y, shape.center.y + shape.halfSize.y));
		}

		/// <summary>
		/// Slab test of the ray origin + dir * t, t in [0, maxDistance], against the box center +- half.
		/// A ray starting inside (edges included) hits at t = 0 with normal -dir.
		/// </summary>
		private static bool RayAabb(Vector2 origin, Vector2 dir, float maxDistance, Vector2 center, Vector2 half, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = Vector2.zero;
			Vector2 min = center - half;
			Vector2 max = center + half;

			if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
			{
				normal = -dir;
				return true;
			}

			float tEnter = 0f;
			float tExit = maxDistance;
			Vector2 enterNormal = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = origin[axis];
				float d = dir[axis];
				float lo = min[axis];
				float hi = max[axis];
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float faceSign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					faceSign = 1f;
				}
				if (t1 > tEnter)
				{
					tEnter = t1;
					enterNormal = axis == 0 ? new Vector2(faceSign, 0f) : new Vector2(0f, faceSign);
				}
				if (t2 < tExit)
				{
					tExit = t2;
				}
				if (tEnter > tExit)
				{
					return false;
				}
			}
			t = tEnter;
			normal = enterNormal;
			return true;
		}

		private static bool RayCircle(Vector2 origin, Vector2 dir, float maxDistance, Vector2 center, float radius, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = Vector2.zero;
			Vector2 m = origin - center;
			float c = Vector2.Dot(m, m) - radius * radius;
			if (c <= 0f)
			{
				normal = -dir;
				return true;
			}
			float b = Vector2.Dot(m, dir);
			if (b > 0f)
			{
				return false;
			}
			float disc = b * b - c;
			if (disc < 0f)
			{
				return false;
			}
			float hitT = -b - (float)Math.Sqrt(disc);
			if (hitT < 0f)
			{
				hitT = 0f;
			}
			if (hitT > maxDistance)
			{
				return false;
			}
			t = hitT;
			normal = (origin + dir * hitT - center).normalized;
			return true;
		}

		/// <summary>
		/// A box of half size castHalf swept against a circle: the ray from the box centre against the
		/// rounded box (the circle grown by the cast box), i.e. two boxes and four corner circles.
		/// </summary>
		private static bool CastAgainstCircle(Vector2 origin, Vector2 castHalf, Vector2 dir, float maxDistance, Vector2 center, float radius, out float t, out Vector2 normal)
		{
			if (castHalf.x == 0f && castHalf.y == 0f)
			{
				return RayCircle(origin, dir, maxDistance, center, radius, out t, out normal);
			}

			t = 0f;
			normal = Vector2.zero;
			Vector2 nearest = new Vector2(
				Mathf.Clamp(center.x, origin.x - castHalf.x, origin.x + castHalf.x),
				Mathf.Clamp(center.y, origin.y - castHalf.y, origin.y + castHalf.y));
			if ((nearest - center).sqrMagnitude <= radius * radius)
			{
				normal = -dir;
				return true;
			}

			bool found = false;
			float bestT = float.PositiveInfinity;
			Vector2 bestNormal = Vector2.zero;
			float partT;
			Vector2 partNormal;
			if (RayAabb(origin, dir, maxDistance, center, new Vector2(castHalf.x + radius, castHalf.y), out partT, out partNormal) && partT < bestT)
			{
				found = true;
				bestT = partT;
				bestNormal = partNormal;
			}
			if (RayAabb(origin, dir, maxDistance, center, new Vector2(castHalf.x, castHalf.y + radius), out partT, out partNormal) && partT < bestT)
			{
				found = true;
				bestT = partT;
				bestNormal = partNormal;
			}
			for (int sx = -1; sx <= 1; sx += 2)
			{
				for (int sy = -1; sy <= 1; sy += 2)
				{
					Vector2 corner = new Vector2(center.x + sx * castHalf.x, center.y + sy * castHalf.y);
					if (RayCircle(origin, dir, maxDistance, corner, radius, out partT, out partNormal) && partT < bestT)
					{
						found = true;
						bestT = partT;
						bestNormal = partNormal;
					}
				}
			}
			if (found)
			{
				t = bestT;
				normal = bestNormal;
			}
			return found;
		}
		#endregion

		#region - Simulation -
		/// <summary>
		/// One physics step: moves the bodies (see Rigidbody2D), then sends the trigger messages.
		/// </summary>
		public static bool Simulate(float step)
		{
			if (step <= 0f)
			{
				return false;
			}

			List<Rigidbody2D> bodies = Rigidbody2D.s_Bodies;
			for (int i = bodies.Count - 1; i >= 0; i--)
			{
				if (bodies[i] == null)
				{
					bodies.RemoveAt(i);
				}
			}
			Rigidbody2D[] stepBodies = bodies.ToArray();
			for (int i = 0; i < stepBodies.Length; i++)
			{
				Rigidbody2D body = stepBodies[i];
				if (body == null || body.gameObject == null || !body.simulated || !body.gameObject.activeInHierarchy)
				{
					continue;
				}
				body.Step(step, s_Gravity);
			}

			UpdateTriggers();
			return true;
		}

		private static long PairKey(Collider2D a, Collider2D b)
		{
			return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
		}

		internal static bool Touching(Collider2D a, Collider2D b)
		{
			return IsLive(a) && IsLive(b) && Overlaps(GetShape(a), GetShape(b));
		}

		private static bool Overlaps(Shape a, Shape b)
		{
			if (a.IsCircle && b.IsCircle)
			{
				float r = a.radius + b.radius;
				return (a.center - b.center).sqrMagnitude < r * r;
			}
			if (a.IsCircle || b.IsCircle)
			{
				Shape circle = a.IsCircle ? a : b;
				Shape box = a.IsCircle ? b : a;
				Vector2 nearest = new Vector2(
					Mathf.Clamp(circle.center.x, box.center.x - box.halfSize.x, box.center.x + box.halfSize.x),
					Mathf.Clamp(circle.center.y, box.center.y - box.halfSize.y, box.center.y + box.halfSize.y));
				return (nearest - circle.center).sqrMagnitude < circle.radius * circle.radius;
			}
			return Math.Abs(a.center.x - b.center.x) < a.halfSize.x + b.halfSize.x
				&& Math.Abs(a.center.y - b.center.y) < a.halfSize.y + b.halfSize.y;
		}

		/// <summary>
		/// Finds the trigger pairs overlapping now and sends Exit for pairs that ended (moved apart, or a side
		/// stopped being simulated), Enter for new pairs and Stay for continuing ones, to both sides.
		/// </summary>
		private static void UpdateTriggers()
		{
			List<Shape> shapes = new List<Shape>();
			List<Rigidbody2D> shapeBodies = new List<Rigidbody2D>();
			for (int i = s_Colliders.Count - 1; i >= 0; i--)
			{
				if (s_Colliders[i] == null)
				{
					s_Colliders.RemoveAt(i);
				}
			}
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider2D collider = s_Colliders[i];
				if (!IsLive(collider))
				{
					continue;
				}
				Rigidbody2D body;
				if (!IsSimulated(collider, out body))
				{
					continue;
				}
				shapes.Add(GetShape(collider));
				shapeBodies.Add(body);
			}

			List<ContactPair> current = new List<ContactPair>();
			HashSet<long> currentKeys = new HashSet<long>();
			for (int i = 0; i < shapes.Count; i++)
			{
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Collider2D a = shapes[i].collider;
					Collider2D b = shapes[j].collider;
					if (!a.isTrigger && !b.isTrigger)
					{
						continue;
					}
					Rigidbody2D bodyA = shapeBodies[i];
					Rigidbody2D bodyB = shapeBodies[j];
					bool movingA = bodyA != null && bodyA.bodyType != RigidbodyType2D.Static;
					bool movingB = bodyB != null && bodyB.bodyType != RigidbodyType2D.Static;
					if (!movingA && !movingB)
					{
						continue;
					}
					if (bodyA != null && ReferenceEquals(bodyA, bodyB))
					{
						continue;
					}
					if (!Overlaps(shapes[i], shapes[j]))
					{
						continue;
					}
					if (a.GetInstanceID() > b.GetInstanceID())
					{
						Collider2D tmp = a;
						a = b;
						b = tmp;
					}
					ContactPair pair;
					pair.a = a;
					pair.b = b;
					pair.key = PairKey(a, b);
					if (currentKeys.Add(pair.key))
					{
						current.Add(pair);
					}
				}
			}

			List<ContactPair> previous = s_Contacts;
			HashSet<long> previousKeys = s_ContactKeys;

			// Keep continuing pairs in the order they began, then append new ones.
			List<ContactPair> ordered = new List<ContactPair>();
			List<ContactPair> exits = new List<ContactPair>();
			List<ContactPair> stays = new List<ContactPair>();
			List<ContactPair> enters = new List<ContactPair>();
			for (int i = 0; i < previous.Count; i++)
			{
				if (currentKeys.Contains(previous[i].key))
				{
					ordered.Add(previous[i]);
					stays.Add(previous[i]);
				}
				else
				{
					exits.Add(previous[i]);
				}
			}
			for (int i = 0; i < current.Count; i++)
			{
				if (!previousKeys.Contains(current[i].key))
				{
					ordered.Add(current[i]);
					enters.Add(current[i]);
				}
			}
			s_Contacts = ordered;
			s_ContactKeys = currentKeys;

			// A handler may disable a collider, which ends its pairs at once (UnregisterCollider); pairs
			// ended that way get no further Enter or Stay.
			for (int i = 0; i < exits.Count; i++)
			{
				SendPair("OnTriggerExit2D", exits[i]);
			}
			for (int i = 0; i < enters.Count; i++)
			{
				if (s_ContactKeys.Contains(enters[i].key))
				{
					SendPair("OnTriggerEnter2D", enters[i]);
				}
			}
			for (int i = 0; i < stays.Count; i++)
			{
				if (s_ContactKeys.Contains(stays[i].key))
				{
					SendPair("OnTriggerStay2D", stays[i]);
				}
			}
		}

		private static void SendPair(string message, ContactPair pair)
		{
			Send(message, pair.a, pair.b);
			Send(message, pair.b, pair.a);
		}

		/// <summary>
		/// Sends the message to the receiver's GameObject and, when its body sits on another GameObject, to
		/// that one too (as Unity does). Nothing is sent to a destroyed receiver.
		/// </summary>
		private static void Send(string message, Collider2D receiver, Collider2D other)
		{
			if (receiver == null || receiver.gameObject == null)
			{
				return;
			}
			GameObject target = receiver.gameObject;
			Rigidbody2D body = receiver.attachedRigidbody;
			target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != null && body.gameObject != target)
			{
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}
		#endregion
	}
}
