/*
 * Owns the trigger set of one scene. The constructor maps numeric condition and action ids to node
 * types. Init builds the initial triggers from the scene's trigger configuration and enables event
 * handling. HandleEvent runs every trigger registered for an event's type, then drops those whose
 * condition asks for removal; OnUpdate produces the timer events. SyncOut and SyncIn exchange
 * trigger state by trigger order through the network socket.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PCustom;
using LitJson;
using Engine;
using Engine.Utility;
using Common.ServerConfig;

namespace Trigger
{
	public class TriggerMgr
	{
		private const float CONST_UPDATE_INTERVAL = 0.5f;

		delegate TriggerNode TriggerCreator();

		private Dictionary<int, TriggerCreator> m_conditionCreatorDic = null;	//条件生成器容器
		private Dictionary<int, TriggerCreator> m_actionCreatorDic = null;		//行为生成器容器
		private Dictionary<TriggerEvent, List<TriggerBase>> m_triggerByEvent;	//按照触发器类型划分
		/// <summary>
		/// One context object is reused for every timer tick; HandleEvent fills in its scene.
		/// </summary>
		private TriggerEventContext m_timerEventContext;
		private SceneBase m_scene;
		private float m_countTime;

		/// <summary>
		/// AddTrigger sets these from the first condition parameter when a victory trigger (action
		/// 100) waits on an object death or a group death. A later such trigger overwrites them.
		/// </summary>
		public int theEndOrder = 0;
		public int theEndGroup = 0;

		public TriggerMgr(SceneBase scene)
		{
			m_scene = scene;
			m_countTime = 0;
			m_triggerByEvent = new Dictionary<TriggerEvent, List<TriggerBase>>();
			m_timerEventContext = new TriggerEventContext();
			m_timerEventContext.triggerEvent = TriggerEvent.Timer;
			#region 条件生成器
			m_conditionCreatorDic = new Dictionary<int, TriggerCreator>();
			// Configuration refers to node types by these ids; registering one id twice makes
			// Dictionary.Add throw ArgumentException.
			RegisterConditionBTID<Condition_ObjDead>(1);
			RegisterConditionBTID<Condition_GroupDead>(2);
			RegisterConditionBTID<Condition_Timer>(3);
			RegisterConditionBTID<Condition_MechanismTouched>(4);
			RegisterConditionBTID<Condition_Counter>(5);
			RegisterConditionBTID<Condition_ObjAdd>(6);
			RegisterConditionBTID<Condition_StoryTouched>(7);
			#endregion

			#region 行为生成器
			m_actionCreatorDic = new Dictionary<int, TriggerCreator>();
			RegisterActionBTID<Action_AddObj>(1);
			RegisterActionBTID<Action_AddObjGroup>(2);
			RegisterActionBTID<Action_AddTrigger>(3);
			RegisterActionBTID<Action_RemoveObj>(4);
			RegisterActionBTID<Action_Counter>(5);
			RegisterActionBTID<Action_TouchStory>(6);
			RegisterActionBTID<Action_RemoveObjGroup>(7);
			RegisterActionBTID<Action_ShakeCamera>(8);
			RegisterActionBTID<Action_DoStoryScript>(9);
			RegisterActionBTID<Action_DoVictory>(100);
			#endregion
		}

		public void Init()
		{
			// m_status starts at 0, so HandleEvent ignores events until Init sets it to 1, even
			// when the scene has no trigger configuration.
			m_status = 1;

			Dictionary<int, TriggerVo> dic = DataEntry.triggerModel.GetConfig(m_scene.Id());
			if (null == dic)
			{
				return;
			}
			foreach (var item in dic.Values)
			{
				if (1 == item.init)
				{
					AddTrigger(item.condition, item.GetConditionParamList(), item.action, item.GetActionParamList(), item.delay, item.order);
				}
			}
		}

		public void SyncOut(int toRoleId)
		{
			// Each live trigger adds one entry to each of three parallel lists at the same index,
			// in dictionary iteration order.
			Proto_C2S_Scene_Trigger_sync package = new Proto_C2S_Scene_Trigger_sync();
			package.toroleid = toRoleId;
			int o;
			string csId, caId;
			foreach (var kv in m_triggerByEvent)
			{
				foreach (var item in kv.Value)
				{
					item.SyncOut(out o, out csId, out caId);
					package.idlist.Add(o);
					package.conditionlist.Add(csId);
					package.actionlist.Add(caId);
				}
			}
			Engine.NetSocketManager.Instance.SendMessage(package);
		}
		private TriggerBase GetTriggerByOrder(int order)
		{
			foreach (var kv in m_triggerByEvent)
			{
				foreach (var item in kv.Value)
				{
					if (item.m_order == order)
					{
						return item;
					}
				}
			}
			return null;
		}
		public void SyncIn(Proto_S2C_Scene_Trigger_sync pkg_S2C_Scene_Trigger_sync)
		{
			List<int> idlist = pkg_S2C_Scene_Trigger_sync.idlist;
			List<string> clist = pkg_S2C_Scene_Trigger_sync.conditionlist;
			List<string> alist = pkg_S2C_Scene_Trigger_sync.actionlist;

			// The three lists are read by the same index, so they must be equally long; orders
			// with no live trigger here are skipped.
			for (int i = 0; i != pkg_S2C_Scene_Trigger_sync.idlist.Count; ++i)
			{
				int o = idlist[i];
				string csId = clist[i];
				string caId = alist[i];

				TriggerBase trigger = GetTriggerByOrder(o);
				if (trigger != null)
				{
					trigger.SyncIn(o, csId, caId);
				}
			}
		}

		private int m_status;

		public void Stop()
		{
			m_status = 0;
		}

		public void AddTrigger(int conditionId, object[] conditionParams, int actionId, object[] actionParams, float delay, int order)
		{
			TriggerNode condition = CreateCondition(conditionId, conditionParams, delay);
			TriggerNode action = CreateAction(actionId, actionParams);
			TriggerBase trigger = AddTrigger(condition, action, order);

			// A mechanism condition's first parameter is an entity index. The object is spawned
			// when missing, and HandleEvent removes it when the trigger is dropped.
			if (trigger.m_triggerEvent == TriggerEvent.MechanismTouched)
			{
				int mId = (int)conditionParams[0];
				if (EntityManager.Instance.GetEntityByIndex(mId) == null)
				{
					m_scene.AddObjByIndex(mId);
				}
			}

			if (actionId == 100)
			{
				if (conditionId == 1)
				{
					theEndOrder = (int)conditionParams[0];
				}
				else if (conditionId == 2)
				{
					theEndGroup = (int)conditionParams[0];
				}
			}
		}

		public TriggerBase AddTrigger(TriggerNode condition, TriggerNode action, int order)
		{
			TriggerBase trigger = new TriggerBase(m_scene, condition, action, order);
			List<TriggerBase> triggerList = GetEventTriggers(trigger.m_triggerEvent);
			triggerList.Add(trigger);
			return trigger;
		}

		public void HandleEvent(TriggerEventContext context)
		{
			if (m_status != 1)
			{
				return;
			}

			// Handlers read the scene from the context, so it is set here for every event,
			// including the reused timer context.
			context.scene = m_scene;
			
			var originTriggerList = GetEventTriggers(context.triggerEvent);
			// Iterating a copy keeps the loop unaffected if the original list changes during an
			// action; triggers added meanwhile first run on the next event.
			List<TriggerBase> triggerList = new List<TriggerBase>(originTriggerList);
			List<TriggerBase> tobeRemovedTriggerList = null;
			foreach (TriggerBase trigger in triggerList)
			{
				if (trigger.Run(context))
				{
					AddTriggerBase(ref tobeRemovedTriggerList, trigger);
				}
			}

			if (tobeRemovedTriggerList != null)
			{
				// Only triggers whose Run returned true are removed; a dropped mechanism trigger
				// also takes its object out of the scene.
				originTriggerList.RemoveAll(
					(trigger)=>
					{
						if (tobeRemovedTriggerList.Contains(trigger))
						{
							//有些物件需要因为触发器被删除而移除
							if (trigger.m_triggerEvent == TriggerEvent.MechanismTouched)
							{
								m_scene.RemoveObj(((Condition_MechanismTouched)trigger.m_condition).m_mid);
							}
							return true;
						}
						return false;
					}
					);
			}
		}

		public void OnUpdate(float dt)
		{
			// The remainder is kept, and at most one tick fires per call. For example, dt 0.3
			// twice fires once at 0.6 and leaves 0.1. A single dt of 1.2 fires once, leaves 0.7,
			// and fires again on the next call.
			m_countTime += dt;
			if (m_countTime >= CONST_UPDATE_INTERVAL)
			{
				HandleEvent(m_timerEventContext);
				m_countTime -= CONST_UPDATE_INTERVAL;
			}
		}

		/// <summary>注册条件节点</summary>
		private void RegisterConditionBTID<T>(int id) where T : TriggerNode, new()
		{
			m_conditionCreatorDic.Add(id, () => { return new T(); });
		}
		/// <summary> 注册行为节点</summary>
		private void RegisterActionBTID<T>(int id) where T : TriggerNode, new()
		{
			m_actionCreatorDic.Add(id, () => { return new T(); });
		}
		/// <summary>获取同类型的所有触发器</summary>
		private List<TriggerBase> GetEventTriggers(TriggerEvent triggerEvent)
		{
			List<TriggerBase> triggerList = null;
			if (!m_triggerByEvent.TryGetValue(triggerEvent, out triggerList))
			{
				triggerList = new List<TriggerBase>();
				m_triggerByEvent.Add(triggerEvent, triggerList);
			}
			return triggerList;
		}
		/// <summary>收集需要移除的触发器</summary>
		private void AddTriggerBase(ref List<TriggerBase> tobeRemovedTriggerList, TriggerBase trigger)
		{
			// Created only on the first removal; HandleEvent skips the RemoveAll pass while it
			// stays null.
			if (tobeRemovedTriggerList == null)
			{
				tobeRemovedTriggerList = new List<TriggerBase>();
			}
			tobeRemovedTriggerList.Add(trigger);
		}

		/// <summary>创建条件</summary>
		private TriggerNode CreateCondition(int conditionId, object[] conditionParams, float delay)
		{
			// An unregistered id returns null. m_delay and m_id are stored for TriggerBase.Run to
			// read.
			TriggerNode condition = null;
			TriggerCreator creator = null;
			if (m_conditionCreatorDic.TryGetValue(conditionId, out creator))
			{
				condition = creator();
				condition.Init(conditionParams);
				condition.m_delay = delay;
				condition.m_id = conditionId;
			}
			return condition;
		}
		/// <summary>创建行为</summary>
		private TriggerNode CreateAction(int actionId, params object[] actionParams)
		{
			TriggerNode action = null;
			TriggerCreator creator = null;
			if (m_actionCreatorDic.TryGetValue(actionId, out creator))
			{
				action = creator();
				action.Init(actionParams);
				action.m_id = actionId;
			}
			return action;
		}
	}
}
