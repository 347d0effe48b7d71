/*
 * Moves the enemy along the nav-area path from Engage, reading it from the last element backwards.
 * At each step it heads for a random point on the gate into the next area. It returns to Engage
 * when it reaches the target's area or the target changes area. It switches to Surround once the
 * target is within attack distance with no obstacle between them.
 */
using UnityEngine;

public class FollowPath : EnemyTask {
	
	public float nodeArrivalRadius = 0.5f;
	
	private NavArea lastKnownArea;
	private int i;
	private Vector3 nextNodeDirection;
	private float enterDelay;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		// The index starts at the end of the list; an empty path gives -1, and no heading is set.
		i = entity.path.Count - 1;
		lastKnownArea = entity.currentPlayerTargeted.currentArea;
		enterDelay = 0;
		if(i + 1 > 0 && entity.currentArea.gates.ContainsKey(entity.path[i])){
			Edge e = entity.currentArea.gates[entity.path[i]];
			Vector3 v = e.midPoint;
			// x and z are drawn independently, so the point falls anywhere in the box spanned by
			// v1 and v2, not only on the edge line; y stays at the midpoint's height.
			v.x = Random.Range(e.v1.x, e.v2.x);
			v.z = Random.Range(e.v1.z, e.v2.z);
			nextNodeDirection = (v - entity.position).normalized;
			Debug.DrawLine(e.v1, e.v2);
		}
	}

	public override void Update()
	{
		base.Update();
		if(entity.currentArea == entity.currentPlayerTargeted.currentArea){
			entity.currentTarget = entity.currentPlayerTargeted.position;
			entity.ChangeBehavior("Engage");
		}
		float dist = XMath.XZDistance(entity.position, entity.currentPlayerTargeted.position);
		if(dist <= entity.attackDistance){
			Debug.DrawRay(entity.transform.position, entity.currentPlayerTargeted.position - entity.position * dist);
			if(!Physics.Raycast(entity.transform.position, entity.currentPlayerTargeted.position - entity.position, dist, Environment.it.obstacleLayer)){
				entity.ChangeBehavior("Surround");
			}
		}
		entity.Move(entity.transform.forward * entity.maxSpeed);
		nextNodeDirection.y = 0;
		if(nextNodeDirection != Vector3.zero)
			entity.LookToTarget(nextNodeDirection);
		
		if(entity.currentPlayerTargeted.currentArea != lastKnownArea){
			entity.ChangeBehavior("Engage");
		}else if(i >= 0 && entity.currentArea == entity.path[i]){
			enterDelay += Time.deltaTime;
			if(enterDelay < 0.3f) return;
			enterDelay = 0;
			// At i == 0 the final area has been reached, and the last heading is kept.
			if(i > 0){
				i--;
				if(entity.currentArea.gates.ContainsKey(entity.path[i])){
					Edge e = entity.currentArea.gates[entity.path[i]];
					Vector3 v = e.midPoint;
					v.x = Random.Range(e.v1.x, e.v2.x);
					v.z = Random.Range(e.v1.z, e.v2.z);
					nextNodeDirection = (v - entity.position).normalized;
					Debug.DrawLine(e.v1, e.v2);
				}
			}
		}
	}



}
