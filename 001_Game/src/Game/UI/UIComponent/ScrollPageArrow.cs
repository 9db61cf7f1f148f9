/*
 * Shows or hides the previous and next arrow children of a KContainer according to the current
 * page and the page count.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    [RequireComponent(typeof(KContainer)), ExecuteInEditMode]
    public class ScrollPageArrow : UIBehaviour
    {
        private KContainer _container;
        
        private GameObject _nextGo;
        
        private GameObject _prevGo;

        protected override void Awake()
        {
            this.CreateChildren();
        }

        private void CreateChildren()
        {
            this._container = this.GetComponent<KContainer>();
            
            this._nextGo = this._container.GetChild("Image_arrowNext");
            
            this._prevGo = this._container.GetChild("Image_arrowPrev");
        }

        public void UpdateArrow(int current, int total)
        {
            // Both start hidden, then each is shown only if a page exists on that side. With 3
            // pages, page 0 shows next, page 1 shows both and page 2 shows previous; a single page
            // shows none.
            HideArrow();
            if (current>0)
            {
                _prevGo.SetActive(true);
            }
            if (current<total-1)
            {
                _nextGo.SetActive(true);
            }
        }
        
        private void HideArrow()
        {
            this._nextGo.SetActive(false);
            this._prevGo.SetActive(false);
        }
    }
}
