/*
 * Config row for one task step, keyed by id, with the NPC, a brief text and raw content beside its
 * split content list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskNodeVo : IConfig<int>
{
    public int id;
    public int npcId;
    public string briefInfo;
    public string content;

    public List<string> contentList;//用|分割

    #region interface realization 接口

    public int GetKey()
    {
        return id;
    }

    #endregion
}
