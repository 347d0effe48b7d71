/*
 * Shows a popup when a level from 1 to 8 is unlocked: it picks a frame of the new-combo clip for
 * that level, fades in, and fades out four seconds later. ComboUnlocked also stores the level in
 * the static InstructionWindow.currentLevelPlayer, which InstructionWindow.Show reads to reveal
 * unlocked combos.
 */
using UnityEngine;


public class ScreenGameComboUnlocked : GUIContainer {
    private GUISprite _background;
    private GUIMovieClip _commandNewCombo;
    private GUISprite _spriteGlowEffect;

    private float _timeToStartGlowEffect=0.4f;
    private float _timeEffect=0.4f;

    /// <summary>
    /// Indexed by level minus one, and ComboUnlocked adds 2 to the entry, so level 1 shows frame 3
    /// and level 5 shows frame 4.
    /// </summary>
    private int[] _levelToArray = new int[]{1,4,7,10,2,5,8,11};


    public ScreenGameComboUnlocked() {
        InitializeVariables();
        base.AddChild (_background);
        _background.AddChild (_spriteGlowEffect);
        _background.AddChild (_commandNewCombo);
    }

	public override float width {
		get{
			return _background.width;
		}
		set{
			base.width = value;				
		}
	}


    private void InitializeVariables() {

        this.visible = false;
        this.alpha = 0;

        _background = new GUISprite(GUIManager.GetTexture("background_new_combos"));

        _commandNewCombo = new GUIMovieClip(string.Empty, GUIManager.GetTexture("new_combos"), 0f, 2, 12, 218, 35);
        _commandNewCombo.position = new Vector2(13,25);

        _spriteGlowEffect = new GUISprite(GUIManager.GetTexture("combo_unlocked_glow"));
        _spriteGlowEffect.position = new Vector2(-35,-4);
        _spriteGlowEffect.alpha = 0f;
    }

    public void ComboUnlocked(int p_levelUnlocked) {
        // Levels outside 1 to 8 are ignored, which keeps the array index in range.
        if(p_levelUnlocked > 0 && p_levelUnlocked < 9){
            InstructionWindow.currentLevelPlayer = p_levelUnlocked;
            _commandNewCombo.frame = _levelToArray[p_levelUnlocked-1]+2;
            Show();    
        }else{return;}

    }

    public float Show() {
        this.visible = true;

        TweenManager.Add<float>(this,"alpha",1,0.3f,0,CubicEase.Out);
        Timer.TimedFunction(4,this,"Hide");
        return 0;
    }

    public void Hide() {
        TweenManager.Add<float>(this,"alpha",0,0.3f,0,CubicEase.In);
    }
}
