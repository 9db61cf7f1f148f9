/*
 * Returns pooled assembly objects: the one for key as a Sprite and the one for materialKey as a
 * Material, each null when the object is of another type.
 */
using UnityEngine;

namespace Game.Asset
{
	public class SpriteAssembler : AssetAssembler 
	{
		public string key;
		public string materialKey;
		
		protected void Awake()
		{
		}
		
		public Sprite GetSprite()
		{
			object prefab = ObjectPool.Instance.GetAssemblyObject( key );
			return prefab as Sprite;
		}
		
		public Material GetMaterial()
		{
			object prefab = ObjectPool.Instance.GetAssemblyObject( materialKey );
			return prefab as Material;
		}
	}
}
