/*
 * Drives a two-digit hit counter. SetHits clamps the count to 0 to 99, splits it into tens and
 * units frames, and from the second hit on shows the widget with a burst of star, glow and digit
 * tweens. A per-frame listener times how long the counter has gone without a new hit and calls
 * Hide after 20 seconds. Hide fades the container out, then resets every child so the next Show
 * replays the same entry. A rating sprite fades in at 15 hits and swaps texture at 21, 26 and 31.
 */
using UnityEngine;



//__________________________________________________
//
//Hit counter walkthrough. Counts when a player pressed hits buttons correctly.
//__________________________________________________
public class ScreenGameHits : GUIContainer {
	
	private int _hitsNumbers;

	private GUISprite _spriteStar;
	private GUISprite _spriteStar2;
	private GUISprite _spriteGlowFinal;
	private GUISprite _spriteTextHits;
	
	private GUIMovieClip _textDecimal;
	private GUIMovieClip _textUnitario;
    private GUISprite _spriteTextStats;

    /// <summary>
    /// _isShowing gates both the idle timer and SetHits' call to Show, so the entry tweens run once
    /// per appearance and not on every hit.
    /// </summary>
    private bool _isShowing;
    /// <summary>
    /// Seconds since the last counted hit while showing; SetHits resets it to 0, and so does the
    /// idle check after calling Hide.
    /// </summary>
    private float _showTime;

    private float _unidPosXInitial;
	
	 public ScreenGameHits() {			
	    InitializeVariables();					
		
		AddChild(_spriteStar);	
		AddChild(_spriteStar2);	
		AddChild(_spriteGlowFinal);	
		AddChild(_spriteTextHits);	
		AddChild(_textDecimal);	
		AddChild(_textUnitario);	
        AddChild(_spriteTextStats);	
		
		GUIPlacer.Place(_spriteTextStats, HorizontalAlign.LEFT, VerticalAlign.TOP);		
	}
	
	public int hitsNumber {
		get{return _hitsNumbers;}
		set{_hitsNumbers=value;}
	}

	private void InitializeVariables()  
    {
	    this.visible = false;     
        _isShowing = false;
        _showTime = 0;

        // Runs every frame (children's UPDATEs bubble here too, so only the container's own one
        // counts); _showTime is reset in SetHits, so only an idle gap of over 20 s triggers Hide.
        this.AddListener(GUIEventType.UPDATE, (GUIBaseEvent ev)=>{
            if(_isShowing && ev.target == this){
                _showTime += GUIStage.stage.deltaTime;
                if(_showTime > 20f){
                    this.Hide();
                    _showTime = 0f;
                }
            }
        });

		_spriteStar = new GUISprite(GUIManager.GetTexture("hits_glow_star"));
        _spriteStar.relativePivot=new Vector2(0.5f,0.5f);
        _spriteStar.position=new Vector2(34,25);
        // The stars and the centre glow start at zero scale, so they stay invisible until Show
        // tweens them up.
        _spriteStar.scale=Vector2.zero;
		
		_spriteStar2 = new GUISprite(GUIManager.GetTexture("hits_glow_star2"));
        _spriteStar2.relativePivot=new Vector2(0.5f,0.5f);
        _spriteStar2.position=new Vector2(_spriteStar.x,_spriteStar.y);
        _spriteStar2.scale=Vector2.zero;
		
		_spriteGlowFinal = new GUISprite(GUIManager.GetTexture("hits_glow_center"));
        _spriteGlowFinal.relativePivot=new Vector2(0.5f,0.5f);
        _spriteGlowFinal.position=new Vector2(_spriteStar.x,_spriteStar.y);
        _spriteGlowFinal.scale=Vector2.zero;
		
		_spriteTextHits = new GUISprite(GUIManager.GetTexture("text_hits"));
        _spriteTextHits.x = 185f;        
        _spriteTextHits.y = 26f;   
		

		_textDecimal = new GUIMovieClip(string.Empty, GUIManager.GetTexture("numberHits"), 0f, 0, 10, 35, 45);
        _textDecimal.alpha = 0f;   
		_textUnitario = new GUIMovieClip(string.Empty, GUIManager.GetTexture("numberHits"), 0f, 0, 10, 35, 45);
        // The units digit sits one digit-width right of the tens digit; _unidPosXInitial keeps
        // that x minus 2 as the rest position Show returns it to.
        _textUnitario.x = _textDecimal.width;        
        _textUnitario.alpha = 0f;
        _unidPosXInitial = _textUnitario.x-2;
		
        _spriteTextStats = new GUISprite(GUIManager.GetTexture("spAmazing"));
        _spriteTextStats.position = new Vector2(6f,48);       
        _spriteTextStats.alpha = 0f;
        
	}
	
	public void SetHits(int p_number) {
        int HitNumberOLD=_hitsNumbers;
		// Clamped so each digit fits one frame: 123 becomes 99, giving tens 9 and units 9;
		// negatives become 0.
		_hitsNumbers=Mathf.Clamp(p_number,0,99);
		
		int number = _hitsNumbers;
        
        int tens = number/10;
		// Integer division gives the units: 47 gives tens 4 and units 47 - 40 = 7.
		int units = number - (number/10)*10;
       
        _textDecimal.frame= tens;
		_textUnitario.frame= units;
        
        // A single hit does not show the counter; from the second hit on, each call restarts the
        // 20-second idle timer.
        if (_hitsNumbers>1){
            if(!_isShowing){
                this.Show();
            }
            _showTime = 0f;
        }

        // Each rating change fires only on the exact step from the previous value, so a jump over
        // a threshold, such as 13 to 16, skips it.
        if(HitNumberOLD==14 && _hitsNumbers==15){
            TweenManager.Add<float>(_spriteTextStats,"alpha",1,0.3f,0,CubicEase.Out);
        }else if (HitNumberOLD == 20 && _hitsNumbers == 21) {
            _spriteTextStats.texture = GUIManager.GetTexture("spGreat");
        }else if (HitNumberOLD == 25 && _hitsNumbers == 26) {
            _spriteTextStats.texture = GUIManager.GetTexture("spFantastic");
        }else if (HitNumberOLD == 30 && _hitsNumbers == 31) {
            _spriteTextStats.texture = GUIManager.GetTexture("spIncredible");
        }
		
	}

    public float Show(){

        this.visible = true;
        _isShowing = true;

        // Each star has two scale tweens: a quick one up, and a second with a 0.3 delay that
        // shrinks it back to zero while the rotation tween spins it.
        TweenManager.Add<Vector2>(_spriteStar,"scale",new Vector2(1,1),0.15f,0,CubicEase.Out);
        TweenManager.Add<Vector2>(_spriteStar,"scale",Vector2.zero,0.3f,0.3f,CubicEase.In);
        TweenManager.Add<float>(_spriteStar,"rotation",-600,0.6f,0f,LinearEase.Ease);
		
        TweenManager.Add<Vector2>(_spriteStar2,"scale",new Vector2(1.1f,1.1f),0.15f,0,CubicEase.OutBack);
        TweenManager.Add<Vector2>(_spriteStar2,"scale",Vector2.zero,0.3f,0.3f,CubicEase.In);
        TweenManager.Add<float>(_spriteStar2,"alpha",1,0.15f,0,CubicEase.Out);
        TweenManager.Add<float>(_spriteStar2,"rotation",-400,0.6f,0f,LinearEase.Ease);
		
		 TweenManager.Add<Vector2>(_spriteGlowFinal,"scale",new Vector2(1,1),0.4f,0f,CubicEase.OutBack);
		 // The glow keeps spinning for 300 s; Hide cancels this rotation tween when its fade
		 // completes.
		 TweenManager.Add<float>(_spriteGlowFinal,"rotation",10000,300f,0f,LinearEase.Ease);
		
		 // Digits appear after the 0.4 delay, then nudge 15 px left and back for a bounce.
		 TweenManager.Add<float>(_textDecimal,"alpha",1,0.05f,0.4f,CubicEase.Out);
		 TweenManager.Add<float>(_textDecimal,"x",(-15),0.05f,0.5f,LinearEase.Ease);
		 TweenManager.Add<float>(_textDecimal,"x",0,0.05f,0.6f,LinearEase.Ease);
		
		 TweenManager.Add<float>(_textUnitario,"alpha",1,0.05f,0.4f,CubicEase.Out);
		 TweenManager.Add<float>(_textUnitario,"x",_unidPosXInitial-15,0.05f,0.5f,LinearEase.Ease);
		 TweenManager.Add<float>(_textUnitario,"x",_unidPosXInitial,0.05f,0.6f,LinearEase.Ease);

		 // The label slides in to x 73 from 185 on first show, or from 200 after a Hide.
		 TweenManager.Add<float>(_spriteTextHits,"x",73,0.15f,0.4f,CubicEase.OutBack);


        return 0;
    }

    public void Hide(){
        // The resets run in the COMPLETE handler, so the fade-out is seen before the children snap
        // back; alpha is restored to 1 with visible false, because the next Show sets only visible
        // and does not fade the container in.
        TweenManager.Add<float>(this,"alpha",0,0.3f,0,CubicEase.Out).AddListener(TweenEventType.COMPLETE,(TweenEvent evt) =>{
            TweenManager.Cancel(_spriteGlowFinal, "rotation");
            _spriteStar.rotation=0;
            _spriteStar2.alpha=0;
            _spriteStar2.rotation=0;
            _spriteGlowFinal.scale=Vector2.zero;
            _spriteGlowFinal.rotation=0;

            _textDecimal.alpha = 0;
            _textUnitario.alpha = 0;

            _spriteTextHits.x = 200;
            _spriteTextStats.alpha = 0;
            _spriteTextStats.texture = GUIManager.GetTexture("spAmazing");

            alpha=1;

            this.visible = false;

            _isShowing = false;
        });
    }
}
