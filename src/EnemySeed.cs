/*
 * Bomb that, on exploding, spawns its effects and releases its hitbox. If the current level still
 * has room for its enemy type, it reserves a slot in EnemiesManager's counts. Three seconds later
 * it spawns a born effect and the new enemy facing the hero, then destroys itself. Without room it
 * destroys itself at once.
 */
using UnityEngine;

public class EnemySeed : Bomb {
	#region Serialized Fields
	public GameObject newEnemy;
	public GameObject bornEffect;
	public EnemyType type;
	#endregion
	
	#region Private Fields
	private int myEnemiesReferenceNumber;
	private bool exploded;
	#endregion
	
	#region Private Methods
	private void Start(){
		exploded=false;
	}
	
	protected override void Explode(){
		// The exploded flag makes the body run only once per seed.
		if(exploded){return;}
                if(!exploded){
                    exploded=true;
                }
		// Uses the last matching level entry. If none matches, the index keeps its previous value,
		// 0 at first.
		for(int i=0;i<EnemiesManager.it.levels[EnemiesManager.it.currentLevel].enemies.Length;i++){
			if(EnemiesManager.it.levels[EnemiesManager.it.currentLevel].enemies[i].type==type){
				myEnemiesReferenceNumber=i;
			}
		}
        for(int i=0; i<effects.Length; i++){
            Instantiate(effects[i].effect, transform.position, Quaternion.identity);
        }
        if (hitBox != null) {
            // The hitbox is unparented so it outlives the seed's destruction.
            hitBox.transform.parent = null;
            hitBox.gameObject.SetActiveRecursively(true);
        }
		if(!EnemiesManager.it.currentEnemies.ContainsKey(type)){
			EnemiesManager.it.currentEnemies.Add(type,0);
		}
		if(EnemiesManager.it.currentEnemies[type] < EnemiesManager.it.levels[EnemiesManager.it.currentLevel].enemies[myEnemiesReferenceNumber].number){
			// The count is raised now, before the delayed spawn, so EnemiesManager and other seeds
			// see the slot as taken during the three seconds.
			EnemiesManager.it.currentEnemies[type]++;	
			Timer.TimedFunction(3f,delegate{				
				Instantiate(bornEffect,transform.position,Quaternion.identity);
				Instantiate(newEnemy,transform.position,Quaternion.LookRotation(Hero.it.position-this.transform.position));
				Destroy(gameObject);
			});
		}else{		
			Destroy(gameObject);
		}
	}
	#endregion Methods
}
