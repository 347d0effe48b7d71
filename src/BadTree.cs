/*
 * Holds a tree's renderer and behavior table; Start hides the renderer, zeroes attackDelay and
 * broadcasts Initialize to child components.
 */
using UnityEngine;
using System.Collections.Generic;

public class BadTree : MonoBehaviour {

	public Renderer treeRenderer;
	new Transform transform;
	public float attackDelay = 0;

	public Dictionary<string, Behavior> behaviorTable;

    void Start() {
		attackDelay = 0;
		treeRenderer.enabled = false;
		this.BroadcastMessage("Initialize", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ChangeBehavior(string p_behavior){
	}
}
