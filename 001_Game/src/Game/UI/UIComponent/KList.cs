/*
 * Lays out items cloned from a hidden "item" template child in a grid, tracks a single selected
 * item, and adds, removes and prepares items. A new item is cloned from the template, given a
 * KListItemBase subclass and parented under the list. UpdateItemListLayout then positions the
 * items block by block, using the counts set by SetDirection, and resizes the list to fit. Item
 * clicks go through onClicked to OnItemClicked, which moves the selection and raises
 * onSelectedIndexChanged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent {
    [AddComponentMenu("KUI/KList")]
    [ExecuteInEditMode]
    public class KList : KContainer {
        /// <summary>
        /// Every layout pass renames items to item_0, item_1 and so on, by position.
        /// </summary>
        public const string ITEM_PREFIX = "item_";
        public const int DEFAULT_GAP = 3;

        #region items

        protected List<KListItemBase> _itemList = new List<KListItemBase>();
        protected GameObject _template;
        protected override void Awake() {
            InitItemTemplate();
        }

        /// <summary>
        /// The template stays a child of the list but is never in _itemList, so layout ignores it.
        /// Deactivating it also makes its clones start inactive until AddItemGoToHierarchy
        /// activates them.
        /// </summary>
        protected void InitItemTemplate() {
            _template = GetChild("item");
            _template.SetActive(false);
        }
        #endregion

        #region layout

        /// <summary>
        /// With the defaults (direction TopToDown, one item per column, unbounded columns), items
        /// form a single horizontal row.
        /// </summary>
        private int _topToDownGap = DEFAULT_GAP;
        private int _leftToRightGap = DEFAULT_GAP;
        private int _topToDownCount = 1;
        private int _leftToRightCount = int.MaxValue;

        public struct KListPadding {
            public int top;
            public int right;
            public int bottom;
            public int left;
        }

        private KListPadding _padding;

        /// <summary>
        /// Top and left offset the first item, while right and bottom are only added to the
        /// computed content size.
        /// </summary>
        public virtual void SetPadding(int top, int right, int bottom, int left) {
            _padding.top = top;
            _padding.right = right;
            _padding.bottom = bottom;
            _padding.left = left;
        }

        /// <summary>
        /// The first argument becomes the vertical spacing used in y positions, and the second
        /// becomes the horizontal spacing used in x positions.
        /// </summary>
        public virtual void SetGap(int columnGap, int rowGap) {
            _topToDownGap = columnGap;
            _leftToRightGap = rowGap;
        }

        /// <summary>
        /// The secondary count is clamped to int.MaxValue divided by the primary one, so the
        /// product in CalculateItemPosition cannot overflow. Example: LeftToRight with 4 and
        /// int.MaxValue stores a top-to-down count of 536870911. Counts must be positive, because
        /// zero divides by zero.
        /// </summary>
        public virtual void SetDirection(KListDirection direction, int leftToRightCount, int topToDownCount) {
            if (topToDownCount == int.MaxValue && leftToRightCount == int.MaxValue) {
                throw new ArgumentException("LeftToRightCount and TopToDownCount can not be int.MaxValue at the same time");
            }
            _direction = direction;
            if (_direction == KListDirection.LeftToRight) {
                _leftToRightCount = leftToRightCount;
                _topToDownCount = Mathf.Min(topToDownCount, int.MaxValue / leftToRightCount);
            } else {
                _leftToRightCount = Mathf.Min(leftToRightCount, int.MaxValue / topToDownCount);
                _topToDownCount = topToDownCount;
            }
        }

        /// <summary>
        /// count is the number of items per row for LeftToRight or per column for TopToDown, and
        /// the other dimension is made as large as fits without overflow. A count of zero throws
        /// DivideByZeroException.
        /// </summary>
        public virtual void SetDirection(KListDirection direction, int count) {
            _direction = direction;
            if (_direction == KListDirection.LeftToRight) {
                _leftToRightCount = count;
                _topToDownCount = int.MaxValue / count;
            } else {
                _topToDownCount = count;
                _leftToRightCount = int.MaxValue / count;
            }
        }

        public enum KListDirection {
            TopToDown,
            LeftToRight
        }

        private KListDirection _direction;

        public List<KListItemBase> ItemList {
            get {
                return _itemList;
            }
        }

        /// <summary>
        /// Adds every item without laying out, then runs one layout pass for the whole batch.
        /// </summary>
        public void SetDataList<T>(System.Collections.IList dataList) where T: KListItemBase {
            foreach (object data in dataList)
                AddItem<T>(data, false);
            UpdateItemListLayout();
        }

        public KListItemBase AddItem(KListItemBase item, object data, bool layoutImmediately = true) {
            return AddItemAt(item, data, _itemList.Count);
        }

        /// <summary>
        /// index must lie between 0 and Count, or List.Insert throws. Items after the insertion
        /// point keep their old Index until the next layout pass renumbers them.
        /// </summary>
        public KListItemBase AddItemAt(KListItemBase item, object data, int index, bool layoutImmediately = true) {
            AddItemGoToHierarchy(item.gameObject);
            item.Index = index;
            item.Data = data;
            _itemList.Insert(index, item);
            AddItemEventListener(item);
            if (layoutImmediately) {
                UpdateItemListLayout();
            }
            return item;
        }

        public T AddItem<T>(object data, bool layoutImmediately = true) where T : KListItemBase {
            return AddItemAt<T>(data, _itemList.Count, layoutImmediately);
        }

        /// <summary>
        /// The clone is inactive when T is added, and it becomes active in AddItemGoToHierarchy.
        /// </summary>
        public T AddItemAt<T>(object data, int index, bool layoutImmediately = true) where T : KListItemBase {
            GameObject itemGo = CreateItemGo();
            T item = itemGo.AddComponent<T>();
            return AddItemAt(item, data, index, layoutImmediately) as T;
        }

        public GameObject CreateItemGo() {
            return GameObjectExt.Instantiate(_template) as GameObject;
        }

        private void AddItemGoToHierarchy(GameObject itemGo) {
            itemGo.SetActive(true);
            itemGo.transform.SetParent(transform);
            // SetParent keeps world scale by default, so the local scale is reset to 1.
            itemGo.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public void DoLayout() {
            UpdateItemListLayout();
        }

        /// <summary>
        /// Positions are computed with y growing downward and then negated for anchoredPosition.
        /// The list's size becomes the largest item right and bottom edges plus the right and
        /// bottom padding.
        /// </summary>
        protected virtual void UpdateItemListLayout() {
            RectTransform contentRect = GetComponent<RectTransform>();
            float contentWidth = 0;
            float contentHeight = 0;
            for (int i = 0; i < _itemList.Count; i++) {
                KListItemBase item = _itemList [i];
                RectTransform rect = item.GetComponent<RectTransform>();
                Vector2 position = CalculateItemPosition(i, rect);
                float itemRight = position.x + rect.sizeDelta.x + _padding.right;
                contentWidth = itemRight > contentWidth ? itemRight : contentWidth;
                float itemBottom = position.y + rect.sizeDelta.y + _padding.bottom;
                contentHeight = itemBottom > contentHeight ? itemBottom : contentHeight;

                rect.anchoredPosition = new Vector2(position.x, -position.y);
                item.Index = i;
                item.name = ITEM_PREFIX + i;
            }
            contentRect.sizeDelta = new Vector2(contentWidth, contentHeight);
        }

        /// <summary>
        /// LeftToRight example with 3 per row, 2 rows and 100-wide items, gap 3 and no padding: the
        /// block holds 6. Index 7 gives column 1*3 + 7%3 = 4 and row 7%6/3 = 0, so x = 4*103 = 412.
        /// Each further block of items continues to the right of the previous one.
        /// </summary>
        private Vector2 CalculateItemPosition(int index, RectTransform itemRect) {
            Vector2 position = Vector2.zero;
            int blockItemCount = _leftToRightCount * _topToDownCount;
            if (_direction == KListDirection.LeftToRight) {
                position.x = _padding.left + (index / blockItemCount * _leftToRightCount + index % _leftToRightCount) * (itemRect.sizeDelta.x + _leftToRightGap);
                position.y = _padding.top + index % blockItemCount / _leftToRightCount * (itemRect.sizeDelta.y + _topToDownGap);
            } else {
                // TopToDown mirrors this: columns fill downward first, and each further block
                // continues below the previous one.
                position.x = _padding.left + index % blockItemCount / _topToDownCount * (itemRect.sizeDelta.x + _leftToRightGap);
                position.y = _padding.top + (index / blockItemCount * _topToDownCount + index % _topToDownCount) * (itemRect.sizeDelta.y + _topToDownGap);
            } 
            return position;
        }
        #endregion

        #region interactable

        private void AddItemEventListener(KListItemBase item) {
            item.onClicked.AddListener(OnItemClicked);
        }

        private void RemoveItemEventListener(KListItemBase item) {
            item.onClicked.RemoveAllListeners();
        }

        /// <summary>
        /// Clicking the item that is already selected does nothing. Otherwise the old item is
        /// deselected, the new one selected, and the event raised with the index that was passed
        /// in.
        /// </summary>
        private void OnItemClicked(KListItemBase item, int index) {
            if (item == _selectedItem) return;
            if (_selectedItem != null) {
                _selectedItem.IsSelected = false;
            }
            _selectedItem = item;
            _selectedItem.IsSelected = true;
            onSelectedIndexChanged.Invoke(this, index);
        }

        public KComponentEvent<KList, int> onSelectedIndexChanged = new KComponentEvent<KList, int>();
        private KListItemBase _selectedItem;
        #endregion

        #region manage the lifecycle of items
        public KListItemBase this[int index] {
            get {
                return _itemList[index];
            }
        }

        public void DestroyItemAt(int index) {
            KListItemBase item = RemoveItemAt(index);
            Destroy(item.gameObject);
        }

        /// <summary>
        /// Runs from the last index down so that removing an item never shifts the indices still to
        /// be removed. Each removal triggers a layout pass.
        /// </summary>
        public void DestroyItemRange(int start, int count) {
            for (int i = start + count - 1; i >= start; i--) {
                DestroyItemAt(i);
            }
        }

        /// <summary>
        /// The item is detached, deactivated and returned to the caller rather than destroyed. The
        /// remaining items are then relaid out.
        /// </summary>
        public KListItemBase RemoveItemAt(int index) {
            KListItemBase item = _itemList [index];
            RemoveItemEventListener(item);
            item.gameObject.SetActive(false);
            item.gameObject.transform.SetParent(null);
            _itemList.RemoveAt(index);
            UpdateItemListLayout();
            return item;
        }

        /// <summary>
        /// Removes from the end backward, and Insert(0) keeps the returned list in the original
        /// order. Layout runs once at the end.
        /// </summary>
        public List<KListItemBase> RemoveItemRange(int start, int count) {
            List<KListItemBase> retList = new List<KListItemBase>();
            for (int i = start + count - 1; i >= start; i--) {
                KListItemBase item = _itemList [i];
                RemoveItemEventListener(item);
                item.gameObject.transform.SetParent(null);
                _itemList.RemoveAt(i);
                retList.Insert(0, item);
            }
            UpdateItemListLayout();
            return retList;
        }
        #endregion

        #region prepare items
        /// <summary>
        /// Prepares three pages starting one page before the given one, so the previous, current
        /// and next pages are ready. Example: with 6 items per page, page 2 prepares items 6 to 23,
        /// and page 0 prepares items 0 to 17.
        /// </summary>
        public void PrepareItemPage(int page) {
            int itemCountPerPage = _leftToRightCount * _topToDownCount;
            int start = Mathf.Max(0, page - 1) * itemCountPerPage;
            int count = Mathf.Min(_itemList.Count - start, itemCountPerPage * 3);
            PrepareItemRange(start, count);
        }

        /// <summary>
        /// Every item is unprepared first, so only the given range ends up prepared.
        /// </summary>
        public void PrepareItemRange(int start, int count) {
            UnprepareItemRange(0, _itemList.Count);
            for (int i = start; i < start + count; i++) {
                _itemList[i].Prepare();
            }
        }

        public void UnprepareItemRange(int start, int count) {
            for (int i = start; i < start + count; i++) {
                _itemList[i].Unprepare();
            }
        }
        #endregion

        #region item classes
        /// <summary>
        /// Base for list items. The abstract Awake forces each subclass to declare its own Awake. A
        /// pointer click raises onClicked with the item's current Index.
        /// </summary>
        public abstract class KListItemBase : KContainer, IPointerClickHandler {
            public KComponentEvent<KListItemBase, int> onClicked = new KComponentEvent<KListItemBase, int>();

            protected abstract override void Awake();

            private bool _isSelected;

            public virtual bool IsSelected {
                get {
                    return _isSelected;
                }
                set {
                    _isSelected = value;
                }
            }

            private int _index;

            public virtual int Index {
                get {
                    return _index;
                }
                set {
                    _index = value;
                }
            }

            private object _data;

            public virtual object Data {
                get {
                    return _data;
                }
                set {
                    _data = value;
                }
            }

            public virtual void OnPointerClick(PointerEventData evtData) {
                onClicked.Invoke(this, Index);
            }

            public virtual void Prepare() {
            }

            public virtual void Unprepare() {
            }

            /// <summary>
            /// Only Data is cleared here.
            /// </summary>
            public virtual void Dispose() {
                Data = null;
            }
        }

        /// <summary>
        /// Minimal concrete item with an empty Awake, usable as T in AddItem&lt;T&gt;.
        /// </summary>
        public class KListItem : KListItemBase {
            protected override void Awake() {
            }
        }
        #endregion
    }
}
