/*
 * Loads ConstantTrapVo rows from a named table into an int-keyed dictionary, marks the model
 * initialised and serves lookups by proto id; the dictionary is null until ParseConfig runs.
 */
using Engine.Utility;
using System.Collections.Generic;

public class ConstantTrapModel : BaseModel
{
    private Dictionary<int, ConstantTrapVo> m_confDict;
    
    public ConstantTrapModel()
    {
        
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_confDict = TextReader.ReadConfigs<int, ConstantTrapVo>(tableName, errorTips);
        isInitData = true;
    }

    public ConstantTrapVo GetVoByProtoId(int protoId)
    {
        ConstantTrapVo constantTrapVo;
        // Returns null when protoId is absent.
        m_confDict.TryGetValue(protoId, out constantTrapVo);
        return constantTrapVo;
    }
}
