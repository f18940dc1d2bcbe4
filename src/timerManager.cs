/*
 * Counts down each registered timer by the frame's delta time in Update. Once a timer's remaining
 * time reaches zero or below, it is removed and its callback is called with the id that addTimer
 * returned. Ids start at 1 and grow by one for each timer added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls each timer's callback once, with its id and argument, when its seconds have passed.
/// </summary>
public class timerManager : MonoBehaviour
{
    public delegate void timerCallback(int id, object arg);

    class Timer
    {
        public int id;
        public float time;
        public timerCallback callback;
        public object arg;
    }

    List<Timer> timers = new List<Timer>();
    int lastID;

    public static timerManager GetInstance()
    {
        return ADManager.GetInstance<timerManager>.Instance();
    }

    public int addTimer(float time, timerCallback callback, object arg)
    {
        timers.Add(new Timer { id = ++lastID, time = time, callback = callback, arg = arg });
        return lastID;
    }

    void Update()
    {
        // The loop runs over a copy because timers are removed, and callbacks may add new ones,
        // during the pass. A timer added inside a callback is first counted down on the next
        // frame. For example, a timer of 0.04 seconds at 60 frames per second leaves 0.0233, then
        // 0.0067, then -0.01, so it fires on the third frame.
        foreach (var timer in timers.ToArray())
        {
            timer.time -= Time.deltaTime;
            if (timer.time <= 0)
            {
                timers.Remove(timer);
                timer.callback(timer.id, timer.arg);
            }
        }
    }
}
