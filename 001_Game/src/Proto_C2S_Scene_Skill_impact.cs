/*
 * Builds an outgoing scene message that carries combat data for skills as twenty separate lists of
 * ints, signed bytes and floats. The constructor fixes the module, message and protocol ids. write
 * appends the base header and then each list in declaration order. Every list goes out as a 16-bit
 * count followed by its elements, so a reader must consume the lists in exactly this order.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Utility;

public class Proto_C2S_Scene_Skill_impact:ProtoBase
{
	 /// <summary>
	 /// Each list is serialized with its own count, so write does not require the lists to have
	 /// equal lengths. An empty list still emits a zero count and no elements.
	 /// </summary>
	 public List<int> gid  = new List<int>(); public List<int> skillId  = new List<int>(); public List<sbyte> skillLv  = new List<sbyte>(); public List<int> groupId  = new List<int>(); public List<float> dircX  = new List<float>(); public List<float> dircZ  = new List<float>(); public List<float> posX  = new List<float>(); public List<float> posY  = new List<float>(); public List<float> posZ  = new List<float>(); public List<float> srcX  = new List<float>(); public List<float> srcY  = new List<float>(); public List<float> srcZ  = new List<float>(); public List<float> att  = new List<float>(); public List<float> crit  = new List<float>(); public List<float> poji  = new List<float>(); public List<float> anti_block  = new List<float>(); public List<float> crit_dam_inc  = new List<float>(); public List<float> dam_inc  = new List<float>(); public List<float> pvp  = new List<float>(); public List<float> dam_addition  = new List<float>(); 
	public Proto_C2S_Scene_Skill_impact()
	{
		// The protocol id equals m_ModId * 256 + m_MsgId, here 2 * 256 + 53 = 565, and the other
		// messages in this set follow the same relation.
		m_ModId = 2;
		m_MsgId = 53;
		m_ProtoId = 565;
	}
	
	/// <summary>
	/// The payload is appended after whatever base.write emits, so reordering these blocks changes
	/// the wire layout.
	/// </summary>
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		// Example: if gid holds 7 and 9, this writes the short 2 and then the ints 7 and 9. The
		// count is the list size cast to short.
		short gidCount = (short)gid.Count;kByte.WriteShort(gidCount);
		int gidIndex = 0;
		for(;gidIndex<gidCount;gidIndex++){
			kByte.WriteInt(gid[gidIndex]);
		}short skillIdCount = (short)skillId.Count;kByte.WriteShort(skillIdCount);
		int skillIdIndex = 0;
		for(;skillIdIndex<skillIdCount;skillIdIndex++){
			kByte.WriteInt(skillId[skillIdIndex]);
		}short skillLvCount = (short)skillLv.Count;kByte.WriteShort(skillLvCount);
		int skillLvIndex = 0;
		for(;skillLvIndex<skillLvCount;skillLvIndex++){
			// Skill levels are sbyte values and go out through WriteByte, unlike the ints and
			// floats around them.
			kByte.WriteByte(skillLv[skillLvIndex]);
		}short groupIdCount = (short)groupId.Count;kByte.WriteShort(groupIdCount);
		int groupIdIndex = 0;
		for(;groupIdIndex<groupIdCount;groupIdIndex++){
			kByte.WriteInt(groupId[groupIdIndex]);
		}short dircXCount = (short)dircX.Count;kByte.WriteShort(dircXCount);
		int dircXIndex = 0;
		for(;dircXIndex<dircXCount;dircXIndex++){
			kByte.WriteFloat(dircX[dircXIndex]);
		}short dircZCount = (short)dircZ.Count;kByte.WriteShort(dircZCount);
		int dircZIndex = 0;
		for(;dircZIndex<dircZCount;dircZIndex++){
			kByte.WriteFloat(dircZ[dircZIndex]);
		}short posXCount = (short)posX.Count;kByte.WriteShort(posXCount);
		int posXIndex = 0;
		for(;posXIndex<posXCount;posXIndex++){
			kByte.WriteFloat(posX[posXIndex]);
		}short posYCount = (short)posY.Count;kByte.WriteShort(posYCount);
		int posYIndex = 0;
		for(;posYIndex<posYCount;posYIndex++){
			kByte.WriteFloat(posY[posYIndex]);
		}short posZCount = (short)posZ.Count;kByte.WriteShort(posZCount);
		int posZIndex = 0;
		for(;posZIndex<posZCount;posZIndex++){
			kByte.WriteFloat(posZ[posZIndex]);
		}short srcXCount = (short)srcX.Count;kByte.WriteShort(srcXCount);
		int srcXIndex = 0;
		for(;srcXIndex<srcXCount;srcXIndex++){
			kByte.WriteFloat(srcX[srcXIndex]);
		}short srcYCount = (short)srcY.Count;kByte.WriteShort(srcYCount);
		int srcYIndex = 0;
		for(;srcYIndex<srcYCount;srcYIndex++){
			kByte.WriteFloat(srcY[srcYIndex]);
		}short srcZCount = (short)srcZ.Count;kByte.WriteShort(srcZCount);
		int srcZIndex = 0;
		for(;srcZIndex<srcZCount;srcZIndex++){
			kByte.WriteFloat(srcZ[srcZIndex]);
		}short attCount = (short)att.Count;kByte.WriteShort(attCount);
		int attIndex = 0;
		for(;attIndex<attCount;attIndex++){
			kByte.WriteFloat(att[attIndex]);
		}short critCount = (short)crit.Count;kByte.WriteShort(critCount);
		int critIndex = 0;
		for(;critIndex<critCount;critIndex++){
			kByte.WriteFloat(crit[critIndex]);
		}short pojiCount = (short)poji.Count;kByte.WriteShort(pojiCount);
		int pojiIndex = 0;
		for(;pojiIndex<pojiCount;pojiIndex++){
			kByte.WriteFloat(poji[pojiIndex]);
		}short anti_blockCount = (short)anti_block.Count;kByte.WriteShort(anti_blockCount);
		int anti_blockIndex = 0;
		for(;anti_blockIndex<anti_blockCount;anti_blockIndex++){
			kByte.WriteFloat(anti_block[anti_blockIndex]);
		}short crit_dam_incCount = (short)crit_dam_inc.Count;kByte.WriteShort(crit_dam_incCount);
		int crit_dam_incIndex = 0;
		for(;crit_dam_incIndex<crit_dam_incCount;crit_dam_incIndex++){
			kByte.WriteFloat(crit_dam_inc[crit_dam_incIndex]);
		}short dam_incCount = (short)dam_inc.Count;kByte.WriteShort(dam_incCount);
		int dam_incIndex = 0;
		for(;dam_incIndex<dam_incCount;dam_incIndex++){
			kByte.WriteFloat(dam_inc[dam_incIndex]);
		}short pvpCount = (short)pvp.Count;kByte.WriteShort(pvpCount);
		int pvpIndex = 0;
		for(;pvpIndex<pvpCount;pvpIndex++){
			kByte.WriteFloat(pvp[pvpIndex]);
		}short dam_additionCount = (short)dam_addition.Count;kByte.WriteShort(dam_additionCount);
		int dam_additionIndex = 0;
		for(;dam_additionIndex<dam_additionCount;dam_additionIndex++){
			kByte.WriteFloat(dam_addition[dam_additionIndex]);
		}
	}
}
