/*
 * Turns a horizontal drag over the "mask" child into page-by-page scrolling of "mask/content",
 * where one page is exactly the mask's width. While dragging, the content follows the pointer. On
 * release, the neighbouring page in the drag's direction becomes the target, and Update eases the
 * content there frame by frame. When the motion settles, the page index is recomputed from the
 * content offset, pushed to the optional "arrow" and "pager" children, and announced through
 * onCurrentPageChanged. TotalPage must be set before paging can reach past page zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

namespace Game.UI.UIComponent
{
    [ExecuteInEditMode]
    public class KScrollPage : KContainer, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
		/// <summary>
		/// Fraction of the remaining distance covered each frame while settling; with 0.5 a
		/// 300-unit gap shrinks to 150, 75, 37.5 and so on.
		/// </summary>
		[SerializeField]
		private float _bounce = 0.5f;
		
		/// <summary>
		/// Set from the end of a drag until the content reaches its target; Update moves the
		/// content only while this is true.
		/// </summary>
		private bool _isMoving = false;

		private RectTransform _viewTransform;
		private RectTransform _contentTransform;

		/// <summary>
		/// Pointer and content x values are in the mask's local space, captured at drag start and
		/// drag end.
		/// </summary>
		private float _pointerStartX;
		private float _pointerEndX;
		private float _contentStartX;
		private float _contentEndX;

		private int _totalPage = 0;
		private int _currentPage = 0;

		private ScrollPageArrow _pageArrow;
		private ScrollPageDisplay _pageDisplay;
		
		public KComponentEvent<KScrollPage, int> onCurrentPageChanged = new KComponentEvent<KScrollPage, int>();

        public float bounce
        {
            get { return _bounce; }
            set { _bounce = value; }
        }

        protected override void Awake()
        {
            CreateChildren();
        }

        private void CreateChildren()
		{
            GameObject arrow = GetChild("arrow");
            if (arrow != null)
            {
                this._pageArrow = arrow.GetComponent<ScrollPageArrow>();
            }
            GameObject pager = GetChild("pager");
            if (pager != null)
            {
			    this._pageDisplay = pager.GetComponent<ScrollPageDisplay>();
            }
			this._viewTransform = this.GetChildComponent<RectTransform>("mask");
			this._contentTransform = this.GetChildComponent<RectTransform>("mask/content");
		}

        public int TotalPage
        {
            get
            {
                return this._totalPage;
            }
            set
            {
                this._totalPage = value;

                if(this._pageDisplay != null)
                {
                    this._pageDisplay.SetTotalPage(this._totalPage);
                    this._pageDisplay.UpdatePosition(this._viewTransform);
                }
            }
        }
		
		public void SetCurrentPage(int page)
		{
			// Clamp to 0..TotalPage-1.
			page = Mathf.Clamp(page, 0, Mathf.Max(this._totalPage-1, 0));
			
			if (page == this._currentPage) return;

			// Page n sits at x = -n * view width, rounded to whole units; page 2 in a 300-wide
			// view puts the content at -600. The jump is immediate and UpdateCurrentPage raises no
			// event.
			float index = (float)Math.Round((float)page * GetViewWidth());
			SetContentX(-index);
			this.UpdateCurrentPage(page);
		}
		
		public void OnBeginDrag(PointerEventData evtData)
		{
			if (evtData.button != PointerEventData.InputButton.Left) 
				return;
			
			if (!IsActive()) 
				return;

			this._isMoving = false;

			Vector2 vec2Pos = Vector2.zero;

			// Converting to mask-local coordinates makes the drag delta match content units
			// whatever the canvas scale or camera.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(this._viewTransform, evtData.position, evtData.pressEventCamera, out vec2Pos);

			this._pointerStartX = vec2Pos.x;
			this._contentStartX = this._contentTransform.anchoredPosition.x;
		}

		public void OnDrag(PointerEventData evtData)
		{
			if (evtData.button != PointerEventData.InputButton.Left) 
				return;
			if (!IsActive()) 
				return;

			Vector2 vec2Pos = Vector2.zero;
			
			var result = RectTransformUtility.ScreenPointToLocalPointInRectangle(this._viewTransform, evtData.position, evtData.pressEventCamera, out vec2Pos);

			float deltaX = vec2Pos.x - this._pointerStartX;

			// Content follows the pointer one-to-one from where it was when the drag began, with
			// no page limits while dragging.
			float contentX = this._contentStartX + deltaX;
			SetContentX(contentX);
		}
		
		public void OnEndDrag(PointerEventData evtData)
		{
			if (evtData.button != PointerEventData.InputButton.Left) return;
			
			Vector2 vec2Pos = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(this._viewTransform, evtData.position, evtData.pressEventCamera, out vec2Pos);

			this._pointerEndX = vec2Pos.x;

			StartMove();
		}

		private void StartMove()
		{
			this._isMoving = true;
			
			// The target is exactly one page from the page nearest the drag's start, chosen only by
			// direction: a leftward drag of any length goes to the next page, anything else (including zero
			// length) to the previous one.
			float startPageX = (float)Math.Round(this._contentStartX / GetViewWidth()) * GetViewWidth();
			this._contentEndX = startPageX + (_pointerEndX < _pointerStartX ? -GetViewWidth() : GetViewWidth());
			// Keep the target between the last page and the first: with 3 pages of width 300 it
			// stays within -600..0.
			this._contentEndX = Mathf.Clamp(_contentEndX, -Mathf.Max(this._totalPage-1, 0)*GetViewWidth(), 0);
		}

		private void Move()
		{
			if(this._isMoving)
			{
				// Each frame covers a bounce-sized share of the gap: from -300 toward -600 at 0.5
				// the content moves to -450, then -525, and so on.
				float deltaX = (this._contentEndX - GetContentX()) * this._bounce;
			
				SetContentX(GetContentX() + deltaX);

				// Once a step is under one unit, snap exactly onto the target so the page computed
				// next divides evenly.
				if (Math.Abs(deltaX) < 1)
				{
					SetContentX(this._contentEndX);
					StopMove();
				}
			}
		}

		private void StopMove()
		{
			this._isMoving = false;

			OnPageChanged();
		}

        protected void Update()
        {
            Move();
        }

		
		private void SetContentX(float value)
		{
			this._contentTransform.anchoredPosition = new Vector2(value, this._contentTransform.anchoredPosition.y);
		}
		
		private float GetContentX()
		{
			return this._contentTransform.anchoredPosition.x;
		}

		private float GetViewWidth()
		{
			return this._viewTransform.rect.width;
		}
		
		private void OnPageChanged()
		{
			// The page comes from the settled offset: -600 / 300 rounds to -2, giving page 2.
			int page = -(int)Math.Round(GetContentX()/GetViewWidth());

            // Settling back on the same page raises no event.
            if (page == this._currentPage) return;

			UpdateCurrentPage(page);

            this.onCurrentPageChanged.Invoke(this, page);
		}

		private void UpdateCurrentPage(int page)
		{
			this._currentPage = page;

			if (this._pageArrow != null)
			{
				this._pageArrow.UpdateArrow(this._currentPage, this._totalPage);
			}

			if (this._pageDisplay != null)
			{
				this._pageDisplay.SetCurrentPage(page);
			}
		}
    }
}
