/*
 * Decision task. When the enemy and the target share a nav area, it picks a random attack, adopts
 * that attack's distance and switches to ChasePlayer; otherwise it computes a path and switches to
 * FollowPath.
 */
using UnityEngine;

public class Engage : EnemyTask {

	public EnemyAttack[] possibleAttacks;
	
	public override void Update ()
	{
		base.Update ();
		// Nothing happens until both areas are known.
		if(entity.currentArea == null || entity.currentPlayerTargeted.currentArea == null) return;
		if(entity.currentArea != entity.currentPlayerTargeted.currentArea){
			entity.path = PathFinding.Find(entity.currentArea, entity.currentPlayerTargeted.currentArea);
			entity.ChangeBehavior("FollowPath");
        }else{
            int i = Random.Range(0, possibleAttacks.Length);
			entity.intendedAttack = possibleAttacks[i];
			entity.attackDistance = possibleAttacks[i].distance;
			entity.ChangeBehavior("ChasePlayer");
		}
	}
}
