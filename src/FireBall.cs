/*
 * Projectile whose velocity is reset to direction times 40 on every physics step. It ignores
 * collisions with the arena walls and destroys itself when it touches an Enemy-tagged collider.
 */
using UnityEngine;

public class FireBall : Projectile {
	#region Public Fields
	public Vector3 direction;
	public HitBox hitBox;
	#endregion
	// Use this for initialization
	private void Start () {
		foreach(Collider wall in Environment.it.walls){
			Physics.IgnoreCollision(wall,collider);
		}
	}	
	
	protected override void FixedUpdate(){
		// HeroRangedAttack normalizes direction, which gives a speed of 40 units per second.
		rigidbody.velocity=(direction*40);
	}
	
	protected override void OnCollisionEnter(Collision c){
		if(c.collider.tag=="Enemy"){
			Destroy(gameObject);
		}
	}
}
