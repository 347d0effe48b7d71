// Plain stand-in for the Unity 3.x engine: GameObject. As in Unity 3, `active` is the object's own flag;
// SetActiveRecursively sets it on the whole hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_asset;
		string m_name;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string p_name, params Type[] p_components)
		{
			m_name = p_name;
			Host.Register(this);
			m_transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in p_components) AddComponent(t);
		}

		public override string name { get { return m_name; } set { m_name = value; } }
		public string tag = "Untagged";
		public int layer;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value) return;
				m_active = value;
				Host.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool p_state)
		{
			active = p_state;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(p_state);
		}


		#region components
		public Component AddComponent(Type p_type)
		{
			foreach (RequireComponent r in p_type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			}
			Component c = (Component)Activator.CreateInstance(p_type, true);
			c.m_gameObject = this;
			Host.FillSerializedDefaults(c);
			m_components.Add(c);
			Host.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type p_type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && p_type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type p_type)
		{
			return m_components.FindAll(c => !c.m_destroyed && p_type.IsInstanceOfType(c)).ToArray();
		}


		public Component[] GetComponentsInChildren(Type p_type) { return GetComponentsInChildren(p_type, false); }
		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(p_type, p_includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool p_includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), p_includeInactive), c => (T)c);
		}
		void CollectInChildren(Type p_type, bool p_includeInactive, List<Component> p_list)
		{
			if (!m_active && !p_includeInactive) return;
			p_list.AddRange(GetComponents(p_type));
			foreach (Transform child in m_transform.m_children) child.gameObject.CollectInChildren(p_type, p_includeInactive, p_list);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		#endregion

		#region messages
		public void SendMessage(string p_method) { SendMessage(p_method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string p_method, object p_value) { SendMessage(p_method, p_value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string p_method, SendMessageOptions p_options) { SendMessage(p_method, null, p_options); }
		public void SendMessage(string p_method, object p_value, SendMessageOptions p_options)
		{
			// Host.Send does not check whether the object is active, so a message here also
			// reaches an inactive GameObject; Unity sends no messages to inactive objects.
			if (!Host.Send(this, p_method, p_value) && p_options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + p_method + " has no receiver! (" + m_name + ")");
		}

		public void BroadcastMessage(string p_method) { BroadcastMessage(p_method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string p_method, object p_value) { BroadcastMessage(p_method, p_value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string p_method, SendMessageOptions p_options) { BroadcastMessage(p_method, null, p_options); }
		public void BroadcastMessage(string p_method, object p_value, SendMessageOptions p_options)
		{
			if (!Broadcast(p_method, p_value) && p_options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + p_method + " has no receiver! (" + m_name + ")");
		}
		bool Broadcast(string p_method, object p_value)
		{
			bool found = Host.Send(this, p_method, p_value);
			// The recursion does not check whether a child is active, so inactive children receive
			// the broadcast too, unlike in Unity.
			foreach (Transform child in m_transform.m_children.ToArray()) found |= child.gameObject.Broadcast(p_method, p_value);
			return found;
		}

		#endregion

		#region finding
		public static GameObject Find(string p_name)
		{
			if (p_name.Contains("/"))
			{
				string[] parts = p_name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Host.Objects().Find(g => g.active && g.transform.parent == null && g.name == parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				return t == null ? null : t.gameObject;
			}
			return Host.Objects().Find(g => g.active && g.name == p_name);
		}
		#endregion
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
