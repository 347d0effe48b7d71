/*
 * SoundNode wraps its AudioSource with a delayed play and a linear volume fade. SoundManager is a
 * singleton that listens to EnemiesManager's and Game's events. It crossfades the main track with
 * the wolf or VanKleiss boss intro and loop tracks, and fades to the game-over track.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Sound/Sound Node")]
[RequireComponent(typeof(AudioSource))]
public class SoundNode : MonoBehaviour {
    [HideInInspector]
    public AudioSource source;
    private void Start()
    {
        source = audio;
    }
    public void Fade(float p_volume, float p_time, float p_delay)
    {
        StartCoroutine(DoFade(p_volume, p_time, p_delay));
    }

    private IEnumerator DoFade(float p_volume, float p_time, float p_delay)
    {
        if(p_delay>0)
            yield return new WaitForSeconds(p_delay);
        // If source is still unset because Start has not run, the coroutine only yields once.
        if (source != null)
        {
            // Play is called before every fade, fade-outs included.
            source.Play();
            // With zero duration the volume jumps to the target, and the loops below exit at once.
            if (p_time <= 0)
            {
                source.volume = p_volume;
            }
            // Volume changes by 1 per p_time seconds. Example: from 0 to 0.5 with p_time 1 takes
            // 0.5 s.
            float signal = Mathf.Sign(p_volume - source.volume);
            if (signal < 0)
            {
                while (source.volume > p_volume)
                {
                    source.volume += signal * Time.deltaTime / p_time;
                    yield return null;
                }
                // Snaps to the target to drop the last frame's overshoot.
                source.volume = p_volume;
            }
            else
            {
                while (source.volume < p_volume)
                {
                    source.volume += signal * Time.deltaTime / p_time;
                    yield return null;
                }
                source.volume = p_volume;
            }
        }
        else
        {
            yield return null;
        }
    }
    
}

public class SoundManager : MonoBehaviour {

    #region Public Fields
    public static SoundManager it;
    #endregion

    #region Serialized Fields
	public SoundNode mainTrack;
    public SoundNode wolfIntroTrack;
    public SoundNode wolfLoopTrack;
	public SoundNode vanIntroTrack;
    public SoundNode vanLoopTrack;
    public SoundNode gameOverTrack;
	#endregion

    #region Private Methods
    private void Awake()
    {
        it = this;
    }
    private void Start() {
        EnemiesManager.it.eventSystem.AddListener(EventListener);
        Game.it.eventSystem.AddListener(EventListener);
        // The main track fades up to 0.5 over one second, after four seconds.
        mainTrack.Fade(.5f, 1f, 4);
    }

    private void EventListener(Events ev, params object[] args) {
        switch (ev) {
            case Events.BOSS_ACTIVE:
                ActivateBossTrack();
                break;
            case Events.BOSS_DIED:
                DeactivateBossTrack();
                break;
            case Events.STATE_CHANGED:
                // args[0] is the state that Game.ChangeState dispatched.
                if ((GameStates)args[0] == GameStates.GAME_OVER) {
                    mainTrack.Fade(0f, 1f, 0f);
                    gameOverTrack.Fade(.5f, 1f, 0);
                }
                break;
            default:
                break;

        }
    }

    private void ActivateBossTrack() {
		if(!EnemiesManager.it.vanKleissTime){
			// Both tracks are rewound so each boss fight starts its music from the beginning.
			wolfIntroTrack.source.time=0;
			wolfLoopTrack.source.time=0;
			mainTrack.Fade(0, 1, 0);
			
			wolfIntroTrack.Fade(.5f, 1, 5);
			// The loop starts at full target volume exactly when the intro ends. Example: a
			// 12-second intro starts the loop at 17 s.
			wolfLoopTrack.Fade(.5f, 0, wolfIntroTrack.source.clip.length + 5);
		}else{
			vanIntroTrack.source.time=0;
			vanLoopTrack.source.time=0;
			mainTrack.Fade(0, 1, 0);
			
			vanIntroTrack.Fade(.5f, 1, 5);
			vanLoopTrack.Fade(.5f, 0, vanIntroTrack.source.clip.length + 5);
		}
    }

    private void DeactivateBossTrack() {
		// ActivateBoss has already flipped vanKleissTime, so true here means the boss that died
		// was the wolf.
		if(EnemiesManager.it.vanKleissTime){
			mainTrack.Fade(.5f, 1, 1);
			wolfLoopTrack.Fade(0, 1, 0); 
		}else{
			mainTrack.Fade(.5f, 1, 1); 
			vanLoopTrack.Fade(0, 1, 0);
		}
	}
    #endregion
}
