/*
 * Holds one row of the impact skill table, read by the XMLProperty column names. Its motion comes
 * from the float fields InitSpeed, StopSpeed and Acceleration. Unlike the immediate and shot
 * tables, it has no cast distance or target fields. Damage follows the same rule as the other
 * skill tables: attack times DamageMultiple plus Damage.
 */
using UnityEngine;

/// <summary>
/// 影响技能配置文件
/// </summary>
public class EntityImpactSkillConfig : IConfig<uint>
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
	///伤害范围类型
	[Engine.XMLProperty("DamageRangeType")]
	public string DamageRangeType;
	///效果ID
	[Engine.XMLProperty("ImpactEffect")]
	public uint ImpactEffect;
	///子弹命中ID
	[Engine.XMLProperty("HitEffect")]
	public uint HitEffect;
	///拖尾特效
	[Engine.XMLProperty("EndEffect")]
	public uint EndEffect;
	///初速度
	[Engine.XMLProperty("InitSpeed")]
	public float InitSpeed;
	///停止速度（撞击目标时的速度）
	[Engine.XMLProperty("StopSpeed")]
	public float StopSpeed;
	///加速度
	[Engine.XMLProperty("Acceleration")]
	public float Acceleration;
	///影响到的Buff
	[Engine.XMLProperty("Buff")]
	public string Buff;
	///POSE ID
	[Engine.XMLProperty("Pose")]
	public string Pose;
	/// <summary>
	/// ID is the key that GetEntityImpactSkillConfig looks up by.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
