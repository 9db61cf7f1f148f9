/// <summary>
/// Float begin and end time spans; ScheduleArea adds a day index and a time index.
/// </summary>
public struct ScheduleData
{
    public float beginTime;
    public float endTime;
}

public struct ScheduleArea
{
    public int dayIndex;
    public int timeIndex;
    public float beginTime;
    public float endTime;
}
