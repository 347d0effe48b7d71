/*
 * Hit reaction that snaps the enemy to face its target, plays a random hit sound at half volume,
 * and returns to Engage once the clip is 99% done.
 */
using UnityEngine;

public class HeavyHit : EnemyTask {

	public AudioClip[] hitSound;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		Vector3 direction = entity.currentPlayerTargeted.position - entity.position;
		direction.y = 0;
		entity.transform.rotation = Quaternion.LookRotation(direction);
		audio.PlayOneShot(hitSound[Random.Range(0, hitSound.Length)], 0.5f);
	}
	
	public override void Update ()
	{
		base.Update ();
		if(entity.animation[animationClip.name].normalizedTime > 0.99f){
			entity.ChangeBehavior("Engage");
		}
	}
}
