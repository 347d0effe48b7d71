/*
 * Runs the player character as a state machine of Behavior objects. Start builds behaviorTable
 * from the HeroTask children of Behaviors and attackTable from the attacks array. ChangeState
 * stops the current behavior, runs the new one and may play a voice clip. Hit takes damage from
 * enemy hit boxes with a two-second cooldown and switches to HIT, BIG_HIT, or DEAD with game over.
 * ENEMY_DIED events fill specialBar and raise level, Energy triggers restore energy, and Attacked
 * records the weapon types used for achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hero : ActionPlayer
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened Hero.
    /// </summary>
    public static Hero it;

    public HeroStates state;
    public int level;

    public Behavior currentBehavior;
    public Transform root;

    /// <summary>
    /// level rises when EnemiesManager.totalKilledEnemies reaches enemiesToKillPerLevel[level].
    /// </summary>
    public int[] enemiesToKillPerLevel;


    public ComboNode[] attacks;
    public Dictionary<HeroStates, Behavior> behaviorTable;
    public Dictionary<Buttons, Attack> attackTable;
    /// <summary>
    /// Filled by 0.15 per kill made outside a Special attack; RexInput spends it at 1.0 and resets
    /// it to 0.
    /// </summary>
    public float specialBar;
    public GameObject pickUpEffect;

    [HideInInspector]
    public Vector3 evadeDirection;

    public EventDispatcher<Events> eventSystem;

    public AudioClip[] attackAudios;
    public AudioClip[] hitAudios;

    /// <summary>
    /// Seconds of cooldown left after a hit; Update counts it down, and Hit ignores hits while it
    /// is positive.
    /// </summary>
    float hitDelay = 0;

	int totalLifePicked = 0;

    //For Achievements
    public Dictionary<Weapons, HeroAttack> heroSpecialAtt;
    public Dictionary<Weapons, HeroAttack> heroRegularAtt;

    /// <summary>
    /// Number of distinct weapon types in one dictionary that sends the all-attacks-used stat.
    /// </summary>
    int heroAttCount = 4;

	public virtual void Awake()
	{
	    it = this;
	}
	
    // Use this for initialization
    public override void Start()
    {
        base.Start();

        GUIManager.screenGame.SetLevelNumber(0);

        hitDelay = 0.0f;
              
        // Behavior patterns
        Transform behaviors = transform.Find("Behaviors");
        // Keyed by each child's HeroTask.state, so two children with the same state make Add
        // throw.
        behaviorTable = new Dictionary<HeroStates, Behavior>(behaviors.childCount);
        for (int i = 0; i < behaviors.childCount; i++)
        {
            HeroTask t = behaviors.GetChild(i).GetComponent<HeroTask>();
            behaviorTable.Add(t.state, t);
        }

        // Attack patterns
        attackTable = new Dictionary<Buttons, Attack>(4);
        for (int i = 0; i < attacks.Length; i++)
        {
            // Add throws if two combo nodes use the same button.
            attackTable.Add(attacks[i].button, attacks[i].attack);
        }

        // Separando as referências de movimento
        transform.Find("MovesRef").parent = null;

        EnemiesManager.it.eventSystem.AddListener(EventListener);

        heroSpecialAtt = new Dictionary<Weapons, HeroAttack>();
        heroRegularAtt = new Dictionary<Weapons, HeroAttack>();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (hitDelay > 0)
        {
            hitDelay -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Changes the state of the machine.
    /// </summary>
    public void ChangeState(HeroStates p_state)
    {
        state = p_state;
        if (currentBehavior != null)
            currentBehavior.Stop();
        // Throws if behaviorTable has no entry for this state.
        currentBehavior = behaviorTable[state];
        currentBehavior.Run();
        
        // Audios
		if(!audio.isPlaying)
		{
	        // Voice clips here play only when the audio source is idle; the overload below plays
	        // them regardless.
	        switch (state)
	        {
	            case HeroStates.ATTACKING:
					audio.PlayOneShot(attackAudios[Random.Range(0, attackAudios.Length)]);
	                break;
	            case HeroStates.HIT:
	            case HeroStates.BIG_HIT:
					audio.PlayOneShot(hitAudios[Random.Range(0, hitAudios.Length)]);
	                break;
	        }
		}
    }

    /// <summary>
    /// Uses the same steps as above, but with a behavior the caller picks, such as one from
    /// attackTable, instead of one from behaviorTable.
    /// </summary>
    public void ChangeState(HeroStates p_state, Behavior p_behavior)
    {
        state = p_state;
        if (currentBehavior != null)
            currentBehavior.Stop();
        currentBehavior = p_behavior;
        currentBehavior.Run();

        //Audios
        switch (state)
        {
            case HeroStates.ATTACKING:
                audio.PlayOneShot(attackAudios[Random.Range(0, attackAudios.Length)]);
                break;
            case HeroStates.HIT:
            case HeroStates.BIG_HIT:
                audio.PlayOneShot(hitAudios[Random.Range(0, hitAudios.Length)]);
                break;
        }
    }

    public override void Hit(HitBox sender)
    {
        // The guards drop the hit during cooldown, while dead or evading, or when there is no
        // sender or no current attack on its owner.
        if (hitDelay > 0) return;

        if (state == HeroStates.DEAD) return;

        if (state == HeroStates.EVADE) return;

        if (sender == null) return;

        if (sender.owner.currentAttack == null) return;

        // Hits are ignored while the current behavior's name contains Special, and only
        // Enemy-tagged owners deal damage.
        if (!currentBehavior.name.Contains("Special"))
        {
            if (sender.owner == null) return;
            if (sender.owner.tag == "Enemy")
            {
                base.Hit(sender);

                hitDelay = 2.0f;
                // Energy at or below zero after base.Hit ends the run with the DEAD state, the
                // game-over stat and screen, and the GAME_OVER game state.
                if (energy <= 0.0f)
                {
					AchievementManager.SendStat(StatsData.ON_GAME_OVER, ScoreManager.it.score);
                    this.ChangeState(HeroStates.DEAD);

                    // Mostra tela de game over.
                    GUIManager.screenGame.ShowGameOver(ScoreManager.it.score);
                    // Change game state.
                    Game.it.ChangeState(GameStates.GAME_OVER);
                    return;
                }

                // Faces the attacker along the ground plane.
                this.transform.rotation = Quaternion.LookRotation(XMath.XZPosition(sender.owner.transform.position - transform.position));
                // Attacks flagged thrower cause BIG_HIT instead of HIT.
                if (sender.owner.currentAttack.thrower)
                {
                    ChangeState(HeroStates.BIG_HIT);
                }
                else
                {
                    ChangeState(HeroStates.HIT);
                }
                GUIManager.screenGame.SetLifeSlider(energy);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Energy")
        {
            // Adds 0.3, capped at 1: from 0.5 energy goes to 0.8, and from 0.8 it stops at 1.0.
            if (energy + 0.3f <= 1.0f)
            {
                energy += 0.3f;
            }
            else
            {
                energy = 1.0f;
            }

			totalLifePicked++;
			
			AchievementManager.SendStat(StatsData.ON_HEALTH_PICKUP, totalLifePicked);
			
            GUIManager.screenGame.SetLifeSlider(energy);
            var effect = Instantiate(pickUpEffect, transform.position, Quaternion.identity) as GameObject;
            effect.transform.parent = this.transform;
            Destroy(other.gameObject);
            Game.it.lifePowerUpExists = false;
        }
    }

    public void EventListener(Events ev, params object[] args)
    {
        switch (ev)
        {
            case Events.ENEMY_DIED:
                if (currentAttack != null)
                {
                    // Starting from 0, the seventh qualifying kill brings the bar to about 1.05
                    // and signals SpecialReady.
                    if (!currentAttack.name.Contains("Special"))
                    {
                        if (specialBar < 1.0f)
                        {
                            specialBar += 0.15f;
                            if (specialBar >= 1.0f)
                            {
                                GUIManager.screenGame.SpecialReady();
                            }
                        }
                        GUIManager.screenGame.SetCircleLevel(specialBar);
                    }
                }

                // Level rises by at most one per kill: with thresholds {5, 12} at level 0, the
                // fifth kill sets level 1, and past the last entry level stops rising.
                if (level < enemiesToKillPerLevel.Length)
                {
                    if (EnemiesManager.it.totalKilledEnemies >= enemiesToKillPerLevel[level])
                    {
                        level++;
                        GUIManager.screenGame.ComboUnlocked(level);
                        GUIManager.screenGame.SetLevelNumber(level);
                        GUIManager.screenGame.NewLevel();
                        AchievementManager.SendStat(StatsData.ON_LEVEL_UP, level);
                    }
                }
				
				AchievementManager.SendStat(StatsData.ON_ENEMY_DEFEATED, EnemiesManager.it.totalKilledEnemies);

                break;


        }
    }//End of EventListner

    public void Attacked( HeroAttack p_heroAttack )
    {
        // Only the first attack of each weapon type is stored, so each stat is sent once, when the
        // count first equals heroAttCount.
        if(p_heroAttack.isSpecial)
        {
            if(!heroSpecialAtt.ContainsKey(p_heroAttack.weaponType))
            {
                heroSpecialAtt.Add(p_heroAttack.weaponType , p_heroAttack);
                if(heroSpecialAtt.Count == heroAttCount)
                    AchievementManager.SendStat(StatsData.ON_ALL_SPECIAL_ATTACKS_USED, 1);
            }
        }
        else
        {
            if(!heroRegularAtt.ContainsKey(p_heroAttack.weaponType))
            {
                heroRegularAtt.Add(p_heroAttack.weaponType , p_heroAttack);
                if(heroRegularAtt.Count == heroAttCount)
                    AchievementManager.SendStat(StatsData.ON_ALL_REGULAR_ATTACKS_USED, 1);
            }
        }

    }
    
}
