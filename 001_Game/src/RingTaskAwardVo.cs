/*
 * Config row keyed by id that holds base and additional reward strings next to their parsed
 * TaskRewardVo lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RingTaskAwardVo : IConfig<int>
{
    public int id;
    public string baseReward;
    public string addtionalReward;

    public List<TaskRewardVo> baseRewardList;
    public List<TaskRewardVo> addtionalRewardList;

    public int GetKey()
    {
        return id;
    }
}
