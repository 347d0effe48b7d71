/*
 * Enemy attack that fires each configured bullet once, after the attack's current frame passes
 * that bullet's frame. The bullet is spawned as a Bomb, its hitbox is owned by the shooter, and it
 * ignores the shooter's controller. It aims at the targeted player, or at a point offset from the
 * shooter.
 */
using UnityEngine;

public class EnemyRangedAttack : EnemyAttack {
	#region Serialized Fields
	public Bullet[] bullets;
    #endregion
	
	#region Public Methods
	/// <summary>
	/// Clears the launched flags on every enable so that each use of the attack fires again.
	/// </summary>
	public override void OnEnable(){
		base.OnEnable();
		for(int i=0;i<bullets.Length;i++){
			bullets[i].launched=false;
		}	
	}
	
	public override void Update() {
		base.Update();
	
		for(int i=0;i<bullets.Length;i++){
			if(currentFrame>bullets[i].frame && !bullets[i].launched){
				Bomb pro=(Instantiate(bullets[i].projectile, bullets[i].launchLocation.position,Quaternion.identity) as GameObject).GetComponent<Bomb>();
				if(pro.hitBox!=null){
					pro.hitBox.owner=entity;
				}
				pro.travelTime=bullets[i].travelTime;
				Physics.IgnoreCollision(entity.controller,pro.collider);
				
				Vector3 target=enemy.currentPlayerTargeted.position;
				// A nonzero offset replaces the player target with a point offset from the shooter
				// in the shooter's local rotation.
				if(bullets[i].directionOffset!=Vector3.zero){
					target=(entity.position + entity.transform.TransformDirection(bullets[i].directionOffset));
				}
				pro.Shoot(target,bullets[i].travelTime,0,0);				
				bullets[i].launched=true;
			}
		}
	}
	#endregion
}
