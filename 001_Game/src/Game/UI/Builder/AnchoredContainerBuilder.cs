/*
 * Builds a container, then lets each corner subclass shift its local position so it stays pinned
 * to that screen corner when the screen's aspect differs from the reference panel.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	/* 锚点Container的Builder, 在放到预设面板中要将对应的属性
	 * PANEL_WIDTH: 1280 <<---->> canvasScaler中设置的width
	 * PANEL_HEIGHT: 720 <<---->> canvasScaler中设置的height
	 * 
	 */
	public abstract class AnchoredContainerBuilder : ContainerBuilder
	{
		public const int PANEL_WIDTH = 1280;
		public const int PANEL_HEIGHT = 720;


		public override string Type { get { return "AnchoredContainerBuilder"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			base.Build(go, data, interactable);
			AdjustPosition(go.GetComponent<RectTransform>());
		}


		protected abstract void AdjustPosition(RectTransform transform);


		// 等比缩放
		protected float CalculateCanvasScaleFactor()
		{
			// Uniform fit scale is the smaller of the two axis ratios: a 1920x1200 screen gives
			// 1.5 and 1.667, so 1.5.
			float scalex = (float)Screen.width / PANEL_WIDTH;
			float scaley = (float)Screen.height / PANEL_HEIGHT;

			return scalex < scaley ? scalex : scaley;
		}
	}
}
