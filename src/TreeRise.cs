/*
 * Entry task for the tree: shows the tree renderer in every LateUpdate while active and hands off
 * to Engage once its clip finishes.
 */
using UnityEngine;

public class TreeRise : EnemyTask {

	public Renderer treeRenderer;

	public override void OnEnable ()
	{
		base.OnEnable ();
	}

	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		if(entity.animation[animationClip.name].normalizedTime >= 1f){
			entity.ChangeBehavior("Engage");
		}
	}

    public override void LateUpdate() {
		base.LateUpdate ();
		treeRenderer.enabled = true;
    }
}
