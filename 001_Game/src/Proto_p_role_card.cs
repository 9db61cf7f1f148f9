/*
 * Serializes a role card: roleId, starLv, roleName, roleProto, a counted list of default_cards,
 * then a single cost_card. Both card kinds use the award layout of two 32-bit integers.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_role_card : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleId;
	public sbyte starLv;
	public string roleName;
	public sbyte roleProto;
	public List<Proto_p_award_info> default_cards = new List<Proto_p_award_info> ();
	/// <summary>
	/// Pre-built so read fills it in place.
	/// </summary>
	public Proto_p_award_info cost_card = new Proto_p_award_info();
	public Proto_p_role_card()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short _tmp_size=0;
		int _tmp_i=0;
		roleId=kByte.ReadInt();
		starLv=kByte.ReadByte();
		roleName=kByte.ReadString();
		roleProto=kByte.ReadByte();
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_p_award_info _tmp_v0 = new Proto_p_award_info();
			_tmp_v0.read(kByte);
			default_cards.Add(_tmp_v0);
		}
		// cost_card follows the last listed card, so the list count must be right for this read to
		// land on its fields.
		cost_card.read(kByte);
	}
	public override void write(ByteArray kByte)
	{
		short _tmp_size=0;
		int _tmp_i=0;
		kByte.WriteInt(roleId);
		kByte.WriteByte(starLv);
		kByte.WriteString(roleName);
		kByte.WriteByte(roleProto);
		_tmp_size=(short)default_cards.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			default_cards[_tmp_i].write(kByte);
		}
		cost_card.write(kByte);
	}
}
