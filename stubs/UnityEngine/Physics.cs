// Plain stand-in for the Unity 3.x engine: Physics (casts, overlaps, ignored pairs and the fixed step), Rigidbody,
// LayerMask, RaycastHit, Collision and ContactPoint. Each fixed step moves the non-kinematic bodies, finds the
// touching pairs and sends OnTrigger*/OnCollision* as Unity 3 does; the plane y = 0 is the ground.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		/// <summary>
		/// Step only moves positions and never rotates a body, so this flag changes nothing here,
		/// whereas Unity uses it to stop rotation from collisions and torque.
		/// </summary>
		public bool freezeRotation;
		public float mass = 1f;
		public float drag;

		Vector3 m_acceleration, m_velocityChange;

		public void AddForce(Vector3 p_force) { AddForce(p_force, ForceMode.Force); }
		public void AddForce(Vector3 p_force, ForceMode p_mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (p_mode)
			{
				case ForceMode.Force: m_acceleration += p_force / m; break;
				case ForceMode.Acceleration: m_acceleration += p_force; break;
				case ForceMode.Impulse: m_velocityChange += p_force / m; break;
				default: m_velocityChange += p_force; break;
			}
		}

		/// <summary>One fixed step: forces, gravity and drag change the velocity, the velocity moves the transform.</summary>
		internal void Step(float p_dt)
		{
			Vector3 a = m_acceleration, dv = m_velocityChange;
			m_acceleration = m_velocityChange = Vector3.zero;
			if (isKinematic) return;
			if (useGravity) a += Physics.gravity;
			velocity += dv + a * p_dt;
			velocity *= Math.Max(0f, 1f - drag * p_dt);
			transform.position += velocity * p_dt;
		}
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask p_mask) { return p_mask.m_Mask; }
		public static implicit operator LayerMask(int p_mask) { LayerMask m; m.m_Mask = p_mask; return m; }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		/// <summary>The hit rigidbody's transform, or the collider's when it has none.</summary>
		public Transform transform
		{
			get
			{
				if (m_collider == null) return null;
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : m_collider.transform;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_point, m_normal;
		public Vector3 point { get { return m_point; } }
		/// <summary>Points out of the other collider, toward this one.</summary>
		public Vector3 normal { get { return m_normal; } }
	}

	public class Collision
	{
		internal Collider m_collider;
		internal Rigidbody m_rigidbody;
		internal ContactPoint[] m_contacts;

		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_rigidbody; } }
		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
		public Transform transform { get { return m_rigidbody != null ? m_rigidbody.transform : m_collider != null ? m_collider.transform : null; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	public static class Physics
	{
		/// <summary>Height of the stand-in's ground plane, under every controller and body.</summary>
		internal const float c_groundLevel = 0f;
		const float c_skin = 0.001f;
		const int c_defaultRaycastLayers = ~(1 << 2);

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Pair { public Collider a, b; public Rigidbody rbA, rbB; public bool trigger; }

		static readonly Dictionary<long, Pair> s_ignored = new Dictionary<long, Pair>();
		static Dictionary<long, Pair> s_touching = new Dictionary<long, Pair>();

		static long Key(Collider p_a, Collider p_b)
		{
			int i = p_a.GetInstanceID(), j = p_b.GetInstanceID();
			if (i > j) { int s = i; i = j; j = s; }
			return ((long)i << 32) | (uint)j;
		}

		#region ignored pairs
		public static void IgnoreCollision(Collider p_a, Collider p_b) { IgnoreCollision(p_a, p_b, true); }
		public static void IgnoreCollision(Collider p_a, Collider p_b, bool p_ignore)
		{
			if (p_a == null || p_b == null) { Debug.LogError("Physics.IgnoreCollision: a collider is null"); return; }
			if (p_ignore) s_ignored[Key(p_a, p_b)] = new Pair { a = p_a, b = p_b };
			else s_ignored.Remove(Key(p_a, p_b));
		}
		internal static bool Ignored(Collider p_a, Collider p_b) { return s_ignored.ContainsKey(Key(p_a, p_b)); }
		#endregion

		#region queries
		/// <summary>The colliders that count: enabled, on active objects, not destroyed.</summary>
		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.Objects())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					if (col != null && col.Live) list.Add(col);
				}
			}
			return list;
		}

		/// <summary>The solid colliders that stop p_controller: not its own or its children's, not ignored.</summary>
		internal static List<Collider> Blockers(CharacterController p_controller)
		{
			List<Collider> list = new List<Collider>();
			Transform own = p_controller.transform;
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || c == p_controller || c.transform.IsChildOf(own) || Ignored(p_controller, c)) continue;
				list.Add(c);
			}
			return list;
		}

		public static bool Raycast(Vector3 p_origin, Vector3 p_direction, float p_distance, int p_layerMask)
		{
			RaycastHit hit;
			return Cast(p_origin, p_direction, out hit, p_distance, p_layerMask);
		}
		public static bool Raycast(Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit, float p_distance)
		{
			return Cast(p_origin, p_direction, out p_hit, p_distance, c_defaultRaycastLayers);
		}
		public static bool Raycast(Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit, float p_distance, int p_layerMask)
		{
			return Cast(p_origin, p_direction, out p_hit, p_distance, p_layerMask);
		}
		public static bool Raycast(Ray p_ray, out RaycastHit p_hit, float p_distance, int p_layerMask)
		{
			return Cast(p_ray.origin, p_ray.direction, out p_hit, p_distance, p_layerMask);
		}

		/// <summary>The nearest collider bounds (triggers too, as in Unity 3) the ray enters within p_distance; a ray starting inside a collider does not hit it.</summary>
		static bool Cast(Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit, float p_distance, int p_layerMask)
		{
			p_hit = new RaycastHit();
			float length = p_direction.magnitude;
			if (length < 1e-9f) return false;
			Vector3 dir = p_direction / length;
			bool found = false;
			float best = p_distance;
			foreach (Collider c in Colliders())
			{
				if ((p_layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 n;
				// Only the collider's axis-aligned bounds are tested, so a sphere or capsule is
				// hit on a face of its box, whereas Unity tests the collider's own shape.
				if (!RayBox(p_origin, dir, c.bounds, out t, out n) || t > best) continue;
				if (found && t == best) continue;
				best = t;
				found = true;
				p_hit = new RaycastHit { m_collider = c, point = p_origin + dir * t, normal = n, distance = t };
			}
			return found;
		}

		/// <summary>Slab test: where the ray enters the box and the face's normal; false when it misses or starts inside.</summary>
		static bool RayBox(Vector3 p_o, Vector3 p_d, Bounds p_b, out float p_t, out Vector3 p_normal)
		{
			Vector3 lo = p_b.min, hi = p_b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			p_t = 0f;
			p_normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(p_d[i]) < 1e-9f)
				{
					if (p_o[i] < lo[i] || p_o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - p_o[i]) / p_d[i], t2 = (hi[i] - p_o[i]) / p_d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f || tmax < 0f) return false;
			p_t = tmin;
			p_normal[axis] = p_d[axis] > 0f ? -1f : 1f;
			return true;
		}

		/// <summary>Colliders whose bounds touch the sphere (Unity 3 tests the bounding volumes), triggers too.</summary>
		public static Collider[] OverlapSphere(Vector3 p_position, float p_radius)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders())
				if (c.bounds.SqrDistance(p_position) <= p_radius * p_radius) list.Add(c);
			return list.ToArray();
		}
		#endregion

		#region shapes
		/// <summary>Whether two shapes touch; p_normal pushes p_a out of p_b by p_depth, p_point is on the contact.</summary>
		internal static bool Overlap(Shape p_a, Shape p_b, out Vector3 p_normal, out float p_depth, out Vector3 p_point)
		{
			p_normal = Vector3.up; p_depth = 0f; p_point = p_a.bounds.center;
			Bounds ea = p_a.bounds;
			ea.Expand(2f * c_skin);
			if (!ea.Intersects(p_b.bounds)) return false;
			// Boxes are handled only as axis-aligned Bounds, so a box's rotation plays no part,
			// whereas Unity collides the oriented box.
			if (p_a.box && p_b.box) return BoxBox(p_a.bounds, p_b.bounds, out p_normal, out p_depth, out p_point);
			if (p_b.box) return CapsuleBox(p_a, p_b.bounds, out p_normal, out p_depth, out p_point);
			if (p_a.box)
			{
				bool r = CapsuleBox(p_b, p_a.bounds, out p_normal, out p_depth, out p_point);
				p_normal = -p_normal;
				return r;
			}
			Vector3 p, q;
			ClosestOnSegments(p_a.a, p_a.b, p_b.a, p_b.b, out p, out q);
			float d = (p - q).magnitude, sum = p_a.radius + p_b.radius;
			if (d > sum + c_skin) return false;
			p_normal = d > 1e-5f ? (p - q) / d : Vector3.up;
			p_depth = sum - d;
			p_point = (p - p_normal * p_a.radius + q + p_normal * p_b.radius) * 0.5f;
			return true;
		}

		static bool BoxBox(Bounds p_a, Bounds p_b, out Vector3 p_normal, out float p_depth, out Vector3 p_point)
		{
			Vector3 lo = Vector3.Max(p_a.min, p_b.min), hi = Vector3.Min(p_a.max, p_b.max);
			p_normal = Vector3.up; p_depth = float.PositiveInfinity; p_point = (lo + hi) * 0.5f;
			int axis = 1;
			for (int i = 0; i < 3; i++)
			{
				float o = hi[i] - lo[i];
				if (o < -c_skin) return false;
				if (o < p_depth) { p_depth = o; axis = i; }
			}
			p_normal = Vector3.zero;
			p_normal[axis] = p_a.center[axis] >= p_b.center[axis] ? 1f : -1f;
			return true;
		}

		static bool CapsuleBox(Shape p_c, Bounds p_box, out Vector3 p_normal, out float p_depth, out Vector3 p_point)
		{
			// The distance from the segment to the box is convex along the segment: a ternary search finds the nearest point.
			float lo = 0f, hi = 1f;
			if ((p_c.b - p_c.a).sqrMagnitude > 1e-10f)
				for (int i = 0; i < 40; i++)
				{
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					if (p_box.SqrDistance(Vector3.Lerp(p_c.a, p_c.b, m1)) <= p_box.SqrDistance(Vector3.Lerp(p_c.a, p_c.b, m2))) hi = m2; else lo = m1;
				}
			Vector3 p = Vector3.Lerp(p_c.a, p_c.b, (lo + hi) * 0.5f), q = p_box.ClosestPoint(p);
			float d = (p - q).magnitude;
			p_normal = Vector3.up; p_depth = 0f; p_point = q;
			if (d > p_c.radius + c_skin) return false;
			if (d > 1e-5f)
			{
				p_normal = (p - q) / d;
				p_depth = p_c.radius - d;
				p_point = q - p_normal * (p_depth * 0.5f);
				return true;
			}
			return BoxBox(p_c.bounds, p_box, out p_normal, out p_depth, out p_point);
		}

		static void ClosestOnSegments(Vector3 p_p1, Vector3 p_q1, Vector3 p_p2, Vector3 p_q2, out Vector3 p_c1, out Vector3 p_c2)
		{
			Vector3 d1 = p_q1 - p_p1, d2 = p_q2 - p_p2, r = p_p1 - p_p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s, t;
			if (a <= 1e-10f && e <= 1e-10f) { s = t = 0f; }
			else if (a <= 1e-10f) { s = 0f; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-10f) { t = 0f; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			p_c1 = p_p1 + d1 * s;
			p_c2 = p_p2 + d2 * t;
		}
		#endregion

		#region the fixed step
		static bool Dynamic(Rigidbody p_rb) { return p_rb != null && !p_rb.isKinematic; }

		/// <summary>One fixed step: move the bodies, rest them on the ground, find the touching pairs, push bodies out of solids, send the messages.</summary>
		internal static void Simulate(float p_dt)
		{
			foreach (GameObject go in Host.Objects().ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is Rigidbody && !c.m_destroyed) ((Rigidbody)c).Step(p_dt);
			}

			List<Collider> cols = Colliders();
			int n = cols.Count;
			Shape[] shapes = new Shape[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) { shapes[i] = cols[i].WorldShape(); bodies[i] = cols[i].attachedRigidbody; }

			// The ground plane holds up every body by its lowest solid collider.
			Dictionary<Rigidbody, float> lowest = new Dictionary<Rigidbody, float>();
			for (int i = 0; i < n; i++)
			{
				if (!Dynamic(bodies[i]) || cols[i].isTrigger) continue;
				float low;
				float y = shapes[i].bounds.min.y;
				lowest[bodies[i]] = lowest.TryGetValue(bodies[i], out low) ? Math.Min(low, y) : y;
			}
			foreach (KeyValuePair<Rigidbody, float> l in lowest)
			{
				if (l.Value >= c_groundLevel) continue;
				l.Key.transform.position += Vector3.up * (c_groundLevel - l.Value);
				if (l.Key.velocity.y < 0f) l.Key.velocity = new Vector3(l.Key.velocity.x, 0f, l.Key.velocity.z);
				Refresh(cols, shapes, bodies, l.Key);
			}

			Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
			List<KeyValuePair<string, object[]>> messages = new List<KeyValuePair<string, object[]>>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (a.m_gameObject == b.m_gameObject || (ra != null && ra == rb) || Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController) : !Dynamic(ra) && !Dynamic(rb)) continue;
					Vector3 normal, point;
					float depth;
					if (!Overlap(shapes[i], shapes[j], out normal, out depth, out point)) continue;

					long key = Key(a, b);
					Pair pair = new Pair { a = a, b = b, rbA = ra, rbB = rb, trigger = trigger };
					Pair old;
					bool was = s_touching.TryGetValue(key, out old);
					if (was && old.trigger != trigger) { Exit(old, messages); was = false; }
					s_touching.Remove(key);
					touching[key] = pair;
					string phase = was ? "Stay" : "Enter";
					if (trigger)
					{
						messages.Add(Message("OnTrigger" + phase, a, ra, b));
						messages.Add(Message("OnTrigger" + phase, b, rb, a));
						continue;
					}
					messages.Add(Message("OnCollision" + phase, a, ra, Hit(b, rb, point, normal)));
					messages.Add(Message("OnCollision" + phase, b, rb, Hit(a, ra, point, -normal)));
					// Separation only pushes the bodies apart and cancels their approach along the
					// normal, with no bounce, friction or spin, whereas Unity's solver and physic
					// materials add these.
					if (depth > 0f) Separate(cols, shapes, bodies, ra, rb, normal, depth);
				}
			foreach (Pair gone in s_touching.Values) Exit(gone, messages);
			s_touching = touching;

			foreach (KeyValuePair<long, Pair> ig in new List<KeyValuePair<long, Pair>>(s_ignored))
				if (ig.Value.a.m_destroyed || ig.Value.b.m_destroyed) s_ignored.Remove(ig.Key);

			foreach (KeyValuePair<string, object[]> m in messages) Deliver(m.Key, (Collider)m.Value[0], (Rigidbody)m.Value[1], m.Value[2]);
		}

		static void Refresh(List<Collider> p_cols, Shape[] p_shapes, Rigidbody[] p_bodies, Rigidbody p_rb)
		{
			for (int i = 0; i < p_cols.Count; i++) if (p_bodies[i] == p_rb) p_shapes[i] = p_cols[i].WorldShape();
		}

		/// <summary>Pushes the non-kinematic side(s) apart along p_normal (which points from b to a) and stops their approach.</summary>
		static void Separate(List<Collider> p_cols, Shape[] p_shapes, Rigidbody[] p_bodies, Rigidbody p_ra, Rigidbody p_rb, Vector3 p_normal, float p_depth)
		{
			bool da = Dynamic(p_ra), db = Dynamic(p_rb);
			float share = da && db ? 0.5f : 1f;
			if (da)
			{
				p_ra.transform.position += p_normal * (p_depth * share);
				float v = Vector3.Dot(p_ra.velocity, p_normal);
				if (v < 0f) p_ra.velocity -= p_normal * v;
				Refresh(p_cols, p_shapes, p_bodies, p_ra);
			}
			if (db)
			{
				p_rb.transform.position -= p_normal * (p_depth * share);
				float v = Vector3.Dot(p_rb.velocity, p_normal);
				if (v > 0f) p_rb.velocity -= p_normal * v;
				Refresh(p_cols, p_shapes, p_bodies, p_rb);
			}
		}

		static Collision Hit(Collider p_other, Rigidbody p_otherRb, Vector3 p_point, Vector3 p_normal)
		{
			ContactPoint[] contacts = !float.IsNaN(p_point.x) && p_normal != Vector3.zero
				? new[] { new ContactPoint { m_point = p_point, m_normal = p_normal } }
				: new ContactPoint[0];
			return new Collision { m_collider = p_other, m_rigidbody = p_otherRb, m_contacts = contacts };
		}

		static KeyValuePair<string, object[]> Message(string p_method, Collider p_to, Rigidbody p_toRb, object p_value)
		{
			return new KeyValuePair<string, object[]>(p_method, new object[] { p_to, p_toRb, p_value });
		}

		static void Exit(Pair p_pair, List<KeyValuePair<string, object[]>> p_messages)
		{
			if (p_pair.trigger)
			{
				p_messages.Add(Message("OnTriggerExit", p_pair.a, p_pair.rbA, p_pair.b));
				p_messages.Add(Message("OnTriggerExit", p_pair.b, p_pair.rbB, p_pair.a));
				return;
			}
			p_messages.Add(Message("OnCollisionExit", p_pair.a, p_pair.rbA, new Collision { m_collider = p_pair.b, m_rigidbody = p_pair.rbB, m_contacts = new ContactPoint[0] }));
			p_messages.Add(Message("OnCollisionExit", p_pair.b, p_pair.rbB, new Collision { m_collider = p_pair.a, m_rigidbody = p_pair.rbA, m_contacts = new ContactPoint[0] }));
		}

		/// <summary>To the collider's object and, when the collider is on a child of its Rigidbody, to the body's object; only live, active objects.</summary>
		static void Deliver(string p_method, Collider p_to, Rigidbody p_rb, object p_value)
		{
			GameObject go = p_to.m_gameObject;
			if (go != null && !go.m_destroyed && go.m_active) Host.Send(go, p_method, p_value);
			if (p_rb == null) return;
			GameObject body = p_rb.m_gameObject;
			if (body != go && body != null && !body.m_destroyed && body.m_active) Host.Send(body, p_method, p_value);
		}
		#endregion
	}
}
