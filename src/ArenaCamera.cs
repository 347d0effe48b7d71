/*
 * Lets the follow camera move only while the game is IN_GAME; in any other state it holds still.
 */
using UnityEngine;

public class ArenaCamera : FollowCamera {
	
	public override void LateUpdate(){
		switch(Game.it.state){
		case GameStates.IN_GAME:
			break;
		default:
			return;
		}
		base.LateUpdate();
	}
}
