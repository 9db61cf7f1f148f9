/*
 * Holds one named role attribute row, keyed by its id.
 */
using UnityEngine;

/// <summary>
/// 角色属性
/// </summary>
public class AttrConfig : IConfig<uint>
{
	[Engine.XMLProperty("id")] 
	public uint id;
	[Engine.XMLProperty("name")]
	public string name;
	
	public uint GetKey()
	{
		return id;
	}
}
