/*
 * Loads door records keyed by protoid and hands them out by id. GetDoorVo calls Refresh on every
 * lookup. When pos is non-empty, Refresh splits it on commas and parses three floats over bornx,
 * borny and bornz, so the position string wins over the separate columns. An empty pos keeps the
 * column values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
public class DoorModel : BaseModel
{
    Dictionary<int, DoorVo> m_doorDic;
    public DoorModel()
        : base()
    {
    }

    /// <summary>
    /// 解析配置表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_doorDic = TextReader.ReadConfigs<int, DoorVo>(tableName, errorTips);
    }
    public DoorVo GetDoorVo(int doorID)
    {
        DoorVo vo = m_doorDic.GetValue(doorID);
        vo.Refresh();
        return vo;
    }
}


[System.Serializable]
public class DoorVo : IConfig<int>
{
    public int protoid;
    public int mtype;
    public string name;
    public int prefabid;
    public int sceneId;//传送场景
    public float bornx;//传送坐标
    public float borny;
    public float bornz;
    public int limitLevel;
    public string pos;
    #region
    public int GetKey()
    {
        return protoid;
    }


    public void Refresh()
    {
        if (string.IsNullOrEmpty(pos) == false)
        {
            string[] ary = pos.Split(new char[] { ',' });
            // Invariant culture keeps a value such as "1.5,0,-3" parsing with a dot decimal
            // separator, whatever the device locale.
            bornx = float.Parse(ary[0], CultureInfo.InvariantCulture);
            borny = float.Parse(ary[1], CultureInfo.InvariantCulture);
            bornz = float.Parse(ary[2], CultureInfo.InvariantCulture);
        }
        
    }

    #endregion
}
