/*
 * Loads camera trigger rows into an int-keyed dictionary, then turns each row's pipe-separated
 * cameraTargetParam string into numeric target fields, so rows returned by GetVoByProtoId already
 * hold parsed values.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UnityEngine;
using System.Globalization;

public class CameraTriggerModel : BaseModel
{
	private Dictionary<int, CameraTriggerVo> m_confDict;    

    public CameraTriggerModel()
    {
        
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_confDict = TextReader.ReadConfigs<int, CameraTriggerVo>(tableName, errorTips);
        isInitData = true;

        string[] result = null;
        foreach (KeyValuePair<int, CameraTriggerVo> item in m_confDict)
        {
            // Expected layout is magnitude|vertical angle|horizontal angle|offset x|offset
            // y|offset z, with an optional seventh FOV part; fewer than six parts throws. Example
            // "8|30|45|0|1.5|0" gives FOV 50. The invariant culture means decimals must use '.'.
            result = item.Value.cameraTargetParam.Split('|');
            item.Value.TargetMagnitude = float.Parse(result[0], CultureInfo.InvariantCulture);
            item.Value.TargetVerticalAngle = float.Parse(result[1], CultureInfo.InvariantCulture);
            item.Value.TargetHorizontalAngle = float.Parse(result[2], CultureInfo.InvariantCulture);
            item.Value.TargetOffset = new Vector3(float.Parse(result[3], CultureInfo.InvariantCulture), float.Parse(result[4], CultureInfo.InvariantCulture), float.Parse(result[5], CultureInfo.InvariantCulture));
            item.Value.TargetFOV = result.Length > 6 ? float.Parse(result[6], CultureInfo.InvariantCulture) : 50;
        }
    }

    public CameraTriggerVo GetVoByProtoId(int protoId)
    {
        CameraTriggerVo cameraTriggerVo;
        // Returns null when protoId is not in the table.
        m_confDict.TryGetValue(protoId, out cameraTriggerVo);
        return cameraTriggerVo;
    }
}
