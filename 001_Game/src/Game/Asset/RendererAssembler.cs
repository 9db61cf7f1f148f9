/*
 * Assigns pooled textures to a renderer's shared materials on Awake. Subclasses report and return
 * the renderer, and with the base versions Awake does nothing.
 */
using UnityEngine;

namespace Game.Asset
{
	/// <summary>
	/// only aplay on the materials textures.
	/// </summary>
	public class RendererAssembler : AssetAssembler 
	{
		public string[] textureKeys;
		
		protected void Awake()
		{
			if( HasRendererComponent() )
			{
				ApplayTextures();
			}
		}
		
		protected void ApplayTextures()
		{
			Renderer r = GetRenderer();
			Material[] materials = r.sharedMaterials;
			SetMaterialsTexture( materials, textureKeys );
		}
		
		protected virtual bool HasRendererComponent()
		{
			return false;
		}
		
		protected virtual Renderer GetRenderer()
		{
			return null;
		}
		
		/// <summary>
		/// textureKeys[j] addresses material j; null or empty entries leave that material alone.
		/// Each entry reads "prop:key,prop:key," and the loop stops before the last token, so the
		/// final pair needs a trailing comma. For example, "_MainTex:stone,_BumpMap:stoneN," makes
		/// two SetTexture calls.
		/// </summary>
		protected void SetMaterialsTexture( Material[] materials, string[] textureKeys )
		{
			for( int j = 0; j < textureKeys.Length; j++ )
			{
				string matTexKey = textureKeys[j];
				if( string.IsNullOrEmpty( matTexKey ) )
				{
					continue;
				}
				Material material = materials[j];
				
				string[] tokens = matTexKey.Split(new char[]{','});
				for( int i = 0; i < tokens.Length - 1; i++ )
				{
					string token = tokens[i];
					string[] ss = token.Split(new char[]{':'});
					material.SetTexture( ss[0], ObjectPool.Instance.GetAssemblyObject( ss[1] ) as Texture );
				}
			}
		}
	}
}
