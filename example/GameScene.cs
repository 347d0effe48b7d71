// Level 1 "game", the top of the scene: the managers, the HUD's textures and fonts, the sounds, the camera, the
// intro cut-scene and the scene effects; the hero and the enemies come from HeroScene and EnemyScene.
using System.Collections.Generic;
using UnityEngine;

public static class GameScene
{
	const int OBSTACLE_LAYER = 10;

	public static void Build(bool p_proto)
	{
		// managers, the HUD's textures and font. Game first: its INTRO change comes before GUIManager listens, so HideHud
		// leaves up the weapons and texts that ScreenGame.Show never shows again
		Game game = new GameObject("Game").AddComponent<Game>();
		GameObject manager = new GameObject("GUIManager");
		GUIManager gui = manager.AddComponent<GUIManager>();
		gui.publicTextures = HudTextures();
		Font font = new Font();
		font.name = "21ST_13";
		gui.publicFonts = new[] { font };
		new GameObject("ScoreManager").AddComponent<ScoreManager>();
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		new GameObject("TesteAchievement").AddComponent<TesteAchievement>();
		new GameObject("GUIPlacer").AddComponent<GUIPlacer>();
		Sounds();

		// Rex, then the game camera (follows him in IN_GAME; its collider and kinematic body meet VanKleiss's ForceField),
		// built before the enemies as the bosses' life bars face Camera.main; EnemyScene gives Game the pickup prefab
		GameObject rex = HeroScene.Build();
		GameObject camGo = new GameObject("Main Camera");
		camGo.tag = "MainCamera";
		Camera mainCam = camGo.AddComponent<Camera>();
		camGo.AddComponent<AudioListener>();
		ArenaCamera arena = camGo.AddComponent<ArenaCamera>();
		arena.follow = true;
		arena.space = Space.World;
		arena.smooth = 4f;
		arena.offSet = new Vector3(0f, 9f, -12f);
		arena.rotationOffSet = new Vector3(35f, 0f, 0f);
		arena.targetToFollow = rex.transform;
		camGo.transform.position = rex.transform.position + arena.offSet;
		camGo.transform.rotation = Quaternion.Euler(arena.rotationOffSet);
		camGo.AddComponent<SphereCollider>().radius = 0.5f;
		Rigidbody camBody = camGo.AddComponent<Rigidbody>();
		camBody.isKinematic = true;
		camBody.useGravity = false;
		game.gameCamera = arena;
		HeroScene.AttackCameras(rex, mainCam);
		game.lifePowerUp = EnemyScene.Build(rex);
		// ProtoGUI after Rex, so that its HUD calls land after Hero.Start's own (level 0)
		if (p_proto) new GameObject("ProtoGUI").AddComponent<ProtoGUI>();

		// arena walls on the obstacle layer (FollowPath's line of sight) at the sides (spawn points outside) and the back
		// (DeathTrigger behind); ArenaLimit is the front edge; enemies and fireballs ignore them (Enemy.cs, FireBall.cs)
		GameObject envGo = new GameObject("Environment");
		Environment env = envGo.AddComponent<Environment>();
		env.obstacleLayer = 1 << OBSTACLE_LAYER;
		env.treesIdle = Scenes.Clip("trees_idle", 6f);
		AudioSource treesAudio = envGo.AddComponent<AudioSource>();
		treesAudio.clip = env.treesIdle;
		treesAudio.loop = true;
		treesAudio.playOnAwake = false;
		env.walls = new Collider[] {
			Wall(envGo, "WallLeft", new Vector3(-19.5f, 3f, 1.5f), new Vector3(1f, 6f, 20f)),
			Wall(envGo, "WallRight", new Vector3(19.5f, 3f, 1.5f), new Vector3(1f, 6f, 20f)),
			Wall(envGo, "WallBack", new Vector3(0f, 3f, 11f), new Vector3(40f, 6f, 1f))
		};

		// intro: "Take 001" (played at 0.8) moves two intro cameras, cut to at clip frames 0 and 270, then back to the game
		// camera at 480, when the game starts (10 s in); two dialogs, one picked at random
		GameObject introAnim = new GameObject("IntroAnimation");
		Animation anim = introAnim.AddComponent<Animation>();
		AnimationClip take = AnimationClip.Create("Take 001", 8.5f);
		anim.clip = take;
		Camera introCam1 = IntroCam(introAnim, "IntroCamera1", new Vector3(-6f, 2f, 12f));
		Camera introCam2 = IntroCam(introAnim, "IntroCamera2", new Vector3(5f, 1.5f, -4f));
		Intro intro = new GameObject("Intro").AddComponent<Intro>();
		AudioSource voice = intro.gameObject.AddComponent<AudioSource>();
		voice.playOnAwake = false;
		intro.introAnimation = anim;
		intro.frameToStartGame = 480;
		intro.cameras = new[] { IntroCamera(introCam1, 0), IntroCamera(introCam2, 270), IntroCamera(mainCam, 480) };
		intro.dialogs = new[] {
			Dialog(Phrase("intro_vankleiss_1", 2.5f, 0f), Phrase("intro_rex_1", 2f, 2.5f), Phrase("intro_vankleiss_2", 2f, 0f)),
			Dialog(Phrase("intro_wolf_1", 3f, 0f), Phrase("intro_rex_2", 2.5f, 0f))
		};

		// effects: a flash the intro switches on at 7 s of its clip (event "Activate"), simulated ahead, that stops emitting
		// and goes
		GameObject flash = new GameObject("IntroFlash");
		flash.AddComponent<AutoDeactivate>();
		flash.transform.position = new Vector3(0f, 1f, 3f);
		ParticleEmitter flashParticles = flash.AddComponent<ParticleEmitter>();
		flashParticles.minEnergy = 0.5f;
		flashParticles.maxEnergy = 1f;
		flash.AddComponent<ParticleSimulate>().seconds = 0.3f;
		flash.AddComponent<StopEmmiting>().time = 1f;
		flash.AddComponent<AutoDestroy>().time = 3f;
		ActivateObject activate = introAnim.AddComponent<ActivateObject>();
		activate.objectToActivate = flash;
		take.AddEvent(new AnimationEvent { time = 7f, functionName = "Activate" });

		// a blob shadow that follows Rex on the floor, kept inside the arena
		Follower shadow = new GameObject("RexShadow").AddComponent<Follower>();
		shadow.target = rex.transform;
		shadow.followX = shadow.followZ = true;
		shadow.transform.position = new Vector3(0f, 0.05f, 1f);
		shadow.constrainedX = shadow.constrainedZ = true;
		shadow.minX = -19f; shadow.maxX = 19f;
		shadow.minZ = -7.5f; shadow.maxZ = 10.5f;
	}

	#region parts
	static Texture2D[] HudTextures()
	{
		List<Texture2D> t = new List<Texture2D>();
		System.Action<string, int, int> add = (n, w, h) => t.Add(Scenes.Tex(n, w, h));
		add("blackdot", 4, 4);
		// properties buttons (28 px, 30 px apart from 859,21), help window and its pages
		foreach (string b in new[] { "fullScreen", "help", "soundOn", "soundOff" })
		{
			add("button_" + b + "_normal", 28, 28);
			add("button_" + b + "_over", 28, 28);
		}
		add("instructions_window", 700, 400);
		add("button_exit_normal", 40, 40); add("button_exit_over", 40, 40);
		add("instructions_content0", 530, 280); add("instructions_content1", 530, 280);
		add("sprite_text_instructions", 200, 30); add("sprite_text_movesList", 200, 30);
		add("button_moves_list_normal", 130, 40); add("button_moves_list_over", 130, 40);
		add("back_instructions_normal", 130, 40); add("back_instructions_over", 130, 40);
		for (int i = 1; i <= 4; i++)
		{
			// combo lists in three equal tiers (the greyed overlay covers locked thirds)
			add("sprite_combo" + i, 400, 150); add("sprite_combo" + i + "_nulo", 400, 150);
			add("button_weapon" + i + "_normal", 50, 40); add("button_weapon" + i + "_over", 50, 40);
		}
		// Rex's menu: life bars 166 wide, level circle
		add("background_level_fdo", 180, 20); add("background_level", 280, 90);
		add("level_barra_new_life", 166, 16); add("level_barra_life", 166, 16); add("level_barra_life_end", 166, 16);
		add("level_circle_level", 70, 70); add("level_circle_level_glow", 70, 70); add("face_rex", 80, 80);
		// weapons: 4 icons of 39x27, a strip of 8 slots 42 px apart
		add("scWeapons_backgroundWeapons", 180, 40); add("scWeapons_circleBackground", 52, 52);
		add("weapons_icons", 156, 27); add("weapons_icons_glow", 156, 27);
		add("scWeapons_spWeapons_normal", 336, 27);
		add("scWeapons_btSpace_normal", 60, 20); add("scWeapons_btSpace_clicked", 60, 20);
		for (int i = 0; i < 4; i++) add("scWeapons_weapon" + i, 42, 27);
		// hits: digits 10 cells of 35x45, praise labels
		add("hits_glow_star", 120, 120); add("hits_glow_star2", 120, 120); add("hits_glow_center", 100, 100);
		add("text_hits", 90, 30); add("numberHits", 350, 45);
		foreach (string s in new[] { "spAmazing", "spGreat", "spFantastic", "spIncredible" }) add(s, 160, 30);
		// combo unlocked: frames 2..13 of 218x35 in one column
		add("background_new_combos", 290, 90); add("new_combos", 218, 490); add("combo_unlocked_glow", 360, 100);
		// points: 10 digits of 31x31
		add("points", 310, 31);
		add("level_up_fundo", 960, 120); add("level_up_text", 400, 80);
		add("special_ready", 220, 50); add("splashTexts", 100, 40);
		add("textAttackVanKleiss", 500, 80); add("textBiowolfHas", 500, 80);
		add("gameOver_spTextGoordWork", 400, 60); add("gameOver_spTextScore", 150, 40); add("gameOver_spTextCanYouDo", 400, 40);
		add("gameOver_btPlayAgain_normal", 200, 50); add("gameOver_btPlayAgain_over", 200, 50);
		return t.ToArray();
	}

	static void Sounds()
	{
		GameObject go = new GameObject("SoundManager");
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.mainTrack = Track(go, "MainTrack", 95f, true);
		sound.wolfIntroTrack = Track(go, "WolfIntro", 6f, false);
		sound.wolfLoopTrack = Track(go, "WolfLoop", 40f, true);
		sound.vanIntroTrack = Track(go, "VanIntro", 7f, false);
		sound.vanLoopTrack = Track(go, "VanLoop", 45f, true);
		sound.gameOverTrack = Track(go, "GameOverTrack", 20f, false);
	}

	static SoundNode Track(GameObject p_parent, string p_name, float p_length, bool p_loop)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		SoundNode node = go.AddComponent<SoundNode>();
		AudioSource source = go.GetComponent<AudioSource>();
		source.clip = Scenes.Clip("music_" + p_name, p_length);
		source.loop = p_loop;
		source.playOnAwake = false;
		source.volume = 0f;
		return node;
	}

	static Collider Wall(GameObject p_parent, string p_name, Vector3 p_position, Vector3 p_size)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.layer = OBSTACLE_LAYER;
		go.transform.position = p_position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = p_size;
		return box;
	}

	static Camera IntroCam(GameObject p_parent, string p_name, Vector3 p_position)
	{
		GameObject go = Scenes.Child(p_parent, p_name);
		go.transform.position = p_position;
		go.transform.LookAt(Vector3.zero);
		Camera cam = go.AddComponent<Camera>();
		cam.depth = 1f;
		cam.enabled = false;
		return cam;
	}

	static IntroCamera IntroCamera(Camera p_camera, int p_frame)
	{
		IntroCamera c = new IntroCamera();
		c.camera = p_camera;
		c.frameToActivate = p_frame;
		return c;
	}

	static Dialog Dialog(params DialogPhrase[] p_phrases)
	{
		Dialog d = new Dialog();
		d.phrases = p_phrases;
		return d;
	}

	static DialogPhrase Phrase(string p_clip, float p_length, float p_timeToNext)
	{
		DialogPhrase p = new DialogPhrase();
		p.audio = Scenes.Clip(p_clip, p_length);
		p.timeToNext = p_timeToNext;
		return p;
	}
	#endregion
}
