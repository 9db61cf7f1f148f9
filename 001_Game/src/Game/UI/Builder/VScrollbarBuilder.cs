/*
 * Turns a built vertical scrollbar layout into a KVScrollbar. After building the children, it
 * creates a "handleArea" from the fill and handle geometry and moves the handle into it. It then
 * attaches the scrollbar with top-to-bottom direction and the cached handle transform. Both the
 * "fill" and "handle" children are required.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	public class VScrollbarBuilder : ContainerBuilder
	{

		public override string Type { get { return "VScrollbar"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			BuildChildren(go, data, false);
			Restructure(go);
			AddScrollbarComponent(go);
		}


		private GameObject _handleGo;
		private RectTransform _handleRect;
		private GameObject _handleAreaGo;
		private GameObject _fillGo;
		private RectTransform _fillRect;
		
		
		//创建 handleArea
		private void Restructure(GameObject go)
		{
			_handleGo = KComponentUtil.GetChild(go, "handle");
			_handleRect = _handleGo.GetComponent<RectTransform>();
			
			_fillGo = KComponentUtil.GetChild(go, "fill");
			_fillRect = _fillGo.GetComponent<RectTransform>();
			
			// The area is offset half a handle from the fill, and its last size argument is the
			// fill height minus the handle height: a fill at (10, -5) with height 200 and a 16x20
			// handle gives (18, -15, 0, 180).
			_handleAreaGo = CreateGameObject(go, "handleArea", 
			                                 (_fillRect.anchoredPosition.x + _handleRect.sizeDelta.x * 0.5f), 
			                                 (_fillRect.anchoredPosition.y - _handleRect.sizeDelta.y * 0.5f), 
			                                 0, 
			                                 _fillRect.sizeDelta.y - _handleRect.sizeDelta.y);
			AttachToParent(_handleGo, _handleAreaGo);
		}

		private void AddScrollbarComponent(GameObject go)
		{
			KVScrollbar scrollbar = go.AddComponent<KVScrollbar>();
			scrollbar.direction = UnityEngine.UI.Scrollbar.Direction.TopToBottom;
			scrollbar.handleRect = _handleRect;
			scrollbar.handleRect.pivot = new Vector2(0.5f, 0.5f);
			scrollbar.handleRect.anchoredPosition = new Vector2(-_handleRect.sizeDelta.x * 0.5f, 0);
			scrollbar.handleRect.sizeDelta = new Vector2(0, _handleRect.sizeDelta.y);
		}
	}
}
