using UnityEngine;

/// <summary>
/// The tree's engage loop: once attackDelay runs out it plays luzAnim and picks ShortAttack within
/// 5 units or LongAttack beyond. On enable its clip starts at a random point, so trees move out of
/// step. On BOSS_DIED with vanKleissTime false, it sends the tree to GoAway.
/// </summary>
public class TreeEngage : EnemyTask {
	public Animation luzAnim;

	public override void Initialize() {
		base.Initialize();
		EnemiesManager.it.eventSystem.AddListener (EventListener);
	}

	public override void OnEnable() {
		base.OnEnable();
		entity.animation[animationClip.name].normalizedTime = Random.Range(0f, 1f);
		entity.animation.CrossFade(animationClip.name);
	}
	
	public override void Update() {
		base.Update();
		if(entity.attackDelay <= 0f) {
            luzAnim.Play();
            if(XMath.XZDistance(entity.currentPlayerTargeted.position, entity.position) < 5f) {
				entity.ChangeBehavior("ShortAttack");
			} else {
				entity.ChangeBehavior("LongAttack");
			}
		}
	}

	public void EventListener(Events ev, params object[] args){
		switch(ev){
		case Events.BOSS_DIED:
			if(!EnemiesManager.it.vanKleissTime)
				entity.ChangeBehavior("GoAway");
			break;
		}
	}
}
