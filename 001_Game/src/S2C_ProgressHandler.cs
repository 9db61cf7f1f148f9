/*
 * Decodes the module-7 messages. Each class reads the header through base.read and then either one
 * nested record or one or more short-prefixed lists of records. Every m_ProtoId is 7*256 plus the
 * message id, for example 1792+10 = 1802. Lists are appended to and never cleared, and nested
 * records advance the shared kByte cursor by whatever their own read consumes.
 */
using System.Reflection;
using System.Collections.Generic;
using Engine;
public class Proto_S2C_Progress_Challenge_update : ProtoBase
{
	public Proto_p_challenge_info pinfo = new Proto_p_challenge_info ();

	public Proto_S2C_Progress_Challenge_update ()
	{
		m_ModId = (byte)7;
		m_MsgId = 10;
		m_ProtoId = 1802;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// There is one nested challenge record and nothing after it.
		pinfo.read (kByte);
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Progress_Progress_resp : ProtoBase
{
	public List<Proto_p_progress_info> plist = new List<Proto_p_progress_info> ();
	public List<Proto_p_challenge_info> challenge_list = new List<Proto_p_challenge_info> ();
	public List<Proto_p_chapter_info> clist = new List<Proto_p_chapter_info> ();

	public Proto_S2C_Progress_Progress_resp ()
	{
		m_ModId = (byte)7;
		m_MsgId = 2;
		m_ProtoId = 1794;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// Three lists follow in the order progress, challenge, chapter, each with its own short
		// count; count and i are reset before each loop.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_progress_info pinfo = new Proto_p_progress_info ();

			pinfo.read (kByte);

			plist.Add (pinfo);

			i += 1;
		}

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			// This pinfo is declared inside its own while block, so it can have a different type
			// from the first loop's pinfo.
			Proto_p_challenge_info pinfo = new Proto_p_challenge_info ();

			pinfo.read (kByte);

			challenge_list.Add (pinfo);

			i += 1;
		}

		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_chapter_info cinfo = new Proto_p_chapter_info ();

			cinfo.read (kByte);

			clist.Add (cinfo);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Progress_Progress_update : ProtoBase
{
	public Proto_p_progress_info pinfo = new Proto_p_progress_info ();

	public Proto_S2C_Progress_Progress_update ()
	{
		m_ModId = (byte)7;
		m_MsgId = 3;
		m_ProtoId = 1795;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// The update carries a single record of the same type as the first list of the full
		// response.
		pinfo.read (kByte);
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Progress_RspActStatus : ProtoBase
{
	public List<Proto_p_chapter_info> clist = new List<Proto_p_chapter_info> ();

	public Proto_S2C_Progress_RspActStatus ()
	{
		m_ModId = (byte)7;
		m_MsgId = 9;
		m_ProtoId = 1801;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// Only the chapter list is sent, in the same count-then-records layout as the third list
		// of the full response.
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_chapter_info cinfo = new Proto_p_chapter_info ();

			cinfo.read (kByte);

			clist.Add (cinfo);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Progress_RspBuyChallengeTimes : ProtoBase
{
	public sbyte result;

	public Proto_S2C_Progress_RspBuyChallengeTimes ()
	{
		m_ModId = (byte)7;
		m_MsgId = 5;
		m_ProtoId = 1797;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		// A single result byte is the whole body.
		result = kByte.ReadByte ();
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
public class Proto_S2C_Progress_RspChapterReward : ProtoBase
{
	public sbyte result;
	public List<Proto_p_chapter_info> clist = new List<Proto_p_chapter_info> ();

	public Proto_S2C_Progress_RspChapterReward ()
	{
		m_ModId = (byte)7;
		m_MsgId = 7;
		m_ProtoId = 1799;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		short count = 0;
		int i = 0;

		// The result byte comes before the list count; a count of zero or less leaves clist empty.
		result = kByte.ReadByte ();
		count = kByte.ReadShort ();
		i = 0;
		while (i < count) {
			Proto_p_chapter_info cinfo = new Proto_p_chapter_info ();

			cinfo.read (kByte);

			clist.Add (cinfo);

			i += 1;
		}
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
