/*
 * Turns a caster in steps while a turn skill event runs: Active loads the event and resets the
 * counters, and Update adds frame time. Each time that time reaches the event's interval, Update
 * counts a step, rotates the caster about the vertical axis for the angular type, and deactivates
 * once the count reaches the level's total. Init must set the caster first.
 */
using UnityEngine;

namespace Engine {
    public class TurnCtrl {

        public enum TURN_STATE {
            ACTIVE = 1,
            DEACTIVE = 2,
        };

        private TURN_STATE _type;

        private global::EntityBase _caster;

        private SkillEventTurn _turnEvt;

        private int _skillId;

        private int _skillLv;

        private float _turnCount;              //出招次数

        private float _turnTotal;

        private float _turnTick;

        public TurnCtrl() {

        }

        public void Init(global::EntityBase caster) {
            this._type = TURN_STATE.DEACTIVE;
            this._caster = caster;
        }

        /// <summary>
        /// Starting again while active first ends the running event, so the new event replaces it
        /// with fresh counters.
        /// </summary>
        public void Active(SkillEventTurn evt, int skillId, int skillLv) {
            if (TURN_STATE.ACTIVE == this._type) {
                this.Deactive();
            }
            this._type = TURN_STATE.ACTIVE;
            this._turnEvt = evt;
            this._skillId = skillId;
            this._skillLv = skillLv;
            this._turnCount = 0f;
            this._turnTick = 0f;
            this._turnTotal = this._turnEvt.GetEventTimes(skillLv);
        }

        public void Update(float elapsedTime) {
            if (TURN_STATE.DEACTIVE == this._type) {
                return;
            }

            this._turnTick += elapsedTime;
            // Resetting to zero drops any time past the interval. With interval 0.5, angle 30 and
            // total 3, the caster makes three 30° turns over about 1.5 s, then stops.
            if(this._turnTick >= this._turnEvt.interval) {
                this._turnTick = 0f;
                this._turnCount++;
                // Other turn types still count steps and end, but do not rotate.
                if (SKILL_TURN_TYPE.角速度转向 == this._turnEvt.turnType) {
                    Vector3 cur = this._caster.forward;
                    Vector3 dir = Quaternion.Euler(0f, _turnEvt.angle, 0f) * cur;
                    this.Turn(dir);
                }
                // The count goes up before this check, so a total of zero or less still ends after
                // one step.
                if(this._turnCount >= this._turnTotal) {
                    this.Deactive();
                }
            }            
        }

        public void Turn(Vector3 dir) {
            this._caster.transform.forward = dir;
        }

        public void Deactive() {
            if (TURN_STATE.DEACTIVE == this._type) {
                return;
            }
            this._type = TURN_STATE.DEACTIVE;
            this._turnEvt = null;
        }

        public void Dispose() {
            if (TURN_STATE.DEACTIVE == this._type) {
                return;
            }
            this._type = TURN_STATE.DEACTIVE;
            this._caster = null;
            this._turnEvt = null;
        }

        public bool isActive {
            get { return _type == TURN_STATE.ACTIVE; }
        }
    }
}
