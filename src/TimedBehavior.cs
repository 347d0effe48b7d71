using UnityEngine;

/// <summary>
/// Condition that passes once timer seconds have built up since the component was last enabled.
/// </summary>
public class TimedBehavior : Condition {
	public float timer;
	private float timerCount;

	private void OnEnable(){
		timerCount = 0;
	}

	public override bool Verify() {
		if(timerCount >= timer)
			return true;
		return false;
	}
	
	public void Update(){
		timerCount += Time.deltaTime;
	}
}
