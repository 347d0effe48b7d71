/*
 * Builds the in-game HUD as one container of panels. InitializeVariables creates them, and the
 * width and height setters then place each panel against the screen size. A stage RESIZE listener
 * reapplies the setters so the layout follows the window. Public methods forward each game call to
 * the panel that owns that display, and Show, Hide and HideHud switch visibility.
 */
using UnityEngine;

public class ScreenGame : GUIContainer
{
	ScreenGameHits _hits;
	ScreenGameProperties _properties;
	ScreenGameComboUnlocked _comboUnlocked;
	ScreenGameMenuRex _menuRex;
	ScreenGameWeapons _weapons;
	ScreenGameNewLevel _levelUp;
	ScreenGamePoints _points;
	
	InstructionWindow _instructionsWindow;
	
	ScreenGameOver _gameOver;
	ScreenTextScreens _textScreens;
	
	bool instructionWindowShow = false;
	
	public ScreenGame () {
		// Must come before the width and height assignments, whose setters move the panels and
		// would otherwise meet null fields.
		InitializeVariables();
		
		width = Screen.width;
		height = Screen.height;
		
		// Stage resizes rerun both setters, which lays out every panel again.
		stage.AddListener(GUIStageEventType.RESIZE, (GUIBaseEvent ev)=>{
			width = Screen.width;
			height = Screen.height;
		});
		
		AddChild(_hits);
		AddChild(_properties);
		AddChild(_comboUnlocked);
		AddChild(_menuRex);
		AddChild(_weapons);
		AddChild(_levelUp);
		AddChild(_points);
		AddChild(_textScreens);
		
		AddChild(_instructionsWindow);
		AddChild(_gameOver);
	}
	
	public override float width {
		get {
			return base.width;
		}
		set {
			base.width = value;
			
			// On a 1024-wide screen, properties sits at x 923, hits at 869 and points at 494, and
			// the combo notice is centered then shifted 34 px right.
			_properties.x = value - 101f;
			_instructionsWindow.x = value*0.5f - _instructionsWindow.width*0.5f;
			_hits.x = value - 155f;
			_comboUnlocked.x = value*0.5f - _comboUnlocked.width*0.5f+34;
			_levelUp.width = value;
			_points.x = value/2-18;
			_gameOver.width = value;
			_textScreens.width = value;
		}
	}
	
	public override float height {
		get {
			return base.height;
		}
		set {
			base.height = value;
			
			_instructionsWindow.relativeY = 0.5f;
			_instructionsWindow.y = value*0.5f-_instructionsWindow.height*0.5f;
			// On a 768-tall screen, hits sits at y 362, weapons at 680 and the combo notice at
			// 497.
			_hits.y = value/2-22;
			_weapons.y = value-88;
			_comboUnlocked.y = value/2 + 113;
			_levelUp.height = value;
			_gameOver.height = value;
			_textScreens.height = value;
		}
	}
	
	void InitializeVariables(){
		// The HUD starts hidden until Show is called.
		visible = false;
		
		_hits = new ScreenGameHits();
		_properties = new ScreenGameProperties();
		_properties.y = 21;
		// Each BUTTON_HELP_CLICK toggles the instruction window. A window its own Exit button has
		// faded out counts as closed.
		_properties.AddListener(ScreenGamePropertiesEvents.BUTTON_HELP_CLICK, (GUIBaseEvent ev) => { // -- HUD HELPER ---
			if(!instructionWindowShow || _instructionsWindow.alpha == 0){
				_instructionsWindow.Show();
				instructionWindowShow = true;
			}else{
				_instructionsWindow.Hide();
				instructionWindowShow = false;
			}
		});
		
		_comboUnlocked = new ScreenGameComboUnlocked();
		_menuRex = new ScreenGameMenuRex();
		_menuRex.position = new Vector2(20,20);

		_weapons = new ScreenGameWeapons();
		_weapons.x = 20;
		
		_levelUp = new ScreenGameNewLevel();
		_points = new ScreenGamePoints();
		_points.y = 45;
		
		_instructionsWindow = new InstructionWindow();
		
		_gameOver = new ScreenGameOver();
		// The game-over screen starts hidden; ShowGameOver reveals it with a score.
		_gameOver.Hide();
		
		_textScreens = new ScreenTextScreens();
	}
	
	
	#region ==================== SCREEN HIDE and SHOW ==================
	public float Hide(){
		visible = false;
		return 1f;
	}
	
	/// <summary>
	/// Hides the listed panels but leaves the container and the points, level-up and game-over
	/// screens as they are.
	/// </summary>
	public void HideHud(){
		_hits.Hide();
		_properties.Hide();
		_comboUnlocked.Hide();
		_menuRex.Hide();
		_weapons.Hide();
		_textScreens.Hide();
		_instructionsWindow.Hide();
	}
	
	/// <summary>
	/// Only the properties and menu panels are shown again; panels that HideHud hid, such as hits
	/// and weapons, are not shown here.
	/// </summary>
	public void Show () {
		visible = true;
	
		//Show Others
		_properties.Show();
		_menuRex.Show();
	}
	#endregion ==================== /SCREEN HIDE and SHOW ==================

	
	#region ==================== HUD METHODS ==================
	public void SetLifeSlider(float p_value) {
		_menuRex.SetLife(p_value);
	}
	
	public void SetLevelNumber(int p_level){
		_menuRex.SetLevelNumber(p_level);
	}
	
	public void SetCircleLevel(float p_value) {
		_menuRex.SetLevelCircle(p_value);
	}
	
	public void CancelAnimationLevelUp() {
		_menuRex.CancelAnimationLevelUp();
	}
	
	public void SetWeapon(int p_number){
		_weapons.SetWeapon(p_number);
	}
	
	public void NewLevel(){
		_levelUp.NewLevel();
	}
	
	public void SetPoints(int p_points){
		_points.SetPoints(p_points);
	}
	
	/// <summary>
	/// One unlock updates both the combo notice and the weapons panel with the same number.
	/// </summary>
	public void ComboUnlocked(int p_comboNumber){
		_comboUnlocked.ComboUnlocked(p_comboNumber);
		_weapons.NewWeapon(p_comboNumber);
	}
	
	public void SetHits(int p_hits){
		_hits.SetHits(p_hits);
	}
	#endregion ==================== /HUD METHODS ==================
	
	#region ==================== HUD ADITIONAL METHODS ==================
	public void ShowGameOver(int p_points){
		_gameOver.Show(p_points);
	}
	#endregion ==================== /HUD ADITIONAL METHODS ==================
	
	#region ==================== CUT SCENE TEXT METHODS ==================
	public void SpecialReady(){
		_textScreens.SpecialReady();
	}
	
	public void StartTextVanKleiss(){
		_textScreens.StartTextVanKleiss();
	}
	
	public void StartTextWolf(){
		_textScreens.StartTextWolf();
	}
	#endregion ==================== /CUT SCENE TEXT METHODS ==================
}
