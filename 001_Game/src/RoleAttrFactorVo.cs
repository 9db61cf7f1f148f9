/*
 * Serializable config row mapping an attribute id to a float value, keyed by attrid.
 */
using System;

[Serializable]
public class RoleAttrFactorVo : IConfig<int>
{
    public int attrid;
    public float attrval;

    public int GetKey()
    {
        return attrid;
    }
}
