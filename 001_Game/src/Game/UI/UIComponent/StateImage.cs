/*
 * Image states scale through the first active ImageResizer on this object or its children instead
 * of through localScale.
 */
using LitJson;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
	public class StateImage : StateChangeable<Image>
	{
		protected override void UpdateScale()
		{
			ImageResizer iz = GetComponentInChildren<ImageResizer>();
			if (iz != null)
			{
				iz.Resize(_scaleX, _scaleY);
			}
		}

		public Image CurrentImage
		{
			get { return GetCurrentStateUIComponent(); }
		}
	}

}
