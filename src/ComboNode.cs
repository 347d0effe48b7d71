/*
 * Inspector entry whose button and attack Hero.Start puts into attackTable.
 */
using UnityEngine;

[System.Serializable]
public class ComboNode
{
    public Buttons button;
    public AttackState state;
    public CancelationTypes cancelType;
    public Attack attack;
    public int availableAtLevel = -1;
}
