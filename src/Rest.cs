using UnityEngine;

/// <summary>
/// Pause task that stops the enemy, keeps it turning toward the hero, and returns to Engage after
/// 1.5 seconds.
/// </summary>
public class Rest : EnemyTask {
	private float timer;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		timer = 1.5f;
		entity.Move(Vector3.zero);
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		timer -= Time.deltaTime;
		Vector3 lookPos = Hero.it.transform.position - entity.transform.position;
		lookPos.y = 0;
		entity.LookToTarget(lookPos);
		if(timer <= 0)
			entity.ChangeBehavior("Engage");
	}
}
