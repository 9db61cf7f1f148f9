/*
 * Supplies this object's MeshRenderer to RendererAssembler, so its materials receive pooled
 * textures on Awake.
 */
using UnityEngine;

namespace Game.Asset
{
	public class MeshRendererAssembler : RendererAssembler 
	{
		protected override bool HasRendererComponent()
		{
			return GetComponent<MeshRenderer>() != null;	
		}
		
		protected override Renderer GetRenderer()
		{
			return GetComponent<MeshRenderer>();
		}
	}
}
