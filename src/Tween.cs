/*
 * Drives one property of a target by reflection. Awake records the current value as the start,
 * each update writes the eased Lerp toward the stored end value, and completion writes the end
 * value exactly.
 */
using UnityEngine;

class Tween
{
}

public class Tween<T> : ITweenable
{
	public T value;
	/// <summary>
	/// Captured at awake rather than at creation, so a delayed tween starts from whatever the
	/// property holds when its delay ends.
	/// </summary>
	public T startValue;
	private TransitionHandler transition;

	public Tween(T p_value, TransitionHandler p_transition)
	{
		this.value = p_value;
		transition = p_transition == null ? LinearEase.Ease : p_transition;
	}

	public void TweenStart(TweenNode p_node)
	{
	}

	public void TweenDelay(TweenNode p_node)
	{
	}

	public void TweenAwake(TweenNode p_node)
	{
		startValue = Reflection.GetValue<T>(p_node.target, p_node.property);
		// Only reference types can be null here; for a value type T this test is always false.
		if (startValue == null)
		{
			p_node.Cancel();
			return;
		}
	}

	public void TweenUpdate(TweenNode p_node)
	{
		Reflection.SetValue(p_node.target, p_node.property, XMath<T>.Lerp(startValue, value, transition(p_node.ratio)));
	}

	public void TweenComplete(TweenNode p_node)
	{
		Reflection.SetValue(p_node.target, p_node.property, value);
	}

	public bool TweenOverlap(TweenNode p_node, TweenNode p_overlap)
	{
        if (p_overlap.hasAwaken)
		{
			// The node with more elapsed time is cancelled, and a tie cancels p_node. A freshly
			// awoken node has elapsed 0, so the older running tween is cancelled unless it also
			// has elapsed 0.
			TweenNode dead = p_node.elapsed < p_overlap.elapsed ? p_overlap : p_node;
			dead.Cancel();
			return true;
		}
		return false;
	}
	
	public void TweenCancel(TweenNode p_node)
	{
		
	}
}
