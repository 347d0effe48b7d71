/*
 * The evade state. OnEnable shows the boogiePack renderer, faces the hero away from evadeDirection
 * and plays the clip with gravity off; it also restarts the dust animation and plays its sound.
 * Update lets input only turn the hero, and returns to IDLE once the clip ends. OnDisable restores
 * gravity, stops the sound and hides the renderer.
 */
using UnityEngine;

public class HeroEvade : HeroTask
{
	public Renderer boogiePack;
	public GameObject poeira;

    public override void OnEnable()
    {
		base.OnEnable();
		
		boogiePack.enabled = true;

        //Apontar o heroi na direção da esquiva.
        entity.transform.rotation = Quaternion.LookRotation(-entity.evadeDirection);

        entity.animation.CrossFade(animationClip.name);
        entity.useGravity = false;
		
		poeira.animation["poira_jatpack"].time = 0;
		poeira.animation.Play("poira_jatpack");
		
		audio.Play();
    }

    public override void Update()
    {
        base.Update();
        
        // Move for a direction the player pressed
        Vector3 direction = Game.it.gameCamera.transform.TransformDirection(new Vector3(Input.GetAxisRaw("Horizontal"), 0.0f, Input.GetAxisRaw("Vertical")));
        // Camera-relative input is flattened and normalized, and with no input it stays zero, so
        // the turn is skipped.
        direction.y = 0;
        direction.Normalize();

        if (direction != Vector3.zero)
        {
            entity.transform.rotation = Quaternion.Slerp(entity.transform.rotation, Quaternion.LookRotation(direction), 6 * Time.deltaTime);
        }

        if (entity.animation[animationClip.name].normalizedTime >= 1.0f)
        {
            ReturnToIdle();
        }

    }

    void ReturnToIdle()
    {
        entity.ChangeState(HeroStates.IDLE);
    }
    
    public override void OnDisable()
    {
		base.OnDisable();
		
        entity.useGravity = true;
		
		audio.Stop();
		boogiePack.enabled = false;
    }
}
