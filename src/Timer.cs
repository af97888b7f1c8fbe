/*
 * Provides a countdown that the caller advances by passing frame time to Update or LoopUpdate. It
 * keeps named events, and each fires at most once per run when elapsed time reaches that event's
 * time. Update finishes the run after elapsed time passes MaxTime, raises OnFinished, and starts
 * again from zero if IsLoop is set. LoopUpdate keeps adding to elapsed time across loops, counts
 * them in LoopCount, and shifts each event's time by whole loops. A new timer starts in the
 * finished state, so only Start makes Update, Pause and Stop have any effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    public event Action<Timer> OnFinished;

    /// <summary>
    /// currentTimer is the elapsed time since Start. Under LoopUpdate it keeps growing across loops
    /// instead of going back to zero.
    /// </summary>
    private float maxTime;
    private float currentTimer;

    private bool isStarted;
    private bool isPaused;
    private bool isFinished;
    private bool isLoop;
    /// <summary>
    /// Changed only by LoopUpdate, and reset to 0 by Stop.
    /// </summary>
    private int loopCount;

    /// <summary>
    /// Events keyed by name. TimerEvent is a class, so setting isTriggered inside the foreach loops
    /// over Values persists.
    /// </summary>
    private Dictionary<string, TimerEvent> timerEvents = new Dictionary<string, TimerEvent>();

    public bool IsLoop
    {
        get
        {
            return isLoop;
        }
        set
        {
            isLoop = value;
        }
    }

    public float MaxTime
    {
        get
        {
            return maxTime;
        }
        set
        {
            // A negative value is silently ignored, and the old duration is kept.
            if (value >= 0)
            {
                maxTime = value;
            }
        }
    }

    public virtual float CurrentT
    {
        // Gives the fraction of the duration that has elapsed, clamped to 0 to 1, for example 1.5
        // of 2 gives 0.75. A zero duration gives 0. Under LoopUpdate the value stays at 1 after
        // the first loop.
        get { return maxTime > 0 ? Mathf.Clamp01(currentTimer / maxTime) : 0; }
    }

    public float CurrentTime
    {
        get { return currentTimer; }
    }

    public bool IsStarted
    {
        get { return isStarted; }
    }

    public bool IsPaused
    {
        get { return isPaused; }
    }

    public bool IsFinished
    {
        get { return isFinished; }
    }

    /// <summary>
    /// The constructor does not check maxTime, unlike the MaxTime setter. isFinished starts true,
    /// so the timer is idle until Start.
    /// </summary>
    public Timer(float maxTime, bool isLoop)
    {
        this.maxTime = maxTime;
        currentTimer = 0;

        isStarted = false;
        isPaused = false;
        isFinished = true;
        this.isLoop = isLoop;
    }

    /// <summary>
    /// Calling Start on a timer that is already running does nothing. Otherwise it resets elapsed
    /// time and every event's triggered flag.
    /// </summary>
    public void Start()
    {
        if (!this.isStarted)
        {
            this.isStarted = true;
            this.isPaused = false;
            this.isFinished = false;

            currentTimer = 0;

            RefreshEvents();
        }
    }

    public void Pause()
    {
        if (this.isStarted && !this.isFinished)
        {
            this.isPaused = true;
        }
    }

    public void Resume()
    {
        if (this.isStarted && !this.isFinished)
        {
            this.isPaused = false;
        }
    }

    /// <summary>
    /// Only a running timer is affected. Stop does not raise OnFinished.
    /// </summary>
    public void Stop()
    {
        if (this.isStarted && !this.isFinished)
        {
            this.isStarted = false;
            this.isFinished = true;
            this.isPaused = false;
            loopCount = 0;

            this.currentTimer = 0;
        }
    }

    public int LoopCount
    {
        get { return loopCount; }
    }

    /// <summary>
    /// A run ends one call after it overshoots. With a duration of 1 and steps of 0.6, the second
    /// call reaches 1.2 and fires events, and the third call finishes. Every event with a time at
    /// or below MaxTime therefore fires before OnFinished.
    /// </summary>
    public virtual void Update(float deltaTime)
    {
        if (this.isStarted && !this.isPaused && !this.isFinished)
        {
            if (this.currentTimer <= this.maxTime)
            {
                this.currentTimer += deltaTime;

                foreach (TimerEvent timerEvent in this.timerEvents.Values)
                {
                    if (!timerEvent.isTriggered && timerEvent.time <= this.currentTimer)
                    {
                        timerEvent.isTriggered = true;
                        timerEvent.action(this);
                    }
                }
            }
            else
            {
                this.isFinished = true;
                this.isStarted = false;

                if (this.OnFinished != null)
                {
                    this.OnFinished(this);
                }
                // isStarted was cleared above, so Start passes its guard and restarts from zero.
                // Any overshoot is dropped, and OnFinished handlers run before the restart.
                if (this.isLoop)
                {
                    this.Start();
                }
            }
        }
    }

    /// <summary>
    /// Loop n ends at MaxTime * (n + 1), and an event fires at its time plus MaxTime * n.
    /// isFinished is never set here, so only Stop ends a timer driven this way.
    /// </summary>
    public virtual void LoopUpdate(float deltaTime)
    {
        if (this.isStarted && !this.isPaused && !this.isFinished)
        {
            currentTimer += deltaTime;
            if (currentTimer <= this.maxTime * (loopCount + 1))
            {
                foreach (TimerEvent timerEvent in this.timerEvents.Values)
                {
                    if (!timerEvent.isTriggered
                        && (timerEvent.time + this.maxTime * loopCount) <= this.currentTimer)
                    {
                        timerEvent.isTriggered = true;
                        timerEvent.action(this);
                    }
                }
            }
            else
            {
                int previousLoopCount = loopCount;
                // The loop count is rounded, not floored. With a duration of 2, a jump from 0 to
                // 4.6 gives 2.3, which rounds to 2, so two loops are handled. A jump to 5.2 gives
                // 2.6, which rounds to 3.
                loopCount = Mathf.RoundToInt(currentTimer / this.maxTime);

                int remainingLoopCount = this.loopCount - previousLoopCount;
                // For each loop crossed in one step, every event not yet triggered fires and
                // OnFinished is raised. These events are not marked, so they fire again for each
                // loop crossed, and then RefreshEvents resets all flags.
                for(int i = 0; i < remainingLoopCount; i++)
                {
                    foreach (TimerEvent timerEvent in this.timerEvents.Values)
                    {
                        if (!timerEvent.isTriggered)
                        {
                            timerEvent.action(this);
                        }
                    }
                    if (this.OnFinished != null)
                    {
                        this.OnFinished(this);
                    }
                }
                RefreshEvents();
            }
        }
    }

    /// <summary>
    /// The event is silently dropped if the name is empty, the time lies outside 0 to MaxTime, the
    /// action is null or the name already exists. The time is checked against the duration only at
    /// this point.
    /// </summary>
    public void AddEvent(string eventName, float time, Action<Timer> action)
    {
        bool isSuccessful = !string.IsNullOrEmpty(eventName);
        isSuccessful &= (time >= 0 && time <= this.maxTime);
        isSuccessful &= (action != null);
        isSuccessful &= (!this.timerEvents.ContainsKey(eventName));

        if (isSuccessful)
        {
            this.timerEvents.Add(eventName, new TimerEvent(time, action));
        }
    }

    /// <summary>
    /// Only the lower bound is checked here, so a new time above MaxTime is accepted, unlike in
    /// AddEvent.
    /// </summary>
    public void SetEventTime(string eventName, float newTime)
    {
        TimerEvent timerEvent = null;
        if (newTime >= 0 && this.timerEvents.TryGetValue(eventName, out timerEvent))
        {
            timerEvent.time = newTime;
        }
    }

    public void SetEventAction(string eventName, Action<Timer> action)
    {
        TimerEvent timerEvent = null;
        if (action != null && this.timerEvents.TryGetValue(eventName, out timerEvent))
        {
            timerEvent.action = action;
        }
    }

    /// <summary>
    /// Like AddEvent, this must not be called from inside an event action, because Update and
    /// LoopUpdate are iterating timerEvents at that moment and the dictionary enumerator throws
    /// when the dictionary changes.
    /// </summary>
    public void RemoveEvent(string eventName)
    {
        if (!string.IsNullOrEmpty(eventName) && this.timerEvents.ContainsKey(eventName))
        {
            this.timerEvents.Remove(eventName);
        }
    }

    private void RefreshEvents()
    {
        foreach (TimerEvent timerEvent in this.timerEvents.Values)
        {
            timerEvent.isTriggered = false;
        }
    }

    /// <summary>
    /// isTriggered is set once the event fires in a run, and cleared by RefreshEvents.
    /// </summary>
    public class TimerEvent
    {
        public bool isTriggered;
        public float time;
        public Action<Timer> action;

        public TimerEvent(float time, Action<Timer> action)
        {
            this.time = time;
            this.action = action;
            this.isTriggered = false;
        }
    }
}
