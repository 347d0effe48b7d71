// Plain stand-in for the Unity 3.x engine: legacy Animation, its states, clips, events and position curves.
// A state keeps its time and weight; the clip's events reach the object's scripts as messages, and the
// strongest playing state's curves set the local positions of the transforms they name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float p_time, float p_value) { time = p_time; value = p_value; }
	}

	/// <summary>Keys joined by straight lines, held flat before the first and after the last.</summary>
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] p_keys) { keys = p_keys; }
		public static AnimationCurve Linear(float p_timeStart, float p_valueStart, float p_timeEnd, float p_valueEnd)
		{
			return new AnimationCurve(new Keyframe(p_timeStart, p_valueStart), new Keyframe(p_timeEnd, p_valueEnd));
		}
		public float Evaluate(float p_time)
		{
			if (keys.Length == 0) return 0f;
			if (p_time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (p_time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, p_time));
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal float m_length;
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		internal readonly List<KeyValuePair<string, AnimationCurve>> m_curves = new List<KeyValuePair<string, AnimationCurve>>();

		/// <summary>Only Transform's "localPosition.x/y/z" are sampled by the stand-in.</summary>
		public void SetCurve(string p_relativePath, Type p_type, string p_propertyName, AnimationCurve p_curve)
		{
			m_curves.Add(new KeyValuePair<string, AnimationCurve>(p_relativePath + ":" + p_propertyName, p_curve));
		}

		public WrapMode wrapMode = WrapMode.Default;
		public float length { get { return m_length; } }

		/// <summary>The stand-in's way to make a clip of a length (Unity makes them from curves).</summary>
		public static AnimationClip Create(string p_name, float p_length) { return new AnimationClip { name = p_name, m_length = p_length }; }

		public void AddEvent(AnimationEvent p_event)
		{
			int i = m_events.Count;
			while (i > 0 && m_events[i - 1].time > p_event.time) i--;
			m_events.Insert(i, p_event);
		}
	}

	/// <summary>One clip's playback on an Animation: time grows without bound for Loop and PingPong, as Unity's does.</summary>
	public sealed class AnimationState
	{
		internal Animation m_owner;
		internal AnimationClip m_clip;
		internal string m_name;
		internal double m_time;
		internal bool m_enabled, m_ended, m_clamped;
		internal float m_weight, m_targetWeight, m_fadeSpeed;

		public float speed = 1f;
		public WrapMode wrapMode;

		internal AnimationState(Animation p_owner, AnimationClip p_clip, string p_name)
		{
			m_owner = p_owner; m_clip = p_clip; m_name = p_name; wrapMode = p_clip.wrapMode;
		}

		public string name { get { return m_name; } set { m_name = value; } }
		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip.m_length; } }
		public float time { get { return (float)m_time; } set { m_time = value; m_ended = false; m_clamped = false; } }
		public float normalizedTime
		{
			get { return length > 0f ? (float)(m_time / length) : (m_clamped ? 1f : 0f); }
			set { time = value * length; }
		}
		public float weight { get { return m_weight; } set { m_weight = value; m_targetWeight = value; m_fadeSpeed = 0f; } }
		public bool enabled
		{
			get { return m_enabled; }
			set { if (!value) { m_enabled = false; return; } Begin(); if (m_targetWeight <= 0f) FadeTo(1f, 0f); }
		}

		internal WrapMode Wrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				return m_owner.wrapMode == WrapMode.Default ? WrapMode.Once : m_owner.wrapMode;
			}
		}

		/// <summary>Enables the state; one that ran to its end is rewound first (to its end when played backwards).</summary>
		internal void Begin()
		{
			if (m_enabled) return;
			if (m_ended) { m_time = speed < 0f ? length : 0f; m_ended = false; m_clamped = false; }
			m_enabled = true;
		}

		internal void Stop()
		{
			m_enabled = false; m_ended = false; m_clamped = false; m_time = 0; m_weight = 0f; m_targetWeight = 0f; m_fadeSpeed = 0f;
		}

		internal void FadeTo(float p_target, float p_seconds)
		{
			m_targetWeight = p_target;
			m_fadeSpeed = p_seconds > 0f ? 1f / p_seconds : 0f;
			if (m_fadeSpeed == 0f) m_weight = p_target;
		}

		internal void Advance(float p_deltaTime)
		{
			if (m_fadeSpeed > 0f) m_weight = Mathf.MoveTowards(m_weight, m_targetWeight, m_fadeSpeed * p_deltaTime);
			if (m_weight <= 0f && m_targetWeight <= 0f) { Stop(); return; }
			double a = m_time, b = m_time + (double)p_deltaTime * speed, len = length;
			WrapMode wrap = Wrap;
			if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)
			{
				m_time = b;
				if (len > 0) FireCycles(a, b, len, wrap == WrapMode.PingPong);
				return;
			}
			// Once and ClampForever hold at the end; Once then stops, keeping its time there until played again.
			bool forward = b >= a;
			bool atEnd = forward ? a >= len : a <= 0;
			bool reached = forward ? b >= len : b <= 0;
			if (reached) b = forward ? len : 0;
			m_time = b;
			m_clamped = reached && forward;
			if (!atEnd) Fire(a, b, reached);
			if (reached && wrap != WrapMode.ClampForever) { m_enabled = false; m_ended = true; }
		}

		/// <summary>Events met between clip times p_from and p_to; p_through also takes the ones at and past p_to.</summary>
		void Fire(double p_from, double p_to, bool p_through)
		{
			if (p_from == p_to && !p_through) return;
			bool forward = p_to >= p_from;
			foreach (AnimationEvent e in (forward ? m_clip.m_events.ToArray() : Reversed()))
			{
				bool hit = forward
					? e.time >= p_from && (e.time < p_to || p_through)
					: e.time <= p_from && (e.time > p_to || p_through);
				if (hit) m_owner.SendEvent(e);
			}
		}

		AnimationEvent[] Reversed()
		{
			AnimationEvent[] list = m_clip.m_events.ToArray();
			Array.Reverse(list);
			return list;
		}

		/// <summary>Loop and PingPong: walks the unbounded time from p_a to p_b one clip length at a time.</summary>
		void FireCycles(double p_a, double p_b, double p_len, bool p_pingPong)
		{
			int dir = p_b >= p_a ? 1 : -1;
			double t = p_a;
			for (int guard = 0; guard < 64 && t != p_b; guard++)
			{
				long cycle = (long)Math.Floor(t / p_len);
				if (dir < 0 && t == cycle * p_len) cycle--;
				double edge = dir > 0 ? (cycle + 1) * p_len : cycle * p_len;
				double next = dir > 0 ? Math.Min(edge, p_b) : Math.Max(edge, p_b);
				bool back = p_pingPong && (cycle & 1) != 0;
				double from = t - cycle * p_len, to = next - cycle * p_len;
				if (back) { from = p_len - from; to = p_len - to; }
				Fire(from, to, false);
				t = next;
			}
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		AnimationClip m_clip;
		int m_lastFrame = -10, m_plays, m_playsAtFrame;

		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;

		/// <summary>The default clip; setting it also adds its state.</summary>
		public AnimationClip clip
		{
			get { return m_clip; }
			set { m_clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string p_name]
		{
			get { return m_states.Find(s => s.m_name == p_name); }
		}

		public bool isPlaying { get { return m_states.Exists(s => s.m_enabled); } }
		public bool IsPlaying(string p_name) { AnimationState s = this[p_name]; return s != null && s.m_enabled; }

		public void AddClip(AnimationClip p_clip, string p_name)
		{
			m_states.RemoveAll(s => s.m_name == p_name);
			m_states.Add(new AnimationState(this, p_clip, p_name));
		}

		public AnimationClip GetClip(string p_name) { AnimationState s = this[p_name]; return s == null ? null : s.m_clip; }

		public bool Play() { return m_clip != null && Play(m_clip.name, PlayMode.StopSameLayer); }
		public bool Play(string p_name) { return Play(p_name, PlayMode.StopSameLayer); }
		/// <summary>Plays without blending: the others stop; a state already playing is not rewound.</summary>
		public bool Play(string p_name, PlayMode p_mode)
		{
			AnimationState state = this[p_name];
			if (state == null) { Missing(p_name); return false; }
			m_plays++;
			foreach (AnimationState s in m_states) if (s != state && s.m_enabled) s.Stop();
			state.Begin();
			state.FadeTo(1f, 0f);
			return true;
		}

		public void CrossFade(string p_name) { CrossFade(p_name, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string p_name, float p_fadeLength) { CrossFade(p_name, p_fadeLength, PlayMode.StopSameLayer); }
		/// <summary>Fades the state in and the others out over p_fadeLength; a state already playing goes on where it is.</summary>
		public void CrossFade(string p_name, float p_fadeLength, PlayMode p_mode)
		{
			AnimationState state = this[p_name];
			if (state == null) { Missing(p_name); return; }
			m_plays++;
			if (!state.m_enabled) { state.Begin(); state.m_weight = 0f; }
			state.FadeTo(1f, p_fadeLength);
			foreach (AnimationState s in m_states)
			{
				if (s == state || !s.m_enabled) continue;
				if (p_fadeLength > 0f) s.FadeTo(0f, p_fadeLength); else s.Stop();
			}
		}

		void Missing(string p_name) { Debug.LogWarning("The animation state " + p_name + " could not be played because it couldn't be found! (" + gameObject.name + ")"); }

		public void Stop() { foreach (AnimationState s in m_states) s.Stop(); }
		public void Stop(string p_name) { AnimationState s = this[p_name]; if (s != null) s.Stop(); }

		internal override void EngineFrame(float p_deltaTime)
		{
			// playAutomatically: the default clip starts when the object becomes active, unless a script played something first.
			if (m_lastFrame != Time.frameCount - 1 && playAutomatically && m_clip != null && m_plays == m_playsAtFrame) Play();
			m_lastFrame = Time.frameCount;
			AnimationState top = null;
			foreach (AnimationState s in m_states.ToArray())
			{
				if (!s.m_enabled) continue;
				s.Advance(p_deltaTime);
				if (top == null || s.m_weight > top.m_weight) top = s;
			}
			m_playsAtFrame = m_plays;
			if (top != null) Sample(top);
		}

		void Sample(AnimationState p_state)
		{
			float len = p_state.length, t = p_state.time;
			if (len > 0f) t = t >= len && p_state.Wrap != WrapMode.Loop && p_state.Wrap != WrapMode.PingPong ? len : Mathf.Repeat(t, len);
			foreach (var c in p_state.m_clip.m_curves)
			{
				string[] parts = c.Key.Split(':');
				Transform target = parts[0].Length == 0 ? transform : transform.Find(parts[0]);
				if (target == null) continue;
				Vector3 p = target.localPosition;
				int axis = parts[1].EndsWith("x") ? 0 : parts[1].EndsWith("y") ? 1 : 2;
				p[axis] = c.Value.Evaluate(t);
				target.localPosition = p;
			}
		}

		/// <summary>An animation event: a message to this object's scripts, with the parameter the receiving method takes.</summary>
		internal void SendEvent(AnimationEvent p_event)
		{
			object value = null;
			foreach (Component c in gameObject.m_components)
			{
				System.Reflection.MethodInfo m = c is MonoBehaviour ? Host.Magic(c.GetType(), p_event.functionName, 1) : null;
				if (m == null) continue;
				System.Reflection.ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) break;
				Type t = ps[0].ParameterType;
				value = t == typeof(float) ? p_event.floatParameter : t == typeof(int) ? p_event.intParameter
					: t == typeof(string) ? p_event.stringParameter : t == typeof(AnimationEvent) ? p_event : (object)p_event.objectReferenceParameter;
				break;
			}
			if (!Host.Send(gameObject, p_event.functionName, value))
				Debug.LogError("AnimationEvent '" + p_event.functionName + "' has no receiver! (" + gameObject.name + ")");
		}

		/// <summary>Clips are shared, states are new: a copy animates on its own, from rest.</summary>
		internal override void CopyFrom(Component p_source, Func<object, object> p_remap)
		{
			base.CopyFrom(p_source, p_remap);
			m_lastFrame = -10; m_plays = 0; m_playsAtFrame = 0;
			m_states.Clear();
			foreach (AnimationState s in ((Animation)p_source).m_states)
				m_states.Add(new AnimationState(this, s.m_clip, s.m_name) { speed = s.speed, wrapMode = s.wrapMode });
		}
	}
}
