/*
 * Runs one part of a skill over time. A phase progress (one per phase of a Skill, driven by Update)
 * waits for its phase's begin time, applies the phase state to the caster, and fires each event of
 * the phase list at its time, repeating the plain events times over interval; it is done once its
 * duration has passed and every event has fired. A bullet progress (UpdateBullet) fires the shots
 * of one bullet event; a blink progress (UpdateBlink) drives the caster's BlinkCtrl until the blink
 * ends. Bullet and blink progresses come from SkillProgressCtrl and go back to it on Dispose.
 *
 * Hits reported through ON_HIT play the hit effect, the phase's 命中 sounds and 命中位置 effects,
 * and are settled where this client has the say (SkillCtrl.Settle); a player who is not the judge
 * of a synced scene sends the hit to the judge instead. Synced progresses (another client's skill)
 * only show: their bullets, blinks and summons arrive as their own messages.
 */
using System.Collections.Generic;
using UnityEngine;
using CameraManager;

namespace Engine
{
    /// <summary>
    /// What one cast of a skill knows, shared by its phases, shots, blinks and their hits; a new one
    /// is made for every cast, so a running bullet keeps the cast that fired it.
    /// </summary>
    public class SkillCastData
    {
        /// <summary>
        /// The caster's SkillCtrl: bullet and blink progresses are registered with it (AddBullet,
        /// AddBlink), blinks are driven through it, and turn events reach its turnCtrl.
        /// </summary>
        public SkillCtrl ctrl;
        public EntityBase caster;
        public int casterId;
        /// <summary>
        /// Read by phase progresses each tick: eventDict gives a phase's event list and stateDict
        /// its begin time and duration.
        /// </summary>
        public SkillInfo info;
        public int skillId;
        public int skillLv;
        /// <summary>
        /// Carried unchanged into every bullet, AOE, broadcast and Settle call of this cast.
        /// </summary>
        public int camp;
        public EntityBase target;
        /// <summary>
        /// True for another client's cast: Fire then skips bullets, summons and blinks, and hits
        /// only play their visuals and sounds, with no settlement and no message sent.
        /// </summary>
        public bool isSync;
        /// <summary>
        /// Optional per-cast overrides; when null, each event falls back to its own default (fire
        /// point, caster facing, target or caster position).
        /// </summary>
        public Vector3? preBeginPos;
        public Vector3? preBeginDir;
        public Vector3? preEndPos;
        /// <summary>
        /// Used as the blink facing when a blink event has isBlinkDir set; otherwise the caster's
        /// forward is used.
        /// </summary>
        public Vector3 castDir;
        /// <summary>
        /// Read only by the blink kinds 朝向目标初始位置 and 到目标初始位置, so the blink aims where the target
        /// stood at cast time, not where it stands now.
        /// </summary>
        public Vector3 targetInitPos;
        /// <summary>
        /// Passed as is to SkillCtrl.Settle with each hit this client settles.
        /// </summary>
        public float[] attrs = new float[26];

        /// <summary>
        /// Custom end point, else the target, else the caster's own position.
        /// </summary>
        public Vector3 GetEndPos()
        {
            // Shared by bullets of the 终点位置 kind, AOEs at 终点位置 or 命中位置, summons at 终点位置 and
            // effects of any unlisted position kind. The target is used whenever it is non-null,
            // dead or not.
            if (preEndPos != null)
            {
                return preEndPos.Value;
            }
            if (target != null)
            {
                return target.position;
            }
            return caster.position;
        }
    }

    public class SkillProgress
    {
        /// <summary>
        /// A call with isEnd set is not a hit: MakeHit only plays effectId for it and marks a
        /// blink's progress finished. srcPos is passed through to settlement or to the judge.
        /// </summary>
        public delegate void ON_HIT(EntityBase target, Vector3 srcPos, Vector3 hitPos, Vector3 hitDir, int effectId, bool isEnd);
        public delegate void ON_CRIT(EntityBase defender);

        /// <summary>
        /// Picks which update applies (Update, UpdateBullet or UpdateBlink); Dispose also checks
        /// it, since only a BLINK progress has to stop the caster's blink.
        /// </summary>
        enum MODE
        {
            PHASE = 1,
            BULLET,
            BLINK,
        }

        MODE _mode;
        /// <summary>
        /// Set by OnFetch and cleared by Dispose. Bullet and blink updates report finished as soon
        /// as it is false, which lets a shot loop stop when a hit disposes this progress mid-loop.
        /// </summary>
        bool _inUse;
        SkillCastData _cast;
        /// <summary>
        /// Seconds on this progress's clock, counting any start offset passed to Begin, InitBullet
        /// or InitBlink.
        /// </summary>
        float _time;

        // phase
        Skill _skill;
        /// <summary>
        /// Key into both eventDict and stateDict of the cast's SkillInfo.
        /// </summary>
        SKILL_STATE_TYPE _phase;
        List<BaseSkillEvent> _events;
        /// <summary>
        /// One counter per entry of _events: how many repeats of that event have fired in the
        /// current cast.
        /// </summary>
        int[] _fireCount;
        /// <summary>
        /// Ensures Skill.EnterPhase runs once per Begin, on the first tick at or after the phase's
        /// begin time.
        /// </summary>
        bool _entered;
        /// <summary>
        /// Starts true so a phase progress that has not been begun reports itself finished and
        /// Update does nothing.
        /// </summary>
        bool _done = true;

        // bullet and blink
        int _groupId;
        /// <summary>
        /// The phase event list the bullet or blink came from; each hit scans it for 命中 sounds and
        /// 命中位置 effects and hands it to Settle.
        /// </summary>
        List<BaseSkillEvent> _groupEvents;
        SkillEventBullet _bulletEvt;
        int _shots;
        /// <summary>
        /// Shots fired so far; a shot counts as fired before FireShot runs, so a dispose during the
        /// shot cannot make it fire again.
        /// </summary>
        int _fired;
        bool _syncShot;
        Vector3 _shotPos;
        Vector3 _shotDir;
        float _shotRange;
        /// <summary>
        /// Set when SkillCtrl.UpdateBlink reports the blink over, or when the hit handler gets an
        /// end call.
        /// </summary>
        bool _blinkDone;

        public SkillProgress()
        {
        }

        #region phase

        /// <summary>
        /// Binds the progress to its skill and phase once; Begin is still needed for every cast,
        /// because _done stays true until then and Update returns at once.
        /// </summary>
        public void InitPhase(Skill skill, SKILL_STATE_TYPE phase)
        {
            _mode = MODE.PHASE;
            _skill = skill;
            _phase = phase;
        }

        public SKILL_STATE_TYPE phase
        {
            get { return _phase; }
        }

        public bool entered
        {
            get { return _entered; }
        }

        public bool done
        {
            get { return _done; }
        }

        /// <summary>
        /// Starts the phase clock for a new cast; time is how far the cast already is (a synced cast
        /// that arrives late).
        /// </summary>
        public void Begin(SkillCastData cast, float time)
        {
            _cast = cast;
            _events = cast.info.eventDict.GetValue(_phase);
            // A fresh array per cast, so a new cast starts with no events fired.
            _fireCount = new int[_events.Count];
            // A late start fires at once every event whose time has already passed: with beginTime
            // 0.2 and time 0.5, the first tick sees local time 0.3 plus the frame and fires an
            // event at 0.1 straight away.
            _time = time;
            _entered = false;
            _done = false;
        }

        public void Reset()
        {
            // Clearing _events is what the null check inside Update's event loop sees when the
            // skill ends during a Fire call. _done set true makes later updates return at once.
            _cast = null;
            _events = null;
            _fireCount = null;
            _entered = false;
            _done = true;
        }

        /// <summary>
        /// Returns true once the phase is over. Events fire in list order within a tick, each
        /// catching up on all repeats due by now.
        /// </summary>
        public bool Update(float elapsedTime)
        {
            if (_done)
            {
                return true;
            }
            _time += elapsedTime;
            // Read each tick rather than cached, and used for both the begin wait and the end
            // test.
            SkillStateData stateData = _cast.info.stateDict.GetValue(_phase);
            // Before the phase's begin time nothing happens, not even EnterPhase.
            if (_time < stateData.beginTime)
            {
                return false;
            }
            if (!_entered)
            {
                _entered = true;
                _skill.EnterPhase(stateData);
            }
            // Event times and the phase duration are measured from the phase's begin time, not
            // from the cast start.
            float local = _time - stateData.beginTime;
            bool pending = false;
            for (int i = 0; _events != null && i < _events.Count; i++)
            {
                BaseSkillEvent evt = _events[i];
                int total = Repeats(evt);
                // Repeat n of an event is due at time + n × interval. Example: time 0.1, interval
                // 0.25, three repeats: they fire at local 0.1, 0.35 and 0.6, so a tick that jumps
                // from 0.05 to 0.7 fires all three in this loop.
                while (_events != null && _fireCount[i] < total && local >= evt.time + _fireCount[i] * evt.interval)
                {
                    _fireCount[i]++;
                    Fire(evt, i);
                }
                // A hit inside Fire may end the skill (the caster dies), which resets this phase.
                if (_events == null)
                {
                    return true;
                }
                // Any event with repeats left keeps the phase running, whatever its duration says.
                if (_fireCount[i] < total)
                {
                    pending = true;
                }
            }
            // Both conditions are needed: with duration 0.5 and a last repeat due at 0.6, the
            // phase stays open until 0.6.
            if (!pending && local >= stateData.duration)
            {
                _done = true;
            }
            return _done;
        }

        // AOE tests, turn steps and bullet shots use times themselves; a damage event only holds numbers.
        int Repeats(BaseSkillEvent evt)
        {
            // For every other kind the level's times value, cut to an int, is the repeat count; a
            // count of 0 or less means the event never fires and never holds the phase open.
            switch (evt.eventType)
            {
                case SKILL_EVENT_TYPE.子弹:
                case SKILL_EVENT_TYPE.AOE:
                case SKILL_EVENT_TYPE.伤害:
                case SKILL_EVENT_TYPE.模型转向:
                    return 1;
            }
            return (int)evt.GetEventTimes(_cast.skillLv);
        }

        void Fire(BaseSkillEvent evt, int index)
        {
            SkillCastData cast = _cast;
            EntityBase caster = cast.caster;
            // Ties the spawned bullet, blink or summon to this event's place in the phase list.
            int groupId = SkillUtils.GetGroupId(cast.info, _phase, index);
            // Camera and world effects are only for the local player's own casts.
            bool isMainRole = caster == EntityMainRole.Instance;
            switch (evt.eventType)
            {
                case SKILL_EVENT_TYPE.动作:
                    DoAction(cast, evt as SkillEventAction);
                    break;
                case SKILL_EVENT_TYPE.子弹:
                    // Only a local cast fires bullets; a synced cast's shots arrive as their own
                    // messages.
                    if (!cast.isSync)
                    {
                        SkillProgress sp = SkillProgressCtrl.Instance.Fetch();
                        // InitBullet fires its first shot at once, before AddBullet registers the
                        // progress for later ticks; passing _events makes the bullet's hits use
                        // this phase's 命中 events.
                        sp.InitBullet(cast, groupId, evt as SkillEventBullet, _events, false, Vector3.zero, Vector3.zero, 0.0f, 0.0f);
                        cast.ctrl.AddBullet(sp);
                    }
                    break;
                case SKILL_EVENT_TYPE.AOE:
                    StartAOE(cast, groupId, _events, evt as SkillEventAOE);
                    break;
                case SKILL_EVENT_TYPE.BUFF:
                    // Buffs are only applied by the client that has the say; others show the cast
                    // without them.
                    if (SkillCtrl.IsAuthority())
                    {
                        AddCastBuffs(cast, (evt as SkillEventBuff).buffs);
                    }
                    break;
                case SKILL_EVENT_TYPE.召唤:
                    if (!cast.isSync)
                    {
                        Summon(cast, groupId, evt as SkillEventSummon);
                    }
                    break;
                case SKILL_EVENT_TYPE.特效:
                case SKILL_EVENT_TYPE.警示:
                    SkillEventEffect effectEvt = evt as SkillEventEffect;
                    // 命中位置 effects are not started here; the hit handler from MakeHit starts them
                    // at each hit's place.
                    if (SKILL_EFFECT_POS_TYPE.命中位置 != effectEvt.posType)
                    {
                        StartEffect(cast, effectEvt, Vector3.zero, Vector3.zero);
                    }
                    break;
                case SKILL_EVENT_TYPE.音效:
                    SkillEventAudio audioEvt = evt as SkillEventAudio;
                    // Only 普通 sounds play when the event fires; 命中 sounds are played by the hit
                    // handler.
                    if (SKILL_SOUND_TYPE.普通 == audioEvt.audioType)
                    {
                        PlayAudio(caster, audioEvt);
                    }
                    break;
                case SKILL_EVENT_TYPE.位移:
                    if (!cast.isSync)
                    {
                        StartBlink(cast, groupId, _events, evt as SkillEventBlink);
                    }
                    break;
                case SKILL_EVENT_TYPE.摄像机:
                    if (isMainRole)
                    {
                        DoCamera(caster, evt as SkillEventCamera);
                    }
                    break;
                case SKILL_EVENT_TYPE.全局效果:
                    if (isMainRole)
                    {
                        DoWorldFx(evt as SkillEventWorldFx);
                    }
                    break;
                case SKILL_EVENT_TYPE.模型转向:
                    // A turn needs the caster's model to exist.
                    if (caster.gameObject != null)
                    {
                        cast.ctrl.turnCtrl.Active(evt as SkillEventTurn, cast.skillId, cast.skillLv);
                    }
                    break;
            }
        }

        #endregion

        #region bullet

        /// <summary>
        /// A synced shot (another client's) fires once from the given place; a local one fires the
        /// event's times shots, interval apart, and works out each shot's place when it fires.
        /// </summary>
        public void InitBullet(SkillCastData cast, int groupId, SkillEventBullet evt, List<BaseSkillEvent> groupEvents, bool syncShot, Vector3 pos, Vector3 dir, float range, float time)
        {
            _mode = MODE.BULLET;
            _cast = cast;
            _groupId = groupId;
            _groupEvents = groupEvents;
            _bulletEvt = evt;
            _syncShot = syncShot;
            _shotPos = pos;
            _shotDir = dir;
            _shotRange = range;
            // A local bullet event fires its level's times shots; a synced progress always fires
            // exactly one.
            _shots = syncShot ? 1 : (int)evt.GetEventTimes(cast.skillLv);
            _fired = 0;
            _time = time;
            // Requires the progress to be in use already, else UpdateBullet returns at once and
            // nothing fires. Shot 0 is due at time 0, so a local event fires its first shot here.
            UpdateBullet(0.0f);
        }

        /// <summary>
        /// Shot k is due once the clock reaches k × interval; a synced progress fires its shot
        /// regardless of time. Example: three shots 0.2 apart fire at 0, 0.2 and 0.4, and a 0.45 s
        /// frame after the first fires the other two together.
        /// </summary>
        public bool UpdateBullet(float elapsedTime)
        {
            if (!_inUse)
            {
                return true;
            }
            _time += elapsedTime;
            // A hit of a shot may release the caster, which disposes this progress.
            while (_inUse && _fired < _shots && (_syncShot || _time >= _fired * _bulletEvt.interval))
            {
                _fired++;
                FireShot();
            }
            // True when every shot has fired or the progress has been disposed.
            return !_inUse || _fired >= _shots;
        }

        void FireShot()
        {
            SkillCastData cast = _cast;
            EntityBase caster = cast.caster;
            SkillEventBullet evt = _bulletEvt;
            // A dead target is treated as no target for placing and aiming the shot.
            EntityBase target = cast.target != null && !cast.target.isDead ? cast.target : null;
            Vector3 pos;
            Vector3 dir;
            Vector3 endPos;
            float range;
            float time = 0.0f;
            if (_syncShot)
            {
                pos = _shotPos;
                dir = _shotDir;
                range = _shotRange;
                // A synced shot hands the progress clock to Bullet.Active; a local shot passes 0.
                time = _time;
                // A synced shot only rebuilds its end point: the live target for the 目标 kind, else
                // range along the sent direction.
                endPos = target != null && SKILL_BULLET_TARGET_TYPE.目标 == evt.targetType ? target.centerPos : pos + dir.normalized * range;
            }
            else
            {
                range = evt.GetRange(cast.skillLv);
                // A custom begin direction wins over the caster's facing and also orients the
                // position offset.
                dir = cast.preBeginDir != null ? cast.preBeginDir.Value : caster.forward;
                switch (evt.posType)
                {
                    case SKILL_BULLET_POS_TYPE.FirePoint:
                        Transform fp = caster.GetSkillFireTrans(evt.firePoint);
                        pos = fp != null ? fp.position : caster.centerPos;
                        break;
                    case SKILL_BULLET_POS_TYPE.自定义起点:
                        pos = cast.preBeginPos != null ? cast.preBeginPos.Value : caster.centerPos;
                        break;
                    case SKILL_BULLET_POS_TYPE.终点位置:
                        pos = cast.GetEndPos();
                        break;
                    default:
                        pos = caster.centerPos;
                        break;
                }
                // Offset x and z are scaled by the direction's components while y is added as is:
                // with dir (0, 0, 1) and offset (1, 0.5, 2) the shot starts at pos + (0, 0.5, 2).
                pos += new Vector3(dir.x * evt.posOffset.x, evt.posOffset.y, dir.z * evt.posOffset.z);
                switch (evt.targetType)
                {
                    case SKILL_BULLET_TARGET_TYPE.目标:
                    case SKILL_BULLET_TARGET_TYPE.目标位置:
                        endPos = target != null ? target.centerPos : pos + dir * range;
                        break;
                    case SKILL_BULLET_TARGET_TYPE.自定义终点:
                        endPos = cast.preEndPos != null ? cast.preEndPos.Value : pos + dir * range;
                        break;
                    default:
                        endPos = pos + dir * range;
                        break;
                }
                // The shot is turned to face its end point, except for the 射程位置 kind, which keeps
                // its direction; equal points are skipped so the direction never becomes zero.
                if (endPos != pos && SKILL_BULLET_TARGET_TYPE.射程位置 != evt.targetType)
                {
                    dir = (endPos - pos).normalized;
                }
                // Only local shots are broadcast, with the final place and direction, so other
                // clients replay them as synced shots.
                SkillCtrl.BroadcastBullet(caster, cast.skillId, cast.skillLv, _groupId, cast.camp, target, pos, dir, range);
            }
            // Only the 目标 kind keeps its target to chase and to hit at once.
            EntityBase aim = SKILL_BULLET_TARGET_TYPE.目标 == evt.targetType ? target : null;
            Bullet bullet = SkillObjCtrl<Bullet>.Instance.Fetch();
            // A bullet's handler has no blink progress, so end calls only play their effect.
            bullet.Active(evt, cast.casterId, cast.camp, cast.skillLv, aim, pos, dir, endPos, range, time, MakeHit(cast, _groupId, _groupEvents, null));
        }

        #endregion

        #region blink

        public void InitBlink(SkillCastData cast, int groupId, SkillEventBlink evt, List<BaseSkillEvent> groupEvents, Vector3 dir, Vector3 targetPos, float range, float time)
        {
            _mode = MODE.BLINK;
            _cast = cast;
            _groupId = groupId;
            _groupEvents = groupEvents;
            _blinkDone = false;
            // The hit handler holds this progress, so an end call from the blink marks it finished
            // even before SkillCtrl.UpdateBlink reports so.
            cast.ctrl.StartBlink(this, cast, evt, dir, targetPos, range, MakeHit(cast, groupId, groupEvents, this), time);
        }

        /// <summary>
        /// Done when the progress was disposed, the hit handler got an end call, or
        /// SkillCtrl.UpdateBlink returns false.
        /// </summary>
        public bool UpdateBlink(float elapsedTime)
        {
            if (!_inUse || _blinkDone)
            {
                return true;
            }
            if (!_cast.ctrl.UpdateBlink(this, elapsedTime))
            {
                _blinkDone = true;
            }
            return _blinkDone;
        }

        #endregion

        #region pool

        internal void OnFetch()
        {
            _inUse = true;
        }

        /// <summary>
        /// Safe to call twice: only the first call runs, because _inUse is cleared first. Phase
        /// fields and _mode are left as they are; the next Init call sets the mode again.
        /// </summary>
        public void Dispose()
        {
            if (!_inUse)
            {
                return;
            }
            _inUse = false;
            // A blink progress must stop the caster's running blink before it is returned to the
            // pool.
            if (MODE.BLINK == _mode && _cast != null)
            {
                _cast.ctrl.StopBlink(this);
            }
            _cast = null;
            _groupEvents = null;
            _bulletEvt = null;
            SkillProgressCtrl.Instance.Reclaim(this);
        }

        #endregion

        #region events

        /// <summary>
        /// The turn toward the target happens before the action starts; a zero direction, when
        /// caster and target share an XZ spot, leaves the facing as is.
        /// </summary>
        static void DoAction(SkillCastData cast, SkillEventAction evt)
        {
            EntityBase caster = cast.caster;
            if (SKILL_ACTION_DIR_TYPE.朝向目标 == evt.dirType && cast.target != null && caster.gameObject != null)
            {
                Vector3 dir = UtilsExtends.DirOnXZ(caster.position, cast.target.position);
                if (dir != Vector3.zero)
                {
                    cast.ctrl.turnCtrl.Turn(dir);
                }
            }
            caster.ActionBegin_Const(evt.action, true);
            if (evt.isSpeed)
            {
                caster.SetActionSpeed(evt.speedRate, evt.speedTime);
            }
            // The action's own buff needs a positive id and the authority; it is always put on the
            // caster.
            if (evt.buff.id > 0 && SkillCtrl.IsAuthority())
            {
                SkillCtrl.AddBuff(caster, caster, evt.buff.id, evt.buff.rate, evt.buff.GetBuffTime(cast.skillLv));
            }
        }

        /// <summary>
        /// 自己 buffs always land on the caster; 目标 buffs need a live target and are skipped
        /// otherwise; other types are ignored here.
        /// </summary>
        static void AddCastBuffs(SkillCastData cast, List<SkillBuffData> buffs)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                SkillBuffData buff = buffs[i];
                if (SKILL_BUFF_ADD_TYPE.自己 == buff.type)
                {
                    SkillCtrl.AddBuff(cast.caster, cast.caster, buff.id, buff.rate, buff.GetBuffTime(cast.skillLv));
                }
                else if (SKILL_BUFF_ADD_TYPE.目标 == buff.type && cast.target != null && !cast.target.isDead)
                {
                    SkillCtrl.AddBuff(cast.caster, cast.target, buff.id, buff.rate, buff.GetBuffTime(cast.skillLv));
                }
            }
        }

        static void StartAOE(SkillCastData cast, int groupId, List<BaseSkillEvent> groupEvents, SkillEventAOE evt)
        {
            EntityBase caster = cast.caster;
            Vector3 pos;
            // The AOE always takes the caster's facing, whatever its position kind.
            Vector3 dir = caster.forward;
            Transform firePoint = null;
            switch (evt.posType)
            {
                case SKILL_AOE_POS_TYPE.自己中心:
                    pos = caster.centerPos;
                    break;
                case SKILL_AOE_POS_TYPE.FirePoint:
                    firePoint = caster.GetSkillFireTrans(evt.firePoint);
                    pos = firePoint != null ? firePoint.position : caster.position;
                    // A fire point gives only the horizontal place; the height is flattened to the
                    // caster's feet.
                    pos.y = caster.position.y;
                    break;
                case SKILL_AOE_POS_TYPE.终点位置:
                case SKILL_AOE_POS_TYPE.命中位置:
                    pos = cast.GetEndPos();
                    break;
                default:
                    pos = caster.position;
                    break;
            }
            pos += new Vector3(dir.x * evt.posOffset.x, evt.posOffset.y, dir.z * evt.posOffset.z);
            AOE aoe = AOECtrl.Instance.Fetch();
            // firePoint is non-null only for the FirePoint kind, and only when the caster has that
            // fire point.
            aoe.Active(evt, cast.casterId, cast.camp, cast.skillId, cast.skillLv, pos, dir, firePoint, MakeHit(cast, groupId, groupEvents, null));
        }

        /// <summary>
        /// hitPos and hitDir place a 命中位置 effect; the other kinds are placed from the caster.
        /// </summary>
        static void StartEffect(SkillCastData cast, SkillEventEffect evt, Vector3 hitPos, Vector3 hitDir)
        {
            // An effect event with no positive effect id does nothing.
            if (evt.effectId <= 0)
            {
                return;
            }
            EntityBase caster = cast.caster;
            Vector3 pos;
            Vector3 dir = caster.forward;
            Transform follow = null;
            switch (evt.posType)
            {
                case SKILL_EFFECT_POS_TYPE.自己中心:
                    pos = caster.centerPos;
                    // The effect follows the caster only when canMove is set; otherwise it stays
                    // where it started.
                    follow = evt.canMove ? caster.transform : null;
                    break;
                case SKILL_EFFECT_POS_TYPE.自己位置:
                    pos = caster.position;
                    follow = evt.canMove ? caster.transform : null;
                    break;
                case SKILL_EFFECT_POS_TYPE.FirePoint:
                    Transform fp = caster.GetSkillFireTrans(evt.firePoint);
                    pos = fp != null ? fp.position : caster.centerPos;
                    // A missing fire point falls back to the caster's centre with its facing and
                    // no follow.
                    if (fp != null)
                    {
                        dir = fp.forward;
                        follow = evt.canMove ? fp : null;
                    }
                    break;
                case SKILL_EFFECT_POS_TYPE.命中位置:
                    pos = hitPos;
                    dir = hitDir;
                    break;
                default:
                    pos = cast.GetEndPos();
                    break;
            }
            pos += new Vector3(dir.x * evt.posOffset.x, evt.posOffset.y, dir.z * evt.posOffset.z);
            // The effect is only rotated when useRoleDir is set; a non-looping effect gets a play
            // time of 0.
            SkillEffectCtrl.Instance.Fetch().Active(evt.effectId, cast.casterId, evt.canBreak, pos, evt.useRoleDir ? dir : Vector3.zero, evt.scale, follow, evt.isLoop ? evt.playTime : 0.0f);
        }

        static void PlayAudio(EntityBase caster, SkillEventAudio evt)
        {
            // The two sound slots are independent; either may be empty and is then skipped.
            PlaySound(caster, evt.playType1, evt.soundId11, evt.soundId12, evt.volume1, evt.pitch1);
            PlaySound(caster, evt.playType2, evt.soundName21, evt.soundName22, evt.volume2, evt.pitch2);
        }

        // 互斥 plays one of the two sounds at random; 循环 loops the first.
        static void PlaySound(EntityBase caster, SKILL_SOUND_PLAY_TYPE type, string first, string second, float volume, float pitch)
        {
            string name = first;
            // Random.Range with ints excludes its upper bound, so this is a coin flip between 0
            // and 1; with no second name the first is always used.
            if (SKILL_SOUND_PLAY_TYPE.互斥 == type && !string.IsNullOrEmpty(second) && Random.Range(0, 2) == 1)
            {
                name = second;
            }
            // A missing name or no SoundManager quietly plays nothing.
            if (string.IsNullOrEmpty(name) || SoundManager.Instance == null)
            {
                return;
            }
            SoundManager.Instance.PlaySound(name, 1, caster.gameObject, true, SKILL_SOUND_PLAY_TYPE.循环 == type, volume, pitch);
        }

        /// <summary>
        /// For 自己前方, radius is a distance ahead of the caster; in the default case a radius of 0
        /// puts the summon on the caster.
        /// </summary>
        static void Summon(SkillCastData cast, int groupId, SkillEventSummon evt)
        {
            EntityBase caster = cast.caster;
            Vector3 pos;
            switch (evt.posType)
            {
                case SKILL_SUMMON_POS_TYPE.终点位置:
                    pos = cast.GetEndPos();
                    break;
                case SKILL_SUMMON_POS_TYPE.自己前方:
                    pos = caster.position + caster.forward * evt.radius;
                    break;
                default:
                    pos = evt.radius > 0.0f ? UtilsExtends.RandomPos(caster.position, evt.radius) : caster.position;
                    break;
            }
            SkillCtrl.DoSummon(caster, cast.skillId, cast.skillLv, groupId, evt, pos, caster.forward);
        }

        /// <summary>
        /// The first switch picks the travel direction, the second the end point for the kinds that
        /// aim at a point; everything else moves range along the direction.
        /// </summary>
        static void StartBlink(SkillCastData cast, int groupId, List<BaseSkillEvent> groupEvents, SkillEventBlink evt)
        {
            EntityBase caster = cast.caster;
            if (caster.gameObject == null)
            {
                return;
            }
            Vector3 pos = caster.position;
            Vector3 facing = evt.isBlinkDir ? cast.castDir : caster.forward;
            // The facing is flattened onto the ground plane so height never shortens the blink.
            facing.y = 0.0f;
            facing.Normalize();
            Vector3 dir = facing;
            Vector3 end;
            bool toPoint = false;
            EntityBase target = cast.target;
            switch (evt.dirType)
            {
                case SKILL_BLINK_POS_TYPE.自己后方:
                    dir = -facing;
                    break;
                case SKILL_BLINK_POS_TYPE.摇杆方向:
                    Vector3 stick = cast.preBeginDir != null ? cast.preBeginDir.Value : caster.GetDirectorDir();
                    stick.y = 0.0f;
                    if (stick != Vector3.zero)
                    {
                        dir = stick.normalized;
                    }
                    break;
                case SKILL_BLINK_POS_TYPE.朝向目标当前位置:
                    if (target != null)
                    {
                        dir = UtilsExtends.DirOnXZ(pos, target.position);
                    }
                    break;
                case SKILL_BLINK_POS_TYPE.朝向目标初始位置:
                    if (target != null)
                    {
                        dir = UtilsExtends.DirOnXZ(pos, cast.targetInitPos);
                    }
                    break;
            }
            // Default end, e.g. facing (0, 0, 1), 自己后方 and range 5 give pos + (0, 0, -5); the
            // kinds below replace it.
            end = pos + dir * evt.range;
            switch (evt.dirType)
            {
                case SKILL_BLINK_POS_TYPE.到目标初始位置:
                    toPoint = target != null;
                    // Set even with no target; toPoint stays false then, so no offset is applied
                    // and the direction is left as chosen above.
                    end = cast.targetInitPos;
                    break;
                case SKILL_BLINK_POS_TYPE.到目标当前位置:
                    toPoint = target != null;
                    end = toPoint ? target.position : end;
                    break;
                case SKILL_BLINK_POS_TYPE.到目标当前相对位置:
                    toPoint = target != null;
                    end = toPoint ? target.position + target.forward * evt.offset : end;
                    break;
                case SKILL_BLINK_POS_TYPE.到自定义终点:
                    toPoint = cast.preEndPos != null;
                    end = toPoint ? cast.preEndPos.Value : end;
                    break;
            }
            if (toPoint)
            {
                // For point kinds the direction is recomputed from the caster to the chosen end.
                dir = UtilsExtends.DirOnXZ(pos, end);
                if (SKILL_BLINK_POS_TYPE.到目标当前相对位置 != evt.dirType)
                {
                    // Stops offset short of the target point, in front of it.
                    end -= dir * evt.offset;
                }
            }
            // When the end equals the start, DirOnXZ gives zero, so the flattened facing is used
            // instead.
            if (dir == Vector3.zero)
            {
                dir = facing;
            }
            // Height is kept at the caster's, so range is the ground distance: a target 6 units
            // away with offset 1 and 到目标当前位置 gives an end 1 short and a range of 5.
            end.y = pos.y;
            float range = UtilsExtends.DistanceOnXZ(pos, end);
            // Broadcast with the final direction and end point before the local blink starts, so
            // other clients receive the same result.
            SkillCtrl.BroadcastBlink(caster, cast.skillId, cast.skillLv, groupId, cast.camp, dir, end);
            SkillProgress sp = SkillProgressCtrl.Instance.Fetch();
            sp.InitBlink(cast, groupId, evt, groupEvents, dir, end, range, 0.0f);
            cast.ctrl.AddBlink(sp);
        }

        static void DoCamera(EntityBase caster, SkillEventCamera evt)
        {
            // With no camera controller the event does nothing.
            FbCamera cam = Singleton<CameraMgr>.Instance.CameraCtrl;
            if (cam == null)
            {
                return;
            }
            // A tweened view goes back to the scene's default over the same time.
            FbCamera.STATE_TWEENING_CALLBACK back = (param) => { cam.Reset(null, evt.duration); };
            switch (evt.cameraType)
            {
                case SKILL_CAMERA_TYPE.焦点偏移:
                    // The focus moves to targetPos plus targetVal along the caster's facing.
                    cam.FocusPointOffsetTweening(evt.targetPos + caster.forward * evt.targetVal, evt.duration, back);
                    break;
                case SKILL_CAMERA_TYPE.距离变化:
                    cam.MagnitudeTweening(evt.targetVal, evt.duration, back);
                    break;
                case SKILL_CAMERA_TYPE.水平角变化:
                    cam.HorizontalAngleTweening(evt.targetVal, evt.duration, back);
                    break;
                case SKILL_CAMERA_TYPE.竖直角变化:
                    cam.VerticalAngleTweening(evt.targetVal, evt.duration, back);
                    break;
                case SKILL_CAMERA_TYPE.FOV变化:
                    cam.FOVTweening(evt.targetVal, evt.duration, back);
                    break;
                case SKILL_CAMERA_TYPE.简谐振动:
                    // The oscillation kinds take no return callback; only the tweened kinds go
                    // back afterwards.
                    cam.AddSimpleHarmonicMotion(evt.targetDir, evt.duration, evt.A, evt.T, evt.PSI);
                    break;
                case SKILL_CAMERA_TYPE.振幅衰减的简谐振动:
                    cam.AddAttenuationSimpleHarmonicMotion(evt.targetDir, evt.duration, evt.A, evt.T, evt.PSI);
                    break;
                case SKILL_CAMERA_TYPE.后座力模拟:
                    // With no direction set, the recoil pushes opposite the caster's facing.
                    cam.AddRecoil(evt.targetDir != Vector3.zero ? evt.targetDir : -caster.forward, evt.A, evt.T, evt.PSI);
                    break;
            }
        }

        static void DoWorldFx(SkillEventWorldFx evt)
        {
            // With no scene effect manager the event does nothing; unlisted world types are
            // ignored.
            SceneEffectMgr mgr = Singleton<CameraMgr>.Instance.SceneEffectMgr;
            if (mgr == null)
            {
                return;
            }
            switch (evt.worldType)
            {
                case SKILL_WORLD_TYPE.场景闪烁IN:
                    mgr.BlinkIn(evt.color, evt.duration, evt.A);
                    break;
                case SKILL_WORLD_TYPE.场景闪烁OUT:
                    mgr.BlinkOut(evt.color, evt.duration, evt.A);
                    break;
                case SKILL_WORLD_TYPE.场景闪烁INOUT:
                    mgr.BlinkInOut(evt.color, evt.inTime, evt.midTime, evt.outTime, evt.A);
                    break;
                case SKILL_WORLD_TYPE.场景FLASH:
                    mgr.Flash(evt.color, evt.duration, evt.freq, evt.A);
                    break;
                case SKILL_WORLD_TYPE.放射状模糊:
                    mgr.RadialBlur(evt.duration, evt.A, evt.pow, evt.center);
                    break;
            }
        }

        #endregion

        #region hits

        /// <summary>
        /// The hit handler of one AOE, bullet or blink of a cast. The blink's progress learns from the
        /// end call that its blink is over.
        /// </summary>
        static ON_HIT MakeHit(SkillCastData cast, int groupId, List<BaseSkillEvent> groupEvents, SkillProgress blink)
        {
            // One handler per AOE, bullet or blink, holding its cast, group and event list; a
            // bullet keeps the cast that fired it even after the skill has moved on.
            return (target, srcPos, hitPos, hitDir, effectId, isEnd) =>
            {
                if (effectId > 0)
                {
                    // The hit effect uses no break flag, so a caster's skill break does not end
                    // it.
                    SkillEffectCtrl.Instance.Fetch().Active(effectId, cast.casterId, false, hitPos, hitDir, Vector3.one, null, 0.0f);
                }
                if (isEnd)
                {
                    if (blink != null)
                    {
                        blink._blinkDone = true;
                    }
                    return;
                }
                // Every hit replays all 命中 sounds and 命中位置 effects of the group, placed at this
                // hit.
                for (int i = 0; i < groupEvents.Count; i++)
                {
                    BaseSkillEvent evt = groupEvents[i];
                    if (SKILL_EVENT_TYPE.音效 == evt.eventType && SKILL_SOUND_TYPE.命中 == (evt as SkillEventAudio).audioType)
                    {
                        PlayAudio(cast.caster, evt as SkillEventAudio);
                    }
                    else if ((SKILL_EVENT_TYPE.特效 == evt.eventType || SKILL_EVENT_TYPE.警示 == evt.eventType)
                        && SKILL_EFFECT_POS_TYPE.命中位置 == (evt as SkillEventEffect).posType)
                    {
                        StartEffect(cast, evt as SkillEventEffect, hitPos, hitDir);
                    }
                }
                // A synced cast stops after the visuals; its owner settles or sends the hit.
                if (cast.isSync)
                {
                    return;
                }
                // The authority settles directly; otherwise only the local player's own casts send
                // the hit to the judge, and any other caster's hits are just shown.
                if (SkillCtrl.IsAuthority())
                {
                    SkillCtrl.Settle(cast.caster, cast.camp, cast.attrs, groupEvents, cast.skillLv, target, srcPos, hitPos, hitDir);
                }
                else if (cast.caster == EntityMainRole.Instance)
                {
                    SkillCtrl.SendImpact(cast, groupId, target, srcPos, hitPos, hitDir);
                }
            };
        }

        #endregion
    }
}
