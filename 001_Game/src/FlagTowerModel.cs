/*
 * Loads flag tower configs keyed by protoid. GetConfig uses TryGetValue, so an unknown id returns
 * null and logs a warning prefixed with MOD_NAME.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Utility;

public class FlagTowerModel : BaseModel
{
    public static string MOD_NAME = "抢夺塔配置";

    private Dictionary<int, FlagTowerVo> m_dic;

	public FlagTowerModel():base()
	{
        
	}

    public void ParseConfig(string tableName, string errorTips)
    {
        m_dic = TextReader.ReadConfigs<int, FlagTowerVo>(tableName, errorTips);
    }

    public FlagTowerVo GetConfig(int id)
    {
        FlagTowerVo vo = null;
        m_dic.TryGetValue(id, out vo);
        if (vo == null)
        {
            Logger.LogWarn(MOD_NAME + "不存在:" + id);
        }
        return vo;
    }

}
