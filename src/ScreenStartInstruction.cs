/*
 * Shows an instruction window that fades in and out as a whole. The image and title are children
 * of the window sprite, so they are placed relative to it, and width and height report the
 * window's size.
 */
using UnityEngine;

/// <summary>
/// Classe que gerencia a tela de instruçoes do inicio do jogo
/// </summary>
public class ScreenStartInstruction : GUIContainer
{
	private GUISprite _backgroundWindow;
	private GUISprite _imageInstructions;
	private GUISprite _spriteTextTitle;
	
	/*-----------------------------------------------------------------------------------*/
	//CONSTRUCTS

	public ScreenStartInstruction() : base() {
		InitializeVariables();

		/*-------------------------*/
		
		AddChild(_backgroundWindow);	
		_backgroundWindow.AddChild(_imageInstructions);
		_backgroundWindow.AddChild(_spriteTextTitle);
	}
	
	public override float width {
		get { return _backgroundWindow.width;}
		set { base.width = value;}
	}
	
	public override float height {
		get { return _backgroundWindow.height;}
		set { base.height = value;}
	}
	
	private void InitializeVariables() {
		visible	= false;
		
		_backgroundWindow 		= new GUISprite(GUIManager.GetTexture("instructions_window"));
		_imageInstructions	 	= new GUISprite(GUIManager.GetTexture("instructions_content0"));	
		_imageInstructions.position  = new Vector2(85, 68);
		
		_spriteTextTitle = new GUISprite(GUIManager.GetTexture("sprite_text_instructions"));
	
		_spriteTextTitle.position = new Vector2 (325,36);
		
		// Starting at alpha 0 while hidden lets Show fade in from nothing.
		alpha = 0;
	}

	/*-----------------------------------------------------------------------------------*/
	//METHODS

	public float Hide(float p_time) {
		TweenManager.Add<float>(this, "alpha", 0, p_time, 0.0f, LinearEase.Ease );
		// The container is hidden only once the fade of p_time seconds has run.
		Timer.TimedAttrib(p_time, this, "visible", false);
		return 1;
	}
	
	public void Show(float p_time) {
		// Visibility is set first so the fade is seen from its start.
		visible = true;
		TweenManager.Add<float>(this, "alpha", 1, p_time, 0.0f, LinearEase.Ease );
	}
}
