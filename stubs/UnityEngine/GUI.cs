// Part of the plain stand-in for the Unity 3.x engine: the immediate-mode GUI (GUI, GUIStyle, GUIContent, GUISkin, Event), GL and Graphics.
// Nothing is painted: during Repaint each draw appends an item (what, screen rect, alpha) to ScreenRecord's draw list.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextClipping { Overflow = 0, Clip = 1 }

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	/// <summary>One GUI event; Use() marks it used so later controls ignore it.</summary>
	public sealed class Event
	{
		internal EventType m_rawType;

		public Event() { }
		internal Event(EventType p_type, Vector2 p_mouse) { type = m_rawType = p_type; mousePosition = p_mouse; }

		/// <summary>The event being processed; null outside OnGUI.</summary>
		public static Event current { get; set; }

		public EventType type { get; set; }
		/// <summary>GUI coordinates: origin at the top left, y down.</summary>
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }

		public void Use() { type = EventType.Used; }

		public override string ToString() { return "Event:" + type + (keyCode != KeyCode.None ? " " + keyCode : "") + " " + mousePosition; }
	}

	public class GUIContent
	{
		string m_text = "";

		public GUIContent() { }
		public GUIContent(string p_text) { text = p_text; }

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public Texture image { get; set; }
	}

	public class RectOffset
	{
		public RectOffset() { }
		public RectOffset(int p_left, int p_right, int p_top, int p_bottom) { left = p_left; right = p_right; top = p_top; bottom = p_bottom; }

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}

	/// <summary>
	/// Looks of a control. Text is measured plainly: every font is FONT_SIZE pixels, a character is 0.6 of that wide and
	/// a line 1.2 of it high; word wrap breaks at spaces.
	/// </summary>
	public class GUIStyle
	{
		internal const float FONT_SIZE = 13f;
		internal const float CHAR_WIDTH = FONT_SIZE * 0.6f;
		internal const float LINE_HEIGHT = FONT_SIZE * 1.2f;

		GUIStyleState m_normal = new GUIStyleState();
		RectOffset m_border = new RectOffset(), m_padding = new RectOffset();

		public GUIStyleState normal { get { return m_normal; } set { m_normal = value ?? new GUIStyleState(); } }
		public RectOffset border { get { return m_border; } set { m_border = value ?? new RectOffset(); } }
		public RectOffset padding { get { return m_padding; } set { m_padding = value ?? new RectOffset(); } }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public TextClipping clipping { get; set; }
		public float lineHeight { get { return LINE_HEIGHT; } }

		/// <summary>Draws the style's background (no content) at p_position.</summary>
		public void Draw(Rect p_position, bool p_isHover, bool p_isActive, bool p_on, bool p_hasKeyboardFocus)
		{
			DrawControl(p_position, null, null);
		}

		public float CalcHeight(GUIContent p_content, float p_width)
		{
			float h = Lines(p_content.text, p_width - m_padding.horizontal).Count * LINE_HEIGHT;
			if (p_content.image != null) h = Mathf.Max(h, p_content.image.height);
			return h + m_padding.vertical;
		}

		public void CalcMinMaxWidth(GUIContent p_content, out float p_minWidth, out float p_maxWidth)
		{
			float widest = 0f, widestWord = 0f;
			foreach (string line in p_content.text.Split('\n'))
			{
				widest = Mathf.Max(widest, TextWidth(line));
				foreach (string word in line.Split(' ')) widestWord = Mathf.Max(widestWord, TextWidth(word));
			}
			float image = p_content.image != null ? p_content.image.width : 0f;
			p_maxWidth = widest + image + m_padding.horizontal;
			p_minWidth = wordWrap ? widestWord + image + m_padding.horizontal : p_maxWidth;
		}

		internal static float TextWidth(string p_line) { return p_line.Length * CHAR_WIDTH; }

		/// <summary>The lines p_text takes at p_width: its own lines, each broken at spaces when wordWrap is on.</summary>
		internal List<string> Lines(string p_text, float p_width)
		{
			List<string> lines = new List<string>();
			foreach (string paragraph in (p_text ?? "").Split('\n'))
			{
				if (!wordWrap || p_width <= 0f) { lines.Add(paragraph); continue; }
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					string longer = line == null ? word : line + " " + word;
					if (line != null && TextWidth(longer) > p_width) { lines.Add(line); line = word; }
					else line = longer;
				}
				lines.Add(line ?? "");
			}
			return lines;
		}

		/// <summary>On Repaint: the background tinted by GUI.color and backgroundColor, then the image and the text.</summary>
		internal void DrawControl(Rect p_position, string p_text, Texture p_image)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			if (m_normal.background != null) ScreenRecord.Add(m_normal.background.Label(), false, p_position, GUI.color.a * GUI.backgroundColor.a);
			float content = GUI.color.a * GUI.contentColor.a;
			if (p_image != null) ScreenRecord.Add(p_image.Label(), false, p_position, content);
			if (!string.IsNullOrEmpty(p_text)) ScreenRecord.Add(p_text, true, p_position, content * m_normal.textColor.a);
		}
	}

	public sealed class GUISettings
	{
		public Color cursorColor { get; set; } = Color.white;
		public float cursorFlashSpeed { get; set; } = -1f;
		public Color selectionColor { get; set; } = new Color(0.5f, 0.5f, 1f, 1f);
	}

	public sealed class GUISkin : Object
	{
		GUIStyle m_button = new GUIStyle();
		readonly GUISettings m_settings = new GUISettings();

		public GUIStyle button { get { return m_button; } set { m_button = value ?? new GUIStyle(); } }
		public GUISettings settings { get { return m_settings; } }

		/// <summary>The built-in skin: its button has Unity's "button" background and centred light text.</summary>
		internal static GUISkin Builtin()
		{
			GUISkin skin = new GUISkin { name = "GameSkin" };
			Texture2D background = new Texture2D(12, 12);
			background.name = "button";
			skin.m_button.normal.background = background;
			skin.m_button.normal.textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
			skin.m_button.border = new RectOffset(6, 6, 6, 4);
			skin.m_button.padding = new RectOffset(6, 6, 3, 3);
			skin.m_button.alignment = TextAnchor.MiddleCenter;
			return skin;
		}
	}

	public static class GUI
	{
		static GUISkin s_builtinSkin, s_skin;
		// Control ids are handed out in call order, afresh each event; the hot control holds the mouse, the keyboard control the typing.
		internal static int s_nextId, s_hotControl, s_keyboardControl;

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static GUISkin skin
		{
			get { return s_skin ?? (s_skin = Builtin); }
			set { s_skin = value ?? Builtin; }
		}
		static GUISkin Builtin { get { return s_builtinSkin ?? (s_builtinSkin = GUISkin.Builtin()); } }

		/// <summary>Unity's defaults at the start of each GUI event.</summary>
		internal static void BeginEvent()
		{
			color = contentColor = backgroundColor = Color.white;
			matrix = Matrix4x4.identity;
			s_skin = Builtin;
			s_nextId = 0;
			GL.Reset();
		}

		static Event Current()
		{
			if (Event.current == null) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			return Event.current;
		}

		/// <summary>The mouse in the space of GUI.matrix.</summary>
		static Vector2 Mouse(Event p_e) { return matrix.inverse.MultiplyPoint3x4(p_e.mousePosition); }

		public static void DrawTexture(Rect p_position, Texture p_image, ScaleMode p_scaleMode, bool p_alphaBlend)
		{
			if (Current().type != EventType.Repaint) return;
			if (p_image == null) { Debug.LogError("Texture is null in GUI.DrawTexture"); return; }
			Rect r = p_position;
			if (p_scaleMode == ScaleMode.ScaleToFit && p_image.width > 0 && p_image.height > 0 && r.height != 0f)
			{
				float aspect = (float)p_image.width / p_image.height;
				if (r.width / r.height > aspect) { float w = r.height * aspect; r = new Rect(r.x + (r.width - w) * 0.5f, r.y, w, r.height); }
				else { float h = r.width / aspect; r = new Rect(r.x, r.y + (r.height - h) * 0.5f, r.width, h); }
			}
			ScreenRecord.Add(p_image.Label(), false, r, color.a);
		}

		public static void Label(Rect p_position, string p_text, GUIStyle p_style)
		{
			if (Current().type == EventType.Repaint) p_style.DrawControl(p_position, p_text, null);
		}

		/// <summary>True on the mouse-up inside the rect that ends a press begun inside it.</summary>
		public static bool Button(Rect p_position, string p_text)
		{
			Event e = Current();
			int id = ++s_nextId;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (p_position.Contains(Mouse(e))) { s_hotControl = id; e.Use(); }
					break;
				case EventType.MouseDrag:
					if (s_hotControl == id) e.Use();
					break;
				case EventType.MouseUp:
					if (s_hotControl != id) break;
					s_hotControl = 0;
					e.Use();
					return p_position.Contains(Mouse(e));
				case EventType.Repaint:
					skin.button.DrawControl(p_position, p_text, null);
					break;
			}
			return false;
		}

		/// <summary>A multi-line text area: Return adds a line.</summary>
		public static string TextArea(Rect p_position, string p_text, int p_maxLength, GUIStyle p_style)
		{
			string text = p_text ?? "";
			if (p_maxLength > 0 && text.Length > p_maxLength) text = text.Substring(0, p_maxLength);
			TextField(p_position, ref text, text, p_maxLength, p_style, true);
			return text;
		}

		/// <summary>Shows p_maskChar for each character; returns the edited password, or p_password itself when unchanged.</summary>
		public static string PasswordField(Rect p_position, string p_password, char p_maskChar, int p_maxLength, GUIStyle p_style)
		{
			string text = p_password ?? "";
			if (p_maxLength > 0 && text.Length > p_maxLength) text = text.Substring(0, p_maxLength);
			return TextField(p_position, ref text, new string(p_maskChar, text.Length), p_maxLength, p_style, false) ? text : p_password;
		}

		/// <summary>
		/// A text field with the cursor kept at the end: a click inside gives it the keyboard; while it has it,
		/// Backspace erases, a printable character (and Return, when multi-line) is added up to p_maxLength (when
		/// above 0) and the KeyDown is used; Tab is left unused. True when edited.
		/// </summary>
		static bool TextField(Rect p_position, ref string p_text, string p_shown, int p_maxLength, GUIStyle p_style, bool p_multiline)
		{
			Event e = Current();
			int id = ++s_nextId;
			bool changed = false;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (!p_position.Contains(Mouse(e))) break;
					s_hotControl = s_keyboardControl = id;
					e.Use();
					break;
				case EventType.MouseDrag:
					if (s_hotControl == id) e.Use();
					break;
				case EventType.MouseUp:
					if (s_hotControl == id) { s_hotControl = 0; e.Use(); }
					break;
				case EventType.KeyDown:
					if (s_keyboardControl != id) break;
					char c = e.character;
					if (e.keyCode == KeyCode.Backspace || e.keyCode == KeyCode.Delete || (e.keyCode >= KeyCode.UpArrow && e.keyCode <= KeyCode.LeftArrow))
					{
						if (e.keyCode == KeyCode.Backspace && p_text.Length > 0) p_text = p_text.Substring(0, p_text.Length - 1);
						changed = true;
					}
					else if (p_multiline && (c == '\n' || c == '\r')) { p_text += '\n'; changed = true; }
					else if (e.keyCode == KeyCode.Tab || c == '\t' || c == '\n' || c == '\r') break;
					else if (c >= ' ' && c != (char)127) { p_text += c; changed = true; }
					else if (c == '\0') e.Use();
					if (!changed) break;
					if (p_maxLength > 0 && p_text.Length > p_maxLength) p_text = p_text.Substring(0, p_maxLength);
					e.Use();
					break;
				case EventType.Repaint:
					p_style.DrawControl(p_position, p_shown, null);
					break;
			}
			return changed;
		}
	}

	/// <summary>
	/// The matrices GUI drawing goes through: modelview, a pixel projection (left, right, bottom, top) and the viewport
	/// (pixels from the bottom left). Each GUI event starts with identity, the screen's pixel matrix and the whole screen.
	/// </summary>
	public static class GL
	{
		struct Saved { public Matrix4x4 modelview; public float left, right, bottom, top; }

		static readonly Stack<Saved> s_stack = new Stack<Saved>();
		static Matrix4x4 s_modelview = Matrix4x4.identity;
		static float s_left, s_right, s_bottom, s_top;
		static Rect s_viewport;

		public static Matrix4x4 modelview { get { return s_modelview; } set { s_modelview = value; } }

		/// <summary>Saves the modelview and projection matrices.</summary>
		public static void PushMatrix()
		{
			s_stack.Push(new Saved { modelview = s_modelview, left = s_left, right = s_right, bottom = s_bottom, top = s_top });
		}

		public static void PopMatrix()
		{
			if (s_stack.Count == 0) { Debug.LogError("GL.PopMatrix: matrix stack empty"); return; }
			Saved s = s_stack.Pop();
			s_modelview = s.modelview;
			s_left = s.left; s_right = s.right; s_bottom = s.bottom; s_top = s.top;
		}

		public static void LoadIdentity() { s_modelview = Matrix4x4.identity; }

		/// <summary>Modelview identity, and a projection mapping these pixel edges to the viewport's.</summary>
		public static void LoadPixelMatrix(float p_left, float p_right, float p_bottom, float p_top)
		{
			s_modelview = Matrix4x4.identity;
			s_left = p_left; s_right = p_right; s_bottom = p_bottom; s_top = p_top;
		}

		public static void Viewport(Rect p_pixelRect) { s_viewport = p_pixelRect; }

		internal static void Reset()
		{
			s_stack.Clear();
			s_modelview = Matrix4x4.identity;
			s_left = 0f; s_right = Screen.width; s_bottom = Screen.height; s_top = 0f;
			s_viewport = new Rect(0f, 0f, Screen.width, Screen.height);
		}

		/// <summary>
		/// Where a GUI rect lands on the screen (top-left origin): its corners through GUI.matrix, modelview, projection and
		/// viewport, bounded, and cut to the viewport. False when nothing of it is on the viewport.
		/// </summary>
		internal static bool ToScreen(Rect p_rect, out Rect p_screen)
		{
			p_screen = new Rect();
			if (s_right == s_left || s_bottom == s_top) return false;
			Matrix4x4 m = s_modelview * GUI.matrix;
			float vpTop = Screen.height - s_viewport.y - s_viewport.height;
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			for (int i = 0; i < 4; i++)
			{
				Vector3 q = m.MultiplyPoint3x4(new Vector3(i % 2 == 0 ? p_rect.xMin : p_rect.xMax, i < 2 ? p_rect.yMin : p_rect.yMax, 0f));
				float x = s_viewport.x + (q.x - s_left) / (s_right - s_left) * s_viewport.width;
				float y = vpTop + (q.y - s_top) / (s_bottom - s_top) * s_viewport.height;
				xMin = Mathf.Min(xMin, x); xMax = Mathf.Max(xMax, x);
				yMin = Mathf.Min(yMin, y); yMax = Mathf.Max(yMax, y);
			}
			xMin = Mathf.Max(xMin, s_viewport.x); xMax = Mathf.Min(xMax, s_viewport.x + s_viewport.width);
			yMin = Mathf.Max(yMin, vpTop); yMax = Mathf.Min(yMax, vpTop + s_viewport.height);
			if (xMax <= xMin || yMax <= yMin) return false;
			p_screen = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
			return true;
		}
	}

	public static class Graphics
	{
		/// <summary>A nine-sliced part of p_texture through the GL matrices; its alpha is the material colour's (1 without one).</summary>
		public static void DrawTexture(Rect p_screenRect, Texture p_texture, Rect p_sourceRect, int p_leftBorder, int p_rightBorder, int p_topBorder, int p_bottomBorder, Material p_mat)
		{
			if (p_texture == null || Event.current == null || Event.current.type != EventType.Repaint) return;
			ScreenRecord.Add(p_texture.Label(), false, p_screenRect, p_mat != null ? p_mat.color.a : 1f);
		}
	}

	/// <summary>
	/// The stand-in's screen: it runs the GUI events of each frame and keeps what the last Repaint drew, one item per draw
	/// (texture name or text, rect on the screen, alpha).
	/// </summary>
	public static class ScreenRecord
	{
		public sealed class Item
		{
			public readonly string what;
			public readonly bool isText;
			public readonly Rect rect;
			public readonly float alpha;

			internal Item(string p_what, bool p_isText, Rect p_rect, float p_alpha) { what = p_what; isText = p_isText; rect = p_rect; alpha = p_alpha; }

			public override string ToString()
			{
				string shown = isText ? "\"" + what.Replace("\n", "\\n") + "\"" : what;
				return shown + " at " + N(rect.x) + "," + N(rect.y) + " " + N(rect.width) + "x" + N(rect.height) + " alpha " + N(alpha);
			}

			static string N(float p_v) { return p_v.ToString("0.##", CultureInfo.InvariantCulture); }
		}

		static List<Item> s_drawing;
		static Vector2 s_lastMouse;

		/// <summary>What the last completed Repaint drew, in drawing order.</summary>
		public static List<Item> lastFrame { get; private set; } = new List<Item>();

		internal static void Add(string p_what, bool p_isText, Rect p_guiRect, float p_alpha)
		{
			Rect screen;
			if (s_drawing != null && GL.ToScreen(p_guiRect, out screen)) s_drawing.Add(new Item(p_what, p_isText, screen, p_alpha));
		}

		/// <summary>Once a frame, after LateUpdate: Layout, at most one mouse event, a KeyDown per typed character or key, then Repaint.</summary>
		internal static void RunFrame(Action p_onGUI)
		{
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			List<Event> events = new List<Event> { new Event(EventType.Layout, mouse) };
			Event click = null;
			for (int b = 0; b < 3 && click == null; b++)
			{
				if (Input.GetMouseButtonDown(b)) click = new Event(EventType.MouseDown, mouse) { button = b };
				else if (Input.GetMouseButtonUp(b)) click = new Event(EventType.MouseUp, mouse) { button = b };
			}
			for (int b = 0; b < 3 && click == null; b++)
				if (Input.GetMouseButton(b) && mouse != s_lastMouse) click = new Event(EventType.MouseDrag, mouse) { button = b };
			if (click != null) events.Add(click);
			AddKeys(events, mouse);
			events.Add(new Event(EventType.Repaint, mouse));

			try
			{
				foreach (Event e in events)
				{
					Event.current = e;
					GUI.BeginEvent();
					s_drawing = e.type == EventType.Repaint ? new List<Item>() : null;
					try { p_onGUI(); }
					finally
					{
						if (s_drawing != null) lastFrame = s_drawing;
						s_drawing = null;
						// A press on no control takes the keyboard focus away; a release frees the mouse.
						if (e.m_rawType == EventType.MouseDown && e.type != EventType.Used) GUI.s_keyboardControl = 0;
						if (e.m_rawType == EventType.MouseUp) GUI.s_hotControl = 0;
					}
				}
			}
			finally
			{
				Event.current = null;
				s_lastMouse = mouse;
			}
		}

		static readonly KeyCode[] s_keys = { KeyCode.Return, KeyCode.Backspace, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Escape };

		static void AddKeys(List<Event> p_events, Vector2 p_mouse)
		{
			bool typedReturn = false, typedBackspace = false;
			foreach (char c in Input.inputString ?? "")
			{
				KeyCode key = KeyFor(c);
				typedReturn |= key == KeyCode.Return;
				typedBackspace |= key == KeyCode.Backspace;
				p_events.Add(Key(key, key == KeyCode.Return ? '\n' : key == KeyCode.Backspace ? '\0' : c, p_mouse));
			}
			foreach (KeyCode k in s_keys)
			{
				if (!Input.GetKeyDown(k) || (k == KeyCode.Return && typedReturn) || (k == KeyCode.Backspace && typedBackspace)) continue;
				p_events.Add(Key(k, k == KeyCode.Return ? '\n' : '\0', p_mouse));
			}
		}

		static Event Key(KeyCode p_key, char p_char, Vector2 p_mouse)
		{
			return new Event(EventType.KeyDown, p_mouse) { keyCode = p_key, character = p_char };
		}

		static KeyCode KeyFor(char p_c)
		{
			char c = char.ToLowerInvariant(p_c);
			if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
			if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
			switch (c)
			{
				case '\b': return KeyCode.Backspace;
				case '\n': case '\r': return KeyCode.Return;
				case '\t': return KeyCode.Tab;
				case ' ': return KeyCode.Space;
				case (char)27: return KeyCode.Escape;
				default: return KeyCode.None;
			}
		}
	}
}
