/*
 * Advances registered timers once per frame from a hidden GameObject created on the first Add, and
 * drops each timer once it reports completion. Timers advance by Time.deltaTime, or by unscaled
 * real time when checkTimeScale is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerManager : MonoBehaviour
{
    public const int MIN_TIMER_COUNT = 16;

    /// <summary>
    /// Number of timers left running after the last Update.
    /// </summary>
    public int runningTimers;

    private List<Timer> timerList;
    
    //singleton pattern is smelly code, but simple
    private static TimerManager instance;

    /// <summary>
    /// Initialize resets this to false, so it has to be set after the first Add to take effect.
    /// </summary>
    public static bool checkTimeScale;

    private float lastRealTime;

    private void Update()
    {
        int total = timerList.Count;
        runningTimers = 0;
        float realTime = Time.realtimeSinceStartup - lastRealTime;
        // Tracked even when there are no timers, so the first frame after an Add does not see a
        // long gap.
        lastRealTime = Time.realtimeSinceStartup;

        if (total <= 0) return;

        float dTime = Time.deltaTime;
        if (checkTimeScale)
        {
            // Real time since the last frame, so timers run in unscaled time, at timeScale 0 too.
            dTime = realTime;
        }

        Timer timer;
        for (int i = 0; i < total; i++)
        {
            timer = timerList[i];
            timer.Update(dTime);

            if (timer.isCompleted)
            {
                Remove(timer);
                // Stepping back one index revisits the slot that the next timer slid into after
                // the removal, and shrinking total keeps the loop within the list.
                total--;i--;
            }
            else
            {
                runningTimers++;
            }
        }
    }
    
    /*Singleton Pattern*/
    private static void Initialize()
    {
        if (instance != null) return;

        checkTimeScale = false;
        GameObject go = new GameObject("_TimerManager");
        instance = go.AddComponent<TimerManager>();
        instance.lastRealTime = Time.realtimeSinceStartup;
        instance.timerList = new List<Timer>(MIN_TIMER_COUNT);
    }

    /*add/remove timer to TimerManager*/
    public static void Add(Timer t)
    {
        Initialize();
        instance.timerList.Add(t);
    }
    public static void Remove(Timer t)
    {
        if (instance == null) return;
        instance.timerList.Remove(t);
    }

    /*remove all the timers*/
    public static void RemoveAll()
    {
        if (instance == null) return;
        instance.timerList.Clear();
    }
}
