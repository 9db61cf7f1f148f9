/*
 * Adds item reuse to the KList on the same object. Removed item components go onto a stack and are
 * handed back out before any new item object is created. SetDataList replaces the whole list with
 * one item per data entry and lays out once at the end.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.UI.UIComponent
{
    public class PoolableKListWrapper : KContainer
    {
        public KList KListInstance { get; private set; }

        private Stack<KList.KListItemBase> _itemPool;

        protected override void Awake()
        {
            this.KListInstance = this.GetComponent<KList>();
            this._itemPool = new Stack<KList.KListItemBase>();
        }

        public void SetDataList<T>(System.Collections.IList dataList) where T : KList.KListItemBase
        {
            // Clears every current item into the pool first, so those items are reused for the new
            // data.
            RemoveItemRange(0, KListInstance.ItemList.Count);

            foreach (var data in dataList)
            {
                // Layout is deferred per item and done once after the loop.
                this.AddItem<T>(data, false);
            }

            this.DoLayout();
        }

        public T AddItem<T>(object data, bool layoutImmediately = true) where T : KList.KListItemBase
        {
            T item = GetItem<T>();
            return this.KListInstance.AddItem(item, data, layoutImmediately) as T;
        }

        public T AddItemAt<T>(object data, int index, bool layoutImmediately = true) where T : KList.KListItemBase
        {
            T item = GetItem<T>();
            return this.KListInstance.AddItemAt(item, data, index, layoutImmediately) as T;
        }

        public void DoLayout()
        {
            this.KListInstance.DoLayout();
        }


        private T GetItem<T>() where T : KList.KListItemBase
        {
            if (this._itemPool.Count > 0)
            {
                // The as-cast gives null if the pooled item is not a T.
                return this._itemPool.Pop() as T;
            }
            else
            {
                // With the pool empty, KList creates the item object and the requested item
                // component is added to it.
                var itemGo = this.KListInstance.CreateItemGo();
                var newItem = itemGo.AddComponent<T>();
                return newItem;
            }
        }

        private void RecycleItem<T>(T item) where T : KList.KListItemBase
        {
            this._itemPool.Push(item as KList.KListItemBase);
        }

        public void RemoveItemAt(int index)
        {
            var item = this.KListInstance.RemoveItemAt(index);
            RecycleItem<KList.KListItemBase>(item);
        }

        public void RemoveItemRange(int start, int count)
        {
            // Removes from the end backwards so the indices still to remove do not shift: start 2,
            // count 3 removes 4, then 3, then 2.
            for (int i = start + count -1; i >= start; i--)
            {
                RemoveItemAt(i);
            }
        }
    }
}
