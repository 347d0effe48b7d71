using UnityEngine;

/// <summary>
/// Keeps the enemy in its attack band. Leaving the 90–110% range returns it to Engage. While
/// attackDelay runs it stands and faces the target. Otherwise, once it faces the target within
/// about 18 degrees (dot above 0.95), it starts intendedAttack by name.
/// </summary>
public class Surround : EnemyTask {
	
	public override void Update ()
	{
		base.Update ();
		float distanceToTarget = XMath.XZDistance(entity.currentPlayerTargeted.position, entity.position);
		if(!(distanceToTarget < entity.attackDistance * 1.1f &&  distanceToTarget > entity.attackDistance * 0.9f)){
			entity.ChangeBehavior("Engage");
			return;
		}
		
		if(entity.attackDelay > 0f){
			entity.Move(Vector3.zero);
			entity.LookToTarget();
		} else if(Vector3.Dot(entity.transform.forward, (entity.currentPlayerTargeted.position - entity.position).normalized) > 0.95f){
			entity.ChangeBehavior(entity.intendedAttack.name);
		} else {
			entity.LookToTarget();				
		}
	}
}
