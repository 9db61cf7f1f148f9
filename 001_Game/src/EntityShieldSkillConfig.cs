/*
 * Holds one row of the shield skill table, read by the XMLProperty column names. It has only
 * damage, cooldown, effect, buff and pose fields, with no range or targeting.
 */
using UnityEngine;

/// <summary>
/// 护盾技能配置文件
/// </summary>
public class EntityShieldSkillConfig : IConfig<uint>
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
	///POSE ID
	[Engine.XMLProperty("Pose")]
	public string Pose;
	/// <summary>
	/// ID is the key that GetEntityShieldSkillConfig looks up by.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
