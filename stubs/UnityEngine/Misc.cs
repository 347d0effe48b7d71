// Plain stand-in for the Unity 3.x engine: Time, Screen, Application, Debug and the script attributes.
// Debug prints; Application.ExternalCall prints the call that would reach the hosting web page.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float p_realDelta)
		{
			frameCount++;
			realtimeSinceStartup += p_realDelta;
			deltaTime = p_realDelta * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f; deltaTime = 0f; timeScale = 1f; realtimeSinceStartup = 0f; frameCount = 0;
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		static bool s_fullScreen;
		/// <summary>
		/// Plain writable fields here, whereas Unity's Screen.width and height are read-only and
		/// report the player window's size.
		/// </summary>
		public static int width = 960, height = 600;
		/// <summary>
		/// Setting this only stores the flag and prints a line, whereas Unity switches the display
		/// mode.
		/// </summary>
		public static bool fullScreen
		{
			get { return s_fullScreen; }
			set { s_fullScreen = value; Host.Print("Screen: full screen " + (value ? "on" : "off")); }
		}
		/// <summary>The desktop: the stand-in's display is the window's size.</summary>
		public static Resolution currentResolution { get { return new Resolution { width = 960, height = 600, refreshRate = 60 }; } }
		public static void SetResolution(int p_width, int p_height, bool p_fullScreen)
		{
			width = p_width;
			height = p_height;
			fullScreen = p_fullScreen;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Fixed values in this stub, whereas Unity's isEditor is true when running inside the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(int p_index) { Host.RequestLevel(p_index); }
		public static void LoadLevel(string p_name) { Host.RequestLevel(p_name); }

		public static void ExternalCall(string p_functionName, params object[] p_args)
		{
			Host.Print("ExternalCall " + p_functionName + "(" + string.Join(", ", Array.ConvertAll(p_args, a => "" + a)) + ")");
		}
	}

	public static class Debug
	{
		public static void Log(object p_message) { Host.Print("" + p_message); }
		public static void LogWarning(object p_message) { Host.Print("Warning: " + p_message); }
		public static void LogError(object p_message) { Host.Print("Error: " + p_message); }
		/// <summary>
		/// The Draw methods do nothing here, whereas Unity draws these lines in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 p_start, Vector3 p_end) { }
		public static void DrawLine(Vector3 p_start, Vector3 p_end, Color p_color) { }
		public static void DrawLine(Vector3 p_start, Vector3 p_end, Color p_color, float p_duration) { }
		public static void DrawRay(Vector3 p_start, Vector3 p_dir) { }
		public static void DrawRay(Vector3 p_start, Vector3 p_dir, Color p_color) { }
		public static void DrawRay(Vector3 p_start, Vector3 p_dir, Color p_color, float p_duration) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string p_menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type p_requiredComponent) { m_Type0 = p_requiredComponent; }
		public RequireComponent(Type p_a, Type p_b) { m_Type0 = p_a; m_Type1 = p_b; }
	}
}
