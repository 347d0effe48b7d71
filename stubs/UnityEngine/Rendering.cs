// Plain stand-in for the Unity 3.x engine: Renderer, Camera, Mesh, MeshFilter and the legacy ParticleEmitter.
// Nothing is drawn: they keep the state the scripts set and read; an emitter counts its particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public float depth;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Host.Objects())
				{
					if (!go.m_active || go.m_destroyed) continue;
					foreach (Component c in go.m_components)
					{
						Camera cam = c as Camera;
						if (cam == null || cam.m_destroyed || !cam.m_enabled) continue;
						if (go.tag == "MainCamera") return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;

		public Mesh sharedMesh;
		/// <summary>This filter's own mesh: the first read copies the shared one, as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null && sharedMesh != null)
					m_mesh = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), triangles = (int[])sharedMesh.triangles.Clone() };
				return m_mesh ?? sharedMesh;
			}
			set { m_mesh = value; sharedMesh = value; }
		}
	}

	/// <summary>The legacy emitter: counts particles that live minEnergy to maxEnergy seconds.</summary>
	public class ParticleEmitter : Component
	{
		static readonly System.Random s_random = new System.Random(1);
		List<double> m_particles = new List<double>();
		double m_owed;

		public bool emit = true;
		public float minEmission = 50f, maxEmission = 50f;
		public float minEnergy = 3f, maxEnergy = 3f;


		static float Between(float p_min, float p_max) { return p_min + (float)s_random.NextDouble() * (p_max - p_min); }

		/// <summary>Emits a burst of minEmission to maxEmission particles.</summary>
		public void Emit() { Emit(Mathf.RoundToInt(Between(minEmission, maxEmission))); }
		public void Emit(int p_count) { for (int i = 0; i < p_count; i++) m_particles.Add(Between(minEnergy, maxEnergy)); }


		/// <summary>Runs the emitter p_seconds ahead, a frame at a time.</summary>
		public void Simulate(float p_seconds)
		{
			int frames = (int)Math.Floor(p_seconds / (double)Host.FRAME + 1e-4);
			for (int i = 0; i < frames; i++) Step(Host.FRAME);
			double left = p_seconds - frames * (double)Host.FRAME;
			if (left > 1e-6) Step(left);
		}

		void Step(double p_deltaTime)
		{
			for (int i = m_particles.Count - 1; i >= 0; i--)
				if ((m_particles[i] -= p_deltaTime) <= 0f) m_particles.RemoveAt(i);
			if (!emit) { m_owed = 0; return; }
			m_owed += Between(minEmission, maxEmission) * p_deltaTime;
			int n = (int)m_owed;
			m_owed -= n;
			Emit(n);
		}

		internal override void EngineFrame(float p_deltaTime) { Step(p_deltaTime); }

		internal override void CopyFrom(Component p_source, Func<object, object> p_remap)
		{
			base.CopyFrom(p_source, p_remap);
			m_particles = new List<double>(); m_owed = 0;
		}
	}
}
