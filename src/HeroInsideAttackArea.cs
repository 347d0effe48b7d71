/*
 * Condition that passes when the XZ distance to the target is strictly between 90% and 110% of
 * attackDistance, for example 2.7 to 3.3 for a distance of 3.
 */
using UnityEngine;

public class HeroInsideAttackArea : Condition {

	private Enemy entity;
	
	private void Initialize(){
		entity = transform.root.GetComponent<Enemy> ();
	}
	
	public override bool Verify ()
	{
		float distanceToTarget = XMath.XZDistance(entity.position, entity.currentPlayerTargeted.position);
		if(distanceToTarget < entity.attackDistance * 1.1f &&  distanceToTarget > entity.attackDistance * 0.9f)
			return true;
		return false;
	}
}
