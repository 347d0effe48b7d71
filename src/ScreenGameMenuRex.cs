using UnityEngine;

/// <summary>
/// Classe que gerencia o menu do rex na tela do game
/// </summary>
public class ScreenGameMenuRex : GUIContainer
{
	/*-----------------------------------------------------------------------------------*/
	//ATTRIBUTES
	private GUISprite _fdoMenu;							
	private GUISprite _barraNewLife;					
	private GUISprite _barraLife;						
	private GUISprite _barraLifeMorrendo; 				
	private GUISprite _background;						
	private GUITextField _textLevel;					
	private GUISprite _circleNewLevel;					
	private GUISprite _circleNewLevelGlow;				
	private GUISprite _faceRex;							

	public int _levelNumber;

	public float _lifeValue;

	public float _levelCircleValue;

	private bool _specialOn;					
	private bool _startSpecial;					

	private float _delayToStartGlowChage = 0.4f;
	private float _timeGlowChange = 0.4f;

	private bool _isDying;						
	private bool _startRedBar;					
	private float _timeRedBar = 0.1f;


	/*-----------------------------------------------------------------------------------*/
	//CONSTRUCTS

	public ScreenGameMenuRex() : base() {
		// Fields are null until InitializeVariables runs, so it must come before the AddChild
		// calls.
		InitializeVariables();
		
		/*-------------------------*/
		
		AddChild(_fdoMenu);
		AddChild(_barraNewLife);
		AddChild(_barraLife);
		AddChild(_barraLifeMorrendo);
		AddChild(_background);
		AddChild(_textLevel);
		AddChild(_circleNewLevel);
		AddChild(_circleNewLevelGlow);
		AddChild(_faceRex);
	}

	/*-----------------------------------------------------------------------------------*/
	//GETTERS AND SETTERS

	public int levelNumber {
		get { return _levelNumber; }
		set { _levelNumber = value; }
	}
	
	public float lifeValue {
		get { return _lifeValue; }
		set { _lifeValue = value; }
	}	
	
	public float levelCircleValue {
		get { return _levelCircleValue; }
		set { _levelCircleValue = value; }
	}
	
	/*-----------------------------------------------------------------------------------*/
	//METHODS

	private void InitializeVariables() {
		_fdoMenu = new GUISprite( GUIManager.GetTexture("background_level_fdo") );
		_fdoMenu.position	= new Vector2(102f, 30f);

		_barraNewLife = new GUISprite( GUIManager.GetTexture("level_barra_new_life") );
		_barraNewLife.position	= new Vector2(105f, 32f);
		_barraNewLife.width		= 166;
		
		_barraLife = new GUISprite( GUIManager.GetTexture("level_barra_life") );
		_barraLife.position	= new Vector2(105f, 32f);
		_barraLife.width	= 166;
		
		_barraLifeMorrendo = new GUISprite( GUIManager.GetTexture("level_barra_life_end") );
		_barraLifeMorrendo.position	= new Vector2(105f, 32f);
		_barraLifeMorrendo.width	= 166;
		_barraLifeMorrendo.alpha	= 0.0f;
		
		_background = new GUISprite( GUIManager.GetTexture("background_level") );
		
		_textLevel = new GUITextField();
		_textLevel.text	 		= "Level 01";
		_textLevel.font	 		= GUIManager.GetFont("21ST_13");
		_textLevel.color		= new Color(0.8f, 0.8f, 0.8f, 1f);
		_textLevel.position		= new Vector2(101, 51);
		
		_circleNewLevel = new GUISprite( GUIManager.GetTexture("level_circle_level") );
		_circleNewLevel.relativePivot = new Vector2(0.5f, 0.5f); 
		// With the pivot at the sprite centre, this position is the circle's centre: half its size
		// plus a 10,9 offset.
		_circleNewLevel.position	= new Vector2(_circleNewLevel.width * 0.5f + 10, _circleNewLevel.height * 0.5f + 9);
		// The circle starts at scale 0 and grows with the level progress in SetLevelCircle.
		_circleNewLevel.scale		= new Vector2(0, 0);
		
		_circleNewLevelGlow = new GUISprite( GUIManager.GetTexture("level_circle_level_glow") );
		_circleNewLevelGlow.relativePivot = new Vector2(0.5f, 0.5f);
		_circleNewLevelGlow.position	= _circleNewLevel.position;
		_circleNewLevelGlow.alpha		= 0;
		
		// This per-frame listener drives two repeating loops: the glow pulse while the level
		// circle is full, and the red-bar blink while life is low.
		this.AddListener(GUIEventType.UPDATE, delegate(GUIBaseEvent ev) 
		{
			// Clearing _startSpecial below queues only one pair of tweens per cycle. The COMPLETE
			// handler re-arms it, so the glow fades in over 0.4s, fades out over the next 0.4s,
			// and repeats while _specialOn stays true.
			if(_specialOn && _startSpecial) {
				TweenManager.Add<float>(_circleNewLevelGlow, "alpha", 1, _timeGlowChange, 
										0, CubicEase.Out );
				
				TweenManager.Add<float>(_circleNewLevelGlow, "alpha", 0, _timeGlowChange, 
										_timeGlowChange, CubicEase.In ).AddListener(
											TweenEventType.COMPLETE, delegate(TweenEvent evt) 
											{
												_startSpecial = true;
											});	
				
				_startSpecial = false;
			}	
			
			// The flag is cleared first so only one blink is queued. The red bar reaches alpha 1
			// in 0.1s and drops to 0.2 over the next 0.1s. Completion re-arms the flag, so
			// blinking continues only while _isDying stays true; after that it clears the red bar.
			if(_isDying && _startRedBar) {
				_startRedBar = false;
				
				TweenManager.Add<float>(_barraLifeMorrendo, "alpha", 1, _timeRedBar, 
										0, CubicEase.Out );
				
				TweenManager.Add<float>(_barraLifeMorrendo, "alpha", 0.2f, _timeRedBar, 
										_timeRedBar, CubicEase.In ).AddListener(
											TweenEventType.COMPLETE, delegate(TweenEvent evt) 
											{
												_startRedBar = true;
												if(!_isDying) _barraLifeMorrendo.alpha = 0;
											});	
			}
			
			
		});
		
		_faceRex = new GUISprite( GUIManager.GetTexture("face_rex") );
		_faceRex.position	= new Vector2(19, 8);
		
		_specialOn = false;
		_startSpecial = false;
		
		// Starts full, so the first SetLife call compares against 1.
		lifeValue = 1;		
	}
	
	/// <summary>
	/// Seta a barra de vida
	/// </summary>
	public void SetLife(float p_value) {
		// The old value is read before clamping so the code can tell whether life went down or up.
		float _oldValue = lifeValue;			//guarda o valor anterior

		_lifeValue = Mathf.Clamp(p_value, 0, 1);	//Teste do valor
		
		// On a loss, the main and red bars shrink at once over 0.3s. The new-life bar waits 0.4s
		// before following, which leaves the lost chunk visible for a moment. Example: going from
		// 1 to 0.5 shrinks the width from 166 to 83.
		if(_lifeValue < _oldValue) {
			TweenManager.Add<float>(_barraLife, "width", lifeValue * 166, 0.3f, 
									0.0f, CubicEase.Out );
			TweenManager.Add<float>(_barraLifeMorrendo, "width", lifeValue * 166, 0.3f, 
									0.0f, CubicEase.Out );
			TweenManager.Add<float>(_barraNewLife, "width", lifeValue * 166, 0.5f, 
									0.4f, CubicEase.Out);
		} else {
			// On a gain, any pending shrink on the new-life bar is cancelled. It then grows first,
			// and the main and red bars catch up after 0.5s.
			TweenManager.Cancel(_barraNewLife);	
			
			TweenManager.Add<float>(_barraNewLife, "width", lifeValue * 166, 0.4f, 
									0.0f, CubicEase.Out );
			TweenManager.Add<float>(_barraLife, "width", lifeValue * 166, 0.6f, 
									0.5f, CubicEase.Out );
			TweenManager.Add<float>(_barraLifeMorrendo, "width", lifeValue * 166, 0.6f, 
									0.5f, CubicEase.Out );
		}
		
		// Below 30% the red blink is armed. It is only armed when not already dying, so a running
		// cycle is not restarted. At 30% or more, _isDying is cleared and the loop stops after its
		// current cycle, which clears the red bar.
		if(_lifeValue < 0.3f) {
			if(!_isDying) {
				_isDying = true;
				_startRedBar = true;
			}
		} else {
			_isDying = false;
		}
	}

	/// <summary>
	/// Seta o circulo do level
	/// </summary>
	public void SetLevelCircle(float p_value) {
		levelCircleValue = Mathf.Clamp(p_value, 0, 1);
		
		TweenManager.Add<Vector2>(_circleNewLevel, "scale", new Vector2(levelCircleValue, levelCircleValue),
										0.4f, 0.0f, CubicEase.Out );

		// A full circle starts the glow pulse (a running one is left to its cycle) and an empty one
		// stops it. Values in between leave the pulse state as it was.
		if(levelCircleValue == 1) {
			if(!_specialOn) _startSpecial = true;
			_specialOn = true;
		}else if(levelCircleValue <= 0) {
			_startSpecial = false;
			_specialOn = false;
		}
	}
	
	/// <summary>
	/// Only _specialOn is cleared, so the glow stops re-queuing after its current pulse. The circle
	/// shrinks to zero over 2s.
	/// </summary>
	public void CancelAnimationLevelUp() {
		_specialOn = false;
	
		TweenManager.Add<Vector2>(_circleNewLevel, "scale", new Vector2(0, 0),
		 								2, 0.0f, CubicEase.In );
	}

	/// <summary>
	/// Seta o numero do level
	/// </summary>
	public void SetLevelNumber(int p_level) {
		// Clamped to two digits to fit the format, e.g. 7 shows as "Level 07" and 150 as "Level
		// 99".
		_levelNumber = Mathf.Clamp(p_level, 0, 99);
		
		_textLevel.text	 =  string.Format("Level {0:00}", _levelNumber);		
	}
	
	/*------------------------------------------------------------*/
	
	public float Show() {
		visible = true;
		
		return 0;
	}
	
	public void Hide() {
		visible = false;
	}
	
	/*-----------------------------------------------------------------------------------*/
	//EVENT CALLBACKS
	
	private void OnUpdate(GUIBaseEvent ev) 
	{
		if(_specialOn && _startSpecial) {
			TweenManager.Add<float>(_circleNewLevelGlow, "alpha", 1, _timeGlowChange, 
									0, CubicEase.Out );
			
			TweenManager.Add<float>(_circleNewLevelGlow, "alpha", 0, _timeGlowChange, 
									_timeGlowChange, CubicEase.In ).AddListener(
										TweenEventType.COMPLETE, delegate(TweenEvent evt) 
										{
											_startSpecial = true;
										});	
			
			_startSpecial = false;
		}
		
		if(_isDying && _startRedBar) {
			_startRedBar = false;
			
			TweenManager.Add<float>(_barraLifeMorrendo, "alpha", 1, _timeRedBar, 
									0, CubicEase.Out );
			
			TweenManager.Add<float>(_barraLifeMorrendo, "alpha", 0.2f, _timeRedBar, 
									_timeRedBar, CubicEase.In ).AddListener(
										TweenEventType.COMPLETE, delegate(TweenEvent evt) 
										{
											_startRedBar = true;
											if(!_isDying) _barraLifeMorrendo.alpha = 0;
										});	
		}
	}
}
