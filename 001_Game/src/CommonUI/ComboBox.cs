/*
 * Implements a drop-down selector on a UGUI hierarchy. ComboList binds to a root object's children
 * and keeps its entries in a linked list. When the shown selection is clicked, it slides the entry
 * grid in or out with a DOTween move. Each ComboListItem clones a hidden template row under the
 * same grid. AddItem wires each item's click to one shared callback, which updates the selection
 * label, notifies registered listeners and hides the list. Adds and removes recompute the grid
 * height and, when scrolling is off, the list viewport. Init must run before any other call,
 * because every other member relies on the references it resolves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using LuaInterface;
namespace  CommonUI 
{
    public class ComboList
    {
        #region Public Property
        public GameObject ItemTemplate { get { return m_objListItemTemplate; } }
        /// <summary>
        /// Setting this switches the ScrollRect at once. ShowList reapplies the stored flag when
        /// its slide ends, and HideList turns the ScrollRect off, so across show and hide the
        /// stored flag is what counts. UpdateMask reads it only during an add or remove.
        /// </summary>
        public bool EnableScrollRect 
        { 
            get { return m_bEnbaleScrollRect; }
            set 
            { 
                m_kListScrollRect.enabled = value;
                m_bEnbaleScrollRect = value;               
            }
        }
        public ScrollRect ListScrollRect { get { return m_kListScrollRect; } }
        public int Count { get { return m_listItem.Count; } }
        public GameObject ShowRegionObj { get { return m_objSelectedItem; } }
        public RectTransform ShowRegionTrans { get { return m_rectSelectedItem; } }
        public LinkedList<ComboListItem> ItemList { get { return m_listItem; } }
        /// <summary>
        /// Public and writable, so assigning it directly skips the label update that every setter
        /// in this class performs.
        /// </summary>
        public ComboListItem CurrentSelectedItem = null;
        public object Data;
        #endregion

        #region Private Member
        /// <summary>
        /// Changed only in tween completion callbacks. During a slide it still holds the state from
        /// before the slide, and a click toggles from that state.
        /// </summary>
        private bool m_bListIsShowing = false;
        private bool m_bEnbaleScrollRect = true;
        private int m_iCurrentSelectedId = 0;
        private float m_fTweeningTime = 0.25f;
        private Text m_txtCurrentSelectedName = null;

        private GameObject m_objRoot = null;
        private RectTransform m_rectRoot = null;
        private GameObject m_objSelectedItem = null;
        private GameObject m_objItemList = null;
        private RectTransform m_rectSelectedItem = null;
        private RectTransform m_rectItemList = null;
        private GameObject m_objListGrid = null;
        private GameObject m_objListItemTemplate = null;
        private RectTransform m_rectListGrid = null;

        private ScrollRect m_kListScrollRect = null;
        private GridLayoutGroup m_kGridLayoutGroup = null;

        private LinkedList<ComboListItem> m_listItem = null;
        /// <summary>
        /// Resting local position of the grid when the list is fully shown. UpdateGrid records it,
        /// ShowList tweens to it, and both show and hide measure their off-screen offset from it.
        /// </summary>
        private  Vector3 m_vec3OriginListLocalPos;

        private COMBO_TYPE m_ComboType = COMBO_TYPE.TWEEN_DOWN;

        private ON_ITEM_SELECTED selectedCallback = null;
        private ComboListItem.ITEM_SELECTED_CALLBACK itemSelectedCallback = null;

        RectTransform m_rectBtnUp;
        RectTransform m_rectBtnDown;
        #endregion

        #region Public Method
        /// <summary>
        /// Expects root to hold SelectedItem and ItemList. SelectedItem needs a Text child and may
        /// have BtnUp and BtnDown. ItemList needs a ScrollRect and a Grid child carrying a
        /// GridLayoutGroup and a Template row. The list starts hidden with only the down arrow
        /// visible.
        /// </summary>
        public void Init(GameObject root, COMBO_TYPE type = COMBO_TYPE.TWEEN_DOWN)
        {
            m_ComboType = type;
            m_objRoot = root;
            m_rectRoot = m_objRoot.GetComponent<RectTransform>();
            m_rectSelectedItem = m_rectRoot.FindChild("SelectedItem") as RectTransform;
            m_txtCurrentSelectedName = m_rectSelectedItem.FindChild("Text").GetComponent<Text>();
            m_objSelectedItem = m_rectSelectedItem.gameObject;
            m_rectBtnUp = m_rectSelectedItem.FindChild("BtnUp") as RectTransform;
			m_rectBtnDown = m_rectSelectedItem.FindChild("BtnDown") as RectTransform;
			if(m_rectBtnUp != null)
				m_rectBtnUp.gameObject.SetActiveExt( false );
			
            m_rectItemList = m_rectRoot.FindChild("ItemList") as RectTransform;
            m_objItemList = m_rectItemList.gameObject;
            m_kListScrollRect = m_rectItemList.GetComponent<ScrollRect>();

            m_rectListGrid = m_rectItemList.FindChild("Grid") as RectTransform;
            m_objListGrid = m_rectListGrid.gameObject;
            m_kGridLayoutGroup = m_rectListGrid.GetComponent<GridLayoutGroup>();
            m_vec3OriginListLocalPos = m_rectListGrid.localPosition;

            m_objListItemTemplate = m_rectListGrid.FindChild("Template").gameObject;
            // The template stays inactive, and each item activates its own clone.
            m_objListItemTemplate.SetActiveExt(false);

            m_listItem = new LinkedList<ComboListItem>();

            m_objItemList.SetActiveExt( false );
            UGUIEventHandlerBase.AddListener( m_objSelectedItem, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnSelectedItemClick);

            // Shared by every item through AddItem. A click selects the item, updates the label,
            // fires the external callbacks and slides the list shut.
            itemSelectedCallback = (ComboListItem item) =>
            {
                CurrentSelectedItem = item;
                m_txtCurrentSelectedName.text = item.Name;

                if (selectedCallback != null)
                {
                    selectedCallback( item );
                }
                this.HideList();
            };
        }

        /// <summary>
        /// Registers the shared click callback, appends the entry, then resizes the grid and
        /// viewport. The first entry added while nothing is selected becomes selected without
        /// firing selectedCallback.
        /// </summary>
        public ComboListItem AddItem( ComboListItem listItem )
        {
            listItem.AddClickCallback( itemSelectedCallback );
            m_listItem.AddLast( listItem );
            UpdateGrid();
            UpdateMask();
            
            if (CurrentSelectedItem == null)
            {
                CurrentSelectedItem = listItem;
                m_txtCurrentSelectedName.text = listItem.Name;
            }

            return listItem;
        }

        public ComboListItem AddItem(string name)
        {
            // Uses the current count as the id, so ids run 0, 1, 2 only until something is
            // removed. With ids 0, 1, 2, removing the first leaves a count of 2, and the next
            // entry also gets id 2.
            ComboListItem t_listItem = new ComboListItem(this, m_objListItemTemplate, m_listItem.Count, name);
            return AddItem( t_listItem );
        }

        public ComboListItem AddItem(int id, string name)
        {
            ComboListItem t_listItem = new ComboListItem(this, m_objListItemTemplate, id, name);
            return AddItem(t_listItem);
        }

        public void AddSelectedCallback( ON_ITEM_SELECTED callback )
        {
            // Multicast, so each call adds another listener. ClearAllListener drops them all but
            // leaves the per-item selection wiring intact.
            this.selectedCallback += callback;
        }

        /// <summary>
        /// CsharpCallLua 专用接口，Csharp开发勿关联
        /// </summary>
        public void AddSelectedCallbackForLua( LuaFunction luaFunc )
        {
            // The Lua function receives the selected item as its only argument. A null luaFunc is
            // accepted, and the wrapper then does nothing.
            ON_ITEM_SELECTED callback = delegate(ComboListItem item) {

                if (null != luaFunc)
                {
                    luaFunc.Call(new object[] { item });
                }

            };

            this.AddSelectedCallback( callback );
        }

        public void ClearAllListener()
        {
            this.selectedCallback = null;
        }

        /// <summary>
        /// 根据索引号获取ItemList中的项
        /// </summary>
        /// <param name="id">项索引号</param>
        /// <returns>List中获取到的项</returns>
        public ComboListItem GetItemById(int id)
        {
            // Linear scan from the front. With duplicate ids the entry nearest the front wins, and
            // null means no match.
            LinkedListNode<ComboListItem> node = this.m_listItem.First;
            while( null != node )
            {
                if (node.Value.Id == id)
                {
                    return node.Value;
                }

                node = node.Next;
            }

            return null;
        }

        /// <summary>
        /// 获取第一个项
        /// </summary>
        /// <returns>List中的第一个项</returns>
        public ComboListItem GetFirstItem()
        {
            // On an empty list First is null and this throws, so callers must check Count first.
            // The same holds for GetLastItem.
            return this.m_listItem.First.Value;
        }

        /// <summary>
        /// 获取最后一个项
        /// </summary>
        /// <returns>List中的最后一个项</returns>
        public ComboListItem GetLastItem()
        {
            return this.m_listItem.Last.Value;
        }

        public void SetCurrentComboItem(ComboListItem item)
        {
            // Entries not in this list are ignored. Unlike a click, this neither fires
            // selectedCallback nor hides the list.
            LinkedListNode<ComboListItem> t_node = this.m_listItem.Find( item );
            if (null == t_node)
            {
                return;
            }

            this.CurrentSelectedItem = item;
            this.m_txtCurrentSelectedName.text = item.Name;
        }

        /// <summary>
        /// 设置指定项为第一项
        /// </summary>
        /// <param name="item">要设置的项</param>
        public void SetAsFirstItem(ComboListItem item)
        {
            // Moves the same node to the front of the linked list and the row to the front of its
            // siblings. The GridLayoutGroup lays rows out in sibling order, so both orders must
            // change together for GetFirstItem and the display to agree. The item must be in this
            // list.
            LinkedListNode<ComboListItem> t_node = this.m_listItem.Find(item);
            this.m_listItem.Remove( item );
            this.m_listItem.AddFirst(t_node);
			t_node.Value.ItemTrans.SetAsFirstSibling();
        }

        /// <summary>
        /// 设置指定项为最后一个项
        /// </summary>
        /// <param name="item">要设置的项</param>
        public void SetAsLastItem( ComboListItem item )
        {
            // Mirror of SetAsFirstItem: the node and the row both move to the end.
            LinkedListNode<ComboListItem> t_node = this.m_listItem.Find(item);
            this.m_listItem.Remove(item);
            this.m_listItem.AddLast(t_node);
			t_node.Value.ItemTrans.SetAsLastSibling();
        }

        public void RemoveLastItem()
        {
            // Requires a non-empty list. Destroys the row, moves the selection to the new first
            // entry if the removed one was selected, then resizes the grid.
            LinkedListNode<ComboListItem> t_node = this.m_listItem.Last;
            this.m_listItem.RemoveLast();
            GameObject.Destroy(t_node.Value.ItemObj);
            this.ReselectIfRemoved(t_node.Value);
            // Clears the detached node's reference to the item.
            t_node.Value = null;
            t_node = null;

            this.UpdateGrid();
            this.UpdateMask();
        }

        public void RemoveFirstItem()
        {
            // Same steps as RemoveLastItem, applied to the front entry, and it likewise requires a
            // non-empty list.
            LinkedListNode<ComboListItem> t_node = this.m_listItem.First;
            this.m_listItem.RemoveFirst();
            GameObject.Destroy(t_node.Value.ItemObj);
            this.ReselectIfRemoved(t_node.Value);
            t_node.Value = null;
            t_node = null;

            this.UpdateGrid();
            this.UpdateMask();
        }

        public void RemoveItem(ComboListItem listItem)
        {
            // listItem must belong to this list, because node is dereferenced below.
            LinkedListNode<ComboListItem> node = this.m_listItem.Find(listItem);

            this.m_listItem.Remove(listItem);
            listItem.ItemObj.Destroy();
            this.ReselectIfRemoved(listItem);

            node.Value = null;
            node = null;

            this.UpdateGrid();
            this.UpdateMask();
        }
        #endregion

        #region Private Method
        private void OnSelectedItemClick(GameObject target, BaseEventData evtDat)
        {
            // Each click on the shown selection toggles between ShowList and HideList.
            if (m_bListIsShowing == true)
            {
                this.HideList();
            }
            else
            {
                this.ShowList();
            }
        }

        private void ReselectIfRemoved(ComboListItem item)
        {
            if (CurrentSelectedItem != item)
            {
                return;
            }
            // Falls back to the first remaining entry. If the list is now empty, it sets no
            // selection and an empty label. No listener is notified.
            CurrentSelectedItem = m_listItem.Count > 0 ? m_listItem.First.Value : null;
            m_txtCurrentSelectedName.text = CurrentSelectedItem != null ? CurrentSelectedItem.Name : "";
        }

        //update Mask Size.
        private void UpdateMask()
        {
            // With scrolling on, the viewport keeps its designed size and the grid scrolls inside
            // it. With scrolling off, the viewport takes the grid's full size. It is placed just
            // below the root for TWEEN_DOWN, or above by the grid height otherwise.
            if (this.EnableScrollRect == false)
            {
                this.m_rectItemList.sizeDelta = this.m_rectListGrid.sizeDelta;
                if (this.m_ComboType == COMBO_TYPE.TWEEN_DOWN)
                    this.m_rectItemList.anchoredPosition = new Vector2(0, -m_rectRoot.rect.height);
                else
                    this.m_rectItemList.anchoredPosition = new Vector2(0, this.m_rectListGrid.rect.height);
            }
        }

        //update Grid.

        private void UpdateGrid()
        {
            Vector2 t_vec2CellSize = this.m_kGridLayoutGroup.cellSize;
            Vector2 t_vec2Spacing = this.m_kGridLayoutGroup.spacing;
            // The height covers every entry plus its spacing but is never less than the viewport.
            // For example, cell height 30 and spacing 2 with 4 entries give 128, which a 200-high
            // viewport raises to 200.
            float t_fListGridSize = (t_vec2CellSize.y + t_vec2Spacing.y) * this.m_listItem.Count;

            if (t_fListGridSize < m_rectItemList.rect.height)
            {
                t_fListGridSize = m_rectItemList.rect.height;
            }

            this.m_rectListGrid.sizeDelta = new Vector2(this.m_rectListGrid.rect.width, t_fListGridSize);
            // Resetting the anchor offset and then recording localPosition makes the new layout
            // the shown resting point for later tweens.
            this.m_rectListGrid.anchoredPosition = Vector2.zero;
            this.m_vec3OriginListLocalPos = this.m_rectListGrid.localPosition;
        }
        //show list.
        public void ShowList()
        {
            // Starts the grid one grid-height away from its resting point, above it for TWEEN_DOWN
            // and below otherwise. The slide back to the resting point then brings it into view.
            this.m_rectListGrid.localPosition = 
                new Vector3( m_vec3OriginListLocalPos.x, 
                             m_ComboType == COMBO_TYPE.TWEEN_DOWN
                                 ? m_vec3OriginListLocalPos.y + m_rectListGrid.rect.height
                                 : m_vec3OriginListLocalPos.y - m_rectListGrid.rect.height, 
                             m_vec3OriginListLocalPos.z );

            this.m_objItemList.SetActiveExt(true);
            // Once the slide ends, marks the list shown, restores scrolling per the setting and
            // scrolls to the top (normalized 1). It also swaps the down arrow for the up arrow.
            TweenCallback t_callback = () =>
            {
                this.m_bListIsShowing = true;
                this.m_kListScrollRect.enabled = m_bEnbaleScrollRect;
                this.m_kListScrollRect.verticalNormalizedPosition = 1;
                if(m_rectBtnDown != null)
                    m_rectBtnDown.gameObject.SetActiveExt( false );

                if( m_rectBtnUp != null )
                    m_rectBtnUp.gameObject.SetActiveExt( true );
            };
            Tween t_tween = this.m_rectListGrid.DOLocalMoveY(m_vec3OriginListLocalPos.y, m_fTweeningTime);
            // SetUpdate(true) makes the tween ignore Time.timeScale, so the list still opens while
            // time is scaled to zero.
            t_tween.OnComplete( t_callback ).SetUpdate(true);
        }

        public void HideList()
        {
            // Scrolling is turned off before the slide, so dragging cannot move the grid while it
            // animates out.
            this.m_kListScrollRect.enabled = false;
            // ItemList is deactivated only after the slide, so the whole exit stays visible.
            TweenCallback t_callback = () =>
            {
                this.m_bListIsShowing = false;
                this.m_objItemList.SetActiveExt(false);
                if(m_rectBtnDown != null)
                    m_rectBtnDown.gameObject.SetActiveExt( true );
                if(m_rectBtnUp != null)
                    m_rectBtnUp.gameObject.SetActiveExt( false );
            };

            Tween t_tween;
            if (m_ComboType == COMBO_TYPE.TWEEN_DOWN)
                t_tween = this.m_rectListGrid.DOLocalMoveY(m_vec3OriginListLocalPos.y + m_rectListGrid.rect.height, m_fTweeningTime);
            else
                t_tween = this.m_rectListGrid.DOLocalMoveY(m_vec3OriginListLocalPos.y - m_rectListGrid.rect.height, m_fTweeningTime);

            t_tween.OnComplete( t_callback ).SetUpdate(true);
        }
        #endregion

        public delegate void ON_ITEM_SELECTED(ComboListItem item);
    }

    /// <summary>
    /// Each instance owns one cloned row of the grid, reports its clicks to registered callbacks
    /// and passes drags on to the owning list's ScrollRect.
    /// </summary>
    public class ComboListItem
    {
        public delegate void ITEM_SELECTED_CALLBACK(ComboListItem item);

        #region Public Property
        public object Data;
        /// <summary>
        /// Reads and writes the row's Text label directly, so the label is the only copy of the
        /// name.
        /// </summary>
        public string Name 
        { 
            get { return m_txtName.text; }
            set { m_txtName.text = value; }
        }
        public GameObject ItemObj { get { return m_objRoot; } }
        public RectTransform ItemTrans { get { return m_rectRoot; } }
        public int Id { get { return m_iItemId; } }
        #endregion

        #region Private Member
        private ComboList m_listRef = null;
        private int m_iItemId = -1;//下拉列表项的ID
        private Text m_txtName = null;//下拉列表文本
        private GameObject m_objRoot = null;//下拉列表根节点
        private RectTransform m_rectRoot = null;//下拉列表根节点Transform
        private RectTransform m_rectParent = null;//下拉列表父节点
        private ITEM_SELECTED_CALLBACK callback = null;

        #endregion

        #region Public Method
        
        /// <summary>
        /// Clones the template under the template's own parent (the grid), finds its Text child,
        /// shows the clone and hooks click and drag events. Id is stored as given, and uniqueness
        /// is up to the caller.
        /// </summary>
        public ComboListItem(ComboList listRef, GameObject template, int itemId, string name = "" )
        {
			m_listRef = listRef;
            m_iItemId = itemId;
            m_rectParent = template.transform.parent as RectTransform;
            m_objRoot = GameObjectExt.Instantiate(template) as GameObject;
            m_rectRoot = m_objRoot.GetComponent<RectTransform>();
            m_rectRoot.SetParentExt(m_rectParent, false);
            m_txtName = m_rectRoot.FindChild("Text").GetComponent<Text>();
            Name = name;
            m_objRoot.SetActiveExt(true);
            UGUIEventHandlerBase.AddListener( m_objRoot, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnSelectedItemClick);
			UGUIEventHandlerBase.AddListener( m_objRoot, UGUIExtend.UGUIEventType.EU_BEGINDRAG, OnItemBeginDrag);
			UGUIEventHandlerBase.AddListener( m_objRoot, UGUIExtend.UGUIEventType.EU_ENDDRAG, OnItemEndDrag);
			UGUIEventHandlerBase.AddListener( m_objRoot, UGUIExtend.UGUIEventType.EU_DRAG, OnItemDrag);
        }

        private void OnSelectedItemClick(GameObject target, BaseEventData evtDat)
        {
            if (this.callback != null)
            {
                this.callback(this);
            }
        }

        public void AddClickCallback(ITEM_SELECTED_CALLBACK clickCallback)
        {
            // Multicast. AddItem adds the list's shared selection handler here.
            this.callback += clickCallback;
        }

        public void SetAsFirstItem()
        {
            m_listRef.SetAsFirstItem( this );
        }

        public void SetAsLastItem()
        {
            m_listRef.SetAsLastItem(this);
		}

		/// <summary>
		/// The row registers its own drag handlers, so drags that start on a row are passed to the
		/// list's ScrollRect to let the list scroll. Nothing is passed on while scrolling is
		/// disabled.
		/// </summary>
		private void OnItemBeginDrag(GameObject target, BaseEventData evtData)
		{
			PointerEventData t_pevt = evtData as PointerEventData;
			if ( m_listRef.EnableScrollRect ) {
				m_listRef.ListScrollRect.OnBeginDrag( t_pevt );
			}
		}

		private void OnItemEndDrag(GameObject target, BaseEventData evtData)
		{
			PointerEventData t_pevt = evtData as PointerEventData;
			if ( m_listRef.EnableScrollRect ) {
				m_listRef.ListScrollRect.OnEndDrag( t_pevt );
			}

		}
		private void OnItemDrag(GameObject target, BaseEventData evtData)
		{
			PointerEventData t_pevt = evtData as PointerEventData;
			if ( m_listRef.EnableScrollRect ) {
				m_listRef.ListScrollRect.OnDrag( t_pevt );
			}
		}

        public void ClearClickCallback()
        {
            // Removes every click handler, including the one AddItem added, so clicking this row
            // no longer selects it.
            this.callback = null;
        }
        #endregion

    }
}
