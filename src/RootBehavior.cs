/*
 * Selector that calls Run on itself every frame after the base Update, so it re-enables itself.
 */
using UnityEngine;

public class RootBehavior : Selector
{
        public override void Update()
        {
                base.Update();
                Run();
        }
}
