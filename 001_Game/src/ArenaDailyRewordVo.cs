using System;

using Engine.Utility;

[Serializable]
public class ArenaDailyRewordVo : IConfig<int>
{
    public int rank;//排名
    public string award;//奖励[1,23|2,850]
    public int baseVal;//基数                
        
	/// <summary>
	/// 取得贮存的Key值
	/// </summary>
	public int GetKey()
	{
		return rank;
	}
}
