/*
 * Turns a built slider layout into a working slider. It builds the children without calling the
 * base build, wraps the "fill" child in a new "fillArea" and wraps an optional "handle" in a new
 * "handleArea". Only then does it add the KSlider, because that step reads the fields Restructure
 * fills in. The fields are per-build scratch state that each Build overwrites.
 */
using UnityEngine;

using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder
{
	public class SliderBuilder : ContainerBuilder
	{
	
		public override string Type { get { return "Slider"; } }

		public override void Build(GameObject go, JsonData data, bool interactable)
		{
			BuildChildren(go, data, false);
			Restructure(go);
			AddSliderComponent(go);
		}


		private GameObject _fillGo;
		private RectTransform _fillRect;
		private GameObject _fillAreaGo;
		private RectTransform _fillAreaRect;
		
		private GameObject _handleGo;
		private RectTransform _handleRect;
		private GameObject _handleAreaGo;
		private RectTransform _handleAreaRect;
		
		//创建 handleArea, fillArea
		private void Restructure(GameObject go)
		{
			// The fill child is required; unlike handle, it is not null-checked.
			_fillGo = KComponentUtil.GetChild(go, "fill");
			_fillRect = _fillGo.GetComponent<RectTransform>();
			_fillAreaGo = CreateGameObject(go, "fillArea", _fillRect);
			_fillAreaRect = _fillAreaGo.GetComponent<RectTransform>();

			AttachToParent(_fillGo, _fillAreaGo);
			
			_handleGo = KComponentUtil.GetChild(go, "handle");
			if (_handleGo != null)
			{
				_handleRect = _handleGo.GetComponent<RectTransform>();
				_handleAreaGo = CreateGameObject(go, "handleArea", _fillAreaRect);
				_handleAreaRect = _handleAreaGo.GetComponent<RectTransform>();
				
				AttachToParent(_handleGo, _handleAreaGo);
			}
		}


		private void AddSliderComponent(GameObject go)
		{
			KSlider slider = go.AddComponent<KSlider>();
			slider.fillRect = _fillGo.GetComponent<RectTransform>();

			slider.fillRect.sizeDelta = new Vector2(0,0);
			
			if (_handleGo != null)
			{
				slider.handleRect = _handleGo.GetComponent<RectTransform>();
				// Position is computed from the handle's size before the next line zeroes it; a
				// 20x30 handle in a 40-high area lands at (-10, -5).
				slider.handleRect.anchoredPosition = new Vector2(-_handleRect.sizeDelta.x * 0.5f, _handleRect.sizeDelta.y * 0.5f - _handleAreaRect.sizeDelta.y * 0.5f);
				slider.handleRect.sizeDelta = new Vector2(0,0);
			}
		}
	}
}
