/*
 * Base for enemy behaviors. On Initialize each task finds the Enemy on the root object and
 * registers itself in behaviorTable under its own name, which is the key that ChangeBehavior looks
 * up.
 */
using UnityEngine;

public abstract class EnemyTask : Task {

	protected Enemy entity;

	public override void OnEnable ()
	{
		base.OnEnable ();
		if(animationClip != null){
			entity.animation[animationClip.name].speed = animationSpeed;
		}
	}
	
	// Use this for initialization
	public override void Initialize () {
		base.Initialize ();
		entity = transform.root.GetComponent<Enemy>();
		if(entity.behaviorTable == null)
			entity.behaviorTable = new System.Collections.Generic.Dictionary<string, Behavior> () ;
		// Dictionary.Add throws on a duplicate key, so two tasks under one enemy cannot share a
		// name.
		entity.behaviorTable.Add(name, this);
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		// Each passing condition calls ChangeBehavior in turn, so the last one that passes decides
		// the behavior.
		for(int i = 0; i < conditions.Length; i++){
			if(conditions[i].Verify())
				entity.ChangeBehavior(conditions[i].behavior.name);
		}
		if(animationClip != null)
			entity.animation.CrossFade(animationClip.name);
	}
}
