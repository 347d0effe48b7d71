/*
 * Drives a Trail's emission. The trail is off whenever the hero is not ATTACKING, and while the
 * assigned attack is enabled it emits only during that attack's HIT state. Start replaces the
 * trail field with the Trail on this object.
 */
using UnityEngine;

public class TrailEffect : MonoBehaviour {
    #region Public Fields
    public Trail trail;
    public Hero entity;
    public Attack attack;
    #endregion

    #region Private Methods
    private void Start()
    {
        trail = GetComponent<Trail>();
    }
    private void Update()
    {
        if (entity.state != HeroStates.ATTACKING)
        {
            trail.emit = false;
        }
        // A disabled attack leaves emission as set above: off when the hero is not attacking,
        // otherwise unchanged.
        if (attack != null && !attack.enabled)
        {
            return;
        }
        if (attack != null)
        {
            if (attack.state == AttackState.HIT)
            {
                trail.emit = true;
            }
            else
            {
                trail.emit = false;
            }
        }
    }
    #endregion
}
