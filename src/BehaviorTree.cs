using UnityEngine;

/// <summary>
/// Classe de controle de uma Behavior Tree.
/// </summary>
[System.Serializable]
public class BehaviorTree 
{
	/// <summary>
	/// Only holds the nodes; nothing in this class runs them.
	/// </summary>
	public Behavior[] behaviors;
}
