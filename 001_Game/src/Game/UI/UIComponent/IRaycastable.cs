/*
 * Extends Unity's ICanvasRaycastFilter with a Raycast flag that can be read and set.
 */
using UnityEngine;

namespace Game.UI.UIComponent
{
    public interface IRaycastable : ICanvasRaycastFilter
    {
        bool Raycast { get; set; }
    }
}
