/*
 * Owns one list of TweenNodes on a single GameObject, created on the first Add, and advances every
 * node from Unity's per-frame Update. Add wraps a value and an easing curve in a Tween<T> and a
 * node. The target-based Finish, Cancel, Pause and Unpause match nodes by target and property,
 * return early before the first Add, and treat an empty property as every property of the target.
 * Each pass checks newly awakened nodes for overlap and removes nodes flagged completed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenManager : MonoBehaviour
{
	public const int MIN_TWEEN_NODES = 32;
    private List<TweenNode> tweenList;
    /// <summary>
    /// Nodes left in the list after the latest Update pass.
    /// </summary>
    public int runningTweens;
    
	static private TweenManager instance;

    private void InstanceFinish(object p_target, string p_property)
    {
        for (int i = 0, len = tweenList.Count; i < len; i++)
        {
            if (tweenList[i].target == p_target)
            {
                // An empty p_property matches every tween on the target; targets compare by
                // reference because both sides are typed object.
                if (tweenList[i].property == p_property || p_property == string.Empty)
                {
					// This only marks the node completed and writes its end value; Update removes
					// it from the list on the next frame.
					tweenList[i].Finish();
                }
            }
        }
    }

    private void InstanceCancel(object p_target, string p_property)
    {
        for (int i = 0, len = tweenList.Count; i < len; i++)
        {
            if (tweenList[i].target == p_target)
            {
                if (tweenList[i].property == p_property || p_property == string.Empty) 
                {
					tweenList[i].Cancel();
                }
            }
        }
    }
    
	/// <summary>
	/// Drops the nodes without calling Cancel, so no CANCEL events fire and the properties keep
	/// their current values.
	/// </summary>
	private void InstanceCancelAll()
	{
		tweenList.Clear();
	}

    private void InstancePause(object p_target, string p_property)
    {
        for (int i = 0, len = tweenList.Count; i < len; i++)
        {
            if (tweenList[i].target == p_target)
            {
                if (tweenList[i].property == p_property || p_property == string.Empty)
                {
                    // The setter dispatches PAUSE each time, even for a node that is already
                    // paused.
                    tweenList[i].paused = true;
                }
            }
        }
    }

    private void InstanceUnpause(object p_target, string p_property)
    {
        for (int i = 0, len = tweenList.Count; i < len; i++)
        {
            if (tweenList[i].target == p_target)
            {
                if (tweenList[i].property == p_property || p_property == string.Empty)
                {
                    tweenList[i].paused = false;
                }
            }
        }
    }
    
	/// <summary>
	/// Hands the new node's TweenOverlap every other node with the same target and property.
	/// Cancelling only flags nodes, so the list is not changed during this loop.
	/// </summary>
	private void CheckOverlap(TweenNode p_node)
	{
		for (int i = 0, len = tweenList.Count; i < len; i++)
		{
			TweenNode node = tweenList[i];
			if (node == p_node) continue;
			if (node.target != p_node.target) continue;
			if (node.property != p_node.property) continue;
			p_node.tween.TweenOverlap(p_node, node);
		}
	}

    void Update()
	{
		int len = tweenList.Count;
        runningTweens = 0;
		if (len <= 0) return;
		
        float dt = Time.deltaTime;
		for (int i = 0; i < len; i++)
		{
			TweenNode node = tweenList[i];
			node.Update(dt);
			// A node is in AWAKE only after the call in which its delay ran out, and it stays
			// there while paused, so the check repeats on each paused frame.
			if (node.state == TweenEventType.AWAKE)
			{
				// A node cancelled here that sits earlier in the list has already been counted
				// this pass and is removed next frame.
				CheckOverlap(node);
			}
			if (node.isCompleted) 
			{
				// Remove shifts later nodes down one slot, so len and i step back and the next
				// node is read from the same index.
				tweenList.Remove(node);
				len--;
				i--;
				continue;
			}
			    runningTweens++;
		}
	}

	private static void Initialize()
	{
		if (instance != null) return;
		// AddComponent makes Unity call Update on the new component every frame.
		GameObject go = new GameObject("_TweenManager");
		instance = go.AddComponent<TweenManager>();
        instance.tweenList = new List<TweenNode>(MIN_TWEEN_NODES);
	}
	
	/// <summary>
	/// New nodes go to the end of the list and are first advanced on the next Update pass; a null
	/// p_transition means linear easing.
	/// </summary>
	public static TweenNode Add<T>(object p_target, string p_property, T p_value, float p_duration, float p_delay, TransitionHandler p_transition)
	{
		if (instance == null) Initialize();
		Tween<T> tween = new Tween<T>(p_value, p_transition);
        TweenNode node = new TweenNode(tween, p_target, p_property, p_duration, p_delay);
        instance.tweenList.Add(node);
		return node;
	}

	/// <summary>
	/// Acts on the node directly, with no check that the manager exists.
	/// </summary>
	public static void Finish(TweenNode p_node)
	{
		p_node.Finish();
	}
	
	public static void Finish(object p_target, string p_property)
	{
		if (instance == null) return;
		instance.InstanceFinish(p_target, p_property);
	}
	/// <summary>
	/// Stop the tween by reaching the end value
	/// </summary>
	/// <param name="p_target">Target, the tweened target</param>
	public static void Finish(object p_target)
    {
        Finish(p_target, string.Empty);
	}

	public static void Cancel(TweenNode p_node)
	{
		p_node.Cancel();
	}

	public static void Cancel(object p_target, string p_property)
	{
		if (instance == null) return;
		instance.InstanceCancel(p_target, p_property);
	}
	/// <summary>
	/// Stop and remove tween, will make callback invoke if exists
	/// </summary>
	/// <param name="p_target">Target, the tweened target</param>
	public static void Cancel(object p_target)
	{
        Cancel(p_target, string.Empty);
    }
    
    	public static void CancelAll()
	{
		if (instance == null) return;
		instance.InstanceCancelAll();
	}

	public static void Unpause(object p_target, string p_property)
	{
		if (instance == null) return;
		instance.InstanceUnpause(p_target, p_property);
	}

	public static void Unpause(object p_target)
	{
        Unpause(p_target, string.Empty);
	}

	public static void Pause(object p_target, string p_property)
	{
		if (instance == null) return;
		instance.InstancePause(p_target, p_property);
	}

	public static void Pause(object p_target)
	{
        Pause(p_target, string.Empty);
	}
}
