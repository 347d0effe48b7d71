/*
 * Per-weapon data that Rex.ChangeWeapon reads: combo attacks, renderer, unlock level and the idle
 * and run behaviors.
 */
using UnityEngine;

[System.Serializable]
public class WeaponCombo
{
    public Weapons weapon;
    public Attack[] comboTree;
    
    public new Renderer renderer;

    public int availableAtLevel;

    public Behavior idleBehavior;
    public Behavior runBehavior;
}
