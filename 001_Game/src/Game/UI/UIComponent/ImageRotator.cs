/*
 * Rotates a RectTransform about its centre by angleZ degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Math = System.Math;

namespace Game.UI.UIComponent
{
    public class ImageRotator : UIBehaviour
    {
        private RectTransform _rect;
        private float _angleZ;
        public float foo;
		
        protected override void Awake()
        {
            _rect = GetComponent<RectTransform>();
            Vector2 pos = _rect.anchoredPosition;
            // Shifts by half the size right and down before moving the pivot to the centre. This
            // keeps the image in place when the pivot was at the top-left: 100x50 at (10, -20)
            // becomes (60, -45).
            _rect.anchoredPosition = new Vector2(pos.x + _rect.sizeDelta.x*0.5f, pos.y - _rect.sizeDelta.y*0.5f);
            _rect.pivot = new Vector2(0.5f, 0.5f);
        }

        public float angleZ
        {
            get { return _angleZ; }
            set
            {
                // The C# remainder keeps the sign: 725 becomes 5 and -450 becomes -90.
                _angleZ = value % 360;
                RotateZ(_angleZ);
            }
        }
		
        private void RotateZ(float angle)
        {
            _rect.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
