/*
 * Pins a container to the top-right corner by moving it right by the unused screen width in panel
 * units; at 2000x900 the scale is 1.25 and x shifts (2000-1600)/1.25 = 320.
 */
using LitJson;
using Game.UI.UIComponent;
using UnityEngine;

namespace Game.UI.Builder
{
	public class TopRightContainerBuilder : AnchoredContainerBuilder
	{
		public override string Type { get { return "topRight"; } }

		protected override void AdjustPosition(RectTransform transform)
		{
			var position = transform.localPosition;

			float canvasScale = CalculateCanvasScaleFactor();

			transform.localPosition = new Vector3(position.x + (Screen.width - PANEL_WIDTH * canvasScale) / canvasScale,
				                                  position.y,
			                                      0);
		}
	}
}
