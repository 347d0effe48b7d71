/*
 * Plays level 1 and checks kills, enemy waves, enemy behaviours, both bosses, life pickups, hits
 * on Rex and his death, and sound. Most tests begin with InGame, which loads the level, seeds
 * Random and waits into play. Tests that place their own enemies then call Calm to clear the field
 * and stop the manager, and add enemies with Spawn by index into EnemiesManager.it.enemies. Time
 * moves only through Host.Step or Play.Do scripts, and RunUntil and Behaviours count sixty steps
 * to a second. Results are read back from game singletons, drawn sprites and printed lines such as
 * sound and stat calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Seen = System.Collections.Generic.List<(string name, float at)>;
using static EnemyType;

// Jobs 8, 13-17 and 20: kills, waves, enemy AI, bosses, life pickups, hero hit and death, sound.
public class EnemyTests
{
	/// <summary>
	/// Tests append a stat id and value to this prefix, as in STAT + "203, 1)", and look for the
	/// whole line in what the host printed.
	/// </summary>
	const string STAT = "ExternalCall AchievementUnityComm.sendUnityStat(";

	// The game level, seeded, after p_wait seconds (11: IN_GAME).
	static void InGame(float p_wait = 11f)
	{
		Play.Level(1);
		// The seed is set before the wait, so random choices made during it come out the same on
		// every run.
		Random.seed = 1;
		Play.Do("wait " + p_wait);
	}

	/// <summary>
	/// Keeps only enemies whose names end in "(Clone)", the copies made by instantiation, so
	/// enemies placed in the scene are left out.
	/// </summary>
	static List<Enemy> Evos() => Scenes.Enemies().Where(e => e.name.EndsWith("(Clone)")).ToList();

	static int Of(EnemyType p_type) => Evos().Count(e => e.type == p_type);

	static bool RunUntil(Func<bool> p_done, float p_seconds)
	{
		// Stops as soon as p_done holds or after p_seconds * 60 steps, so 5 seconds allows at most
		// 300 steps. The final call also catches a condition first met on the last step.
		for (int i = 0; i < p_seconds * 60 && !p_done(); i++) Host.Step();
		return p_done();
	}

	// The behaviours p_enemy enters over p_seconds, with their start times.
	static Seen Behaviours(Enemy p_enemy, float p_seconds)
	{
		Seen seen = new Seen();
		for (int i = 0; i < p_seconds * 60; i++)
		{
			Host.Step();
			// A behaviour is recorded only when it differs from the last entry (^1), so several
			// frames spent in one behaviour give a single entry stamped with the time it was first
			// seen.
			if (seen.Count == 0 || seen[^1].name != p_enemy.currentBehavior.name) seen.Add((p_enemy.currentBehavior.name, Time.time));
		}
		return seen;
	}

	static void InOrder(Seen p_seen, params string[] p_names)
	{
		int at = 0;
		// p_names is matched as a subsequence, so other behaviours may come between the names. For
		// seen FollowPath, Idle, ChasePlayer, Surround and names FollowPath, ChasePlayer,
		// Surround, at reaches 3 and the test passes.
		foreach (var b in p_seen) if (at < p_names.Length && b.name == p_names[at]) at++;
		// On failure the message lists every behaviour seen, in order.
		Assert.True(at == p_names.Length, string.Join(" ", p_seen.Select(b => b.name)));
	}

	// No waves: the evos on the field die and the manager stops.
	static void Calm()
	{
		// The manager is switched off before the kills, so no new wave replaces the evos that die.
		// The step afterwards runs one frame before the test goes on.
		EnemiesManager.it.enabled = false;
		Evos().ForEach(e => e.Die());
		Host.Step();
	}

	static Enemy Spawn(int p_type, Vector3 p_at)
	{
		// Makes a copy of the manager's prefab at that index. The step runs that copy once before
		// its Enemy component is returned.
		var go = (GameObject)Object.Instantiate(EnemiesManager.it.enemies[p_type].prefab, p_at, Quaternion.identity);
		Host.Step();
		return go.GetComponent<Enemy>();
	}

	// Waits until Rex is free to attack, then puts p_enemy right in front of him.
	static void InFront(Enemy p_enemy)
	{
		// Gives up after 5 seconds whether or not Rex has become idle. The enemy is then placed
		// 1.3 units along Rex's forward direction.
		RunUntil(() => Hero.it.state == HeroStates.IDLE, 5f);
		p_enemy.position = Hero.it.position + Hero.it.transform.forward * 1.3f;
	}

	// Waits for a life pickup, sets Rex's energy (if given) and moves him onto it.
	static GameObject Touch(float p_energy = -1f)
	{
		// The test fails here if no pickup appears within 40 seconds.
		Assert.True(RunUntil(() => Game.it.lifePowerUpExists, 40f));
		if (p_energy >= 0f) Hero.it.energy = p_energy;
		var pickup = GameObject.Find("LifePowerUp(Clone)");
		// Scaling by (1, 0, 1) keeps the pickup's x and z and puts Rex at height zero.
		Hero.it.position = Vector3.Scale(pickup.transform.position, new Vector3(1f, 0f, 1f));
		Play.Do("wait 0.1");
		return pickup;
	}

	[Fact]
	public void Kill_RagdollScoreTimesComboSpecialBarAndLevelUp()
	{
		InGame();
		var grunt = Evos()[0];
		// With three kills already counted, this kill becomes the fourth.
		EnemiesManager.it.totalKilledEnemies = 3;
		grunt.energy = 0.5f;	// two slashes (0.3) kill it
		InFront(grunt);
		Play.Do("button attack_1\nwait 0.6\nbutton attack_1\nwait 0.8");
		// A destroyed Unity object compares equal to null through the overloaded == operator.
		Assert.True(grunt == null);
		Assert.Single(Object.FindObjectsOfType(typeof(Ragdoll)));
		Assert.Equal(20, ScoreManager.it.score);
		Assert.NotEqual("20", typeof(ScoreManager).GetField("_score", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ScoreManager.it));
		// The score is shown as six digits, padded with zeros.
		Assert.Equal("000020", Play.Digits(45));
		Assert.Equal(0.15f, Hero.it.specialBar, 3);
		Assert.Equal(1, Hero.it.level);
		Assert.NotEmpty(Play.Drawn("Level 01"));
		Assert.NotEmpty(Play.Drawn("level_up_text"));
		Assert.NotEmpty(Play.Drawn("new_combos[0,350]"));
		Assert.Contains(STAT + "203, 1)", Host.printed);
		Assert.Contains(STAT + "204, 4)", Host.printed);
		Play.Do("button change_weapon\nwait 0.5");	// the strip now shows the slot that flashes
		Assert.NotEmpty(Play.Drawn("scWeapons_weapon3"));
	}

	[Fact]
	public void Waves_FreePointsFillToTheLevelsCapsEverySpawnRateUntilTheQuota()
	{
		InGame();
		var m = EnemiesManager.it;
		Assert.Equal(3, Of(TYPE_1));	// level 0: three grunts, no more
		// This point is idle at the start, and the next refill is expected to come from it, as the
		// distance check below shows.
		Assert.False(m.spawnPoints[3].spawning);
		Assert.True(m.evosPortals.All(p => p.emit));
		Evos()[0].Die();
		Play.Do("wait 0.1");
		Assert.Equal(3, Evos().Count);
		Assert.Contains(Evos(), e => XMath.XZDistance(e.position, m.spawnPoints[3].transform.position) < 1f);
		m.levels[0].enemiesToKill = 1;	// the next kill ends level 0: level 1 adds a thrower
		Evos()[0].Die();
		Play.Do("wait 1");
		Assert.Equal(2, Evos().Count);	// every point waits out its spawnRate
		Play.Do("wait 1.5");
		Assert.Equal(3, Of(TYPE_1));
		Assert.Equal(1, Of(TYPE_2));
		// Five kills are already counted in this round, so the death below meets the quota and no
		// evo takes its place.
		m.enemiesKilledInRound = 5;
		Evos()[0].Die();
		Play.Do("wait 4");
		Assert.Equal(3, Evos().Count);	// the round's quota is met
		Assert.False(m.isBossActive);	// but the field is not clear
		m.currentLevel = m.levels.Length - 1;
		m.levels[m.currentLevel].enemiesToKill = 1;	// the last level's quota is met: it stays
		Evos()[0].Die();
		Play.Do("wait 1");
		Assert.Equal(m.levels.Length - 1, m.currentLevel);
		Assert.Empty(Play.Printed("Error"));
	}

	[Fact]
	public void EnemyAI_FollowPathToRexsAreaChaseSurroundAttack()
	{
		InGame(10.2f);
		// The grunt that stands furthest toward -x is the one followed.
		var grunt = Evos().OrderBy(e => e.position.x).First();
		var seen = Behaviours(grunt, 10f);
		InOrder(seen, "FollowPath", "ChasePlayer", "Surround");
		Assert.Contains(seen, b => b.name == "Punch" || b.name == "Kick");
		Assert.Equal("NavMiddle", grunt.currentArea.name);
		// Rex has lost energy, so at least one of the attacks landed.
		Assert.True(Hero.it.energy < 1f);
		// already in Rex's area: an empty path sends it back to Engage
		grunt.path = new List<NavArea>();
		grunt.ChangeBehavior("FollowPath");
		Play.Do("wait 0.1");
		Assert.NotEqual("FollowPath", grunt.currentBehavior.name);
		Assert.Empty(Play.Printed("Error"));
	}

	[Fact]
	public void Throwers_BombsHitRexSeedsHatchAGruntWithinTheCap()
	{
		InGame();
		Calm();
		Spawn(1, new Vector3(-6f, 0f, 1f));
		Spawn(3, new Vector3(0f, 0f, 7f));
		Assert.True(RunUntil(() => Hero.it.state == HeroStates.BIG_HIT, 8f));
		// A bomb hit takes 0.12 from full energy, leaving 0.88.
		Assert.Equal(0.88f, Hero.it.energy, 3);
		Assert.Contains("Sound: evo_blast_impact (Thrower(Clone))", Host.printed);
		Assert.True(RunUntil(() => EnemiesManager.it.currentEnemies[TYPE_1] == 1, 8f));
		Assert.Equal(0, Of(TYPE_1));	// counted before it hatches
		// Waiting 3.1 seconds lets the seed hatch into a grunt on the field.
		Play.Do("wait 3.1");
		Assert.Equal(1, Of(TYPE_1));
		Assert.NotNull(GameObject.Find("SeedBorn(Clone)"));
		EnemiesManager.it.currentEnemies[TYPE_1] = 3;	// at the cap, seeds only land
		Play.Do("wait 10");
		Assert.Equal(1, Of(TYPE_1));
	}

	[Fact]
	public void Runner_ClimbRunAroundRest_DeathTriggerSparesClimbersAndVanKleiss()
	{
		InGame();
		Calm();
		var runner = Spawn(2, new Vector3(6f, 0f, 1f));
		var seen = Behaviours(runner, 14f);
		InOrder(seen, "Climb", "Engage", "ChasePlayer", "Surround", "RunAround", "Rest", "Engage");
		int run = seen.FindIndex(b => b.name == "RunAround");
		// The behaviour just before RunAround lasts 2.5 seconds and the one two entries after it
		// lasts 1.5 seconds, each checked to one decimal place.
		Assert.Equal(2.5f, seen[run].at - seen[run - 1].at, 1);
		Assert.Equal(1.5f, seen[run + 2].at - seen[run + 1].at, 1);

		// The kill count is taken before the move, so exactly one added death can be checked.
		int killed = EnemiesManager.it.totalKilledEnemies;
		Enemy climber = Spawn(2, new Vector3(-3f, 0f, 9f)), grunt = Spawn(0, new Vector3(3f, 0f, 9f));
		Enemy van = (Enemy)Object.FindObjectOfType(typeof(VanKleiss));
		// All three are moved to z = 13, where the death trigger is expected. Only the grunt dies
		// and is counted.
		foreach (Enemy e in new[] { climber, grunt, van }) e.position = new Vector3(e.position.x, 0f, 13f);
		Play.Do("wait 0.2");
		Assert.True(grunt == null);
		Assert.Equal(killed + 1, EnemiesManager.it.totalKilledEnemies);
		Assert.False(climber == null);
		Assert.False(van == null);
	}

	[Fact]
	public void Bodies_RexRunningStraightAtTheWaitingWolfsCentreSlidesPastIt()
	{
		InGame();
		Calm();
		var wolf = (Wolf)Object.FindObjectOfType(typeof(Wolf));
		Vector3 at = wolf.position;
		// Rex starts 4 units to the +x side of the wolf and then runs toward -x for 1.5 seconds.
		Hero.it.position = at + new Vector3(4f, 0f, 0f);
		Play.Do("axis Horizontal -1 1.5");
		// Rex must end more than 2 units beyond the wolf, with his position in the failure
		// message, and the wolf must not have moved.
		Assert.True(Hero.it.position.x < at.x - 2f, Hero.it.position.ToString());
		Assert.Equal(at, wolf.position);
	}

	[Fact]
	public void Wolf_AtQuotaOnAClearField_CappedDamage_RunsAway_WavesResume()
	{
		InGame();
		var m = EnemiesManager.it;
		AudioSource main = SoundManager.it.mainTrack.source, loop = SoundManager.it.wolfLoopTrack.source;
		// Meeting the round's quota on a cleared field brings the wolf in its place of a new wave.
		m.enemiesKilledInRound = m.enemiesToKillPerRound;
		Evos().ForEach(e => e.Die());
		Play.Do("wait 0.2");
		var wolf = (Wolf)Object.FindObjectOfType(typeof(Wolf));
		Assert.True(m.isBossActive);
		Assert.DoesNotContain(m.evosPortals, p => p.emit);
		Assert.True(wolf.portal.All(p => p.emit));
		Assert.NotEmpty(Play.Drawn("textBiowolfHas"));
		Assert.False(wolf.wolfRenderer.enabled);
		// Six seconds later the wolf is entering, visible, with its intro music playing and the
		// main track silent.
		Play.Do("wait 6");
		Assert.Equal("EnterArena", wolf.currentBehavior.name);
		Assert.True(wolf.wolfRenderer.enabled && wolf.lifeBar.active);
		Assert.Single(Play.Printed("Sound: music_WolfIntro"));
		Assert.Equal(0f, main.volume);

		RunUntil(() => wolf.currentBehavior.name != "EnterArena", 5f);
		InFront(wolf);
		Hero.it.specialBar = 1f;
		Play.Do("button fire_attack\nwait 0.8");
		Assert.Equal(0.6f, wolf.energy, 3);	// the special's 4 / 8 is capped at 0.4
		Assert.True(RunUntil(() => loop.isPlaying, 5f));	// the loop follows the intro
		// At 0.03 energy one slash is enough to send the wolf into RunAway and drop a single life
		// pickup.
		wolf.energy = 0.03f;
		InFront(wolf);
		Play.Do("button attack_1");
		Assert.True(RunUntil(() => wolf.currentBehavior.name == "RunAway", 1f));
		Assert.Single(Object.FindObjectsOfType(typeof(LifePowerUp)));
		Assert.True(RunUntil(() => !m.isBossActive, 15f));
		// The wolf's defeat sends no stat 100. Only VanKleiss's defeat sends it, as the next test
		// checks.
		Assert.Empty(Play.Printed(STAT + "100,"));
		Assert.True(m.vanKleissTime);	// VanKleiss comes next
		Play.Do("wait 3.2");
		// After 3.2 seconds the main track is back at 0.5, the wolf loop is silent and the evo
		// portals are emitting again.
		Assert.Equal(0.5f, main.volume);
		Assert.Equal(0f, loop.volume);
		Assert.True(m.evosPortals.All(p => p.emit));
		Assert.NotEmpty(Evos());
	}

	[Fact]
	public void VanKleiss_OutOfReachUntilCalled_NextTreesRiseCameraPulled_OnlyHisDefeatSendsTheStat()
	{
		InGame();
		var van = (VanKleiss)Object.FindObjectOfType(typeof(VanKleiss));
		// where he would stand in the arena, in front of Rex: neither a blow nor a fireball reaches him before his call
		Hero.it.position = new Vector3(4f, 0f, 7.2f);
		Hero.it.transform.rotation = Quaternion.identity;
		((Rex)Hero.it).level = 1;
		// Makes a sword attack, changes weapon twice, then attacks again.
		Play.Do("button attack_1\nwait 1\nbutton change_weapon\nbutton change_weapon\nbutton attack_1\nwait 1");
		Assert.Equal(1f, van.energy);
		var m = EnemiesManager.it;
		// With vanKleissTime set, meeting the quota on a cleared field calls VanKleiss.
		m.vanKleissTime = true;
		m.enemiesKilledInRound = m.enemiesToKillPerRound;
		Evos().ForEach(e => e.Die());
		Play.Do("wait 0.5");
		var cam = Game.it.gameCamera;
		var anim = van.trees.animation;
		// "Take 001" playing at speed 1 raises the trees. Later, the same clip at speed -1 lowers
		// them.
		Assert.True(anim.IsPlaying("Take 001") && anim["Take 001"].speed == 1f);
		Assert.Equal(70f, cam.camera.fieldOfView);
		Assert.True(van.atractor.active);
		Assert.True(cam.smooth < 2f && cam.transform.position.x > 0.05f);	// the atractor pulls the camera
		Assert.NotEmpty(Play.Drawn("textAttackVanKleiss"));
		Play.Do("wait 1.7");
		Assert.Equal("EnterArena", van.currentBehavior.name);
		// During his entrance his own camera takes over, and the game camera is switched back on 2
		// seconds later.
		Assert.True(van.enterCamera.enabled);
		Assert.False(cam.enabled);
		Play.Do("wait 2");
		Assert.False(van.enterCamera.enabled);
		Assert.True(cam.enabled);
		Play.Do("wait 2");
		// Counts enemies whose names start with "Tree" and whose behaviour name occurs in b.
		// Because this is a substring test, "ShortAttack LongAttack" matches either behaviour.
		Func<string, int> trees = b => Scenes.Enemies().Count(e => e.name.StartsWith("Tree") && b.Contains(e.currentBehavior.name));
		Assert.True(RunUntil(() => trees("ShortAttack LongAttack") == 4, 3f));	// risen, they attack
		Assert.Single(Play.Printed("Sound: music_VanIntro"));

		van.energy = 0.02f;
		InFront(van);
		Play.Do("button attack_1");
		Assert.True(RunUntil(() => van.currentBehavior.name == "RunAway", 1f));
		Assert.True(anim.IsPlaying("Take 001") && anim["Take 001"].speed == -1f);	// the trees lower
		Assert.True(RunUntil(() => !m.isBossActive, 20f));
		// His defeat sends stat 100 with value 1 exactly once. The trees go away, the field of
		// view returns from 70 to 60 and the atractor switches off.
		Assert.Single(Play.Printed(STAT + "100, 1)"));
		Assert.Equal(4, trees("GoAway"));
		Assert.Equal(60f, cam.camera.fieldOfView);
		Assert.False(van.atractor.active);
	}

	[Fact]
	public void LifePickups_OneAtATimeRolledEvery4sWhenLow_Expire_HealCappedAt1()
	{
		InGame();
		Calm();
		Hero.it.energy = 0.4f;
		Play.Do("wait 12");
		// No pickup appears at 0.4 energy, even after 12 seconds.
		Assert.False(Game.it.lifePowerUpExists);	// not at 0.4
		Random.seed = 2;
		Hero.it.energy = 0.3f;
		float low = Time.time;
		List<float> born = new List<float>(), gone = new List<float>();
		int most = 0, alive = 0;
		// Runs until two pickups have expired or 90 seconds have passed. Each change in the pickup
		// count is recorded as an appearance or a disappearance time.
		while (gone.Count < 2 && Time.time < low + 90f)
		{
			Host.Step();
			int n = Object.FindObjectsOfType(typeof(LifePowerUp)).Length;
			most = Math.Max(most, n);
			if (n > alive) born.Add(Time.time);
			// Each disappearance must leave a fade effect behind.
			if (n < alive) { gone.Add(Time.time); Assert.NotNull(GameObject.Find("LifePowerUpFade(Clone)")); }
			alive = n;
		}
		Assert.Equal(1, most);
		// Each of the first two pickups lasts 9 seconds, checked to one decimal place.
		for (int i = 0; i < 2; i++) Assert.Equal(9f, gone[i] - born[i], 1);
		for (int i = 0; i < born.Count; i++)
		{
			// Each wait is counted from the energy drop, or from the previous expiry, and must be
			// a whole number of 4-second rolls. The tolerance grows by 0.02 per roll: a wait of
			// 12.04 gives 3 rolls, a difference of 0.04 and a tolerance of 0.11.
			float wait = born[i] - (i == 0 ? low : gone[i - 1]), rolls = Mathf.Round(wait / 4f);
			Assert.True(Math.Abs(wait - 4f * rolls) < 0.05f + 0.02f * rolls);
		}

		var pickup = Touch();
		// From 0.3 energy the pickup heals Rex to 0.6 and is destroyed.
		Assert.Equal(0.6f, Hero.it.energy, 3);
		Assert.True(pickup == null);
		Assert.False(Game.it.lifePowerUpExists);
		Assert.Contains(Hero.it.transform.GetComponentsInChildren<Transform>(), t => t.name == "PickUpEffect(Clone)");
		Assert.Contains(STAT + "202, 1)", Host.printed);
		// Energy is lowered again so that a second pickup is rolled.
		Hero.it.energy = 0.3f;
		Touch(0.8f);
		// From 0.8, the same heal would reach 1.1, but energy stops at 1.
		Assert.Equal(1f, Hero.it.energy);
		Assert.Contains(STAT + "202, 2)", Host.printed);
	}

	[Fact]
	public void HeroHit_EnergyLifeBarRedBlink_DeathGameOver()
	{
		InGame();
		ScoreManager.it.score = 120;
		Hero.it.energy = 0.35f;
		// The test fails unless an enemy hits Rex within 15 seconds.
		Assert.True(RunUntil(() => Hero.it.energy < 0.35f, 15f));
		Assert.True(Hero.it.state == HeroStates.HIT || Hero.it.state == HeroStates.BIG_HIT);
		float left = Hero.it.energy;
		// A single hit takes either 0.08 or 0.1, depending on the attack.
		Assert.Contains(Math.Round(0.35f - left, 2), new[] { 0.08, 0.1 });
		var red = new List<float>();
		// Samples the alpha of the bar's red end over 40 steps. It must be seen both above 0.9 and
		// below 0.4, so the end blinks.
		for (int i = 0; i < 40; i++) { Host.Step(); red.AddRange(Play.Drawn("level_barra_life_end").Select(d => d.alpha)); }
		Assert.Contains(red, a => a > 0.9f);
		Assert.Contains(red, a => a < 0.4f);
		// The bar is 166 units wide at full energy, so its width is energy times 166, checked to
		// whole units.
		Assert.Equal(left * 166f, Play.Drawn("level_barra_life").Single().rect.width, 0);

		// Dying on another weapon: HeroDead cycles back to the sword and the hero stays dead.
		Hero.it.level = 1;
		// At level 1 a weapon change moves Rex from the sword to his hands.
		Play.Do("button change_weapon");
		Assert.Equal(Weapons.HANDS, ((Rex)Hero.it).currentWeapon);
		Hero.it.energy = 0.01f;
		Assert.True(RunUntil(() => Game.it.state == GameStates.GAME_OVER, 20f));
		Assert.Equal(HeroStates.DEAD, Hero.it.state);
		Assert.Equal(Weapons.SWORD, ((Rex)Hero.it).currentWeapon);
		Assert.Contains(STAT + "200, 120)", Host.printed);
		Play.Do("wait 2");
		Assert.Equal("000120", Play.Digits(315));
		Assert.Single(Play.Printed("Sound: music_GameOverTrack"));
		Assert.Equal(0f, SoundManager.it.mainTrack.source.volume);
		Assert.NotEmpty(Evos());
		// After game over, every evo left on the field wanders.
		Assert.All(Evos(), e => Assert.Equal("Wander", e.currentBehavior.name));
	}

	[Fact]
	public void HeroHit_Invulnerable2sAfterAHitAndWhileEvading()
	{
		InGame();
		Calm();
		var grunt = Spawn(0, new Vector3(-15f, 0f, 8f));
		grunt.ChangeBehavior("Punch");	// its punch is the current attack its hit box deals
		var box = grunt.currentAttack.hitBoxes[0];
		// The first hit takes 0.08, leaving 0.92.
		Hero.it.Hit(box);
		Assert.Equal(0.92f, Hero.it.energy, 3);
		Play.Do("wait 1.9");
		// 1.9 seconds after the first hit, Rex is still invulnerable.
		Hero.it.Hit(box);
		Assert.Equal(0.92f, Hero.it.energy, 3);
		Play.Do("wait 0.2");
		// After 2.1 seconds in all, the same hit box deals its attack's damage.
		Hero.it.Hit(box);
		Assert.Equal(0.92f - grunt.currentAttack.damage, Hero.it.energy, 3);
		float left = Hero.it.energy;
		// Two LeftArrow presses put Rex into EVADE, and a hit during the evade takes nothing.
		Play.Do("wait 2.1\nkey LeftArrow\nkey LeftArrow");
		Assert.Equal(HeroStates.EVADE, Hero.it.state);
		Hero.it.Hit(box);
		Assert.Equal(left, Hero.it.energy);
	}

	[Fact]
	public void Sound_MainTrackFadesInVoiceLinesEnemySounds()
	{
		// At 4.25 seconds the main track is partway through its fade-in, between 0.1 and 0.4, and
		// it reaches 0.5 one second later.
		InGame(4.25f);
		AudioSource main = SoundManager.it.mainTrack.source;
		Assert.True(main.isPlaying);
		Assert.InRange(main.volume, 0.1f, 0.4f);
		Play.Do("wait 1");
		Assert.Equal(0.5f, main.volume);
		Play.Do("wait 20");
		// Over 20 seconds Rex's evo line and VanKleiss's phrase each play exactly once.
		Assert.Single(Play.Printed("Sound: rex_evos_"));
		Assert.Single(Play.Printed("Sound: vankleiss_phrase_"));
		Assert.NotEmpty(Play.Printed("Sound: evo_voice_"));
		Assert.NotEmpty(Play.Printed("Sound: evo_swing ("));
	}
}
