/*
 * Runs the right-hand panel of the main view, which switches between a task list and a team view
 * and slides in and out of the screen. Init looks up the panel's child objects, registers the
 * control-bar callbacks and binds click and drag handlers to each task item, so it must run before
 * StartUp. StartUp shows the panel, builds the task list and subscribes to game events, and Clear
 * removes those same listeners. Each task-list rebuild hides the branch and daily items, then
 * passes every task through SetTaskInfo, which fills the main, guild, branch or daily item by task
 * type. Clicks are routed by item name to task pathing or Lua windows, and the taskTurn flag set
 * by the slide tweens gates the delayed window timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.TimerSystem;
using DG.Tweening;
using Engine;

namespace MainViewComponent
{
	public class RightInfoView
	{
		GameObject m_objRoot;
		RectTransform m_transRoot;
		/// <summary>
		/// Captured once in Init, so Hide and Show always move relative to the same base and
		/// repeated slides do not drift.
		/// </summary>
		Vector3 m_vec3OriginRootLocalPos;
		RightInfoViewCtrlBar m_ctrl;
		GameObject m_objCtrlBarRoot;
		GameObject m_objCtrlRoot;
		RectTransform m_transCtrlRoot;
		TeamInfoView m_teamInfoView;
		GameObject m_objTeam;
		GameObject m_objTask;
		GameObject m_objTaskItemParent;
		GameObject m_objTaskItem;
		GameObject m_objTaskItemDaily;
		GameObject m_objTaskItemMain;
		/// <summary>
		/// Holds ItemBranch1..ItemBranch5 in that order, so list index k is the object named
		/// ItemBranch(k+1), which OnTaskClick depends on.
		/// </summary>
		List<GameObject> m_objTaskItemBranchList;
		GameObject m_objTaskItemGuild;
		ScrollRect m_kScrollRect;
		/// <summary>
		/// Parallel to the branch item list: slot k holds the task id currently shown in
		/// ItemBranch(k+1).
		/// </summary>
		int[] m_BranchTaskIDs;
		/// <summary>
		/// Both timer handles are static, so they are shared by every instance; each is cleared
		/// before a new timer is stored in it, which leaves at most one pending callback per
		/// handle.
		/// </summary>
		public static int newbieTimer;
		public static int turnTime;

		/// <summary>
		/// Slide offsets added to the base position: Hide uses the first and HideWrapper the
		/// second, so with a base x of 0 they end at x 313 and x 383.
		/// </summary>
		Vector3 m_vec3HideDir = new Vector3(313.0f, 0.0f, 0.0f);
		Vector3 m_vec3HideDir2 = new Vector3(383.0f, 0.0f, 0.0f);
		float m_fTweeningTime = 0.5f;
		int MAX_BRANCH_ITEM_COUNT = 5;
		/// <summary>
		/// Counts the branch slots filled during the current rebuild; HideBranchItems resets it to
		/// zero.
		/// </summary>
		int m_BranchItemCounter = 0;
		int m_MainTaskID = 0; //此ID用来区别是否是同一个任务
		int m_GuildRingTaskID = 0;
		int m_currentTab = 1;//当前打开的是任务还是队伍。1表示任务，2表示队伍。

		/// <summary>
		/// SetTaskInfo compares this with the live state to notice when the same main task has
		/// changed stage.
		/// </summary>
		TASK_STATE TaskStage = TASK_STATE.NOT_ACCEPTABLE;//用于记录已记录的主线任务的状态
		/// <summary>
		/// A snapshot taken on click; the delayed callback in OnTaskClick compares it with the live
		/// main task to see whether the task changed or advanced while it waited.
		/// </summary>
		public int newbieTaskId = 0;
		public TASK_STATE newbieTaskState = TASK_STATE.NOT_ACCEPTABLE;
		public int waitTime = 0;
		public bool isTimer = false;//避免多次提示按钮特效信号
		
		/// <summary>
		/// Every child path below must exist under root, because FindChild returns null for a
		/// missing child and the following .gameObject access would then throw.
		/// </summary>
		public void Init(GameObject root, MainView mainRef)
		{
			m_ctrl = new RightInfoViewCtrlBar();

			m_teamInfoView = new TeamInfoView();

			m_objRoot = root;
			m_transRoot = root.GetComponent<RectTransform>();
			m_vec3OriginRootLocalPos = m_transRoot.localPosition;
			m_transCtrlRoot = m_transRoot.FindChild("CtrlBar") as RectTransform;
			m_objCtrlRoot = m_transCtrlRoot.gameObject;
			m_ctrl.Init(m_objCtrlRoot, mainRef);
			m_objTeam = m_transRoot.FindChild("TeamInfoZone").gameObject;
			m_objTask = m_transRoot.FindChild("TaskInfoZone").gameObject;
			m_objTaskItemParent = m_objTask.transform.FindChild("LayOut/Grid").gameObject;
			m_objTaskItemMain = m_objTask.transform.FindChild("LayOut/Grid/ItemMain").gameObject;
			m_objTaskItemDaily = m_objTask.transform.FindChild("LayOut/Grid/ItemDaily").gameObject;
			m_objTaskItemGuild = m_objTask.transform.FindChild("LayOut/Grid/ItemGuild").gameObject;
			m_objTaskItemBranchList = new List<GameObject>();
			for(int i = 1; i <= MAX_BRANCH_ITEM_COUNT; i++)
			{
				m_objTaskItemBranchList.Add(m_objTask.transform.FindChild("LayOut/Grid/ItemBranch"+i).gameObject);
			}
			m_kScrollRect = m_objTask.transform.FindChild("LayOut").gameObject.GetComponent<ScrollRect>();

			//注意：顺序和CTRL_CALLBACK_TYPE一致。
			m_ctrl.AddCallback(CTRL_CALLBACK_TYPE.TASK, new RightInfoViewCtrlBar.ON_BTN_CLICK(OnTaskPanel));
			m_ctrl.AddCallback(CTRL_CALLBACK_TYPE.TEAM, new RightInfoViewCtrlBar.ON_BTN_CLICK(OnTeamPanel));
			m_ctrl.AddCallback(CTRL_CALLBACK_TYPE.TEAM, new RightInfoViewCtrlBar.ON_BTN_CLICK(OnMyTeam));
			m_ctrl.AddCallback(CTRL_CALLBACK_TYPE.HIDE, new RightInfoViewCtrlBar.ON_BTN_CLICK(Hide));
			m_ctrl.AddCallback(CTRL_CALLBACK_TYPE.SHOW, new RightInfoViewCtrlBar.ON_BTN_CLICK(Show));
			// The show button starts hidden because the panel starts in its shown position; only
			// the completion callbacks of Hide and HideWrapper reveal it.
			m_ctrl.ShowBtnActive(false);

			m_BranchTaskIDs = new int[5];

			onUpdateTeamInfo();	
		
			// Runs after all lookups, since binding needs the item objects found above.
			InitTaskItemClickEvent();
		}

		public void StartUp()
		{
			m_objRoot.SetActive(true);
			
			m_ctrl.StartUp();
			
			// The list is filled before subscribing, so the panel has content even if no update
			// event arrives.
			OnTaskListUpdate();
			
			onUpdateTeamInfo();	
			
			GameDispatcher.AddEventListener(CSharpGameEvent.C2L_UPDATE_MY_TEAM_INFO, onUpdateTeamInfo);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_LIST_UPDATE, OnTaskListUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_SINGLEINFO_UPDATE, OnTaskListUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLvUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.GLOBAL_TASK_GUILDRINGINFO_ARRIVE, checkGuildRing);
			// Setting 0 makes this first OnTaskPanel call skip the window it opens when the task
			// tab is clicked while already on the task tab.
			m_currentTab = 0;
			OnTaskPanel();
		}

		//公会跑环任务杀死怪物后且第十轮且没做下一轮能做时没奖励的处理
		void checkGuildRing()
		{
			// The guild item stays hidden until the next SetTaskInfo for a guild task calls
			// UpdateItemInfo, which reactivates it.
			if (DataEntry.taskModel.CurrentLoop == 10 && DataEntry.taskModel.CanAcceptNextLoop == 1)
			{
				m_objTaskItemGuild.SetActive(false);
			}
		}

		/// <summary>
		/// The drag handlers pass each item's drag events on to the ScrollRect, so dragging a task
		/// item still scrolls the list.
		/// </summary>
		void OnItemDrag(GameObject target, BaseEventData evtData)
		{
			var pointerEventData = evtData as PointerEventData;

			if (m_kScrollRect != null)
			{
				m_kScrollRect.OnDrag(pointerEventData);
			}
		}

		void OnItemBeginDrag(GameObject target, BaseEventData evtData)
		{
			var pointerEventData = evtData as PointerEventData;
			
			if (m_kScrollRect != null)
			{
				m_kScrollRect.OnBeginDrag(pointerEventData);
			}
		}

		void OnItemEndDrag(GameObject target, BaseEventData evtData)
		{
			var pointerEventData = evtData as PointerEventData;
			
			if (m_kScrollRect != null)
			{
				m_kScrollRect.OnEndDrag(pointerEventData);
			}
		}

		void InitTaskItemClickEvent()
		{
			BindTaskItem(m_objTaskItemMain);
			BindTaskItem(m_objTaskItemDaily);
			BindTaskItem(m_objTaskItemGuild);
			for(int i = 0; i <= m_objTaskItemBranchList.Count-1; i++)
			{
				BindTaskItem(m_objTaskItemBranchList[i]);
			}
			// The guild item starts hidden and appears only once a type 3 task is set.
			m_objTaskItemGuild.SetActive(false);
		}

		void HideGuildItems()
		{
			// Called after the rebuild loop, so a guild item filled during the loop is hidden
			// again when the role has no guild (GuildId of 0 or below).
			if(DataEntry.roleModel.GuildId <= 0)
			{
				m_objTaskItemGuild.SetActive(false);
			}			
		}

		void HideDailyItems()
		{
			// Hidden before the loop; with a count of zero the type 4 branch in SetTaskInfo also
			// skips the item, so it stays hidden.
			if(DataEntry.taskModel.GetTotalDailyTaskCount() <= 0)
			{
				m_objTaskItemDaily.SetActive(false);
			}
		}

		void HideBranchItems()
		{
			// Resetting the counter makes each rebuild refill slots from ItemBranch1; slots that
			// are not refilled stay hidden.
			m_BranchItemCounter = 0;
			for(int i = 0; i <= m_objTaskItemBranchList.Count-1; i++)
			{
				m_objTaskItemBranchList[i].SetActive(false);
			}				
		}
		void BindTaskItem(GameObject taskItem)
		{
			UGUIEventHandlerBase.AddListener(taskItem, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnTaskClick);
			UGUIEventHandlerBase.AddListener(taskItem, UGUIExtend.UGUIEventType.EU_BEGINDRAG, OnItemBeginDrag);
			UGUIEventHandlerBase.AddListener(taskItem, UGUIExtend.UGUIEventType.EU_ENDDRAG, OnItemEndDrag);
			UGUIEventHandlerBase.AddListener(taskItem, UGUIExtend.UGUIEventType.EU_DRAG, OnItemDrag);
		}

		void AddTaskItem(int taskId)
		{
		}

		/// <summary>
		/// Because v defaults to true, refreshing an item's text also makes it visible.
		/// </summary>
		void UpdateItemInfo(GameObject taskItem, string taskName, string taskInfo, bool v = true)
		{
			taskItem.transform.FindChild("TxtTaskName").GetComponent<Text>().text = taskName;
			taskItem.transform.FindChild("TxtTaskBrief").GetComponent<Text>().text = taskInfo;
			taskItem.SetActive(v);
		}
		
		void SetTaskInfo(Proto_p_task_info taskInfo)
		{
			var tVo = DataEntry.taskModel.GetTaskVoById(taskInfo.taskId);
			// Tasks with no data entry are skipped and use no item.
			if (tVo == null)
				return;
			

			if (tVo.type == 1)//1表示主线任务
			{
				UpdateItemInfo(m_objTaskItemMain, "主线-" + tVo.taskName, DataEntry.taskModel.GetDescInfoByTaskState(taskInfo.taskId));

				// True when the main task id has changed, or when the id is the same but its state
				// differs from TaskStage, so the guide handling runs only on such changes and not
				// on every rebuild.
				if (m_MainTaskID != taskInfo.taskId || (m_MainTaskID == taskInfo.taskId && TaskStage != DataEntry.taskModel.GetTaskState(taskInfo.taskId)))
				{
					GameObject chatCanvas = GameObject.Find("UGUIRootCanvas");
					// Found by absolute path from the canvas root, so this path must match the
					// scene hierarchy or trans_Main is null.
					Transform trans_Main = chatCanvas.transform.FindChild("UGUIMainView/RightInfoZone/TaskInfoZone/LayOut/Grid/ItemMain");
					if (taskInfo.taskId >= 8 && trans_Main.FindChild("guide") != null)
					{
						Transform trans_guide = trans_Main.FindChild("guide");
						trans_guide.transform.position = new Vector3(10f, 1.9f, 0);
					}
					// Any pending turnTime timer is cleared before the new one is added; the
					// callback clears its own handle once taskTurn is set and IsUIOver returns
					// true.
					if (taskInfo.taskId < 8 && taskInfo.status != 0)
					{
						if (trans_Main.FindChild("guide") == null)
						{
							bool startNewbieTimer = false;	
							//判断弹窗是否完成	
							if (startNewbieTimer == false)
							{
								SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(turnTime);
								turnTime = SingletonMonoBehaviour<GlobalTimer>.GetInstance().AddTimer(500, () =>
								{
									if (DataEntry.taskModel.taskTurn && IsUIOver())
									{
										GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10100);
										SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(turnTime);
									}
								});
							}
						}	
					
					}
					else
					{
						// Reached for ids of 8 or more and for status 0; any guide child is
						// deactivated.
						if (trans_Main.FindChild("guide") != null)
						{
							UtilsExtends.SetActiveExt(trans_Main.FindChild("guide").gameObject, false);
						}
					}
				}

				// Recorded after the comparison above, so the next rebuild compares against this
				// state.
				TaskStage = DataEntry.taskModel.GetTaskState(taskInfo.taskId);
				m_MainTaskID = taskInfo.taskId;
				DataEntry.taskModel.curTask = m_MainTaskID;
			}
			else if(tVo.type == 3) //公会任务
			{
				// With all rings done (ring 5 or more, loop 10 or more, next loop acceptable) the
				// tip is shown on each rebuild that contains the guild task, and the item is left
				// unchanged.
				if(DataEntry.taskModel.CurrentRing >= 5 && DataEntry.taskModel.CurrentLoop >= 10 && DataEntry.taskModel.CanAcceptNextLoop == 1)
				{
					QuickTips.ShowRedQuickTips("你已经完成今天所有的跑环任务!");
				}
				else
				{
					// For loop 3, ring 2 and a total of 5, the title reads 公会跑环-第3轮(2/5).
					UpdateItemInfo(m_objTaskItemGuild, ("公会跑环" + "-" + "第" + DataEntry.taskModel.CurrentLoop + "轮" + "(" + DataEntry.taskModel.CurrentRing + "/" + DataEntry.taskModel.GetTotalGuildRingCount() + ")"), DataEntry.taskModel.GetDescInfoByTaskState(taskInfo.taskId));
					m_GuildRingTaskID = taskInfo.taskId;
				}
			}
			else if(tVo.type == 2)//2表示支线任务
			{
				// Once all five slots are filled, further branch tasks are dropped; a sixth branch
				// task is not shown.
				if(m_BranchItemCounter >= m_objTaskItemBranchList.Count)
				{
					return;
				}        
				// Tasks above the role's level are skipped without using a slot.
				if(tVo.minLv > DataEntry.roleModel.Lv)
					return;
				// The id is stored at the same index as the slot, so a click on ItemBranch(k+1)
				// reads m_BranchTaskIDs[k].
				m_BranchTaskIDs[m_BranchItemCounter] = tVo.taskid;
				UpdateItemInfo(m_objTaskItemBranchList[m_BranchItemCounter], "支线-" + tVo.taskName, DataEntry.taskModel.GetDescInfoByTaskState(taskInfo.taskId));
				m_BranchItemCounter++;
			}
			else if(tVo.type == 4)//4表示日常任务
			{
				if(DataEntry.taskModel.GetTotalDailyTaskCount() > 0)
				{
					// The brief shows done over total daily tasks, such as (2/6).
					UpdateItemInfo(m_objTaskItemDaily, "日常任务", "当前日常任务"+"("+DataEntry.taskModel.GetDoneDailyTaskCount()+"/"+DataEntry.taskModel.GetTotalDailyTaskCount()+")");
				}
			}
		}

		//跳转到对应的任务
		void OnTaskClick(GameObject target, BaseEventData evtData = null)
		{
			// Items are told apart by their object names in the hierarchy, not by stored
			// references.
			if(target.name == "ItemMain")
			{
				// A ready main task with commitDialogue 0 opens the reward window (type 1, this
				// task id) and skips pathing.
				if(DataEntry.taskModel.GetTaskState(m_MainTaskID) == TASK_STATE.CAN_BE_DONE)
				{
					TaskVo vo =  DataEntry.taskModel.GetTaskVoById(m_MainTaskID);
					if(vo != null)
					{
						if(vo.commitDialogue ==0)
						{
							DataEntry.taskModel.isTaskTri = true;
							LuaEventParams.TaskRewardParam taskRewardParam = new LuaEventParams.TaskRewardParam();
							taskRewardParam.type = 1;
							taskRewardParam.id = m_MainTaskID;
							GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100128, taskRewardParam);
							return;
						}
					}
				}
				// Clicking a main task below id 8 that is not NOT_ACCEPTABLE takes a snapshot and
				// restarts newbieTimer; when it fires, the window is shown only if the task and
				// state are unchanged, taskTurn is set, IsUIOver is true, SceneId is 1 and there
				// is no guide child.
				if (m_MainTaskID < 8 &&DataEntry.taskModel.GetTaskState(m_MainTaskID) != TASK_STATE.NOT_ACCEPTABLE ) {	
					
					DataEntry.taskModel.isTaskTri = true;
					newbieTaskId = m_MainTaskID;
					newbieTaskState = DataEntry.taskModel.GetTaskState(m_MainTaskID);	
					GameObject chatCanvas = GameObject.Find ("UGUIRootCanvas");
					Transform trans_Main = chatCanvas.transform.FindChild("UGUIMainView/RightInfoZone/TaskInfoZone/LayOut/Grid/ItemMain");
					// Taken together, these steps cancel any pending timer, so repeated clicks
					// keep only the latest one.
					if(isTimer)
					{
						SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(newbieTimer);
						isTimer = false;
					}
					//判断弹窗是否完成	
					if (isTimer == false){
						isTimer = true;
						SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(newbieTimer);
						newbieTimer = SingletonMonoBehaviour<GlobalTimer>.GetInstance().AddTimer(10000, () => {
							// Every branch of the callback clears newbieTimer and resets isTimer,
							// so the next click starts fresh.
							if(newbieTaskId == m_MainTaskID && newbieTaskState == DataEntry.taskModel.GetTaskState(newbieTaskId))
							{
								if (DataEntry.taskModel.taskTurn && IsUIOver() && DataEntry.roleModel.SceneId == 1 && trans_Main.FindChild("guide") ==null) {
									GameDispatcher.DispatchToLua (CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10100);
									SingletonMonoBehaviour<GlobalTimer>.GetInstance ().ClearTimer (newbieTimer);
									isTimer = false;
								} else {
									SingletonMonoBehaviour<GlobalTimer>.GetInstance ().ClearTimer (newbieTimer);
									isTimer = false;
								}
							}
							else
							{
								SingletonMonoBehaviour<GlobalTimer>.GetInstance ().ClearTimer (newbieTimer);
								isTimer = false;
							}
						});
					}

					// The window is closed right away on click; the timer above may reopen it
					// later.
					GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10100);
				}
				// Pathing runs for every main task click that does not take the reward shortcut,
				// including ids of 8 or more.
				DataEntry.taskModel.TaskPathing(m_MainTaskID);
			}
			else if(target.name == "ItemGuild")
			{			
				DataEntry.taskModel.TaskPathing(m_GuildRingTaskID);
			}
			else if (target.name == "ItemDaily")
			{
				GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10007, "Daily");
			}
			else if(target.name.Substring(0, 10) == "ItemBranch")
			{
				// Only one digit is read: ItemBranch3 gives 3, which reads m_BranchTaskIDs[2].
				var tIndex = int.Parse(target.name.Substring(10, 1));
				var taskId = m_BranchTaskIDs[tIndex - 1];
				// The same reward shortcut as the main item, except that isTaskTri is not set.
				if(DataEntry.taskModel.GetTaskState(taskId) == TASK_STATE.CAN_BE_DONE)
				{
					TaskVo vo =  DataEntry.taskModel.GetTaskVoById(taskId);
					if(vo != null)
					{
						if(vo.commitDialogue ==0)
						{
							LuaEventParams.TaskRewardParam taskRewardParam = new LuaEventParams.TaskRewardParam();
							taskRewardParam.type = 1;
							taskRewardParam.id = taskId;
							GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 100128, taskRewardParam);
							return;
						}
					}
				}
				DataEntry.taskModel.TaskPathing(taskId);
			}
		}

		void onUpdateTeamInfo()
		{
			// The team view is rebuilt against the control-bar root on every team info event.
			m_teamInfoView.Init(m_transCtrlRoot);
		}

		/// <summary>
		/// Removes the same five listeners that StartUp adds.
		/// </summary>
		public void Clear()
		{
			m_ctrl.Clear();
			m_objRoot.SetActive(false);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_UPDATE_MY_TEAM_INFO, onUpdateTeamInfo);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_LIST_UPDATE, OnTaskListUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_SINGLEINFO_UPDATE, OnTaskListUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLvUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.GLOBAL_TASK_GUILDRINGINFO_ARRIVE, checkGuildRing);
		}

		//嵌套隐藏
		public void HideWrapper(bool root = true)
		{
			// SetUpdate(true) makes the tween ignore Unity's timeScale; on completion the root is
			// left active or inactive according to root, and taskTurn is cleared.
			Tween tw = m_transRoot.DOLocalMove(m_vec3OriginRootLocalPos + m_vec3HideDir2, m_fTweeningTime, false).SetUpdate(true).SetEase(Ease.Linear);
			
			TweenCallback cb = () => {
				m_ctrl.ShowBtnActive(true);
				UtilsExtends.SetActiveExt(m_objRoot, root);
				DataEntry.taskModel.taskTurn = false;
			};
			tw.OnComplete(cb);
		}
		
		public void Hide()
		{
			// Unlike HideWrapper, this keeps the root active after the slide.
			Tween tw = m_transRoot.DOLocalMove(m_vec3OriginRootLocalPos + m_vec3HideDir, m_fTweeningTime, false).SetUpdate(true).SetEase(Ease.Linear);
			
			TweenCallback cb = () => {
				m_ctrl.ShowBtnActive(true);
				UtilsExtends.SetActiveExt(m_objRoot, true);
				DataEntry.taskModel.taskTurn = false;
			};
			tw.OnComplete(cb);
		}

		public void Show()
		{
			// The root is activated before the tween so the slide is visible; taskTurn is set only
			// at completion, so timers waiting on it cannot fire mid-slide.
			UtilsExtends.SetActiveExt(m_objRoot, true);
			
			m_ctrl.ShowBtnActive(false);

			Tween tw = m_transRoot.DOLocalMove(m_vec3OriginRootLocalPos, m_fTweeningTime, false).SetUpdate(true).SetEase(Ease.Linear);
			
			TweenCallback cb = () => {
				DataEntry.taskModel.taskTurn = true;
			};
			tw.OnComplete(cb);
		}

		void OnTaskPanel()
		{
			m_objTeam.SetActive(false);
			m_objTask.SetActive(true);
			if(m_currentTab == 1)
			{
				GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10007);
			}
			// Sent on every switch to the task tab, whatever the previous tab was.
			GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10048, 2);
			m_currentTab = 1;
		}

		void OnTeamPanel()
		{
			m_currentTab = 2; 
			m_objTeam.SetActive(true);
			m_objTask.SetActive(false);
		}

		public void OnLvUpdate()
		{
		}

		/// 任务队列更新，重新构建任务项。
		public void OnTaskListUpdate()
		{
			// Branch and daily items are hidden before the loop and the guild check runs after it,
			// so visibility reflects the latest task list and guild membership.
			HideBranchItems();
			HideDailyItems();
			Proto_p_task_info lastProtoPtInfo = null;
			DataEntry.taskModel.SortAgain();
			for(int i=0;i<DataEntry.taskModel.TaskInfoList.Count;i++)
			{
				var tData = DataEntry.taskModel.TaskInfoList[i];
				lastProtoPtInfo = tData;
				SetTaskInfo(tData);
			}	
			
			HideGuildItems();
			
		}

		void OnMyTeam()
		{

		}

	/// <summary>
	/// Counts the active children of UICanvas; it returns true when none are active, or when
	/// exactly one is active and it is UGUINpdDialoguePanel, so that panel plus any other active
	/// panel gives false.
	/// </summary>
	private bool IsUIOver() {
		int num = 0;
		bool flag = false;
		GameObject uiRoot = GameObject.Find("UGUIRootCanvas");
		GameObject uiCanvas = uiRoot.transform.FindChild("UICanvas").gameObject;
		for (int i = 0; i < uiCanvas.transform.childCount; i++) {
			GameObject obj = uiCanvas.transform.GetChild(i).gameObject;
			if (obj.activeSelf) {
				if (obj.name == "UGUINpdDialoguePanel")
					flag = true;
				num++;
			}
		}
		if (num == 0)
			return true;
		if (num == 1 && flag)
			return true;
			return false;	
		}
	}
}
