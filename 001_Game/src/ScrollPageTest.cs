/*
 * Sets up a nine-page scroll view over a 162-entry list of placeholder objects. Only the page
 * being shown is prepared, and it is prepared again whenever the current page changes. Each item
 * shows one of four icons, picked from its index.
 */
using Game.UI.UIComponent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPageTest : MonoBehaviour {

	private KScrollPage _scrollPage;
	private KList _content;

	// Use this for initialization
	protected void Start () {
		_scrollPage = GetComponent<KScrollPage>();
		_scrollPage.TotalPage = 9;

		_content = _scrollPage.GetChildComponent<KList>("mask/content");

		_content.SetPadding(20, 9, 20, 10);
		_content.SetGap(19, 19);
		_content.SetDirection(KList.KListDirection.LeftToRight, 1, 1);

		var l = new List<object>();
		for (int i = 0; i < 162; ++i) {
			l.Add(new object());
		}
		_content.SetDataList<TestListItem>(l);
		// Page 0 is prepared here because OnPageChanged runs only from the listener added below.
		_content.PrepareItemPage(0);

		_scrollPage.onCurrentPageChanged.AddListener(OnPageChanged);

	}

	void OnPageChanged(KScrollPage scrollPage, int page) {

		Logger.Log("Page: " + page);
		_content.PrepareItemPage(page);
	}

	// Update is called once per frame
	protected void Update () {
	
	}

	public class TestListItem : KList.KListItemBase {

		private List<GameObject> _iconGoList;
		private GameObject _bg;

		protected override void Awake() {
			_iconGoList = new List<GameObject>();
			for (int i = 0; i < 4; ++i) {
				var icon = GetChild("Image_equipIcon" + i);
				icon.SetActiveExt(false);
				_iconGoList.Add(icon);
			}

			_bg = GetChild("ScaleImage_sharedGridBg");
		}

		public override int Index { 

			get {
				return base.Index;
			}

			set {
				base.Index = value;

				// The checks run in order, so multiples of 4 win first: index 12 shows icon 0, 9
				// and 6 show icon 3, 10 shows icon 2, and 5 shows icon 1.
				if (value % 4 == 0) {
					_iconGoList[0].SetActiveExt(true);
				} else if (value % 3 == 0) {
					_iconGoList[3].SetActiveExt(true);
				} else if (value % 2 == 0) {
					_iconGoList[2].SetActiveExt(true);
				} else {
					_iconGoList[1].SetActiveExt(true);
				}
				
			}
		}

		public override void Prepare() {
			if (Index % 4 == 0) {
				_iconGoList[0].SetActiveExt(true);
			} else if (Index % 3 == 0) {
				_iconGoList[3].SetActiveExt(true);
			} else if (Index % 2 == 0) {
				_iconGoList[2].SetActiveExt(true);
			} else {
				_iconGoList[1].SetActiveExt(true);
			}
			_bg.SetActiveExt(true);
		}

		/// <summary>
		/// Hides every icon and the background because the Index setter and Prepare only ever
		/// activate them, so a reused item would otherwise keep old icons.
		/// </summary>
		public override void Unprepare() {
			_iconGoList[0].SetActiveExt(false);
			_iconGoList[1].SetActiveExt(false);
			_iconGoList[2].SetActiveExt(false);
			_iconGoList[3].SetActiveExt(false);
			_bg.SetActiveExt(false);
		}
	}
}
