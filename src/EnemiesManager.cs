/*
 * Runs the enemy waves. Start builds a type-to-prefab lookup. Each Update in IN_GAME spawns the
 * current level's enemy types through free spawn points until the round's kill quota is met. It
 * then waits until every tracked count for the level is zero and activates the boss. EnemyDead
 * lowers counts and moves to the next level. ActivateBoss disables this component and turns portal
 * emission off. BossDied resets the round and re-enables the component three seconds later. Other
 * components subscribe to eventSystem for ENEMY_DIED, BOSS_ACTIVE and BOSS_DIED.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyToSpawn {
	#region Serialized Fields
	public EnemyType type;
	public GameObject prefab;
	#endregion	
}

[System.Serializable]
public class Level {
	#region Serialized Fields
	public int enemiesToKill;
	public EnemiesPerLevel[] enemies;
	#endregion	
}

[System.Serializable]
public class EnemiesPerLevel {
	#region Serialized Fields
	public EnemyType type;
	public int number;
	#endregion			
}


public class EnemiesManager : MonoBehaviour {
	#region Public Fields
	/// <summary>
	/// Singleton reference, assigned in Awake.
	/// </summary>
	public static EnemiesManager it;
	public EnemyToSpawn[] enemies;
	public EnemySpawnPoint[] spawnPoints;
	/// <summary>
	/// Filled in Start from the enemies array; Dictionary.Add throws on a duplicate EnemyType.
	/// </summary>
	public Dictionary<EnemyType,GameObject> _enemies;
	/// <summary>
	/// Live or pending enemies per type. Spawns here and in EnemySeed increment it, and EnemyDead
	/// decrements it.
	/// </summary>
	public Dictionary<EnemyType,int> currentEnemies;
	public Level[] levels;
	public int currentLevel;
	public int enemiesToKillPerRound;
	public int totalKilledEnemies;
	/// <summary>
	/// Compared against enemiesToKillPerRound; only BossDied resets it.
	/// </summary>
	public int enemiesKilledInRound;
	public bool isBossActive;
	public EventDispatcher<Events> eventSystem;
	public ParticleEmitter[] evosPortals;
	#endregion
	
	#region Hide Fields
	[HideInInspector]
	public bool vanKleissTime=false;
	#endregion
	
	#region Private Methods
	private void Awake(){
		it=this;
		// The dispatcher is created in Awake so that listeners adding themselves in their own
		// Start find it ready.
		eventSystem=new EventDispatcher<Events>();
	}
	
	// Use this for initialization
	private void Start () {
		_enemies=new Dictionary<EnemyType,GameObject>(enemies.Length);
		for(int i=0;i<enemies.Length;i++){
			_enemies.Add(enemies[i].type, enemies[i].prefab);
		}
		currentEnemies=new Dictionary<EnemyType, int>();
		isBossActive=false;
		currentLevel=0;
		enemiesKilledInRound=0;
		vanKleissTime=false;
		// Portals start emitting six seconds after Start.
		Timer.TimedFunction(6,delegate{
			for(int i=0;i<evosPortals.Length;i++){
				evosPortals[i].emit=true;
			}
		});
	}
	
	// Update is called once per frame
	private void Update () {
		if(Game.it.state!=GameStates.IN_GAME){return;}
		if(enemiesKilledInRound<enemiesToKillPerRound){
			for(int i=0;i<levels[currentLevel].enemies.Length;i++){
				if(!currentEnemies.ContainsKey(levels[currentLevel].enemies[i].type)){
					currentEnemies.Add(levels[currentLevel].enemies[i].type,0);
				}
				// Each free spawn point takes one enemy of this type while its count is below the
				// level's number. Spawn marks the point busy, so later types skip it this frame.
				// Example: number 3, two free points, count 0 gives count 2 this frame and the
				// third spawn on a later frame.
				for(int j=0;j<spawnPoints.Length;j++){
					if(currentEnemies[levels[currentLevel].enemies[i].type]<levels[currentLevel].enemies[i].number && !spawnPoints[j].spawning){						
						spawnPoints[j].Spawn(_enemies[levels[currentLevel].enemies[i].type]);
						currentEnemies[levels[currentLevel].enemies[i].type]++;
					}
				}
				
			}
		}else{
			// The quota is met, so spawning stops until every type of this level has a count of
			// zero or no entry.
			bool fieldClear=true;
			for(int i=0;i<levels[currentLevel].enemies.Length;i++){
				if(currentEnemies.ContainsKey(levels[currentLevel].enemies[i].type) && currentEnemies[levels[currentLevel].enemies[i].type]>0){
					fieldClear=false;
				}
			}
			if(fieldClear){
				// ActivateBoss disables this component, so this branch does not repeat until
				// BossDied re-enables it.
				ActivateBoss();	
			}
		}
	}
	#endregion
	
	#region Public Methods
	public void EnemyDead(EnemyType p_type){
		// Types that were never counted are ignored entirely, including for kill totals.
		if(!currentEnemies.ContainsKey(p_type)){return;}
		currentEnemies[p_type]--;
		// This decrements the serialized Level in place, so the level's remaining quota persists
		// across rounds.
		levels[currentLevel].enemiesToKill--;
		totalKilledEnemies++;
		enemiesKilledInRound++;
		// The last level stays once its quota is met: there is no level past it.
		if(levels[currentLevel].enemiesToKill<=0 && currentLevel<levels.Length-1){
			currentLevel++;
		}
		eventSystem.Dispatch(Events.ENEMY_DIED);
	}
	
	public void ActivateBoss(){
		isBossActive=true;
		this.enabled=false;
		eventSystem.Dispatch(Events.BOSS_ACTIVE,vanKleissTime);
		// Flipped after dispatch, so bosses alternate. During BOSS_DIED the flag already holds the
		// value for the next boss.
		vanKleissTime=!vanKleissTime;
		for(int i=0;i<evosPortals.Length;i++){
			evosPortals[i].emit=false;
		}
	}
	
	public void BossDied(){		
		isBossActive=false;
		enemiesKilledInRound=0;
		eventSystem.Dispatch(Events.BOSS_DIED);
		for(int i=0;i<evosPortals.Length;i++){
			evosPortals[i].emit=true;
		}
		// Update resumes three seconds after the boss dies, which starts the next round.
		Timer.TimedFunction(3,delegate{
			this.enabled=true;
		});
	}
	#endregion
}
