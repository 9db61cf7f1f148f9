/*
 * Holds one authority config row whose key is its protoid.
 */
using System;

using Engine.Utility;

[Serializable]
public class AuthorityVo : IConfig<int>
{
    public int protoid;
    public int skillId;
    public int skillLevel;
    public int prefabId;
    public float attack;

	/// <summary>
	/// 取得贮存的Key值
	/// </summary>
	public int GetKey()
	{
		return protoid;
	}
}
