/*
 * Behavior that plays a clip and, with a reference animation set, turns the reference transform's
 * animated local movement into moves of the root ActionPlayer. Initialize must run before
 * OnEnable, which uses the player it finds. Update stores the reference position and spends the
 * accumulated offset; LateUpdate then adds what the animation moved since Update.
 */
using UnityEngine;

public class Task : Behavior
{
    public float animationSpeed = 2.2f;

    public AnimationClip animationClip;
    public bool resetAnimation = true;

	public Animation referenceAnimation;
	public Transform referenceTransform;

	Vector3 oldRefPosition;
	bool firstAnimationFrame;
	
	Vector3 animationAcc;
	Vector3 animationAccAcumulated;

    ActionPlayer basePlayer;

    public override void Initialize()
    {
        base.Initialize();
        basePlayer = transform.root.GetComponent<ActionPlayer>();

        if (animationClip != null)
            basePlayer.animation[animationClip.name].speed = animationSpeed;
    }
	
	public override void OnEnable()
	{		
		base.OnEnable();

		// Makes LateUpdate skip its first call after enabling, before Update has stored a start
		// position for this run.
		firstAnimationFrame = false;	

        if (animationClip != null && resetAnimation)
            basePlayer.animation[animationClip.name].time = 0;

		// The reference uses the clip's name, so animationClip must be set too.
		if (referenceAnimation != null) {
			referenceAnimation[animationClip.name].time = 0;
			referenceAnimation[animationClip.name].speed = animationSpeed;
			referenceAnimation.Play();
		}
	}

    public override void Update()
    {
        base.Update();

        if(referenceAnimation != null)
			oldRefPosition = referenceTransform.localPosition;

		if(referenceAnimation != null)
		{
			if (basePlayer != null)
		    {
		        if(basePlayer.useGravity)
		        {
		            // Dividing by frame time turns the offset into a velocity: 0.03 over 0.02 s
		            // gives 1.0 here, 1.5 below.
		            basePlayer.Move(basePlayer.transform.TransformDirection(animationAccAcumulated) / (Time.deltaTime*1.5f));
		        }
		        else
		        {
		            basePlayer.Move(basePlayer.transform.TransformDirection(animationAccAcumulated) / Time.deltaTime, true);
		        }
		    }

			// Cleared so each offset is applied only once.
			animationAccAcumulated = Vector3.zero;
		}
    }
	
	public virtual void LateUpdate()
	{
		if (referenceAnimation == null)
			return;

		if (firstAnimationFrame == false) {
			firstAnimationFrame = true;
			return;
		}
	
		animationAcc = Vector3.zero;
   		animationAcc.x = referenceTransform.localPosition.x - oldRefPosition.x;
   		animationAcc.y = referenceTransform.localPosition.y - oldRefPosition.y;
   		animationAcc.z = referenceTransform.localPosition.z - oldRefPosition.z;		

		animationAccAcumulated += animationAcc;
	}

}
