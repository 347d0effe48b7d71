/*
 * Singleton holding the game state, a map from buttons to input names, the camera and a
 * state-change dispatcher. Start fades in and enters INTRO. Update toggles fullscreen on F and
 * runs the combo window: hits within two seconds extend the combo, and on expiry the count is
 * reported and reset. While hero energy is below 0.4, Update may spawn a single life power-up.
 * ChangeState dispatches STATE_CHANGED with the new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour {

    #region Serialized Fields
	public GameObject lifePowerUp;
	#endregion
    #region Public Fields
	public static Game it;
	public GameStates state;
	public Dictionary<Buttons,string> buttons;
	public ArenaCamera gameCamera;
	public EventDispatcher<Events> eventSystem;
	#endregion
	#region Private Fields
	private float hitTimer;
	public int hitCount;
	private float lifePowerUpTimer;
	#endregion
	
	#region Hidden Fields
	[HideInInspector]
	public bool lifePowerUpExists;
	#endregion
	
	#region Private Methods
	private void Awake() {
		it=this;
		SetupButtons();
		eventSystem = new EventDispatcher<Events>();
	}

    private void Start()
    {
        GUIManager.it.fadeSprite.color = Color.black;
        GUIManager.it.Fade(-1, 0.5f, 0.0f);
        ChangeState(GameStates.INTRO);
		lifePowerUpExists=false;
    }

    private void SetupButtons(){
		buttons=new Dictionary<Buttons, string>();
		foreach(Buttons button in System.Enum.GetValues(typeof(Buttons))){
			// Each button maps to its enum name in lowercase, which HeroAttack passes to
			// Input.GetButtonDown.
			buttons.Add(button, button.ToString().ToLower());
		}
	}

    private void Update() {
		if(Input.GetKeyDown(KeyCode.F)){
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, !Screen.fullScreen);
		}
		if(hitTimer>0){
			hitTimer-=Time.deltaTime;
		}else{
			// The stat is sent once per combo, because hitCount is zeroed right after.
			if(hitCount!=0){
				AchievementManager.SendStat(StatsData.ON_COMBO_END, hitCount); 
			}
			hitCount=0;
		}
		
		if(Hero.it.energy<.4f){
			// The countdown pauses while a power-up exists; LifePowerUp clears the flag when it
			// expires.
			if(lifePowerUpExists){return;}
			lifePowerUpTimer-=Time.deltaTime;
			if(lifePowerUpTimer<=0){
				// The timer starts at zero, so the first roll happens as soon as energy drops,
				// then every four seconds with a 30% chance.
				lifePowerUpTimer=4;
				if(Random.Range(0f,1f)<=.3f){
					Vector3 pos = Vector3.zero;
					// Random point with x in -17..17, z in -5..8, at height 0.5.
					pos.x=Random.Range(-17f,17f);
					pos.y=.5f;
					pos.z = Random.Range(-5f,8f);
					Instantiate(lifePowerUp,pos, Quaternion.identity);
					lifePowerUpExists=true;
				}
			}
		}
	}
    #endregion

    #region Public Methods

    public void ChangeState(GameStates p_state) {
        state = p_state;
		eventSystem.Dispatch(Events.STATE_CHANGED,state);
	}

	/// <summary>
	/// Each hit extends the combo window to two seconds; ScoreManager scales kill points by
	/// hitCount.
	/// </summary>
	public void HitCount(){
		hitCount++;
		hitTimer=2;
		GUIManager.screenGame.SetHits(hitCount);
	}
    #endregion
}
