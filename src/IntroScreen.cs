/*
 * Runs the intro scene: Start builds the backgrounds, text panels, buttons, mask and instruction
 * window and adds them to the stage. The first play button fades to the story background and shows
 * the instruction window and the continue button. Continue brings in the second play button and
 * schedules the text panels. The second play button fades the screen and audio out, then loads
 * scene 1 after one second.
 */
using UnityEngine;

public class IntroScreen : MonoBehaviour
{
	public TextureManager texturesManager;
	
	public GUISprite bg;
	public GUISprite storyBg;
	public GUIButton playButton1;
	public GUIButton playButton2;
	public GUIButton continueButton;
	public GUISprite mascaraPreta;
	public GUISprite instructions;
	public GUISprite fadeSprite;
	public GUISprite text1;
	public GUISprite text2;
	
	public ScreenStartInstruction instructionWindow;
	
	bool firstScreen;
	
	/// <summary>
	/// Length in seconds of most fades in this scene.
	/// </summary>
	float timerChangeWindows = .9f;
	
	void Start ()
	{
		if(Screen.fullScreen) Screen.fullScreen = false;
		
		Vector2 screenResolution = new Vector2(Screen.width, Screen.height);
		
		bg = new GUISprite(texturesManager.GetTextures("introBG"));
		storyBg = new GUISprite(texturesManager.GetTextures("storyBG"));
		storyBg.alpha = 0f;
		
		text1 = new GUISprite(texturesManager.GetTextures("text_2"));
		text2 = new GUISprite(texturesManager.GetTextures("text_1"));
		// Each text's left edge sits 425 px left of center and its top sits 0.6 of its height
		// above center: on a 1024x768 screen, a 200-px-tall text lands at (87, 264).
		text1.position = new Vector2(Screen.width * 0.5f - 425, Screen.height * 0.5f - text1.height*0.6f);
		text2.position = new Vector2(Screen.width * 0.5f - 425, Screen.height * 0.5f - text2.height*0.6f);
		text1.alpha = 0f;
		text2.alpha = 0f;
		
		// Both must run before the AddChild calls below, which add the button fields these methods
		// assign.
		SetupPlayButton();
		SetupContinueButton();
		
		instructions = new GUISprite(texturesManager.GetTextures("instructions"));
		instructions.alpha = 0f;
		
		instructionWindow = new ScreenStartInstruction();
		// Centered horizontally with its bottom 60 px above the screen's bottom; Hide(0f) starts
		// it hidden at once.
		instructionWindow.position = new Vector2(Screen.width * 0.5f - instructionWindow.width * 0.5f, Screen.height - instructionWindow.height - 60f);
		instructionWindow.Hide(0f);
		
		mascaraPreta = new GUISprite(texturesManager.GetTextures("blackdot"));
		mascaraPreta.size = new Vector2(900, 500);
		mascaraPreta.alpha = 0f;
		
		bg.size = screenResolution;
		storyBg.size = screenResolution;
		instructions.size = screenResolution;
		
		GUIStage.stage.AddChild(bg);
		GUIStage.stage.AddChild(storyBg);
		
		GUIStage.stage.AddChild(mascaraPreta);
		
		GUIStage.stage.AddChild(playButton1);
		GUIStage.stage.AddChild(playButton2);
		GUIStage.stage.AddChild(continueButton);
		GUIStage.stage.AddChild(text1);
		GUIStage.stage.AddChild(text2);
		
		GUIStage.stage.AddChild(instructionWindow);
		
	}
	
	void SetupPlayButton () {
		playButton1 = new GUIButton(texturesManager.GetTextures("play"), texturesManager.GetTextures("playOver"));
		playButton1.transitionTime = .09f;
		playButton1.position = new Vector2(Screen.width * 0.5f - playButton1.width * 0.5f, Screen.height - 70);
		
	
		// The first press turns off playButton1's mouse input so the fading button can't fire
		// again, and it sets the mask to 0.8 at once while everything else fades.
		playButton1.AddListener(GUIMouseEventType.MOUSE_DOWN, (GUIBaseEvent ev) => {
			firstScreen = true;
			
			TweenManager.Add (bg, "alpha", 0f, timerChangeWindows, 0f, LinearEase.Ease);
			TweenManager.Add (storyBg, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			
			TweenManager.Add (playButton1, "alpha", 0f, timerChangeWindows, 0f, LinearEase.Ease);
			
			TweenManager.Add (instructions, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			
			continueButton.visible = true;
			TweenManager.Add (continueButton, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			
			playButton1.mouseEnabled = false;
			
			mascaraPreta.alpha = .8f;
			
			
			instructionWindow.Show(timerChangeWindows);
		} );
		
		playButton2 = new GUIButton(texturesManager.GetTextures("play"), texturesManager.GetTextures("playOver"));
		playButton2.transitionTime = .09f;
		playButton2.alpha = 0f;
		// Uses playButton1's width; both buttons are built from the same two textures.
		playButton2.position = new Vector2(Screen.width * 0.5f - playButton1.width * 0.5f, Screen.height - 70);
		
		
		playButton2.AddListener(GUIMouseEventType.MOUSE_DOWN, (GUIBaseEvent ev) => {
			
			// A new full-screen sprite at alpha 0, added after all other children, fades in over
			// the window time.
			fadeSprite = new GUISprite(texturesManager.GetTextures("blackdot"));
			fadeSprite.alpha = 0f;
			fadeSprite.size = new Vector2(Screen.width, Screen.height);
			GUIStage.stage.AddChild(fadeSprite);
			
			TweenManager.Add (fadeSprite, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			// The audio volume fades out over 1 s, the same delay the timer waits before loading.
			TweenManager.Add (audio, "volume", 0f, 1f, 0f, LinearEase.Ease);
			
			Timer.TimedFunction(1f, delegate(){
				GUIStage.stage = null;
				Application.LoadLevel(1);
			});
			
		} );
	}
	
	void SetupContinueButton () {
		continueButton = new GUIButton(texturesManager.GetTextures("continue"), texturesManager.GetTextures("continueOver"));
		continueButton.alpha = 0f;
		continueButton.visible = false;
		continueButton.transitionTime = .09f;
		continueButton.position = new Vector2(Screen.width * 0.5f - continueButton.width * 0.5f, Screen.height - 67);
		
		
		// Reacts to a full click, unlike the play buttons, which react on MOUSE_DOWN.
		continueButton.AddListener(GUIMouseEventType.MOUSE_CLICK, (GUIBaseEvent ev) => {
			TweenManager.Add (instructions, "alpha", 0f, timerChangeWindows, 0f, LinearEase.Ease);
			TweenManager.Add (storyBg, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			TweenManager.Add (playButton2, "alpha", 1f, timerChangeWindows, 0f, LinearEase.Ease);
			
			TweenManager.Add (continueButton, "alpha", 0f, timerChangeWindows, 0f, LinearEase.Ease);
			
			TweenManager.Add (mascaraPreta, "alpha", 0f, 1f, 0f, LinearEase.Ease);
			
			// TEXT 1
			TweenManager.Add (text1, "alpha", 1f, timerChangeWindows, 1.4f, LinearEase.Ease);
			// Delays count from the click: text1 is fully shown from 2.3 s, starts fading at 5.4 s
			// and is gone at 6.3 s, just before text2 starts at 6.4 s.
			TweenManager.Add (text1, "alpha", 0f, timerChangeWindows, 5.4f, LinearEase.Ease);
			
			
			// TEXT 2
			TweenManager.Add (text2, "alpha", 1f, timerChangeWindows, 6.4f, LinearEase.Ease);
			TweenManager.Add (text2, "alpha", 1f, timerChangeWindows, 8.4f, LinearEase.Ease);
			
			// Turned off so further clicks on the fading button do nothing.
			continueButton.mouseEnabled = false;
			
			instructionWindow.Hide(.4f);
		} );
	}
	
	void OnGUI () {
		GUIStage.Display();
	}
}
