/*
 * Plays timed text overlays on the game screen from tweens and timers. SpecialReady slides one
 * banner in and blinks it for six seconds, while StartTextVanKleiss and StartTextWolf burst a
 * shared splash sprite behind a centered text sprite and reset the splash seven seconds later.
 * Setting width or height moves the three centered sprites to the middle of that size; the banner
 * is not moved by them.
 */
using UnityEngine;

/// <summary>
/// Classe da textos de transição entre das screens
/// </summary>
public class ScreenTextScreens : GUIContainer
{
	/*-----------------------------------------------------------------------------------*/
	//ATTRIBUTES
	private GUISprite _spSpecialReady;			
	private GUISprite _spSplashBackgroundText;	
	private GUISprite _spTextAtackVanKleiss;	
	private GUISprite _spWolf;					

	/*-----------------------------------------------------------------------------------*/
	//CONSTRUCTS

	public ScreenTextScreens() : base() {
		InitializeVariables();
		
		/*-------------------------*/
		
		AddChild(_spSpecialReady);	
		AddChild(_spSplashBackgroundText);	
		AddChild(_spTextAtackVanKleiss);	
		AddChild(_spWolf);	
		
		GUIPlacer.Place(_spSpecialReady, HorizontalAlign.LEFT, VerticalAlign.TOP);
	}
	
	/*-----------------------------------------------------------------------------------*/
	//GETTERS AND SETTERS

	public override float width {
		get { return base.width; }
		set {
			base.width = value;
			
			_spSplashBackgroundText.x = value * 0.5f;
			_spTextAtackVanKleiss.x = value * 0.5f;
			_spWolf.x = value * 0.5f;
			
		}
	}
	
	public override float height {
		get { return base.height; }
		set {
			base.height = value;
			
			_spSplashBackgroundText.y = value * 0.5f;
			_spTextAtackVanKleiss.y = value * 0.5f;
			_spWolf.y = value * 0.5f;
		}
	}
	
	/*-----------------------------------------------------------------------------------*/
	//METHODS

	private void InitializeVariables() {
		_spSpecialReady = new GUISprite( GUIManager.GetTexture("special_ready") );
		_spSpecialReady.position 	= new Vector2(111, 90);
		_spSpecialReady.alpha = 0;
		// The 111 x from position is replaced with minus the sprite's width, the same value
		// SpecialReady restores at 6 s.
		_spSpecialReady.x = -_spSpecialReady.width;
		
		_spSplashBackgroundText = new GUISprite( GUIManager.GetTexture("splashTexts") );
		// Center pivots make the scale tweens grow these sprites outward from the point that the
		// width and height setters set.
		_spSplashBackgroundText.relativePivot = new Vector2(0.5f, 0.5f);
		_spSplashBackgroundText.scale = new Vector2(0, 0);
		
		_spTextAtackVanKleiss = new GUISprite( GUIManager.GetTexture("textAttackVanKleiss") );
		_spTextAtackVanKleiss.relativePivot = new Vector2(0.5f, 0.5f);
		_spTextAtackVanKleiss.scale = new Vector2(0, 0);
		_spTextAtackVanKleiss.alpha = 0;
		
		_spWolf = new GUISprite( GUIManager.GetTexture("textBiowolfHas") );
		_spWolf.relativePivot = new Vector2(0.5f, 0.5f);
		_spWolf.scale = new Vector2(0, 0);
		_spWolf.alpha = 0;
	}
	
	public void SpecialReady() {
		// Six blinks: alpha rises over 0.5 s at each whole second from 0 to 5 and falls over 0.5 s
		// at each half second, so the last fade ends at 6 s.
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 0, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 0.5f, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 1, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 1.5f, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 2, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 2.5f, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 3, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 3.5f, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 4, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 4.5f, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 1, 0.5f, 5, CubicEase.Out );
		TweenManager.Add<float>(_spSpecialReady, "alpha", 0, 0.5f, 5.5f, CubicEase.Out );
		
		TweenManager.Add<float>(_spSpecialReady, "x", 111, 0.35f, 
								0.0f, ElasticEase.OutSmall );
		// At 6 s, when the last fade has ended, the banner is moved back from 111 to minus its
		// width; that width is read now, when the method is called.
		Timer.TimedAttrib(6f, _spSpecialReady, "x", -_spSpecialReady.width);
	}
	
	public void StartTextVanKleiss() {
		_spSplashBackgroundText.alpha = 1;
		// The splash grows to 14 times its size over 4 s while fading from 1 to 0 over the first 2
		// s; the text appears from 0.1 s to 0.6 s and fades out from 3.4 s to 3.8 s.
		TweenManager.Add<Vector2>(_spSplashBackgroundText, "scale", new Vector2(14,14), 4, 0.0f, CubicEase.Out );
		TweenManager.Add<Vector2>(_spTextAtackVanKleiss, "scale", new Vector2(1, 1), 0.5f, 0.1f, CubicEase.Out );
		TweenManager.Add<float>(_spTextAtackVanKleiss, "alpha", 1, 0.5f, 0.1f, CubicEase.Out );
		TweenManager.Add<float>(_spSplashBackgroundText, "alpha", 0, 2, 0.0f, CubicEase.Out );
		TweenManager.Add<float>(_spSplashBackgroundText, "alpha", 0, 1, 3.4f, CubicEase.Out );
		TweenManager.Add<float>(_spTextAtackVanKleiss, "alpha", 0, 0.4f, 3.4f, CubicEase.Out );
		
		// Seven seconds is after every tween above ends, and restoring scale 0 and alpha 1 puts
		// the splash back in the state this method sets at its start.
		Timer.TimedAttrib(7f, _spSplashBackgroundText, "scale", new Vector2(0,0));
		Timer.TimedAttrib(7f, _spSplashBackgroundText, "alpha", 1f);
	}
	
	public void StartTextWolf() {
		// This runs the same timings as StartTextVanKleiss on the same splash sprite, so both
		// sequences add tweens and a 7 s reset to that one sprite.
		_spSplashBackgroundText.alpha = 1;
		TweenManager.Add<Vector2>(_spSplashBackgroundText, "scale", new Vector2(14,14), 4, 0.0f, CubicEase.Out );
		TweenManager.Add<Vector2>(_spWolf, "scale", new Vector2(1, 1), 0.5f, 0.1f, CubicEase.Out );
		TweenManager.Add<float>(_spWolf, "alpha", 1, 0.5f, 0.1f, CubicEase.Out );
		TweenManager.Add<float>(_spSplashBackgroundText, "alpha", 0, 2, 0.0f, CubicEase.Out );
		TweenManager.Add<float>(_spSplashBackgroundText, "alpha", 0, 1, 3.4f, CubicEase.Out );
		TweenManager.Add<float>(_spWolf, "alpha", 0, 0.4f, 3.4f, CubicEase.Out );
		
		Timer.TimedAttrib(7f, _spSplashBackgroundText, "scale", new Vector2(0,0));
		Timer.TimedAttrib(7f, _spSplashBackgroundText, "alpha", 1f);
	}
	
	/*------------------------------------------------------------*/
	
	public float Show() {
		visible = true;
		return 0;
	}
	
	public void Hide() {
		visible = false;
	}
}
