/*
 * Kills each Enemy-tagged collider that enters this trigger, unless its current behavior is named
 * Climb or its object is named VanKleiss.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {
    #region Methods
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            Enemy e = other.GetComponent<Enemy>();
            if (e.currentBehavior.name != "Climb" && e.name!="VanKleiss")
            {
                e.Die();
            }
        }
    }
    #endregion
}
