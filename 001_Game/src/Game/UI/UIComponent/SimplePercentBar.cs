/*
 * Shows a value from 0 to 1 as the horizontal scale of the StateImage on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public class SimplePercentBar : UIBehaviour, IPercentBar
    {
        private float _value;
        private StateImage _bar;

        protected override void Awake()
        {
            _bar = GetComponent<StateImage>();
        }

        protected void Update()
        {

        }

        public int Percent
        {
            get { return (int)((decimal)_value*100); }
            set { Value = value/100f; }
        }

        public float Value
        {
            get { return _value; }
            set
            {
                // Input is clamped, so Percent = 150 gives 1.5 and then 1, full width. Every set
                // reapplies the scale.
                _value = Math.Max(0, Math.Min(1, value));
                _bar.ScaleX = _value;
            }
        }
    }
}
