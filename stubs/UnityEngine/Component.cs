// Plain stand-in for the Unity 3.x engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Component also has CompareTag, GetComponentInChildren and more shortcut properties
	/// such as light, guiText and hingeJoint; this stub has none of them.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }

		public Component GetComponent(Type p_type) { return m_gameObject.GetComponent(p_type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type p_type) { return m_gameObject.GetComponents(p_type); }
		public Component[] GetComponentsInChildren(Type p_type) { return m_gameObject.GetComponentsInChildren(p_type); }
		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive) { return m_gameObject.GetComponentsInChildren(p_type, p_includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool p_includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(p_includeInactive); }

		public void SendMessage(string p_method) { m_gameObject.SendMessage(p_method); }
		public void SendMessage(string p_method, object p_value) { m_gameObject.SendMessage(p_method, p_value); }
		public void SendMessage(string p_method, SendMessageOptions p_options) { m_gameObject.SendMessage(p_method, p_options); }
		public void SendMessage(string p_method, object p_value, SendMessageOptions p_options) { m_gameObject.SendMessage(p_method, p_value, p_options); }
		public void BroadcastMessage(string p_method) { m_gameObject.BroadcastMessage(p_method); }
		public void BroadcastMessage(string p_method, object p_value) { m_gameObject.BroadcastMessage(p_method, p_value); }
		public void BroadcastMessage(string p_method, SendMessageOptions p_options) { m_gameObject.BroadcastMessage(p_method, p_options); }
		public void BroadcastMessage(string p_method, object p_value, SendMessageOptions p_options) { m_gameObject.BroadcastMessage(p_method, p_value, p_options); }

		/// <summary>Engine work of a built-in component, once a frame after Update and coroutines.</summary>
		internal virtual void EngineFrame(float p_deltaTime) { }
		/// <summary>Copies state from the original when a hierarchy is instantiated; the default copies the serialized fields.</summary>
		internal virtual void CopyFrom(Component p_source, Func<object, object> p_remap) { Host.CopyFields(p_source, this, p_remap); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Host.EnabledChanged(this);
			}
		}
	}

	/// <summary>
	/// Only StartCoroutine is offered here; Unity's MonoBehaviour also has Invoke, InvokeRepeating,
	/// CancelInvoke, IsInvoking, StopCoroutine, StopAllCoroutines and print.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator p_routine) { return Host.StartCoroutine(this, p_routine); }
		public Coroutine StartCoroutine(string p_method) { return StartCoroutine(p_method, null); }
		public Coroutine StartCoroutine(string p_method, object p_value)
		{
			object r = Host.Invoke(this, p_method, p_value);
			return r is IEnumerator ? StartCoroutine((IEnumerator)r) : null;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method;
		internal object m_wait;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float p_seconds) { m_seconds = p_seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
