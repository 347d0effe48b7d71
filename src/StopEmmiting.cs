/*
 * Counts time down each frame; from zero on, it turns the particle emitter's emission off,
 * repeating the assignment every later frame.
 */
using UnityEngine;

public class StopEmmiting : MonoBehaviour {
    #region Public Fields
    public float time;
    #endregion

    #region Methods

    private void Update()
    {
        time-=Time.deltaTime;

        if (time <= 0)
        {
            particleEmitter.emit = false;
        }
    }
    #endregion
}
