/*
 * Pickable buff config row keyed by protoId; buffIds holds buffId split on '|' by
 * PickableBuffModel.
 */
using System.Collections.Generic;
public class PickableBuffVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public string buffId;
    public float radius;
    public float aliveTime;

    public List<int> buffIds;

    public int GetKey()
    {
        return protoId;
    }
}
