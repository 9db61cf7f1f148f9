/*
 * Top-left anchored container; AdjustPosition leaves the position as built and applies no shift.
 */
using LitJson;
using Game.UI.UIComponent;
using UnityEngine;

namespace Game.UI.Builder
{
	public class TopLeftContainerBuilder : AnchoredContainerBuilder
	{
		public override string Type { get { return "topLeft"; } }

		protected override void AdjustPosition(RectTransform transform)
		{
		}
	}
}
