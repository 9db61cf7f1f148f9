/*
 * Fetches the pool's assembly object for key as a Font, or null when that object is not a Font.
 */
using UnityEngine;

namespace Game.Asset
{
	public class FontAssembler : AssetAssembler 
	{
		public string key;
		
		protected void Awake()
		{
		}
		
		public Font GetFont()
		{
			object prefab = ObjectPool.Instance.GetAssemblyObject( key );
			return prefab as Font;
		}
	}
}
