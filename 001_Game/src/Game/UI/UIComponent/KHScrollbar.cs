/*
 * Scrollbar variant that sets left-to-right direction during the base Awake.
 */
using UnityEngine;

namespace Game.UI.UIComponent
{
	public class KHScrollbar : KScrollbar
	{
		protected override void SetDirection()
		{
			direction = Direction.LeftToRight;
		}
	}
}
