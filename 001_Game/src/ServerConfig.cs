/*
 * Holds one server entry, with its address, port and text flags such as debug, read by the
 * XMLProperty column names.
 */
using UnityEngine;

public class ServerConfig : IConfig<uint>
{
	[Engine.XMLProperty("index")] 
	public uint index;
	[Engine.XMLProperty("id")] 
	public uint id;
	[Engine.XMLProperty("name")]
	public string name;
	[Engine.XMLProperty("ip")]
	public string ip;
	[Engine.XMLProperty("port")]
	public uint port;
	[Engine.XMLProperty("flag")]
	public uint flag;
	[Engine.XMLProperty("debug")]
    public string debug;
    [Engine.XMLProperty("open")]
    public string open;
    [Engine.XMLProperty("state")]
    public string state;
    [Engine.XMLProperty("new")]
    public string news;

	/// <summary>
	/// Returns index, not id, as the key, so finding a server by id takes a scan as in
	/// GetServerIndexById.
	/// </summary>
	public uint GetKey()
	{
		return index;
	}
}
