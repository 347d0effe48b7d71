using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon trail. While emit is on, the position is recorded every frame; each point lives for
/// LIFE_TIME seconds, so once emitting stops the trail shrinks away from its tail.
/// </summary>
public class Trail : MonoBehaviour
{
	#region Public Fields
	public bool emit;
	#endregion

	#region Private Fields
	private const float LIFE_TIME = 0.3f;

	private List<Vector3> _points = new List<Vector3>();
	private List<float> _times = new List<float>();
	#endregion

	#region Private Methods
	/// <summary>
	/// Runs after the animation has moved the weapon for this frame.
	/// </summary>
	private void LateUpdate()
	{
		float now = Time.time;

		// Points are kept oldest first, so expired ones are all at the front.
		int expired = 0;
		while (expired < _times.Count && now - _times[expired] > LIFE_TIME)
		{
			expired++;
		}
		_points.RemoveRange(0, expired);
		_times.RemoveRange(0, expired);

		if (emit)
		{
			_points.Add(transform.position);
			_times.Add(now);
		}
	}
	#endregion
}
