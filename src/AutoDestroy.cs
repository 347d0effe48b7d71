/*
 * Counts time down by frame time and destroys the object once it reaches zero; a start value of
 * zero or less destroys on the first Update.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    #region Public Fields
    public float time;
    #endregion

    #region Private Methods
    private void Update()
    {
        time-=Time.deltaTime;
        if (time<=0)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
