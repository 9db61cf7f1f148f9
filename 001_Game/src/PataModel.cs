/*
 * Loads pata config rows and indexes them by type, then by pataId. Lookups by id and type, or by
 * type alone, are answered from that index. The latest pata info message from the server is cached
 * and forwarded to Lua.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
using System.IO;

public class PataModel : BaseModel
{
    public List<PataVo> pataList;
	
	private Dictionary<int, Dictionary<int, PataVo>> m_pataVoDic;   //<type<pataId, vo>

    private Proto_S2C_Pata_Get_info m_pataInfo;

	public PataModel()
	{
        ProtocolMediator.Instance.AddCmdListener(ProtoMap.ID_S2C_Pata_Get_info, OnPataInfoArrive);
	}
	
	public void ParseConfig(string tableName,string errorTips)
	{
		pataList = TextReader.ReadConfigList<PataVo>(tableName,errorTips);
		// Builds the nested index from the field names "type" and "pataId", which must match the
		// PataVo fields.
		m_pataVoDic = GameTools.List2Dictionary<int,int,PataVo>(pataList,"type","pataId");
	}

	/// <summary>
	/// Returns null when either the type or the id is absent.
	/// </summary>
	public PataVo GetPataVoByIdAndType(int id, int type)
	{
		PataVo vo = null;
		
		Dictionary<int, PataVo> dic;
		m_pataVoDic.TryGetValue(type, out dic);
		if(dic != null)
		{
			dic.TryGetValue(id, out vo);
		}

		return vo;
	}

	/// <summary>
	/// Returns an empty list for an unknown type; otherwise returns the rows sorted by CompareFunc.
	/// </summary>
	public List<PataVo> GetPataVoListByType(int type)
	{
		List<PataVo> list = new List<PataVo>();
		
		Dictionary<int, PataVo> dic;
		m_pataVoDic.TryGetValue(type, out dic);

		if(dic != null)
		{
			foreach(KeyValuePair<int, PataVo> kvp in dic)
			{
				list.Add(kvp.Value);
			}
		}

        list.Sort(CompareFunc);

		return list;
	}

    /// <summary>
    /// Orders rows by descending pataId. For example, ids 1, 3, 2 sort to 3, 2, 1.
    /// </summary>
    private int CompareFunc(PataVo x, PataVo y)
    {
        if (x.pataId < y.pataId)
            return 1;
        else if (x.pataId > y.pataId)
            return -1;

        return 0;
    }

    public Proto_S2C_Pata_Get_info PataInfo
    {
        get { return m_pataInfo; }
    }

    void OnPataInfoArrive(ProtoBase protocol)
    {
        Proto_S2C_Pata_Get_info proto = protocol as Proto_S2C_Pata_Get_info;
        // Replaces any earlier info, so PataInfo always holds the latest message.
        m_pataInfo = proto;

        GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_PATA_INFO_ARRIVE, proto, null, null);
    }
}
