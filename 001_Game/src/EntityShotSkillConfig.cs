/*
 * Holds one row of the shot skill table, read by the XMLProperty column names. It is the only
 * skill table with a cast band from MinDis to MaxDis. It is also the only one whose CD is a float,
 * so a cooldown such as 1.5 is kept here, while the other skill tables hold whole numbers.
 * BulletEffect, FireEffect and HitEffect are separate effect ids for the bullet, the firing and
 * the hit.
 */
using UnityEngine;

/// <summary>
/// 射击技能配置文件
/// </summary>
public class EntityShotSkillConfig : IConfig<uint>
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
	public float CD;
	///最小释放距离
	[Engine.XMLProperty("MinDis")]
	public float MinDis;
	///最大释放距离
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
	///子弹特效ID
	[Engine.XMLProperty("BulletEffect")]
	public uint BulletEffect;
	///子弹命中ID
	[Engine.XMLProperty("HitEffect")]
	public uint HitEffect;
	///射击特效ID
	[Engine.XMLProperty("FireEffect")]
	public uint FireEffect;
	///射击角度（左右两个角度10.0f）
	[Engine.XMLProperty("ShotAngle")]
	public uint ShotAngle;
	///子弹速度
	[Engine.XMLProperty("Speed")]
	public float Speed;
	///影响到的Buff
	[Engine.XMLProperty("Buff")]
	public string Buff;
	///POSE ID
	[Engine.XMLProperty("Pose")]
	public string Pose;
	/// <summary>
	/// ID is the key that GetEntityShotSkillConfig looks up by.
	/// </summary>
	public uint GetKey()
	{
		return ID;
	}
}
