/*
 * Singleton exposing the obstacle layer and the arena walls that FireBall ignores. It listens to
 * EnemiesManager's events, stopping its audio source when a boss dies and playing it when a boss
 * activates while vanKleissTime is set.
 */
using UnityEngine;

public class Environment : MonoBehaviour {
    #region Serialized Fields

    public AudioClip treesIdle;

    #endregion

    #region Public Fields

    public static Environment it;
    public LayerMask obstacleLayer;
    public Collider[] walls;
    
    #endregion

    #region Private Methods
    private void Awake()
    {
        it = this;
    }

    private void Start() {
        // Subscribes in Start, relying on EnemiesManager's Awake having created the dispatcher.
        EnemiesManager.it.eventSystem.AddListener(EventListener);
    }
    #endregion

    #region Public Methods

    public void EventListener(Events ev, params object[] args) {
        if (ev == Events.BOSS_DIED) {
            audio.Stop();
            
        }

        if (ev == Events.BOSS_ACTIVE && EnemiesManager.it.vanKleissTime) {
            audio.Play();
        }

    }
    #endregion
}
