/*
 * Keeps each entity's active buffs and routes buff creation, replacement, events and expiry
 * through them. BuffMgr is a lazily created singleton that holds one ObjBuffMgr per entity gid
 * (made by LoadObj), a factory per logic type id (the config btid), and a set of per-entity timer
 * listeners. A buff is built by CreateBuff and then passed through the entity-level gates in
 * BuffMgr.AddBuff. ObjBuffMgr.AddBuff then replaces any buff of the same bufftype, indexes the new
 * one by id, type and event, runs its Init and fires BuffOn. In exact-sync scenes only the judge
 * client runs buff events and sends buff on/off messages, and other clients apply those messages
 * through SyncBuffOn/SyncBuffOff with sync turned off.
 */
using System.Collections.Generic;
using Engine;
using Game;
using LuaInterface;
using UnityEngine;

namespace Buff
{
    /// <summary>
    /// Buff container for one entity; its three indexes must be kept consistent by
    /// AddBuff/RemoveBuff, with at most one buff per bufftype.
    /// </summary>
    public class ObjBuffMgr
    {
        public EntityBase m_owner = null;

        /// <summary>
        /// Live buff instances keyed by config buff id, so the same id can only be active once per
        /// entity.
        /// </summary>
        public Dictionary<int, BuffBase> m_buffById = null;
        /// <summary>
        /// Buff ids subscribed to each event; lists are created lazily and are not cleaned by
        /// RemoveBuff, so they can hold ids whose buff is gone until HandleEvent prunes them.
        /// </summary>
        public Dictionary<BuffEvent, List<int>> m_buffsByEvent = null;
        /// <summary>
        /// Maps a bufftype to the one buff id currently holding it; GetBuffIdByType turns a missing
        /// entry into 0.
        /// </summary>
        public Dictionary<int, int> m_buffIdByType = null;

        public ObjBuffMgr(EntityBase owner)
        {
            m_owner = owner;
            m_buffById = new Dictionary<int, BuffBase>();
            m_buffsByEvent = new Dictionary<BuffEvent, List<int>>();
            m_buffIdByType = new Dictionary<int, int>();
        }

        public void AddBuff(BuffBase newBuff, bool bSync = true)
        {
            var newBuffId = newBuff.buffId;
            var bv = DataEntry.buffModel.GetConfig(newBuffId);
            var bufftype = bv.bufftype;

            //重置旧buff
            var oldBuffId = GetBuffIdByType(bufftype);
            // A buff of the same type is already recorded. Its resettype decides the outcome:
            // NOTHING keeps the old buff and drops the new one, and TRY_DONOW keeps the old one
            // only if its priority is strictly higher (old 5 vs new 3 keeps old; 5 vs 5 replaces
            // it). Any other resettype always replaces the old buff.
            if (0 != oldBuffId)
            {
                var oldBuff = GetBuffById(oldBuffId);
                if (null != oldBuff)
                {
                    BuffVo oldBV = DataEntry.buffModel.GetConfig(oldBuffId);
                    if (oldBV.resettype == (int)BuffResetType.NOTHING)
                    {
                        return;
                    }
                    if (oldBV.resettype == (int)BuffResetType.TRY_DONOW && oldBV.priority > bv.priority)
                    {
                        return;
                    }
                }
                // This also runs when the type entry points at a missing instance, so RemoveBuff's
                // config fallback clears the stale type mapping; bSync is false, so no buff_off
                // message goes out.
                RemoveBuff(oldBuffId, false);
            }

            //全推
            if (BuffMgr.Instance.GetBuffType(newBuffId) == (int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI)
            {
                // A BATI buff strips every current buff whose logic type CanClearByBATI accepts;
                // the keys are copied first because RemoveBuff edits m_buffById during the loop.
                List<int> oldBuffIds = new List<int>(m_buffById.Keys);
                foreach (var id in oldBuffIds)
                {
                    if (BuffMgr.Instance.CanClearByBATI(BuffMgr.Instance.GetBuffType(id)))
                    {
                        RemoveBuff(id, false);
                    }
                }
            }

            Singleton<BuffEffectMgr>.Instance.AddBuffEffect(m_owner, newBuffId,
                BuffEffectMgr.BUFF_EFFECT_TYPE.BUFF_EFFECT);

            // Removing first lets a re-added id overwrite its old instance instead of throwing on
            // Add.
            m_buffById.Remove(newBuffId);
            m_buffById.Add(newBuffId, newBuff);
            // Dictionary.Add would throw on a duplicate type, which the replacement step above
            // prevents by removing or returning first.
            m_buffIdByType.Add(bufftype, newBuffId);

            m_owner.Remember_Ataacked(newBuff.caster);

            // Subscribing with RemoveAll then Add leaves one entry per id, placed at the end of
            // each event list.
            var careEvtDic = newBuff.GetCareEventDic();
            foreach (var bEvt in careEvtDic.Keys)
            {
                var buffIdList = GetBuffIdListByEvent(bEvt);
                buffIdList.RemoveAll(X => X == newBuffId);
                buffIdList.Add(newBuffId);

                // Init is not dispatched through HandleEvent; it runs once, directly, at the
                // moment the buff is added.
                if (bEvt == BuffEvent.Init)
                {
                    var context = new BuffEventContext();
                    context.buffEvent = BuffEvent.Init;
                    context.caster = newBuff.caster;
                    context.owner = newBuff.owner;
                    context.trigger = null;
                    context.buff = newBuff;
                    newBuff.Run(context);
                }
                else if (bEvt == BuffEvent.Timer)
                {
                    // Registration is keyed by owner gid, so several timer buffs on one entity
                    // share a single listener entry.
                    BuffMgr.Instance.AddTimerListener(newBuff.owner, this);
                }
            }

            //buff事件回调
            var eventContext = new BuffEventContext();
            // BuffOn reaches all of the owner's buffs subscribed to it, including the new one, and
            // the added id is passed under the "buffId" key.
            eventContext.paramList.Add("buffId", newBuffId);
            BuffMgr.Instance.HandleBuffEvent(newBuff.owner, BuffEvent.BuffOn, eventContext);

            var curScene = EntityMainRole.Instance.Scene;
            // The buff_on message is sent only when syncing is requested, the scene is exact-sync,
            // this client is the judge and there is a caster; t is the sender's Time.time.
            if (bSync && curScene != null && curScene.ExactSync && EntityMainRole.Instance.IsJudge && newBuff.caster != null)
            {
                var proto_C2S_Scene_Player_buff_on = new Proto_C2S_Scene_Player_buff_on();
                proto_C2S_Scene_Player_buff_on.casterId = newBuff.caster.gid;
                proto_C2S_Scene_Player_buff_on.victimId = newBuff.owner.gid;
                proto_C2S_Scene_Player_buff_on.buffId = newBuff.buffId;
                proto_C2S_Scene_Player_buff_on.t = Time.time;
                proto_C2S_Scene_Player_buff_on.paramStr = newBuff.paramStr;
                NetSocketManager.Instance.SendMessage(proto_C2S_Scene_Player_buff_on);
            }
        }

        /// <summary>
        /// Works for ids with or without a live instance. BuffOff is fired before On_Quit and the
        /// dictionary removal, so handlers still find the buff. Event lists are left as they are
        /// and pruned later by HandleEvent.
        /// </summary>
        public void RemoveBuff(int buffId, bool bSync = true)
        {
            var buff = GetBuffById(buffId);
            var buffType = 0;

            //buff事件回调
            if (null != buff)
            {
                var eventContext = new BuffEventContext();
                eventContext.paramList.Add("buffId", buffId);
                BuffMgr.Instance.HandleBuffEvent(buff.owner, BuffEvent.BuffOff, eventContext);

                buffType = buff.buffType;
                buff.On_Quit();
                m_buffById.Remove(buffId);
            }
            else
            {
                // With no instance, the type comes from config so the type index can still be
                // cleared.
                var bv = DataEntry.buffModel.GetConfig(buffId);
                buffType = bv.bufftype;
            }
            // The mapping is cleared only if it still points at this id, so removing a buff that
            // was already displaced does not erase its successor's entry.
            if (GetBuffIdByType(buffType) == buffId)
            {
                m_buffIdByType.Remove(buffType);
            }

            // Unlike AddBuff this reads SceneController's current scene and needs no caster.
            if (bSync && SceneController.Instance.CurrentScene.ExactSync && EntityMainRole.Instance.IsJudge)
            {
                var msg = new Proto_C2S_Scene_Player_buff_off();
                msg.roleId = m_owner.gid;
                msg.buffId = buffId;
                NetSocketManager.Instance.SendMessage(msg);
            }

            Singleton<BuffEffectMgr>.Instance.RemoveBuffEffect(m_owner, buffId);
        }

        /// <summary>
        /// Creates the list on first use, so HandleEvent allocates nothing when no buff is removed.
        /// </summary>
        private void AddInt(ref List<int> list, int v)
        {
            if (null == list)
            {
                list = new List<int>();
            }
            list.Add(v);
        }

        /// <summary>
        /// Runs every buff subscribed to context.buffEvent, then removes those that expired or used
        /// up their triggers. Timer ticks arrive here from BuffMgr.OnUpdate, and other events
        /// arrive from BuffMgr.HandleBuffEvent.
        /// </summary>
        public void HandleEvent(BuffEventContext context)
        {
            var buffEvent = context.buffEvent;
            var buffIdList = GetBuffIdListByEvent(buffEvent);

            // A timer listener with no timer buffs left unregisters itself and does nothing.
            if (buffEvent == BuffEvent.Timer && buffIdList.Count == 0)
            {
                BuffMgr.Instance.RemoveTimerListener(m_owner);
                return;
            }

            // A snapshot is iterated because buff.Run and RemoveBuff can re-enter HandleEvent
            // through BuffOff and change the live list.
            var copyBuffIdList = new List<int>();
            for (int i = 0; i < buffIdList.Count; i++)
            {
                copyBuffIdList.Add(buffIdList[i]);
            }

            List<int> tobeRemovedBuffIdList = null;

            for (var i = 0; i < copyBuffIdList.Count; i++)
            {
                var buffId = copyBuffIdList[i];

                var buff = GetBuffById(buffId);
                // A stale id whose buff is gone is removed (with sync) and queued for pruning from
                // the live list.
                if (null == buff)
                {
                    RemoveBuff(buffId, true);
                    AddInt(ref tobeRemovedBuffIdList, buffId);
                    continue;
                }

                // The context object is shared, so buff, caster and owner are overwritten for each
                // buff before it runs.
                context.buff = buff;
                context.caster = buff.caster;
                context.owner = buff.owner;
                buff.Run(context);

                var remove = false;
                // Expiry rule: on Timer ticks, a positive lifetime (absolute, life + Time.time
                // from CreateBuff) ends the buff once context.time reaches it, so life 3 created
                // at time 10 ends on the first tick at or after 13. On any event, a positive
                // maxTriggerCount ends the buff once triggerCount reaches it.
                if ((buffEvent == BuffEvent.Timer && buff.GetLifeTime() > 0f && context.time >= buff.GetLifeTime()) || (buff.maxTriggerCount > 0 && buff.triggerCount >= buff.maxTriggerCount))
                {
                    remove = true;
                }
                if (remove)
                {
                    RemoveBuff(buffId, true);
                    AddInt(ref tobeRemovedBuffIdList, buffId);
                }
            }

            if (null != tobeRemovedBuffIdList)
            {
                // Pruning is applied to the live list, not the snapshot, and only removes ids
                // collected in this pass.
                buffIdList.RemoveAll(buffId => tobeRemovedBuffIdList.Contains(buffId));
            }

            // Stops future timer ticks once the last timer buff has been removed.
            if (buffEvent == BuffEvent.Timer && buffIdList.Count == 0)
            {
                BuffMgr.Instance.RemoveTimerListener(m_owner);
            }
        }

        #region public

        /// <summary>
        /// Creates and stores an empty list for an unseen event, so callers can modify the returned
        /// list in place.
        /// </summary>
        public List<int> GetBuffIdListByEvent(BuffEvent buffEvent)
        {
            List<int> buffIdList = null;
            if (!m_buffsByEvent.TryGetValue(buffEvent, out buffIdList))
            {
                buffIdList = new List<int>();
                m_buffsByEvent.Add(buffEvent, buffIdList);
            }

            return buffIdList;
        }

        /// <summary>
        /// Returns 0 when no buff holds the type; AddBuff and RemoveBuff treat 0 as "none".
        /// </summary>
        public int GetBuffIdByType(int buffType)
        {
            int buffId = 0;
            m_buffIdByType.TryGetValue(buffType, out buffId);
            return buffId;
        }

        public BuffBase GetBuffById(int buffId)
        {
            BuffBase buff = null;
            m_buffById.TryGetValue(buffId, out buff);
            return buff;
        }

        /// <summary>
        /// nice == -1 removes every buff; otherwise only buffs whose config nice matches. Removals
        /// use the default sync flag, so buff_off messages may be sent.
        /// </summary>
        public void ClearBuff(int nice)
        {
            var lst = new List<int>(m_buffById.Keys);
            foreach (var buffId in lst)
            {
                if (nice == -1 || DataEntry.buffModel.GetConfig(buffId).nice == nice)
                {
                    RemoveBuff(buffId);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Global entry point: per-entity buff managers, buff factories, timer dispatch and network
    /// sync handling.
    /// </summary>
    public class BuffMgr
    {
        /// <summary>
        /// Entity gid → that entity's buff container; entities without an entry silently ignore
        /// buff calls.
        /// </summary>
        private Dictionary<int, ObjBuffMgr> m_objBuffMgrs = null;

        private delegate BuffBase BuffCreator();

        /// <summary>
        /// Logic type id (config btid) → creator; CreateBuff returns null for an unregistered btid.
        /// </summary>
        private Dictionary<int, BuffCreator> m_creatorDic = null;

        private static BuffMgr m_instance = null;

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only instance.
        /// </summary>
        public static BuffMgr Instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new BuffMgr();
                }

                return m_instance;
            }
        }

        #region 定时buff

        /// <summary>
        /// Entities whose managers receive a Timer event on every OnUpdate, one entry per gid.
        /// </summary>
        private Dictionary<int, ObjBuffMgr> m_timerLiteners = new Dictionary<int, ObjBuffMgr>();
        /// <summary>
        /// One context reused for every timer tick; HandleEvent overwrites its buff fields for each
        /// buff.
        /// </summary>
        private BuffEventContext m_context = new BuffEventContext();

        #endregion

        /// <summary>
        /// Registers one factory per supported logic type; Dictionary.Add throws if a type is
        /// registered twice.
        /// </summary>
        private BuffMgr()
        {
            m_objBuffMgrs = new Dictionary<int, ObjBuffMgr>();
            m_creatorDic = new Dictionary<int, BuffCreator>();

            //数值类
            RegisterBTID<Buff_UpdateAttribute_MaxHP>((int)BuffLogicType.UPDATE_ATTRIBUTE_MAXHP);
            RegisterBTID<Buff_UpdateAttribute_Att>((int)BuffLogicType.UPDATE_ATTRIBUTE_ATT);
            RegisterBTID<Buff_UpdateAttribute_Def>((int)BuffLogicType.UPDATE_ATTRIBUTE_DEF);
            RegisterBTID<Buff_UpdateAttribute_Crit>((int)BuffLogicType.UPDATE_ATTRIBUTE_CRIT);
            RegisterBTID<Buff_UpdateAttribute_Speed>((int)BuffLogicType.UPDATE_ATTRIBUTE_SPEED);

            //buff状态机
            RegisterBTID<Buff_ETBStatus_BATI>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI);
            RegisterBTID<Buff_ETBStatus_HouYang>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HOUYANG);
            RegisterBTID<Buff_ETBStatus_HIT_RECOVER>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_RECOVER);
            RegisterBTID<Buff_ETBStatus_HIT_BACK>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_BACK);
            RegisterBTID<Buff_ETBStatus_HIT_DOWN>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_DOWN);
            RegisterBTID<Buff_ETBStatus_HIT_FLY>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_HIT_FLY);
            RegisterBTID<Buff_ETBStatus_DIZZY>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_DIZZY);
            RegisterBTID<Buff_ETBStatus_BOUND>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BOUND);
            RegisterBTID<Buff_ETBStatus_Floating>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_FLOATING);

            //buff逻辑机
            RegisterBTID<Buff_Status_ShotSkillSpread>((int)BuffLogicType.DAMAGE_SET_STATUS_SHOT_SKILL_SPREAD);
            RegisterBTID<Buff_Status_DenySkillType>((int)BuffLogicType.DAMAGE_SET_STATUS_DENY_SKILLTYPE);
            RegisterBTID<Buff_Status_DeathClock>((int)BuffLogicType.DAMAGE_SET_STATUS_DEATH_CLOCK);
            RegisterBTID<Buff_Status_God>((int)BuffLogicType.DAMAGE_SET_STATUS_GOD);
            RegisterBTID<Buff_Status_Gravity>((int)BuffLogicType.DAMAGE_SET_STATUS_GRAVITY);
            RegisterBTID<Buff_Status_AI>((int)BuffLogicType.DAMAGE_SET_STATUS_AI);
            RegisterBTID<Buff_Status_Camp>((int)BuffLogicType.DAMAGE_SET_STATUS_CAMP);
            RegisterBTID<Buff_Status_Slave>((int)BuffLogicType.DAMAGE_SET_STATUS_SLAVE);
            RegisterBTID<Buff_Status_Mark>((int)BuffLogicType.DAMAGE_SET_STATUS_MARK);
            RegisterBTID<Buff_Status_InVisible>((int)BuffLogicType.DAMAGE_SET_STATUS_INVIS);
            RegisterBTID<Buff_Status_FastLoader>((int)BuffLogicType.DAMAGE_SET_STATUS_FASTLOADER);
            RegisterBTID<Buff_Status_ShadowBlur>((int) BuffLogicType.DAMAGE_SET_STATUS_SHADOWBLUR);

            //timer buff
            RegisterBTID<Buff_UpdateAttribute_HP_OnTimer>((int)BuffLogicType.UPDATE_ATTRIBUTE_HP_ONTIMER);
            RegisterBTID<Buff_UpdateAttribute_Armor_OnTimer>((int) BuffLogicType.UPDATE_ATTRIBUTE_ARMOR_ONTIMER);
            RegisterBTID<Buff_TouchStory_DisReport_OnTimer>((int)BuffLogicType.TOUCH_STORY_DISREPORT_ONTIMER);

            //正向
            RegisterBTID<Buff_UseSkill_OnTargetAround>((int)BuffLogicType.USESKILL_ON_TARGET_AROUND);
            RegisterBTID<Buff_Settle_Vampire>((int)BuffLogicType.SETTLE_EVENT_HIT_VAMPIRE);
            RegisterBTID<Buff_Settle_AmplifyDamage>((int)BuffLogicType.SETTLE_EVENT_HIT_AMPLIFYDAMAGE);

            //反向
            RegisterBTID<Buff_Settle_ReduceDamage>((int)BuffLogicType.SETTLE_EVENT_HITED_REDUCEDAMAGE);
            RegisterBTID<Buff_Settle_Counter>((int)BuffLogicType.SETTLE_EVENT_HITED_COUNTER);
        }

        /// <summary>
        /// Each creator returns a new instance through T's parameterless constructor.
        /// </summary>
        private void RegisterBTID<T>(int id) where T : BuffBase, new()
        {
            m_creatorDic.Add(id, delegate { return new T(); });
        }

        /// <summary>
        /// Replaces any existing container for the gid, dropping its buffs without BuffOff or
        /// On_Quit.
        /// </summary>
        public void LoadObj(EntityBase obj)
        {
            m_objBuffMgrs[obj.gid] = new ObjBuffMgr(obj);
        }

        /// <summary>
        /// Also drops the timer registration and all buff effects for the entity.
        /// </summary>
        public void RemoveObj(EntityBase obj)
        {
            m_objBuffMgrs.Remove(obj.gid);

            RemoveTimerListener(obj);
            Singleton<BuffEffectMgr>.Instance.RemoveBuffEffect(obj);
        }

        /// <summary>
        /// Builds a buff from config by its btid and fills in its counters and caster. Parameters
        /// are config params followed by the extra list, so config [1, 2.5f] plus extras [x] gives
        /// [1, 2.5f, x]. A positive config life becomes an absolute end time. Returns null if the
        /// btid has no creator.
        /// </summary>
        public BuffBase CreateBuff(int buffId, EntityBase caster = null, string paramStr = "", params object[] list)
        {
            BuffCreator creator = null;
            BuffBase buff = null;

            var bv = DataEntry.buffModel.GetConfig(buffId);
            if (m_creatorDic.TryGetValue(bv.btid, out creator))
            {
                buff = creator();

                buff.buffId = buffId;
                buff.buffType = bv.bufftype;
                buff.nice = bv.nice;
                buff.triggerCount = 0;
                buff.maxTriggerCount = bv.maxtriggercount;
                buff.caster = caster;

                var list1 = bv.GetBuffParamList();
                var list2 = list1;
                if (null != list)
                {
                    list2 = new object[list1.Length + list.Length];
                    list1.CopyTo(list2, 0);
                    list.CopyTo(list2, list1.Length);
                }
                buff.SetParams(list2);

                if (bv.life > 0f)
                {
                    buff.SetLifeTime(bv.life + Time.time);
                }

                buff.Refresh();
                buff.paramStr = paramStr;
            }

            return buff;
        }

        /// <summary>
        /// Both bounds are exclusive; DAMAGE_SET_BEGIN and DAMAGE_SET_END themselves are not logic
        /// status types.
        /// </summary>
        public bool IsLogicStatusBuff(int buffType)
        {
            return buffType > (int)BuffLogicType.DAMAGE_SET_BEGIN && buffType < (int)BuffLogicType.DAMAGE_SET_END;
        }

        /// <summary>
        /// GRAVITY is always clearable; otherwise any logic status type except LOGICSTOP and BATI
        /// itself.
        /// </summary>
        public bool CanClearByBATI(int buffType)
        {
            return BATI_Special_Deny(buffType) || (IsLogicStatusBuff(buffType) && buffType != (int)BuffLogicType.DAMAGE_SET_STATUS_LOGICSTOP && buffType != (int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI);
        }

        public bool NeedAction(int buffLogicType)
        {
            return buffLogicType != (int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI && buffLogicType != (int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BOUND;
        }

        private bool BATI_Special_Deny(int buffLogicType)
        {
            switch (buffLogicType)
            {
                case (int)BuffLogicType.DAMAGE_SET_STATUS_GRAVITY:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The complement used for BATI: non-logic types and BATI itself may be added, GRAVITY
        /// never.
        /// </summary>
        public bool CanAddInBATI(int buffLogicType)
        {
            return !BATI_Special_Deny(buffLogicType) && (!IsLogicStatusBuff(buffLogicType) ||
                   buffLogicType == (int) BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI);
        }

        /// <summary>
        /// Gates run in order: unavailable entity, deny type, entity logic check, BATI or
        /// invincibility, then floating; any failure drops the buff with no message.
        /// </summary>
        public void AddBuff(EntityBase obj, BuffBase buff, bool bSync = true)
        {
            if (obj.IsUnAvailable()) return;

            var objDenyType = obj.GetBuffDenyType();
            // A deny type of -1 blocks all buffs, 0 blocks none, and any other value blocks buffs
            // whose nice equals it.
            if (objDenyType == -1)
            {
                //任何buff都不能加
                return;
            }
            else if (objDenyType != 0)
            {
                //禁止类型
                if (objDenyType == buff.nice)
                    return;
            }

            var buffLogicType = GetBuffType(buff.buffId);
            if (IsLogicStatusBuff(buffLogicType))
            {
                //针对逻辑状态类型
                if (NeedAction(buffLogicType))
                {
                    //当前obj会对menu前的触发逻辑buff做出行动
                    if (!obj.CanAddLogicType(buffLogicType)) return;
                }
            }

            //BATI不允许任何节操buff
            if ((obj.GetETBStatus() == (int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI || obj.GetAttribute((int)OType.o_invin) > 0f) && CanClearByBATI(buffLogicType)) return;

            //跳转状态,只允许逻辑buff
            if (obj.GetETBStatus() == (int) BuffLogicType.DAMAGE_SET_STATUS_ETB_FLOATING &&
                buffLogicType != (int) BuffLogicType.DAMAGE_SET_STATUS_ETB_FLOATING && CanClearByBATI(buffLogicType)) return;

            ObjBuffMgr objBuffMgr = null;
            // The owner is set here, before ObjBuffMgr.AddBuff, because the Init run and BuffOn
            // dispatch there read buff.owner.
            if (m_objBuffMgrs.TryGetValue(obj.gid, out objBuffMgr))
            {
                buff.owner = obj;
                objBuffMgr.AddBuff(buff, bSync);
            }
        }

        public void RemoveBuff(EntityBase obj, int buffId, bool bSync = true)
        {
            ObjBuffMgr objBuffMgr = null;
            if (m_objBuffMgrs.TryGetValue(obj.gid, out objBuffMgr))
            {
                objBuffMgr.RemoveBuff(buffId, bSync);
            }
        }

        //只触发本地客户端的buff
        public void HandleBuffEvent(EntityBase obj, BuffEvent buffEvent, BuffEventContext context)
        {
            // In exact-sync scenes only the judge runs buff events; in other scenes every client
            // does. obj.Scene is read without a null check.
            if (!EntityMainRole.Instance.IsJudge && obj.Scene.ExactSync) return;

            ObjBuffMgr objBuffMgr = null;
            if (m_objBuffMgrs.TryGetValue(obj.gid, out objBuffMgr))
            {
                context.buffEvent = buffEvent;
                objBuffMgr.HandleEvent(context);
            }
        }

        #region 定时器

        /// <summary>
        /// An existing entry for the gid is kept, so repeated registration is harmless.
        /// </summary>
        public void AddTimerListener(EntityBase obj, ObjBuffMgr objBuffMgr)
        {
            if (!m_timerLiteners.ContainsKey(obj.gid))
            {
                m_timerLiteners.Add(obj.gid, objBuffMgr);
            }
        }

        public void RemoveTimerListener(EntityBase obj)
        {
            m_timerLiteners.Remove(obj.gid);
        }

        /// <summary>
        /// Non-judge clients in an exact-sync scene skip timer processing. Listener values are
        /// copied first because HandleEvent can unregister listeners during the loop.
        /// </summary>
        public void OnUpdate()
        {
            if (!EntityMainRole.Instance.IsJudge && EntityMainRole.Instance.Scene != null && EntityMainRole.Instance.Scene.ExactSync) return;

            m_context.buffEvent = BuffEvent.Timer;
            m_context.time = Time.time;
            if (m_timerLiteners.Values.Count > 0)
            {
                List<ObjBuffMgr> listenerList = new List<ObjBuffMgr>(m_timerLiteners.Values);
                for (int i = 0; i < listenerList.Count; i++)
                {
                    var listener = listenerList[i];
                    listener.HandleEvent(m_context);
                }
            }
        }

        #endregion

        #region 针对特殊buff的工具

        /// <summary>
        /// Returns the config btid, the logic type used by the factories and BATI rules, not
        /// bufftype, which is the replacement slot.
        /// </summary>
        public int GetBuffType(int buffId)
        {
            var bv = DataEntry.buffModel.GetConfig(buffId);
            return bv.btid;
        }

        public void ClearBuff(EntityBase obj, int nice)
        {
            ObjBuffMgr objBuffMgr = null;
            if (m_objBuffMgrs.TryGetValue(obj.gid, out objBuffMgr))
            {
                objBuffMgr.ClearBuff(nice);
            }
        }

        public bool HasBuff(EntityBase obj, int buffId)
        {
            ObjBuffMgr objBuffMgr = null;
            if (m_objBuffMgrs.TryGetValue(obj.gid, out objBuffMgr))
            {
                return null != objBuffMgr.GetBuffById(buffId);
            }

            return false;
        }

        #endregion

        #region 同步消息的处理

        /// <summary>
        /// Rebuilds a buff from a buff_on message: parameters parsed from paramStr are appended
        /// after config params, and the buff is added with sync off so it is not re-broadcast.
        /// Unknown caster or victim ids drop the message.
        /// </summary>
        public void SyncBuffOn(int casterId, int victimId, int buffId, float t, string paramStr)
        {
            var caster = EntityManager.Instance.GetEntity(casterId);
            if (null == caster) return;
            var victim = EntityManager.Instance.GetEntity(victimId);
            if (null == victim) return;

            var paramList = BTTool.Instance.StrToList(paramStr);
            var buff = CreateBuff(buffId, caster, paramStr, paramList);
            AddBuff(victim, buff, false);
        }

        /// <summary>
        /// Applies a buff_off message with sync off; an unknown victim id is ignored.
        /// </summary>
        public void SyncBuffOff(int victimId, int buffId)
        {
            var victim = EntityManager.Instance.GetEntity(victimId);
            if (null == victim) return;
            RemoveBuff(victim, buffId, false);
        }

        #endregion

    }
}
