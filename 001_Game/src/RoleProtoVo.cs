/*
 * Serializable role prototype config keyed by protoId: order, prefab and avatar ids, sex, name and
 * description, with WeaponType, AbilityValue and chooseprefab kept as raw strings.
 */
using System;

[Serializable]
public class RoleProtoVo : IConfig<int>
{
    public int protoId;
    public int orderid;
    public int prefabid;
    public int sex;
    public string name;
    public int equip109;
    public int equip110;
    public int head_avatarid;
    public int body_avatarid;
    public string roledesc;
    public string WeaponType;
    public string AbilityValue;
    public string chooseprefab;
    public int GetKey()
    {
        return this.protoId;
    }
}
