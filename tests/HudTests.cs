/*
 * HUD tests that run level 1 from Play script lines: wait, click and drag at screen pixels, key,
 * and page, which delivers a reply from the page. They check Screen.fullScreen, Time.timeScale,
 * AudioListener.volume, the elements drawn in the last frame, digit strings read by Play.Digits
 * and the printed log. Play.Level(1, true) starts the level in the mode the Proto and Placer tests
 * need.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 19-23: HUD buttons, sound, achievements, ProtoGUI and GUIPlacer.</summary>
public class HudTests
{
	[Fact]
	public void HudButtons_FullScreenHelpWithTheMovesListAndSound()
	{
		Play.Level(1);
		// The click lands after the 11 s intro, on the full-screen button. Key F below toggles
		// full screen off again.
		Play.Do("wait 11\nclick 873 45");
		Assert.True(Screen.fullScreen);
		Play.Do("key F");
		Assert.False(Screen.fullScreen);

		Play.Do("click 903 45\nwait 0.5");
		// Help pauses the game with a time scale of 0.001 rather than 0.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.NotEmpty(Play.Drawn("instructions_content0"));
		// This click opens the moves list, which draws combo 1 and the weapon buttons. The click
		// after it pages to combo 2 and hides combo 1.
		Play.Do("click 428 440\nwait 0.5");
		Assert.NotEmpty(Play.Drawn("sprite_combo1"));
		Assert.NotEmpty(Play.Drawn("button_weapon4_normal"));
		Play.Do("click 515 215\nwait 0.5");
		Assert.NotEmpty(Play.Drawn("sprite_combo2"));
		Assert.Empty(Play.Drawn("sprite_combo1"));
		Play.Do("click 428 440\nwait 0.5");
		Assert.NotEmpty(Play.Drawn("instructions_content0"));
		// Closing help puts the time scale back to 1.
		Play.Do("click 782 158\nwait 1");
		Assert.Equal(1f, Time.timeScale);

		Play.Do("click 933 45");
		Assert.Equal(0f, AudioListener.volume);
		Assert.NotEmpty(Play.Drawn("button_soundOff_normal"));
		// The 0.3 s wait separates the two clicks so the second is read as a new press that turns
		// the sound back on.
		Play.Do("wait 0.3\nclick 933 45");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void Help_AfterTheWindowsOwnExitOpensOnThatPress()
	{
		Play.Level(1);
		// Help is opened just before the intro ends, closed with its own exit button, and then
		// opened again. The assert shows that the third click, made after that exit, works on that
		// one press.
		Play.Do("wait 10.5\nclick 903 46\nwait 1\nclick 782 158\nwait 1\nclick 903 46\nwait 1");
		Assert.Equal(0.001f, Time.timeScale);
		Assert.NotEmpty(Play.Drawn("instructions_content0"));
	}

	[Fact]
	public void Hits_ANewComboAfterTheHideStartsWithoutTheOldPraise()
	{
		Play.Level(1);
		Play.Do("wait 11");
		// HitCount is called straight away with no enemies, so the counter alone moves the praise
		// sprites.
		for (int i = 0; i < 21; i++) Game.it.HitCount();
		Play.Do("wait 0.5");
		Assert.NotEmpty(Play.Drawn("spGreat"));
		Play.Do("wait 10");
		Assert.NotEmpty(Play.Drawn("spGreat"));	// the counter hides only after 20 s idle
		// After 21 s in all without a hit, the counter has been hidden.
		Play.Do("wait 11");
		for (int i = 0; i < 3; i++) Game.it.HitCount();
		Play.Do("wait 0.5");
		// A new combo of 3 must show no "sp" praise at all. Any visible leftover of spGreat from
		// the old combo would fail this.
		Assert.DoesNotContain(ScreenRecord.lastFrame, d => d.what.StartsWith("sp") && d.alpha > 0.01f);
		for (int i = 3; i < 15; i++) Game.it.HitCount();
		Play.Do("wait 0.5");
		Assert.NotEmpty(Play.Drawn("spAmazing"));
	}

	[Fact]
	public void LifeBar_BlinksRedAgainOnASecondDropBelowThirtyPercent()
	{
		Play.Level(1);
		Play.Do("wait 11");
		// Life falls below 30%, rises to 50%, then falls below 30% again. The second drop must
		// restart the red blink.
		foreach (float life in new[] { 0.2f, 0.5f, 0.2f })
		{
			GUIManager.screenGame.SetLifeSlider(life);
			Play.Do("wait 1");
		}
		var red = new System.Collections.Generic.List<float>();
		// Gathers the red end sprite's alpha over 20 frames, since the blink is only near full
		// opacity at some of them.
		for (int i = 0; i < 20; i++) { Host.Step(); red.AddRange(Play.Drawn("level_barra_life_end").Select(d => d.alpha)); }
		Assert.Contains(red, a => a > 0.9f);
	}

	[Fact]
	public void Achievements_TheFakeAwardIsAskedOfThePageAndTheAwardShows()
	{
		Play.Level(1);
		Play.Do("wait 11\nclick 800 25");
		// The fake award click makes exactly one external call to the page, and that call asks for
		// AchievementAwarded.
		string call = Assert.Single(Play.Printed("ExternalCall "));
		Assert.Contains("AchievementAwarded(", call);
		// The reply is "image url,text", with %20 standing for spaces. Both the image and the
		// decoded text must be drawn.
		Play.Do("page AchievementManager AchievementAwarded http://cards/sword.png,Collect%200%20Sword%20Card\nwait 1");
		Assert.NotEmpty(Play.Drawn("sword.png"));
		Assert.NotEmpty(Play.Drawn("Collect 0 Sword Card"));
		Play.Do("wait 6");
		// The award is gone again within 6 more seconds.
		Assert.Empty(Play.Drawn("Collect 0 Sword Card"));
	}

	[Fact]
	public void Proto_DrivesTheHudFromItsTimers()
	{
		Play.Level(1, true);
		Play.Do("wait 0.5");
		// Play.Digits(45) reads the digit string drawn at 45. The play-again button is not shown
		// yet at 0.5 s.
		Assert.Equal("085212", Play.Digits(45));
		Assert.Empty(Play.Drawn("gameOver_btPlayAgain_normal"));
		Play.Do("wait 2");
		Assert.Equal("787487", Play.Digits(315));
		Assert.NotEmpty(Play.Drawn("gameOver_btPlayAgain_normal"));
	}

	[Fact]
	public void Placer_AfterPlayAgainDragsTheNewLevelsElementAndLogsItsPosition()
	{
		Play.Level(1, true);
		// The click at 480 435 hits play again, and the wait lets the new level load.
		Play.Do("wait 2\nclick 480 435\nwait 2.5");
		Assert.Single(Host.printed, l => l.Contains("PLACER POSITIONS"));	// the old level's list, dumped as it unloads
		int before = Host.printed.Count;
		Play.Do("drag 470 325 570 225");
		var logs = Host.printed.Skip(before).Where(l => l.Contains(" = new Vector2(")).ToList();
		// The drag from (470, 325) to (570, 225) moves 100 right and 100 up. The first logged
		// position is (-18, 15) and the last is (-18 + 100, 15 - 100) = (82, -85).
		Assert.EndsWith("(-18, 15)", logs.First());
		Assert.EndsWith("(82, -85)", logs.Last());
		Assert.Equal("787487", Play.Digits(215));
	}
}
