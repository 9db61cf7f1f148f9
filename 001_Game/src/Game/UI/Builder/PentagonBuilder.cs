/*
 * Runs the base container build, then attaches a KPentagon, whose Awake generates the five wedges
 * from its template children.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	public class PentagonBuilder : ContainerBuilder
	{
		private const int UNIT_COUNT = 5;

		public override string Type { get { return "pentagon"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			base.Build(go, data, interactable);
			
			KPentagon pentagon = go.AddComponent<KPentagon>();

		}
	}
}
