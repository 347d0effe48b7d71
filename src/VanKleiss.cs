/*
 * Boss enemy parented to mainTree that speaks random phrases during play and takes a tenth of
 * normal damage. A BOSS_ACTIVE event with vanKleissTime set reveals the attractor and life bar,
 * widens the camera view, plays the trees' clip forward, and enters the arena two seconds later
 * through a short camera cut. At zero energy it reverses the trees' clip, runs away and drops a
 * life power-up.
 */
using UnityEngine;

public class VanKleiss : Enemy {
	
	public Transform mainTree;
	public AudioClip[] phrases;
	private float speakTimer;
	public GameObject trees;
	public Camera enterCamera;
	public Collider treeWall;
	public AudioClip[] mainCombatAudios;
	public GameObject atractor;
	public GameObject lifeBar;
	
	public override void Start() {
		base.Start();
		Physics.IgnoreCollision(controller, treeWall);
		EnemiesManager.it.eventSystem.AddListener(EventListener);
		transform.parent = mainTree;
		// The first phrase comes 8 seconds into play; later ones come every 40 to 60 seconds.
		speakTimer = 8;
		lifeBar.SetActiveRecursively(false);
	}
	
	public override void Update() {
		base.Update ();
		if(Game.it.state == GameStates.IN_GAME){
			speakTimer -= Time.deltaTime;
			if(speakTimer <= 0){
				speakTimer = Random.Range(40f, 60f);
				audio.PlayOneShot(phrases[Random.Range(0, phrases.Length)]);
			}
		}
	}
	
	public override void Hit(HitBox sender){
		if(sender.owner.tag == "Player") {
            // Divides by 10, so a 0.5 attack removes 0.05 energy; unlike Enemy.Hit there is no hit
            // count and no hit-reaction behavior.
            Damage(sender.owner.currentAttack.damage / 10f);
			if(sender.owner.currentAttack.hitAudios.Length > 0) {
				sender.owner.audio.PlayOneShot(sender.owner.currentAttack.hitAudios[Random.Range(0, sender.owner.currentAttack.hitAudios.Length)], 0.1f);
			}
			if(sender.owner.currentAttack.hitEffect != null){
				Instantiate(sender.owner.currentAttack.hitEffect, 
					transform.position + Vector3.up, Quaternion.identity);
			}
			if(energy <= 0){
				// The name check stops later hits during the escape from replaying the trees' clip
				// or dropping another power-up.
				if(currentBehavior.name != "RunAway" && currentBehavior.name != "LeaveArena"){
					// Speed -1 plays the trees' clip backwards, undoing the forward play started
					// on BOSS_ACTIVE.
					trees.animation["Take 001"].speed = -1f;
					trees.animation.Play("Take 001");
					ChangeBehavior("RunAway");
					Instantiate(Game.it.lifePowerUp, transform.position + Vector3.up, Quaternion.identity);
				}
			}
		}
	}

	public void EventListener(Events ev, params object[] args){
		switch(ev){
		case Events.BOSS_ACTIVE:
			if(EnemiesManager.it.vanKleissTime) {
				atractor.SetActiveRecursively(true);
				lifeBar.SetActiveRecursively(true);
				Game.it.gameCamera.camera.fieldOfView = 70;
				trees.animation["Take 001"].speed = 1f;
				trees.animation.Play("Take 001");
				GUIManager.screenGame.StartTextVanKleiss();
				Timer.TimedFunction(2, delegate(){
					// Se o event for vankleiss, chama o "EnterArena"
					energy = 1;
					ChangeBehavior("EnterArena");
					Game.it.gameCamera.enabled = false;
					enterCamera.enabled = true;
					// The game camera returns at 1.5 s and the entry camera turns off at 2 s, so
					// both are enabled for half a second.
					Timer.TimedAttrib(1.5f, Game.it.gameCamera, "enabled", true);
					Timer.TimedAttrib(2, enterCamera, "enabled", false);
				});
			}
			break;
		case Events.BOSS_DIED:
			// The stat is for VanKleiss only: after his activation vanKleissTime names the Wolf again.
			if(!EnemiesManager.it.vanKleissTime) AchievementManager.SendStat(StatsData.ON_VAN_KLEISS_DEFEATED, 1);
			atractor.SetActiveRecursively(false);
			lifeBar.SetActiveRecursively(false);
			Game.it.gameCamera.camera.fieldOfView = 60;
			break;
		}
	}
}
