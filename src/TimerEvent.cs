/*
 * Timer event storing its enum type alongside the base integer type.
 */
using UnityEngine;

public class TimerEvent : BaseEvent {
	public TimerEvent(TimerEventType p_type, params object[] p_args) : base((int)p_type, p_args) {
		type = p_type;
	}
	
	public Timer target;
	public new TimerEventType type;

}
