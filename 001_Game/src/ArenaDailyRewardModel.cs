/*
 * Loads the daily arena reward table keyed by queueId and returns rows by that key. ParseConfig
 * must run before GetArenaDailyRewordVo, because the dictionary is unassigned until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Engine;

/// <summary>
/// 竞技场每日奖励Vo
/// </summary>
[Serializable]
public class ArenaDailyRewordVo : IConfig<int>{
   public int queueId;
   public int rankId;
   public int arenaWin;
   public int arenaWinNum;
   public int arenaThree;
   public int arenaThreeNum;
   public int arenaTen;
   public int arenaMay;

    public int GetKey() {
        return queueId;
    }
}



/// <summary>
/// 竞技场每日奖励模型
/// </summary>
public class ArenaDailyRewordModel : BaseModel
{
    
    Dictionary<int,ArenaDailyRewordVo> m_rewordDic;

    public ArenaDailyRewordModel() {
       
    }

    public void ParseConfig(string tableName, string errorTips) {
        m_rewordDic = TextReader.ReadConfigs<int, ArenaDailyRewordVo>(tableName,errorTips);
    }


    /// <summary>
    /// 获取竞技场奖励Vo
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ArenaDailyRewordVo GetArenaDailyRewordVo(int id) {
        // Looks up by queueId, since that is the key GetKey gives each row.
        return m_rewordDic.GetValue(id);
    }

}
