/*
 * Loads gesture configs keyed by protoId, then at once parses each entry's string fields into
 * numbered center points, numbered radii, one icon position and an icon id list. A null field
 * leaves an empty collection or a zero vector rather than null, so readers of the parsed fields
 * need no null checks.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Utility;

public class GestureModel : BaseModel 
{
    private Dictionary<int,GestureVo> m_GestureDic;

    public GestureModel()
    {
       
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_GestureDic = TextReader.ReadConfigs<int, GestureVo>(tableName, errorTips);
        foreach (KeyValuePair<int, GestureVo> pair in m_GestureDic)
        {
            ParseStrWithLine(pair.Value.centerPos, out  pair.Value.centerPosDic);
            ParseIconPos(pair.Value.iconPos, out pair.Value.iconPosVec);
            ParseRadius(pair.Value.radius, out pair.Value.radiusDic);
            ParseIconId(pair.Value.iconId, out pair.Value.iconIdList);
        }
    }

    public GestureVo GetGestureVo(int protoId)
    {
        return m_GestureDic.GetValue(protoId);
    }

    /// <summary>
    /// Entries are pipe-separated "x,y" pairs numbered from 1, so "10,20|30,40" gives {1:(10,20),
    /// 2:(30,40)}. Coordinates must be integers or int.Parse throws.
    /// </summary>
    private void ParseStrWithLine(string srcStr,out Dictionary<int,Vector2> centerPosDic)
    {
        centerPosDic = new Dictionary<int, Vector2>();
        if(srcStr == null)return;
        string[] strAry = srcStr.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            string[] strVec = strAry[i].Split(',');
            int x = int.Parse(strVec[0]);
            int y = int.Parse(strVec[1]);
            centerPosDic.Add(i + 1, new Vector2(x,y));
        }
    }

    /// <summary>
    /// Pipe-separated radii numbered from 1, so "1.5|2" gives {1:1.5, 2:2}. They are parsed with
    /// the invariant culture, so a dot is the decimal separator whatever the device locale.
    /// </summary>
    private void ParseRadius(string srcStr, out Dictionary<int, float> radiusDic)
    {
        radiusDic = new Dictionary<int, float>();
        if (srcStr == null) return;
        string[] strAry = srcStr.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            float radius = float.Parse(strAry[i], System.Globalization.CultureInfo.InvariantCulture);
            radiusDic.Add(i + 1, radius);
        }


    }

    /// <summary>
    /// Integer coordinates only; a missing second part makes the index access throw.
    /// </summary>
    private void ParseIconPos(string srcStr, out Vector2 iconPosVec)
    {
        //-530,140
        iconPosVec = Vector2.zero;
        if (srcStr == null) return;
        string[] newStrAry = srcStr.Split(',');
        int x = int.Parse(newStrAry[0]);
        int y = int.Parse(newStrAry[1]);
        iconPosVec = new Vector2(x, y);
    }

    /// <summary>
    /// Splits on the pipe and keeps each piece as a string, so "a|b" gives ["a","b"].
    /// </summary>
    private void ParseIconId(string srcStr,out List<string> iconIdList)
    {
        iconIdList = new List<string>();
        if (srcStr == null) return;
        string[] strAry = srcStr.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            string iconId = strAry[i];
            iconIdList.Add(iconId);
        }
    }
}

/// <summary>
/// The string fields come from the table; the four fields after gestureType are filled by
/// GestureModel.ParseConfig.
/// </summary>
[System.Serializable]
public class GestureVo : IConfig<int>
{
    public int protoId;
    public string iconId;
    public string iconPos;
    public string centerPos;
    public string radius;
    public float beginTime;
    public float endTime;
    public int gestureType;

    public List<string> iconIdList; 
    public Dictionary<int,Vector2> centerPosDic;
    public Dictionary<int,float> radiusDic;
    public Vector2  iconPosVec;

    public int GetKey()
    {
        return protoId;
    }
}
