/*
 * Deactivates this object and all its children when Start runs.
 */
using UnityEngine;

public class AutoDeactivate : MonoBehaviour {
    #region Methods
    public void Start()
    {
        gameObject.SetActiveRecursively(false);
    }
    #endregion
}
