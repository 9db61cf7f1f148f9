/*
 * Holds one row of the immediate skill table, read by the XMLProperty column names. Per the damage
 * note, attack 100 with DamageMultiple 1.5 and Damage 20 gives 100*1.5+20 = 170. Damage is
 * unsigned, so the added part is never negative. Buff, Pose and DamageRangeType are kept as raw
 * text and not split here.
 */
using UnityEngine;

/// <summary>
/// 技能配置文件
/// </summary>
public class EntityImmediateSkillConfig : IConfig<uint>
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
	///释放距离
	[Engine.XMLProperty("MaxDis")]
	public float MaxDis;
	///伤害范围类型
	[Engine.XMLProperty("DamageRangeType")]
	public string DamageRangeType;
	///目标类型
	[Engine.XMLProperty("TargetType")]
	public uint TargetType;
	///目标阵营
	[Engine.XMLProperty("TargetCamp")]
	public uint TargetCamp;
	///目标最大数量
	[Engine.XMLProperty("TargetMaxNum")]
	public uint TargetMaxNum;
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
	/// ID is the key that GetEntityImmediateSkillConfig looks up by.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
