/*
 * Spawns a fall effect where a Player-tagged collider hits this boundary, at the hero's height,
 * facing along the contact normal.
 */
using UnityEngine;

public class ArenaLimit : MonoBehaviour {
    #region Serialized Fields
    public GameObject fallEffect;
    #endregion

    #region Methods
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag != "Player")
        {
            return;
        }

        // Pushes the spawn point 0.3 units off the first contact along its normal.
        Vector3 hitPoint = collision.contacts[0].point + collision.contacts[0].normal * 0.3f;

        hitPoint.y = Hero.it.transform.position.y;

        Quaternion rot = Quaternion.LookRotation(collision.contacts[0].normal);

        Instantiate(fallEffect, hitPoint, rot);

    }
    #endregion
}
