/*
 * Holds the UI references of a pop-up menu: panel, scrolling item list, tab toggles, labels,
 * callbacks and their arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace PopMenuComponent
{
	struct PopMenuWithButton
	{
		public RectTransform menuPanel;
		public ScrollRect scrollView;
		public GameObject grid;
		public RectTransform bgTrans;
		public RectTransform itemList;
		public RectTransform tabMenu;
		public Toggle[] toggleMenu;
		public Text[] txtMenu;
		public PopMenuManager.MENU_CALLBACK[] menuCallback;
		public object[] menuParam;
	}
}
