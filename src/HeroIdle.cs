/*
 * While IN_GAME, plays the idle clip, stops the hero and switches to RUN on any raw axis input.
 */
using UnityEngine;

public class HeroIdle : HeroTask
{
    public override void Update()
    {
		base.Update();

		if(Game.it.state != GameStates.IN_GAME) return;

        entity.animation.CrossFade(animationClip.name);

        entity.Stop();

        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            entity.ChangeState(HeroStates.RUN);
        }
    }
}
