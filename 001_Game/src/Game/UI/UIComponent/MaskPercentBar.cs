/*
 * Shows a value from 0 to 1 by sliding the first child horizontally, measured against this
 * object's width. Percent reads and writes the same value scaled by 100.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
    public class MaskPercentBar : KContainer, IPercentBar
    {

        public int Percent
        {
            get
            {
                // Truncates, so 0.999 reads as 99.
                return (int)((decimal)_value*100);
            }
            set
            {
                Value = value/100f;
            }
        }

        private float _value = 0;

        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = Math.Max(0, Math.Min(1, value));
                    RectTransform rect = gameObject.GetComponent<RectTransform>();
                    float width = rect.sizeDelta.x;
                    // x = value * width - width: with width 200, 0.25 gives -150, 1 gives 0 and 0
                    // gives -200, a full width left of rest.
                    float x = _value*width -width;
                    RectTransform barRect = gameObject.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
                    Vector2 pos = barRect.anchoredPosition;
                    barRect.anchoredPosition = new Vector2(x, pos.y);
                }
            }
        }
    }
}
