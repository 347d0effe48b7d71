/*
 * Idle tree task. It registers in Start, and on BOSS_ACTIVE with vanKleissTime set it switches to
 * Rise two seconds later.
 */
using UnityEngine;

public class TreeWait : EnemyTask {

	public void Start() {
		EnemiesManager.it.eventSystem.AddListener(EventListener);
	}

	public void EventListener(Events ev, params object[] args){
		switch(ev){
		case Events.BOSS_ACTIVE:
			if(EnemiesManager.it.vanKleissTime) {
				Timer.TimedFunction(2, delegate(){
					entity.ChangeBehavior("Rise");
				});
			}
			break;
		}
	}

}
