/*
 * Power-up that lasts nine seconds. On expiry it clears Game's lifePowerUpExists so another can
 * spawn, leaves an effect, and destroys itself.
 */
using UnityEngine;

public class LifePowerUp : MonoBehaviour {
    #region Private Fields
    private float timer;
	#endregion
	public GameObject effect;
  	#region Methods

    private void Start()
    {
        timer = 9f;
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
			Game.it.lifePowerUpExists=false;
			Instantiate(effect, transform.position, Quaternion.identity);
			
            Destroy(gameObject);
        }
    }

    #endregion
}
