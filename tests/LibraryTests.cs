using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Mouse = GUIMouseEventType;
using Text = GUITextEventType;
using TW = TweenEventType;

/// <summary>Job 24: the library parts the scripts offer, called as their callers call them, on the engine stand-in.</summary>
public class LibraryTests
{
	/// <summary>
	/// Draws the whole stage in every OnGUI, so each Host.Step records one frame of it.
	/// </summary>
	class StageHost : MonoBehaviour { void OnGUI() { GUIStage.Display(); } }

	static Texture2D Tex(string p_name, int p_w, int p_h) { return Scenes.Tex(p_name, p_w, p_h); }

	/// <summary>A fresh level (a new stage drawn from OnGUI, a GUIManager with "blackdot"), then p_build as a scene load.</summary>
	static void Scene(Action p_build)
	{
		// Clears state left by earlier tests and turns off echo. The stage is set to null so an
		// earlier stage is not reused; the stage p_build finds on GUIStage.stage is fresh.
		Host.Reset();
		Host.echo = false;
		GUIStage.stage = null;
		Host.RegisterLevel(90, "library", () =>
		{
			GameObject go = new GameObject("GUI");
			go.AddComponent<GUIManager>().publicTextures = new[] { Tex("blackdot", 4, 4) };
			go.AddComponent<StageHost>();
		});
		Host.LoadLevel(90);
		// p_build runs as a scene load, after the GUIManager and StageHost exist.
		Host.Build(p_build);
	}

	static List<ScreenRecord.Item> Drawn(string p_what) { return ScreenRecord.lastFrame.Where(i => i.what == p_what).ToList(); }
	/// <summary>
	/// Fails if the element was drawn zero times or more than once in the last frame.
	/// </summary>
	static ScreenRecord.Item One(string p_what) { return Assert.Single(Drawn(p_what)); }
	static string[] Order() { return ScreenRecord.lastFrame.Select(i => i.what).ToArray(); }
	/// <summary>
	/// The range is inclusive: with the default tolerance, 0.5 accepts 0.49 to 0.51.
	/// </summary>
	static void Near(float p_expected, float p_actual, float p_tolerance = 0.01f) { Assert.InRange(p_actual, p_expected - p_tolerance, p_expected + p_tolerance); }

	static void AssertRect(float p_x, float p_y, float p_w, float p_h, Rect p_r)
	{
		// Allows up to about half a pixel per field, so positions rounded to whole pixels still
		// match.
		Assert.Equal(new[] { p_x, p_y, p_w, p_h }, new[] { p_r.x, p_r.y, p_r.width, p_r.height }, (a, b) => Math.Abs(a - b) < 0.51f);
	}

	static List<T> Listen<T>(Action<T, GUIEventHandler> p_add, params T[] p_types)
	{
		List<T> heard = new List<T>();
		// Copies t into a fresh local on each turn, so each closure records its own type. Events
		// are recorded in the order they are heard.
		foreach (T t in p_types) { T type = t; p_add(type, e => heard.Add(type)); }
		return heard;
	}

	#region GUI
	[Fact]
	public void DisplayTree_DrawsChildrenThroughTheirParentsInDepthOrder()
	{
		GUIContainer box = null; GUISprite a = null;
		List<string> events = new List<string>();
		Scene(() =>
		{
			box = new GUIContainer("box") { x = 100, y = 50, alpha = 0.5f };
			a = new GUISprite("a", Tex("a", 40, 30)) { x = 10, y = 20 };
			a.AddListener(GUIEventType.ADDED, e => events.Add("added a"));
			a.AddListener(GUIEventType.REMOVED, e => events.Add("removed a"));
			box.AddListener(GUIEventType.ADDED, e => events.Add("box hears " + e.target.name));
			GUIStage.stage.AddChild(box);
			box.AddChild(a);
			box.AddChild(new GUISprite("b", Tex("b", 8, 8)) { x = 5, alpha = 0.5f });
		});
		Host.Step();
		// The box is at (100, 50) and a is at (10, 20) inside it, so a is drawn at (110, 70).
		AssertRect(110, 70, 40, 30, One("a").rect);
		Near(0.5f, One("a").alpha);
		// Alpha multiplies down the tree: box 0.5 × a 1 = 0.5, and box 0.5 × b 0.5 = 0.25.
		Near(0.25f, One("b").alpha);
		Assert.Equal(new[] { "a", "b" }, Order());
		// Giving a the higher depth draws it after b, even though a was added first.
		a.depth = 1; Host.Step();
		Assert.Equal(new[] { "b", "a" }, Order());
		box.RemoveChild(a); Host.Step();
		Assert.Equal(new[] { "b" }, Order());
		// The box hears its own ADDED. It then hears a's and b's ADDED as they bubble up. It does
		// not hear a's REMOVED, because the box only listens for ADDED.
		Assert.Equal(new[] { "box hears box", "added a", "box hears a", "box hears b", "removed a" }, events);
	}

	[Fact]
	public void Bitmap_DrawsItsTextureAtItsSizeWithItsAlpha()
	{
		Scene(() => GUIStage.stage.AddChild(new GUIBitmap(Tex("tile", 20, 10)) { x = 30, y = 40, width = 100, alpha = 0.5f, scaleMode = BitmapScaleMode.Pattern }));
		Host.Step();
		// The width is set to 100, while the height stays at the texture's 10.
		AssertRect(30, 40, 100, 10, One("tile").rect);
		Near(0.5f, One("tile").alpha);
	}

	[Fact]
	public void Button_ClickedAsTheHostClicksSendsOverDownUpClickThenOut()
	{
		List<Mouse> heard = null;
		Scene(() =>
		{
			GUIButton button = new GUIButton(Tex("normal", 100, 40), Tex("over", 100, 40)) { x = 200, y = 100, transitionTime = 0.09f };
			// Records the five mouse event types in the order they arrive.
			heard = Listen<Mouse>(button.AddListener, Mouse.MOUSE_OVER, Mouse.MOUSE_DOWN, Mouse.MOUSE_UP, Mouse.MOUSE_CLICK, Mouse.MOUSE_OUT);
			GUIStage.stage.AddChild(button);
		});
		Host.Step();
		Assert.Equal(new[] { "normal" }, Order());
		AssertRect(200, 100, 100, 40, One("normal").rect);
		// (250, 120) is inside the button's box, which runs from (200, 100) to (300, 140).
		Host.SetMouse(250, 120); Host.Step();
		Host.SetMouseButton(0, true); Host.Step(); Host.SetMouseButton(0, false);
		Host.Run(0.05f);
		Assert.Equal(new[] { Mouse.MOUSE_OVER, Mouse.MOUSE_DOWN, Mouse.MOUSE_UP, Mouse.MOUSE_CLICK }, heard);
		Host.Run(0.3f);
		// With a 0.09 s transition, the over texture is at full alpha by 0.35 s.
		Near(1f, One("over").alpha);
		Host.SetMouse(10, 10); Host.Run(0.3f);
		Assert.Equal(Mouse.MOUSE_OUT, heard.Last());
		// After moving out, MOUSE_OUT is the last event heard and the over texture is no longer
		// drawn.
		Assert.Empty(Drawn("over"));
	}

	static List<Text> TypeInto(TextFieldType p_type, string p_text, out GUITextField p_field)
	{
		// The field is built before Scene so its listeners are in place before it is added to the
		// stage.
		GUITextField field = new GUITextField("field", "") { type = p_type, x = 100, y = 100, singleLine = true, maxLength = 20, autoSize = TextFieldAutoSize.HEIGHT, width = 200 };
		List<Text> heard = Listen<Text>(field.AddListener, Text.TEXT_FIELD_CHANGE, Text.TEXT_FIELD_ERASE, Text.TEXT_FIELD_ENTER_PRESS);
		Scene(() => GUIStage.stage.AddChild(field));
		Host.SetMouse(110, 110);
		// Clicking inside the field focuses it. The button is held for one step and released for
		// the next, before any typing.
		Host.SetMouseButton(0, true); Host.Step(); Host.SetMouseButton(0, false); Host.Step();
		Host.Type(p_text); Host.Step();
		p_field = field;
		return heard;
	}

	[Fact]
	public void TextField_InputTakesTypingWithChangeEraseAndEnterEvents()
	{
		GUITextField field;
		List<Text> heard = TypeInto(TextFieldType.INPUT, "ab", out field);
		Assert.Equal("ab", field.text);
		One("ab");
		// Each typed character raises its own CHANGE event.
		Assert.Equal(new[] { Text.TEXT_FIELD_CHANGE, Text.TEXT_FIELD_CHANGE }, heard);
		heard.Clear();
		Host.Type("\b"); Host.Step();
		Assert.Equal("a", field.text);
		// A backspace raises ERASE and then CHANGE.
		Assert.Equal(new[] { Text.TEXT_FIELD_ERASE, Text.TEXT_FIELD_CHANGE }, heard);
		heard.Clear();
		Host.Type("\n"); Host.Step();
		// With singleLine on, a newline raises CHANGE and then ENTER_PRESS.
		Assert.Equal(new[] { Text.TEXT_FIELD_CHANGE, Text.TEXT_FIELD_ENTER_PRESS }, heard);
	}

	[Fact]
	public void TextField_PasswordEditsBehindItsMask()
	{
		GUITextField field;
		List<Text> heard = TypeInto(TextFieldType.PASSWORD, "pw1", out field);
		Assert.Equal("pw1", field.text);
		// The field holds the real text, while the drawn text is one asterisk for each character.
		Assert.Equal(new[] { "***" }, Order());
		Assert.Equal(3, heard.Count(e => e == Text.TEXT_FIELD_CHANGE));
	}

	static List<int> Frames(GUIMovieClip p_clip, float p_seconds)
	{
		List<int> frames = new List<int> { p_clip.frame };
		// Steps p_seconds × 60 times and records a frame only when it changes, so a frame held for
		// several steps appears once. The first entry is the frame before any step.
		for (int i = Mathf.RoundToInt(p_seconds * 60); i > 0; i--) { Host.Step(); if (p_clip.frame != frames.Last()) frames.Add(p_clip.frame); }
		return frames;
	}

	[Fact]
	public void MovieClip_ShowsTheRightCellPlayingForwardLoopingAndBackward()
	{
		// a 4x2 sheet of 10x10 cells; cell n (left to right, top to bottom) has red n/10
		Texture2D sheet = Tex("sheet", 40, 20);
		for (int n = 0; n < 8; n++)
			for (int p = 0; p < 100; p++) sheet.SetPixel(n % 4 * 10 + p % 10, (1 - n / 4) * 10 + p / 10, new Color(n / 10f, 0, 0, 1));
		GUIMovieClip clip = null;
		Scene(() => GUIStage.stage.AddChild(clip = new GUIMovieClip("clip", sheet, 10f, 2, 5, 10, 10) { x = 5 }));
		// Reads the bottom-left pixel of the cell being shown, whose red is frame / 10.
		Func<float> cell = () => clip.style.normal.background.GetPixels(0, 0, 1, 1)[0].r;
		Host.Step();
		// At the start the clip shows cell 2, which has red 0.2.
		Near(0.2f, cell());
		AssertRect(5, 0, 10, 10, Assert.Single(ScreenRecord.lastFrame).rect);
		clip.frame = 5;
		Near(0.5f, cell());
		clip.loop = true; clip.Play();
		// Looping forward from 5 goes to 6 and then wraps to 2, so the clip's frames run from 2 to
		// 6.
		Assert.Equal(new[] { 5, 6, 2, 3 }, Frames(clip, 0.4f).Take(4));
		Near(0.3f, cell());
		clip.PlayReverse(3);
		// Playing backward from 3 goes to 2 and then wraps to 6.
		Assert.Equal(new[] { 3, 2, 6, 5 }, Frames(clip, 0.4f).Take(4));
		clip.Stop();
		// After Stop the frame never changes, so only the starting frame is recorded.
		Assert.Single(Frames(clip, 0.4f));
	}

	[Fact]
	public void Mask_CutsWhatItsChildrenDrawToTheMaskWindow()
	{
		GUIContainer strip = null;
		Scene(() =>
		{
			// The mask window is 126 × 27 at the holder's origin (300, 200).
			GUIContainer holder = new GUIContainer { x = 300, y = 200 }, mask = new GUIContainer { hasMask = true, maskSize = new Vector2(126, 27) };
			strip = new GUIContainer();
			strip.AddChild(new GUISprite(Tex("inside", 200, 20)) { x = 20, y = 2 });
			strip.AddChild(new GUISprite(Tex("outside", 20, 20)) { x = 150 });
			GUIStage.stage.AddChild(holder);
			holder.AddChild(mask);
			mask.AddChild(strip);
			GUIStage.stage.AddChild(new GUISprite(Tex("after", 10, 10)) { x = 600, y = 500 });
		});
		Host.Step();
		// The inside sprite starts at x 20, so only 126 - 20 = 106 of its width is drawn, at (320,
		// 202).
		AssertRect(320, 202, 106, 20, One("inside").rect);
		// The outside sprite at x 150 lies entirely past the 126 wide window, so it is not drawn.
		Assert.Empty(Drawn("outside"));
		// A sprite added after the mask is drawn in full, so the clipping does not carry over to
		// it.
		AssertRect(600, 500, 10, 10, One("after").rect);
		strip.x = -140; Host.Step();
		// Moving the strip to -140 puts the outside sprite at 10, so it is drawn at 310 and fits
		// inside the window.
		AssertRect(310, 200, 20, 20, One("outside").rect);
	}

	[Fact]
	public void Drag_KeepsTheGrabOffsetWhileTheMouseMoves()
	{
		GUISprite icon = null;
		Scene(() => GUIStage.stage.AddChild(icon = new GUISprite(Tex("icon", 50, 50)) { x = 100, y = 100 }));
		// The mouse is at (110, 120) when the drag starts, which is an offset of (10, 20) into the
		// icon.
		Host.SetMouse(110, 120); Host.Step();
		icon.isDrag = true;
		Host.SetMouse(300, 220); Host.Step();
		// With the mouse at (300, 220), the offset is kept, so the icon is drawn at (290, 200).
		AssertRect(290, 200, 50, 50, One("icon").rect);
		icon.isDrag = false;
		Host.SetMouse(0, 0); Host.Step();
		// After the drag is turned off, moving the mouse leaves the icon where it was.
		AssertRect(290, 200, 50, 50, One("icon").rect);
	}

	class LineHost : MonoBehaviour
	{
		GUIGraphics m_graphics = new GUIGraphics();
		void OnGUI() { m_graphics.DrawLine(new Vector2(100, 100), new Vector2(100, 200), 4f, Color.red, 0.5f); }
	}

	[Fact]
	public void DrawLine_DrawsATurnedDotAlongTheLine()
	{
		Scene(() => new GameObject("lines").AddComponent<LineHost>());
		Host.Step();
		ScreenRecord.Item line = Assert.Single(ScreenRecord.lastFrame);
		// The 4 wide vertical line from y 100 to 200 is drawn centred on x 100, from 98 to 102.
		AssertRect(98, 100, 4, 100, line.rect);
		Near(0.5f, line.alpha);
	}

	[Fact]
	public void FontLibrary_IsFoundByNameAndGivesTheFontOfASize()
	{
		Font[] fonts = Enumerable.Range(10, 4).Select(s => new Font { name = "Oswald" + s }).ToArray();
		// The four fonts Oswald10 to Oswald13 are listed from a minimum size of 10.
		Scene(() => new GameObject("fonts").AddComponent<GUIFontLibrary>().fontList = new[] { new GUIFont { name = "Oswald", min = 10, font = fonts } });
		Host.Step();
		// Size 12 maps to index 12 - 10 = 2. Size 40 is past the end, so it gets the last font. An
		// unknown name gives null.
		Assert.Same(fonts[2], GUIFontLibrary.font["Oswald"][12]);
		Assert.Same(fonts[3], GUIFontLibrary.font["Oswald"][40]);
		Assert.Null(GUIFontLibrary.font["Arial"]);
	}

	[Fact]
	public void Button_TextOnlyIsAsBigAsItsText()
	{
		GUIButton button = null;
		Scene(() => GUIStage.stage.AddChild(button = new GUIButton("Play", new Font { name = "Oswald12" }, Color.white, Color.red) { x = 50, y = 60 }));
		Host.Step();
		Assert.True(button.width > 0);
		// A button with only text takes its size from the text, and is drawn at exactly that size.
		AssertRect(50, 60, button.width, button.height, One("Play").rect);
	}

	[Fact]
	public void Direction_ForwardAndUpTurnTheElementToTheVectorGiven()
	{
		GUISprite s = new GUISprite("s");
		s.forward = new Vector2(0, 1);
		// Facing (0, 1) gives a rotation of 90. Setting up to its own value must leave the
		// rotation unchanged.
		Near(90, s.rotation);
		s.up = s.up;
		Near(90, s.rotation);
	}

	[Fact]
	public void Pivot_ScreenRectAndLocalToScreenMatchWhereTheElementDraws()
	{
		GUISprite a = null;
		Scene(() => GUIStage.stage.AddChild(a = new GUISprite("a", Tex("a", 40, 30)) { x = 100, y = 50, pivot = new Vector2(20, 15) }));
		Host.Step();
		// The pivot moves the drawing back by itself: (100 - 20, 50 - 15) = (80, 35).
		AssertRect(80, 35, 40, 30, One("a").rect);
		AssertRect(80, 35, 40, 30, a.screenRect);
		Assert.Equal(new Vector2(80, 35), a.LocalToScreen(0, 0));
		// ScreenToLocal followed by LocalToScreen must give back the same screen point.
		Assert.Equal(new Vector2(300, 200), a.LocalToScreen(a.ScreenToLocal(300, 200)));
	}

	[Fact]
	public void WrapMode_IsTheNodesWhileItDrawsAndTheTexturesAfter()
	{
		Texture2D tiles = Tex("tiles", 8, 8);
		// Starts as Repeat, so the Clamp check below fails if the DRAW event never fires.
		TextureWrapMode drawing = TextureWrapMode.Repeat;
		Scene(() =>
		{
			GUIContainer holder = new GUIContainer(), node = new GUIContainer { texture = tiles };
			node.AddListener(GUIEventType.DRAW, e => drawing = tiles.wrapMode);
			GUIStage.stage.AddChild(holder);
			holder.AddChild(node);
		});
		Host.Step();
		// While the node draws, its texture is clamped. Afterwards the texture's own Repeat
		// setting is back.
		Assert.Equal(TextureWrapMode.Clamp, drawing);
		Assert.Equal(TextureWrapMode.Repeat, tiles.wrapMode);
	}
	#endregion

	#region tweens and timers
	[Fact]
	public void Tween_RunsAfterItsDelayToTheValueWithNodeEvents()
	{
		GUISprite s = new GUISprite("s"), v = new GUISprite("v");
		List<TW> heard = new List<TW>();
		Scene(() => { });
		// Read from the asserts: the tween takes alpha to 0 over 1 s, after a 0.5 s delay.
		TweenNode node = TweenManager.Add<float>(s, "alpha", 0f, 1f, 0.5f, LinearEase.Ease);
		foreach (TW t in new[] { TW.START, TW.AWAKE, TW.COMPLETE }) { TW type = t; node.AddListener(type, e => heard.Add(type)); }
		Host.Run(0.5f);
		Near(1f, s.alpha);
		Host.Run(0.5f);
		// At 1.0 s the tween is halfway through its second, so alpha is about 0.5.
		Near(0.5f, s.alpha, 0.05f);
		Host.Run(0.6f);
		Assert.Equal(0f, s.alpha);
		Assert.Equal(new[] { TW.START, TW.AWAKE, TW.COMPLETE }, heard);

		// These overloads take a target, a duration and a delay. Both finish within the 0.6 s run.
		TweenManager.Add(v, "position", new Vector2(100, 50), 0.5f, 0, CubicEase.Out);
		TweenManager.Add(v, "color", Color.red, 0.5f, 0, LinearEase.Ease);
		Host.Run(0.6f);
		Assert.Equal(new Vector2(100, 50), v.position);
		Assert.Equal(Color.red, v.color);
	}

	[Fact]
	public void Tween_PauseHoldsUnpauseGoesOnCancelStopsFinishJumpsToTheEnd()
	{
		GUISprite a = new GUISprite("a"), b = new GUISprite("b");
		List<string> heard = new List<string>();
		Scene(() => { });
		TweenManager.Add<float>(a, "x", 100f, 1f, 0, LinearEase.Ease).AddListener(TW.COMPLETE, e => heard.Add("a complete"));
		TweenManager.Add<float>(b, "x", 100f, 1f, 0, LinearEase.Ease).AddListener(TW.CANCEL, e => heard.Add("b cancel"));
		// Both tweens run 0.25 s. Then a is paused and its x is kept, while b goes on moving.
		Host.Run(0.25f);
		TweenManager.Pause(a);
		float held = a.x;
		Host.Run(0.25f);
		Assert.Equal(held, a.x);
		Assert.True(b.x > held);
		TweenManager.Unpause(a, "x");
		Host.Run(0.1f);
		Assert.True(a.x > held);
		TweenManager.Cancel(b);
		float left = b.x;
		// Cancel freezes b and sends CANCEL. Finish jumps a to 100 and sends COMPLETE, so the
		// events arrive in that order.
		TweenManager.Finish(a, "x");
		Assert.Equal(100f, a.x);
		Host.Run(0.5f);
		// A cancelled tween does not move its property again.
		Assert.Equal(left, b.x);
		Assert.Equal(new[] { "b cancel", "a complete" }, heard);
	}

	[Fact]
	public void Tween_OverlapKeepsTheNewerTweenOfAPropertyOrTheFirstOfTwoStartedTogether()
	{
		GUISprite s = new GUISprite("s");
		List<string> heard = new List<string>();
		Scene(() => { });
		TweenManager.Add<float>(s, "x", 100f, 1f, 0, LinearEase.Ease).AddListener(TW.CANCEL, e => heard.Add("old x"));
		TweenManager.Add<float>(s, "y", 100f, 1f, 0, LinearEase.Ease).AddListener(TW.CANCEL, e => heard.Add("first y"));
		// Two y tweens are added in the same frame. The first is kept, so the second is cancelled
		// and y ends at 100.
		TweenManager.Add<float>(s, "y", 50f, 1f, 0, LinearEase.Ease).AddListener(TW.CANCEL, e => heard.Add("second y"));
		Host.Run(0.5f);
		// A newer x tween, added while the old one runs, cancels the old one. x ends at the new
		// target of -100.
		TweenManager.Add<float>(s, "x", -100f, 0.5f, 0, LinearEase.Ease).AddListener(TW.CANCEL, e => heard.Add("new x"));
		Host.Run(0.6f);
		Assert.Equal(-100f, s.x);
		Assert.Equal(100f, s.y);
		Assert.Equal(new[] { "second y", "old x" }, heard);
	}

	class Panel : MonoBehaviour
	{
		public List<string> calls = new List<string>();
		public bool shown = true;
		/// <summary>
		/// Private, so the timer can reach it only by the name string "Show".
		/// </summary>
		void Show(int p_level, float p_amount) { calls.Add(p_level + " " + p_amount); }
	}

	[Fact]
	public void Timer_CallsFunctionsAndSetsMembersWhenDue()
	{
		Panel panel = null;
		GUISprite s = new GUISprite("s");
		List<string> calls = new List<string>();
		Scene(() => panel = new GameObject("panel").AddComponent<Panel>());
		// All four are due at 0.5 s: a delegate, a named method with arguments, and two members
		// set by name.
		Timer.TimedFunction(0.5f, delegate { calls.Add("delegate"); });
		Timer.TimedFunction(0.5f, panel, "Show", 3, 1);
		Timer.TimedAttrib(0.5f, panel, "shown", false);
		Timer.TimedAttrib(0.5f, s, "scale", new Vector2(0, 0));
		Host.Run(0.4f);
		// At 0.4 s nothing has run and nothing has been set.
		Assert.Empty(calls.Concat(panel.calls));
		Assert.True(panel.shown);
		Host.Run(0.2f);
		Assert.Equal(new[] { "delegate", "3 1" }, calls.Concat(panel.calls));
		Assert.False(panel.shown);
		Assert.Equal(Vector2.zero, s.scale);
	}

	[Fact]
	public void Timer_RunsInRealTimeWhilePausedAtTimeScaleZeroWhenAskedTo()
	{
		List<string> calls = new List<string>();
		Scene(() => { });
		Timer.TimedFunction(0.5f, delegate { calls.Add("due"); });
		// The time scale is 0, yet with checkTimeScale on the timer still runs on real time and
		// fires after 0.5 s.
		TimerManager.checkTimeScale = true;
		Time.timeScale = 0;
		Host.Run(0.4f);
		Assert.Empty(calls);
		Host.Run(0.2f);
		// Switched off again because it is a static setting and would carry over into other tests.
		TimerManager.checkTimeScale = false;
		Assert.Equal(new[] { "due" }, calls);
	}
	#endregion

	#region events, states, steering, maths, paths, keys
	[Fact]
	public void EventDispatcher_AllThreeFormsReachTheirListeners()
	{
		EventDispatcher plain = new EventDispatcher();
		List<string> heard = new List<string>();
		BaseEventHandler one = e => heard.Add("one " + e.param[0]), two = e => heard.Add("two " + e.param[0]);
		plain.AddListener(7, one); plain.AddListener(7, two);
		// Event 8 has no listeners, so dispatching it does nothing.
		plain.Dispatch(7, "x"); plain.Dispatch(8, "none");
		plain.RemoveListener(7, one); plain.Dispatch(7, "y");
		plain.RemoveListener(7, two);
		// Once both listeners are removed, HasListener is false and dispatching 7 reaches no one.
		Assert.False(plain.HasListener(7));
		plain.Dispatch(7, "z");
		Assert.Equal(new[] { "one x", "two x", "two y" }, heard);

		heard.Clear();
		EventDispatcher<Events> system = new EventDispatcher<Events>();
		// A dispatch made before any listener is added is not kept for later listeners.
		system.Dispatch(Events.STATE_CHANGED, GameStates.IN_GAME);
		system.AddListener((ev, args) => heard.Add(ev + " " + args[0]));
		system.Dispatch(Events.STATE_CHANGED, GameStates.IN_GAME);
		Assert.Equal(new[] { "STATE_CHANGED IN_GAME" }, heard);

		heard.Clear();
		GUIContainer parent = new GUIContainer("parent");
		GUISprite child = new GUISprite("child");
		parent.AddChild(child);
		child.AddListener(Mouse.MOUSE_CLICK, e => { heard.Add("child"); e.stopPropagation = e.param.Length > 0; });
		parent.AddListener(Mouse.MOUSE_CLICK, e => heard.Add("parent of " + e.target.name));
		// The first click bubbles from the child to its parent. The second sets stopPropagation in
		// the child's handler, so the parent is not reached.
		child.Dispatch(Mouse.MOUSE_CLICK); child.Dispatch(Mouse.MOUSE_CLICK, "stop");
		Assert.Equal(new[] { "child", "parent of child", "child" }, heard);
	}

	class Step : IState<List<string>>
	{
		readonly string m_name;
		public Step(string p_name) { m_name = p_name; }
		public void Enter(List<string> p_log) { p_log.Add("enter " + m_name); }
		public void Execute(List<string> p_log) { p_log.Add(m_name); }
		public void Exit(List<string> p_log) { p_log.Add("exit " + m_name); }
		public float Evaluate(List<string> p_log) { return 0; }
	}

	[Fact]
	public void FSM_RunsTheGlobalStateBeforeTheCurrentAndReturnsToThePrevious()
	{
		List<string> log = new List<string>();
		FSM<List<string>> fsm = new FSM<List<string>>(log);
		// globalState is not public, so it is set by reflection.
		typeof(FSM<List<string>>).GetField("globalState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fsm, new Step("global"));
		fsm.ChangeState(new Step("idle")); fsm.Update();
		fsm.ChangeState(new Step("run")); fsm.Update();
		fsm.ReturnToPreviousState(); fsm.Update();
		// Each Update runs the global state before the current one. ChangeState calls Exit on the
		// old state before Enter on the new one, and ReturnToPreviousState goes back to idle the
		// same way.
		Assert.Equal(new[] { "enter idle", "global", "idle", "exit idle", "enter run", "global", "run", "exit run", "enter idle", "global", "idle" }, log);
	}

	[Fact]
	public void FSM_ReturnToPreviousStateWithNoEarlierStateKeepsTheCurrent()
	{
		List<string> log = new List<string>();
		FSM<List<string>> fsm = new FSM<List<string>>(log);
		// With no state at all, returning is a no-op.
		fsm.ReturnToPreviousState();
		fsm.ChangeState(new Step("idle"));
		// After the first ChangeState there is still no earlier state, so this does not call Exit
		// and keeps idle.
		fsm.ReturnToPreviousState(); fsm.Update();
		Assert.Equal(new[] { "enter idle", "idle" }, log);
	}

	[Fact]
	public void Steering_SeeksFleesAndArrivesWithoutOvershooting()
	{
		Scene(() => { });
		Transform t = new GameObject("walker").transform;
		t.position = new Vector3(1, 0, 1);
		Steering steer = new Steering(t);
		// The target is 10 away along z. Seek gives full speed 5 toward it, and Flee gives the
		// same speed away from it.
		Assert.Equal(new Vector3(0, 0, 5), steer.Seek(new Vector3(1, 0, 11), 5));
		Assert.Equal(new Vector3(0, 0, -5), steer.Flee(new Vector3(1, 0, 11), 5));
		Assert.Equal(new Vector3(0, 0, 5), steer.Arrive(new Vector3(1, 0, 11), 5));
		// The target is only 3 away, so Arrive returns exactly the 3 remaining units and does not
		// overshoot at speed 5.
		Assert.Equal(new Vector3(3, 0, 0), steer.Arrive(new Vector3(4, 0, 1), 5));
	}

	[Fact]
	public void XMath_MeasuresAndFlattensOnTheGround()
	{
		// The height is ignored, which leaves a 3, 4, 5 triangle on the ground.
		Assert.Equal(5f, XMath.XZDistance(new Vector3(0, 7, 0), new Vector3(3, -2, 4)));
		Assert.Equal(new Vector3(3, 0, 4), XMath.XZPosition(new Vector3(3, -2, 4)));
	}

	[Fact]
	public void XMath_LerpsUnsignedDownwardAndGivesARandomDouble()
	{
		// An unsigned lerp from 10 down to 0 at 0.5 gives 5.
		Assert.Equal(5u, XMath.Lerp(10u, 0u, 0.5f));
		Assert.Equal(5u, XMath<uint>.Lerp(10u, 0u, 0.5f));
		Assert.InRange(XMath<double>.random, 0, 1);
	}

	[Fact]
	public void XMath_RandomIndexListGivesEveryOrder()
	{
		foreach (int length in new[] { 2, 3 })
		{
			HashSet<string> orders = new HashSet<string>();
			// With 300 draws, both orders of length 2 and all 6 orders of length 3 are expected to
			// appear.
			for (int i = 0; i < 300; i++) orders.Add(string.Join(",", XMath.RandomIndexList(length)));
			Assert.Equal(length == 2 ? 2 : 6, orders.Count);
		}
	}

	static NavArea Area(string p_name, float p_x0, float p_x1)
	{
		GameObject go = new GameObject(p_name);
		// hx is half the width. For example, Area("left", -24, -8) is centred at -16 with hx 8.
		float hx = (p_x1 - p_x0) / 2f;
		go.transform.position = new Vector3(p_x0 + hx, 0, 0);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-hx, 0, -5), new Vector3(hx, 0, -5), new Vector3(-hx, 0, 5), new Vector3(hx, 0, 5) }, triangles = new[] { 0, 2, 1, 2, 3, 1 } };
		go.AddComponent<Renderer>();
		NavArea area = go.AddComponent<NavArea>();
		// Calls Reset on the NavArea by message, which makes it read the mesh it was just given.
		go.SendMessage("Reset");
		return area;
	}

	[Fact]
	public void PathFinding_CrossesThreeAreasThroughTheirGates()
	{
		NavArea left = null, middle = null, right = null, island = null;
		Scene(() =>
		{
			left = Area("left", -24, -8); middle = Area("middle", -8, 8); right = Area("right", 8, 24); island = Area("island", 40, 50);
			left.connections.Add(middle);
			middle.connections.AddRange(new[] { left, right });
			right.connections.Add(middle);
		});
		// Find lists the areas after the start, from the goal back. An unconnected island gives
		// null.
		Assert.Equal(new[] { right, middle }, PathFinding.Find(left, right));
		Assert.Null(PathFinding.Find(left, island));
		// The gate between left and middle is their shared edge at x -8, from z -5 to 5.
		Assert.Equal(new[] { new Vector3(-8, 0, -5), new Vector3(-8, 0, 5) }, new[] { left.gates[middle].v1, left.gates[middle].v2 });
		Assert.Equal(new Vector3(8, 0, 0), middle.gates[right].midPoint);
	}

	class ComboReader : MonoBehaviour
	{
		/// <summary>
		/// Left arrow, twice, within 0.2 s.
		/// </summary>
		public KeyCombo combo = new KeyCombo(KeyCode.LeftArrow, 2, 0.2f);
		public int fired;
		void Update() { if (combo.Update()) fired++; }
	}

	static void Tap(float p_gap)
	{
		// The key is held for one step, then released, then the gap passes.
		Host.SetKey(KeyCode.LeftArrow, true); Host.Step();
		Host.SetKey(KeyCode.LeftArrow, false); Host.Run(p_gap);
	}

	[Fact]
	public void KeyCombo_FiresOnADoubleTapWithinTheDelayAndStartsAgainAfterAGap()
	{
		ComboReader reader = null;
		Scene(() => reader = new GameObject("input").AddComponent<ComboReader>());
		Host.Step();
		// The second press comes 0.1 s after the first release, so the combo fires once.
		Tap(0.1f); Tap(0.5f);
		Assert.Equal(1, reader.fired);
		// A 0.4 s gap is too long, so the count stays at 1. The combo then starts again, and the
		// next quick pair fires.
		Tap(0.4f); Tap(0.5f);
		Assert.Equal(1, reader.fired);
		Tap(0.1f); Tap(0.1f);
		Assert.Equal(2, reader.fired);
	}

	[Fact]
	public void PathFinding_TakesTheShortestRouteAndNavAreasReadTheirTriangles()
	{
		NavArea left = null, middle = null, right = null, wide = null;
		Scene(() =>
		{
			left = Area("left", -24, -8); middle = Area("middle", -8, 8); right = Area("right", 8, 24);
			// x -8..56 as a fan of four triangles round its centre (24, 0, 0): 12 indices, 5 vertices
			GameObject go = new GameObject("wide");
			go.transform.position = new Vector3(24, 0, 0);
			// The centre vertex 4 joins each pair of corners: 4 triangles make 12 indices.
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-32, 0, -5), new Vector3(32, 0, -5), new Vector3(-32, 0, 5), new Vector3(32, 0, 5), Vector3.zero }, triangles = new[] { 4, 0, 2, 4, 2, 3, 4, 3, 1, 4, 1, 0 } };
			go.AddComponent<Renderer>();
			wide = go.AddComponent<NavArea>();
			go.SendMessage("Reset");
			left.connections.AddRange(new[] { middle, wide });
			middle.connections.Add(right);
			wide.connections.Add(right);
		});
		// Reading the fan mesh must print no error, and it must produce an edge for each of the 12
		// indices.
		Assert.Empty(Play.Printed("Error"));
		Assert.Equal(12, wide.edges.Count);
		// centre to centre: 16 + 16 through middle, 40 + 8 through wide
		Assert.Equal(new[] { right, middle }, PathFinding.Find(left, right));
	}
	#endregion

	#region players and cameras
	static GameObject Body(string p_name, Vector3 p_position, Vector3? p_box = null)
	{
		GameObject go = new GameObject(p_name);
		go.transform.position = p_position;
		// The box collider is added only when a size is given.
		if (p_box.HasValue) go.AddComponent<BoxCollider>().size = p_box.Value;
		return go;
	}

	static float MaxHeight(Component p_player, float p_seconds)
	{
		float top = float.MinValue;
		// Records the highest y over p_seconds × 60 steps.
		for (int i = Mathf.RoundToInt(p_seconds * 60); i > 0; i--) { Host.Step(); top = Mathf.Max(top, p_player.gameObject.transform.position.y); }
		return top;
	}

	[Fact]
	public void CCBasePlayer_FallsJumpsAndRidesAMovingPlatform()
	{
		CCBasePlayer player = null;
		GameObject platform = null;
		Scene(() =>
		{
			player = Body("player", new Vector3(0, 3, 0)).AddComponent<CCBasePlayer>();
			platform = Body("platform", new Vector3(10, 0.5f, 0), new Vector3(4, 1, 4));
		});
		Transform t = ((Component)player).transform;
		Host.Run(1.5f);
		Assert.True(player.isGrounded);
		// The player starts at y 3 and has come down to the ground at 0 within 1.5 s.
		Near(0, t.position.y);
		player.Jump();
		Near(2f, MaxHeight(player, 0.5f), 0.15f);
		Host.Run(1f);
		Assert.True(player.isGrounded);
		Near(0, t.position.y);
		// The platform's top is at 0.5 + 1 / 2 = 1, so a player dropped from 1.2 lands at y 1.
		t.position = new Vector3(10, 1.2f, 0);
		Host.Run(0.5f);
		Near(1, t.position.y);
		for (int i = 0; i < 30; i++) { platform.transform.position += new Vector3(0.05f, 0, 0); Host.Step(); }
		// The platform moves 30 × 0.05 = 1.5 along x, and the player rides it from 10 to 11.5.
		Near(11.5f, t.position.x, 0.06f);
	}

	[Fact]
	public void BasePlayer_JumpsFromTheGroundAndLands()
	{
		BasePlayer player = null;
		Scene(() =>
		{
			GameObject go = Body("player", Vector3.zero);
			// The controller's centre is raised one unit, so the player's position stays at its
			// feet.
			go.AddComponent<CharacterController>().center = Vector3.up;
			player = go.AddComponent<BasePlayer>();
		});
		Host.Run(0.2f);
		player.Jump();
		Near(2f, MaxHeight(player, 0.5f), 0.15f);
		Host.Run(1f);
		Near(0, player.position.y);
	}

	[Fact]
	public void GroundTester_FindsGroundOnItsLayersJustBelowTheCapsule()
	{
		CapsuleCollider capsule = null;
		GameObject ground = null;
		Scene(() =>
		{
			ground = Body("ground", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
			ground.layer = 8;
			capsule = Body("player", new Vector3(0, 0.1f, 0)).AddComponent<CapsuleCollider>();
			capsule.center = Vector3.up;
		});
		GroundTester tester = new GroundTester { layerMask = 1 << 8 };
		// The ground's top is at y 0, so a capsule whose base is at 0.1 is just above it and
		// counts as grounded.
		Assert.True(tester.IsGrounded(capsule));
		Assert.Same(ground.transform, tester.touchedGround);
		capsule.transform.position = new Vector3(0, 0.5f, 0);
		// At 0.5 the gap is too large, so the tester is not grounded and touchedGround is cleared
		// to null.
		Assert.False(tester.IsGrounded(capsule));
		Assert.Null(tester.touchedGround);
		// A mask for layer 9 does not see the ground on layer 8.
		capsule.transform.position = Vector3.zero; tester.layerMask = 1 << 9;
		Assert.False(tester.IsGrounded(capsule));
	}

	/// <summary>
	/// Turns 0 to 360 into -180 to 180, so rolls to the left and right have opposite signs.
	/// </summary>
	static float Roll(Transform p_t) { float z = p_t.eulerAngles.z; return z > 180 ? z - 360 : z; }

	[Fact]
	public void Cameras_FollowLookAtAndShake()
	{
		FollowCamera follow = null;
		FreeCamera free = null;
		Transform hero = null;
		Scene(() =>
		{
			hero = Body("hero", Vector3.zero).transform;
			GameObject go = Body("camera", new Vector3(0, 9, -12));
			go.AddComponent<Camera>();
			follow = go.AddComponent<FollowCamera>();
			follow.follow = true; follow.smooth = 4; follow.targetToFollow = hero;
			follow.offSet = new Vector3(0, 9, -12); follow.rotationOffSet = new Vector3(35, 0, 0);
			free = Body("free", new Vector3(10, 0, 0)).AddComponent<FreeCamera>();
			free.lookAt = true; free.lookSmooth = 10; free.targetToLook = hero;
		});
		hero.position = new Vector3(5, 0, 3);
		Host.Run(3f);
		// The follow point is the hero at (5, 0, 3) plus the offset (0, 9, -12), which gives (5,
		// 9, -9).
		Assert.True(Vector3.Distance(new Vector3(5, 9, -9), follow.position) < 0.05f);
		Near(35, follow.eulerAngles.x, 0.1f);
		Assert.True(Vector3.Angle(hero.position - free.position, free.transform.forward) < 0.5f);
		follow.camera.fieldOfView = 70;
		// follow.camera is the same Camera component that sits on the object.
		Assert.Equal(70, follow.gameObject.GetComponent<Camera>().fieldOfView);

		free.lookAt = false;
		free.Shake(5, 4, 0.1f); free.Shake(5, 4, 0.1f);
		List<float> rolls = new List<float> { Roll(free.transform) };
		for (int i = 0; i < 20; i++) { Host.Step(); if (Roll(free.transform) != rolls.Last()) rolls.Add(Roll(free.transform)); }
		// The two shakes give four distinct rolls. Their signs alternate, and each has a size from
		// 1.5 to 5.
		Assert.Equal(4, rolls.Count);
		for (int i = 0; i < 4; i++) Assert.InRange(rolls[i] * (i % 2 == 0 ? 1 : -1), 1.49f, 5.01f);
	}

	[Fact]
	public void FollowCamera_ZoomScalesTheOffsetInSelfSpace()
	{
		FollowCamera follow = null;
		Transform hero = null;
		Scene(() =>
		{
			hero = Body("hero", Vector3.zero).transform;
			GameObject go = Body("camera", Vector3.zero);
			go.AddComponent<Camera>();
			follow = go.AddComponent<FollowCamera>();
			follow.follow = true; follow.smooth = 4; follow.targetToFollow = hero;
			follow.space = Space.Self; follow.offSet = new Vector3(0, 9, -12);
		});
		// A 90 yaw turns the hero's local -z toward world -x.
		hero.rotation = Quaternion.Euler(0, 90, 0);
		Host.Step();
		follow.zoomFactor = 0.5f;
		Host.Run(3f);
		// In Self space the offset (0, 9, -12) becomes (-12, 9, 0). Zooming by 0.5 halves it to
		// (-6, 4.5, 0).
		Assert.True(Vector3.Distance(new Vector3(-6, 4.5f, 0), follow.position) < 0.05f, follow.position.ToString());
	}
	#endregion
}
