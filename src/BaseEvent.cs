/*
 * Event arguments holding an integer type code and a parameter array.
 */
using System;
using UnityEngine;

public class BaseEvent : EventArgs
{
	public int type;
	public object[] param;
    
	public BaseEvent(int p_type, params object[] p_args) {
		type = p_type;
		param = p_args;
	}
}
