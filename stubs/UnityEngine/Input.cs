// Plain stand-in for the Unity 3.x engine: Input. The device is the host: it sets keys, buttons, axes and
// the mouse (Host.SetKey ...); a "down" or "up" is seen on the first frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Host-set keys are snapshotted on each BeginFrame, and down or up compares that snapshot with
	/// the previous frame's.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<string> s_held = new HashSet<string>();
		static HashSet<string> s_now = new HashSet<string>(), s_before = new HashSet<string>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static string s_typed = "";

		public static Vector3 mousePosition;
		public static string inputString { get; private set; }

		internal static void Set(string p_name, bool p_down)
		{
			if (p_down) s_held.Add(p_name); else s_held.Remove(p_name);
		}

		internal static void BeginFrame()
		{
			s_before = s_now;
			s_now = new HashSet<string>(s_held);
			inputString = s_typed;
			s_typed = "";
		}

		internal static void Reset()
		{
			s_held.Clear(); s_now.Clear(); s_before.Clear(); s_axes.Clear();
			s_typed = ""; inputString = "";
			mousePosition = Vector3.zero;
		}

		static bool Held(string p_n) { return s_now.Contains(p_n); }
		static bool Down(string p_n) { return s_now.Contains(p_n) && !s_before.Contains(p_n); }
		static bool Up(string p_n) { return !s_now.Contains(p_n) && s_before.Contains(p_n); }

		/// <summary>The mouse buttons are keys too (KeyCode.Mouse0 ...).</summary>
		internal static string Key(KeyCode p_key) { return p_key >= KeyCode.Mouse0 ? "mouse:" + (p_key - KeyCode.Mouse0) : p_key.ToString(); }
		public static bool GetKey(KeyCode p_key) { return Held(Key(p_key)); }
		public static bool GetKeyDown(KeyCode p_key) { return Down(Key(p_key)); }
		public static bool GetKeyUp(KeyCode p_key) { return Up(Key(p_key)); }

		public static bool GetButtonDown(string p_button) { return Down("button:" + p_button); }
		public static bool GetButtonUp(string p_button) { return Up("button:" + p_button); }

		public static bool GetMouseButton(int p_button) { return Held("mouse:" + p_button); }
		public static bool GetMouseButtonDown(int p_button) { return Down("mouse:" + p_button); }
		public static bool GetMouseButtonUp(int p_button) { return Up("mouse:" + p_button); }

		/// <summary>The axis the host holds, else the default keys (arrows, WASD) as Unity's input manager maps them.</summary>
		public static float GetAxisRaw(string p_axis)
		{
			float v;
			if (s_axes.TryGetValue(p_axis, out v) && v != 0f) return v;
			if (p_axis == "Horizontal") return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
			if (p_axis == "Vertical") return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
			// An unknown axis gives 0 here, unlike Unity, which throws for an axis that is not set
			// up.
			return 0f;
		}
		/// <summary>
		/// There is no smoothing here, unlike Unity's GetAxis, which eases keyboard input over
		/// time.
		/// </summary>
		public static float GetAxis(string p_axis) { return GetAxisRaw(p_axis); }
		static float Keys(KeyCode p_a, KeyCode p_b) { return GetKey(p_a) || GetKey(p_b) ? 1f : 0f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
