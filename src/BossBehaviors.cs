/*
 * Scripted boss behaviors, each an EnemyTask switched by name through ChangeBehavior. EnterArena
 * plays a random entry line and passes through the environment walls with gravity off; when its
 * clip ends it restores wall collisions and moves to nextBehavior. RunAway heads for a target and
 * then switches to LeaveArena. LeaveArena and VanKleissLeave ignore wall collisions and, once
 * their clip ends, switch to Wait and report BossDied.
 */
using UnityEngine;

public class VanKleissLeave : EnemyTask
{
	public override void OnEnable()
	{
		base.OnEnable ();
		
		// Ignoring collisions with every wall lets the boss pass through the arena bounds.
		for(int i = 0; i < Environment.it.walls.Length; ++i)
		{
			Physics.IgnoreCollision(entity.controller, Environment.it.walls[i]);
		}
		
		entity.useGravity = false;
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// normalizedTime reaches 1 once the clip has played through a single time.
		if(entity.animation[animationClip.name].normalizedTime >= 1f)
		{
			entity.ChangeBehavior("Wait");
			EnemiesManager.it.BossDied();
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		entity.useGravity = true;
	}
}

public class VanKleissWait : EnemyTask
{
	public override void OnEnable()
	{
		base.OnEnable();
		
		entity.useGravity = false;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		entity.useGravity = true;
	}
}

public class EnterArena : EnemyTask 
{
    public AudioClip[] enterMessages;
	public string nextBehavior = "Engage";
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		entity.useGravity = false;
		
		audio.PlayOneShot(enterMessages[Random.Range(0, enterMessages.Length)]);
		
		for(int i = 0; i < Environment.it.walls.Length; ++i)
		{
			Physics.IgnoreCollision(entity.controller, Environment.it.walls[i]);
		}
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if(entity.animation[animationClip.name].normalizedTime >= 1f)
		{
			entity.ChangeBehavior(nextBehavior);
		
			for(int i = 0; i < Environment.it.walls.Length; ++i)
			{
				// The false argument turns wall collisions back on once the entry is done.
				Physics.IgnoreCollision(entity.controller, Environment.it.walls[i], false);
			}
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		entity.useGravity = true;
	}
}

public class LeaveArena : EnemyTask 
{
	public override void OnEnable()
	{
		base.OnEnable();
		
		for(int i = 0; i < Environment.it.walls.Length; ++i)
		{
			Physics.IgnoreCollision(entity.controller, Environment.it.walls[i]);
		}
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if(entity.animation[animationClip.name].normalizedTime >= 1f)
		{
			entity.ChangeBehavior("Wait");
			EnemiesManager.it.BossDied();
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		for(int i = 0; i < Environment.it.walls.Length; ++i)
		{
			Physics.IgnoreCollision(entity.controller, Environment.it.walls[i]);
		}
	}
}

public class RunAway : EnemyTask
{
	public Transform target;
    public AudioClip goAwayAudio;
	
    public override void OnEnable()
    {
		base.OnEnable();
		
        if(goAwayAudio != null) audio.PlayOneShot(goAwayAudio);
    }

    public override void Update()
    {
        base.Update();

        // Distance ignores height; within 1 unit the boss takes the target's facing and switches
        // to LeaveArena.
        if (XMath.XZDistance(entity.position, target.position) <= 1f)
        {
            entity.transform.rotation = Quaternion.LookRotation(target.forward);
			entity.ChangeBehavior("LeaveArena");
        }
        else
        {
            // The boss moves along its current facing at maxSpeed while turning toward the target.
            entity.Move(entity.transform.forward * entity.maxSpeed);
            entity.LookToTarget(target.position - entity.position);
        }
    }
}

public class Wait : EnemyTask 
{
    public Transform target;

    public override void OnEnable()
    {
		base.OnEnable();
		
        // Energy is refilled to 1 each time the boss enters Wait.
        entity.energy = 1.0f;
    }

    public override void Update()
    {
		base.Update();
		
        entity.Move(Vector3.zero);
        entity.LookToTarget(target.position - entity.position);
    }
}
