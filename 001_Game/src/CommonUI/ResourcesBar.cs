/*
 * Shows a bar with three currency counters (bind diamond, diamond, gold) under a given root UI
 * object. Init stores the root and starts an asynchronous bundle load; OnLoadComplete instantiates
 * the prefab, looks up each counter's digit grid, template and add button, then replays StartUp
 * with any parameter cached while loading. StartUp hides the counters named in a ResourceParam's
 * disableList, subscribes once to the money update event and redraws the values. Clear
 * unsubscribes, so a later StartUp subscribes again.
 */
using UnityEngine;
using Engine;
using UnityEngine.UI;
using DG.Tweening;

namespace CommonUI
{
	public class ResourcesBar
	{
		private GameObject m_kRoot;
		private RectTransform m_kRootTrans;

		public GameObject m_kResourcesBarRoot;
		private RectTransform m_kResourcesBarTrans;
		private GameObject m_kBindDiamond;
		private GameObject m_kDiamond;
		private GameObject m_kGold;
		private RectTransform m_kBindDiamondTrans;
		private RectTransform m_kDiamondTrans;
		private RectTransform m_kGoldTrans;

		private Transform m_goldValueGrid;
		private Transform m_diamondValueGrid;
		private Transform m_bindDiamondValueGrid;

		private Transform m_goldTemplate;
		private Transform m_diamondTemplate;
		private Transform m_bindDiamondTemplate;

		private Button m_btnAddBindDiamond;
		private Button m_btnAddDiamond;
		private Button m_btnAddGold;

		/// <summary>
		/// Becomes true only once OnLoadComplete has wired every control; until then StartUp only
		/// caches its parameter and OnMoneyUpdate does nothing.
		/// </summary>
		private bool m_bIsInit = false;
		/// <summary>
		/// Keeps repeated StartUp calls from adding the money listener more than once; Clear resets
		/// it.
		/// </summary>
		private bool m_bIsStartUp = false;

		/// <summary>
		/// Holds a StartUp parameter that arrived before loading finished, so OnLoadComplete can
		/// pass it back to StartUp.
		/// </summary>
		public object m_paramCache = null;

		public void Init(GameObject root)
		{
			m_kRoot = root;
			m_kRootTrans = root.GetComponent<RectTransform>();

			string strABName = URLConst.GetUI("Component/UGUIResourcesBar");
			// Reset before the load so a StartUp arriving while the bundle is pending caches its
			// parameter instead of touching controls that do not exist yet.
			m_bIsInit = false;
			ResourceManager.Instance.DownLoadBundle(strABName, OnLoadComplete, (ushort)100);
		}

		void OnLoadComplete(object userdata)
		{
			m_kResourcesBarRoot = ResourceManager.GetGameObject(URLConst.GetUI("Component/UGUIResourcesBar"), false);
			m_kResourcesBarTrans = m_kResourcesBarRoot.GetComponent<RectTransform>();
			UtilsExtends.SetParentExt(m_kResourcesBarTrans, m_kRootTrans, false);
			m_kResourcesBarTrans.localScale = Vector3.one;
			UtilsExtends.SetActiveExt(m_kResourcesBarRoot, true);

			m_kBindDiamondTrans = m_kResourcesBarTrans.FindChild("BindDiamond") as RectTransform;
			m_kDiamondTrans = m_kResourcesBarTrans.FindChild("Diamond") as RectTransform;
			m_kGoldTrans = m_kResourcesBarTrans.FindChild("Gold") as RectTransform;

			m_kBindDiamond = m_kBindDiamondTrans.gameObject;
			m_kDiamond = m_kDiamondTrans.gameObject;
			m_kGold = m_kGoldTrans.gameObject;

			m_goldValueGrid = m_kGoldTrans.FindChild("battleValue/Grid");
			m_diamondValueGrid = m_kDiamondTrans.FindChild("battleValue/Grid");
			m_bindDiamondValueGrid = m_kBindDiamondTrans.FindChild("battleValue/Grid");

			// Each "num" child is kept inactive and is handed to SetBattleValue as the template
			// for drawing that counter's digits.
			m_goldTemplate = m_goldValueGrid.FindChild("num");
			UtilsExtends.SetActiveExt(m_goldTemplate.gameObject, false);
			m_diamondTemplate = m_diamondValueGrid.FindChild("num");
			UtilsExtends.SetActiveExt(m_diamondTemplate.gameObject, false);
			m_bindDiamondTemplate = m_bindDiamondValueGrid.FindChild("num");
			UtilsExtends.SetActiveExt(m_bindDiamondTemplate.gameObject, false);

			m_btnAddBindDiamond = m_kBindDiamondTrans.FindChild("Button_btnAddBindDiamond").GetComponent<Button>();
			m_btnAddDiamond = m_kDiamondTrans.FindChild("Button_btnAddDiamond").GetComponent<Button>();
			m_btnAddGold = m_kGoldTrans.FindChild("Button_btnAddGold").GetComponent<Button>();

			SpriteManager.Instance.SetImage(m_kBindDiamondTrans.FindChild("Image").GetComponent<Image>(), "BindDiamond", false);
			SpriteManager.Instance.SetImage(m_kDiamondTrans.FindChild("Image").GetComponent<Image>(), "Diamond", false);
			SpriteManager.Instance.SetImage(m_kGoldTrans.FindChild("Image").GetComponent<Image>(), "Gold", false);

			m_btnAddBindDiamond.onClick.AddListener(OnAddBindDiamond);
			m_btnAddDiamond.onClick.AddListener(OnAddDiamond);
			m_btnAddGold.onClick.AddListener(OnAddGold);

			// Set before the replayed StartUp so that call takes the initialised branch rather
			// than caching the parameter again.
			m_bIsInit = true;
			StartUp(m_paramCache);
		}

		/// <summary>
		/// Adds pos to the current local position instead of replacing it, so two calls with (0,
		/// 10, 0) move the bar 20 units; the bar must already be loaded.
		/// </summary>
		public void SetPosition(Vector3 pos)
		{
			m_kResourcesBarRoot.transform.localPosition += pos;
		}

		public void StartUp(object param = null)
		{
			if (m_bIsInit && m_kBindDiamond != null)
			{
				LuaEventParams.ResourceParam resParam = param as LuaEventParams.ResourceParam;
				if (resParam != null)
				{
					// Indices 0, 1 and 2 in disableList stand for bind diamond, diamond and gold;
					// a listed index hides that counter and an unlisted one shows it. For example,
					// disableList {2} hides only gold.
					UtilsExtends.SetActiveExt(m_kBindDiamond, (resParam.disableList.IndexOf(0) < 0));
					UtilsExtends.SetActiveExt(m_kDiamond, (resParam.disableList.IndexOf(1) < 0));
					UtilsExtends.SetActiveExt(m_kGold, (resParam.disableList.IndexOf(2) < 0));
				}

				// OnMoneyUpdate(null) draws the current amounts at once instead of waiting for the
				// next money event.
				if (!m_bIsStartUp) StartListeners();
				OnMoneyUpdate(null);
				m_bIsStartUp = true;
			}
			else
			{
				m_paramCache = param;
			}

			//老的ResourceBar更新偏移
			if (m_paramCache != null && m_kResourcesBarRoot != null)
			{
				// Only a string parameter equal to "MainView" applies the one-off upward shift of
				// 313 units and clears the cache; any other parameter leaves the position alone.
				string tmp = param as string;
				if (tmp == "MainView")
				{
					m_kResourcesBarRoot.transform.localPosition += new Vector3(0, 313, 0);
					m_paramCache = null;
				}
			}
		}

		/// <summary>
		/// Only unsubscribes and resets the start-up flag; the bar stays instantiated and visible.
		/// </summary>
		public void Clear()
		{
			m_bIsStartUp = false;
			RemoveListeners();
		}

		void StartListeners()
		{
			GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY, OnMoneyUpdate);
		}

		void RemoveListeners()
		{
			GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY, OnMoneyUpdate);
		}

		/// <summary>
		/// All three add buttons show the same red quick tip and do nothing else.
		/// </summary>
		void OnAddBindDiamond()
		{
			QuickTips.ShowRedQuickTips("暂未开放！");
		}

		void OnAddDiamond()
		{
			QuickTips.ShowRedQuickTips("暂未开放！");
		}

		void OnAddGold()
		{
			QuickTips.ShowRedQuickTips("暂未开放！");
		}

		/// <summary>
		/// numberToArray turns num into a digit sequence, which SetBattleValue renders under grid
		/// using template and the "ziyuanshuzi" key.
		/// </summary>
		void SetResVaule(int num, Transform template, Transform grid)
		{
			System.Text.StringBuilder str = UtilsForLua.numberToArray(num);
			UtilsForLua.SetBattleValue("ziyuanshuzi", str, template.gameObject, grid);
		}

		/// <summary>
		/// Also the handler for C2C_ROLE_EVENT_UPDATE_MONEY. The event parameter is ignored, and
		/// all three counters are re-read from the role model using money ids 3, 1 and 4 for gold,
		/// diamond and bind diamond.
		/// </summary>
		public void OnMoneyUpdate(object param)
		{
			if (m_bIsInit)
			{
				SetResVaule(DataEntry.roleModel.GetMoneyValue(3), m_goldTemplate, m_goldValueGrid);
				SetResVaule(DataEntry.roleModel.GetMoneyValue(1), m_diamondTemplate, m_diamondValueGrid);
				SetResVaule(DataEntry.roleModel.GetMoneyValue(4), m_bindDiamondTemplate, m_bindDiamondValueGrid);
			}
		}

		/// <summary>
		/// Show and Hide toggle the instantiated bar directly, so they need the load to have
		/// completed.
		/// </summary>
		public void Show()
		{
			m_kResourcesBarRoot.SetActive(true);
		}

		public void Hide()
		{
			m_kResourcesBarRoot.SetActive(false);
		}
	}
}
