/*
 * Plain data types: a voice room and user pair, the main and branch task kinds, and an award
 * record.
 */
using UnityEngine;
using Cfg;
using Engine;

public struct STRUCT_VOICE
{
    public string roomId;
    public string userId;
}
public enum TaskType
{
    MAIN,       //主线任务
    BRANCH      //支线任务
}

public class AwardData{
    public int awardLevel;
    public int starNum;
    public int awardId;

    public AwardData() {
    }
}
