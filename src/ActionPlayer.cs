/*
 * Extends BasePlayer with nav-area tracking, energy and hit handling, and Enemy builds on it.
 * Start caches the model's Animation and then broadcasts Initialize, so child components can
 * register themselves. Every Update re-samples the area under the player with a downward raycast.
 * Hit reads the attacker's current attack to apply damage, spawn an effect and play a random
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionPlayer : BasePlayer {

	public LayerMask navAreasLayer;

	public List<NavArea> path;
	public Vector3 currentTarget;
	public ActionPlayer currentPlayerTargeted;
	public NavArea currentArea;
	
	public Attack currentAttack;

	public GameObject model;

	public float energy;

	[HideInInspector]
	public new Animation animation;

	public override void Start ()
	{
		base.Start ();
		animation = model.animation;
		this.BroadcastMessage("Initialize", SendMessageOptions.DontRequireReceiver);
	}

    public override void Update() {
        base.Update();
        VerifyArea();
    }

	private void VerifyArea(){
		RaycastHit hit = new RaycastHit();
		// Casts from one unit above the position straight down against navAreasLayer only; on a
		// miss currentArea keeps its previous value rather than becoming null.
		if(Physics.Raycast(position + Vector3.up, -Vector3.up, out hit, Mathf.Infinity, navAreasLayer)){
			currentArea = hit.collider.GetComponent<NavArea>();
        }
    }
	
	public virtual void Hit(HitBox sender){
		if(sender == null) return;
		if(sender.owner.currentAttack == null) return;
		
		Damage(sender.owner.currentAttack.damage);
		
		if(sender.owner.currentAttack.hitEffect != null){
			Instantiate(sender.owner.currentAttack.hitEffect, 
				transform.position + Vector3.up, Quaternion.identity);
		} if(sender.owner.currentAttack.hitAudios.Length > 0) {
			// The sound plays through the attacker's AudioSource, not this one, at volume 0.1.
			sender.owner.audio.PlayOneShot(sender.owner.currentAttack.hitAudios[Random.Range(0, sender.owner.currentAttack.hitAudios.Length)], 0.1f);
		}
	}

	public virtual void LookToTarget(Vector3 direction){
		direction.y = 0;
		// With a factor of 8 * deltaTime, at 60 fps each frame closes about 13% of the remaining
		// angle, so turning eases in rather than snapping.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), 8 * Time.deltaTime);
	}
	
	public virtual void Damage(float p_amount) {
		energy -= p_amount;
	}
}
