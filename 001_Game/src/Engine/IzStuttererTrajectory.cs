/*
 * Resolves every hit of a straight shot at Start with one raycast, then only moves the visible
 * projectile until it reaches the resolved end. Walls and targets along the ray are processed
 * before the projectile visibly arrives. The raycast can shorten `m_fRealRange` and set
 * `m_vec3EndPos`, and OnChange ends the flight `_correctDis` short of that range.
 */
using UnityEngine;

namespace Engine
{
    //跳弹---从发射点沿发射方向做射线检测，碰到障碍物停止，
    //命中角色造成伤害（可配置穿透），超过射程消失
    public class IzStuttererTrajectory : IzBaseTrajectory
    {
        /// <summary>
        /// Distance moved so far this flight. Default resets it to 0.
        /// </summary>
        private float m_fMovedDis   = 0 ;
        /// <summary>
        /// Range after the raycast. It equals `_range` unless a wall or a stopping target cuts it
        /// short.
        /// </summary>
        private float m_fRealRange  = 0 ;
        private Collider m_kCollider ;
        /// <summary>
        /// End point handed to OnHitEnd. It is the full-range point unless the raycast found a
        /// stop.
        /// </summary>
        private Vector3 m_vec3EndPos ;

        protected float _range      = 0;
        protected float _speed      = 0;
        protected float _correctDis = 0;
        protected int _puncture     = 0;
        public IzStuttererTrajectory()
        {
            this.m_iType = 301;
        }

        protected override void Default()
        {
            base.Default();
            this.m_fMovedDis    = 0 ;
            this.m_fRealRange   = 0 ;
        }
        protected override void Start()
        {
            base.Start();
            this.m_fRealRange   = this._range;
            // Defaults to the full-range point, so with no hits the flight ends at `_range` along
            // the direction.
            this.m_vec3EndPos   = this.m_vec3Pos + this.m_vec3Dir * this.m_fRealRange ;
            // Must run after the defaults above, because a wall or a stopping target overwrites
            // both of them.
            this.RaycastHitTest() ;
        }
        // read param config
        protected override void ParseTrajectoryParam(SkillTrajectoryParam param)
        {
            base.ParseTrajectoryParam(param);
            this._range         = param.range;
            this._speed         = param.speed;
            this._puncture      = param.puncture;
            this._correctDis    = param.correctDis;
        }
        // bullet move and hit test
        protected override void OnChange(float fIntervalTime)
        {
            float offset = this._speed * fIntervalTime ;
            this.m_fMovedDis += offset ;
            // The flight ends `_correctDis` before the real range. For example, with range 10, a
            // wall at 6 and correctDis 0.5, it ends once 5.5 has been moved. OnHitEnd then
            // receives the resolved end point, not the current position.
            if (this.m_fMovedDis >= this.m_fRealRange - this._correctDis)
            {
                this.OnHitEnd(this.m_vec3EndPos, this.m_vec3Dir) ;
                this.Deactive();
            }
            else
            {
                // 位置平移
                this.m_kTrans.Translate(0f, 0f, offset) ;
                this.m_vec3Pos = this.m_kTrans.position;
            }
        }
        //更新end
        private void RaycastHitTest()
        {
            RaycastHit[] hits = Physics.RaycastAll(this.m_vec3Pos, this.m_vec3Dir, this._range);
            // The loop treats array order as the order along the ray, so the sort decides what is
            // hit first.
            UtilsExtends.RaycastHitArraySortOnDis(hits);
            for (int i = 0; i < hits.Length; ++i)
            {
                RaycastHit hit = hits[i] ;
                GameObject hitObject = hit.collider.gameObject ;
                if (this.IsHitWall(hitObject))
                {
                    // A wall shortens the range to its distance and ends the scan, so targets
                    // behind it are never hit.
                    this.m_fRealRange = hit.distance ;
                    this.m_vec3EndPos = hit.point ;
                    this.OnHitWall(hitObject, this.m_vec3EndPos, this.m_vec3Dir);
                    break;
                }
                EntityBase target = EntityManager.Instance.GetEntityByGameObject(hit.collider.gameObject);
                if (target != null
                    && this.IsHitTarget(target, this.m_iCamp))
                {
                    this.OnHitTarget(target, hit.point, this.m_vec3Dir) ;
                    this.OnHitSettle(target, hit.point, this.m_vec3Dir);
                    // With `_puncture` at 0, the first valid target stops the shot there. Any
                    // other value keeps scanning, so every valid target before a wall or the range
                    // end is hit.
                    if (this._puncture == 0)
                    {
                        this.m_fRealRange = hit.distance ;
                        this.m_vec3EndPos = hit.point ;
                        break;
                    }
                }
            }
        }
    }
}
