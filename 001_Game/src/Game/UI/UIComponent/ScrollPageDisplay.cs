/*
 * Shows one dot per page in a horizontal KList and marks the current page as selected.
 * SetTotalPage refills the list with one dot per page, and SetCurrentPage then moves the selection
 * from the stored index to the new one. UpdatePosition centres the strip horizontally over a mask
 * rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (KList))]
    public class ScrollPageDisplay : UIBehaviour
    {
        KList _list;
        protected override void Awake()
        {
            CreateChildren();
            base.Awake();
        }

        private void CreateChildren()
        {
            _list = GetComponent<KList>();
            _list.SetDirection(KList.KListDirection.LeftToRight, int.MaxValue, 1);
            _list.SetGap(10, 10);
        }

        public void SetTotalPage(int total)
        {
            _list.DestroyItemRange(0, _list.ItemList.Count);
            for (int i = 0; i < total; i++)
            {
                _list.AddItem<ScrollPageDisplayListItem>(null, true);
            }
            // Selection starts from _currentPage, which is 0 unless SetCurrentPage ran earlier.
            _list[_currentPage].IsSelected = true;
        }

        public void SetCurrentPage(int current)
        {
            if(current == _currentPage)
            {
                return;
            }
            _list[_currentPage].IsSelected = false;
            _list[current].IsSelected = true;
            _currentPage = current;
        }
        private int _currentPage = 0;

        public void UpdatePosition(RectTransform maskRect)
        {
            var self = GetComponent<RectTransform>();
            // Centres horizontally: mask x 100, mask width 400 and own width 120 give 100 + 140 =
            // 240, while y is kept.
            var x = maskRect.anchoredPosition.x + (maskRect.sizeDelta.x - self.sizeDelta.x) * 0.5f;
            self.anchoredPosition = new Vector2(x, self.anchoredPosition.y);
        }
    }
}
