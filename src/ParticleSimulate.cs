/*
 * Advances the object's particle emitter by the configured seconds at Start, so it appears already
 * running.
 */
using UnityEngine;

public class ParticleSimulate : MonoBehaviour {
    #region Serialized Fields
    public float seconds;
    #endregion

    #region Private Methods
    private void Start()
    {
        particleEmitter.Simulate(seconds);
    }
    #endregion
}
