/*
 * Scrollbar variant that fixes its direction to top-to-bottom through the base class's
 * SetDirection hook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public class KVScrollbar : KScrollbar, IKContainer
    {
        protected override void SetDirection()
        {
            direction = Scrollbar.Direction.TopToBottom;
        }
    }
}
