/*
 * Pool of the bullet and blink SkillProgress objects. Fetch hands out a free one and counts it as
 * in use; Dispose gives it back through Reclaim. A given-back progress becomes free again only at
 * the next Update (once a frame, EntityManager.OnTick), so a progress that ends inside its own
 * callbacks is never handed out again within the same frame. ReclaimAll, at scene teardown,
 * disposes the progresses still in use and frees them all.
 */
using System.Collections.Generic;

namespace Engine
{
    public class SkillProgressCtrl : Singleton<SkillProgressCtrl>
    {
        private List<SkillProgress> _usedList = new List<SkillProgress>();
        private List<SkillProgress> _reclaimList = new List<SkillProgress>();
        private Stack<SkillProgress> _pool = new Stack<SkillProgress>();

        public SkillProgress Fetch()
        {
            SkillProgress sp = _pool.Count > 0 ? _pool.Pop() : new SkillProgress();
            _usedList.Add(sp);
            sp.OnFetch();
            return sp;
        }

        public void Reclaim(SkillProgress sp)
        {
            if (_usedList.Remove(sp))
            {
                _reclaimList.Add(sp);
            }
        }

        public void Update()
        {
            for (int i = 0; i < _reclaimList.Count; i++)
            {
                _pool.Push(_reclaimList[i]);
            }
            _reclaimList.Clear();
        }

        public void ReclaimAll()
        {
            List<SkillProgress> list = new List<SkillProgress>(_usedList);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Dispose();
            }
            Update();
        }
    }
}
