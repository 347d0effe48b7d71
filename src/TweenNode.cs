/*
 * Steps one tween through its lifecycle, one phase per Update call: START, then DELAY until the
 * delay is used up (AWAKE fires in that same call), then UPDATE until ratio reaches 1 and Finish
 * runs. Each phase calls the matching ITweenable method, then dispatches a TweenEvent whose target
 * is the node. Cancel and Finish set isCompleted, after which Update does nothing.
 */
using UnityEngine;

public class TweenNode : EventDispatcher<TweenEventType, TweenEventHandler>
{
    public bool hasStarted, hasAwaken, isCompleted;
    public ITweenable tween;
    public float elapsed, duration, ratio;
    private float iduration;
    public float delay;
    public TweenEventType state;
    public object target;
    public string property;
    private bool _paused;

    public TweenNode(ITweenable p_tween, object p_target, string p_property, float p_duration) : this(p_tween, p_target, p_property, p_duration, 0)
    {

    }

    public TweenNode(ITweenable p_tween, object p_target, string p_property, float p_duration, float p_delay)
    {
        hasStarted = hasAwaken = isCompleted = false;
        elapsed = 0;
        duration = p_duration;
        // The reciprocal turns ratio into a multiply, e.g. duration 2 gives 0.5; it is 0 when
        // duration isn't positive.
        iduration = duration <= 0 ? 0 : 1.0f / duration;
        ratio = 0;
        delay = p_delay;
        tween = p_tween;
        property = p_property;
        target = p_target;
        state = TweenEventType.CREATED;
	}
	
	public bool paused
	{
	    get { return _paused; }
	    // Dispatches PAUSE or UNPAUSE on every set, even when the value is unchanged.
	    set
	    {
	        _paused = value;
	        Dispatch(value ? TweenEventType.PAUSE : TweenEventType.UNPAUSE);
	    }
	}

    public void Cancel()
    {
        isCompleted = true;
        state = TweenEventType.CANCEL;
        tween.TweenCancel(this);
        Dispatch(TweenEventType.CANCEL);
    }

    public void Finish()
    {
        isCompleted = true;
        state = TweenEventType.COMPLETE;
        tween.TweenComplete(this);
        Dispatch(TweenEventType.COMPLETE);
    }

    public void Update(float p_dt)
    {
        if (isCompleted) return;
        if (_paused) return;
        
		// target is typed object, so this is a plain reference null test, not Unity's
		// destroyed-object comparison.
		if (target == null)
		{
			Cancel();
			return;
		}

        if (!hasStarted)
        {
            state = TweenEventType.START;
            hasStarted = true;
            tween.TweenStart(this);
            Dispatch(TweenEventType.START);
            // The START call ends here, so this frame's dt is not taken off the delay.
            return;
        }

        if (!hasAwaken)
        {
            delay -= p_dt;
            delay = delay < 0 ? 0 : delay;
            state = TweenEventType.DELAY;
            tween.TweenDelay(this);
            Dispatch(TweenEventType.DELAY);
            // With delay 0.05 and dt 0.02, the delay reads 0.03, then 0.01, then 0, so AWAKE fires
            // in the third DELAY call; a delay of 0 awakes in the first.
            if (delay <= 0)
            {
                state = TweenEventType.AWAKE;
                hasAwaken = true;
                tween.TweenAwake(this);
                Dispatch(TweenEventType.AWAKE);
            }
            return;
        }

        // elapsed grows after the update, so with duration 1 and dt 0.4 the updates use 0, 0.4 and
        // 0.8, then 1.2 clamped to 1, which gives ratio 1 and Finish. A non-positive duration
        // finishes on its first update.
        elapsed = elapsed > duration ? duration : elapsed;
        ratio = duration <= 0 ? 1.0f : elapsed*iduration;
        state = TweenEventType.UPDATE;
        tween.TweenUpdate(this);
        Dispatch(TweenEventType.UPDATE);
        if (ratio >= 1.0f)
        {
            Finish();
            return;
        }
        elapsed += p_dt;
    }

    public override void Dispatch(TweenEventType p_event, params object[] p_args)
    {
        TweenEvent e = new TweenEvent(p_event, p_args);
        e.target = this;
        base.Dispatch(e);
    }
}
