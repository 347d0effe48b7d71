using UnityEngine;

/// <summary>
/// Hides the tree renderer once the leave animation has finished.
/// </summary>
public class TreeGoAway : EnemyTask {

	public Renderer treeRenderer;

	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		if(entity.animation[animationClip.name].normalizedTime >= 1f){
			treeRenderer.enabled = false;
		}
	}
}
