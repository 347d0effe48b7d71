/*
 * SpecialEffects and AudioEffects are frame-keyed data for attacks. HeroAttack runs one hero
 * attack. On enable it resets camera flags and the buffered follow-up, applies the gravity option
 * and notifies the hero. Each frame it turns the hero toward camera-relative input and reads
 * cancel inputs into follow-up attacks. It also switches attack cameras and effects by frame,
 * fires a buffered follow-up in POST_HIT, and returns to IDLE near the clip's end. OnDisable
 * restores gravity.
 */
using UnityEngine;

[System.Serializable]
public class SpecialEffects {
	#region Serialized Fields
	public int frameToActivate;
	public int frameToDeactivate;
	public GameObject gameObject;
	#endregion
}

[System.Serializable]
public class AudioEffects {
	#region Serialized Fields
	public AudioClip[] clip;
	public int frame;
	public bool wasActivated;
	public float volume=1f;
	#endregion
}

public class HeroAttack : Attack{
	#region Serialized Fields
	public SpecialEffects[] specialEffects;
	public AnimationCamera[] attackCameras;
	public bool canOrient=true;
	public ComboNode[] exitAttacks;
	public bool stopGravity;
	public bool isSpecial=false;
	public Weapons weaponType;
	#endregion
	#region Private Fields
	private Attack bufferedAttack;
	private Hero hero;
	private int currentAttackCamera;
	#endregion
	
	public override void Initialize(){
		base.Initialize();
		// The entity must be a Hero; the cast throws otherwise.
		hero=(Hero)entity;
	}

	public override void OnEnable(){
		base.OnEnable();
		for(int i=0;i<attackCameras.Length;i++){
			attackCameras[i].wasActivated=false;
		}
		currentAttackCamera=0;
		
		bufferedAttack=null;
		
		// Gravity is off for the attack's duration when stopGravity is set; OnDisable turns it
		// back on.
		entity.useGravity=!stopGravity;

		hero.Attacked(this);
	}
	
	public override void OnDisable(){
		base.OnDisable();
		entity.useGravity=true;
	}
	
	public override void Update () {
		base.Update();
		
		if(canOrient){
			// Raw input is taken in camera space and flattened to the ground plane.
			Vector3 direction=Game.it.gameCamera.transform.TransformDirection(new Vector3(Input.GetAxisRaw("Horizontal"),0,Input.GetAxisRaw("Vertical")));
			direction.y=0;
			if(direction!=Vector3.zero){
				// The Slerp factor of 10 times frame time turns about a sixth of the way per frame
				// at 60 fps.
				entity.transform.rotation=Quaternion.Slerp(entity.transform.rotation,Quaternion.LookRotation(direction),10*Time.deltaTime);
			}
		}
		
		// BUFFERED cancels wait and fire at POST_HIT; INSTANT cancels switch right away but
		// only if already in POST_HIT.
		for(int i=0;i<exitAttacks.Length;i++){
			// A follow-up only counts once the hero's level reaches its availableAtLevel.
			if(Input.GetButtonDown(Game.it.buttons[exitAttacks[i].button]) && Hero.it.level >= exitAttacks[i].availableAtLevel){
				if(exitAttacks[i].cancelType==CancelationTypes.BUFFERED){
					// A later buffered press overwrites an earlier one, so the last press wins.
					bufferedAttack = exitAttacks[i].attack;	
				}else if(exitAttacks[i].cancelType==CancelationTypes.INSTANT && state==AttackState.POST_HIT){
					hero.ChangeState(HeroStates.ATTACKING, exitAttacks[i].attack);
				}
			}
		}
		
		ControlCameras();
		ControlSpecialEffects();
		
		if(bufferedAttack!=null && state==AttackState.POST_HIT){
			hero.ChangeState(HeroStates.ATTACKING,bufferedAttack);
		}
		
		// Normalized time 0.99 ends the attack and returns the hero to IDLE.
		if(entity.animation[animationClip.name].normalizedTime>=0.99f){
			hero.ChangeState(HeroStates.IDLE);
		}
	}
	
	private void ControlSpecialEffects(){
		for(int i=0;i<specialEffects.Length;i++){
			// An effect is active only strictly between its two frames. Example: activate 5 and
			// deactivate 10 keep it on for frames 6 to 9.
			specialEffects[i].gameObject.SetActiveRecursively(
				currentFrame>specialEffects[i].frameToActivate	&&
				currentFrame<specialEffects[i].frameToDeactivate
			);
		}
	}
	
	private void ControlCameras(){
		for(int i=0;i<attackCameras.Length;i++){
			// Each camera switches in at most once per enable. currentAttackCamera starts at 0, so
			// the first switch disables camera 0.
			if(currentFrame>attackCameras[i].frameToActivate && !attackCameras[i].wasActivated){
				attackCameras[i].wasActivated=true;
				attackCameras[currentAttackCamera].camera.enabled=false;
				attackCameras[i].camera.enabled=true;
				currentAttackCamera=i;
			}
		}
	}
}
