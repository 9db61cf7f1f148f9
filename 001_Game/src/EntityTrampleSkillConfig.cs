/*
 * Holds one row of the trample skill table, read by the XMLProperty column names. Like the shield
 * table, it has no range or targeting fields, and its Pose column is marked as reserved.
 */
using UnityEngine;

/// <summary>
/// 踩踏技能配置文件
/// </summary>
public class EntityTrampleSkillConfig : IConfig<uint>
{
	///技能ID
	[Engine.XMLProperty("ID")]
	public uint ID;
	///技能名称
	[Engine.XMLProperty("Name")]
	public string Name;
	///伤害类型
	[Engine.XMLProperty("DamageType")]
	public uint DamageType;
	///伤害倍率
	[Engine.XMLProperty("DamageMultiple")]
	public float DamageMultiple;
	///添加伤害(攻击力*伤害倍率+添加伤害)
	[Engine.XMLProperty("Damage")]
	public uint Damage;
	///出手类型（只作为显示，配置表需要输入）
	[Engine.XMLProperty("UseType")]
	public uint UseType;
	///冷却时间
	[Engine.XMLProperty("CD")]
	public uint CD;
	///效果ID
	[Engine.XMLProperty("Effect")]
	public uint Effect;
	///影响到的Buff
	[Engine.XMLProperty("Buff")]
	public string Buff;
	///POSE ID（预留）
	[Engine.XMLProperty("Pose")]
	public string Pose;
	/// <summary>
	/// ID is the key that GetEntityTrampleSkillConfig looks up by.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
