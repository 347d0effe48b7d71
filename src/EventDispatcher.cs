/*
 * Maps event keys to multicast delegates. EventDispatcher<T, C> combines the handlers registered
 * under each key, and Dispatch looks up the event's integer type cast to T and calls the delegate
 * with DynamicInvoke. EventDispatcher<TEvent> keeps a single delegate chain instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher : EventDispatcher<int, BaseEventHandler> {
    public EventDispatcher () {
    }
}

public class EventDispatcher<T, C>
{
    public EventDispatcher()
    {
        _eventTable = new Dictionary<T, Delegate>(MIN_EVENT_COUNT);
    }

    public const int MIN_EVENT_COUNT = 4;
    private Dictionary<T, Delegate> _eventTable;

    /// <summary>
    /// C is cast to Delegate through object, so a non-delegate C throws InvalidCastException. A
    /// handler added twice runs twice.
    /// </summary>
    public virtual void AddListener(T p_type, C p_callback) {
		if (!_eventTable.ContainsKey(p_type))
			_eventTable[p_type] = (Delegate)(object) p_callback;
		else
			_eventTable[p_type] = Delegate.Combine(_eventTable[p_type], (Delegate)(object) p_callback);
    }

	/// <summary>
	/// RemoveAll strips every copy of the handler. An emptied key is removed, so HasListener
	/// returns false, and an unknown key throws KeyNotFoundException.
	/// </summary>
	public virtual void RemoveListener(T p_type, C p_callback) {
		Delegate rest = Delegate.RemoveAll (_eventTable[p_type], (Delegate)(object) p_callback);
		if (rest == null)
			_eventTable.Remove(p_type);
		else
			_eventTable[p_type] = rest;
    }
	public void RemoveAllListeners (T p_type) {
		_eventTable.Remove(p_type);
	}

	public virtual void Dispatch(BaseEvent p_event) {
		// Unboxing the int type as T succeeds only when T is int. An unregistered type does
		// nothing.
		if (_eventTable.ContainsKey((T) (object) p_event.type))
			_eventTable[(T) (object) p_event.type].DynamicInvoke(p_event);
	}

	public virtual bool HasListener(T p_type) {
		return _eventTable.ContainsKey(p_type);
	}

	public virtual void Dispatch(T p_type, params object[] p_args)
	{
		Dispatch(new BaseEvent((int) (object) p_type, p_args));
	}
}

public class EventDispatcher<TEvent> {
    public delegate void BasicHandler(TEvent ev, params object[] args);	   
    public BasicHandler listeners;
	public EventDispatcher () {

	}
	public void AddListener(BasicHandler p_handler) {
		listeners += p_handler;
	}
	public void Dispatch (TEvent ev, params object[] args) {
		// The delegate stays null until a handler is added.
		if (listeners != null) {
			listeners(ev, args);
		}
	}
}
