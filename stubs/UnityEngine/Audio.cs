// Plain stand-in for the Unity 3.x engine: AudioSource, AudioClip and AudioListener. Nothing is heard: a sound that
// starts prints one line, and a source keeps its clip's time (in real time, as audio ignores Time.timeScale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_length;

		public float length { get { return m_length; } }

		/// <summary>The stand-in's way to make a clip: a name and a length in seconds (Unity's Create takes samples).</summary>
		public static AudioClip Create(string p_name, float p_length) { return new AudioClip { name = p_name, m_length = p_length }; }
	}

	public class AudioListener : Behaviour
	{
		/// <summary>The master volume; the stand-in prints sounds whatever it is.</summary>
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_playing;
		double m_time;
		float m_volume = 1f;
		bool m_isPlaying, m_played;
		List<double> m_oneShots = new List<double>();
		int m_lastFrame = -10;

		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		/// <summary>Playback position of the clip, in seconds.</summary>
		public float time { get { return (float)m_time; } set { m_time = Mathf.Max(0f, value); } }
		/// <summary>True while the clip played with Play or any one-shot is still sounding.</summary>
		public bool isPlaying { get { return m_isPlaying || m_oneShots.Count > 0; } }

		public void Play()
		{
			if (clip == null || !Playable()) return;
			m_playing = clip;
			m_time = 0f;
			m_isPlaying = true;
			m_played = true;
			Print(clip);
		}

		public void Stop()
		{
			m_isPlaying = false;
			m_time = 0f;
			m_oneShots.Clear();
		}

		public void PlayOneShot(AudioClip p_clip) { PlayOneShot(p_clip, 1f); }
		public void PlayOneShot(AudioClip p_clip, float p_volumeScale)
		{
			if (p_clip == null || !Playable()) return;
			m_oneShots.Add(p_clip.length);
			m_played = true;
			Print(p_clip);
		}

		bool Playable()
		{
			if (m_enabled && gameObject.active) return true;
			Debug.LogWarning("Can not play a disabled audio source (" + gameObject.name + ")");
			return false;
		}

		void Print(AudioClip p_clip) { Host.Print("Sound: " + p_clip.name + " (" + gameObject.name + ")"); }

		internal override void EngineFrame(float p_deltaTime)
		{
			// (Re)enabled: what sounded before it went inactive stopped with it, and playOnAwake starts the clip,
			// unless a script played something in the meantime.
			if (m_lastFrame != Time.frameCount - 1 && !m_played)
			{
				m_isPlaying = false;
				m_oneShots.Clear();
				if (playOnAwake) Play();
			}
			m_lastFrame = Time.frameCount;
			m_played = false;
			double dt = (double)Host.FRAME * Mathf.Abs(pitch);
			for (int i = m_oneShots.Count - 1; i >= 0; i--)
				if ((m_oneShots[i] -= dt) <= 0f) m_oneShots.RemoveAt(i);
			if (!m_isPlaying) return;
			m_time += dt;
			double length = m_playing.length;
			if (m_time < length) return;
			if (loop && length > 0) m_time %= length;
			else { m_isPlaying = false; m_time = 0f; }
		}

		/// <summary>A copy has the settings, not the playback.</summary>
		internal override void CopyFrom(Component p_source, Func<object, object> p_remap)
		{
			base.CopyFrom(p_source, p_remap);
			m_playing = null; m_time = 0f; m_isPlaying = false; m_oneShots = new List<double>(); m_lastFrame = -10; m_played = false;
		}
	}
}
