/*
 * Keeps two server clock estimates. The first is a millisecond tick offset measured by round-trip
 * sampling. The second is a seconds counter anchored to the last heartbeat or SetServerSec.
 * DoServerTickCheck sends a request stamped with the local time in ms. Each tick-check reply
 * stores one offset sample and, until nine have been collected, sends the next request. The ninth
 * reply runs CalcDeltaTick, which sorts the samples and averages the middle five. The constructor
 * registers the protocol listeners, so creating the singleton is enough to start handling replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager
{
    /// <summary>
    /// Samples per round. CalcDeltaTick drops the two lowest and two highest, so this must be at
    /// least 5.
    /// </summary>
    private const int CHECK_COUNT = 9;
    /// <summary>
    /// Offset in ms added to local realtime ms to give the server tick; it stays 0 until the first
    /// round completes.
    /// </summary>
    int m_DeltaTick;
    private static TimeManager instance;
    public static TimeManager Instance
    {
        get
        {
            if (instance == null) instance = new TimeManager();
            return instance;
        }
    }
    static public TimeManager GetInstance() { return Instance; }
    /// <summary>
    /// Server seconds as of local realtime m_AdjustTime; ServerSec extrapolates forward from this
    /// pair.
    /// </summary>
    int m_AdjuestServerSec = 0;
    float m_AdjustTime = 0;
    readonly List<int> m_DeltaTickArray = new List<int>(CHECK_COUNT);
    int m_CurIndex = 0;

    /// <summary>
    /// True while a round started by a zero-argument DoServerTickCheck is running; CalcDeltaTick
    /// clears it.
    /// </summary>
    bool m_IsChecking = false;

    int m_TimeZone = 8;  //服务器的时区

    Engine.ProtocolMediator m_protoMediator = Engine.ProtocolMediator.GetInstance();
    Engine.NetSocketManager m_kNSM = Engine.NetSocketManager.GetInstance();
    public TimeManager()
    {
        AddListener();

        // Fills the slots with zeros, because list capacity alone does not allow writing by index
        // in the reply handler.
        for (int i = 0; i < CHECK_COUNT; ++i)
            m_DeltaTickArray.Add(0);
    }

    public void Initialize()
    {
        
    }

    void LifeCycleCallBack(string msg)
    {
    }
    /// <summary>
    /// ms
    /// </summary>
    public int ServerTick
    {
        get 
        {
            // Wraps at 2,000,000,000: a sum of 2,000,000,500 returns 500. GetDiffTick undoes this
            // same wrap.
            int tmptick = (int)(Time.realtimeSinceStartup * 1000) + m_DeltaTick;
            if (tmptick < 2000000000)
                return tmptick;
            else
                return tmptick - 2000000000;
        }
    }
    public int ServerSec
    {
        get
        {
            // Example: a heartbeat gave 1,000,000 at realtime 50.0; at realtime 62.7 this returns
            // 1,000,012, because the cast truncates 12.7.
            return m_AdjuestServerSec + (int)(Time.realtimeSinceStartup - m_AdjustTime);
        }
    }
    /// <summary>
    /// 获取当前本地星期几
    /// </summary>
    public string GetDayName()
    {
        var temp = System.Globalization.CultureInfo.CurrentCulture;
        // Uses the local clock and current culture, not server time.
        return temp.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek);
    }
    /// <summary>
    /// 返回服务器时间几点几分
    /// </summary>
    public float HourOfDay()
    {
        return HourOfDay(ServerSec);
    }
    /// <summary>
    /// 返回指定时间是几点几分
    /// </summary>
    public float HourOfDay(int unixtime)
    {
        // Example: unixtime 0 gives (0+28800)%86400/3600 = 8.0. The fraction is part of an hour,
        // so 8.5 means 8:30.
        float hod = (unixtime + m_TimeZone * 3600) % 86400 / 3600f;
        return hod;
    }
    /// <summary>
    /// 返回服务器时间周几几点几分
    /// </summary>
    public float HourOfWeek()
    {
        return HourOfWeek(ServerSec);
    }
    /// <summary>
    /// 返回指定时间周几几点几分
    /// </summary>
    public float HourOfWeek(int unixtime)
    {
        // Unix time 0 fell on a Thursday, so adding 259200 (three days) makes hour 0 of the week
        // Monday midnight. Epoch plus 8h gives (259200+28800)/3600 = 80, which is Thursday 08:00.
        float how = (unixtime + 259200 + m_TimeZone * 3600) % 604800 / 3600f;
        return how;
    }
    public int GetDiffTick(int lTick,int rTick)
    {
        // A gap beyond ±1,000,000,000 is treated as crossing the 2e9 wrap. Example: lTick 100 and
        // rTick 1,999,999,900 give -1,999,999,800, which is corrected to +200.
        int nDiffTick = lTick - rTick;
        if (nDiffTick > 1000000000)
            return nDiffTick - 2000000000;
        else if (nDiffTick < -1000000000)
            return nDiffTick + 2000000000;
        return nDiffTick;
    }
    public float GetDiffTime(int tick)
    {
        // Seconds from tick to now on the server clock; the result is negative if tick lies ahead.
        int diffTick = GetDiffTick(ServerTick,tick);
        return diffTick / 1000f;
    }

    /// <param name="lastServerTick"> 要为0忽略此参</param>
    public void DoServerTickCheck(int lastServerTick = 0)
    {
        // Only a zero argument starts a new round, and it is ignored while a round runs. Follow-up
        // requests pass the previous reply's ssend, so they skip this guard.
        if (lastServerTick == 0)
        {
            if (m_IsChecking) return;
            m_IsChecking = true;
        }
        Proto_C2S_Scene_Tick_check req = new Proto_C2S_Scene_Tick_check();

        // Local send time in ms; the reply echoes it back as csend.
        req.csend = (int)(Time.realtimeSinceStartup * 1000); 
        req.ssend = lastServerTick;
        m_kNSM.SendMessage(req);

    }

    void AddListener()
    {
        // Tick-check replies feed the sampling round, a server command starts a new round, and
        // heartbeats reset the seconds anchor.
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Tick_check, On_S2C_Scene_Tick_check);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Tick_check_cmd, On_S2C_Scene_Tick_check_cmd);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Login_Heart, On_S2C_Login_Heart);
    }
    void On_S2C_Scene_Tick_check(ProtoBase proto) 
    {
        Proto_S2C_Scene_Tick_check ack = proto as Proto_S2C_Scene_Tick_check;
        int systick = (int)(Time.realtimeSinceStartup * 1000);
        // The sample is the server send time minus the client send time, minus half the round
        // trip. Example: csend 1000, ssend 50,000, reply at 1200 gives 49,000 - 100 = 48,900.
        m_DeltaTickArray[m_CurIndex] =  ack.ssend - ack.csend 
            - (systick - ack.csend)/2;

        ++m_CurIndex;
        // Replies 1–8 chain the next request; the ninth resets the index and computes the offset.
        if (m_CurIndex < CHECK_COUNT)
        {
            DoServerTickCheck(ack.ssend);
        }
        else
        {
            m_CurIndex = 0;
            CalcDeltaTick();
        }
    }
    /// <summary>
    /// A server-initiated check is dropped if a round is already in progress, because
    /// DoServerTickCheck is called with no argument.
    /// </summary>
    void On_S2C_Scene_Tick_check_cmd(ProtoBase proto) 
    {
        Proto_S2C_Scene_Tick_check_cmd req = proto as Proto_S2C_Scene_Tick_check_cmd;
        // 服务器时间通知
        DoServerTickCheck(); 
    }

    void On_S2C_Login_Heart(ProtoBase proto) 
    {
        Proto_S2C_Login_Heart heart = proto as Proto_S2C_Login_Heart;
        this.m_AdjustTime = Time.realtimeSinceStartup;     
        this.m_AdjuestServerSec =heart.serverTime;
    }
    /// <summary>
    /// Sets the same seconds anchor a heartbeat would.
    /// </summary>
    public void SetServerSec(int sec)
    {
        this.m_AdjustTime = Time.realtimeSinceStartup;   
        this.m_AdjuestServerSec = sec;
    }

    void CalcDeltaTick()
    {
        // After sorting, indices 2 to 6 are summed in a long and divided by 5. Example:
        // [10,20,30,31,32,33,34,90,500] gives 160/5 = 32.
        m_DeltaTickArray.Sort();
        long deltatick = 0;
        //去掉部分数据
        for ( int i = 2; i < CHECK_COUNT-2;++i)
        {
            deltatick += m_DeltaTickArray[i];
        }
        m_DeltaTick = (int)(deltatick / (CHECK_COUNT - 4));
        m_IsChecking = false;
    }
}
