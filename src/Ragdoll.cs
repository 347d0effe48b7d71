/*
 * Pushes the spawned ragdoll away from the hero with a slight upward tilt, with impulse scale 120
 * above y -0.4 and 15 below. After timeToDie seconds it spawns effect and destroys itself.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {
	
	public float timeToDie;
	public GameObject effect;
	
	void Start () {
        if (transform.position.y > -0.4f) {
            rigidbody.AddForce((transform.position - Hero.it.position + Vector3.up * 0.3f) * 120, ForceMode.Impulse);    
        } else {
            rigidbody.AddForce((transform.position - Hero.it.position + Vector3.up * 0.3f) * 15, ForceMode.Impulse);    
        }
	}
	
	void Update () {
		if(timeToDie <= 0){
			Instantiate(effect, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
		timeToDie -= Time.deltaTime;
	}
}
