// Plain stand-in for the Unity 3.x engine: the colliders (box, sphere, capsule) and the CharacterController.
// A collider's world shape is an axis-aligned box (boxes, rotated boxes by their bounds) or a capsule (spheres,
// capsules, controllers); Physics uses it for contacts, the controller's Move and casts use the bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A collider's world shape: a box (its bounds) or a capsule from a to b of radius (a sphere when a == b).</summary>
	internal struct Shape
	{
		public bool box;
		public Bounds bounds;
		public Vector3 a, b;
		public float radius;

		public static Shape Box(Bounds p_bounds) { return new Shape { box = true, bounds = p_bounds, a = p_bounds.center, b = p_bounds.center }; }
		public static Shape Capsule(Vector3 p_a, Vector3 p_b, float p_radius)
		{
			Vector3 r = new Vector3(p_radius, p_radius, p_radius);
			Bounds bounds = new Bounds();
			bounds.SetMinMax(Vector3.Min(p_a, p_b) - r, Vector3.Max(p_a, p_b) + r);
			return new Shape { bounds = bounds, a = p_a, b = p_b, radius = p_radius };
		}
	}

	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>The Rigidbody on this object or the nearest parent with one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>The world-space axis-aligned bounds.</summary>
		public Bounds bounds { get { return WorldShape().bounds; } }

		/// <summary>Counts for physics: enabled, not destroyed, on an active object.</summary>
		internal bool Live { get { return !m_destroyed && m_enabled && m_gameObject != null && m_gameObject.m_active && !m_gameObject.m_destroyed; } }

		internal virtual Shape WorldShape() { return Shape.Box(new Bounds(transform.position, Vector3.zero)); }

		internal static Vector3 Abs(Vector3 p_v) { return new Vector3(Math.Abs(p_v.x), Math.Abs(p_v.y), Math.Abs(p_v.z)); }

		/// <summary>A capsule along local p_axis (0 x, 1 y, 2 z) through p_center, in world space.</summary>
		internal Shape CapsuleShape(Vector3 p_center, float p_radius, float p_height, int p_axis, bool p_upright)
		{
			Transform t = transform;
			Vector3 s = Abs(t.lossyScale), c = t.TransformPoint(p_center);
			float along = s[p_axis], across = Math.Max(s[(p_axis + 1) % 3], s[(p_axis + 2) % 3]);
			float r = p_radius * across;
			float half = Math.Max(0f, p_height * along * 0.5f - r);
			Vector3 dir = Vector3.zero;
			dir[p_axis] = 1f;
			if (!p_upright) dir = t.rotation * dir;
			return Shape.Capsule(c - dir * half, c + dir * half, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape WorldShape()
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return Shape.Box(b);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Shape WorldShape()
		{
			Vector3 s = Abs(transform.lossyScale), c = transform.TransformPoint(center);
			return Shape.Capsule(c, c, radius * Math.Max(s.x, Math.Max(s.y, s.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The capsule's axis: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;

		internal override Shape WorldShape() { return CapsuleShape(center, radius, height, direction, false); }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>An upright capsule moved by Move: it stops at solid colliders and stands on the ground (y = 0 or a collider under it).</summary>
	public class CharacterController : Collider
	{
		const float c_skin = 0.001f;

		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>Obstacles whose top is at most this above the feet are stepped onto.</summary>
		public float stepOffset = 0.3f;

		CollisionFlags m_flags;

		public CollisionFlags collisionFlags { get { return m_flags; } }
		public bool isGrounded { get { return (m_flags & CollisionFlags.Below) != 0; } }

		internal override Shape WorldShape() { return CapsuleShape(center, radius, height, 1, true); }

		/// <summary>Moves by p_motion one axis at a time (x, z, then y), stopped by solid colliders it does not ignore; it slides
		/// round other controllers.</summary>
		public CollisionFlags Move(Vector3 p_motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			Bounds me = bounds;
			List<Bounds> blockers = new List<Bounds>();
			CollisionFlags flags = CollisionFlags.None;
			Vector3 moved = Vector3.zero;
			foreach (Collider c in Physics.Blockers(this))
			{
				Bounds b = c.bounds;
				if (c is CharacterController) p_motion = SlideRound(me, b, p_motion, ref flags);
				else blockers.Add(b);
			}

			for (int axis = 0; axis < 3; axis += 2)
			{
				float d = p_motion[axis];
				if (d == 0f) continue;
				float allowed = d;
				int other = 2 - axis;
				foreach (Bounds b in blockers)
				{
					if (me.min[other] >= b.max[other] - c_skin || me.max[other] <= b.min[other] + c_skin) continue;
					if (b.max.y <= me.min.y + stepOffset || me.max.y <= b.min.y + c_skin) continue;
					if (d > 0f && me.max[axis] <= b.min[axis] + c_skin) allowed = Math.Min(allowed, Math.Max(0f, b.min[axis] - me.max[axis]));
					else if (d < 0f && me.min[axis] >= b.max[axis] - c_skin) allowed = Math.Max(allowed, Math.Min(0f, b.max[axis] - me.min[axis]));
				}
				if (Math.Abs(allowed - d) > 1e-6f) flags |= CollisionFlags.Sides;
				Vector3 step = Vector3.zero;
				step[axis] = allowed;
				me.center += step;
				moved += step;
			}

			float dy = p_motion.y;
			if (dy > 0f)
			{
				foreach (Bounds b in blockers)
					if (Under(me, b) && me.max.y <= b.min.y + c_skin) dy = Math.Min(dy, Math.Max(0f, b.min.y - me.max.y));
				if (dy < p_motion.y - 1e-6f) flags |= CollisionFlags.Above;
			}
			float feet = me.min.y, ground = Physics.c_groundLevel;
			foreach (Bounds b in blockers)
				if (Under(me, b) && b.max.y <= feet + stepOffset + c_skin) ground = Math.Max(ground, b.max.y);
			if (feet + dy <= ground + c_skin)
			{
				if (feet + dy < ground) dy = ground - feet;
				if (p_motion.y <= 0f) flags |= CollisionFlags.Below;
			}
			moved.y = dy;

			t.position = start + moved;
			m_flags = flags;
			return flags;
		}

		/// <summary>Another controller is a round body: of a motion that would make the two touch, only the part toward its
		/// centre goes (up to the touch), the sideways part stays; a body pushed straight at the centre slides to its right.</summary>
		Vector3 SlideRound(Bounds p_me, Bounds p_other, Vector3 p_motion, ref CollisionFlags p_flags)
		{
			if (p_other.max.y <= p_me.min.y + stepOffset || p_me.max.y <= p_other.min.y + c_skin) return p_motion;
			Vector3 toward = p_other.center - p_me.center, flat = new Vector3(p_motion.x, 0f, p_motion.z);
			toward.y = 0f;
			float reach = p_me.extents.x + p_other.extents.x, distance = toward.magnitude, push;
			if (distance < 1e-4f || (toward - flat).magnitude >= reach) return p_motion;
			toward /= distance;
			push = Vector3.Dot(flat, toward);
			if (push <= 0f) return p_motion;
			Vector3 side = flat - toward * push;
			float least = 0.1f * flat.magnitude;
			if (side.magnitude < least) side = new Vector3(toward.z, 0f, -toward.x) * least;
			p_flags |= CollisionFlags.Sides;
			return side + toward * Mathf.Clamp(distance - reach, 0f, push) + Vector3.up * p_motion.y;
		}

		/// <summary>The two boxes overlap in x and z (not only touching).</summary>
		static bool Under(Bounds p_me, Bounds p_b)
		{
			return p_me.min.x < p_b.max.x - c_skin && p_me.max.x > p_b.min.x + c_skin
				&& p_me.min.z < p_b.max.z - c_skin && p_me.max.z > p_b.min.z + c_skin;
		}
	}
}
