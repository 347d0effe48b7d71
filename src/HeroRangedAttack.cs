/*
 * Hero attack that fires each bullet once, after the current frame passes the bullet's frame, as a
 * FireBall from the launch transform. It aims at the nearest Enemy within 12 units and 60 degrees
 * of the hero's facing, or straight ahead otherwise.
 */
using UnityEngine;

public class HeroRangedAttack : HeroAttack {
	#region Public Fields
	public Bullet[] bullets;
	#endregion
	
	
	#region Public Methods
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
				FireBall pro=(Instantiate(bullets[i].projectile, bullets[i].launchLocation.position,bullets[i].launchLocation.rotation) as GameObject).GetComponent<FireBall>();
				
                if(pro.hitBox!=null){
                    pro.hitBox.owner=entity;
                }
                Physics.IgnoreCollision(entity.controller,pro.collider);
				Collider[] cols = Physics.OverlapSphere(entity.transform.position,12);
				float dist=Mathf.Infinity;
				// Default aim is one unit ahead along the root's flattened forward.
				Vector3 dir=((Hero)entity).root.forward;
				dir.y=0;
				Vector3 target=dir+entity.position;
				foreach(Collider col in cols){
					if(col.tag=="Enemy"){
						Transform enemy=col.transform;
						// The angle test uses the entity's forward, while distance is compared in
						// the XZ plane only.
						if(Vector3.Angle(entity.transform.forward,enemy.position-entity.transform.position)<60){
							float enemyDistance = XMath.XZDistance(entity.position, enemy.position);
							if(enemyDistance<dist){
								dist=enemyDistance;
								target=enemy.position;
							}
						}
					}
				}
				// Normalized so the FireBall always moves at its fixed speed; the enemy's vertical
				// offset is kept, so the shot can tilt.
				Vector3 fireballTarget=((target - entity.position));
				fireballTarget.Normalize();
				
				pro.direction=(fireballTarget);
				bullets[i].launched=true;
			}
		}
	}
	#endregion
}
