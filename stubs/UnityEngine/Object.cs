// Plain stand-in for the Unity 3.x engine: Object, the base of everything the engine owns.
// A destroyed Object compares equal to null and is false as a bool, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return m_id; }

		static bool IsNull(Object p_o) { return ReferenceEquals(p_o, null) || p_o.m_destroyed; }

		public static implicit operator bool(Object p_o) { return !IsNull(p_o); }
		public static bool operator ==(Object p_a, Object p_b)
		{
			bool an = IsNull(p_a), bn = IsNull(p_b);
			if (an || bn) return an && bn;
			return ReferenceEquals(p_a, p_b);
		}
		public static bool operator !=(Object p_a, Object p_b) { return !(p_a == p_b); }
		public override bool Equals(object p_o)
		{
			if (p_o == null) return IsNull(this);
			return p_o is Object && this == (Object)p_o;
		}
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object p_o) { Destroy(p_o, 0f); }
		public static void Destroy(Object p_o, float p_t) { if (!IsNull(p_o)) Host.QueueDestroy(p_o, p_t); }

		public static Object Instantiate(Object p_original) { return Host.Clone(p_original, null, null); }
		public static Object Instantiate(Object p_original, Vector3 p_position, Quaternion p_rotation)
		{
			return Host.Clone(p_original, p_position, p_rotation);
		}

		public static Object FindObjectOfType(Type p_type)
		{
			Object[] all = FindObjectsOfType(p_type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type p_type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Host.Objects())
			{
				if (!go.active) continue;
				if (p_type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_components) if (p_type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
