using UnityEngine;

/// <summary>
/// Base of thrown objects (Bomb, EnemySeed, FireBall). Shoot sends it along the ballistic arc under
/// Physics.gravity that lands on the target after the given time; FixedUpdate moves it along that
/// arc. Subclasses that fly their own way, like FireBall, override FixedUpdate and never call Shoot.
/// </summary>
public class Projectile : MonoBehaviour
{
	#region Private Fields
	private bool _flying;
	private float _startTime;
	private float _flightTime;
	private Vector3 _origin;
	private Vector3 _target;
	private Vector3 _launchVelocity;
	#endregion

	#region Public Methods
	/// <summary>
	/// Launches from the current position so that it reaches p_target after p_time seconds.
	/// p_height raises the aim point above p_target and p_spread scatters it at random on the
	/// ground plane within that radius; with 0 and 0 it lands exactly on p_target.
	/// </summary>
	public void Shoot(Vector3 p_target, float p_time, float p_height, float p_spread)
	{
		float angle = Random.Range(0f, 2 * Mathf.PI);
		float distance = Random.Range(0f, p_spread);

		_origin = transform.position;
		_target = p_target + new Vector3(Mathf.Cos(angle) * distance, p_height, Mathf.Sin(angle) * distance);
		_flightTime = p_time > 0 ? p_time : 0;
		_startTime = Time.time;

		// v0 = (d - g t^2 / 2) / t: the launch velocity that meets the target at time t.
		_launchVelocity = _flightTime > 0 ? (_target - _origin - Physics.gravity * (0.5f * _flightTime * _flightTime)) / _flightTime : Vector3.zero;
		_flying = true;

		if (rigidbody != null)
		{
			rigidbody.velocity = _launchVelocity;
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Hook for subclasses. The arc is set by the position each step, so contacts do not deflect it.
	/// </summary>
	protected virtual void OnCollisionEnter(Collision p_collision)
	{
	}

	/// <summary>
	/// Places the projectile on the arc at the time elapsed since Shoot, so it lands on time whatever
	/// the step length. After p_time it rests on the target and physics takes over.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		if (!_flying) return;

		float t = Time.time - _startTime;
		if (t >= _flightTime)
		{
			_flying = false;
			transform.position = _target;
			if (rigidbody != null)
			{
				rigidbody.velocity = Vector3.zero;
			}
			return;
		}

		transform.position = _origin + _launchVelocity * t + Physics.gravity * (0.5f * t * t);
		// The body carries the arc's current velocity, for contacts and anyone reading it.
		if (rigidbody != null)
		{
			rigidbody.velocity = _launchVelocity + Physics.gravity * t;
		}
	}
	#endregion
}
