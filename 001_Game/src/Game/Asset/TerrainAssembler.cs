/*
 * On Awake, replaces the Terrain's splat prototypes with ones built from splatKeys, one per entry.
 */
using UnityEngine;

namespace Game.Asset
{
	public class TerrainAssembler : AssetAssembler 
	{
		public string[] splatKeys;
		
		protected void Awake()
		{
			Terrain terrain = GetComponent<Terrain>();
			if( terrain != null )
			{
				SplatPrototype[] splats = new SplatPrototype[ splatKeys.Length ];
				for( int i = 0; i < splatKeys.Length; i++ )
				{
					string key = splatKeys[i];
					// Each key reads "texture;w,h;x,y": a pooled texture key, then the tile size
					// and tile offset, parsed as integers; for example, "grass;15,15;0,0".
					string[] tokens = key.Split(new char[]{';'});
					SplatPrototype splat = new SplatPrototype();
					splat.normalMap = null;
					splat.texture = ObjectPool.Instance.GetAssemblyObject( tokens[0] ) as Texture2D;
					splat.tileSize = GetVector2( tokens[1] );
					splat.tileOffset = GetVector2( tokens[2] );
					splats[i] = splat;
				}
				terrain.terrainData.splatPrototypes = splats;
			}
		}
	}
}
