// Plain stand-in for the Unity 3.x engine: the player loop that Unity runs, and the host-facing entry
// (register and load levels, build a scene, step frames, feed input) that the example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FRAME = 1f / 60f;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_pendingAwake = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> s_levels = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static int s_building;
		static object s_pendingLevel;
		static float s_fixedAccumulator;

		/// <summary>Everything the engine prints (logs, sounds, calls to the page), in order.</summary>
		public static readonly List<string> printed = new List<string>();
		/// <summary>Echo printed lines to the console.</summary>
		public static bool echo = true;

		public static void Print(string p_line)
		{
			printed.Add(p_line);
			if (echo) Console.WriteLine(p_line);
		}

		#region levels and building
		public static void RegisterLevel(int p_index, string p_name, Action p_build)
		{
			s_levels[p_index] = new KeyValuePair<string, Action>(p_name, p_build);
		}

		/// <summary>Loads a registered level now (Application.LoadLevel waits for the end of the frame).</summary>
		public static void LoadLevel(object p_level)
		{
			int index = -1;
			foreach (var l in s_levels)
				if (p_level is int ? l.Key == (int)p_level : l.Value.Key == (string)p_level) index = l.Key;
			if (index < 0) { Debug.LogError("Level '" + p_level + "' couldn't be loaded"); return; }
			Unload();
			s_destroyQueue.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = s_levels[index].Key;
			Build(s_levels[index].Value);
			foreach (GameObject go in s_objects.ToArray()) Send(go, "OnLevelWasLoaded", index);
		}

		/// <summary>Runs p_build as a scene load: Awake and OnEnable of all it adds run after it, before any Start.</summary>
		public static void Build(Action p_build)
		{
			s_building++;
			try { p_build(); }
			finally
			{
				s_building--;
				if (s_building == 0) FlushAwake();
			}
		}

		/// <summary>Makes a GameObject built inside Build a prefab: out of the scene, never awoken, for Instantiate.</summary>
		public static GameObject Asset(GameObject p_go)
		{
			p_go.m_asset = true;
			s_objects.Remove(p_go);
			s_pendingAwake.RemoveAll(c => c.m_gameObject == p_go);
			foreach (Transform child in p_go.transform.m_children) Asset(child.gameObject);
			return p_go;
		}

		/// <summary>Forgets the whole scene, kept objects too, and resets time and input.</summary>
		public static void Reset()
		{
			Unload();
			s_objects.Clear(); s_pendingAwake.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear();
			s_pendingLevel = null; s_fixedAccumulator = 0f; s_building = 0;
			printed.Clear();
			Time.Reset();
			Input.Reset();
		}

		internal static List<GameObject> Objects() { return s_objects; }

		internal static void Register(GameObject p_go) { s_objects.Add(p_go); }

		internal static void RequestLevel(object p_level) { s_pendingLevel = p_level; }
		#endregion

		#region frames
		public static void Run(float p_seconds)
		{
			// Unlike Unity's frames, which vary in length, every Step lasts exactly FRAME, and the
			// seconds are rounded to whole frames: Run(1f) makes 60 Steps and Run(0.01f) makes
			// one, since 0.6 rounds to 1.
			for (int i = Mathf.RoundToInt(p_seconds / FRAME); i > 0; i--) Step();
		}

		public static void Step()
		{
			Time.BeginFrame(FRAME);
			Input.BeginFrame();

			foreach (MonoBehaviour mb in Live())
			{
				if (mb.m_started || !mb.m_awoken) continue;
				mb.m_started = true;
				Call(mb, "Start", null);
			}

			s_fixedAccumulator += Time.deltaTime;
			float dt = Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;

			CallAll("Update");
			StepCoroutines();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).m_enabled)) c.EngineFrame(Time.deltaTime);
			}
			CallAll("LateUpdate");
			ScreenRecord.RunFrame(() => CallAll("OnGUI"));

			EndOfFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_enabled && !mb.m_destroyed && go.m_active) yield return mb;
				}
			}
		}

		static void CallAll(string p_method)
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.m_started) continue;
				if (Magic(mb.GetType(), p_method, 0) != null) Call(mb, p_method, null);
			}
		}

		static void EndOfFrame()
		{
			float now = Time.time;
			foreach (var d in s_destroyQueue.ToArray())
			{
				if (d.Value > now) continue;
				s_destroyQueue.Remove(d);
				if (!d.Key.m_destroyed) DestroyNow(d.Key);
			}
			if (s_pendingLevel != null)
			{
				object level = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevel(level);
			}
		}
		#endregion

		#region lifecycle
		internal static void ComponentAdded(Component p_c)
		{
			if (p_c.m_gameObject.m_asset) return;
			s_pendingAwake.Add(p_c);
			if (s_building == 0) FlushAwake();
		}

		static void FlushAwake()
		{
			while (s_pendingAwake.Count > 0)
			{
				Component[] list = s_pendingAwake.ToArray();
				s_pendingAwake.Clear();
				foreach (Component c in list)
					if (!c.m_destroyed && c.m_gameObject.m_active) Awaken(c);
			}
		}

		static void Awaken(Component p_c)
		{
			if (p_c.m_awoken) return;
			p_c.m_awoken = true;
			Call(p_c, "Awake", null);
			Behaviour b = p_c as Behaviour;
			if (b != null && b.m_enabled && !b.m_destroyed) Call(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject p_go)
		{
			if (p_go.m_asset || p_go.m_destroyed) return;
			foreach (Component c in p_go.m_components.ToArray())
			{
				if (p_go.m_active)
				{
					if (!c.m_awoken) { if (s_building == 0) Awaken(c); else s_pendingAwake.Add(c); }
					else if (c is Behaviour && ((Behaviour)c).m_enabled) Call(c, "OnEnable", null);
				}
				else if (c.m_awoken)
				{
					if (c is Behaviour && ((Behaviour)c).m_enabled) Call(c, "OnDisable", null);
					StopCoroutines(c as MonoBehaviour);
				}
			}
		}

		internal static void EnabledChanged(Behaviour p_b)
		{
			if (!p_b.m_awoken || !p_b.m_gameObject.m_active || p_b.m_destroyed) return;
			Call(p_b, p_b.m_enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void QueueDestroy(Object p_o, float p_delay)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(p_o, Time.time + p_delay));
		}

		/// <summary>Destroys the scene as the engine does: every root object is switched off first, then OnDisable and
		/// OnDestroy run for what was active.</summary>
		static void Unload()
		{
			List<GameObject> roots = s_objects.FindAll(go => go.transform.parent == null && !go.m_destroyed);
			List<bool> wasActive = roots.ConvertAll(go => go.m_active);
			foreach (GameObject go in roots) go.m_active = false;
			for (int i = 0; i < roots.Count; i++) if (!roots[i].m_destroyed) DestroyNow(roots[i], wasActive[i]);
		}

		internal static void DestroyNow(Object p_o, bool p_wasActive = false)
		{
			GameObject go = p_o as GameObject;
			if (go != null)
			{
				bool active = go.m_active || p_wasActive;
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, active);
				go.m_destroyed = true;
				go.transform.SetParentKeepLocal(null);
				s_objects.Remove(go);
				return;
			}
			Component comp = p_o as Component;
			if (comp != null)
			{
				// In Unity, destroying a Transform is refused with an error and nothing is
				// removed; here it destroys the whole GameObject.
				if (comp is Transform) { DestroyNow(comp.m_gameObject); return; }
				DestroyComponent(comp, comp.m_gameObject.m_active);
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			p_o.m_destroyed = true;
		}

		static void DestroyComponent(Component p_c, bool p_active)
		{
			if (p_c.m_destroyed) return;
			if (p_c.m_awoken && p_active)
			{
				if (p_c is Behaviour && ((Behaviour)p_c).m_enabled) Call(p_c, "OnDisable", null);
				Call(p_c, "OnDestroy", null);
			}
			p_c.m_destroyed = true;
			StopCoroutines(p_c as MonoBehaviour);
		}
		#endregion

		#region messages and magic methods
		internal static MethodInfo Magic(Type p_type, string p_name, int p_args)
		{
			string key = p_type.FullName + ":" + p_name + ":" + p_args;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = p_type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != p_name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == p_args || (found == null && n <= 1)) found = m;
				}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name as Unity does for magic methods and messages; an exception is logged.</summary>
		internal static object Invoke(Component p_c, string p_method, object p_value)
		{
			MethodInfo m = Magic(p_c.GetType(), p_method, p_value == null ? 0 : 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { p_value };
			try { return m.Invoke(p_c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void Call(Component p_c, string p_method, object p_value)
		{
			if (!(p_c is MonoBehaviour)) return;
			object r = Invoke(p_c, p_method, p_value);
			if (r is IEnumerator) StartCoroutine((MonoBehaviour)p_c, (IEnumerator)r);
		}

		/// <summary>SendMessage on one GameObject: every MonoBehaviour with the method, disabled ones too.</summary>
		internal static bool Send(GameObject p_go, string p_method, object p_value)
		{
			bool found = false;
			foreach (Component c in p_go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed || Magic(c.GetType(), p_method, p_value == null ? 0 : 1) == null) continue;
				found = true;
				Call(c, p_method, p_value);
			}
			return found;
		}

		internal static void LogException(Exception p_e)
		{
			string where = p_e.StackTrace == null ? "" : p_e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(p_e.GetType().Name + ": " + p_e.Message + " " + where);
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			Coroutine co = new Coroutine { m_owner = p_owner, m_routine = p_routine };
			Advance(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour p_owner)
		{
			if (p_owner == null) return;
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (!ReferenceEquals(co.m_owner, p_owner)) continue;
				co.m_done = true;
				s_coroutines.Remove(co);
			}
		}

		static void Advance(Coroutine p_co)
		{
			try
			{
				if (!p_co.m_routine.MoveNext()) { p_co.m_done = true; return; }
				object w = p_co.m_routine.Current;
				if (w is WaitForSeconds) w = Time.time + ((WaitForSeconds)w).m_seconds;
				else if (w == null || !(w is Coroutine || w is WWW)) w = Time.frameCount;
				p_co.m_wait = w;
			}
			catch (Exception e)
			{
				LogException(e);
				p_co.m_done = true;
			}
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_owner.m_destroyed || !co.m_owner.m_gameObject.m_active) { s_coroutines.Remove(co); continue; }
				object w = co.m_wait;
				bool ready = w is int ? (int)w < Time.frameCount
					: w is float ? (float)w <= Time.time
					: w is Coroutine ? ((Coroutine)w).m_done
					: ((WWW)w).isDone;
				if (!ready) continue;
				Advance(co);
				if (co.m_done) s_coroutines.Remove(co);
			}
		}
		#endregion

		#region serialized fields and instantiate
		static bool IsEngineType(Type p_t) { return p_t.Assembly == typeof(Object).Assembly; }

		static bool Serialized(FieldInfo p_f)
		{
			if (p_f.IsStatic || p_f.IsInitOnly || p_f.IsLiteral || p_f.IsNotSerialized) return false;
			// Non-public fields never count as serialized here, even those that Unity serializes
			// because they are marked with SerializeField.
			if (!p_f.IsPublic) return false;
			return SerializableType(p_f.FieldType);
		}

		static bool SerializableType(Type p_t)
		{
			if (p_t.IsArray) return p_t.GetArrayRank() == 1 && !p_t.GetElementType().IsArray && SerializableType(p_t.GetElementType());
			if (p_t.IsGenericType && p_t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(p_t.GetGenericArguments()[0]);
			if (p_t.IsPrimitive || p_t.IsEnum || p_t == typeof(string) || typeof(Object).IsAssignableFrom(p_t)) return true;
			if (p_t.IsValueType) return IsEngineType(p_t) || p_t.IsSerializable;
			return p_t.IsClass && p_t.IsSerializable && !typeof(Delegate).IsAssignableFrom(p_t) && !p_t.IsGenericType;
		}

		static IEnumerable<FieldInfo> Fields(Type p_type, Type p_stop)
		{
			for (Type t = p_type; t != null && t != p_stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>Null serialized arrays, lists, strings and [Serializable] classes get an empty value, as Unity's serializer gives.</summary>
		internal static void FillSerializedDefaults(object p_o) { FillSerializedDefaults(p_o, 0); }
		static void FillSerializedDefaults(object p_o, int p_depth)
		{
			if (p_depth > 6 || IsEngineType(p_o.GetType())) return;
			foreach (FieldInfo f in Fields(p_o.GetType(), typeof(MonoBehaviour)))
			{
				if (!Serialized(f) || f.FieldType.IsValueType || f.GetValue(p_o) != null) continue;
				Type t = f.FieldType;
				if (typeof(Object).IsAssignableFrom(t)) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : NewInstance(t);
				if (v == null) continue;
				f.SetValue(p_o, v);
				if (!t.IsArray && !(v is IList) && !(v is string)) FillSerializedDefaults(v, p_depth + 1);
			}
		}

		static object NewInstance(Type p_t)
		{
			try { return Activator.CreateInstance(p_t, true); }
			catch (MissingMethodException) { return null; }
		}

		/// <summary>Copies p_source's fields into p_target: serialized ones for the game's types, all for the engine's.</summary>
		internal static void CopyFields(object p_source, object p_target, Func<object, object> p_remap)
		{
			bool engine = IsEngineType(p_source.GetType());
			foreach (FieldInfo f in Fields(p_source.GetType(), typeof(Behaviour)))
			{
				if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Object) || f.IsStatic) continue;
				if (!engine && !Serialized(f)) continue;
				if (engine && f.IsInitOnly) continue;
				f.SetValue(p_target, CopyValue(f.GetValue(p_source), p_remap, 0));
			}
			if (p_source is Behaviour) ((Behaviour)p_target).m_enabled = ((Behaviour)p_source).m_enabled;
		}

		static object CopyValue(object p_v, Func<object, object> p_remap, int p_depth)
		{
			if (p_v == null || p_v is string || p_v.GetType().IsValueType) return p_v;
			if (p_v is Object) return p_remap(p_v);
			Type t = p_v.GetType();
			if (t.IsArray)
			{
				Array src = (Array)p_v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), p_remap, p_depth), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)p_v) dst.Add(CopyValue(o, p_remap, p_depth));
				return dst;
			}
			if (t.IsSerializable && !IsEngineType(t) && p_depth < 7 && !(p_v is Delegate))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in Fields(t, typeof(object)))
					if (!f.IsStatic) f.SetValue(copy, Serialized(f) ? CopyValue(f.GetValue(p_v), p_remap, p_depth + 1) : f.GetValue(p_v));
				return copy;
			}
			return p_v;
		}

		internal static Object Clone(Object p_original, Vector3? p_position, Quaternion? p_rotation)
		{
			GameObject source = p_original as GameObject ?? ((Component)p_original).m_gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> sources = new List<Component>();
			s_building++;
			try
			{
				GameObject root = CloneHierarchy(source, null, map, sources);
				root.name = source.name + "(Clone)";
				Func<object, object> remap = o => { object c; return map.TryGetValue(o, out c) ? c : o; };
				foreach (Component c in sources) ((Component)map[c]).CopyFrom(c, remap);
				root.transform.localPosition = p_position ?? source.transform.position;
				root.transform.localRotation = p_rotation ?? source.transform.rotation;
			}
			finally
			{
				s_building--;
				if (s_building == 0) FlushAwake();
			}
			return (Object)map[p_original];
		}

		static GameObject CloneHierarchy(GameObject p_source, Transform p_parent, Dictionary<object, object> p_map, List<Component> p_sources)
		{
			GameObject go = new GameObject(p_source.name);
			go.tag = p_source.tag;
			go.layer = p_source.layer;
			go.m_active = p_source.m_active;
			go.transform.SetParentKeepLocal(p_parent);
			p_map[p_source] = go;
			foreach (Component c in p_source.m_components)
			{
				if (c.m_destroyed) continue;
				Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					copy.m_gameObject = go;
					go.m_components.Add(copy);
					ComponentAdded(copy);
				}
				p_map[c] = copy;
				p_sources.Add(c);
			}
			foreach (Transform child in p_source.transform.m_children) CloneHierarchy(child.gameObject, go.transform, p_map, p_sources);
			return go;
		}
		#endregion

		#region input
		public static void SetKey(KeyCode p_key, bool p_down) { Input.Set(Input.Key(p_key), p_down); }
		public static void SetButton(string p_button, bool p_down) { Input.Set("button:" + p_button, p_down); }
		public static void SetAxis(string p_axis, float p_value) { Input.s_axes[p_axis] = p_value; }
		/// <summary>Moves the mouse to GUI pixels from the top left.</summary>
		public static void SetMouse(float p_x, float p_y) { Input.mousePosition = new Vector3(p_x, Screen.height - p_y, 0f); }
		public static void SetMouseButton(int p_button, bool p_down) { Input.Set("mouse:" + p_button, p_down); }
		public static void Type(string p_text) { Input.s_typed += p_text; }
		#endregion
	}
}
