/*
 * Builds a toggle group's children, passing true where single toggles pass false, then attaches a
 * KToggleGroup to the root.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	public class ToggleGroupBuilder : ContainerBuilder 
	{

		public override string Type { get { return "ToggleGroup"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			BuildChildren(go, data, true);
			KToggleGroup toggleGroup = go.AddComponent<KToggleGroup>();
		}

	}	
}
