/*
 * Event for GUI objects carrying a target, current target and a stop-propagation flag.
 */
using UnityEngine;

public class GUIBaseEvent : BaseEvent
{ 
       
	public GUIBaseEvent(int p_type, params object[] p_args) 
		: base(p_type, p_args)
	{
		stopPropagation = false;
	}

	public GUIDisplayObject target;
	public GUIDisplayObject currentTarget;
	public bool stopPropagation;
}
