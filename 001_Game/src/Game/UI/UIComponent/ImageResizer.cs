/*
 * Resizes a RectTransform as a multiple of the size it had at Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public class ImageResizer : UIBehaviour
    {
        private RectTransform _transfrom;
        private Vector2 _originalSize;

        private float _scaleX = 1;
        private float _scaleY = 1;

        protected override void Awake()
        {
            _transfrom = GetComponent<RectTransform>();
            _originalSize = new Vector2(_transfrom.sizeDelta.x, _transfrom.sizeDelta.y);
        }

        public void Resize(float scaleX, float scaleY)
        {
            _scaleX = scaleX;
            _scaleY = scaleY;
            if (_transfrom != null)
            {
                // Scales from the Awake size, not the current one: 100x40 with Resize(2, 0.5)
                // becomes 200x20, and Resize(1, 1) restores it. Before Awake the scales are stored
                // but not applied.
                _transfrom.sizeDelta = new Vector2(_originalSize.x*_scaleX, _originalSize.y*_scaleY);
            }
        }
    }
}
