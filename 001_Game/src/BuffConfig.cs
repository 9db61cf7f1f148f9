/*
 * Holds one buff row, read by the XMLProperty column names and keyed by ID.
 */
using UnityEngine;

/// <summary>
/// Buff配置信息
/// </summary>
public class BuffConfig : IConfig<uint>
{
	[Engine.XMLProperty("ID")]
	public uint ID;

	[Engine.XMLProperty("Name")]
	public string Name;

	/// <summary>
	/// 存活时间(-1为无限时)
	/// </summary>
	[Engine.XMLProperty("LiveTime")]
	public int LiveTime;

	/// <summary>
	/// 阵营 0=我方 1=敌方
	/// </summary>
	[Engine.XMLProperty("Camp")]
	public int Camp = 0;

	/// <summary>
	/// 效果ID(USE_t_mapioXML)
	/// </summary>
	[Engine.XMLProperty("Effect")]
	public int Effect;

	/// <summary>
	/// 特效长显循环  0:长显 1:循环
	/// </summary>
	[Engine.XMLProperty("EffectLoop")]
	public int EffectLoop;

	/// <summary>
	/// 消失时添加的Buff
	/// </summary>
	[Engine.XMLProperty("EndBuff")]
	public uint EndBuff;

	/// <summary>
	/// 逻辑表达式
	/// </summary>
	[Engine.XMLProperty("Logic")]
	public string Logic;

	/// <summary>
	/// 描述
	/// </summary>
	[Engine.XMLProperty("Desc")]
	public string Desc;

	/// <summary>
	/// Returns ID as the key IConfig&lt;uint&gt; requires; Global.GetBuffConfig indexes its buff
	/// dictionary with the same uint id.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
