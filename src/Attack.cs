/*
 * Plays one attack animation on the root ActionPlayer and splits it into PRE_HIT, HIT and POST_HIT
 * phases, counting frames as animation time times 60. Initialize must run first, since it finds
 * the entity the other methods use. OnEnable rewinds the clip, makes this the entity's
 * currentAttack and clears every fired flag. Each Update then recomputes the frame, keeps hit
 * boxes on only during HIT, and fires each effect, sound and shake once its frame is passed.
 */
using UnityEngine;

public class Attack : Task
{
    /// <summary>
    /// Frames from startHitFrame to endHitFrame, both inclusive, form the HIT phase.
    /// </summary>
    public int startHitFrame;
    public int endHitFrame;
    public AttackState state;
    public float damage;

    public int currentFrame;
    [HideInInspector]
    public int totalFrames;

    public ActionPlayer entity;
    public HitBox[] hitBoxes;
    public GameObject hitEffect;
    public AudioClip[] hitAudios;

    public VisualEffect[] visualEffects;
    public bool thrower;

    public AudioEffects[] audioEffects;
    public CameraShake[] shakes;

    public override void Initialize()
    {
		base.Initialize();

        entity = transform.root.GetComponent<ActionPlayer>();
        entity.animation[animationClip.name].speed = animationSpeed;

        // Clip length in seconds at 60 frames each: a 1.5 s clip gives 90.
        totalFrames = (int)(animationClip.length * 60.0f);
    }

    public override void OnEnable()
    {
		base.OnEnable();

        // Rewinding makes a repeated attack restart from frame 0.
        entity.animation[animationClip.name].time = 0;

		entity.Stop();

        // Hero.Hit reads the attacker's currentAttack, so it must be set while the attack runs.
        entity.currentAttack = this;

        for (int i = 0; i < visualEffects.Length; i++)
        {
            visualEffects[i].launched = false;
        }

        for (int i = 0; i < audioEffects.Length; i++)
        {
            audioEffects[i].wasActivated = false;
        }

        for (int i = 0; i < shakes.Length; i++)
        {
            shakes[i].shaked = false;
        }
    }
	
    public override void Update()
    {
        base.Update();

        entity.animation.CrossFade(animationClip.name, 0.1f);

        // Example: time 0.4 s gives frame 24, and with startHitFrame 20 and endHitFrame 30 the
        // state below is HIT.
        currentFrame = (int)(entity.animation[animationClip.name].time * 60.0f);

        if (currentFrame < startHitFrame)
        {
            state = AttackState.PRE_HIT;
        }
        else
        {
            if (currentFrame > endHitFrame)
            {
                state = AttackState.POST_HIT;
            }
            else
            {
                state = AttackState.HIT;
            }
        }

        for (int i = 0; i < hitBoxes.Length; i++)
        {
            // This is set every frame, so hit boxes are live exactly while the state is HIT.
            hitBoxes[i].gameObject.SetActiveRecursively(state == AttackState.HIT);
        }

        CreateVisualEffects();
        ControlAudios();
        ControlShakes();
    }

    public void ControlAudios()
    {
        for (int i = 0; i < audioEffects.Length; i++)
        {
            // The test is strictly greater: a sound at frame 10 plays on frame 11, and
            // wasActivated then blocks it until OnEnable clears the flag.
            if (currentFrame > audioEffects[i].frame && !audioEffects[i].wasActivated)
            {
                audio.PlayOneShot(audioEffects[i].clip[Random.Range(0, audioEffects[i].clip.Length)],
                    audioEffects[i].volume);
                audioEffects[i].wasActivated = true;
            }
        }
    }

    public void ControlShakes()
    {
        for (int i = 0; i < shakes.Length; i++)
        {
            if (currentFrame > shakes[i].frame && !shakes[i].shaked)
            {
                shakes[i].shaked = true;
                Game.it.gameCamera.Shake(shakes[i].amount, shakes[i].times, shakes[i].position);
            }
        }
    }
	
	protected virtual void CreateVisualEffects()
	{
		for(int i = 0; i < visualEffects.Length; ++i)
		{
			if(currentFrame > visualEffects[i].frame && !visualEffects[i].launched)
			{
				// The effect spawns at the configured position with the reference's rotation, and
				// putAsChild then makes it follow the reference.
				GameObject eff = (GameObject)Instantiate( visualEffects[i].effect, 
				                          visualEffects[i].position,
				                          visualEffects[i].reference.rotation);
				visualEffects[i].launched = true;

                if (visualEffects[i].putAsChild)
                {
                    eff.transform.parent = visualEffects[i].reference;
                }
			}
		}
    }

    public override void OnDisable()
    {
        base.OnDisable();

        for (int i = 0; i < hitBoxes.Length; i++)
        {
            if (hitBoxes[i] != null)
            {
                hitBoxes[i].gameObject.SetActiveRecursively(false);
            }
        }
    }
}
