using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UnityEngine;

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
            result = item.Value.cameraTargetParam.Split('|');
            item.Value.TargetMagnitude = float.Parse(result[0]);
            item.Value.TargetVerticalAngle = float.Parse(result[1]);
            item.Value.TargetHorizontalAngle = float.Parse(result[2]);
            item.Value.TargetOffset = new Vector3(float.Parse(result[3]), float.Parse(result[4]), float.Parse(result[5]));
            item.Value.TargetFOV = result.Length > 6 ? float.Parse(result[6]) : 50;
        }
    }

    public CameraTriggerVo GetVoByProtoId(int protoId)
    {
        CameraTriggerVo cameraTriggerVo;
        m_confDict.TryGetValue(protoId, out cameraTriggerVo);
        return cameraTriggerVo;
    }
}
