/*
 * Builder for the "mask" type whose Build does nothing, not even the base container build.
 */
using LitJson;
using Game.UI.UIComponent;
using UnityEngine;

namespace Game.UI.Builder
{
	public class MaskBuilder : ContainerBuilder 
	{
		public override string Type { get { return "mask"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
		}
	}
}
