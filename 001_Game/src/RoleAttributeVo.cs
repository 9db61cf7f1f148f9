/*
 * Serializable per-prototype, per-level role stats; it implements no IConfig, so it has no key
 * method.
 */
using System;

[Serializable]
public class RoleAttributeVo
{
    public int protoId;
    public int lv;
    public int maxhp;
    public int att;
    public int def;
    public float crit;
    public float speed;
    public int energy;
    public int energy_inc;
}
