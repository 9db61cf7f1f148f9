/*
 * Config row keyed by protoId with prefab, interval, and skill id and level.
 */
using UnityEngine;


public class ConstantTrapVo : IConfig<int>
{
    public int protoId ;
    public int prefabId;
    public float interval;
    public int skillId;
    public int skillLv;

     public int GetKey()
    {
        return protoId;
    }
}
