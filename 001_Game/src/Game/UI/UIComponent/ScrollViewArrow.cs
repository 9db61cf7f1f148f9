/*
 * Shows or hides the previous and next arrow images of a scroll view from a scroll position,
 * hiding an arrow once the position comes within HideRate of its end. Both arrow children are
 * looked up by name in Awake. Every UpdateArrow call first hides both, so an arrow is shown only
 * when its test passes on that call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(KContainer))]
    public class ScrollViewArrow : UIBehaviour
    {
        private KContainer _container;
        private GameObject _nextGo;
        private GameObject _prevGo;

        public const float DEFAULT_HIDE_VALUE = 0.1f;
        private float _hideRate = DEFAULT_HIDE_VALUE;
        public float HideRate 
        {
            get
            {
                return _hideRate;
            }
            set
            {
                _hideRate = value;
            }
        }

        protected override void Awake()
        {
            CreateChildren();
        }

        private void CreateChildren()
        {
            _container = GetComponent<KContainer>();
            // Children are found by these exact names, so Awake must run before UpdateArrow.
            _nextGo = _container.GetChild("Image_arrowNext");
            _prevGo = _container.GetChild("Image_arrowPrev");
        }

        public void UpdateArrow(Vector2 position, ScrollViewArrowDirection direction)
        {
            HideArrow();
            if(ScrollViewArrowDirection.LeftToRight == direction)
            {
                // Left to right reads the y value: with HideRate 0.1, y 0.95 shows only next, y
                // 0.05 shows only prev, and 0.5 shows both.
                if(position.y < 1f - HideRate)
                {
                    _prevGo.SetActive(true);
                }
                if(position.y > HideRate)
                {
                    _nextGo.SetActive(true);
                }
            }
            if(ScrollViewArrowDirection.TopToDown == direction)
            {
                // Top to down reads x the other way round: prev needs x above HideRate, and next
                // needs x below 1 - HideRate.
                if (position.x > HideRate)
                {
                    _prevGo.SetActive(true);
                }
                if (position.x < 1 - HideRate)
                {
                    _nextGo.SetActive(true);
                }
            }
        }

        private void HideArrow()
        {
            _nextGo.SetActive(false);
            _prevGo.SetActive(false);
        }

    }
}
