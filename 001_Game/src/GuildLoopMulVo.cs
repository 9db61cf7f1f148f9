/*
 * Config row that maps a loop_id key to a float multiplier.
 */
using System;

[Serializable]
public class GuildLoopMulVo : IConfig<int>
{
    public int loop_id;
    public float mult;

    public int GetKey()
    {
        return loop_id;
    }
}
