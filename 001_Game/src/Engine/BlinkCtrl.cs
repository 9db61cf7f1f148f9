/*
 * Drives a caster's movement for a blink skill, either a timed dash along a direction or an
 * instant jump, through a CharacterController so that collisions still block it. Init binds the
 * caster once. Active records the controller's state and stores the skill context and timing, and
 * each Update moves the caster toward the eased position along the path. While moving, it can
 * hit-test a box covering each step and report every enemy once through ON_HIT. When time runs out
 * it snaps to the target, sends the end callback, and Deactive restores the controller's previous
 * enabled state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class BlinkCtrl
    {
        /// <summary>
        /// Tracks whether a blink is running; Update, Deactive and Dispose do nothing while
        /// DEACTIVE.
        /// </summary>
        public enum TURN_STATE
        {
            ACTIVE = 1,
            DEACTIVE = 2
        }

        EntityBase _caster;
        GameObject _gameObject;
        CharacterController _character;
        /// <summary>
        /// The controller's enabled state from before the blink, restored on Deactive; it is false
        /// when the controller was added here.
        /// </summary>
        bool _enabled;
        /// <summary>
        /// Targets already hit in the current blink, so each one is reported at most once; cleared
        /// on Deactive.
        /// </summary>
        List<EntityBase> _hasHitList;
        TURN_STATE _type;
        SkillEventBlink _blinkEvt;
        bool _isSync;

        int _camp;
        int _skillId;
        int _skillLv;

        /// <summary>
        /// Seconds remaining in the dash; a negative value means it has finished.
        /// </summary>
        float _time;
        float _range;
        Vector3 _beginPos;
        Vector3 _blinkDir;
        Vector3 _targetPos;
        SkillProgress.ON_HIT _fnOnHit;

        //when dispose this class,must kown EntityBase is null
        public void Init(EntityBase caster)
        {
            _type = TURN_STATE.DEACTIVE;
            _hasHitList = new List<EntityBase>();
            _caster = caster;
        }

        public void Active(SkillEventBlink evt, int camp, int skillId, int skillLv, Vector3 beginPos, Vector3 beginDir, Vector3 targetPos, float range, SkillProgress.ON_HIT fnOnHit, float time, bool isSync)
        {
            // Restarting cancels the running blink first, so its controller state is restored and
            // its hit list emptied.
            if (TURN_STATE.ACTIVE == _type)
            {
                Deactive();
            }
            _type = TURN_STATE.ACTIVE;

            _gameObject = _caster.gameObject;
            // Move needs a CharacterController. If none exists, one is added and sized from a
            // BoxCollider: size (1,2,0.6) gives height 2 and radius 0.3, with the same centre.
            _character = _gameObject.GetComponent<CharacterController>();
            if (null == _character)
            {
                _enabled = false;
                _character = _gameObject.AddComponent<CharacterController>();
                BoxCollider bc = _caster.collider as BoxCollider;
                if (null != bc)
                {
                    _character.height = bc.size.y;
                    _character.radius = Mathf.Min(bc.size.x, bc.size.z) / 2f;
                    _character.center = bc.center;
                }
            }
            else
            {
                _enabled = _character.enabled;
            }
            // Enabled for the blink regardless of its previous state.
            _character.enabled = true;

            _blinkEvt = evt;
            _isSync = isSync;
            _camp = camp;
            _skillId = skillId;
            _skillLv = skillLv;
            _fnOnHit = fnOnHit;

            _beginPos = beginPos;
            _blinkDir = beginDir;
            _targetPos = targetPos;
            _range = range;
            // Time already spent is subtracted from the duration: duration 0.5 and time 0.2 leave
            // 0.3, and a time past the duration gives 0.
            _time = Mathf.Max(_blinkEvt.duration - time, 0.0f);
        }

        public void Update(float elapsedTime)
        {
            if (TURN_STATE.DEACTIVE == _type)
            {
                return;
            }
            // The instant type forces the remaining time to zero every frame, so any positive
            // elapsed time ends it at once with a jump straight to _targetPos.
            if (SKILL_BLINK_TYPE.瞬移 == _blinkEvt.blinkType)
            {
                _time = 0.0f;
            }
            if (_time >= 0.0f)
            {
                _time -= elapsedTime;
                if (_time < 0.0f)
                {
                    // The last step goes to _targetPos rather than to begin plus range, so the end
                    // point is whatever Active was given.
                    Vector3 step = _targetPos - _caster.position;
                    Move(step);
                    _fnOnHit.Invoke(null, _beginPos, _caster.position, _blinkDir, _blinkEvt.effectEnd, true);
                    Deactive();
                }
                else
                {
                    // The position is eased by ratio^pow from the begin point, and the step is its
                    // difference from where the caster is now. Duration 0.5, 0.25 left, pow 2 and
                    // range 4 give ratio 0.5 and a point 1 unit along _blinkDir.
                    float ratio = 1.0f - _time / _blinkEvt.duration;
                    Vector3 step = _beginPos + _blinkDir * Mathf.Pow(ratio, _blinkEvt.pow) * _range - _caster.position;
                    Move(step);
                }
            }
        }

        void Move(Vector3 step)
        {
            // The vertical component is dropped, so the blink moves only on the horizontal plane.
            step.y = 0.0f;
            if (_blinkEvt.isCollision)
            {
                // The hit test uses the position before the move and the step's length, covering
                // the ground about to be crossed.
                OnHitTest(_caster.position, step.magnitude);
            }
            // Steps with a NaN component or zero length are never passed to the controller.
            if (!step.x.Equals(float.NaN) &&
                !step.y.Equals(float.NaN) &&
                !step.z.Equals(float.NaN) &&
                !step.Equals(Vector3.zero))
            {
                _character.Move(step);
            }
        }

        /// <summary>
        /// Tests a box that starts at currentPos and runs along _blinkDir, as wide as the
        /// controller and lengthened by its radius, using the enemy hit type and the caster's camp.
        /// Without a controller the box has zero width and height.
        /// </summary>
        void OnHitTest(Vector3 currentPos, float length)
        {
            float width = 0.0f, height = 0.0f, radius = 0.0f;
            if (_character)
            {
                radius = _character.radius;
                height = _character.height;
                width = radius * 2f;
                length += radius;
            }

            List<EntityBase> list = new List<EntityBase>();
            EntityManager.Instance.FindEntityInSkillRect(currentPos, _blinkDir, length, width, height, ref list, SKILL_HIT_TYPE.敌方, _camp);
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    //无法二次命中
                    EntityBase target = list[i];
                    if (_hasHitList.Contains(target))
                    {
                        continue;
                    }
                    _hasHitList.Add(target);
                    Vector3 hitPos = target.centerPos;
                    int effect = EntityBase.BODY_TYPE.MACHINE == target.bodyType ? _blinkEvt.effectHitMachine : _blinkEvt.effectHitFlesh;
                    _fnOnHit.Invoke(target, _beginPos, hitPos, _blinkDir, effect, false);
                }
            }
        }
        
        public void Deactive()
        {
            if (TURN_STATE.DEACTIVE == _type)
            {
                return;
            }
            _type = TURN_STATE.DEACTIVE;

            _hasHitList.Clear();
            // An added controller stays on the object but returns to its pre-blink enabled state.
            _character.enabled = _enabled;
            _character = null;
            _gameObject = null;
            _blinkEvt = null;
            _fnOnHit = null;
        }


        /// <summary>
        /// Same as Deactive but also drops the caster reference, so Init must run again before
        /// reuse; it does nothing when no blink is running.
        /// </summary>
        public void Dispose()
        {
            if (TURN_STATE.DEACTIVE == _type)
            {
                return;
            }
            _type = TURN_STATE.DEACTIVE;

            _hasHitList.Clear();
            _character.enabled = _enabled;
            _character = null;
            _gameObject = null;
            _caster = null;
            _blinkEvt = null;
            _fnOnHit = null;
        }
    }
}
