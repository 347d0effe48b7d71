using UnityEngine;

/// <summary>
/// Light hit reaction that faces the target and plays a random hit sound on enable. It then backs
/// away each frame until the clip is 99% done and returns to Engage.
/// </summary>
public class SimpleHit : EnemyTask {

	public AudioClip[] hitSound;

	public override void OnEnable ()
	{
		base.OnEnable ();
		Vector3 direction = entity.currentPlayerTargeted.position - entity.position;
		direction.y = 0;
		entity.transform.rotation = Quaternion.LookRotation(direction);
		audio.PlayOneShot(hitSound[Random.Range(0, hitSound.Length)], 0.5f);
	}
	
	public override void Update ()
	{
		base.Update ();
		// Retreating
		entity.Move(-entity.transform.forward);
		if(entity.animation[animationClip.name].normalizedTime > 0.99f){
			entity.ChangeBehavior("Engage");
		}
	}
}
