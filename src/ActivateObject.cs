/*
 * Turns on the assigned object and all its children when Activate is called, then destroys this
 * component's own object if destroyItSelf is set.
 */
using UnityEngine;

public class ActivateObject : MonoBehaviour {
    #region Serialized Fields
    public GameObject objectToActivate;
    public bool destroyItSelf = false;
    #endregion

    #region Methods

    public void Activate()
    {
        objectToActivate.SetActiveRecursively(true);
        if(destroyItSelf)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
