/*
 * Builds the toggle's children without the base container build, then attaches a KToggle to the
 * root object.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	public class ToggleBuilder : ContainerBuilder 
	{

		public override string Type { get { return "Toggle"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			BuildChildren(go, data, false);
			KToggle toggle = go.AddComponent<KToggle>();
		}

	}
}
