using UnityEngine;

/// <summary>
/// Picks a random escape point on enable, then turns and runs toward it each frame, switching to
/// Rest once within 1 unit of it in the XZ plane.
/// </summary>
public class RunAround : EnemyTask {

	public Transform[] escapePoints;
	private int currentPoint;

    public override void OnEnable ()
	{
		base.OnEnable ();
		currentPoint = Random.Range(0, escapePoints.Length);
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		entity.LookToTarget(escapePoints[currentPoint].position - entity.position);
		entity.Move(entity.transform.forward * entity.maxSpeed);
		if(XMath.XZDistance(entity.position, escapePoints[currentPoint].position) < 1f)
			entity.ChangeBehavior("Rest");
	}
}
