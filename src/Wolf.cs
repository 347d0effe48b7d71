using UnityEngine;

/// <summary>
/// Boss enemy that stays hidden while in Wait, turns its trails on while its current attack is
/// enabled, and takes clamped damage. A BOSS_ACTIVE event with vanKleissTime false opens the portal
/// effects and starts the Wolf text. Six seconds later it shows the wolf and life bar as it enters
/// the arena. At zero energy it runs away, drops a life power-up, and closes the portal fourteen
/// seconds later.
/// </summary>
public class Wolf : Enemy {

	public Camera enterCamera;
	public GameObject lifeBar;
	public Renderer wolfRenderer;
	public ParticleEmitter[] portal;
	public GameObject portalLight;
	public float damageTime;
	public Trail[] trails;

	public override void Start() {
		base.Start();
		damageTime = 0;
		EnemiesManager.it.eventSystem.AddListener(EventListener);
	}

	public override void Update() {
		base.Update();
		if(currentBehavior.name == "Wait") {
			wolfRenderer.enabled = false;
			lifeBar.SetActiveRecursively(false);
		}
		// damageTime counts down toward zero, and Hit ignores blows while it is positive.
		if(damageTime >= 0){
			damageTime -= Time.deltaTime;
			
		}
		for(int i = 0; i < trails.Length; i++) {
			if(currentAttack != null)
				trails[i].emit = currentAttack.enabled;
		}


	}

	public override void Hit(HitBox sender) {
		if(sender.owner.tag == "Player") {
			// No damage is taken while hidden, entering, leaving or fleeing.
			if(currentBehavior.name == "Wait" ||
			   currentBehavior.name == "EnterArena" ||
			   currentBehavior.name == "LeaveArena" ||
			   currentBehavior.name == "RunAway")
				return;
			if(damageTime > 0) return;
			// Damage is an eighth of the attack, capped at 0.4: a 2.0 attack gives 0.25, and a 4.0
			// attack gives 0.4.
			float damage = sender.owner.currentAttack.damage / 8f;
			damage = Mathf.Clamp(damage, 0f, 0.4f);
			Damage(damage);
			if(sender.owner.currentAttack.hitAudios.Length > 0) {
				sender.owner.audio.PlayOneShot(sender.owner.currentAttack.hitAudios[Random.Range(0, sender.owner.currentAttack.hitAudios.Length)], 0.1f);
			}
			// Every accepted hit switches to SimpleHit first; if energy has reached zero, the
			// check below switches again to RunAway.
			ChangeBehavior("SimpleHit");
			if(sender.owner.currentAttack.hitEffect != null){
				Instantiate(sender.owner.currentAttack.hitEffect, 
					transform.position + Vector3.up, Quaternion.identity);
			}
			if(energy <= 0){
				if(currentBehavior.name != "RunAway"){
					Instantiate(Game.it.lifePowerUp, transform.position + Vector3.up, Quaternion.identity);
					ChangeBehavior("RunAway");
					Timer.TimedFunction(14, delegate() { 
						for(int i = 0; i < portal.Length; i++) {
							portal[i].emit = false;
							portalLight.SetActiveRecursively(false);
						}
					});
				}
			}
		}
	}

	public void EventListener(Events ev, params object[] args){
		switch(ev){
		case Events.BOSS_ACTIVE:
			if(!EnemiesManager.it.vanKleissTime) {
				for(int i = 0; i < portal.Length; i++){
					portal[i].emit = true;
					portalLight.SetActiveRecursively(true);
				}
				
				GUIManager.screenGame.StartTextWolf();
				Timer.TimedFunction(6, delegate(){ 
					ChangeBehavior("EnterArena");
					wolfRenderer.enabled = true;
					lifeBar.SetActiveRecursively(true);
				});
			}
			break;
		}
	}
}
