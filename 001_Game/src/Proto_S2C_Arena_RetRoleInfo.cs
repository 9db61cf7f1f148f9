/*
 * Decodes another role's arena view. After the base header, the preallocated human_obj reads
 * itself, and then three counted lists follow: skill entries, fixed attributes and percent
 * attributes. Each list uses a 16-bit count and creates a new item object per entry, which reads
 * its own fields.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Arena_RetRoleInfo : ProtoBase 

{






 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 /// <summary>
	 /// human_obj is created once with the message and overwritten in place by read, while the
	 /// three lists are appended to.
	 /// </summary>
	 public Proto_p_human_obj_view_info human_obj  = new Proto_p_human_obj_view_info();  public List<Proto_skillInfo> skill_info  = new List<Proto_skillInfo>() ;  public List<Proto_attr> attrFixed  = new List<Proto_attr>() ;  public List<Proto_attr> attrPercent  = new List<Proto_attr>(); 
	public Proto_S2C_Arena_RetRoleInfo()
	{
		m_ModId = 23;
		m_MsgId = 12;
		m_ProtoId = 5900;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		human_obj.read(kByte);
		short skill_infoCount =kByte.ReadShort();
		int skill_infoIndex = 0;
		for(;skill_infoIndex<skill_infoCount;skill_infoIndex++){
			Proto_skillInfo skill_info_item = new Proto_skillInfo();
			skill_info_item.read(kByte);
			 skill_info.Add(skill_info_item);
		}
		short attrFixedCount =kByte.ReadShort();
		int attrFixedIndex = 0;
		for(;attrFixedIndex<attrFixedCount;attrFixedIndex++){
			Proto_attr attrFixed_item = new Proto_attr();
			attrFixed_item.read(kByte);
			 attrFixed.Add(attrFixed_item);
		}
		// attrPercent uses the same Proto_attr type as attrFixed, so only their position on the
		// wire separates the two lists.
		short attrPercentCount =kByte.ReadShort();
		int attrPercentIndex = 0;
		for(;attrPercentIndex<attrPercentCount;attrPercentIndex++){
			Proto_attr attrPercent_item = new Proto_attr();
			attrPercent_item.read(kByte);
			 attrPercent.Add(attrPercent_item);
		}
	}
}
