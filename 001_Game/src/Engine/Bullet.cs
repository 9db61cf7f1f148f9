/*
 * One flying shot of a bullet event. Active takes the event, the shooter's context, the start
 * point, the direction, the end point and the range; the bullet then moves each frame along the
 * event's path and reports every target it hits through ON_HIT, and its end (with the end effect)
 * through a final callback with a null target and a true flag, before it returns to the pool.
 *
 * Paths: 直接命中 hits the target at once; 射线 hits along a ray at once; 直线 flies straight, 跟踪
 * turns towards its target by the track segments (or aims straight at it without segments); 回旋
 * flies out to its range and back to the shooter, hitting each target once per leg; 弹球 jumps to
 * the nearest other target in range after a hit, bounceTimes times; 抛物线 arcs to its end point and
 * 轰炸 drops onto it, both landing after distance / speed seconds. The accel segments change the
 * speed over the flight time. A 普通 bullet stops at the first target it meets; an AOE bullet bursts
 * there, or at its end, and hits everything within aoeRadius.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// A pooled shot: Active starts it, Update moves it each frame, and End reports the finish and
    /// calls Deactive, which hands it back to SkillObjCtrl&lt;Bullet&gt; for reuse.
    /// </summary>
    public class Bullet : SkillObj<Bullet>
    {
        SkillEventBullet _evt;
        int _casterId;
        int _camp;
        EntityBase _target;
        /// <summary>
        /// Takes every hit report and the single end report; it is dropped in Deactive, so no
        /// report can follow the end.
        /// </summary>
        SkillProgress.ON_HIT _fnOnHit;

        /// <summary>
        /// Kept unchanged and passed as the origin in every ON_HIT call, including those after a
        /// bounce.
        /// </summary>
        Vector3 _beginPos;
        Vector3 _endPos;
        Vector3 _pos;
        Vector3 _dir;
        float _range;
        float _speed;
        /// <summary>
        /// Flight time since Active, including the late-start time, which the accel and track
        /// segments and the arc timing compare against.
        /// </summary>
        float _time;
        /// <summary>
        /// Distance flown on the current leg; a bounce resets it, and 回旋 lets it grow to twice the
        /// range.
        /// </summary>
        float _travel;
        bool _returning;
        int _bounceLeft;
        /// <summary>
        /// Targets already hit on this leg, skipped by ContactTest and Bounce; 回旋 clears it when it
        /// turns back so each target can be hit once more on the return.
        /// </summary>
        List<EntityBase> _hitList = new List<EntityBase>();
        /// <summary>
        /// Scratch list that every entity query here clears and refills.
        /// </summary>
        List<EntityBase> _findList = new List<EntityBase>();

        IzCommonEffect _effect;
        /// <summary>
        /// True only after OnLoaded accepts the current effect; until then PlaceEffect does
        /// nothing.
        /// </summary>
        bool _loaded;

        public Bullet()
        {
        }

        /// <summary>
        /// time is how long the shot has already flown (a synced shot that arrives late).
        /// </summary>
        public void Active(SkillEventBullet evt, int casterId, int camp, int skillLv, EntityBase target, Vector3 pos, Vector3 dir, Vector3 endPos, float range, float time, SkillProgress.ON_HIT fnOnHit)
        {
            // A second Active on a flying bullet is ignored, so the running shot is not reset.
            if (SKILL_OBJ_STATE.ACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.ACTIVE;
            _evt = evt;
            ownerId = casterId;
            _casterId = casterId;
            _camp = camp;
            _target = target;
            _fnOnHit = fnOnHit;
            _beginPos = pos;
            _pos = pos;
            // A zero direction becomes world forward so every later step has a direction to move
            // along.
            _dir = dir == Vector3.zero ? Vector3.forward : dir.normalized;
            _endPos = endPos;
            _range = range;
            _speed = evt.GetSpeed(skillLv);
            _time = 0.0f;
            _travel = 0.0f;
            _returning = false;
            _bounceLeft = evt.bounceTimes;
            _hitList.Clear();
            _loaded = false;

            if (evt.effectId > 0)
            {
                // The effect loads in the background; the bullet flies and hits without it until
                // OnLoaded.
                _effect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)evt.effectId);
                if (_effect != null)
                {
                    _effect.LoadResByType(OnLoaded, null);
                }
            }
            // Runs one Update with the late-start time: 直接命中 and 射线 resolve right here, and a late
            // arc is already partway along.
            Update(time);
        }

        void OnLoaded(IzCommonEffect effect, bool succeed, object arg)
        {
            // A load that finishes after this bullet ended or was reused no longer matches _effect
            // and is ignored.
            if (effect != _effect || !succeed || effect.m_kGO == null)
            {
                return;
            }
            _loaded = true;
            PlaceEffect();
            // Plays until Deactive releases it.
            effect.Play(null, EFFECT_PLAY_MODE.FOREVER);
        }

        void PlaceEffect()
        {
            if (_loaded && _effect.m_kGO != null)
            {
                _effect.m_kGO.transform.position = _pos;
                _effect.m_kGO.transform.forward = _dir;
            }
        }

        public override void Update(float elapsedTime)
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            // Accumulated before the path is chosen, so the arc ratio and the segments see the
            // whole flight time.
            _time += elapsedTime;
            switch (_evt.pathType)
            {
                case SKILL_BULLET_PATH_TYPE.直接命中:
                    // A live target is hit (or burst on) at its centre; without one the shot ends
                    // at _endPos and hits nothing.
                    if (_target != null && !_target.isDead)
                    {
                        if (SKILL_BULLET_TYPE.AOE == _evt.bulletType)
                        {
                            Burst(_target.centerPos);
                            return;
                        }
                        Hit(_target);
                        End(_target.centerPos);
                        return;
                    }
                    End(_endPos);
                    return;
                case SKILL_BULLET_PATH_TYPE.射线:
                    RayTest();
                    return;
                case SKILL_BULLET_PATH_TYPE.抛物线:
                case SKILL_BULLET_PATH_TYPE.轰炸:
                    Arc();
                    return;
                default:
                    Fly(elapsedTime);
                    return;
            }
        }

        void RayTest()
        {
            _findList.Clear();
            EntityManager.Instance.FindEntityInSkillRay(_pos, _dir, _range, ref _findList, _evt.hitType, _camp);
            // Only the nearest entity on the ray is hit or becomes the burst centre; none means
            // the ray ends at full range.
            EntityBase first = Nearest(_findList, _pos);
            if (first == null)
            {
                End(_pos + _dir * _range);
            }
            else if (SKILL_BULLET_TYPE.AOE == _evt.bulletType)
            {
                Burst(first.centerPos);
            }
            else
            {
                Hit(first);
                End(first.centerPos);
            }
        }

        void Arc()
        {
            // Flight time is distance over speed, speed floored at 0.01: begin and end 10 apart at
            // speed 5 give 2 seconds, so at 1 second the ratio is 0.5.
            float total = Vector3.Distance(_beginPos, _endPos) / Mathf.Max(_speed, 0.01f);
            // A zero distance lands at once.
            float ratio = total > 0.0f ? Mathf.Clamp01(_time / total) : 1.0f;
            if (SKILL_BULLET_PATH_TYPE.抛物线 == _evt.pathType)
            {
                // The bump pow*4*r*(1-r) peaks at exactly pow at r = 0.5 and is zero at both ends.
                _pos = Vector3.Lerp(_beginPos, _endPos, ratio) + Vector3.up * (_evt.pow * 4.0f * ratio * (1.0f - ratio));
            }
            else
            {
                // 轰炸 starts pow above the end point and drops to it in a straight line.
                _pos = _endPos + Vector3.up * (_evt.pow * (1.0f - ratio));
            }
            PlaceEffect();
            if (ratio < 1.0f)
            {
                return;
            }
            if (SKILL_BULLET_TYPE.AOE == _evt.bulletType)
            {
                Burst(_endPos);
                return;
            }
            _findList.Clear();
            // A non-AOE landing hits only the entity nearest the end point within radius.
            EntityManager.Instance.FindEntityInSkillCircle(_endPos, _evt.radius, _evt.radius * 2.0f, ref _findList, _evt.hitType, _camp);
            EntityBase first = Nearest(_findList, _endPos);
            if (first != null)
            {
                Hit(first);
            }
            End(_endPos);
        }

        void Fly(float elapsedTime)
        {
            for (int i = 0; i < _evt.accelList.Count; i++)
            {
                BulletAccelPathData accel = _evt.accelList[i];
                // Every segment whose window holds the current time adds its accel, so overlapping
                // segments add up; speed 10 with accel -20 over 0.1 seconds becomes 8, and it
                // never goes below 0.
                if (_time >= accel.beginTime && _time < accel.endTime)
                {
                    _speed = Mathf.Max(0.0f, _speed + accel.accel * elapsedTime);
                }
            }

            // A 跟踪 bullet whose target is gone or dead keeps flying straight.
            if (SKILL_BULLET_PATH_TYPE.跟踪 == _evt.pathType && _target != null && !_target.isDead)
            {
                Turn(_target.centerPos - _pos, elapsedTime);
            }
            else if (SKILL_BULLET_PATH_TYPE.回旋 == _evt.pathType && _returning)
            {
                // On the way back the bullet steers to the caster's current centre; a caster no
                // longer found ends the shot where it is.
                EntityBase caster = EntityManager.Instance.GetEntity(_casterId);
                if (caster == null)
                {
                    End(_pos);
                    return;
                }
                Vector3 back = caster.centerPos - _pos;
                // Ends at the caster once this step would reach or pass them, rather than
                // overshooting.
                if (back.magnitude <= _speed * elapsedTime)
                {
                    End(caster.centerPos);
                    return;
                }
                _dir = back.normalized;
            }

            float step = _speed * elapsedTime;
            Vector3 from = _pos;
            _pos += _dir * step;
            _travel += step;
            PlaceEffect();

            // A zero step (time 0 at Active, or speed 0) tests nothing; a contact that ended the
            // shot stops this frame.
            if (step > 0.0f && ContactTest(from, step))
            {
                return;
            }

            if (SKILL_BULLET_PATH_TYPE.回旋 == _evt.pathType)
            {
                if (!_returning && _travel >= _range)
                {
                    // The direction is left as is here; the next frame's return branch points it
                    // at the caster.
                    _returning = true;
                    _hitList.Clear();
                }
                else if (_returning && _travel >= _range * 2.0f)
                {
                    End(_pos);
                }
            }
            else if (_travel >= _range)
            {
                if (SKILL_BULLET_TYPE.AOE == _evt.bulletType)
                {
                    Burst(_pos);
                }
                else
                {
                    End(_pos);
                }
            }
        }

        // Turns towards a direction by the track segment running now; without segments it aims at once.
        void Turn(Vector3 toTarget, float elapsedTime)
        {
            if (toTarget == Vector3.zero)
            {
                return;
            }
            // No track segments means aiming straight at the target every frame.
            if (_evt.trackList.Count == 0)
            {
                _dir = toTarget.normalized;
                return;
            }
            for (int i = 0; i < _evt.trackList.Count; i++)
            {
                BulletTrackPathData track = _evt.trackList[i];
                if (_time >= track.beginTime && _time < track.endTime)
                {
                    // Turn rate in degrees per second grows by turnFactor through the segment:
                    // base 90, factor 30, one second in and a 0.1 second frame give 12 degrees.
                    float degrees = (track.turnBase + track.turnFactor * (_time - track.beginTime)) * elapsedTime;
                    // A magnitude change of 0 keeps the direction at unit length while it turns.
                    _dir = Vector3.RotateTowards(_dir, toTarget.normalized, degrees * Mathf.Deg2Rad, 0.0f).normalized;
                }
            }
        }

        /// <summary>
        /// Hit test over the ground covered by this frame's step; true once the bullet has ended.
        /// </summary>
        bool ContactTest(Vector3 from, float step)
        {
            _findList.Clear();
            EntityManager.Instance.FindEntityInSkillRect(from, _dir, step, _evt.radius, _evt.radius * 2.0f, ref _findList, _evt.hitType, _camp);
            // Sorted by distance from the start of the step, so the first target met on the way is
            // handled first.
            _findList.Sort((a, b) => (a.position - from).sqrMagnitude.CompareTo((b.position - from).sqrMagnitude));
            for (int i = 0; i < _findList.Count; i++)
            {
                EntityBase target = _findList[i];
                if (_hitList.Contains(target))
                {
                    continue;
                }
                if (SKILL_BULLET_TYPE.AOE == _evt.bulletType)
                {
                    // An AOE bullet bursts at the first new target it meets.
                    Burst(target.centerPos);
                    return true;
                }
                Hit(target);
                _hitList.Add(target);
                if (SKILL_BULLET_PATH_TYPE.回旋 == _evt.pathType)
                {
                    // 回旋 pierces: it keeps hitting every new target in this step and flies on.
                    continue;
                }
                if (SKILL_BULLET_PATH_TYPE.弹球 == _evt.pathType && _bounceLeft > 0)
                {
                    _bounceLeft--;
                    // The bounce is spent even when no next target is found; then the shot ends at
                    // this target.
                    if (Bounce(target))
                    {
                        // False keeps the bullet flying from its new start point.
                        return false;
                    }
                }
                End(target.centerPos);
                return true;
            }
            return false;
        }

        bool Bounce(EntityBase from)
        {
            _findList.Clear();
            // The next target is searched within _range of the one just hit, leaving out any
            // already hit.
            EntityManager.Instance.FindEntityInSkillCircle(from.centerPos, _range, _range * 2.0f, ref _findList, _evt.hitType, _camp);
            for (int i = _findList.Count - 1; i >= 0; i--)
            {
                if (_hitList.Contains(_findList[i]))
                {
                    _findList.RemoveAt(i);
                }
            }
            EntityBase next = Nearest(_findList, from.centerPos);
            if (next == null)
            {
                return false;
            }
            _pos = from.centerPos;
            _dir = (next.centerPos - _pos).normalized;
            _target = next;
            // The new leg gets the full range again.
            _travel = 0.0f;
            return true;
        }

        void Burst(Vector3 center)
        {
            _findList.Clear();
            EntityManager.Instance.FindEntityInSkillCircle(center, _evt.aoeRadius, _evt.aoeRadius * 2.0f, ref _findList, _evt.hitType, _camp);
            // The hits run over a copy, so anything the callbacks do to _findList leaves the
            // burst's target set fixed.
            List<EntityBase> list = new List<EntityBase>(_findList);
            for (int i = 0; i < list.Count; i++)
            {
                Hit(list[i]);
            }
            End(center);
        }

        void Hit(EntityBase target)
        {
            Vector3 hitDir = _dir;
            hitDir.y = 0.0f;
            // A shot moving straight up or down has no flat direction, so the hit is taken as
            // coming from in front of the target.
            if (hitDir == Vector3.zero)
            {
                hitDir = -target.forward;
            }
            // The hit effect follows the target's body: machine or flesh.
            int effect = EntityBase.BODY_TYPE.MACHINE == target.bodyType ? _evt.effectHitMachine : _evt.effectHitFlesh;
            // The false flag marks a hit; only End passes true with a null target.
            _fnOnHit.Invoke(target, _beginPos, target.centerPos, hitDir.normalized, effect, false);
        }

        void End(Vector3 pos)
        {
            // Guards against a second end report when several paths reach End in one step.
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            _pos = pos;
            _fnOnHit.Invoke(null, _beginPos, pos, _dir, _evt.effectEnd, true);
            Deactive();
        }

        static EntityBase Nearest(List<EntityBase> list, Vector3 pos)
        {
            EntityBase nearest = null;
            float best = float.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                // Compares squared distances of position, not centre; ties keep the earlier entry
                // and an empty list gives null.
                float dis = (list[i].position - pos).sqrMagnitude;
                if (dis < best)
                {
                    best = dis;
                    nearest = list[i];
                }
            }
            return nearest;
        }

        public override void Deactive()
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.DEACTIVE;
            IzCommonEffect effect = _effect;
            // _effect is cleared before Release, so a load callback arriving later fails the match
            // in OnLoaded.
            _effect = null;
            _loaded = false;
            if (effect != null)
            {
                effect.Release();
            }
            _evt = null;
            _target = null;
            _fnOnHit = null;
            _hitList.Clear();
            _findList.Clear();
            // Returned to the pool last, after every reference is dropped, so a reused bullet
            // starts empty.
            SkillObjCtrl<Bullet>.Instance.Reclaim(this);
        }
    }
}
