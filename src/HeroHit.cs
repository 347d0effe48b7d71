/*
 * Hit reaction that stops movement on enable and returns to IDLE once 90% through the clip.
 */
using UnityEngine;


public class HeroHit : HeroTask
{
    public override void OnEnable()
    {
		base.OnEnable();
		
		entity.Move(Vector3.zero);
    }

    public override void Update()
    {
		base.Update ();
		
        entity.animation.CrossFade(animationClip.name);
        if (entity.animation[animationClip.name].normalizedTime >= 0.9f)
        {
            entity.ChangeState(HeroStates.IDLE);
        }
    }
}
