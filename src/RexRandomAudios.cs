/*
 * Plays random combat voice clips on a timer chain that reschedules itself. Start hooks
 * EventListener to both EnemiesManager and Game events, and the first switch to IN_GAME schedules
 * PlayAudio. PlayAudio plays a clip from the current set when the source is idle and the game is
 * IN_GAME, then schedules itself again. Whether a boss is active decides the next delay and clip
 * set. BOSS_DIED schedules one killedBoss clip.
 */
using UnityEngine;

public class RexRandomAudios : MonoBehaviour
{
    private AudioSource audioSource;

    public AudioClip[] evosCombat;
    public AudioClip[] wolfCombat;
    public AudioClip[] vanCombat;

    public AudioClip[] killedBoss;

    /// <summary>
    /// The set used by the next PlayAudio; it starts as evosCombat and is replaced by each
    /// scheduled callback.
    /// </summary>
    private AudioClip[] randomAudios;

    public float randomTimeEvos;
    public float randomTimeWolf;
    public float randomTimeVan;

    public float volume = 1.0f;

    private bool chainStarted;


    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent< AudioSource >();
        randomAudios = evosCombat;

        EnemiesManager.it.eventSystem.AddListener(EventListener);
        Game.it.eventSystem.AddListener(EventListener);
    }

    void PlayAudio()
    {
        // Returning here schedules nothing, so a missing AudioSource ends the chain.
        if(audioSource == null) return; 
        
        // A skipped clip does not stop the chain, because the next call is scheduled below either
        // way.
        if (!audioSource.isPlaying && Game.it.state == GameStates.IN_GAME && randomAudios.Length > 0)
        {
            audioSource.clip = randomAudios[Random.Range(0, randomAudios.Length)];
            audioSource.volume = volume;
            audioSource.Play();
        }
        // With a boss active, vanKleissTime picks randomTimeWolf and wolfCombat, and otherwise
        // randomTimeVan and vanCombat; with no boss, randomTimeEvos and evosCombat are used.
        if (EnemiesManager.it.isBossActive)
        {
            if (EnemiesManager.it.vanKleissTime)
            {
                Timer.TimedFunction(randomTimeWolf, delegate()
                {
                    randomAudios = wolfCombat;
                    PlayAudio();
                });
            }
            else
            {
                Timer.TimedFunction(randomTimeVan, delegate()
                {
                    randomAudios = vanCombat;
                    PlayAudio();
                });
            }
        }
        else
        {
            Timer.TimedFunction(randomTimeEvos, delegate()
            {
                randomAudios = evosCombat;
                PlayAudio();
            });
        }
    }

    void EventListener(Events ev, params object[] args)
    {
        switch (ev)
        {
            case Events.BOSS_DIED:
                Timer.TimedFunction( 1 , delegate()
                {
                    audioSource.PlayOneShot(killedBoss[Random.Range(0, killedBoss.Length)], volume);
                });
                break;
            // The first move into IN_GAME starts the timer chain, which then schedules itself; a
            // later move into IN_GAME starts no second chain.
            case Events.STATE_CHANGED:
                if ((GameStates)args[0] == GameStates.IN_GAME && !chainStarted)
                {
                    chainStarted = true;
                    Timer.TimedFunction(randomTimeEvos, delegate()
                    {
                        PlayAudio();
                    });
                }
                break;
        }
    }
}
