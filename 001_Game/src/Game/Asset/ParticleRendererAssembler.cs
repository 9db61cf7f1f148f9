/*
 * Supplies this object's ParticleRenderer to RendererAssembler, so its materials receive pooled
 * textures on Awake.
 */
using UnityEngine;

namespace Game.Asset
{
	public class ParticleRendererAssembler : RendererAssembler 
	{
		protected override bool HasRendererComponent()
		{
			return GetComponent<ParticleRenderer>() != null;	
		}
		
		protected override Renderer GetRenderer()
		{
			return GetComponent<ParticleRenderer>();
		}
	}
}
