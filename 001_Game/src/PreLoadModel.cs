/*
 * Reads the preload config table into a list. getPreLoadList returns that same list instance
 * rather than a copy, so a caller's edits change the model's data.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine;
using System.IO;
public class PreLoadModel : BaseModel
{
	private List<PreLoadVo> m_preloadList;
	public void ParseConfig(string tableName, string errorTips)
	{
		m_preloadList = TextReader.ReadConfigList<PreLoadVo>(tableName, errorTips);
	}

	public List<PreLoadVo> getPreLoadList()
	{
		return m_preloadList;
	} 

	public string[] getPreLoadStrings(int num = 1)
	{
		List<string> strings = new List<string>();
		return strings.ToArray();
	}
}
