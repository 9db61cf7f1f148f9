/*
 * Drives the main-screen role panel. Init caches the root and the battle-value grid, then showInfo
 * looks up the text, image, slider and button children and hooks their clicks. SetActive(true)
 * runs StartUp, which fills battle value, vigour and level from DataEntry.roleModel and subscribes
 * to role events; SetActive(false) runs Clear, which removes the same listeners. Vigour is shown
 * as current/ceiling text plus a slider fraction, recomputed the same way in StartUp,
 * OnMoneyUpdate and OnLVUpdate. Tapping the "btn" child opens an alert whose text getTimeStr
 * builds, with a GlobalTimer entry, kept in the static time, that showAlert uses to rewrite it.
 */
using System;
using System.CodeDom;
using GameUI;
using GameUI.DragUI;
using Game.UI;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using GameUI.TipWindow;
using UnityEngine.EventSystems;
using Engine.Utility;
using GameUI.Bubble;
using System.Text;

namespace MainViewComponent
{
	public class RoleInfoView
	{
		private GameObject m_kRoleInfoRoot;
		private RectTransform m_kRoleInfoRootTrans;

		private GameObject m_TeamLeader;
		private TextWrapper m_txtPower;
		private TextWrapper m_txtLevel;
		private TextWrapper m_txtVigour;
		private TextWrapper m_txtPlayerName;
		private ImageWrapper m_imgAvatarIcon;
		private ImageWrapper m_imgVipLevel;

		private GameObject m_btnAddVigour;
        GameObject showTili;

		private Slider m_sliderVigour;

		private MainView m_MainViewRef;

		/// <summary>
		/// Target moment of the next vigour recovery; DateTime(0) means not yet set, so getTimeStr
		/// computes it on first use, and showTimer resets it to now plus 300 seconds.
		/// </summary>
		DateTime dt = new DateTime(0);

		/// <summary>
		/// Static because the field initializer of cancel cannot reference instance fields, so this
		/// is the only way that lambda can reach the timer handle.
		/// </summary>
		static int time;
		int time2;

		Transform m_battleValueGrid;
		Transform m_template;

		/// <summary>
		/// Handed to the alert in OnPointDown as its callback; it clears the GlobalTimer entry
		/// stored in time.
		/// </summary>
		AlertManager.ALERT_CALLBACK cancel = (param) => {
            GlobalTimer.GetInstance().ClearTimer(time);  
		};

		static AlertManager.ALERT_CALLBACK la;

		public void Init(GameObject roleInfoRoot, MainView mainRef)
		{
			m_MainViewRef = mainRef;
			m_kRoleInfoRoot = roleInfoRoot;
			m_kRoleInfoRootTrans = roleInfoRoot.GetComponent<RectTransform>();

			SpriteManager.Instance.SetImage(m_kRoleInfoRootTrans.FindChild("Image_zhanli/normal").GetComponent<ImageWrapper>(), "zhan");

			// The "num" child is a hidden template that SetBattleVaule passes to
			// UtilsForLua.SetBattleValue together with this grid.
			m_battleValueGrid = m_kRoleInfoRootTrans.FindChild("battleValue/Grid");
			m_template = m_battleValueGrid.FindChild("num");
			m_template.gameObject.SetActiveExt(false);
			// showInfo must run here because StartUp writes to the text, slider and image fields
			// it assigns, so Init has to precede SetActive(true).
			showInfo();
		}

		public void SetBattleVaule()
		{
			// Btscore is turned into a StringBuilder by numberToArray and rendered into
			// m_battleValueGrid using the hidden template.
			StringBuilder kValue = UtilsForLua.numberToArray(DataEntry.roleModel.Btscore);
			UtilsForLua.SetBattleValue("srzhanli", kValue, m_template.gameObject, m_battleValueGrid);
		}



		public void StartUp()
		{
			SetBattleVaule();

			int nValue = DataEntry.roleModel.GetMoneyValue(eRoleMoneyType.MONEY_VIGOUR);
			int allvitality = DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;
			m_txtVigour.text = nValue.ToString() + "/"+allvitality;
			// Casting the ceiling to float avoids integer division; e.g. 60 vigour of a 120
			// ceiling gives 0.5 instead of 0.
			m_sliderVigour.value = nValue / (float)DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;

			m_txtLevel.text = DataEntry.roleModel.Lv.ToString();
			SpriteManager.Instance.SetImage(m_imgAvatarIcon, "head" + DataEntry.roleModel.ProtoId);

			// Clear removes exactly these five listeners, so any listener added here must also be
			// removed there.
			GameDispatcher.AddEventListener<int, int, int, int>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_EXP, OnExpUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLVUpdate);
			GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY, OnMoneyUpdate);
            GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_BTSCORE, OnPowerUpdate);
            GameDispatcher.AddEventListener(CSharpGameEvent.C2C_ROLE_INFO, showInfo);

			TeamLeaderShow();
		}



		public void showInfo()
		{
			m_txtPower = m_kRoleInfoRootTrans.FindChild("Txt_Power").GetComponent<TextWrapper>();
			m_txtLevel = m_kRoleInfoRootTrans.FindChild("Txt_Level").GetComponent<TextWrapper>();
            m_txtVigour = m_kRoleInfoRootTrans.FindChild("Txt_Vigour").GetComponent<TextWrapper>();
			m_txtPlayerName = m_kRoleInfoRootTrans.FindChild("Txt_playerName").GetComponent<TextWrapper>();
			m_imgAvatarIcon = m_kRoleInfoRootTrans.FindChild("Img_Avatar").GetComponent<ImageWrapper>();
			m_imgVipLevel = m_kRoleInfoRootTrans.FindChild("Img_VipLevel").GetComponent<ImageWrapper>();
			m_sliderVigour = m_kRoleInfoRootTrans.FindChild("Slider_Vigour").GetComponent<Slider>();
			m_btnAddVigour = m_kRoleInfoRootTrans.FindChild("Btn_AddVigour").gameObject;

			UGUIEventHandlerBase.AddSingleListener(m_imgAvatarIcon.gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnAvatarIconClick);
			UGUIEventHandlerBase.AddSingleListener(m_btnAddVigour, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnAddVigour);

			m_txtLevel.text = DataEntry.roleModel.Lv.ToString();

			m_txtPlayerName.text = DataEntry.roleModel.Name;

            // The "btn" child opens the vigour timing alert through OnPointDown.
            showTili = m_kRoleInfoRootTrans.FindChild("btn").gameObject;
            UGUIEventHandlerBase.AddSingleListener(showTili, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnPointDown);
		}



		public void TeamLeaderShow()
		{
		}

		void TeamLeaderImageShow()
		{
		}

		public void Clear()
		{
			GameDispatcher.RemoveEventListener<int, int, int, int>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_EXP, OnExpUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLVUpdate);
			GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY, OnMoneyUpdate);
            GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_BTSCORE, OnPowerUpdate);
            GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_ROLE_INFO, showInfo);
		}

		public void SetActive(bool value)
		{
			if (value) {
				StartUp();
			} else {
				Clear();
			}
			// Visibility changes only after listeners have been added or removed.
			m_kRoleInfoRoot.SetActiveExt(value);
		}



		void OnExpUpdate(int oldExp, int nowExp, int oldLv, int nowLv)
		{
		}



		void OnAvatarIconClick(GameObject target, BaseEventData evtData)
		{
			// Opens two Lua windows in turn, the first with an extra "Right" argument.
			GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
			GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100113);
		}

        void OnAddVigour(GameObject target, BaseEventData evtData)
		{

            DataEntry.vigourModel.JudgeVigour();
		}
        
        private void OnPointDown(GameObject target, BaseEventData evtData)
        {
            // The alert text is built once now; afterwards showAlert rewrites it from the timer
            // until cancel clears that timer.
            AlertManager.GetInstance().ShowAlertWithOneButton(getTimeStr(), false, cancel, null, "确定", "");

            // The handle goes into the static time so the cancel callback can clear it.
            time = GlobalTimer.GetInstance().AddTimer(1000, () => { showAlert(); });
        }
        private void showAlert()
        {
            // Finds the alert's message Text by its path under UGUIRootCanvas and replaces it with
            // a freshly built string.
            GameObject ugui = GameObject.Find("UGUIRootCanvas");
            GameObject texttt = ugui.GetComponent<RectTransform>().FindChild("UIAlertCanvas/AlertWithOneButton/txtMessage").gameObject;
            texttt.GetComponent<Text>().text = getTimeStr();
        }
        private string getTimeStr()
        {
            string str = "";
            DateTime dt2 = DateTime.Now;
            string s0 = "当前时间：" + dt2.ToString("HH:mm:ss");
            string s1 = "已购买体力次数：" + DataEntry.roleModel.VigourBuy + "/" + DataEntry.vigourModel.getBuyNum(0);  
            // On first use dt becomes now plus the recovery time minus VigourCount seconds; e.g. a
            // recovery time of 300 and VigourCount 120 puts it 180 seconds ahead.
            if (dt == new DateTime(0))  dt = dt2.AddSeconds(DataEntry.vigourRecovModel.getRecovTime()-DataEntry.roleModel.VigourCount);
            TimeSpan ts1 = dt - dt2;
            // Full recovery adds 300 seconds per missing point after the next one; with ceiling
            // 100 and vigour 97 that is dt plus (100-97-1)*300 = 600 seconds.
            TimeSpan ts2 = (dt.AddSeconds((DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling - DataEntry.roleModel.GetMoneyValue(eRoleMoneyType.MONEY_VIGOUR) - 1) * 300)) - dt2;
            // Only Hours, Minutes and Seconds are printed, without zero padding, so 1 minute 5
            // seconds reads 0:1:5.
            string s2 = "下次体力恢复:" + ts1.Hours + ":" + ts1.Minutes + ":" + ts1.Seconds;
            string s3 = "恢复全部体力:" + ts2.Hours + ":" + ts2.Minutes + ":" + ts2.Seconds;
            // Recovery time is in seconds and integer division gives whole minutes, e.g. 300
            // becomes 5.
            string s4 = "恢复时间间隔：" + (DataEntry.vigourRecovModel.getRecovTime() / 60) + "分钟";
            string s5 = "体力已满";
            // Below the ceiling the countdown lines are shown; at or above it only time, purchase
            // count and the full label appear.
            if (DataEntry.roleModel.GetMoneyValue(eRoleMoneyType.MONEY_VIGOUR) < DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling)
            {
                str = s0 + "\n" + s1 + "\n" + s2 + "\n" + s3 + "\n" + s4;
            }
            else
            {
                str = s0 + "\n" + s1 + "\n" + s5;
            }

            return str;



        }

		void OnMoneyUpdate(object param)
		{
			// Only the MONEY_VIGOUR case updates the view; the other listed money types reach
			// break without effect.
			LuaEventParams.RoleMoneyUpdateEventParam kParam = param as LuaEventParams.RoleMoneyUpdateEventParam;
			switch (kParam.id)
			{
				case (int)eRoleMoneyType.COIN:
					break;
				case (int)GameConstDefine.MONEY.TYPE.MONEY_FIGHT_GLORY:
					break;

				case (int)eRoleMoneyType.MONEY_DIAMOND:
					break;
				case (int)eRoleMoneyType.MONEY_VIGOUR:
					m_txtVigour.text = kParam.newValue.ToString() + "/" + DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;
					m_sliderVigour.value = kParam.newValue / (float)DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;
                    // Reaching the ceiling or gaining exactly one point, e.g. old 41 new 42,
                    // restarts the next-recovery moment through showTimer.
                    if ((kParam.newValue == DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling) || (kParam.newValue - kParam.oldValue == 1))
                    {
                        showTimer();
                    }
					break;
			}
		}



		void OnLVUpdate()
		{
			// A level change can change the vigour ceiling, so text and slider are recomputed from
			// the current vigour.
			m_txtLevel.text = DataEntry.roleModel.Lv.ToString();

			int nValue = DataEntry.roleModel.GetMoneyValue(eRoleMoneyType.MONEY_VIGOUR);
			int allvitality = DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;
			m_txtVigour.text = nValue.ToString() + "/" + allvitality;
			m_sliderVigour.value = nValue / (float)DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling;
		}

		void OnPowerUpdate(object param)
		{
			SetBattleVaule();
		}
        void showTimer()
        {
            // Replaces the lazily computed dt so getTimeStr counts down from a fresh 300-second
            // interval.
            dt = DateTime.Now.AddSeconds(300);
        }
	}
}
