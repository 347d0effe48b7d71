using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger volume that pulls IAtractable objects (the game camera) toward its centre. Objects are told
/// when they enter and leave it, and are pushed every physics step while inside. Switching the
/// GameObject off, as VanKleiss does with its atractor, lets go of everything inside.
/// </summary>
public class ForceField : MonoBehaviour
{
	#region Serialized Fields
	// Follow smoothing the attracted object takes on entering and on leaving the field.
	public float smooth = 2;
	// Push toward the centre given at each step.
	public float force = 1;
	// Rotation push given at each step, scaled by force.
	public Vector3 rotationInfluence;
	#endregion

	#region Private Fields
	private List<IAtractable> _inside = new List<IAtractable>();
	#endregion

	#region Private Methods
	private void OnTriggerEnter(Collider p_other)
	{
		IAtractable atractable = p_other.GetComponent(typeof(IAtractable)) as IAtractable;
		if (atractable == null || _inside.Contains(atractable)) return;

		_inside.Add(atractable);
		atractable.ForceFieldEnter(this);
	}

	private void OnTriggerStay(Collider p_other)
	{
		IAtractable atractable = p_other.GetComponent(typeof(IAtractable)) as IAtractable;
		if (atractable == null) return;

		Vector3 direction = (transform.position - p_other.transform.position).normalized;
		atractable.BeInfluenced(force, direction, rotationInfluence);
	}

	private void OnTriggerExit(Collider p_other)
	{
		IAtractable atractable = p_other.GetComponent(typeof(IAtractable)) as IAtractable;
		if (atractable == null || !_inside.Remove(atractable)) return;

		atractable.ForceFieldExit(this);
	}

	/// <summary>
	/// No exit is reported when the field is switched off, so the objects inside are let go here.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < _inside.Count; i++)
		{
			// Destroyed objects are skipped.
			if ((_inside[i] as Component) != null)
			{
				_inside[i].ForceFieldExit(this);
			}
		}
		_inside.Clear();
	}
	#endregion
}
