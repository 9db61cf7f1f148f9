/*
 * Fires Lua-registered callbacks on fixed, staggered delays for victory and failure sequences.
 * Init fills both delay tables and registers the tick. While DoTweenForLua.tmpConfirmCallback is
 * set, each tick can call it, up to five times in total, at VictoryTimes intervals. While
 * LuaCallBackFunc is set, each tick can call it, up to twice in total, at FailTimes intervals.
 * Reset rewinds both counters and resets DoTweenForLua.
 */
using Engine;
using System.Collections.Generic;
using UnityEngine;
public class LuaCallBackManager : Singleton<LuaCallBackManager>,ITick
{
    /// <summary>
    /// 时间 错落顺序设置
    /// </summary>
    public List<float> VictoryTimes;
    public List<float> FailTimes;

    /// <summary>
    /// 资料显示系统 需要用到
    /// </summary>
    public string[] SysSets;

    public float AddTime = 0;
    public int VIndex = 0;
    public int FIndex = 0;

    public LuaCallBackManager()
    {
    }

    public void Init()
    {
        TickManager.Instance.AddTick(this);
        VictoryTimes = new List<float>();
        VictoryTimes.Add(0.4f);
        VictoryTimes.Add(0.2f);
        VictoryTimes.Add(0.2f);
        VictoryTimes.Add(0.2f);
        VictoryTimes.Add(0.2f);

        FailTimes = new List<float>();
        FailTimes.Add(0.4f);
        FailTimes.Add(0.3f);
    }

    public void OnTick(float dt)
    {
        if(DoTweenForLua.tmpConfirmCallback != null)
        {
            AddTime += dt;
            // VIndex <= 4 keeps reads within the five VictoryTimes entries; the first call comes
            // after more than 0.4 s, then one every 0.2 s.
            if(VIndex <= 4 && AddTime > VictoryTimes[VIndex])
            {
                AddTime = 0;
                DoTweenForLua.tmpConfirmCallback();
                VIndex++;
            }
        }
        if(DoTweenForLua.LuaCallBackFunc != null)
        {
            // Both branches add to the same AddTime, and a call in either branch zeroes it for the
            // other.
            AddTime += dt;
            // FIndex < 2 bounds reads to FailTimes, and this branch uses >= while the victory
            // branch uses a strict >.
            if(FIndex < 2 && AddTime >= FailTimes[FIndex])
            {
                AddTime = 0;
                DoTweenForLua.LuaCallBackFunc();
                FIndex++;
            }
        }
    }

    public void Reset()
    {
        AddTime = 0;
        VIndex = 0;
        FIndex = 0;
        DoTweenForLua.Reset();
    }

    public void Destruct()
    {
        if (VictoryTimes != null)
            VictoryTimes.Clear();
        if (FailTimes != null)
            FailTimes.Clear();

        // Unregisters the tick so no callback fires after teardown.
        TickManager.Instance.RemoveTick(this);
    }
}
