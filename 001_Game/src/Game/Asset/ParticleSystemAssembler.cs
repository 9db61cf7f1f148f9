/*
 * Supplies the renderer of this object's ParticleSystem; the check requires both the system and
 * its renderer to exist.
 */
using UnityEngine;

namespace Game.Asset
{
	public class ParticleSystemAssembler : RendererAssembler 
	{
		protected override bool HasRendererComponent()
		{
			return ( GetComponent<ParticleSystem>() != null )
				&& ( GetComponent<ParticleSystem>().renderer != null );	
		}
		
		protected override Renderer GetRenderer()
		{
			return GetComponent<ParticleSystem>().renderer;
		}
	}
}
