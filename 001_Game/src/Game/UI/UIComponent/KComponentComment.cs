/*
 * Holds a free-text note on an interface object and has no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public class KComponentComment : UIBehaviour
    {
        public string comment;
    }
}
