/*
 * Holds one block config row, keyed by its id.
 */
using System;

using Engine.Utility;

[Serializable]
public class BlockVo : IConfig<int>
{
    public int id;
    public float wide;
    public int prefabId;
    public string name;

	/// <summary>
	/// 取得贮存的Key值
	/// </summary>
	public int GetKey()
	{
		return id;
	}
}
