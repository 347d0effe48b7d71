/*
 * Behavior subclass with no members of its own, offered in the component menu.
 */
using UnityEngine;

[AddComponentMenu("Branevia/AI/Behaviors/Sequencer")]
public class Sequencer : Behavior
{

}
