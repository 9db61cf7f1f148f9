/*
 * The frame clock of the game, a component on the Driver object. Each frame it raises update,
 * drives TickManager and the timers, and raises lateUpdate and fixedUpdate. AddTimer calls its
 * callback every interval (milliseconds) until ClearTimer is given the id it returned; a callback
 * may clear its own timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;

public class GlobalTimer : SingletonMonoBehaviour<GlobalTimer>
{
    private class Timer
    {
        public int id;
        public float interval;
        public float elapsed;
        public Action callBack;
    }

    public event Action<float> update;
    public event Action<float> lateUpdate;
    public event Action<float> fixedUpdate;

    private readonly List<Timer> m_listTimers = new List<Timer>();
    private int m_iNextId = 0;

    public int AddTimer(int interval, Action callBack)
    {
        Timer timer = new Timer();
        timer.id = ++m_iNextId;
        timer.interval = interval / 1000f;
        timer.callBack = callBack;
        m_listTimers.Add(timer);
        return timer.id;
    }

    public int AddTimer(uint interval, Action callBack)
    {
        return AddTimer((int)interval, callBack);
    }

    public void ClearTimer(int id)
    {
        m_listTimers.RemoveAll(t => t.id == id);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (update != null)
            update(dt);
        TickManager.Instance.Update(dt);
        foreach (Timer timer in m_listTimers.ToArray())
        {
            if (!m_listTimers.Contains(timer))
                continue;
            timer.elapsed += dt;
            if (timer.elapsed >= timer.interval)
            {
                timer.elapsed -= timer.interval;
                if (timer.callBack != null)
                    timer.callBack();
            }
        }
    }

    void FixedUpdate()
    {
        if (fixedUpdate != null)
            fixedUpdate(Time.fixedDeltaTime);
    }

    void LateUpdate()
    {
        if (lateUpdate != null)
            lateUpdate(Time.deltaTime);
    }
}
