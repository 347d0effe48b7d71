/*
 * Each test reloads a level with Play.Level, advances game time and clicks through Play.Do command
 * strings, then checks what the last frame drew, the sound lines Host printed and the game's
 * state. The tests read shared static objects such as Game.it, ScoreManager.it and Hero.it, so
 * they rely on the assembly running tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-4 and 18: title, story, loading the game, the intro cut-scene, play again.</summary>
public class TitleTests
{
	[Fact]
	public void Title_PlayShowsTheStoryThenContinueRunsTheTextsAndPlayLoadsTheGame()
	{
		Play.Level(0);
		Play.Do("wait 0.5\nclick 480 560\nwait 1");
		Assert.NotEmpty(Play.Drawn("storyBG"));
		Assert.NotEmpty(Play.Drawn("instructions_window"));
		// Precision 2 compares after rounding to two decimals, so an alpha of 0.996 still counts
		// as fully faded in.
		Assert.Equal(1f, Play.Drawn("continue").Single().alpha, 2);
		Assert.Empty(Play.Drawn("introBG"));

		Play.Do("click 480 560\nwait 2");
		Assert.Empty(Play.Drawn("instructions_window"));
		Assert.NotEmpty(Play.Drawn("text_2"));
		Assert.Empty(Play.Drawn("text_1"));
		Play.Do("wait 6");
		Assert.NotEmpty(Play.Drawn("text_1"));
		Assert.Empty(Play.Drawn("text_2"));
		Assert.Equal(1f, Play.Drawn("play").Single().alpha, 2);

		Play.Do("click 480 560\nwait 0.5");
		Assert.Equal("intro", Application.loadedLevelName);
		Play.Do("wait 0.6");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType(typeof(IntroScreen)));
		Assert.Empty(Play.Drawn("storyBG"));
	}

	[Fact]
	public void GameStart_FadesInPlaysTheIntroThenGoesInGameWithTheHud()
	{
		Play.Level(1);
		Play.Do("wait 0.1");
		Assert.Equal(GameStates.INTRO, Game.it.state);
		Assert.Contains(Play.Drawn("blackdot"), i => i.rect.width == Screen.width);
		Intro intro = (Intro)Object.FindObjectOfType(typeof(Intro));
		Assert.True(intro.cameras[0].camera.enabled);
		// The second phrase follows the first after its length (or its timeToNext).
		while (Play.Printed("Sound: intro_").Count < 2) Host.Step();
		// Matching the name plus a trailing space keeps a clip such as intro_1 from also matching
		// intro_10.
		DialogPhrase first = intro.dialogs.Select(d => d.phrases[0]).Single(p => Play.Printed("Sound: intro_")[0].StartsWith("Sound: " + p.audio.name + " "));
		// The second phrase must start no sooner than the first clip's length and at most 0.1 s
		// after it.
		Assert.InRange(Time.time, first.audio.length, first.audio.length + 0.1f);
		Play.Do("wait 6");
		Assert.False(intro.cameras[0].camera.enabled);
		Assert.True(intro.cameras[1].camera.enabled);

		Play.Do("wait 5");
		Assert.Equal(GameStates.IN_GAME, Game.it.state);
		Assert.False(intro.cameras[1].camera.enabled);
		Assert.Same(Game.it.gameCamera.camera, intro.cameras[intro.cameras.Length - 1].camera);
		Assert.NotEmpty(Play.Drawn("button_help_normal"));
		Assert.Single(Play.Printed("Sound: music_MainTrack"));
		// One dialog, its phrases in turn.
		var heard = Play.Printed("Sound: intro_").Select(l => l.Split(' ')[1]);
		// The heard clip names must equal one dialog's phrases exactly and in order.
		Assert.Contains(intro.dialogs, d => d.phrases.Select(p => p.audio.name).SequenceEqual(heard));
	}

	[Fact]
	public void GameOver_PlayAgainReloadsTheGameFresh()
	{
		Play.Level(1);
		Play.Do("wait 11");
		Game oldGame = Game.it;
		ScoreManager.it.score = 120;
		Hero.it.energy = 0.01f;
		// Up to 60 one-second waits, stopping as soon as the near-empty energy ends the game.
		for (int i = 0; i < 60 && Game.it.state != GameStates.GAME_OVER; i++) Play.Do("wait 1");
		Assert.Equal(GameStates.GAME_OVER, Game.it.state);
		Play.Do("wait 2\nclick 480 430\nwait 1");
		Assert.NotSame(oldGame, Game.it);
		Assert.Equal(GameStates.INTRO, Game.it.state);
		Assert.Equal(0, ScoreManager.it.score);
		Assert.Equal(1f, Hero.it.energy);
		// After the reload only the new Game may remain, not a leftover of the old one.
		Assert.Single(Object.FindObjectsOfType(typeof(Game)));
	}
}
