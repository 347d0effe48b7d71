/*
 * Base for hero states: Initialize finds the root Hero, and Hero.Start keys behaviorTable by
 * state.
 */
using UnityEngine;

public class HeroTask : Task
{
    public Hero entity;
    public HeroStates state;
    
    public override void Initialize()
    {
		base.Initialize();

        entity = transform.root.GetComponent<Hero>();
    }
}
