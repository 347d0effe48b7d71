/*
 * Abstract base for behavior-tree nodes as Unity components. Run, Stop and Reset toggle the
 * component's enabled flag, and enabling or disabling it toggles its conditions too. CanRun
 * returns false unless overridden.
 */
using UnityEngine;
public abstract class Behavior : MonoBehaviour {
	
	public Condition[] conditions;
	
	public virtual void Initialize()
	{

	}

	public virtual void OnEnable()
	{
		foreach(Condition c in conditions)
		{
			c.enabled = true;	
		}
	}
	
	public virtual void Update(){}

	public virtual void Run()
	{
		this.enabled = true;
	}
	
	public virtual void Stop()
	{
		this.enabled = false;
	}
	
	public virtual bool CanRun()
	{
		return false;
	}
	
	public virtual void Reset()
	{
		this.enabled = false;
	}

	public virtual void OnDisable()
	{
		foreach(Condition c in conditions)
		{
			if (c != null)
				c.enabled = false;
		}		
	}
}
