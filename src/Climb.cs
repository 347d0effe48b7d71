/*
 * Enemy task that turns gravity off while active and hands off to Engage once its clip has played
 * through, turning gravity back on when disabled.
 */
using UnityEngine;

public class Climb : EnemyTask {

	public override void OnEnable ()
	{
		base.OnEnable ();
		entity.useGravity = false;
	}

	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		Debug.Log (entity.movement);
		if (entity.animation[animationClip.name].normalizedTime >= 1f) {
			entity.ChangeBehavior("Engage");
		}
	}
	
	public override void OnDisable ()
	{
		base.OnDisable ();
		entity.useGravity = true;
	}
}
