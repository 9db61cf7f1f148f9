/*
 * Defers a call to the next frame: CallLater queues it, and the next tick runs everything queued
 * before that tick began.
 */
using System;
using System.Collections.Generic;
using Engine;

public class DelayUpdate : Singleton<DelayUpdate>, ITick
{
    private readonly List<Action<object[]>> m_listCalls = new List<Action<object[]>>();

    public void CallLater(Action<object[]> call)
    {
        lock (m_listCalls)
        {
            m_listCalls.Add(call);
        }
        TickManager.Instance.AddTick(this);
    }

    public void OnTick(float dt)
    {
        Action<object[]>[] calls;
        lock (m_listCalls)
        {
            calls = m_listCalls.ToArray();
            m_listCalls.Clear();
        }
        TickManager.Instance.RemoveTick(this);
        foreach (Action<object[]> call in calls)
            call(new object[0]);
    }
}
