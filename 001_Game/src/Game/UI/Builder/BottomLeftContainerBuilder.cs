/*
 * Pins a container to the bottom-left corner by moving it down by the unused screen height,
 * converted back to panel units; at 1920x1200 the scale is 1.5, so the shift is (1200-1080)/1.5 =
 * 80.
 */
using LitJson;
using Game.UI.UIComponent;
using UnityEngine;

namespace Game.UI.Builder
{
	public class BottomLeftContainerBuilder : AnchoredContainerBuilder
	{
		public override string Type { get { return "bottomLeft"; } }

		protected override void AdjustPosition(RectTransform transform)
		{
			var position = transform.localPosition;

			float canvasScale = CalculateCanvasScaleFactor();

			transform.localPosition = new Vector3(position.x,
			                                      position.y - (Screen.height - PANEL_HEIGHT * canvasScale) / canvasScale,
			                                      0);
		}
	}
}
