using UnityEngine;

/// <summary>
/// Walks the enemy at wanderSpeed in a random horizontal direction chosen on enable, facing the way
/// it moves.
/// </summary>
public class Wander : EnemyTask {

	public float wanderSpeed;
	private Vector3 navVector;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		navVector = Random.insideUnitSphere;
		navVector.y = 0;
		navVector.Normalize();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		entity.Move(navVector * wanderSpeed);
		entity.LookToTarget(navVector);
	}
}
