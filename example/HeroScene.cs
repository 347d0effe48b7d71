// Level 1 "game": Rex, the hero. Behaviours, four weapons of three attacks each (hit boxes, chains, effects,
// sounds, shakes, fireballs), the model with every clip the tasks play, and the dynamic body that follows him.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the hero hierarchy in code. Build makes Rex with his model, behaviours, weapon combos,
/// special camera and a separate dynamic body. AttackCameras must run afterwards, once the game
/// camera exists, to wire the specials' camera cuts.
/// </summary>
public static class HeroScene
{
	/// <summary>Layer of the NavArea colliders (ActionPlayer.navAreasLayer casts down on it).</summary>
	public const int NAV_LAYER = 9;

	/// <summary>
	/// The index order matters. Build casts each index to Weapons, sends index 2 to Bazooka and the
	/// rest to Melee, and uses each name to prefix child names ("SwordMesh") and, lowercased, clip
	/// names ("sword_idle").
	/// </summary>
	static readonly string[] s_weapons = { "Sword", "Hands", "Bazooka", "Bare" };

	public static GameObject Build()
	{
		// root: controller, chest-up hurt box for the enemies' HitBoxes (they skip controllers; kept above a floor
		// pickup's reach so only the controller takes it), voice
		GameObject go = new GameObject("Rex");
		go.tag = "Player";
		go.transform.position = new Vector3(0f, 0f, 1f);
		CharacterController cc = go.AddComponent<CharacterController>();
		// A center of 1 with a height of 2 puts the capsule from the feet at 0 to the head at 2.
		cc.center = new Vector3(0f, 1f, 0f);
		cc.height = 2f;
		cc.radius = 0.5f;
		CapsuleCollider hurt = go.AddComponent<CapsuleCollider>();
		hurt.isTrigger = true;
		// With center 1.6 and height 0.9, the trigger spans 1.15 to 2.05, well above the
		// controller's base at 0.
		hurt.center = new Vector3(0f, 1.6f, 0f);
		hurt.height = 0.9f;
		hurt.radius = 0.4f;
		Source(go, null);
		Rex rex = go.AddComponent<Rex>();
		go.AddComponent<RexInput>();

		// model: the Animation with every clip, steps, bones, weapons, jetpack
		GameObject model = Scenes.Child(go, "rex_model");
		Animation anim = model.AddComponent<Animation>();
		Source(model, null);
		StepsSound steps = model.AddComponent<StepsSound>();
		// Four clips named step_1 to step_4, each 0.3 seconds long.
		steps.steps = Clips("step_", 4, 0.3f);
		steps.emitter1 = Emitter(model, "StepDustL", new Vector3(-0.2f, 0f, 0f));
		steps.emitter2 = Emitter(model, "StepDustR", new Vector3(0.2f, 0f, 0f));
		GameObject root = Scenes.Child(model, "root");
		GameObject hand = Scenes.Child(root, "hand_R");
		hand.transform.localPosition = new Vector3(0.35f, 1.1f, 0.3f);
		GameObject pack = Scenes.Child(root, "BoogiePack");
		pack.transform.localPosition = new Vector3(0f, 1.3f, -0.3f);
		// The jetpack renderer starts hidden, and the same Renderer is handed both to Rex and to
		// the evade behaviour below.
		Renderer packRenderer = pack.AddComponent<Renderer>();
		packRenderer.enabled = false;
		GameObject dust = Scenes.Child(model, "poeira");
		Animation dustAnim = dust.AddComponent<Animation>();
		dustAnim.playAutomatically = false;
		// The dust Animation holds only this one clip and does not play it by itself. Its
		// particles also start with emission off.
		Clip(dustAnim, "poira_jatpack", 1f, false);
		dust.AddComponent<ParticleEmitter>().emit = false;

		rex.model = model;
		rex.animation = anim;
		rex.root = root.transform;
		rex.energy = 1f;
		// This is a layer mask, not a layer number: 1 << 9 sets bit 9, value 512.
		rex.navAreasLayer = 1 << NAV_LAYER;
		rex.movingPlatformSupport = false;
		// The gap between entries grows by two each time: 6, 8, 10 and so on, up to 18 between 70
		// and 88.
		rex.enemiesToKillPerLevel = new[] { 4, 10, 18, 28, 40, 54, 70, 88 };
		rex.pickUpEffect = Effect("PickUpEffect", 1.5f);
		rex.attackAudios = Clips("rex_attack_", 3, 0.5f);
		rex.hitAudios = Clips("rex_hurt_", 2, 0.6f);
		rex.changeWeapon = Scenes.Clip("change_weapon", 0.4f);
		rex.boogiePack = packRenderer;

		RexRandomAudios lines = go.AddComponent<RexRandomAudios>();
		lines.evosCombat = Clips("rex_evos_", 3, 2.5f);
		lines.wolfCombat = Clips("rex_wolf_", 2, 2.5f);
		lines.vanCombat = Clips("rex_van_", 2, 2.5f);
		lines.killedBoss = Clips("rex_boss_down_", 2, 2f);
		lines.randomTimeEvos = 15f;
		lines.randomTimeWolf = 10f;
		lines.randomTimeVan = 10f;
		lines.volume = 0.8f;

		// behaviours: one child per HeroStates under "Behaviors" (Hero.Start reads them); the evade moves by MovesRef
		GameObject behaviors = Scenes.Child(go, "Behaviors");
		// Each HeroTask call adds a disabled component on its own child, here Behaviors/Idle, with
		// the given state, clip and playback speed.
		HeroIdle idle = HeroTask<HeroIdle>(behaviors, "Idle", HeroStates.IDLE, Clip(anim, "sword_idle", 2f, true), 1f);
		HeroRun run = HeroTask<HeroRun>(behaviors, "Run", HeroStates.RUN, Run(anim, "sword_run"), 1.6f);
		run.speed = 8f;
		HeroEvade evade = HeroTask<HeroEvade>(behaviors, "Evade", HeroStates.EVADE, Clip(anim, "evade", 1.2f, false), 2.2f);
		evade.boogiePack = packRenderer;
		evade.poeira = dust;
		// The evade's own AudioSource carries the jetpack clip; it is the only source made in
		// Build that is given a clip.
		Source(evade.gameObject, Scenes.Clip("jetpack", 1f));
		GameObject moves = Scenes.Child(go, "MovesRef");
		GameObject reference = Scenes.Child(moves, "RexRef");
		// A second Animation under MovesRef plays the very same evade clip object. The curve set
		// below therefore moves RexRef/RootMotion, not anything in the model.
		evade.referenceAnimation = reference.AddComponent<Animation>();
		evade.referenceAnimation.playAutomatically = false;
		evade.referenceAnimation.clip = evade.animationClip;
		evade.referenceTransform = Scenes.Child(reference, "RootMotion").transform;
		// The curve path is relative to the GameObject holding the Animation. Over the clip's 1.2
		// seconds, localPosition.z runs linearly from 0 to -4, about -3.33 units per second of
		// clip time.
		evade.animationClip.SetCurve("RootMotion", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0f, 0f, 1.2f, -4f));
		HeroTask<HeroHit>(behaviors, "Hit", HeroStates.HIT, Clip(anim, "hit", 0.8f, false), 2.2f);
		HeroTask<HeroHit>(behaviors, "BigHit", HeroStates.BIG_HIT, Clip(anim, "big_hit", 1.6f, false), 2.2f);
		HeroTask<HeroDead>(behaviors, "Dead", HeroStates.DEAD, Clip(anim, "death", 2.5f, false), 1f);
		// The idle clip becomes the model's default clip.
		anim.clip = idle.animationClip;

		// weapons: SWORD from the start, the other three from level 1 (BARE_HANDS is never gated)
		GameObject weapons = Scenes.Child(go, "Weapons");
		int[] availableAt = { 0, 1, 1, 1 };
		rex.weaponCombos = new WeaponCombo[4];
		for (int w = 0; w < 4; w++)
		{
			// The holder under Weapons keeps the weapon's own behaviours, while the mesh hangs
			// from hand_R so it follows the hand.
			GameObject holder = Scenes.Child(weapons, s_weapons[w]);
			GameObject mesh = Scenes.Child(hand, s_weapons[w] + "Mesh");
			WeaponCombo combo = new WeaponCombo();
			combo.weapon = (Weapons)w;
			combo.availableAtLevel = availableAt[w];
			combo.renderer = mesh.AddComponent<Renderer>();
			// Only the sword mesh is visible at the start.
			combo.renderer.enabled = w == 0;
			string prefix = s_weapons[w].ToLower();
			// The sword reuses the Idle and Run made under Behaviors. Hands, Bazooka and Bare each
			// get their own pair under their holder, for example hands_idle and hands_run.
			combo.idleBehavior = w == 0 ? (Behavior)idle
				: HeroTask<HeroIdle>(holder, "Idle", HeroStates.IDLE, Clip(anim, prefix + "_idle", 2f, true), 1f);
			if (w == 0) combo.runBehavior = run;
			else
			{
				HeroRun stanceRun = HeroTask<HeroRun>(holder, "Run", HeroStates.RUN, Run(anim, prefix + "_run"), 1.6f);
				// Bazooka runs at 7, Hands and Bare at 8.5, against the sword's 8 set above.
				stanceRun.speed = w == 2 ? 7f : 8.5f;
				combo.runBehavior = stanceRun;
			}
			// Both builders return three attacks in the order A, B, special, and Chain and the
			// entry nodes below index them by that position.
			combo.comboTree = w == 2 ? Bazooka(holder, mesh, model, anim) : Melee(w, holder, mesh, model, anim, rex);
			// The casts in Chain also hold for the bazooka, because NewAttack only makes
			// HeroAttack types and HeroRangedAttack is one of them.
			Chain(combo.comboTree, w);
			rex.weaponCombos[w] = combo;
		}
		// The entry nodes point at the sword tree only: ATTACK_1 at its A, ATTACK_2 at B and
		// FIRE_ATTACK at the special, all buffered with level -1.
		rex.attacks = new[] { Node(Buttons.ATTACK_1, rex.weaponCombos[0].comboTree[0], CancelationTypes.BUFFERED, -1),
			Node(Buttons.ATTACK_2, rex.weaponCombos[0].comboTree[1], CancelationTypes.BUFFERED, -1),
			Node(Buttons.FIRE_ATTACK, rex.weaponCombos[0].comboTree[2], CancelationTypes.BUFFERED, -1) };

		// the camera cut of the specials (cut back to the game camera: AttackCameras)
		GameObject specialCam = Scenes.Child(go, "SpecialCamera");
		specialCam.transform.localPosition = new Vector3(2.5f, 1.8f, 3.5f);
		// At build time Rex stands at (0, 0, 1), unrotated, so the camera sits at (2.5, 1.8, 4.5)
		// and aims at (0, 1, 1).
		specialCam.transform.LookAt(go.transform.position + Vector3.up);
		Camera cam = specialCam.AddComponent<Camera>();
		// Depth 2 draws this camera over cameras of lower depth. It stays off until a cut turns it
		// on.
		cam.depth = 2f;
		cam.enabled = false;

		// the dynamic body: pushes ragdolls, meets ArenaLimit and bombs as "Player"; Rex puts it on himself each frame
		GameObject body = new GameObject("RexDynamicRB");
		// It carries the same tag as Rex's root.
		body.tag = "Player";
		body.transform.position = go.transform.position;
		CapsuleCollider bodyShape = body.AddComponent<CapsuleCollider>();
		bodyShape.center = new Vector3(0f, 1.1f, 0f);
		bodyShape.height = 1.8f;
		bodyShape.radius = 0.5f;
		Rigidbody rb = body.AddComponent<Rigidbody>();
		// With no gravity and rotation frozen, the capsule stays upright where Rex places it. The
		// mass of 80 weighs in when it collides with other bodies.
		rb.useGravity = false;
		rb.freezeRotation = true;
		rb.mass = 80f;
		rex.dynamicRB = body.transform;
		return go;
	}

	/// <summary>The specials cut to Rex's SpecialCamera and back to p_game (built after Rex): call once both exist.</summary>
	public static void AttackCameras(GameObject p_rex, Camera p_game)
	{
		// This needs the SpecialCamera child made by Build. The true argument also collects
		// attacks that sit on inactive GameObjects.
		Camera special = p_rex.transform.Find("SpecialCamera").camera;
		// Each special gets two cuts: to the special camera 20 frames before its first hit frame,
		// and back to the game camera 10 frames after its last. For the sword special (50 to 120)
		// the cuts fall at 30 and 130; for the bazooka special (40 to 104) at 20 and 114.
		foreach (HeroAttack a in p_rex.GetComponentsInChildren<HeroAttack>(true))
			if (a.isSpecial) a.attackCameras = new[] { Cut(special, a.startHitFrame - 20), Cut(p_game, a.endHitFrame + 10) };
	}

	#region weapons
	/// <summary>Sword, claws (HANDS) and fists (BARE_HANDS): hit boxes in front, a weapon trail.</summary>
	static Attack[] Melee(int p_w, GameObject p_holder, GameObject p_mesh, GameObject p_model, Animation p_anim, Rex p_rex)
	{
		string n = s_weapons[p_w], lower = n.ToLower();
		// length, hit frames (clip time x 60), damage: A quick, B heavy (throws); the special kills any evo and hits the
		// bosses at their cap (Wolf takes 1/8 up to 0.4, VanKleiss 1/10)
		float[] length = p_w == 0 ? new[] { 1.1f, 1.4f, 2.6f } : p_w == 1 ? new[] { 0.9f, 1.2f, 2.4f } : new[] { 0.8f, 1.2f, 2.4f };
		int[] start = p_w == 0 ? new[] { 20, 30, 50 } : p_w == 1 ? new[] { 14, 26, 40 } : new[] { 12, 24, 40 };
		int[] end = p_w == 0 ? new[] { 36, 50, 120 } : p_w == 1 ? new[] { 26, 42, 110 } : new[] { 22, 40, 110 };
		float[] damage = p_w == 0 ? new[] { 0.3f, 0.45f, 4f } : p_w == 1 ? new[] { 0.25f, 0.4f, 4f } : new[] { 0.2f, 0.4f, 4f };
		// For the sword these are Sword_Attack1, Sword_Attack2 and Special_Sword; the same names
		// prefix the hit box children.
		string[] names = { n + "_Attack1", n + "_Attack2", "Special_" + n };
		// One effect prefab of each kind is shared by all three attacks.
		GameObject slash = Effect(n + "Slash", 0.5f), spark = Effect(n + "HitSpark", 0.6f), aura = Effect(n + "SpecialAura", 1.5f);
		AudioClip[] whoosh = Clips(lower + "_whoosh_", 2, 0.4f), impact = Clips(lower + "_impact_", 2, 0.5f);
		GameObject trail = Scenes.Child(p_mesh, n + "Trail");
		trail.transform.localPosition = new Vector3(0f, 0f, 0.8f);
		// There is one Trail per weapon. Each pass of the loop below adds another TrailEffect to
		// it, so three TrailEffects share it, one per attack.
		trail.AddComponent<Trail>();
		Attack[] tree = new Attack[3];
		for (int i = 0; i < 3; i++)
		{
			// Clip names come out as sword_attack_1, sword_attack_2 and sword_special. Only A is
			// not a thrower (i > 0).
			HeroAttack a = NewAttack<HeroAttack>(p_holder, names[i], Clip(p_anim, lower + (i < 2 ? "_attack_" + (i + 1) : "_special"), length[i], false),
				start[i], end[i], damage[i], i > 0, (Weapons)p_w);
			a.hitEffect = spark;
			a.hitAudios = impact;
			// The whoosh plays 4 frames before the hit window opens, at frame 16 for the sword's
			// A.
			a.audioEffects = new[] { Sound(whoosh, start[i] - 4, 0.7f) };
			GameObject box = Scenes.Child(p_model, names[i] + "HitBox");
			if (i < 2)
			{
				// Along z, A's box at 1.1 with depth 1.8 covers 0.2 to 2.0, and B's box at 1.3
				// with depth 2.2 covers 0.2 to 2.4, both in front of Rex.
				box.transform.localPosition = new Vector3(0f, 1f, i == 0 ? 1.1f : 1.3f);
				BoxCollider shape = box.AddComponent<BoxCollider>();
				shape.size = i == 0 ? new Vector3(2f, 1.6f, 1.8f) : new Vector3(2.6f, 1.6f, 2.2f);
				shape.isTrigger = true;
				a.visualEffects = new[] { Visual(slash, p_model.transform, new Vector3(0f, 1f, 1.2f), start[i] - 2, false) };
			}
			else
			{
				// the special: a ring around Rex, an aura while it lasts, two shakes, a shout
				box.transform.localPosition = new Vector3(0f, 1f, 0f);
				SphereCollider shape = box.AddComponent<SphereCollider>();
				// A radius of 4 around a center at height 1 makes the special reach all around
				// Rex, not just in front.
				shape.radius = 4f;
				shape.isTrigger = true;
				a.isSpecial = true;
				a.canOrient = false;
				// Only the bare-hands special stops gravity.
				a.stopGravity = p_w == 3;
				a.visualEffects = new[] { Visual(aura, p_model.transform, Vector3.zero, start[i] - 10, true) };
				// The aura and the effect object both come 10 frames before the first hit, and the
				// effect goes off 4 frames after the last: frames 40 to 124 for the sword.
				a.specialEffects = new[] { Special(p_model, n + "SpecialFX", start[i] - 10, end[i] + 4) };
				// This keeps the whoosh as the first entry and adds the shout at frame 2.
				a.audioEffects = new[] { a.audioEffects[0], Sound(new[] { Scenes.Clip("rex_special_" + lower, 1.2f) }, 2, 1f) };
			}
			box.AddComponent<HitBox>().owner = p_rex;
			a.hitBoxes = new[] { box.GetComponent<HitBox>() };
			// A gets no shake and B one, 2 frames into its hit. The special gets two: one at its
			// first hit frame and one 10 frames before its last (50 and 110 for the sword).
			a.shakes = i == 0 ? new CameraShake[0] : i == 1 ? new[] { Shake(start[i] + 2, 4, 0.05f, 0.3f) }
				: new[] { Shake(start[i], 10, 0.15f, 1f), Shake(end[i] - 10, 6, 0.1f, 0.6f) };
			TrailEffect te = trail.AddComponent<TrailEffect>();
			te.trail = trail.GetComponent<Trail>();
			te.entity = p_rex;
			te.attack = a;
			tree[i] = a;
		}
		return tree;
	}

	/// <summary>The ranged weapon: every attack launches FireBalls from the muzzle at the nearest enemy in front.</summary>
	static Attack[] Bazooka(GameObject p_holder, GameObject p_mesh, GameObject p_model, Animation p_anim)
	{
		// Bullets leave from this point, 1.1 in front of the mesh origin.
		GameObject muzzle = Scenes.Child(p_mesh, "Muzzle");
		muzzle.transform.localPosition = new Vector3(0f, 0.2f, 1.1f);
		// A single FireBall prefab serves every bullet of all three attacks.
		GameObject ball = FireBall();
		GameObject flash = Effect("MuzzleFlash", 0.3f), blast = Effect("FireBlast", 0.8f), aura = Effect("BazookaSpecialAura", 1.5f);
		AudioClip[] shot = Clips("bazooka_shot_", 2, 0.8f), impact = Clips("fireball_impact_", 2, 0.7f);
		string[] names = { "Bazooka_Attack1", "Bazooka_Attack2", "Special_Bazooka" };
		string[] clips = { "bazooka_attack_1", "bazooka_attack_2", "bazooka_special" };
		float[] length = { 1.2f, 1.6f, 2.8f };
		float[] damage = { 0.35f, 0.35f, 2f };
		// These are the launch frames per attack: one shot, two, then five. The hit window runs
		// from the first frame to 4 past the last, giving 24–28 for A, 24–58 for B and 40–104 for
		// the special.
		int[][] frames = { new[] { 24 }, new[] { 24, 54 }, new[] { 40, 55, 70, 85, 100 } };
		Attack[] tree = new Attack[3];
		for (int i = 0; i < 3; i++)
		{
			int[] f = frames[i];
			HeroRangedAttack a = NewAttack<HeroRangedAttack>(p_holder, names[i], Clip(p_anim, clips[i], length[i], false),
				f[0], f[f.Length - 1] + 4, damage[i], i > 0, Weapons.BAZOOKA);
			a.hitEffect = blast;
			a.hitAudios = impact;
			// Each launch frame gets one bullet, one muzzle flash and one shot sound, all set at
			// that frame.
			a.bullets = new Bullet[f.Length];
			a.visualEffects = new VisualEffect[f.Length];
			a.audioEffects = new AudioEffects[f.Length];
			for (int b = 0; b < f.Length; b++)
			{
				Bullet bullet = new Bullet();
				bullet.projectile = ball;
				bullet.launchLocation = muzzle.transform;
				bullet.frame = f[b];
				bullet.travelTime = 0.3f;
				a.bullets[b] = bullet;
				a.visualEffects[b] = Visual(flash, muzzle.transform, Vector3.zero, f[b], true);
				a.audioEffects[b] = Sound(shot, f[b], 0.8f);
			}
			// One shake comes a frame after the first shot. The special's is stronger and longer:
			// 8 times at 0.12 and 0.8, against 3 times at 0.04 and 0.2.
			a.shakes = new[] { Shake(f[0] + 1, i == 2 ? 8 : 3, i == 2 ? 0.12f : 0.04f, i == 2 ? 0.8f : 0.2f) };
			if (i == 2)
			{
				a.isSpecial = true;
				a.canOrient = false;
				a.specialEffects = new[] { Special(p_model, "BazookaSpecialFX", f[0] - 10, f[f.Length - 1] + 8) };
				// This copies the flashes into a list and appends the aura, so the special ends
				// with six visual effects.
				a.visualEffects = new List<VisualEffect>(a.visualEffects) { Visual(aura, p_model.transform, Vector3.zero, f[0] - 10, true) }.ToArray();
			}
			tree[i] = a;
		}
		return tree;
	}

	/// <summary>Chains, tier 1 (level 0): A after A buffered, B cancels A at once; tiers 2 and 3 as the moves list shows them.</summary>
	static void Chain(Attack[] p_tree, int p_w)
	{
		((HeroAttack)p_tree[0]).exitAttacks = new[] { Node(Buttons.ATTACK_1, p_tree[0], CancelationTypes.BUFFERED, 0),
			Node(Buttons.ATTACK_2, p_tree[1], CancelationTypes.INSTANT, 0) };
		((HeroAttack)p_tree[1]).exitAttacks = new[] { Node(Buttons.ATTACK_1, p_tree[0], CancelationTypes.BUFFERED, p_w + 1),
			Node(Buttons.ATTACK_2, p_tree[1], CancelationTypes.INSTANT, p_w + 5) };
	}

	/// <summary>
	/// Builds the projectile prefab: a solid sphere of radius 0.3 with a gravity-free Rigidbody,
	/// particles and a 1.5 second AutoDestroy. A wider 0.6 trigger child serves as its HitBox and
	/// is enabled from the start.
	/// </summary>
	static GameObject FireBall()
	{
		GameObject go = new GameObject("FireBall");
		go.AddComponent<SphereCollider>().radius = 0.3f;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<ParticleEmitter>().minEnergy = 0.2f;
		go.AddComponent<AutoDestroy>().time = 1.5f;
		FireBall fire = go.AddComponent<FireBall>();
		fire.direction = Vector3.forward;
		GameObject box = Scenes.Child(go, "HitBox");
		SphereCollider shape = box.AddComponent<SphereCollider>();
		shape.radius = 0.6f;
		shape.isTrigger = true;
		fire.hitBox = box.AddComponent<HitBox>();
		fire.hitBox.startEnabled = true;
		return Host.Asset(go);
	}
	#endregion

	#region parts
	/// <summary>
	/// Adds the hero's state to the task that NewTask makes. In Build, Hit and BigHit both use
	/// HeroHit and differ only in this state and their clip.
	/// </summary>
	static T HeroTask<T>(GameObject p_parent, string p_name, HeroStates p_state, AnimationClip p_clip, float p_speed) where T : HeroTask
	{
		T t = NewTask<T>(p_parent, p_name, p_clip, p_speed);
		t.state = p_state;
		return t;
	}

	static T NewTask<T>(GameObject p_parent, string p_name, AnimationClip p_clip, float p_speed) where T : Task
	{
		T t = Scenes.Child(p_parent, p_name).AddComponent<T>();
		// Tasks start disabled; nothing in Build enables them.
		t.enabled = false;
		t.animationClip = p_clip;
		t.animationSpeed = p_speed;
		return t;
	}

	static T NewAttack<T>(GameObject p_parent, string p_name, AnimationClip p_clip, int p_start, int p_end, float p_damage,
		bool p_thrower, Weapons p_weapon) where T : HeroAttack
	{
		// Every attack plays at speed 2.2 and gets an AudioSource of its own, with no clip.
		T a = NewTask<T>(p_parent, p_name, p_clip, 2.2f);
		Source(a.gameObject, null);
		a.startHitFrame = p_start;
		a.endHitFrame = p_end;
		a.damage = p_damage;
		a.thrower = p_thrower;
		a.weaponType = p_weapon;
		return a;
	}

	/// <summary>A clip of the model: loops (idle, run) or holds its last frame (the rest, read by normalizedTime).</summary>
	static AnimationClip Clip(Animation p_anim, string p_name, float p_length, bool p_loop)
	{
		AnimationClip c = AnimationClip.Create(p_name, p_length);
		c.wrapMode = p_loop ? WrapMode.Loop : WrapMode.ClampForever;
		p_anim.AddClip(c, p_name);
		return c;
	}

	/// <summary>A run cycle: two footfalls call StepsSound.Step.</summary>
	static AnimationClip Run(Animation p_anim, string p_name)
	{
		AnimationClip c = Clip(p_anim, p_name, 0.8f, true);
		// The events fire at 0.2 and 0.6 of the 0.8 second cycle, a quarter and three quarters
		// through. They reach the model, which holds both the Animation and StepsSound.
		c.AddEvent(new AnimationEvent { time = 0.2f, functionName = "Step" });
		c.AddEvent(new AnimationEvent { time = 0.6f, functionName = "Step" });
		return c;
	}

	static AudioClip[] Clips(string p_prefix, int p_count, float p_length)
	{
		AudioClip[] clips = new AudioClip[p_count];
		// Names are numbered from 1, so prefix rex_hurt_ with a count of 2 gives rex_hurt_1 and
		// rex_hurt_2.
		for (int i = 0; i < p_count; i++) clips[i] = Scenes.Clip(p_prefix + (i + 1), p_length);
		return clips;
	}

	static AudioSource Source(GameObject p_go, AudioClip p_clip)
	{
		AudioSource s = p_go.AddComponent<AudioSource>();
		s.clip = p_clip;
		// No source made by this helper plays on its own when it wakes.
		s.playOnAwake = false;
		return s;
	}

	static ParticleEmitter Emitter(GameObject p_parent, string p_name, Vector3 p_position)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.transform.localPosition = p_position;
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		// Footstep dust starts off, and its particles last 0.3 to 0.6 seconds.
		e.emit = false;
		e.minEnergy = 0.3f;
		e.maxEnergy = 0.6f;
		return e;
	}

	/// <summary>An effect prefab: particles that go away after p_life seconds.</summary>
	static GameObject Effect(string p_name, float p_life)
	{
		GameObject go = new GameObject(p_name);
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		// Particles live between half and all of the life: a life of 1.5 gives 0.75 to 1.5
		// seconds, and AutoDestroy is set to 1.5 as well.
		e.minEnergy = p_life * 0.5f;
		e.maxEnergy = p_life;
		go.AddComponent<AutoDestroy>().time = p_life;
		return Host.Asset(go);
	}

	static SpecialEffects Special(GameObject p_parent, string p_name, int p_from, int p_to)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.AddComponent<ParticleEmitter>();
		// The effect object starts inactive under its parent, with the activate and deactivate
		// frames stored beside it.
		go.active = false;
		SpecialEffects s = new SpecialEffects();
		s.gameObject = go;
		s.frameToActivate = p_from;
		s.frameToDeactivate = p_to;
		return s;
	}

	static VisualEffect Visual(GameObject p_effect, Transform p_reference, Vector3 p_offset, int p_frame, bool p_child)
	{
		VisualEffect v = new VisualEffect();
		v.effect = p_effect;
		v.reference = p_reference;
		v.offset = p_offset;
		v.frame = p_frame;
		v.putAsChild = p_child;
		return v;
	}

	static AudioEffects Sound(AudioClip[] p_clips, int p_frame, float p_volume)
	{
		AudioEffects a = new AudioEffects();
		a.clip = p_clips;
		a.frame = p_frame;
		a.volume = p_volume;
		return a;
	}

	static CameraShake Shake(int p_frame, int p_times, float p_position, float p_amount)
	{
		CameraShake s = new CameraShake();
		s.frame = p_frame;
		s.times = p_times;
		s.position = p_position;
		s.amount = p_amount;
		return s;
	}

	static ComboNode Node(Buttons p_button, Attack p_attack, CancelationTypes p_cancel, int p_level)
	{
		ComboNode n = new ComboNode();
		n.button = p_button;
		n.attack = p_attack;
		n.cancelType = p_cancel;
		// Every node is set to POST_HIT, whatever its button or cancel type.
		n.state = AttackState.POST_HIT;
		n.availableAtLevel = p_level;
		return n;
	}

	static AnimationCamera Cut(Camera p_camera, int p_frame)
	{
		AnimationCamera c = new AnimationCamera();
		c.camera = p_camera;
		c.frameToActivate = p_frame;
		return c;
	}
	#endregion
}
