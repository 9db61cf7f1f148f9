/*
 * Loads the block config table with ParseConfig, and GetBlockVo looks rows up by key in it.
 */
using System.Collections.Generic;

using Engine.Utility;

public class BlockModel : BaseModel
{
    private Dictionary<int, BlockVo> m_blockDic;
    public BlockModel()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_blockDic = TextReader.ReadConfigs<int, BlockVo>(tableName, errorTips);
    }

    public BlockVo GetBlockVo(int id)
    {
        return m_blockDic.GetValue(id);
    }
}
