/*
 * Base for projectiles that detect hits through Unity triggers. Each projectile object gets a
 * trigger collider, a kinematic Rigidbody and an IzOnCollideListener that reports trigger events
 * back here. OnTriggerEnter, Stay and Exit all forward to HitTrigger, which subclasses override. A
 * list of game objects whose collisions are ignored is applied at once while the projectile is
 * active and reapplied on every Start. BombTrigger finds entities in a circle of `_bombRadius` and
 * runs OnBomb, then OnBombSettle. Clear detaches the listener and disables the collider before the
 * base clear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzShootTrajectory : IzBaseTrajectory, IzCollider
    {
        /// <summary>
        /// Explosion radius; 0 turns BombTrigger into a no-op.
        /// </summary>
        protected float _bombRadius = 0;

        /// <summary>
        /// Distance travelled this flight, compared against range by subclasses and reset to 0 in
        /// Clear.
        /// </summary>
        protected float m_fMoveDis;
        protected Collider m_kCollider;
        /// <summary>
        /// Objects whose collisions this projectile ignores. Entries added while inactive wait for
        /// the next Start.
        /// </summary>
        protected List<GameObject> m_listIgnoreHitGO;
        protected IzOnCollideListener m_kListener;
        public IzShootTrajectory()
        {
            // The list is created once and reused across activations; Clear only empties it.
            this.m_listIgnoreHitGO = new List<GameObject>();
        }
        /* bullet active
         * 初始化轨迹参数：设置起始位置，飞行速度，飞行方向
         * 也是在这里生成实际的弹道对象，主类预先生成的是对strategy的引用，
         * 这样在技能频繁发射时，可以复用之前的弹道对象，减少在堆上开辟内存的开销
         */
        protected override void Start()
        {
            base.Start();
            // `m_kCollider` must already be set, by SetDefaultModel or SetTrajecoryEffect, before
            // Start runs. It is switched back to an enabled trigger here because Clear disables
            // it.
            this.m_kCollider.enabled = true;
            this.m_kCollider.isTrigger = true;
            for (int i = 0; i < this.m_listIgnoreHitGO.Count; ++i)
            {
                // Ignore entries are reapplied on every start.
                this.IgnoreCollideGameObject(this.m_listIgnoreHitGO[i], true);
            }
        }
        // clear when destroy
        protected override void Clear()
        {
            this._bombRadius = 0;
            this.m_fMoveDis = 0f;
            this.m_listIgnoreHitGO.Clear();
            // The listener is disconnected first so no trigger callbacks reach this object after
            // it is cleared. This requires both `m_kListener` and `m_kCollider` to be non-null
            // when Clear runs.
            this.m_kListener.SetHitResponder(null);
            this.m_kListener = null;
            this.m_kCollider.enabled = false;
            this.m_kCollider.isTrigger = false;
            this.m_kCollider = null;
            base.Clear();
        }

        protected override void LoadTrajectoryEffect(SkillEffectVo kTrajectoryEffect)
        {
            base.LoadTrajectoryEffect(kTrajectoryEffect);
            // If no model object exists after the base load, a tiny cube is created so the
            // projectile always has a collider to move and test.
            this.SetDefaultModel();
        }
        protected void SetDefaultModel()
        {
            if (this.m_kGO != null)
                return;

            this.m_kGO = GameObject.CreatePrimitive(PrimitiveType.Cube);
            this.m_kTrans = this.m_kGO.transform ;
            // Scaled to 0.01 so the cube is practically invisible while still carrying a collider.
            this.m_kTrans.localScale = Vector3.one * 0.01f;
            this.m_kTrans.parent = this.m_kEffectParent;
            this.m_kCollider = this.m_kGO.AddComponent<BoxCollider>() ;
            // Unity only reports trigger events when at least one of the two colliders has a
            // Rigidbody.
            this.m_kGO.AddComponent<Rigidbody>();
            this.m_kListener = this.m_kGO.AddComponent<IzOnCollideListener>() ;
            // Trigger callbacks from the cube are routed back to this trajectory.
            this.m_kListener.SetHitResponder(this);
            this.m_kTrans.localPosition = this.m_vec3Pos ;
            this.m_kTrans.forward = this.m_vec3Dir ;
        }
        protected override void SetTrajecoryEffect(GameObject kModelGO)
        {
            base.SetTrajecoryEffect(kModelGO);
            // The effect model is expected to carry a BoxCollider. If it does not, an error is
            // logged and one is added so hit detection still works.
            this.m_kCollider = this.m_kGO.GetComponent<BoxCollider>();
            if (null == this.m_kCollider)
            {
                Logger.LogError(string.Format("【子弹特效：{0}】没有BoxCollider，或者使用了别的Collider！！！", this.m_kTrajectoryConfig.trajectoryEffect.effectId));
                this.m_kCollider = this.m_kGO.AddComponent<BoxCollider>();
            }
            Rigidbody kBody = this.m_kGO.GetComponent<Rigidbody>();
            if (null == kBody)
            {
                kBody = this.m_kGO.AddComponent<Rigidbody>();
            }
            // Kinematic with no gravity, so physics never moves the body; only the transform
            // updates done by subclasses move it, and trigger events are still reported.
            kBody.useGravity = false;
            kBody.angularDrag = 0f;
            kBody.drag = 0f;
            kBody.mass = 0.0000001f;
            kBody.isKinematic = true;
            this.m_kListener = this.m_kGO.GetComponent<IzOnCollideListener>();
            if (null == this.m_kListener)
            {
                this.m_kListener = this.m_kGO.AddComponent<IzOnCollideListener>();
            }
            // Trigger callbacks from the effect model are routed back to this trajectory.
            this.m_kListener.SetHitResponder(this);
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            // Subclasses call this through base and then read their own fields; only the explosion
            // radius is stored here.
            this._bombRadius = param.bombRadius;
        }
        // 屏蔽对某些游戏对象的碰撞响应
        protected void IgnoreCollideGameObject(GameObject kGO, bool bIgnore)
        {
            // Only the first Collider on the object is used, and objects without one are skipped.
            Collider collider = kGO.GetComponent<Collider>() ;
            if (null != collider)
            {
                bool goActive = kGO.activeSelf ;
                bool colliderEnabled = collider.enabled ;
                // The object is activated and its collider enabled around the IgnoreCollision
                // call. Both states are restored afterwards, so the caller sees them unchanged.
                if (!goActive)
                {
                    kGO.SetActive(true);
                }
                if (!colliderEnabled)
                {
                    collider.enabled = true ;
                }
                Physics.IgnoreCollision(this.m_kCollider, collider, bIgnore);
                kGO.SetActive(goActive);
                collider.enabled = colliderEnabled ;
            }
        }
        public void AddIgnoreCollideGameObject(GameObject kGO)
        {
            if (null != kGO)
            {
                // Duplicates are not checked. While inactive the object is only recorded; Start
                // applies it later.
                this.m_listIgnoreHitGO.Add(kGO);
                if (this.m_eState == IzBaseTrajectory.STATE.ACTIVE)
                {
                    this.IgnoreCollideGameObject(kGO, true);
                }
            }
        }
        public void RemoveIgnoreCollideGameObject(GameObject kGO)
        {
            // The ignore is lifted at once only while active; List.Remove drops the first matching
            // entry.
            if (this.m_listIgnoreHitGO.Contains(kGO))
            {
                if (this.m_eState == IzBaseTrajectory.STATE.ACTIVE)
                {
                    this.IgnoreCollideGameObject(kGO, false);
                }
                this.m_listIgnoreHitGO.Remove(kGO);
            }
        }
        public void RemoveAllIgnoreCollideGameObject()
        {
            // While active, every listed object's ignore is lifted before the list is emptied.
            if (this.m_listIgnoreHitGO.Count > 0)
            {
                if (this.m_eState == IzBaseTrajectory.STATE.ACTIVE)
                {
                    for (int i = 0; i < this.m_listIgnoreHitGO.Count; ++i)
                    {
                        this.IgnoreCollideGameObject(this.m_listIgnoreHitGO[i], false);
                    }
                }
                this.m_listIgnoreHitGO.Clear();
            }
        }
        // 碰撞响应处理
        protected virtual void HitTrigger(Collider kOther) { }
        /* 弹道爆炸
         * vec3Point 爆炸位置
         */
        protected virtual void BombTrigger(Vector3 vec3Point)
        {
            // With a radius of 0 or below nothing happens, so projectiles without an explosion
            // radius can call this freely.
            if (this._bombRadius > 0)
            {
                List<EntityBase> outList = new List<EntityBase>() ;
                // 找到爆炸区域影响的单位
                EntityManager.Instance.FindEntityInSkillCircle(vec3Point, this._bombRadius, ref outList, (int)this.m_iCamp) ;
                // 子弹命中操作
                this.OnBomb(outList, vec3Point);
                // 对命中的目标单结算伤害
                this.OnBombSettle(outList, vec3Point);
            }
        }
        /// <summary>
        /// Performs the same search and the same two calls as the virtual overload, centred on
        /// `vec3Point`.
        /// </summary>
        protected void BombTrigger(EntityBase kCenter, Vector3 vec3Point)
        {
            if (this._bombRadius > 0)
            {
                List<EntityBase> outList = new List<EntityBase>();
                // 找到爆炸区域影响的单位
                EntityManager.Instance.FindEntityInSkillCircle(vec3Point, this._bombRadius, ref outList, (int)this.m_iCamp);
                // 子弹命中操作
                this.OnBomb(outList, vec3Point);
                // 对命中的目标单结算伤害
                this.OnBombSettle(outList, vec3Point);
            }
        }

        // impl IzCollider
        public void OnTriggerEnter(Collider kOther)
        {
            // Enter, Stay and Exit all reach HitTrigger, so one contact can be handled many times;
            // subclasses deactivate the projectile or add the object to the ignore list to stop
            // repeats.
            this.HitTrigger(kOther);
        }
        public void OnTriggerStay(Collider kOther)
        {
            this.HitTrigger(kOther);
        }
        public void OnTriggerExit(Collider kOther)
        {
            this.HitTrigger(kOther);
        }
        /// <summary>
        /// Non-trigger collisions are not handled; hits only come through the trigger path.
        /// </summary>
        public void OnCollisionEnter(Collision kCol)
        {
        }
    }
}
