/*
 * Keeps scene-wide GUI lookups and wiring: Awake stores the instance in the static it and indexes
 * the inspector texture and font arrays by asset name. In the "game" level it also adds the game
 * screen and then the fade sprite to the stage. Start subscribes to game events so that state
 * changes show or hide the HUD, and OnGUI draws the stage only in that level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public static GUIManager it;
	public Texture2D[] publicTextures;
	public Font[] publicFonts;
	
	static Dictionary<string,Texture2D> dictTextures;
	static Dictionary<string,Font> dictFonts;
	
	#region ================= SCREENS =================
	static ScreenGame _screenGame;
	public static ScreenGame screenGame {
		get {
			if (_screenGame == null) _screenGame = new ScreenGame();
			return _screenGame;
		}
		set {
			_screenGame = value;
		}
	}
	#endregion ================= /SCREENS =================
	
	/// <summary>
	/// Needs Awake to have filled the dictionary; an unknown name logs an error and returns null.
	/// </summary>
	public static Texture2D GetTexture(string p_texName){
		if (dictTextures.ContainsKey(p_texName)) {
			return dictTextures[p_texName];
		} else {
			Debug.LogError(string.Format("Texture {0} não encontrada!", p_texName));
			return null;
		}
	}
	
	/// <summary>
	/// Unlike GetTexture, a missing font returns null without logging.
	/// </summary>
	public static Font GetFont(string p_fontName){
		if (dictFonts.ContainsKey(p_fontName)) {
			return dictFonts[p_fontName];
		} else {
			return null;
		}
	}
	
	#region ================= GUI Fade =================
	GUISprite _fadeSprite;
	public GUISprite fadeSprite {
		get {
			// Created on first use from "blackdot", so the texture lookup must already be built.
			if (_fadeSprite == null) _fadeSprite = new GUISprite(GetTexture("blackdot"));
			return _fadeSprite;
		}
	}
	#endregion ================= GUI Fade =================
	

	#region ================= UNITY METHODS =================
	void Awake(){
		
		it = this;
		
		// Transforma todas as texturas do array em textures do Dictionary
		dictTextures = new Dictionary<string, Texture2D>();
		// Null slots are skipped, but two assets with the same name make Add throw.
		for (int i = 0; i < publicTextures.Length; i++) {
			if (publicTextures[i] != null)
				dictTextures.Add(publicTextures[i].name, publicTextures[i]);
		}
		
		
		// Transforma todas as fonts do array em fonts do Dictionary
		dictFonts = new Dictionary<string, Font>();
		for (int i = 0; i < publicFonts.Length; i++) {
			if (publicFonts[i] != null) dictFonts.Add(publicFonts[i].name, publicFonts[i]);
		}
		
		// Instantiate Screens
		if ( Application.loadedLevelName == "game") {
			
			GUIStage.stage.AddChild(screenGame);
			GUIStage.stage.AddChild(fadeSprite);
		}
	}
	
	void Start(){
		
		if(Application.loadedLevelName == "game") {
			Game.it.eventSystem.AddListener(EventListener);
		}
	}
	
	void OnGUI(){
		if ( Application.loadedLevelName == "game"){
			GUIStage.Display();
		}
	}
	
	#endregion ================= /UNITY METHODS =================
	
	
	#region ================= EVENT LISTENER =================
	/// <summary>
	/// args[0] carries the new state: IN_GAME shows the screen, and any other state hides only the
	/// HUD panels; other events are ignored.
	/// </summary>
	void EventListener(Events ev, System.Object[] args){
		switch (ev){
			case Events.STATE_CHANGED:
				GameStates newState = (GameStates)args[0];
				switch (newState) {
					case GameStates.IN_GAME:
						screenGame.Show();
						break;
					default:
						screenGame.HideHud();
						break;
					}
				
				break;
		}
	}
	#endregion ================= EVENT LISTENER  =================
	
	#region ================= CALLBACKS =================
	/// <summary>
	/// p_color is the target alpha, so Fade(1f, 0.5f, 0f) tweens the sprite to alpha 1 over half a
	/// second; the size is reset on each call to match the current screen.
	/// </summary>
	public void Fade(float p_color, float p_time, float p_delay){
		fadeSprite.size = new Vector2(Screen.width, Screen.height);
		TweenManager.Add<float>(fadeSprite, "alpha", p_color, p_time, p_delay, LinearEase.Ease);
	}
	#endregion ================= /CALLBACKS =================
}
