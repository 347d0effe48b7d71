/*
 * The run state. Each frame it turns camera-relative input into a flat unit direction, turns the
 * hero toward it and moves at speed. Zero input returns to IDLE.
 */
using UnityEngine;

public class HeroRun : HeroTask
{
    public float speed;

    Vector3 v = Vector3.zero;

    public override void OnEnable()
    {
		base.OnEnable();
    }

    public override void Update()
    {
        base.Update();

        // Move for a direction the player pressed
        v = Game.it.gameCamera.transform.TransformDirection( new Vector3( 
			Input.GetAxisRaw("Horizontal"), 
			0.0f, 
			Input.GetAxisRaw("Vertical") ) );
		
        // Dropping height before normalizing gives a unit ground direction, so diagonal input
        // moves no faster than straight input.
        v.y = 0;
        v.Normalize();

        if (v != Vector3.zero)
        {
            entity.transform.rotation = Quaternion.Slerp(entity.transform.rotation, Quaternion.LookRotation(v), 15 * Time.deltaTime);
        }

        entity.animation.CrossFade(animationClip.name);
        entity.Move(v * speed);

        if (v == Vector3.zero)
        {
            entity.ChangeState(HeroStates.IDLE);
            entity.Move(Vector3.zero);
        }
    }
}
