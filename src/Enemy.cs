/*
 * Base enemy that runs named behaviors from behaviorTable, which child tasks fill during the
 * Initialize broadcast in ActionPlayer.Start. Start targets the hero, stops collisions with the
 * hero's rigidbody collider and optionally with the arena walls, then runs firstBehavior.
 * ChangeBehavior stops the current behavior and runs the new one. Player hits either kill the
 * enemy or switch it to a hit reaction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : ActionPlayer {

	public EnemyType type;

    public float attackDelay = 0;
    public float attackDistance = 0;
	public string firstBehavior = "Engage";
	public bool ignoreWalls = true;

	public Behavior currentBehavior;
	public Dictionary<string, Behavior> behaviorTable;
    public GameObject ragdoll;
	public Attack intendedAttack;

	public override void Start() {
		base.Start();

		currentPlayerTargeted = Hero.it;
		Physics.IgnoreCollision(controller, ((Rex)currentPlayerTargeted).dynamicRB.collider);
		if(ignoreWalls){
			for(int i = 0; i < Environment.it.walls.Length; i++){
				Physics.IgnoreCollision(controller, Environment.it.walls[i]);
			}
		}
		
		Transform pivots = transform.Find("MovesRef");
		// Unparents the MovesRef child so it stays fixed in the world instead of following the
		// enemy.
		if(pivots != null) pivots.parent = null;
		
		// firstBehavior must already be in behaviorTable; only base.Start's Initialize broadcast
		// fills the table, so this must come after base.Start.
		currentBehavior = behaviorTable[firstBehavior];
		currentBehavior.Run();
	}
	
	public override void Update () {
		base.Update();
		// After game over each enemy is moved to Wander; the name check keeps it from restarting
		// Wander every frame.
		if(Game.it.state == GameStates.GAME_OVER && currentBehavior.name != "Wander") {
			ChangeBehavior("Wander");
		}
		if (attackDelay > 0){
			attackDelay -= Time.deltaTime;
		}
	}

    public override void Hit(HitBox sender) {
        if (sender.owner.tag == "Player") {
            base.Hit(sender);
			Game.it.HitCount();
			if(energy <= 0){
				Die();
			}
			else if(sender.owner.currentAttack.thrower) {
				ChangeBehavior("HeavyHit");
			} else {
                ChangeBehavior("SimpleHit");
            }
        }
    }
	
	public void Die() {
        EnemiesManager.it.EnemyDead(type);
		Destroy(gameObject);
        Instantiate(ragdoll, transform.position, transform.rotation);
	}
	
	public void ChangeBehavior(string p_behavior){
		// An unknown name is ignored, and the current behavior keeps running untouched.
		if(behaviorTable.ContainsKey(p_behavior)) {
			if(currentBehavior != null){
				currentBehavior.Stop();
			}
			currentBehavior = behaviorTable[p_behavior];
		} else {
			return;
        }
		currentBehavior.Run();
    }
	
	public void LookToTarget() {
		Vector3 direction = currentPlayerTargeted.position - position;
		direction.y = 0;
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), 
			8 * Time.deltaTime);
	}
}
