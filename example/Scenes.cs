// The host's scenes, built in code as Unity would load them (no scene files): level 0 (the title) and
// level 1 "game". Textures, clips and fonts are blank placeholders named as the scripts ask for them.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>Registers the two levels; with p_proto the game level also gets ProtoGUI.</summary>
	public static void Register(bool p_proto)
	{
		Host.RegisterLevel(0, "intro", Title);
		Host.RegisterLevel(1, "game", () => GameScene.Build(p_proto));
	}

	/// <summary>Starts afresh at a level: 0 the title, 1 the game.</summary>
	public static void Start(int p_level, bool p_proto)
	{
		Host.Reset();
		Register(p_proto);
		Host.LoadLevel(p_level);
	}

	#region level 0
	static void Title()
	{
		GameObject go = new GameObject("IntroScreen");
		IntroScreen intro = go.AddComponent<IntroScreen>();
		intro.texturesManager.textures = new[] {
			Tex("introBG", 960, 600), Tex("storyBG", 960, 600), Tex("text_1", 850, 200), Tex("text_2", 850, 200),
			Tex("play", 200, 60), Tex("playOver", 200, 60), Tex("continue", 240, 60), Tex("continueOver", 240, 60),
			Tex("instructions", 960, 600), Tex("blackdot", 4, 4)
		};
		GUIManager gui = go.AddComponent<GUIManager>();
		gui.publicTextures = new[] {
			Tex("blackdot", 4, 4), Tex("instructions_window", 700, 400), Tex("instructions_content0", 530, 280),
			Tex("sprite_text_instructions", 200, 30)
		};
		AudioSource music = go.AddComponent<AudioSource>();
		music.clip = Clip("intro_music", 60f);
		music.loop = true;
		music.playOnAwake = true;
	}
	#endregion

	#region placeholders
	public static Texture2D Tex(string p_name, int p_width, int p_height)
	{
		Texture2D t = new Texture2D(p_width, p_height);
		t.name = p_name;
		return t;
	}

	public static AudioClip Clip(string p_name, float p_length) { return AudioClip.Create(p_name, p_length); }

	public static GameObject Child(GameObject p_parent, string p_name)
	{
		GameObject go = new GameObject(p_name);
		go.transform.parent = p_parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}
	#endregion

	#region printing
	/// <summary>The one-line state printed after each command.</summary>
	public static string Line()
	{
		string s = "[" + Application.loadedLevelName + " t=" + Time.time.ToString("0.00") + "]";
		if (Application.loadedLevelName != "game" || Game.it == null) return s;
		s += " " + Game.it.state;
		if (Hero.it != null) s += " hero " + Hero.it.state + " energy " + Hero.it.energy.ToString("0.00");
		if (ScoreManager.it != null) s += " score " + ScoreManager.it.score;
		return s + " enemies " + Enemies().Count;
	}

	/// <summary>The `state` command: the game state, the hero, the enemies and the score (positions from the engine's
	/// transform: the scripts' own transform field is set in their Start).</summary>
	public static string State()
	{
		if (Application.loadedLevelName != "game" || Game.it == null) return Line();
		List<string> lines = new List<string> { "game " + Game.it.state + " hits " + Game.it.hitCount };
		Rex rex = Hero.it as Rex;
		if (rex != null)
			lines.Add("hero " + rex.state + " energy " + rex.energy.ToString("0.00") + " level " + rex.level + " special "
				+ rex.specialBar.ToString("0.00") + " weapon " + rex.currentWeapon + " at " + ((Component)rex).transform.position);
		foreach (Enemy e in Enemies())
			lines.Add("enemy " + e.name + " " + e.type + " energy " + e.energy.ToString("0.00") + " at " + ((Component)e).transform.position);
		if (ScoreManager.it != null) lines.Add("score " + ScoreManager.it.score);
		if (EnemiesManager.it != null)
			lines.Add("killed " + EnemiesManager.it.totalKilledEnemies + " in round " + EnemiesManager.it.enemiesKilledInRound
				+ " boss " + EnemiesManager.it.isBossActive);
		return string.Join("\n", lines);
	}

	public static List<Enemy> Enemies()
	{
		return new List<Enemy>(System.Array.ConvertAll(Object.FindObjectsOfType(typeof(Enemy)), o => (Enemy)o));
	}
	#endregion
}
