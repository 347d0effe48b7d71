/*
 * Tween event carrying a tween target and an enum-typed type field.
 */
using UnityEngine;

public class TweenEvent : BaseEvent
{
   public TweenEvent(TweenEventType p_type, params object[] p_args) : base((int)p_type, p_args) {
   }

   public TweenNode target;
   public new TweenEventType type;
}
