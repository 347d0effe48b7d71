using UnityEngine;

public class Steering 
{
	private Transform controlledObject;
	public Steering(Transform p_controlledObject)
	{
		controlledObject = p_controlledObject;
	}
	
	/// <summary>
	/// Comportamento de perseguição. Calcula (posAlvo - posAtual) normalizado * velMaxima.
	/// </summary>
	public Vector3 Seek(Vector3 target, float maxSpeed)
	{
		// At the target itself the direction normalizes to zero, so the result is zero.
		return ((target - controlledObject.position).normalized * maxSpeed);
	}

	/// <summary>
	/// Comportamento de fuga. Calcula (posAtual - posAlvo) normalizado * velMaxima.
	/// </summary>
	public Vector3 Flee(Vector3 target, float maxSpeed)
	{
		return ((controlledObject.position-target).normalized * maxSpeed);
	}
	
	/// <summary>
	/// Comportamento de chegada no alvo. Tenta chegar o mais perto possivel do alvo.
	/// </summary>
	public Vector3 Arrive(Vector3 target, float maxSpeed)
	{
		// Within maxSpeed, returns the exact remaining offset so one step lands on the target. For
		// example, at distance 3 with maxSpeed 5 it returns a vector of length 3.
		if((target - controlledObject.position).magnitude <= maxSpeed)
		{
			return target - controlledObject.position;
		}
		else
		{
			return Seek(target, maxSpeed);
		}
	}
}
