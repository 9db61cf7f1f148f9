/*
 * Builds a navigation bar of function buttons from a template, one for each FuncVo the function
 * model returns for the bar's position, and turns clicks into window-open events sent to Lua or
 * into other dispatched actions. Init must run first, because it fills the button list and the
 * GameObject-to-wrapper map. The click handler, the lock refresh and the reminder handlers all
 * read that map or list. Lock state comes from comparing the role level with each function's
 * activation parameter, at Init and, between StartUp and Clear, on every level-up event. Reminder
 * events set a button's reminder flag by function id, and for functions at the second nav position
 * they also raise a global menu reminder.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UGUIExtend;
using UnityEngine;
using UnityEngine.UI;
using LuaEventParams;

namespace MainViewComponent
{
    public class Nav
    {
        /// <summary>
        /// Signature of the listeners run after a nav button click has been handled.
        /// </summary>
        public delegate void BTN_CLICK_CALLBACK();
        /// <summary>
        /// Multicast chain run at the end of OnNavBtnClick, also when the clicked object is not in
        /// the map; a level-locked click returns before reaching it.
        /// </summary>
        public BTN_CLICK_CALLBACK callback = null;

        private GameObject m_kNavRoot;
        private RectTransform m_kNavRootTrans;
        /// <summary>
        /// Filled with Dictionary.Add, which throws on a duplicate key, so each wrapper's
        /// ObjectButton must be a distinct object.
        /// </summary>
        private Dictionary<GameObject, FuncButtonWrapper> m_kObjFuncVoMap;
        private RectTransform m_kLayOutTrans;

        private GameObject m_objTemplate;
        private Mask m_navMask = null;
        private Image m_navMaskImg = null;

        private List<FuncButtonWrapper> m_funcBtnList;
        private NAV_TYPE m_navType;

        /// <summary>
        /// Functions at the SECNAV position, read by OnMenuReminder; Init reloads it whatever the
        /// bar's own type.
        /// </summary>
        private List<FuncVo> secFuncList = new List<FuncVo>(); 

        /// <summary>
        /// Expects Layout/Grid/Template under navRoot; a missing child makes the chained FindChild
        /// calls fail. The Mask and Image on navRoot may be absent, since MaskEnable checks for
        /// null.
        /// </summary>
        public void Init(GameObject navRoot, NAV_TYPE navType = NAV_TYPE.MAIN)
        {
            m_navType = navType;
            m_kNavRoot = navRoot;
            m_kNavRootTrans = navRoot.GetComponent<RectTransform>();
            secFuncList = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.SECNAV);
            m_kLayOutTrans = m_kNavRootTrans.FindChild("Layout") as RectTransform;
            Transform gridTrans = m_kNavRootTrans.FindChild("Layout").FindChild("Grid");
            m_objTemplate = gridTrans.FindChild("Template").gameObject;
            m_navMask = navRoot.GetComponent<Mask>();
            m_navMaskImg = navRoot.GetComponent<Image>();
            // Hides the template object; each wrapper below is initialised from it.
            m_objTemplate.SetActive(false);


            List<FuncVo> datalist;
            switch (navType)
            {
                case NAV_TYPE.MAIN:
                    datalist = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.MAINNAV);
                    break;
                case NAV_TYPE.SEC:
                    datalist = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.SECNAV);
                    break;
                case NAV_TYPE.THIRD:
                    datalist = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.THIRDNAV);
                    break;
                case NAV_TYPE.FOURTH:
                    datalist = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.FOURTH);
                    break;
                // An unrecognised NAV_TYPE falls back to the main nav list, so it behaves like
                // MAIN.
                default:
                    datalist = DataEntry.funcModel.GetFuncVoByFuncPos(FUNC_POS.MAINNAV);
                    break;
            }

            m_funcBtnList = new List<FuncButtonWrapper>(datalist.Count);
            m_kObjFuncVoMap = new Dictionary<GameObject, FuncButtonWrapper>(datalist.Count);

            for (int i = 0; i < datalist.Count; i++)
            {
                FuncButtonWrapper funcBtnWrapper = new FuncButtonWrapper();
                funcBtnWrapper.Init(m_objTemplate, datalist[i]);
                m_funcBtnList.Add(funcBtnWrapper);
                m_kObjFuncVoMap.Add(funcBtnWrapper.ObjectButton, funcBtnWrapper);
                // All buttons share one handler, which finds the clicked wrapper through
                // m_kObjFuncVoMap.
                UGUIEventHandlerBase.AddListener(funcBtnWrapper.ObjectButton, UGUIEventType.EU_POINTERCLICK, OnNavBtnClick);

                // Names each button root after its function id, e.g. funcId 1203 gives "1203".
                funcBtnWrapper.ObjectRoot.name = datalist[i].funcId.ToString();
            }

            // Applies lock states once at creation, before any StartUp.
            UpdateBtnStatus();

            GameDispatcher.AddEventListener<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, OnReminderOn);
            GameDispatcher.AddEventListener<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, OnReminderOff);

            // Leaves masking off after setup.
            MaskEnable = false;

            // Sent last, after the reminder listeners above are registered.
            ProtoRequest.On_C2S_Role_ReqNoticeRedInfo();
        }

        /// <summary>
        /// Reads true only when both the Mask and the Image exist and are enabled. The setter does
        /// nothing when either is missing or when the combined state already equals the value;
        /// otherwise it sets both to the value.
        /// </summary>
        public bool MaskEnable
        {
            get
            {
                if (m_navMask != null && m_navMaskImg != null)
                {
                    return m_navMask.enabled && m_navMaskImg.enabled;
                }
                return false;
            }
            set
            {
                if(m_navMask == null || m_navMaskImg == null) return;
                if ((m_navMask.enabled && m_navMaskImg.enabled) == value) return;
                m_navMask.enabled = value;
                m_navMaskImg.enabled = value;
            }
        }

        /// <summary>
        /// Refreshes lock states and subscribes to level-up so they follow later level changes;
        /// Clear removes that subscription.
        /// </summary>
        public void StartUp()
        {
            UpdateBtnStatus();
            GameDispatcher.AddEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
        }

        public void Clear()
        {
            GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, UpdateBtnStatus);
        }

        public void AddClickCallback(BTN_CLICK_CALLBACK func)
        {
            callback += func;
        }

        public void ClearClickCallback()
        {
            callback = null;
        }

        /// <summary>
        /// Pairs StartUp with showing and Clear with hiding, then toggles the root through
        /// SetActiveExt.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value)
            {
                StartUp();
            }
            else
            {
                Clear();
            }
            m_kNavRoot.SetActiveExt(value);
        }

        /// <summary>
        /// Resolves the clicked object to its wrapper, applies the level gate, then sends the
        /// module's window request or action, and finally runs the callback chain.
        /// </summary>
        private void OnNavBtnClick(GameObject target, UnityEngine.EventSystems.BaseEventData eventData)
        {
            if (m_kObjFuncVoMap.ContainsKey(target))
            {
                var wrapper = m_kObjFuncVoMap[target];
                FuncVo funcVo = wrapper.FunctionVo;
                if (funcVo != null)
                {
                    // For activeType 1 the click is blocked while the level is below activeParam:
                    // with activeParam 30 and Lv 25 the lockInfo tip shows and the method returns
                    // before the callback.
                    switch (funcVo.activeType)
                    {
                        case 1:// 等级限制
                            if (DataEntry.roleModel.Lv < funcVo.activeParam)
                            {
                                QuickTips.ShowRedQuickTips(funcVo.lockInfo);
                                return;
                            }
                            break;
                        default:
                            break;
                    }
                    // A moduleId of 0 skips every action, so only the callback runs.
                    if (funcVo.moduleId != 0)
                    {
                        switch (funcVo.moduleId)
                        {
                            case 10039:
                                {
                                    // Passes the account's game settings array with sign 1 along
                                    // with the show request for window 10039.
                                    string[] str = AccountConfig.Instance.GetGameSetting();
                                    LuaEventParams.SystemSetEventParam param = new
                                        LuaEventParams.SystemSetEventParam();
                                    param.sign = 1;
                                    param.param = str;
                                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10039,
                                        param);
                                }

                                break;
                            case 10011:
                                {
                                    // The bag parameters are built first but sent only with the
                                    // third request, after windows 100000 ("Right") and 10094 are
                                    // opened.
                                    ShowBagEventParam param = new ShowBagEventParam();
                                    param.ModuleId = (10008).ToString();
                                    param.TabIndex = 1;
                                    param.DropRoleEquip = false;
                                    param.UnLockIndexList = null;
                                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                        100000, "Right");
                                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                       10094);
                                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                        funcVo.moduleId, param);
                                }
                                break;
                            //帮派
                            case 10045:
                                if (funcVo.moduleId.Equals(10045))
                                {
                                    // A GuildId of 0 dispatches a find-NPC event with argument 3;
                                    // otherwise it opens window 100000 with "Right", then window
                                    // 10045.
                                    if (DataEntry.roleModel.GuildId == 0)
                                    {
                                        GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_NPC, 3);
                                    }
                                    else
                                    {
                                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                            10045);

                                    }
                                }
                                break;
                            case 100101:
                                // Resets the sign-in flag to 0 before opening window 100000 and
                                // the module window.
                                GameTools.isOpenSignInPanel = 0;
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000);
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                        funcVo.moduleId);
                                break;
                            case 10041:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "RightForSellPanel");
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    10041);
                                break;
                            case 10055:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000, "Right");
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    funcVo.moduleId);
                                break;
                            case 100129:
                                // Module 100129 only shows a tip and opens nothing.
                                QuickTips.ShowRedQuickTips("暂未开放！");
                                break;
                            case 100113:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000,
                                    "Right");
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    funcVo.moduleId);
                                break;
                            case 100121:
                                {
                                    // Uses the born coordinates of scene door 101 as a
                                    // find-position target; if the lookup returns null, nothing is
                                    // dispatched.
                                    SceneObjVo sceneCopyVo = DoorManager.Instance.GetSceneCopyDoorById(101);
                                    if (sceneCopyVo != null)
                                    {
                                        Vector3 targetPos = new Vector3(sceneCopyVo.bornx, sceneCopyVo.borny, sceneCopyVo.bornz);
                                        GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_FIND_POSITION, targetPos);
                                    }
                                }
                                break;
                            case 100124:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    100124);
                                break;
                            case 100105:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    funcVo.moduleId);
                                break;
                            case 100132:
                                //假如在队伍中不能单挑
                                if (DataEntry.teamModel.IsHaveTeam())
                                {
                                    QuickTips.ShowRedQuickTips("您在队伍状态，不能进行单挑");
                                    break;
                                }
                                else
                                {
                                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                        100132);
                                }
                                break;
                            // Any other module opens window 100000 with no argument and then its
                            // own window.
                            default:
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100000);
                                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW,
                                    funcVo.moduleId);
                                break;
                        }
                    }
                }
            }

            if (callback != null) callback();
        }


        /// <summary>
        /// The parameter is ignored; it lets the method serve as a level-up event listener.
        /// lockType 1 hides a locked button, 2 sets grayscale 1 when locked and 0 when not, and 3
        /// always shows it. Other values leave the button untouched.
        /// </summary>
        private void UpdateBtnStatus(object param = null)
        {
            foreach (var item in m_kObjFuncVoMap)
            {
                var funcBtnWrapper = item.Value;
                var funcVo = funcBtnWrapper.FunctionVo;
                if (funcVo == null) continue;
                bool isLocked = false;
                switch (funcVo.activeType)
                {
                    case 1:// 等级限制
                        if (DataEntry.roleModel.Lv < funcVo.activeParam)
                            isLocked = true;
                        break;
                    default:
                        break;
                }

                switch (funcVo.lockType)
                {
                    case 1:
                        funcBtnWrapper.ObjectRoot.SetActiveExt(!isLocked);
                        break;
                    case 2:
                        funcBtnWrapper.SetButtonGrayScale(isLocked ? 1f : 0f);
                        break;
                    case 3:
                        funcBtnWrapper.ObjectRoot.SetActiveExt(true);
                        break;
                }

            }
        }

        /// <summary>
        /// Scans m_funcBtnList in order and returns the first wrapper with a matching funcId, or
        /// null.
        /// </summary>
        private FuncButtonWrapper GetBtnWrapperByFuncId(int funcid)
        {
            FuncButtonWrapper btnWrapper = null;
            for (int i = 0; i < m_funcBtnList.Count; i++)
            {
                if (m_funcBtnList[i].FunctionVo.funcId == funcid)
                {
                    btnWrapper = m_funcBtnList[i];
                    break;
                }
            }

            return btnWrapper;
        }

        /// <summary>
        /// Dispatches the global menu reminder once for each secFuncList entry with this id. Both
        /// the on and off handlers call it, so the same ON event is raised in either case.
        /// </summary>
        private void OnMenuReminder(int funcId)
        {
            for (int i = 0; i < secFuncList.Count; i++)
            {
                if (secFuncList[i].funcId == funcId)
                {
                    GameDispatcher.Dispatch(CSharpGameEvent.GLOBAL_MENU_REMINDER_ON);
                }
            }
        }

        private void OnReminderOn(object param)
        {
            // Parses the id from the parameter's text, so both 1203 and "1203" give 1203.
            // Non-numeric text throws FormatException.
            int funcId = int.Parse(param.ToString());
            FuncButtonWrapper btnWrapper = GetBtnWrapperByFuncId(funcId);
            // Ids not on this bar are ignored, and no menu reminder is raised for them.
            if (btnWrapper == null) return;
            btnWrapper.ReminderOn = true;
            OnMenuReminder(funcId);
        }

        private void OnReminderOff( object param)
        {
            int funcId = int.Parse(param.ToString());
            FuncButtonWrapper btnWrapper = GetBtnWrapperByFuncId(funcId);
            // Same lookup as OnReminderOn; unknown ids leave every button unchanged.
            if (btnWrapper == null) return;
            btnWrapper.ReminderOn = false;
            OnMenuReminder(funcId);
        }
    }
}
