/*
 * Runs one current skill per caster alongside separate lists of bullet and blink progresses. Each
 * Update ticks bullets, then blinks, removing and disposing finished ones, then advances every
 * progress of the current skill. When all of them report done, the skill is reset and dropped.
 * UseSkill and SyncSkill break the previous skill first, so a new skill replaces the old one.
 * Blinks end with that break, but bullets keep flying.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using GameData;
using PrilaLorGame.Data.SkillConfig;

namespace Engine
{
    public class SkillExecutorEx
    {
        private EntityBase _caster;
        private Skill _curSkill;
        /// <summary>
        /// Bullets outlive the skill that spawned them: BreakSkill leaves this list alone, and only
        /// Dispose clears it.
        /// </summary>
        private List<SkillProgress> _bulletList = new List<SkillProgress>();
        /// <summary>
        /// Blinks are cleared by both BreakSkill and Dispose, so interrupting a skill also ends its
        /// blinks.
        /// </summary>
        private List<SkillProgress> _blinkList = new List<SkillProgress>();

        public void Init(EntityBase caster)
        {
            _caster = caster;
        }

        /// <summary>
        /// Cancels everything, bullets included. It drops the current skill without calling Reset
        /// on it.
        /// </summary>
        public void Dispose()
        {
            _curSkill = null;
            CancelEffect();
            CancelBullet();
            CancelBlink();
        }

        /// <summary>
        /// Runs when the current skill finishes on its own. Blinks and bullets keep running, and
        /// Reset is called before the reference is dropped.
        /// </summary>
        private void CancelSkill()
        {
            CancelEffect();

            if (_curSkill != null)
            {
                _curSkill.Reset();
                _curSkill = null;
            }
        }

        /// <summary>
        /// Does the same as CancelSkill, but also ends all blinks.
        /// </summary>
        public void BreakSkill()
        {
            CancelEffect();
            CancelBlink();

            if (_curSkill != null)
            {
                _curSkill.Reset();
                _curSkill = null;
            }
        }

        private void CancelEffect()
        {
            SkillEffectCtrl.Instance.CancelAllCanBreakEffect(true, _caster.gid);
        }

        private void CancelBlink()
        {
            // Each progress is disposed first and the list is cleared after the loop, because
            // removing items inside a foreach would throw.
            foreach (SkillProgress blink in _blinkList)
            {
                blink.Dispose();
            }
            _blinkList.Clear();
        }

        private void CancelBullet()
        {
            foreach (SkillProgress bullet in _bulletList)
            {
                bullet.Dispose();
            }
            _bulletList.Clear();
        }

        /// <summary>
        /// Marks the skill executed, sets non-sync mode and binds the target. SyncSkill differs
        /// only in turning sync mode on.
        /// </summary>
        public void UseSkill(Skill skill, EntityBase target)
        {
            BreakSkill();

            skill.executed = true;

            _curSkill = skill;
            _curSkill.SetIsSync(false);
            _curSkill.SetTarget(target);
        }

        public void SyncSkill(Skill skill, float serverTime, EntityBase target)
        {
            BreakSkill();

            skill.executed = true;

            _curSkill = skill;
            _curSkill.SetIsSync(true);
            _curSkill.SetTarget(target);
        }

        public void AddBulletProgress(SkillProgress sp)
        {
            _bulletList.Add(sp);
        }

        public void AddBlinkProgress(SkillProgress sp)
        {
            _blinkList.Add(sp);
        }

        public void Update(float elapsedTime)
        {
            UpdateBullet(elapsedTime);
            UpdateBlink(elapsedTime);

            if (_curSkill != null)
            {
                bool isDone = true;
                // A null spList counts as done, so such a skill is cancelled on its first Update.
                if (_curSkill.spList != null)
                {
                    for (int i = 0, count = _curSkill.spList.Length; i < count; i++)
                    {
                        SkillProgress sp = _curSkill.spList[i];
                        // sp.Update comes before && so every progress is updated each frame. For
                        // example, if the first of three returns false, the other two still run
                        // and isDone ends false.
                        isDone = sp.Update(elapsedTime) && isDone;
                    }
                }

                if (isDone)
                {
                    CancelSkill();
                }
            }

        }

        private void UpdateBullet(float elapsedTime)
        {
            // Iterates backwards so RemoveAt(i) never shifts items not yet visited. With a count
            // of 3, removing index 2 leaves indexes 0 and 1 in place.
            for (int i = _bulletList.Count - 1; i >= 0; i--)
            {
                SkillProgress bullet = _bulletList[i];
                bool isDone = bullet.UpdateBullet(elapsedTime);
                if (isDone)
                {
                    _bulletList.RemoveAt(i);
                    bullet.Dispose();
                    bullet = null;
                }
            }
        }

        private void UpdateBlink(float elapsedTime)
        {
            // Uses the same backward removal as UpdateBullet, driven by UpdateBlink.
            for (int i = _blinkList.Count - 1; i >= 0; i--)
            {
                SkillProgress blink = _blinkList[i];
                bool isDone = blink.UpdateBlink(elapsedTime);
                if (isDone)
                {
                    _blinkList.RemoveAt(i);
                    blink.Dispose();
                    blink = null;
                }
            }

        }
    }
}
