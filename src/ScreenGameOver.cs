/*
 * Shows an end-of-round overlay: a dimmed backdrop, messages, a six-digit score and a play-again
 * button, laid out around the stage centre and re-laid out whenever the stage resizes. Show fades
 * the container in and writes the score digits through SetPoints. Pressing the button fades a
 * black sprite over everything and, 0.8 s later, clears the stage and screen references and
 * reloads the game scene.
 */
using UnityEngine;



public class ScreenGameOver : GUIContainer  {

    private GUISprite _spBlackBackground;
    private GUISprite _spTextGoodWork;
    private GUISprite _spTextScore;
    private GUISprite _spTextCanYouDo;

    private GUIButton _btPlayAgain;

	private int _points;

    private GUIMovieClip _firstPoint;
    private GUIMovieClip _secondPoint;
    private GUIMovieClip _thirdPoint;
    private GUIMovieClip _fortPoint;
    private GUIMovieClip _fivePoint;
    private GUIMovieClip _sixPoint;

    private GUISprite _fadeSprite;

    /// <summary>
    /// Set on the first button press, so repeated presses cannot queue more than one scene reload.
    /// </summary>
    private bool loaded;

	public ScreenGameOver() {
	    this.InitializeVariables();	

	    loaded = false;

        // The width and height setters place every child, so this listener re-centres the layout
        // on each stage resize.
        this.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent ev) {
        	this.width = this.stage.width;

            this.height = this.stage.height;
        });
	

		 AddChild(_spBlackBackground);
		 AddChild(_spTextGoodWork);
		 AddChild(_spTextScore);
		 AddChild(_spTextCanYouDo);

         AddChild(_btPlayAgain);

		 AddChild(_firstPoint);

		 // The other five digit clips are children of _firstPoint, so moving _firstPoint moves the
		 // whole number; each sits 20 px right of the one before.
		 _firstPoint.AddChild(_secondPoint);
		 _firstPoint.AddChild(_thirdPoint);
		 _firstPoint.AddChild(_fortPoint);
		 _firstPoint.AddChild(_fivePoint);
		 _firstPoint.AddChild(_sixPoint);

         AddChild(_fadeSprite);

        GUIPlacer.Place(_firstPoint, HorizontalAlign.CENTER, VerticalAlign.CENTER);
	}

    public override float width {
        get {
            return base.width;
        }

        set {
            base.width = value;
            _spBlackBackground.width = value;

            _spTextGoodWork.x = (value/2) - _spTextGoodWork.width/2;
            _spTextScore.x = (value/2) - _spTextScore.width/2 - 62;
            _spTextCanYouDo.x = (value/2) - _spTextCanYouDo.width/2;
            _btPlayAgain.x = (value/2) - _btPlayAgain.width/2;

            // _firstPoint, 18 px left of centre, is the left edge of the six-digit row.
            _firstPoint.x = (value/2) - 18;
            _fadeSprite.width = value;
        }
    }

    public override float height {
        get {
            return base.height;
        }

        set {
            base.height = value;
            _spBlackBackground.height = value;

            _spTextGoodWork.y = (value/2) - _spTextGoodWork.height/2 - 70;
            _spTextScore.y = (value/2) - _spTextScore.height/2 + 30;
            _spTextCanYouDo.y = (value/2) - _spTextCanYouDo.height/2 + 90;
            _btPlayAgain.y = (value/2) + 110;

            _firstPoint.y = (value/2) + 15;
            _fadeSprite.height = value;
        }
    }

    public int points {
        get {
            return _points;
        }
        set {
            _points = value;
        }
    }

	private void InitializeVariables() {
        alpha = 0;

        _spBlackBackground = new GUISprite(GUIManager.GetTexture("blackdot"));
        _spBlackBackground.alpha = 0.8f;

        _spTextGoodWork = new GUISprite(GUIManager.GetTexture("gameOver_spTextGoordWork"));
        _spTextScore = new GUISprite(GUIManager.GetTexture("gameOver_spTextScore"));
        _spTextCanYouDo = new GUISprite(GUIManager.GetTexture("gameOver_spTextCanYouDo"));

        _btPlayAgain = new GUIButton(GUIManager.GetTexture("gameOver_btPlayAgain_normal"),GUIManager.GetTexture("gameOver_btPlayAgain_over"));
        _btPlayAgain.transitionTime = 0.1f;

        _btPlayAgain.AddListener(GUIMouseEventType.MOUSE_DOWN, delegate(GUIBaseEvent ev) {
        	TweenManager.Add<float>(_fadeSprite, "alpha", 1,0.8f,0,CubicEase.Out);
			if(!loaded){
				 loaded=true;
					// The 0.8 s wait matches the fade tween above, so the screen is black when the
					// scene reloads.
					Timer.TimedFunction(0.8f,()=>{
	        		GUIStage.stage=null;
					GUIManager.screenGame=null;
					Application.LoadLevel("game");
		        	});
			}
		});
		int digitSpacing = 20; 

        _firstPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0, 10, 31, 31);

		_secondPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0,10, 31, 31);
		_secondPoint.x=digitSpacing;

		_thirdPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0, 10, 31, 31);
		_thirdPoint.x=digitSpacing*2;

		_fortPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0, 10, 31, 31);
		_fortPoint.x=digitSpacing*3;

		_fivePoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0, 10, 31, 31);
		_fivePoint.x=digitSpacing*4;

		_sixPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"), 0f, 0, 10, 31, 31);
		_sixPoint.x=digitSpacing*5;

        _fadeSprite = new GUISprite(GUIManager.GetTexture("blackdot"));
        _fadeSprite.alpha = 0;
        // Sized to the screen at creation; the width and height setters later resize it to the
        // stage.
        _fadeSprite.size = new Vector2(Screen.width,Screen.height);
        
	}

	public void SetPoints(int p_number) {
		// Clamped to six digits; number1 to number6 are decimal digits from units upward. For
		// 4071: number1 = 1, number2 = (4071 - 4000 - 1) / 10 = 7, number3 = (4071 - 4000 - 71) /
		// 100 = 0, number4 = (4071 - 0 - 71) / 1000 = 4, and the rest 0.
		_points=Mathf.Clamp(p_number,0,999999);
		int number1 = _points - (_points/10)*10;
		int number2 = (_points - (_points/100)*100 - _points%10) / 10;
		int number3 = (_points - (_points/1000)*1000 - _points%100) / 100;
		int number4 = (_points - (_points/10000)*10000 - _points%1000) / 1000;
		int number5 = (_points - (_points/100000)*100000 - _points%10000) / 10000;
		int number6 = (_points - (_points/1000000)*1000000 - _points%100000) / 100000;

		// The leftmost clip, _firstPoint, gets the hundred-thousands digit and _sixPoint gets the
		// units, so leading zeros are shown.
		_sixPoint.frame= number1;
		_fivePoint.frame= number2;
		_fortPoint.frame= number3;
		_thirdPoint.frame= number4;
		_secondPoint.frame= number5;
		_firstPoint.frame= number6;
		

	}

    /// <summary>
    /// Hides at once, with no tween.
    /// </summary>
    public float Hide() {
        visible = false;
        alpha = 0;
        return 1;
    }

    public void Show(int p_points) {
        visible = true;
        // Fades in over 1 s; the digits are set straight away, so they are correct during the
        // fade.
        TweenManager.Add<float>(this,"alpha",1,1,0f,CubicEase.Out);
        SetPoints(p_points);
    }

}
