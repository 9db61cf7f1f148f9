/*
 * Role state that, once HitFly has planned it, flies the entity in N steps, one per Execute call.
 * The path is linear across the ground, plus a vertical hump that reaches the given height halfway
 * and returns to zero.
 */
using UnityEngine;

namespace FSM
{
    class RoleStateHitFly : State
    {
        private Vector3 hitflyToDir;
        private Vector3 hitflyFromPos;
        private bool inHitFly = false;

        private Vector3 hitflyVx;
        private Vector3 hitflyVy;
        private Vector3 hitflyGx;
        private Vector3 hitflyGy;
        private int hitflyCount = 0;
        private int curHitFlyIndex = 0;

        public RoleStateHitFly(int evtId)
            : base(evtId)
        {
        }

        public override void HitFly(EntityBase entity, float dis, float height, Vector3 dir, float t, int distype)
        {
            m_forward.Set(-dir.x, 0, -dir.z);
            entity.transform.forward = m_forward;

            inHitFly = true;
            // The step count is t times 30, rounded up: t of 0.4 gives 12 steps.
            hitflyCount = Mathf.CeilToInt(t * 30);
            curHitFlyIndex = 0;

            hitflyFromPos = entity.position;
            Vector3 hitflyToPos = Vector3.zero;
            hitflyToDir = dir.normalized * dis;
            // Distype 1 measures the landing point from the current position. Otherwise it is
            // measured from the AI memory's lastHitFromPos, while the path still starts at the
            // current position.
            if (distype == 1)
                hitflyToPos = hitflyToDir + hitflyFromPos + dir.normalized * 0.5f;
            else
                hitflyToPos = hitflyToDir + entity.GetAIMemory().lastHitFromPos + dir.normalized * 0.5f;

            // When CanSee returns false, the point it writes out moves 0.5 along dir for positive
            // dis, and against dir otherwise.
            if (!entity.CanSee(hitflyToPos, out hitflyToPos))
                hitflyToPos -= (dis > 0 ? 1 : -1) * dir.normalized * 0.5f;
            hitflyToDir = hitflyToPos - hitflyFromPos;

            // Vertically, Gy = -8h/N² and Vy = 4h/N, so the height at step k is 4h(k/N)(1-k/N).
            // With N = 10 and h = 2, that is 2 at step 5 and 0 at step 10.
            var accel = -2f / (hitflyCount * hitflyCount);
            hitflyGx = Vector3.zero;
            hitflyGy = 4 * accel * Vector3.up * height;
            hitflyVx = hitflyToDir / hitflyCount;
            hitflyVy = 0.5f * -hitflyGy * hitflyCount;

            IsResume = false;
        }

        public override void Execute(EntityBase entity, float dt)
        {
            if (!inHitFly)
            {
                return;
            }

            if (curHitFlyIndex++ < hitflyCount)
            {
                Vector3 offsetX = hitflyVx * curHitFlyIndex + 0.5f * hitflyGx * curHitFlyIndex * curHitFlyIndex;
                Vector3 offsetY = hitflyVy * curHitFlyIndex + 0.5f * hitflyGy * curHitFlyIndex * curHitFlyIndex;
                entity.SetPosition(hitflyFromPos + offsetX + offsetY);
            }
            else
            {
                inHitFly = false;
                // -hitflyVy is the formula's vertical velocity at the final step, so TryFixAir
                // receives the falling speed and the vertical acceleration.
                entity.TryFixAir(-hitflyVy, hitflyGy);
            }
        }

        public override void Exit(EntityBase entity)
        {
            base.Resume(entity);
        }
    }
}
