/*
 * Gameplay tests that drive the hero through the host's input and clock and check the results.
 * Each test starts from InGame, which loads level 1, seeds Random, waits out the intro and returns
 * the hero as Rex. The test then sets axes, buttons or keys through Host or Play script lines and
 * advances time with Host.Step, Host.Run or "wait". Finally it asserts on Rex's state and
 * behaviours, attack states, grunt energy, the camera, screen dumps and the printed log. Grunt and
 * Until keep these steps short, and Printed searches everything printed so far.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5-7 and 9-12: Rex's moves and combat in the game scene after the intro.</summary>
public class HeroTests
{
	/// <summary>
	/// Asserts IN_GAME after the 11 s wait, so a longer intro fails here instead of deep inside a
	/// test. The cast throws if the level's hero is not a Rex.
	/// </summary>
	static Rex InGame()
	{
		Play.Level(1);
		// The seed is set after the level load and before the wait, so random draws made while the
		// intro runs repeat on every run.
		Random.seed = 1;
		Play.Do("wait 11");
		Assert.Equal(GameStates.IN_GAME, Game.it.state);
		return (Rex)Hero.it;
	}

	/// <summary>Puts the p_index-th spawned grunt at p_offset from Rex.</summary>
	static Enemy Grunt(int p_index, Vector3 p_offset)
	{
		// Grunts are picked by name prefix, in the order Scenes.Enemies gives them. ElementAt
		// throws if there are fewer than p_index + 1 of them.
		Enemy e = Scenes.Enemies().Where(x => x.name.StartsWith("Grunt")).ElementAt(p_index);
		// The offset is in world axes, not Rex's local axes: (0, 0, 1.5) always means 1.5 units
		// along +z from Rex.
		e.transform.position = Hero.it.transform.position + p_offset;
		return e;
	}

	/// <summary>
	/// Steps at most 120 frames until p_attack is Rex's current behaviour and is in p_state. The
	/// two asserts then turn a timeout into a clear failure instead of a silent fall-through.
	/// </summary>
	static void Until(Rex p_rex, Attack p_attack, AttackState p_state)
	{
		for (int i = 0; i < 120 && !(p_rex.currentBehavior == p_attack && p_attack.state == p_state); i++) Host.Step();
		Assert.Same(p_attack, p_rex.currentBehavior);
		Assert.Equal(p_state, p_attack.state);
	}

	/// <summary>
	/// Matches a prefix against every line printed since the level began, so lines from earlier in
	/// the same test also count.
	/// </summary>
	static bool Printed(string p_start) { return Host.printed.Any(l => l.StartsWith(p_start)); }

	[Fact]
	public void AxesRunFacingInputRelativeToCameraAndReleaseIdles()
	{
		Rex rex = InGame();
		Transform cam = Camera.main.transform;
		// A yaw of 90 turns the camera to look along +x. The Step that follows applies the yaw
		// before any input is read.
		Game.it.gameCamera.rotationOffSet = new Vector3(35f, 90f, 0f);
		Host.Step();
		Vector3 start = rex.transform.position, camStart = cam.position;
		// Down on the vertical axis moves Rex toward the camera, which is along -x after the yaw.
		Host.SetAxis("Vertical", -1f);
		Host.Run(0.5f);
		Assert.Equal(HeroStates.RUN, rex.state);
		// down = toward the camera, now looking along +x: flattened, at full speed 8
		Assert.True(Vector3.Angle(rex.transform.forward, Vector3.left) < 5f);
		// Half a second at speed 8 is 4 units. The range 3.6 to 4.2 allows for the frames spent
		// speeding up.
		Assert.InRange(start.x - rex.transform.position.x, 3.6f, 4.2f);
		// No drift along z shows the camera-relative direction is flattened onto the ground.
		Assert.InRange(rex.transform.position.z - start.z, -0.05f, 0.05f);
		Assert.True(cam.position.x < camStart.x - 1f);
		Host.SetAxis("Vertical", 0f);
		Host.Step();
		// Letting go of the axis returns Rex to IDLE in a single step.
		Assert.Equal(HeroStates.IDLE, rex.state);
		Vector3 stop = rex.transform.position;
		Play.Do("wait 1");
		Assert.True(Vector3.Distance(stop, rex.transform.position) < 0.05f);
		// Once Rex has stopped, the camera settles at his position plus (0, 9, -12) within one
		// second.
		Assert.True(Vector3.Distance(cam.position, stop + new Vector3(0f, 9f, -12f)) < 0.2f);
	}

	[Fact]
	public void AttacksFireOnReleaseHitInTheirFramesAndEnemiesReact()
	{
		Rex rex = InGame();
		Attack a = rex.attackTable[Buttons.ATTACK_1];
		GameObject box = a.hitBoxes[0].gameObject;
		Enemy grunt = Grunt(0, new Vector3(0f, 0f, 1.5f));
		Host.SetButton("attack_1", true);
		Host.Step();
		// Pressing alone does nothing; the attack starts on the release two lines below.
		Assert.Equal(HeroStates.IDLE, rex.state);
		Host.SetButton("attack_1", false);
		Host.Step();
		Assert.Same(a, rex.currentBehavior);
		Host.Run(0.1f);
		// At 0.1 s the hit box is still off and the grunt is untouched, so the hit lands inside
		// the attack's own frames.
		Assert.False(box.active);
		Assert.Equal(1f, grunt.energy);
		Host.Run(0.1f);
		Assert.True(box.active);
		// By 0.2 s the box is on and the grunt's energy has dropped from 1 to 0.7, a hit of 0.3.
		Assert.Equal(0.7f, grunt.energy, 3);
		Assert.Equal("SimpleHit", grunt.currentBehavior.name);
		Assert.NotNull(GameObject.Find("SwordSlash(Clone)"));
		Assert.True(Printed("Sound: sword_whoosh_") && Printed("Sound: sword_impact_") && Printed("Sound: evo_hit_"));
		Host.Run(0.15f);
		// At 0.35 s after the release the attack is in POST_HIT and its box is off again.
		Assert.Equal(AttackState.POST_HIT, a.state);
		Assert.False(box.active);
		Play.Do("wait 0.3");
		Assert.Equal(HeroStates.IDLE, rex.state);

		// the heavy one throws (HeavyHit) and shakes the camera off its follow point
		Grunt(0, new Vector3(0f, 0f, 1.5f));
		// Placing the grunt again keeps it in reach of the second attack.
		Play.Do("button attack_2");
		Assert.Equal("Sword_Attack2", rex.currentBehavior.name);
		Vector3 rest = Camera.main.transform.position;
		float shake = 0f;
		// Records the largest distance the camera moves from where it stood right after the press,
		// over 30 steps.
		for (int i = 0; i < 30; i++, Host.Step()) shake = Mathf.Max(shake, Vector3.Distance(rest, Camera.main.transform.position));
		// Energy falls from 0.7 to 0.25, so the heavy attack takes off 0.45.
		Assert.Equal(0.25f, grunt.energy, 3);
		Assert.Equal("HeavyHit", grunt.currentBehavior.name);
		Assert.True(shake > 0.001f);
	}

	[Fact]
	public void BufferedExitWaitsForPostHitInstantOnlyCancelsThereAndLevelGatesExits()
	{
		Rex rex = InGame();
		Attack a = rex.attackTable[Buttons.ATTACK_1], b = rex.attackTable[Buttons.ATTACK_2];
		// Both presses arrive during the first attack's PRE_HIT, so the second one is held as a
		// buffered exit.
		Play.Do("button attack_1\nbutton attack_1");
		Assert.Equal(AttackState.PRE_HIT, a.state);
		Until(rex, a, AttackState.POST_HIT);
		Host.Step();
		Assert.Same(a, rex.currentBehavior);
		// One step after POST_HIT the same attack has restarted: it is still the current behaviour
		// and back in PRE_HIT.
		Assert.Equal(AttackState.PRE_HIT, a.state);
		// instant B: dropped when pressed before POST_HIT, at once in it
		Play.Do("button attack_2");
		Until(rex, a, AttackState.POST_HIT);
		Host.Step();
		Assert.Same(a, rex.currentBehavior);
		// The same button pressed in POST_HIT switches to attack B at once.
		Play.Do("button attack_2");
		Assert.Same(b, rex.currentBehavior);
		// B's exit to A needs level 1 when pressed
		Play.Do("button attack_1");
		Until(rex, b, AttackState.POST_HIT);
		Host.Step();
		Assert.Same(b, rex.currentBehavior);
		// Raising the level lets the next press in POST_HIT take the exit.
		rex.level = 1;
		Play.Do("button attack_1");
		Assert.Same(a, rex.currentBehavior);
	}

	[Fact]
	public void HitsWithinTwoSecondsAddUpShowFromTwoAndSendTheComboLength()
	{
		Rex rex = InGame();
		Grunt(0, new Vector3(0f, 0f, 1.5f));
		Play.Do("button attack_1\nwait 1");
		// One hit is counted but not shown, since the counter appears from two hits.
		Assert.Equal(1, Game.it.hitCount);
		Assert.DoesNotContain("numberHits", Play.Do("screen"));
		Grunt(0, new Vector3(0f, 0f, 1.5f));
		Play.Do("button attack_1\nwait 1");
		Assert.Equal(2, Game.it.hitCount);
		// The second hit, within two seconds of the first, makes 2 and draws the counter.
		Assert.Contains("numberHits[70,0]", Play.Do("screen"));
		Assert.False(Printed("ExternalCall AchievementUnityComm.sendUnityStat(201,"));
		// 2.5 s after the second hit the combo ends: the count goes back to 0, and stat 201 is
		// sent exactly once with the length 2.
		Play.Do("wait 1.5");
		Assert.Equal(0, Game.it.hitCount);
		Assert.Single(Host.printed, l => l.StartsWith("ExternalCall AchievementUnityComm.sendUnityStat(201,"));
		Assert.True(Printed("ExternalCall AchievementUnityComm.sendUnityStat(201, 2)"));
	}

	[Fact]
	public void FireAttackNeedsAFullBarRunsTheSpecialAndEmptiesIt()
	{
		Rex rex = InGame();
		Enemy grunt = Grunt(0, new Vector3(2f, 0f, 0f));
		Camera cut = rex.transform.Find("SpecialCamera").camera;
		rex.specialBar = 0.9f;
		Play.Do("button fire_attack");
		// A bar at 0.9 is not full, so the press is ignored and the bar is left as it was.
		Assert.Equal(HeroStates.IDLE, rex.state);
		Assert.Equal(0.9f, rex.specialBar);
		rex.specialBar = 1f;
		// The HUD circle is filled as well, so the test can check below that the special clears
		// it.
		GUIManager.screenGame.SetCircleLevel(1f);
		Assert.Contains("level_circle_level at", Play.Do("wait 0.5\nscreen"));
		Host.SetButton("fire_attack", true);
		Host.Step();
		Assert.Equal("Special_Sword", rex.currentBehavior.name);
		// The bar is emptied at the moment the special starts, not when it ends.
		Assert.Equal(0f, rex.specialBar);
		Host.SetButton("fire_attack", false);
		Play.Do("wait 0.6");
		Assert.True(cut.enabled);
		Assert.DoesNotContain("level_circle_level at", Play.Do("screen"));
		// Uses == rather than Assert.Null because UnityEngine.Object's overloaded equality makes a
		// destroyed enemy compare equal to null.
		Assert.True(grunt == null);
		Assert.True(Printed("Sound: rex_special_sword"));
		Play.Do("wait 1");
		Assert.Equal(HeroStates.IDLE, rex.state);
		// The special camera is on during the special and off again once Rex has returned to IDLE.
		Assert.False(cut.enabled);
		// its own kills don't refill the bar
		Assert.Equal(0f, rex.specialBar);
	}

	[Fact]
	public void ChangeWeaponTakesTheNextTheLevelAllowsNotWhileAttackingAndWraps()
	{
		Rex rex = InGame();
		Play.Do("button change_weapon");
		// At level 0 the next weapon is not allowed, so the index stays at 0.
		Assert.Equal(0, rex.weaponIndex);
		Assert.Equal(Weapons.SWORD, rex.currentWeapon);
		rex.level = 1;
		Play.Do("button change_weapon\nwait 0.5");
		Assert.Equal(1, rex.weaponIndex);
		Assert.Equal(Weapons.HANDS, rex.currentWeapon);
		// Only the selected combo's renderer is enabled, and Rex switches to that combo's idle
		// behaviour.
		Assert.True(rex.weaponCombos[1].renderer.enabled && !rex.weaponCombos[0].renderer.enabled);
		Assert.Same(rex.weaponCombos[1].idleBehavior, rex.currentBehavior);
		Assert.Contains("weapons_icons[39,0]", Play.Do("screen"));
		Host.SetAxis("Horizontal", 1f);
		Host.Run(0.2f);
		// Running while holding the hands uses combo 1's run behaviour, not the sword's.
		Assert.Same(rex.weaponCombos[1].runBehavior, rex.currentBehavior);
		Host.SetAxis("Horizontal", 0f);
		Play.Do("wait 0.1\nbutton attack_1");
		Assert.Equal("Hands_Attack1", rex.currentBehavior.name);
		// Pressed during Hands_Attack1, so the change is refused and the index stays at 1.
		Play.Do("button change_weapon");
		Assert.Equal(1, rex.weaponIndex);
		// After the attack ends, the further presses cycle the weapons and come round again to
		// index 0, the sword.
		Play.Do("wait 0.6\nbutton change_weapon\nbutton change_weapon\nbutton change_weapon");
		Assert.Equal(0, rex.weaponIndex);
		Assert.Equal(Weapons.SWORD, rex.currentWeapon);
	}

	[Fact]
	public void QuickDoubleTapEvadesThatWayOnWeaponZeroThenIdles()
	{
		Rex rex = InGame();
		rex.level = 1;
		Play.Do("button change_weapon");
		// Two taps 0.3 s apart are too slow to count as a double tap, so Rex stays idle with the
		// hands.
		Play.Do("key RightArrow\nwait 0.3\nkey RightArrow\nwait 0.3");
		Assert.Equal(HeroStates.IDLE, rex.state);
		Assert.Equal(1, rex.weaponIndex);
		Vector3 start = rex.transform.position;
		Play.Do("key RightArrow\nkey RightArrow");
		// A quick double tap evades to the right and switches to weapon 0 at the same time.
		Assert.Equal(HeroStates.EVADE, rex.state);
		Assert.Equal(0, rex.weaponIndex);
		Assert.True(rex.boogiePack.enabled);
		Play.Do("wait 0.6");
		Assert.Equal(HeroStates.IDLE, rex.state);
		Assert.False(rex.boogiePack.enabled);
		// The evade covers 3.5 to 4.2 units along +x in 0.6 s, with no movement along z.
		Assert.InRange(rex.transform.position.x - start.x, 3.5f, 4.2f);
		Assert.InRange(rex.transform.position.z - start.z, -0.05f, 0.05f);
		// with BAZOOKA locked, HANDS cycles back to SWORD, and so does an evade from HANDS
		rex.weaponCombos[2].availableAtLevel = 2;
		Play.Do("button change_weapon\nwait 0.3\nbutton change_weapon");
		Assert.Equal(0, rex.weaponIndex);
		Play.Do("wait 0.3\nbutton change_weapon\nwait 0.3\nkey RightArrow\nkey RightArrow");
		Assert.Equal(HeroStates.EVADE, rex.state);
		Assert.Equal(0, rex.weaponIndex);
	}

	[Fact]
	public void BazookaFiresAtTheNearestEnemyInFrontAndTheBallVanishesOnHit()
	{
		Rex rex = InGame();
		rex.level = 1;
		Play.Do("button change_weapon\nbutton change_weapon");
		Assert.Equal(Weapons.BAZOOKA, rex.currentWeapon);
		// Near is at a distance of about 4.97 and off to the side. Ahead is 8 straight in front,
		// and behind is at 2 but to the rear. Only near should be hit.
		Enemy behind = Grunt(0, new Vector3(0f, 0f, -2f)), near = Grunt(1, new Vector3(2.5f, 0f, 4.3f)), ahead = Grunt(2, new Vector3(0f, 0f, 8f));
		Play.Do("button attack_1");
		// Steps until the fired ball exists, giving up after 30 frames.
		for (int i = 0; i < 30 && Object.FindObjectOfType(typeof(FireBall)) == null; i++) Host.Step();
		Assert.NotNull(Object.FindObjectOfType(typeof(FireBall)));
		Play.Do("wait 0.3");
		// The nearest grunt in front loses 0.35. The one ahead and the one behind keep full
		// energy, and the ball has been destroyed on the hit.
		Assert.Equal(0.65f, near.energy, 3);
		Assert.Equal(1f, ahead.energy);
		Assert.Equal(1f, behind.energy);
		Assert.Null(Object.FindObjectOfType(typeof(FireBall)));
	}
}
