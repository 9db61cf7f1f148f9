/*
 * Main-screen task panel for one task type. Init looks up the title, summary and go button and
 * hooks the button's click; StartUp refreshes and subscribes to task-list, single-task and level
 * events plus one head-for-task event picked by m_taskType; Clear removes the same set. SetActive
 * pairs StartUp with true and Clear with false, and shows or hides the root unless m_bIsNotActive
 * is set. The go button passes the current task id to taskModel.TaskPathing when that id resolves
 * to a task.
 */
using GameUI;
using Game.UI;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Role;
using LuaInterface;

namespace MainViewComponent
{
	class TaskInfoView
	{
		private GameObject m_kTaskViewRoot;
		private RectTransform m_rectTaskViewTrans;

		private Text m_txtTaskName;
		private Text m_txtTaskBriefInfo;
		private Button m_btnGo;

		private int m_curTaskId;
		public int CurrentTaskId
		{
			get { return m_curTaskId; }
		}

		//tmp特殊表现，完成支线任务之后需要引导玩家继续去做下一个主线任务
		private bool m_bHeadForNextTaskNode = false;

		/// <summary>
		/// When true, SetActive still subscribes or unsubscribes but leaves the root's visibility
		/// unchanged.
		/// </summary>
		private bool m_bIsNotActive = false;
		//目前只有2种任务，主线和支线，这个枚举对应C#里面的，
		//lua里面有自己定义也有对应关系
		private TASK_TYPE m_taskType;
		public TaskInfoView()
		{
		}

		/// <summary>
		/// Must run before StartUp or SetActive, which rely on the type and root set here.
		/// </summary>
		public void Init(GameObject taskRoot, TASK_TYPE taskType = TASK_TYPE.MAIN)
		{
			m_taskType = taskType;

			m_kTaskViewRoot = taskRoot;
			m_rectTaskViewTrans = taskRoot.GetComponent<RectTransform>();

			m_txtTaskName = m_rectTaskViewTrans.FindChild("Background").FindChild("txtTaskTitle").GetComponent<Text>();
			m_txtTaskBriefInfo = m_rectTaskViewTrans.FindChild("Background").FindChild("txtTaskBriefInfo").GetComponent<Text>();
			m_btnGo = m_rectTaskViewTrans.FindChild("btnGo").GetComponent<Button>();
			UGUIEventHandlerBase.AddListener(m_btnGo.gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnGoClick);
		}

		public void StartUp()
		{
			OnTaskListUpdate();

			GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_LIST_UPDATE, OnTaskListUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_SINGLEINFO_UPDATE, OnTaskListUpdate);
			GameDispatcher.AddEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLvUpdate);

			// Only MAIN and BRANCH subscribe a head-for-task event, any other type skips it; Clear
			// makes the same choice, so m_taskType must not change between the two.
			if (m_taskType == TASK_TYPE.MAIN)
				GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_HEAD_FOR_MAIN_TASK, OnHeadForNextTaskNode);
			else if (m_taskType == TASK_TYPE.BRANCH)
				GameDispatcher.AddEventListener(CSharpGameEvent.C2L_TASK_HEAD_FOR_CUR_BRANCH_TASK, OnHeadForNextTaskNode);
		}

		public void Clear()
		{
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_LIST_UPDATE, OnTaskListUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_SINGLEINFO_UPDATE, OnTaskListUpdate);
			GameDispatcher.RemoveEventListener(CSharpGameEvent.C2C_UPDATE_LV_EXPR, OnLvUpdate);

			if (m_taskType == TASK_TYPE.MAIN)
				GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_HEAD_FOR_MAIN_TASK, OnHeadForNextTaskNode);
			else if (m_taskType == TASK_TYPE.BRANCH)
				GameDispatcher.RemoveEventListener(CSharpGameEvent.C2L_TASK_HEAD_FOR_CUR_BRANCH_TASK, OnHeadForNextTaskNode);
		}

		public void SetActive(bool value)
		{
			if (value) {
				StartUp();
			} else {
				Clear();
			}

			if (!m_bIsNotActive) {
				m_kTaskViewRoot.SetActiveExt(value);
			}
		}

		private void OnHeadForNextTaskNode()
		{
			m_bHeadForNextTaskNode = true;
		}

		public void OnTaskListUpdate()
		{
		}



		private void OnLvUpdate()
		{
			// Skips the refresh when m_curTaskId no longer maps to a task in taskModel.
			TaskVo taskVo = DataEntry.taskModel.GetTaskVoById(m_curTaskId);
			if (taskVo == null)
				return;
			OnTaskListUpdate();
		}

		void OnGoClick(GameObject target = null, BaseEventData evtData = null)
		{
			// Ignores the click when the current id has no task entry, so TaskPathing only
			// receives ids the model knows.
			if (DataEntry.taskModel.GetTaskVoById(m_curTaskId) == null) {
				return;
			}
			DataEntry.taskModel.TaskPathing(m_curTaskId);
		}
	}
}
