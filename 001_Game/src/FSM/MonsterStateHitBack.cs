/*
 * Monster state that, once HitBack has planned it, slides the entity to an end point over a fixed
 * number of steps, one per Execute call, slowing to rest. Enter separately applies the stored
 * impulse, and Exit resumes the animator.
 */
using UnityEngine;

namespace FSM
{
    class MonsterStateHitBack : State
    {
        private Vector3 hitbackToDir;
        private Vector3 hitbackFromPos;
        private bool inHitBack = false;

        private Vector3 hitbackV0;
        private Vector3 hitbackG;
        private int hitbackCount = 0;
        private int curHitBackIndex = 0;

        public MonsterStateHitBack(int evtId)
            : base(evtId)
        {
            
        }

        public override void Enter(EntityBase entity, int actionId = -1)
        {
            base.Enter(entity, actionId);
            IsResume = false;

            // When the impact manager finishes, the callback marks the state resumable and zeroes
            // the stored impulse.
            IzObjectPhysicsAttribs.OnFinish onFinish = () =>
            {
                IsResume = true;
                m_impluse.Set(0, 0, 0);
            };
            entity.transform.forward = m_forward;
            IzCustomImpactManager.GetInstance().ApplyImpulse(entity.gameObject, m_impluse, onFinish);
        }

        public override void HitBack(EntityBase entity, float dis, Vector3 dir, float t)
        {
            m_forward.Set(-dir.x, 0, -dir.z);
            entity.transform.forward = m_forward;

            inHitBack = true;
            // The step count is t times 30, rounded up: t of 0.5 gives 15 steps, one per Execute
            // call whatever dt is.
            hitbackCount = Mathf.CeilToInt(t * 30);
            curHitBackIndex = 0;

            hitbackFromPos = entity.position;
            hitbackToDir = dir.normalized * dis;
            Vector3 hitbackToPos = hitbackToDir + hitbackFromPos + dir.normalized * 0.5f;
            // The end point is padded 0.5 along dir before the CanSee check. When CanSee returns
            // false, the point it writes out is moved 0.5 back.
            if (!entity.CanSee(hitbackToPos, out hitbackToPos))
                hitbackToPos -= dir.normalized * 0.5f;
            hitbackToDir = hitbackToPos - hitbackFromPos;
            // With N steps, G = -2D/N² and V0 = 2D/N, so step k lies at D(2k/N - k²/N²). For N = 2
            // that is 0.75D, then D, ending with zero speed.
            var accel = -2f / (hitbackCount * hitbackCount);
            hitbackG = accel * hitbackToDir;
            hitbackV0 = -hitbackG * hitbackCount;

            IsResume = false;
        }

        public override void Execute(EntityBase entity, float dt)
        {
            if (!inHitBack)
            {
                return;
            }

            // Calls 1 to N place the entity at steps 1 to N. Call N+1 ends the slide and calls
            // TryFixAir.
            if (curHitBackIndex++ < hitbackCount)
            {
                entity.SetPosition(
                    hitbackFromPos + hitbackV0 * curHitBackIndex + 0.5f * hitbackG * curHitBackIndex * curHitBackIndex);
            }
            else
            {
                inHitBack = false;
                entity.TryFixAir();
            }
        }

        public override void Exit(EntityBase entity)
        {
            base.Resume(entity);
        }
    }
}
