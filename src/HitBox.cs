/*
 * Trigger volume that calls Hit on any ActionPlayer entering it, ignoring CharacterController
 * colliders. The owner defaults to the ActionPlayer on the root, the object's active state starts
 * from startEnabled, and a positive destructionTime destroys it after that many seconds.
 */
using UnityEngine;

public class HitBox : MonoBehaviour {

	#region Public Fields
	public ActionPlayer owner;
    public bool startEnabled;
    public float destructionTime=0;
    #endregion

    #region Private Methods
    private void Start() {
        // Forced into a trigger so contacts arrive through OnTriggerEnter.
        collider.isTrigger = true;
        if (owner == null)
        {
            owner = base.transform.root.GetComponent<ActionPlayer>();
        }
        gameObject.SetActiveRecursively(startEnabled);
    }
    private void Update()
    {
        // Zero or below means the hitbox never destroys itself.
        if (destructionTime > 0)
        {
            destructionTime -= Time.deltaTime;
            if (destructionTime <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other is CharacterController)
        {
            return;
        }
        ActionPlayer entity = other.GetComponent<ActionPlayer>();
        if(entity != null) {
			if(name=="wolf"){
				Debug.LogWarning("asddassadsadsad");
			}
            entity.Hit(this);
        }
	}
    #endregion

}
