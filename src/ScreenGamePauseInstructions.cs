/*
 * Pause overlay with two alternating pages: InstructionWindow owns a dim backdrop, a window
 * sprite, an instructions page, a moves-list page and an exit button. Show slows Time.timeScale to
 * 0.001, sets how much of each of the four combo images is revealed from the static
 * currentLevelPlayer, and fades in on the instructions page. The page buttons dispatch events that
 * the window answers by hiding one page and showing the other after a delay. Hide restores
 * timeScale to 1 and fades everything out. Page tween durations are divided by 1000, matching that
 * 1000-fold slowdown.
 */
using UnityEngine;



//__________________________________________________
//
//Screen of instructions of game.
//__________________________________________________
public class InstructionWindow: GUIContainer  {

    private GUISprite _backgroundWindow;
    private GUISprite _spBackgroundBlackFade;

    private InstructionsContentInst _contentInst;
    private InstructionsContentMList _contentMList;

    private GUIButton _buttonExit;

	 public InstructionWindow() {			
		 InitializeVariables();					

        this.stage.AddListener(GUIStageEventType.RESIZE, (GUIBaseEvent ev) =>  {
        	this.width = this.stage.width;			
            this.height = this.stage.height;		
        });
		
        AddChild(_spBackgroundBlackFade);
		AddChild(_backgroundWindow);
		_backgroundWindow.AddChild(_contentInst);
		_backgroundWindow.AddChild(_contentMList);
		_backgroundWindow.AddChild(_buttonExit);
	}

    /// <summary>
    /// Static so ScreenGameComboUnlocked can set it without a window reference; InitializeVariables
    /// resets it to 0 each time a window is built, so a level set before construction is lost.
    /// </summary>
    public static int currentLevelPlayer;

    /// <summary>
    /// Width and height report the window sprite, not the full-size backdrop, while setting them
    /// passes the value to the base container.
    /// </summary>
    public override float width {
        get {
            return _backgroundWindow.width;
        }
        set {
            base.width = value;
        }
    }

    public override float height {
        get {
            return _backgroundWindow.height;
        }
        set {
            base.height = value;            
        }
    }

    private void InitializeVariables() {
        alpha = 0f;
        currentLevelPlayer=0;
        //background
        _backgroundWindow = new GUISprite(GUIManager.GetTexture("instructions_window"));

        _spBackgroundBlackFade = new GUISprite(GUIManager.GetTexture("blackdot"));
        // A 5000 px square offset by -2500 on each axis covers a wide area around the container's
        // origin, whatever the stage size.
        _spBackgroundBlackFade.position = new Vector2(-2500,-2500);
        _spBackgroundBlackFade.size = new Vector2(5000,5000);
        _spBackgroundBlackFade.alpha = 0.4f;

        _contentInst = new InstructionsContentInst();
        _contentInst.AddListener(InstructionsContentInstEvent.BT_MOVES_LIST_CLICK,(GUIBaseEvent ev) => {
            // Hide returns 0.2 and the listener divides it by 1000, so the moves list is shown
            // 0.0002 s later, after the 0.2/1000 s fade-out.
            float timeCloseTweens = _contentInst.Hide();
            Timer.TimedFunction(timeCloseTweens/1000.0f, _contentMList, "Show");
        });
        
        _contentMList = new InstructionsContentMList();
        // Faded to alpha 0 at construction so only the instructions page shows; Show hides it
        // again each time the window opens.
        _contentMList.Hide();
        _contentMList.AddListener((int)InstructionsContentMListEvent.BT_BACK_CLICK, (GUIBaseEvent ev) => {
            float timeCloseTweens = _contentMList.Hide();
            Timer.TimedFunction(timeCloseTweens/1000.0f, _contentInst, "Show");
        });

         _buttonExit = new GUIButton(GUIManager.GetTexture("button_exit_normal"), GUIManager.GetTexture("button_exit_over"));
        _buttonExit.transitionTime = 0.09f;
        _buttonExit.position = new Vector2(632,38);
        
        _buttonExit.AddListener(GUIMouseEventType.MOUSE_DOWN,(GUIBaseEvent ev) => {
            this.Hide();
        });

    }

    public float Hide() {       // Quando fecha o screenInstructions

        // Time scale goes back to 1 through a 0.0007 timer, after the 0.0004 fades below; the
        // alpha tweens still running from Show are cancelled first so they cannot override this
        // fade-out.
        Timer.TimedFunction(0.0007f, delegate {
            Time.timeScale=1;
		});
        TweenManager.Cancel(this,"alpha");
        TweenManager.Cancel(_spBackgroundBlackFade,"alpha");

        TweenManager.Add<float>(_spBackgroundBlackFade,"alpha",0f,0.0004f,0,CubicEase.Out);
        TweenManager.Add<float>(this,"alpha",0,0.0004f,0,CubicEase.Out);

        return 1f;
    }

    public void Show() {
        // Slows the game clock 1000-fold while the window is open; Hide sets it back to 1.
        Time.timeScale=0.001f;

        // Each combo column starts at 1 and gains a step above level k and another above level
        // k+4, for column k. For currentLevelPlayer 5 the columns are 3, 2, 2, 2; the range is 1
        // to 3.
        int unlocked0 = 1 + (currentLevelPlayer > 0 ? 1 : 0) + (currentLevelPlayer > 4 ? 1 : 0);
        int unlocked1 = 1 + (currentLevelPlayer > 1 ? 1 : 0) + (currentLevelPlayer > 5 ? 1 : 0);
        int unlocked2 = 1 + (currentLevelPlayer > 2 ? 1 : 0) + (currentLevelPlayer > 6 ? 1 : 0);
        int unlocked3 = 1 + (currentLevelPlayer > 3 ? 1 : 0) + (currentLevelPlayer > 7 ? 1 : 0);
        _contentMList.ComboUnlocked(unlocked0, unlocked1, unlocked2, unlocked3);

        TweenManager.Add<float>(_spBackgroundBlackFade,"alpha",0.8f,0.0004f,0,CubicEase.Out);
        TweenManager.Add<float>(this,"alpha",1,0.001f,0,CubicEase.Out);
        _contentInst.Show();
        // The window always opens on the instructions page, whichever page was visible last.
        _contentMList.Hide();
    }
}




public class InstructionsContentInst : GUIContainer {

    private GUISprite _imageInstructions;
    private GUISprite _spriteTextTitle;
    private GUIButton _buttonMovesList;

    public InstructionsContentInst() {
        InitializeVariables();

        AddChild(_imageInstructions);
        AddChild(_spriteTextTitle);
        AddChild(_buttonMovesList);
    }

    private void InitializeVariables() {
        alpha = 0f;

        _imageInstructions = new GUISprite(GUIManager.GetTexture("instructions_content0"));
        _imageInstructions.position = new Vector2(85,68);

        _spriteTextTitle = new GUISprite(GUIManager.GetTexture("sprite_text_instructions"));
        _spriteTextTitle.position = new Vector2(325,36);

        _buttonMovesList = new GUIButton(GUIManager.GetTexture("button_moves_list_normal"), GUIManager.GetTexture("button_moves_list_over"));
        _buttonMovesList.transitionTime = 0.09f;
        _buttonMovesList.position = new Vector2(_imageInstructions.width*0.5f-32,320);
        
        _buttonMovesList.AddListener(GUIMouseEventType.MOUSE_DOWN,(GUIBaseEvent ev) => {DispatchNextScreen();});

    }

    public void Show() {
        // The duration is 0.3/1000, the same 1000-fold scaling used for every page fade.
        TweenManager.Add<float>(this, "alpha", 1f,0.3f/1000,0f,LinearEase.Ease);
    }

    /// <summary>
    /// Returns 0.2, the fade length before the division by 1000; InstructionWindow divides it by
    /// 1000 to time the next page.
    /// </summary>
    public float Hide(params bool[] p_fast) {
        TweenManager.Add<float>(this, "alpha", 0f,0.2f/1000,0f,LinearEase.Ease);
        return 0.2f;
    }

    /// <summary>
    /// Typed wrappers that cast the enum to int for the base container's event methods.
    /// </summary>
    public void AddListener(InstructionsContentInstEvent p_ev, GUIEventHandler p_callback) {
        AddListener((int)p_ev, p_callback);
    }

    public void Dispatch(InstructionsContentInstEvent p_ev, params object[] p_args) {
        Dispatch((int)p_ev, p_args);
    }

    private void DispatchNextScreen(){
        Dispatch(InstructionsContentInstEvent.BT_MOVES_LIST_CLICK);       
    }

}

public class InstructionsContentMList : GUIContainer {

    private GUISprite _image;
    private GUISprite _spriteTextTitle;
    private GUIButton _buttonBack;

    /// <summary>
    /// Four combo images, each paired with a _spriteCombosNulo overlay at the same spot and a
    /// weapon button; only the selected index is visible.
    /// </summary>
    private GUISprite[] _spriteCombos;
    private GUIBitmap[] _spriteCombosNulo;

    private GUIButton[] _buttonsWeapon;
    private Texture2D[] _texturesNormalButtonsWeapon;

    public InstructionsContentMList() {
        InitializeVariables();

        AddChild(_image);
        AddChild(_spriteTextTitle);
        AddChild(_buttonBack);

        for(int i = 0; i < 4; i++){
            _image.AddChild(_spriteCombos[i]);
            _image.AddChild(_spriteCombosNulo[i]);
            _image.AddChild(_buttonsWeapon[i]);
        }
    }

    private void InitializeVariables() {
        _image = new GUISprite(GUIManager.GetTexture("instructions_content1"));
        _image.position = new Vector2(85,68);

        _spriteTextTitle = new GUISprite(GUIManager.GetTexture("sprite_text_movesList"));
        _spriteTextTitle.position = new Vector2(325,36);

        _buttonBack = new GUIButton(GUIManager.GetTexture("back_instructions_normal"), GUIManager.GetTexture("back_instructions_over"));
        _buttonBack.transitionTime = 0.09f;
        _buttonBack.position = new Vector2(_image.width*0.5f-32,320);
        
        _buttonBack.AddListener(GUIMouseEventType.MOUSE_DOWN,(GUIBaseEvent ev) => {DispatchBack();});

        _spriteCombos = new GUISprite[4];
        _spriteCombosNulo = new GUIBitmap[4];

        for(int i = 0; i < 4; i++){
            _spriteCombos[i] = new GUISprite(GUIManager.GetTexture(string.Format("sprite_combo{0}",(i+1))));
            _spriteCombosNulo[i] = new GUIBitmap(GUIManager.GetTexture(string.Format("sprite_combo{0}_nulo",(i+1))));
            // Set to Pattern scale mode; ComboUnlocked later changes this bitmap's height and y.
            _spriteCombosNulo[i].scaleMode = BitmapScaleMode.Pattern;
            _spriteCombos[i].position = new Vector2(62,80);
            _spriteCombosNulo[i].position = new Vector2(62,80);
            // Index 0 starts as the shown combo, matching button 0, which starts with its over
            // texture.
            if(i != 0){
                _spriteCombos[i].visible = false;
                _spriteCombosNulo[i].visible = false;
            }
        }



        _buttonsWeapon = new GUIButton[4];
        _texturesNormalButtonsWeapon = new Texture2D[4];
        for(int i = 0; i < 4; i++){
            _buttonsWeapon[i] = new GUIButton(GUIManager.GetTexture(string.Format("button_weapon{0}_normal",(i+1))), GUIManager.GetTexture(string.Format("button_weapon{0}_over",(i+1))));
            _buttonsWeapon[i].transitionTime = 0.09f;
            // The original normal texture is kept so a deselected button can go back to it after
            // showing its over texture.
            _texturesNormalButtonsWeapon[i] = _buttonsWeapon[i].normalTexture;
            
            // A copy of i for the closure; the handlers run after the loop ends, when i itself is
            // 4 and would index past the arrays.
            int index = i;

            _buttonsWeapon[i].AddListener(GUIMouseEventType.MOUSE_DOWN, (GUIBaseEvent ev)=>{
                // The chosen index shows its combo and overlay and uses its over texture as
                // normal, so it looks pressed; every other index reverts.
                for(int j = 0; j < 4; j++){
                    if(j != index){
                        _spriteCombos[j].visible = false;
                        _spriteCombosNulo[j].visible = false;
                        _buttonsWeapon[j].normalTexture = _texturesNormalButtonsWeapon[j];
                    }else{
                        _spriteCombos[j].visible = true;
                        _spriteCombosNulo[j].visible = true;
                        _buttonsWeapon[j].normalTexture = _buttonsWeapon[j].overTexture;
                    }
                }
            });

            if(i == 0){
                _buttonsWeapon[i].normalTexture = _buttonsWeapon[i].overTexture;
            }
        }
        _buttonsWeapon[0].position = new Vector2(242,31);
        _buttonsWeapon[1].position = new Vector2(278,28);
        _buttonsWeapon[2].position = new Vector2(332,29);
        _buttonsWeapon[3].position = new Vector2(385,27);
    }

    public void Show() {
        TweenManager.Add<float>(this, "alpha", 1f,0.3f/1000,0f,LinearEase.Ease);
    }

    public void ComboUnlocked(int p_unlocked0, int p_unlocked1, int p_unlocked2, int p_unlocked3){
 
            // Each overlay covers the part of its image not yet unlocked, in thirds: each unlocked
            // step removes a third from the top. With texture height 300 and p_unlocked0 = 2:
            // height = 300 - 100 * 2 = 100 and y = 80 + 200 = 280. At 3 the height is 0.
            _spriteCombosNulo[0].height = _spriteCombosNulo[0].texture.height - _spriteCombosNulo[0].texture.height/3 * p_unlocked0;
            _spriteCombosNulo[0].y = 80 + (_spriteCombosNulo[0].texture.height/3) *p_unlocked0;

            _spriteCombosNulo[1].height = _spriteCombosNulo[1].texture.height - _spriteCombosNulo[1].texture.height/3 * p_unlocked1;
            _spriteCombosNulo[1].y = 80 + (_spriteCombosNulo[1].texture.height/3) *p_unlocked1;

            _spriteCombosNulo[2].height = _spriteCombosNulo[2].texture.height - _spriteCombosNulo[2].texture.height/3 * p_unlocked2;
            _spriteCombosNulo[2].y = 80 + (_spriteCombosNulo[2].texture.height/3) *p_unlocked2;

            _spriteCombosNulo[3].height = _spriteCombosNulo[3].texture.height - _spriteCombosNulo[3].texture.height/3 * p_unlocked3;
            _spriteCombosNulo[3].y = 80 + (_spriteCombosNulo[3].texture.height/3) *p_unlocked3;

    }

    public float Hide(params bool[] p_fast) {
        TweenManager.Add<float>(this, "alpha", 0f, 0.2f/1000,0f,LinearEase.Ease);
        return 0.2f;
    }

    private void DispatchBack(){
        Dispatch((int)InstructionsContentMListEvent.BT_BACK_CLICK);       
    }

}
