/*
 * Loads schedule rows and tells where an hour falls among a schedule's time windows. ParseConfig
 * reads the table and turns each row's times string into begin and end pairs; IsInScheduleSection
 * scans those pairs for the hour of the day or week, chosen by schetype, and OnWeekNum turns an
 * hour of the week into a day character.
 */
using System.Collections.Generic;
using System;
using LitJson;

[Serializable]
public class ScheduleVo : IConfig<int>
{
    public int scheId;
    public int schetype;
    public string times;
    public List<ScheduleData> scheduleDataList;
    public int GetKey()
    {
        return this.scheId;
    }
}
public struct ScheduleData
{
    public double beginTime;
    public double endTime;
}

/// <summary>
/// Result of IsInScheduleSection: dayIndex 1 and timeIndex 1 when inside a window, 1 and 2 for a
/// later window in the same cycle, 2 and 1 when wrapping to the first window; beginTime and endTime
/// are that window's.
/// </summary>
public struct ScheduleArea
{
    public int dayIndex;
    public int timeIndex;
    public double beginTime;
    public double endTime;
}
public class ScheduleModel : BaseModel
{
    private Dictionary<int, ScheduleVo> m_scheduleDic;
    private List<ScheduleData> m_scheduleDataList;
    public ScheduleModel()
    {
        m_scheduleDic = new Dictionary<int, ScheduleVo>();
        m_scheduleDataList = new List<ScheduleData>();
    }

    public void ParseConfig(string tableName,string errorTips)
    {
        m_scheduleDic = TextReader.ReadConfigs<int,  ScheduleVo>(tableName, errorTips);
        foreach (KeyValuePair<int, ScheduleVo> vo in m_scheduleDic)
        {
            ParseStr(vo.Value.times, out vo.Value.scheduleDataList);
        }
    }

    //解析日程表数据表时间段
    private void ParseStr(string  str, out  List<ScheduleData> scheduleDataList) 
    {
        scheduleDataList = new List<ScheduleData>();
        // timeS is a struct, so each Add stores a copy and later assignments don't change earlier
        // entries.
        ScheduleData timeS;
        timeS = new ScheduleData();
         List<string> contentStrs = new List<string>();
        UtilsExtends.ColleteContentBetweenChars(str, '{','}' ,out contentStrs);
        for (int i = 0; i < contentStrs.Count; i++)
        {
            // Each piece collected between '{' and '}' splits on ','; its first two parts parse
            // with invariant culture as begin and end, so "9,12" gives the window 9 to 12.
            string[] timeStrs = contentStrs[i].Split(',');
            float beginTime = float.Parse(timeStrs[0], System.Globalization.CultureInfo.InvariantCulture);
            float endTime = float.Parse(timeStrs[1], System.Globalization.CultureInfo.InvariantCulture);
            timeS.beginTime = beginTime;
            timeS.endTime = endTime;
            scheduleDataList.Add(timeS);
        }
    }

    public ScheduleArea IsInScheduleSection(int scheTypeId, float time = -1f)
    {
        ScheduleArea scheduleArea = new ScheduleArea();
        // -1 is the sentinel for now: schetype 1 uses the hour of the day, any other type the hour
        // of the week.
        if (time == -1f)
        {
            if (m_scheduleDic[scheTypeId].schetype == 1)
            {
                time = TimeManager.GetInstance().HourOfDay();
            }
            else
            {
                time = TimeManager.GetInstance().HourOfWeek();
            }
        }
        int i;
        for (i = 0; i < m_scheduleDic[scheTypeId].scheduleDataList.Count; i++)
        {
            // Bounds are exclusive and windows are read in list order. With (9,12),(18,20): 10 is
            // inside (9,12); 15 gives upcoming (18,20); 21 wraps to (9,12); exactly 9 isn't inside
            // and gives (18,20).
            if (time > m_scheduleDic[scheTypeId].scheduleDataList[i].beginTime && time < m_scheduleDic[scheTypeId].scheduleDataList[i].endTime)
            {
                scheduleArea.dayIndex = 1;
                scheduleArea.timeIndex = 1;
                break;
            }
            else if (time < m_scheduleDic[scheTypeId].scheduleDataList[i].beginTime)
            {
                scheduleArea.dayIndex = 1;
                scheduleArea.timeIndex = 2;
                break;
            }
            else if (i == m_scheduleDic[scheTypeId].scheduleDataList.Count - 1)
            {
                scheduleArea.dayIndex = 2;
                scheduleArea.timeIndex = 1;
                // Resetting i makes the result report the first window.
                i = 0;
                break ;
            }
        }
        scheduleArea.beginTime = m_scheduleDic[scheTypeId].scheduleDataList[i].beginTime;
        scheduleArea.endTime = m_scheduleDic[scheTypeId].scheduleDataList[i].endTime;
        return scheduleArea;
    }
    public string OnWeekNum(float time)
    {
        // The cast applies before division: 30.5 gives 30 / 24 = 1, so day 2; hours 168 and up
        // give null.
        switch ((int)time / 24 + 1)
        {
            case 1:
                return "一";
            case 2:
                return "二";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            case 6:
                return "六";
            case 7:
                return "日";
            default:
                return null;
        }
    }
    public ScheduleVo GetScheduleVo(int scheId)
    {
        // The indexer throws KeyNotFoundException for an unknown id.
        return m_scheduleDic[scheId];
    }
}
