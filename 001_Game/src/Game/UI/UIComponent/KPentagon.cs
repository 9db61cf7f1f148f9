/*
 * Draws a five-sided value chart from two template children, "Image_unit" and "Image_circle".
 * Awake clones five masked wedge units at 72-degree steps, hides the templates, then hands each
 * wedge the values of its two neighbouring corners. Values can be set through the values property
 * or the five-float SetValues. Both require Awake to have run, since they index the unit list it
 * builds.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
	public class KPentagon : KContainer
	{
		private static int UNIT_COUNT = 5;
		/// <summary>
		/// Rotations step by -72 degrees (288 = -72), one wedge per corner.
		/// </summary>
		private static float[] ANGLES = new float[] { 0, 288, 216, 144, 72 };

		private List<PentagonUnitImage> _unitList;

		private float[] _values = new float[] { 1f, 1f, 1f, 1f, 1f };

		
		[SerializeField]
		public float[] values
		{
			get
			{
				return _values;
			}
			set
			{
				// The array is stored by reference, not copied, and needs at least five entries.
				_values = value;
				SetValues(value);
			}
		}


		protected override void Awake()
		{
			CreateUnitList();
			SetValues(_values);
		}


		private void CreateUnitList()
		{
			_unitList = new List<PentagonUnitImage>();


			GameObject unitImageTemplate = transform.FindChild("Image_unit").gameObject;
			GameObject circleTemplate = transform.FindChild("Image_circle").gameObject;


			for (int i = 0; i < UNIT_COUNT; i++)
			{
				GameObject unitGo = CreateUnitGameObject(gameObject, unitImageTemplate, "Image_unit" + i, ANGLES[i]);
				CreateCircleGameObject(unitGo, circleTemplate, "circle", ANGLES[i]);
				_unitList.Add(unitGo.GetComponent<PentagonUnitImage>());
			}

			unitImageTemplate.SetActive(false);
			circleTemplate.SetActive(false);
		}


		private GameObject CreateUnitGameObject(GameObject parent, GameObject template, string name, float angle)
		{
			GameObject result = new GameObject(name);
			RectTransform rectTransform = result.AddComponent<RectTransform>();
			result.transform.SetParent(parent.transform);

			rectTransform.anchorMax = new Vector2(0, 0);
			rectTransform.anchorMin = new Vector2(0, 0);
			// The bottom-left pivot makes every wedge rotate about its bottom-left corner, a point
			// all five share.
			rectTransform.pivot = new Vector2(0, 0);

			RectTransform templateTransform = template.GetComponent<RectTransform>();
			rectTransform.sizeDelta = templateTransform.sizeDelta;
			// Placed one template height above the template: a template at (10, 20) sized 100x80
			// gives (10, 100).
			rectTransform.anchoredPosition = new Vector2(templateTransform.anchoredPosition.x, templateTransform.anchoredPosition.y + templateTransform.sizeDelta.y);

			PentagonUnitImage image = result.AddComponent<PentagonUnitImage>();
			CopyImageProperty(template.transform.FindChild("normal").GetComponent<Image>(), image);

			result.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, angle);

			// The mask clips the circle child to the wedge's shape while the wedge's own sprite
			// stays undrawn.
			result.AddComponent<UnityEngine.UI.Mask>().showMaskGraphic = false;

			return result;
		}


		private GameObject CreateCircleGameObject(GameObject parent, GameObject template, string name, float angle)
		{
			GameObject result = new GameObject(name);
			RectTransform rectTransform = result.AddComponent<RectTransform>();
			result.transform.SetParent(parent.transform);

			rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
			rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			rectTransform.pivot = new Vector2(0.5f, 0.5f);

			RectTransform templateTransform = template.GetComponent<RectTransform>();
			rectTransform.sizeDelta = templateTransform.sizeDelta;
			// Offsets the centred circle by a quarter of its size: a 40x40 circle sits at (-10,
			// -10).
			rectTransform.anchoredPosition = -0.25f * templateTransform.sizeDelta;

			Image image = result.AddComponent<UnityEngine.UI.Image>();
			CopyImageProperty(template.transform.FindChild("normal").GetComponent<Image>(), image);

			return result;
		}


		/// <summary>
		/// Only sprite and material are copied; colour, image type and other settings keep their
		/// defaults.
		/// </summary>
		private void CopyImageProperty(Image source, Image target)
		{
			target.sprite = source.sprite;
			target.material = source.material;
		}

		public void SetValues(float v0, float v1, float v2, float v3, float v4)
		{
			_values = new float[] { v0, v1, v2, v3, v4 };
			SetValues(_values);
		}

		private void SetValues(float[] values)
		{
			// Unit i receives values i and i + 1, wrapping around so the last unit gets values[4]
			// and values[0].
			List<float> valueForMesh = new List<float>()
			{ 
				values[0], values[1],
				values[1], values[2],
				values[2], values[3],
				values[3], values[4],
				values[4], values[0],
			};


			for (int i = 0; i < _unitList.Count; i++)
			{
				PentagonUnitImage unit = _unitList[i];
				unit.SetValue(valueForMesh[i * 2], valueForMesh[i * 2 + 1]);
			}
		}
	}
}
