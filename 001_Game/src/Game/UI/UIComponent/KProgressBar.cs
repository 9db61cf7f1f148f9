/*
 * Progress bar in which Value, clamped to 0..1, sets the horizontal scale of the "Image_bar" state
 * image. Percent converts by truncation, so 0.456 reads as 45.
 */
using UnityEngine;

using LitJson;

namespace Game.UI.UIComponent
{
	public class KProgressBar : KContainer
	{
		private float _value;	// 0 - 1f
		private StateImage _bar;

		protected override void Awake()
		{
			CreateChildren();
		}

		private void CreateChildren()
		{
			_bar = GetChild("Image_bar").GetComponent<StateImage>();
		}


		
		public int Percent
		{
			get
			{
				return (int)((decimal)_value * 100);
			}
			set
			{
				Value = value / 100f;
			}
		}
		
		
		public float Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Out-of-range input is clamped: 1.5 becomes 1, and Percent = 150 likewise gives
				// 1.
				_value = System.Math.Max(0, System.Math.Min(1, value));
				_bar.ScaleX = _value;
			}
		}
	}
}
