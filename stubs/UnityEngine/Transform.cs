// Plain stand-in for the Unity 3.x engine: Transform, a node of the scene hierarchy.
// Local values are stored; world values are computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		/// <summary>
		/// These three are public fields here, where Unity has properties, so writing one component
		/// in place, as in localPosition.x = 1f, compiles and changes the transform here but is a
		/// compile error against Unity.
		/// </summary>
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		#region hierarchy
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentKeepLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float p_a, float p_b) { return p_b == 0f ? p_a : p_a / p_b; }

		internal void SetParentKeepLocal(Transform p_parent)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p_parent;
			if (p_parent != null) p_parent.m_children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int p_index) { return m_children[p_index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p_parent)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (t == p_parent) return true;
			return false;
		}

		public Transform Find(string p_name)
		{
			Transform t = this;
			foreach (string part in p_name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		#endregion

		#region world values
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_parent == null ? Vector3.one : m_parent.lossyScale;
				return Vector3.Scale(s, localScale);
			}
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		#endregion

		#region conversions and moves
		public Vector3 TransformPoint(Vector3 p_point) { return localToWorldMatrix.MultiplyPoint3x4(p_point); }
		public Vector3 TransformPoint(float p_x, float p_y, float p_z) { return TransformPoint(new Vector3(p_x, p_y, p_z)); }
		public Vector3 InverseTransformPoint(Vector3 p_point) { return worldToLocalMatrix.MultiplyPoint3x4(p_point); }
		public Vector3 InverseTransformPoint(float p_x, float p_y, float p_z) { return InverseTransformPoint(new Vector3(p_x, p_y, p_z)); }
		public Vector3 TransformDirection(Vector3 p_direction) { return rotation * p_direction; }
		public Vector3 TransformDirection(float p_x, float p_y, float p_z) { return TransformDirection(new Vector3(p_x, p_y, p_z)); }

		public void LookAt(Transform p_target) { LookAt(p_target.position, Vector3.up); }
		public void LookAt(Transform p_target, Vector3 p_worldUp) { LookAt(p_target.position, p_worldUp); }
		public void LookAt(Vector3 p_point) { LookAt(p_point, Vector3.up); }
		public void LookAt(Vector3 p_point, Vector3 p_worldUp)
		{
			Vector3 dir = p_point - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, p_worldUp);
		}

		#endregion

		internal override void CopyFrom(Component p_source, Func<object, object> p_remap)
		{
			Transform s = (Transform)p_source;
			localPosition = s.localPosition;
			localRotation = s.localRotation;
			localScale = s.localScale;
		}
	}
}
