/*
 * Abstract check whose Verify subclasses implement; a Behavior toggles its enabled flag.
 */
using UnityEngine;

public abstract class Condition : MonoBehaviour {
	
	public  Behavior behavior;
	public abstract bool Verify();
}
