/*
 * Incoming list reply: read takes the base data, type, a short count, then that many
 * Proto_p_team_info entries, each parsed by its own read.
 */
using System.Collections.Generic;
using System.Reflection;
using Engine;

//返回队伍列表 BROADCAST长度=3+vector_m16 //C2S_组队_正式查询,S2C_组队_正式查询回应
public class Proto_S2C_Team_Team_list : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public int type;
    /// <summary>
    /// Allocated once per instance and only appended to, so reading into the same instance twice
    /// keeps the earlier entries.
    /// </summary>
    public List<Proto_p_team_info> team_list = new List<Proto_p_team_info>();

    public Proto_S2C_Team_Team_list()
    {
        m_ModId = 14;
        m_MsgId = 3;
        m_ProtoId = 3587;
    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		short team_listLen = 0;
		type = kByte.ReadInt();
		// A count of zero or below leaves the list untouched.
		team_listLen = kByte.ReadShort();
		for (int i = 0; i < team_listLen; i++)
		{
			Proto_p_team_info team_elemth = new Proto_p_team_info();
			team_elemth.read(kByte);
			team_list.Add(team_elemth);
		}
    }
}
