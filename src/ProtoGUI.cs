/*
 * Exercises the game HUD: it shows the screen and sets a level number and points at once. It then
 * schedules further ScreenGame calls by method name, each with a delay in seconds and at most one
 * argument.
 */
using UnityEngine;

public class ProtoGUI : MonoBehaviour {
	void Start () {
		
		GUIManager.screenGame.Show();
		
		GUIManager.screenGame.SetLevelNumber(74);
		
		// Method names are plain strings, so renaming a ScreenGame method isn't caught by the
		// compiler.
		Timer.TimedFunction (3, GUIManager.screenGame, "SetCircleLevel", .3f);
		Timer.TimedFunction (5, GUIManager.screenGame, "SetCircleLevel", .6f);
		Timer.TimedFunction (7, GUIManager.screenGame, "SetCircleLevel", 1f);
		
		// Runs after the last SetCircleLevel call at 7 s.
		Timer.TimedFunction (10, GUIManager.screenGame, "CancelAnimationLevelUp");
		
		Timer.TimedFunction (3, GUIManager.screenGame, "SetLifeSlider", .9f);
		Timer.TimedFunction (5, GUIManager.screenGame, "SetLifeSlider", .95f);
		
		Timer.TimedFunction (2, GUIManager.screenGame, "SetWeapon", 1);
		Timer.TimedFunction (4, GUIManager.screenGame, "SetWeapon", 3);
		
		// The one-second mark triggers NewLevel, SetHits, ShowGameOver, SpecialReady and
		// StartTextWolf, so several panels animate together.
		Timer.TimedFunction (1, GUIManager.screenGame, "NewLevel");
		Timer.TimedFunction (3, GUIManager.screenGame, "NewLevel");
		
		GUIManager.screenGame.SetPoints(85212);
		
		Timer.TimedFunction (6, GUIManager.screenGame, "ComboUnlocked", 5);

		Timer.TimedFunction (0, GUIManager.screenGame, "SetHits", 14);
		Timer.TimedFunction (1, GUIManager.screenGame, "SetHits", 15);
		Timer.TimedFunction (5, GUIManager.screenGame, "SetHits", 20);
		Timer.TimedFunction (6, GUIManager.screenGame, "SetHits", 21);
		Timer.TimedFunction (8, GUIManager.screenGame, "SetHits", 24);
		Timer.TimedFunction (9, GUIManager.screenGame, "SetHits", 25);
		
		
		Timer.TimedFunction (5, GUIManager.screenGame, "SetHits", 20);
		Timer.TimedFunction (6, GUIManager.screenGame, "SetHits", 21);
		
		Timer.TimedFunction (1, GUIManager.screenGame, "ShowGameOver", 787487);
		
		Timer.TimedFunction (1, GUIManager.screenGame, "SpecialReady");
		
		Timer.TimedFunction (1, GUIManager.screenGame, "StartTextWolf");
		Timer.TimedFunction (9, GUIManager.screenGame, "StartTextVanKleiss");
	}
}
