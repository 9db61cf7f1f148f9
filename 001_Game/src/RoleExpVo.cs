/*
 * Serializable config row keyed by lv, holding that level's lvexp, vit and donation limits, and
 * sysName alongside sysNameList.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoleExpVo : IConfig<int>
{
    public int lv;
    public int lvexp;
    public int vitCeiling;
    public int vitGive;       
    public string sysName;
    public int donationCeiling;
    public List<string> sysNameList;

    public int GetKey()
    {
        return lv;
    }
}
