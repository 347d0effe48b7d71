/*
 * Spawn instantiates an enemy here and marks the point busy. Update accumulates time while busy
 * and frees the point once spawnRate is reached, so EnemiesManager uses each point at most once
 * per spawnRate seconds.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour {
	#region Public Fields
    public bool spawning;
    public float spawnRate;
    private float spawnTimer;
    #endregion
    #region Public Methods
	public Enemy Spawn(GameObject p_object){		
		spawning=true;
		return (Instantiate(p_object,transform.position,transform.rotation) as GameObject).GetComponent<Enemy>();
	}
	
	
	private void Update()
    {
        if (spawning)
        {
            spawnTimer += Time.deltaTime;
        }
        // Checked outside the spawning test; with spawnRate at zero or below, the point frees
        // itself every frame.
        if (spawnTimer >= spawnRate)
        {
            spawning = false;
            spawnTimer = 0;
        }
    }
    #endregion
}
