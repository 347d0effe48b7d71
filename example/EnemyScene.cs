// Level 1 "game", the enemies' part: the NavAreas, EnemiesManager with four enemy types, spawn points and portals,
// the bosses (the Wolf; VanKleiss with his trees), DeathTrigger, ArenaLimit, and the LifePowerUp prefab for Game.
using System.Collections.Generic;
using UnityEngine;

public static class EnemyScene
{
	/// <summary>The NavAreas' layer (ActionPlayer.navAreasLayer casts down onto it; Rex's mask is set by HeroScene).</summary>
	const int NAV_LAYER = HeroScene.NAV_LAYER;
	const float NAV_Z0 = -7.5f, NAV_Z1 = 10.5f;

	// clip lengths in seconds; these loop, the others hold their last frame (the tasks wait for normalizedTime 1)
	static readonly Dictionary<string, float> s_lengths = new Dictionary<string, float> {
		{ "idle", 1.6f }, { "run", 0.8f }, { "walk", 1.2f }, { "rest", 1.5f }, { "tree_idle", 2f }, { "punch", 1f },
		{ "kick", 1.1f }, { "slash", 0.9f }, { "throw", 1.3f }, { "hit", 0.6f }, { "heavy_hit", 1.2f }, { "climb", 1.8f },
		{ "bite", 0.9f }, { "claw", 1f }, { "spin", 1.4f }, { "enter", 2.5f }, { "leave", 2f }, { "rise", 3f },
		{ "lower", 3f }, { "short_attack", 1.2f }, { "long_attack", 1.6f }
	};
	static readonly string[] s_loops = { "idle", "run", "walk", "rest", "tree_idle" };

	static Enemy s_enemy;
	static Animation s_model;
	static GameObject s_behaviors, s_hitEffect;

	public static GameObject Build(GameObject p_rex)
	{
		// navigation: three joined quads across the arena, A* goes through their shared edges
		GameObject nav = new GameObject("NavAreas");
		NavArea left = Area(nav, "NavLeft", -24f, -8f), middle = Area(nav, "NavMiddle", -8f, 8f), right = Area(nav, "NavRight", 8f, 24f);
		left.connections.Add(middle);
		middle.connections.AddRange(new[] { left, right });
		right.connections.Add(middle);

		// effects and projectiles
		s_hitEffect = Effect("EnemyHitSpark", 0.15f, 1f);
		GameObject poof = Effect("EvoPoof", 0.4f, 2f);
		GameObject ragdoll = new GameObject("EvoRagdoll");
		Rigidbody body = ragdoll.AddComponent<Rigidbody>();
		body.mass = 30f;
		body.drag = 1.5f;
		CapsuleCollider bodyShape = ragdoll.AddComponent<CapsuleCollider>();
		bodyShape.center = new Vector3(0f, 0.5f, 0f);
		bodyShape.radius = 0.4f;
		bodyShape.height = 1f;
		Ragdoll rag = ragdoll.AddComponent<Ragdoll>();
		rag.timeToDie = 2.5f;
		rag.effect = poof;
		Scenes.Child(ragdoll, "Model").AddComponent<Renderer>();
		Host.Asset(ragdoll);
		GameObject bomb = Host.Asset(Projectile<Bomb>("Bomb", Effect("BombBlast", 0.3f, 1.5f)).gameObject);
		Camera view = Camera.main;

		// the four enemy types: grunt (melee combo), thrower (bombs), runner (climbs in, hits and runs), seeder (seeds)
		Enemy grunt = Body<Enemy>("Grunt", EnemyType.TYPE_1, 4f, 1f, ragdoll, true);
		EnemyAttack punch = Melee("Punch", "punch", 0.08f, 1.8f, 24, 34, 3f, false);
		punch.nextAttack = Melee("Kick", "kick", 0.1f, 1.8f, 28, 40, 3f, true);
		Hunter(0.8f, punch, (EnemyAttack)punch.nextAttack);
		Reactions(true);
		Host.Asset(Go(grunt));

		Enemy thrower = Body<Enemy>("Thrower", EnemyType.TYPE_2, 3.5f, 0.8f, ragdoll, true);
		Hunter(0.8f, Ranged("Throw", "throw", bomb, 8f, 40, 1.2f, Vector3.zero, 0.12f));
		Reactions(true);
		Host.Asset(Go(thrower));

		Enemy runner = Body<Enemy>("Runner", EnemyType.TYPE_3, 6f, 0.8f, ragdoll, true);
		runner.firstBehavior = "Climb";
		Hunter(1f, Melee("Slash", "slash", 0.06f, 1.6f, 20, 30, 3f, false));
		Reactions(true);
		Motion(Task<Climb>("Climb", "climb", 1f), Curve(0f, 0f, 1f, 1.8f, 1.6f, 0f), Curve(0f, 0f, 0.6f, 0f, 1.6f, 3.5f));
		RunAround around = Task<RunAround>("RunAround", "run", 1.2f);
		Task<Rest>("Rest", "rest", 1f);
		GameObject escapes = Scenes.Child(Go(runner), "MovesRef");
		around.escapePoints = new[] { Point(escapes, "Escape1", new Vector3(-4f, 0f, 4f)), Point(escapes, "Escape2", new Vector3(4f, 0f, 4f)), Point(escapes, "Escape3", new Vector3(0f, 0f, 7f)) };
		When<TimedBehavior>(Find("Surround"), around).timer = 2.5f;
		Host.Asset(Go(runner));

		GameObject seed = Projectile<EnemySeed>("EnemySeed", Effect("SeedDust", 0.2f, 1f)).gameObject;
		EnemySeed seeds = seed.GetComponent<EnemySeed>();
		seeds.newEnemy = Go(grunt);
		seeds.bornEffect = Effect("SeedBorn", 0.3f, 2f);
		seeds.type = EnemyType.TYPE_1;
		Host.Asset(seed);
		Enemy seeder = Body<Enemy>("Seeder", EnemyType.TYPE_4, 3f, 1.2f, ragdoll, true);
		Hunter(0.8f, Ranged("Sow", "throw", seed, 9f, 40, 1.5f, new Vector3(0f, 0f, 4f), 0.1f));
		Reactions(true);
		Host.Asset(Go(seeder));

		// waves: spawn points outside the side walls with their portals, levels of kill quotas and per-type caps
		EnemiesManager manager = new GameObject("EnemiesManager").AddComponent<EnemiesManager>();
		manager.enemies = new[] { ToSpawn(grunt), ToSpawn(thrower), ToSpawn(runner), ToSpawn(seeder) };
		Vector3[] spots = { new Vector3(-21.5f, 0f, -2f), new Vector3(-21.5f, 0f, 6f), new Vector3(21.5f, 0f, -2f), new Vector3(21.5f, 0f, 6f) };
		manager.spawnPoints = new EnemySpawnPoint[spots.Length];
		manager.evosPortals = new ParticleEmitter[spots.Length];
		for (int i = 0; i < spots.Length; i++)
		{
			GameObject point = new GameObject("SpawnPoint" + (i + 1));
			point.transform.position = spots[i];
			point.transform.rotation = Quaternion.LookRotation(new Vector3(-spots[i].x, 0f, 1f - spots[i].z));
			manager.spawnPoints[i] = point.AddComponent<EnemySpawnPoint>();
			manager.spawnPoints[i].spawnRate = 3f;
			manager.evosPortals[i] = Portal(point, Vector3.up);
		}
		manager.levels = new[] { Level(6, 3), Level(10, 3, 1), Level(12, 2, 1, 2), Level(15, 2, 2, 1, 1), Level(99999, 3, 2, 2, 1) };
		manager.enemiesToKillPerRound = 6;

		// the Wolf: waits hidden by its portal at the front edge, leaps in, fights, runs back to it and hops out against the
		// edge (not into the drop)
		Wolf wolf = Body<Wolf>("Wolf", EnemyType.TYPE_4, 5f, 1f, ragdoll, false);
		Motion(Boss(p_rex, "wolf", new Vector3(-6f, 0f, -6f), 180f), Curve(0f, 0f, 0.8f, 0f, 1.3f, 2f, 1.8f, 0f), Curve(0f, 0f, 0.8f, 0f, 1.8f, 5f));
		EnemyAttack bite = Melee("Bite", "bite", 0.12f, 2.2f, 20, 30, 1.2f, false);
		bite.shakes = new[] { new CameraShake { frame = 22, times = 4, amount = 0.2f, position = 0.1f } };
		bite.nextAttack = Melee("Claw", "claw", 0.1f, 2.4f, 24, 36, 1.5f, true);
		Hunter(0.8f, bite, (EnemyAttack)bite.nextAttack);
		Reactions(false);
		Motion(Task<LeaveArena>("LeaveArena", "leave", 1f), null, Curve(0f, 0f, 0.5f, 0f, 1.2f, 1.5f));
		wolf.wolfRenderer = wolf.model.renderer;
		wolf.lifeBar = LifeBar(wolf, view);
		wolf.trails = new[] { Scenes.Child(wolf.model, "ClawL").AddComponent<Trail>(), Scenes.Child(wolf.model, "ClawR").AddComponent<Trail>() };
		Place(Go(wolf), new Vector3(-6f, 0f, -6f), 0f);
		wolf.enterCamera = EnterCamera(Go(wolf));
		GameObject wolfPortal = new GameObject("WolfPortal");
		Place(wolfPortal, new Vector3(-6f, 0f, -6.8f), 0f);
		wolf.portal = new[] { Portal(wolfPortal, new Vector3(-1f, 1.5f, 0f)), Portal(wolfPortal, new Vector3(1f, 1.5f, 0f)) };
		wolf.portalLight = Scenes.Child(wolfPortal, "PortalLight");
		wolf.portalLight.active = false;

		// VanKleiss: rides the main tree, which waits high above the arena, out of reach of Rex's blows and fireballs, until
		// the trees' clip brings it down (its first fifth of a second; played backwards when he is beaten, it lifts away at the
		// clip's end, and he drops back if he has not left); enters when the trees rise, pulls the camera with his atractor,
		// leaves over the back wall (he passes the walls like the evos)
		GameObject trees = new GameObject("Trees");
		Animation treesAnim = trees.AddComponent<Animation>();
		treesAnim.playAutomatically = false;
		AnimationClip treesClip = AnimationClip.Create("Take 001", 4f);
		treesClip.SetCurve("MainTree", typeof(Transform), "localPosition.y", Curve(0f, 30f, 0.2f, 0f));
		treesAnim.AddClip(treesClip, "Take 001");
		GameObject mainTree = Scenes.Child(trees, "MainTree");
		mainTree.transform.position = new Vector3(4f, 30f, 9f);
		GameObject treeWall = Scenes.Child(trees, "TreeWall");
		treeWall.transform.position = new Vector3(0f, -3f, 10f);
		treeWall.AddComponent<BoxCollider>().size = new Vector3(38f, 3f, 0.5f);
		VanKleiss van = Body<VanKleiss>("VanKleiss", EnemyType.TYPE_4, 4.5f, 1f, ragdoll, true);
		Motion(Boss(p_rex, "vankleiss", new Vector3(4f, 0f, 8.5f), 180f), Curve(0f, 0f, 0.8f, 1f, 1.6f, -3f), Curve(0f, 0f, 0.8f, 1f, 1.6f, 5f));
		EnemyAttack vanSlash = Melee("Slash", "slash", 0.15f, 2.4f, 20, 30, 1.2f, false);
		vanSlash.nextAttack = Melee("Spin", "spin", 0.2f, 2.4f, 30, 60, 2.5f, true);
		Hunter(0.8f, vanSlash, Ranged("SeedThrow", "throw", seed, 9f, 40, 1.5f, new Vector3(0f, 0f, 5f), 0.1f));
		Motion(Task<VanKleissLeave>("LeaveArena", "leave", 1f), Curve(0f, 0f, 1.2f, 3f), Curve(0f, 0f, 1.2f, -3.5f));
		van.mainTree = mainTree.transform;
		van.trees = trees;
		van.treeWall = treeWall.GetComponent<Collider>();
		van.phrases = new[] { Scenes.Clip("vankleiss_phrase_1", 2.5f), Scenes.Clip("vankleiss_phrase_2", 3f) };
		van.mainCombatAudios = new[] { Scenes.Clip("vankleiss_combat_1", 1f), Scenes.Clip("vankleiss_combat_2", 1.2f) };
		van.lifeBar = LifeBar(van, view);
		van.atractor = Scenes.Child(Go(van), "Atractor");
		SphereCollider field = van.atractor.AddComponent<SphereCollider>();
		field.isTrigger = true;
		field.radius = 30f;
		ForceField force = van.atractor.AddComponent<ForceField>();
		force.smooth = 1.5f;
		force.force = 1.5f;
		force.rotationInfluence = new Vector3(1f, 0f, 0f);
		van.atractor.active = false;
		Place(Go(van), new Vector3(4f, 30f, 8.5f), 180f);
		van.enterCamera = EnterCamera(Go(van));
		Vector3[] treeSpots = { new Vector3(-15f, 0f, 9f), new Vector3(15f, 0f, 9f), new Vector3(-16f, 0f, -6f), new Vector3(16f, 0f, -6f) };
		for (int i = 0; i < treeSpots.Length; i++) Tree("Tree" + (i + 1), treeSpots[i], bomb, ragdoll, 3f + 1.3f * i);
		GameObject badTree = new GameObject("BadTree");
		Place(badTree, new Vector3(-18f, 0f, 10f), 0f);
		BadTree bad = badTree.AddComponent<BadTree>();
		bad.treeRenderer = Scenes.Child(badTree, "Model").AddComponent<Renderer>();

		// the arena's edges: the open front edge stops everyone (the hero's body raises a fall effect); the drop behind the
		// back wall (which enemies ignore) kills evos, not VanKleiss nor a climber
		GameObject limit = new GameObject("ArenaLimit");
		Place(limit, new Vector3(0f, 1f, -8f), 0f);
		limit.AddComponent<BoxCollider>().size = new Vector3(40f, 2f, 1f);
		limit.AddComponent<ArenaLimit>().fallEffect = Effect("FallDust", 0.2f, 1f);
		GameObject death = new GameObject("DeathTrigger");
		Place(death, new Vector3(0f, 0.25f, 14f), 0f);
		BoxCollider drop = death.AddComponent<BoxCollider>();
		drop.isTrigger = true;
		drop.size = new Vector3(60f, 0.5f, 5f);
		death.AddComponent<DeathTrigger>();

		// the life pickup Game drops (and beaten bosses leave), low so that only Rex's controller meets it
		GameObject pickup = new GameObject("LifePowerUp");
		pickup.tag = "Energy";
		pickup.AddComponent<LifePowerUp>().effect = Effect("LifePowerUpFade", 0.3f, 1.5f);
		SphereCollider touch = pickup.AddComponent<SphereCollider>();
		touch.isTrigger = true;
		touch.center = new Vector3(0f, -0.1f, 0f);
		touch.radius = 0.45f;
		pickup.AddComponent<Renderer>();
		pickup.AddComponent<ParticleEmitter>().minEnergy = 0.5f;
		return Host.Asset(pickup);
	}

	#region enemies
	/// <summary>An enemy root: Enemy (tag Enemy), CharacterController, a hurt capsule above the feet for the hero's hit boxes
	/// (not for trees, speed 0; above the feet so DeathTrigger meets only the controller), voice, its Model with the
	/// Animation, and "Behaviors" for the tasks.</summary>
	static T Body<T>(string p_name, EnemyType p_type, float p_speed, float p_energy, GameObject p_ragdoll, bool p_ignoreWalls) where T : Enemy
	{
		GameObject go = new GameObject(p_name);
		go.tag = "Enemy";
		T e = go.AddComponent<T>();
		e.type = p_type;
		e.maxSpeed = p_speed;
		e.energy = p_energy;
		e.ragdoll = p_ragdoll;
		e.ignoreWalls = p_ignoreWalls;
		e.navAreasLayer = 1 << NAV_LAYER;
		e.radius = 0.5f;
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.center = new Vector3(0f, 1f, 0f);
		if (p_speed > 0f)
		{
			CapsuleCollider hurt = go.AddComponent<CapsuleCollider>();
			hurt.isTrigger = true;
			hurt.center = new Vector3(0f, 1.4f, 0f);
			hurt.radius = 0.55f;
			hurt.height = 1.2f;
		}
		go.AddComponent<AudioSource>().playOnAwake = false;
		e.model = Scenes.Child(go, "Model");
		s_model = e.model.AddComponent<Animation>();
		e.model.AddComponent<Renderer>();
		s_behaviors = Scenes.Child(go, "Behaviors");
		s_enemy = e;
		return e;
	}

	/// <summary>The hunt: Engage picks an attack, FollowPath crosses areas, ChasePlayer closes in (to Surround when in
	/// range), Surround waits out attackDelay; Wander at game over.</summary>
	static Engage Hunter(float p_speed, params EnemyAttack[] p_attacks)
	{
		Engage engage = Task<Engage>("Engage", "idle", 1f);
		engage.possibleAttacks = p_attacks;
		Task<FollowPath>("FollowPath", "run", p_speed).nodeArrivalRadius = 0.5f;
		ChasePlayer chase = Task<ChasePlayer>("ChasePlayer", "run", p_speed);
		When<HeroInsideAttackArea>(chase, Task<Surround>("Surround", "walk", 1f));
		Task<Wander>("Wander", "walk", 1f).wanderSpeed = 2f;
		return engage;
	}

	/// <summary>Hit reactions (with a sound on their own AudioSource); the evos also mutter now and then.</summary>
	static void Reactions(bool p_evo)
	{
		Voice(Task<SimpleHit>("SimpleHit", "hit", 1.5f)).hitSound = new[] { Scenes.Clip("evo_hit_1", 0.5f), Scenes.Clip("evo_hit_2", 0.5f) };
		if (!p_evo) return;
		Voice(Task<HeavyHit>("HeavyHit", "heavy_hit", 1f)).hitSound = new[] { Scenes.Clip("evo_heavy_hit", 0.8f) };
		EnemyRandomAudio voice = Go(s_enemy).AddComponent<EnemyRandomAudio>();
		voice.randomAudios = new[] { Scenes.Clip("evo_voice_1", 1f), Scenes.Clip("evo_voice_2", 1.2f) };
		voice.randomTime = 7f;
		voice.volume = 0.5f;
	}

	/// <summary>Boss parts: Wait (looking at Rex), EnterArena with its lines (returned), RunAway to its exit point.</summary>
	static EnterArena Boss(GameObject p_rex, string p_voice, Vector3 p_exit, float p_exitYaw)
	{
		if (s_enemy is VanKleiss) Task<VanKleissWait>("Wait", "idle", 1f);
		else Task<Wait>("Wait", "idle", 1f).target = p_rex.transform;
		EnterArena enter = Voice(Task<EnterArena>("EnterArena", "enter", 1f));
		enter.enterMessages = new[] { Scenes.Clip(p_voice + "_enter_1", 2f), Scenes.Clip(p_voice + "_enter_2", 2.5f) };
		s_enemy.firstBehavior = "Wait";
		RunAway away = Voice(Task<RunAway>("RunAway", "run", 1.2f));
		away.goAwayAudio = Scenes.Clip(p_voice + "_go_away", 2f);
		GameObject exit = new GameObject(s_enemy.name + "Exit");
		Place(exit, p_exit, p_exitYaw);
		away.target = exit.transform;
		return enter;
	}

	/// <summary>A tree: hidden in the ground (Wait) until VanKleiss comes, rises, attacks near and far (p_delay apart, so the
	/// trees keep out of step), goes away after him.</summary>
	static void Tree(string p_name, Vector3 p_position, GameObject p_bomb, GameObject p_ragdoll, float p_delay)
	{
		Enemy tree = Body<Enemy>(p_name, EnemyType.TYPE_1, 0f, 1f, p_ragdoll, true);
		tree.firstBehavior = "Wait";
		tree.useGravity = false;
		Renderer look = tree.model.renderer;
		look.enabled = false;
		Task<TreeWait>("Wait", null, 1f);
		Task<TreeRise>("Rise", "rise", 1f).treeRenderer = look;
		TreeEngage engage = Task<TreeEngage>("Engage", "tree_idle", 1f);
		Animation light = Scenes.Child(tree.model, "Luz").AddComponent<Animation>();
		light.playAutomatically = false;
		light.clip = AnimationClip.Create("glow", 0.5f);
		engage.luzAnim = light;
		EnemyAttack near = Melee("ShortAttack", "short_attack", 0.1f, 3f, 30, 45, p_delay, false);
		near.hitBoxes[0].transform.localPosition = new Vector3(0f, 1f, 0f);
		near.hitBoxes[0].GetComponent<BoxCollider>().size = new Vector3(9f, 2f, 9f);
		Ranged("LongAttack", "long_attack", p_bomb, 12f, 50, 1.4f, Vector3.zero, 0.12f).delay = p_delay;
		Task<TreeGoAway>("GoAway", "lower", 1f).treeRenderer = look;
		Place(Go(tree), p_position, 180f);
	}

	/// <summary>A task child of "Behaviors", off until its Enemy runs it, playing p_clip (added to the model).</summary>
	static T Task<T>(string p_name, string p_clip, float p_speed) where T : Task
	{
		T t = Scenes.Child(s_behaviors, p_name).AddComponent<T>();
		t.enabled = false;
		t.animationSpeed = p_speed;
		if (p_clip == null) return t;
		t.animationClip = s_model.GetClip(p_clip);
		if (t.animationClip != null) return t;
		t.animationClip = AnimationClip.Create(p_clip, s_lengths[p_clip]);
		t.animationClip.wrapMode = System.Array.IndexOf(s_loops, p_clip) >= 0 ? WrapMode.Loop : WrapMode.ClampForever;
		s_model.AddClip(t.animationClip, p_clip);
		if (s_model.clip == null) s_model.clip = t.animationClip;
		return t;
	}

	/// <summary>An Enemy's GameObject (BasePlayer hides gameObject with a field it sets in Start).</summary>
	static GameObject Go(Enemy p_enemy) { return ((Component)p_enemy).gameObject; }

	static Behavior Find(string p_task) { return s_behaviors.transform.Find(p_task).GetComponent<Behavior>(); }

	/// <summary>Root motion: the clip moves a "RootMotion" point of the task's own reference Animation up (p_y, may be null)
	/// and forward (p_z); Task moves the enemy by it. The curves end flat before the clip does, so the enemy stops.</summary>
	static void Motion(Task p_task, AnimationCurve p_y, AnimationCurve p_z)
	{
		GameObject reference = Scenes.Child(p_task.gameObject, "Reference");
		p_task.referenceAnimation = reference.AddComponent<Animation>();
		p_task.referenceAnimation.playAutomatically = false;
		p_task.referenceAnimation.clip = p_task.animationClip;
		p_task.referenceTransform = Scenes.Child(reference, "RootMotion").transform;
		if (p_y != null) p_task.animationClip.SetCurve("RootMotion", typeof(Transform), "localPosition.y", p_y);
		p_task.animationClip.SetCurve("RootMotion", typeof(Transform), "localPosition.z", p_z);
	}

	/// <summary>A curve from (time, value) pairs.</summary>
	static AnimationCurve Curve(params float[] p_keys)
	{
		Keyframe[] keys = new Keyframe[p_keys.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(p_keys[2 * i], p_keys[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	static T When<T>(Behavior p_on, Behavior p_then) where T : Condition
	{
		T c = p_on.gameObject.AddComponent<T>();
		c.enabled = false;
		c.behavior = p_then;
		List<Condition> all = new List<Condition>(p_on.conditions) { c };
		p_on.conditions = all.ToArray();
		return c;
	}

	static T Voice<T>(T p_task) where T : Component
	{
		p_task.gameObject.AddComponent<AudioSource>().playOnAwake = false;
		return p_task;
	}

	/// <summary>A melee attack: a hit box in front at reach, hit frames (clip time x 60), swing and impact sounds.</summary>
	static EnemyAttack Melee(string p_name, string p_clip, float p_damage, float p_distance, int p_from, int p_to, float p_delay, bool p_thrower)
	{
		EnemyAttack a = Voice(Task<EnemyAttack>(p_name, p_clip, 1f));
		a.damage = p_damage;
		a.distance = p_distance;
		a.startHitFrame = p_from;
		a.endHitFrame = p_to;
		a.delay = p_delay;
		a.thrower = p_thrower;
		a.hitEffect = s_hitEffect;
		a.hitAudios = new[] { Scenes.Clip("evo_impact", 0.4f) };
		a.audioEffects = new[] { new AudioEffects { clip = new[] { Scenes.Clip("evo_swing", 0.3f) }, frame = p_from - 6, volume = 0.8f } };
		GameObject box = Scenes.Child(a.gameObject, "HitBox");
		box.transform.localPosition = new Vector3(0f, 1.1f, 0.6f * p_distance);
		BoxCollider shape = box.AddComponent<BoxCollider>();
		shape.isTrigger = true;
		shape.size = new Vector3(1.4f, 1.4f, 0.8f * p_distance + 0.6f);
		HitBox hit = box.AddComponent<HitBox>();
		hit.owner = s_enemy;
		a.hitBoxes = new[] { hit };
		return a;
	}

	/// <summary>A throw: p_projectile leaves the hand at p_frame and lands after p_time on the hero (or p_offset ahead).</summary>
	static EnemyRangedAttack Ranged(string p_name, string p_clip, GameObject p_projectile, float p_distance, int p_frame, float p_time, Vector3 p_offset, float p_damage)
	{
		EnemyRangedAttack a = Task<EnemyRangedAttack>(p_name, p_clip, 1f);
		a.distance = p_distance;
		a.damage = p_damage;
		a.thrower = true;
		a.delay = 3f;
		a.startHitFrame = a.endHitFrame = p_frame;
		a.hitAudios = new[] { Scenes.Clip("evo_blast_impact", 0.5f) };
		Transform hand = s_enemy.model.transform.Find("Hand") ?? Point(s_enemy.model, "Hand", new Vector3(0.4f, 1.6f, 0.3f));
		a.bullets = new[] { new Bullet { projectile = p_projectile, launchLocation = hand, frame = p_frame, travelTime = p_time, directionOffset = p_offset } };
		return a;
	}

	static EnemyToSpawn ToSpawn(Enemy p_prefab) { return new EnemyToSpawn { type = p_prefab.type, prefab = Go(p_prefab) }; }

	static Level Level(int p_toKill, params int[] p_caps)
	{
		List<EnemiesPerLevel> caps = new List<EnemiesPerLevel>();
		for (int i = 0; i < p_caps.Length; i++) caps.Add(new EnemiesPerLevel { type = (EnemyType)i, number = p_caps[i] });
		return new Level { enemiesToKill = p_toKill, enemies = caps.ToArray() };
	}
	#endregion

	#region parts
	/// <summary>A NavArea quad over x p_x0..p_x1: its mesh, renderer, a trigger box under the floor on NAV_LAYER, and
	/// the vertices and edges the editor stores when the component is added (NavArea.Reset).</summary>
	static NavArea Area(GameObject p_parent, string p_name, float p_x0, float p_x1)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.layer = NAV_LAYER;
		float hx = (p_x1 - p_x0) / 2f, hz = (NAV_Z1 - NAV_Z0) / 2f;
		go.transform.position = new Vector3(p_x0 + hx, 0f, NAV_Z0 + hz);
		Mesh mesh = new Mesh();
		mesh.name = p_name;
		mesh.vertices = new[] { new Vector3(-hx, 0f, -hz), new Vector3(hx, 0f, -hz), new Vector3(-hx, 0f, hz), new Vector3(hx, 0f, hz) };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<Renderer>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, -0.5f, 0f);
		box.size = new Vector3(2f * hx, 0.2f, 2f * hz);
		NavArea area = go.AddComponent<NavArea>();
		go.SendMessage("Reset");
		return area;
	}

	/// <summary>An effect prefab: particles pre-run a little, emitting for p_emit seconds, gone after p_life.</summary>
	static GameObject Effect(string p_name, float p_emit, float p_life)
	{
		GameObject go = new GameObject(p_name);
		ParticleEmitter particles = go.AddComponent<ParticleEmitter>();
		particles.minEnergy = 0.3f;
		particles.maxEnergy = 0.8f;
		particles.minEmission = particles.maxEmission = 60f;
		go.AddComponent<ParticleSimulate>().seconds = 0.05f;
		go.AddComponent<StopEmmiting>().time = p_emit;
		go.AddComponent<AutoDestroy>().time = p_life;
		return Host.Asset(go);
	}

	/// <summary>A thrown prefab (made an asset by the caller): a ball body, and for a Bomb the blast hit box it drops.</summary>
	static T Projectile<T>(string p_name, GameObject p_effect) where T : Bomb
	{
		GameObject go = new GameObject(p_name);
		T b = go.AddComponent<T>();
		go.AddComponent<SphereCollider>().radius = 0.25f;
		go.AddComponent<Rigidbody>().mass = 0.5f;
		go.AddComponent<Renderer>();
		b.travelTime = 1.2f;
		b.effects = new[] { new VisualEffect { effect = p_effect } };
		if (typeof(T) != typeof(Bomb)) return b;
		GameObject blast = Scenes.Child(go, "Blast");
		SphereCollider area = blast.AddComponent<SphereCollider>();
		area.isTrigger = true;
		area.radius = 1.6f;
		b.hitBox = blast.AddComponent<HitBox>();
		b.hitBox.destructionTime = 0.25f;
		return b;
	}

	static ParticleEmitter Portal(GameObject p_parent, Vector3 p_offset)
	{
		GameObject go = Scenes.Child(p_parent, "Portal");
		go.transform.localPosition = p_offset;
		ParticleEmitter particles = go.AddComponent<ParticleEmitter>();
		particles.emit = false;
		particles.minEnergy = 1f;
		particles.maxEnergy = 2f;
		particles.minEmission = 20f;
		particles.maxEmission = 40f;
		return particles;
	}

	static GameObject LifeBar(Enemy p_boss, Camera p_view)
	{
		GameObject bar = Scenes.Child(Go(p_boss), "LifeBar");
		bar.transform.localPosition = new Vector3(0f, 3.2f, 0f);
		AgreggorLife life = bar.AddComponent<AgreggorLife>();
		GameObject fill = Scenes.Child(bar, "LifeTexture");
		fill.AddComponent<Renderer>();
		fill.transform.localScale = new Vector3(0f, 0.03f, 1f);
		life.lifeTextureTransform = fill.transform;
		life.mainCamera = p_view;
		life.player = p_boss;
		return bar;
	}

	static Camera EnterCamera(GameObject p_boss)
	{
		GameObject go = new GameObject(p_boss.name + "EnterCamera");
		Place(go, p_boss.transform.position + new Vector3(0f, 3f, -7f), 0f);
		go.transform.LookAt(p_boss.transform.position + Vector3.up);
		Camera cam = go.AddComponent<Camera>();
		cam.depth = 2f;
		cam.enabled = false;
		return cam;
	}

	static Transform Point(GameObject p_parent, string p_name, Vector3 p_local)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.transform.localPosition = p_local;
		return go.transform;
	}

	/// <summary>Places a root once its children are made (Scenes.Child keeps a child's world rotation).</summary>
	static void Place(GameObject p_go, Vector3 p_position, float p_yaw)
	{
		p_go.transform.position = p_position;
		p_go.transform.rotation = Quaternion.Euler(0f, p_yaw, 0f);
	}
	#endregion
}
