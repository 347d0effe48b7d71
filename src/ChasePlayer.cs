/*
 * Enemy task that steers toward a point at attack distance from the targeted player, adding
 * sideways noise to the heading and refreshing it once a second. Each frame it drives the enemy
 * forward along its facing and turns it toward that heading. It hands off to Engage when the enemy
 * and the target are in different areas and the enemy is outside the attack band.
 */
using UnityEngine;

public class ChasePlayer : EnemyTask {

	private float noiseDelay;
	private Vector3 targetPosition;
	private float heroDistance;
	private Vector3 movementVector;
	
	public override void OnEnable () {
		base.OnEnable ();
		noiseDelay = 0;
	}

	public override void Initialize () {
		base.Initialize ();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		heroDistance = XMath.XZDistance (entity.currentPlayerTargeted.position, entity.position);
		// The switch is skipped within 10% of attackDistance: with attackDistance 4, any distance
		// between 3.6 and 4.4 keeps the chase going.
		if(entity.currentArea != entity.currentPlayerTargeted.currentArea){
			if(!(heroDistance < entity.attackDistance * 1.1f &&  heroDistance > entity.attackDistance * 0.9f))
				entity.ChangeBehavior("Engage");
		}
		
		if(noiseDelay <= 0){
			// The target lies on the line from the player to the enemy, attackDistance away from
			// the player, so the enemy closes to its attack range rather than onto the player.
			targetPosition = entity.currentPlayerTargeted.position + (entity.position - entity.currentPlayerTargeted.position).normalized * entity.attackDistance;
			movementVector = (targetPosition - entity.position).normalized;
			movementVector.y = 0;
			movementVector = AddNoise(movementVector);
		}
		else{
			noiseDelay -= Time.deltaTime;
		}

		// While a hero attack whose name contains Special is before the frame where its first
		// special effect deactivates, the enemy stands still; otherwise it moves forward at
		// maxSpeed.
		if (Hero.it.currentAttack) {
			if (Hero.it.currentAttack.name.Contains("Special")) {
				if (Hero.it.currentAttack.currentFrame < ((HeroAttack)Hero.it.currentAttack).specialEffects[0].frameToDeactivate) {
					entity.Move(Vector3.zero);
				} else {
					entity.Move(entity.transform.forward * entity.maxSpeed);
				}
			} else {
				entity.Move(entity.transform.forward * entity.maxSpeed);
			}
		} else {
			entity.Move(entity.transform.forward * entity.maxSpeed);
		}
		entity.LookToTarget(movementVector);
		Debug.DrawRay(entity.position, movementVector * entity.maxSpeed, Color.red);
	}
	
	private Vector3 AddNoise(Vector3 vector){
		// The noise weight grows with distance and caps at 1 from 12 units out; at 6 units the
		// sideways offset is halved, so the noise fades as the enemy closes in.
		float weight = heroDistance / 12;
		weight = Mathf.Clamp(weight, 0, 1);
		
		float noiseValue = Random.Range(-1f, 1f);
		
		Vector3 noise = new Vector3(noiseValue, 0, 0);
		
		noise = vector + entity.transform.TransformDirection(noise) * weight;
		// Restarts the one-second countdown that Update runs before it recomputes the heading.
		noiseDelay = 1;
		return noise.normalized;
	}
	



}
