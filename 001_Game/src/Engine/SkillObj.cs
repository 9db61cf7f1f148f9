/*
 * Pooled skill objects (AOE, Bullet, SkillEffect) and their shared pool. A SkillObj is fetched from
 * its SkillObjCtrl, activated by its own Active method, ticked by SkillObjCtrl.Update once a frame
 * (EntityManager.OnTick), and returns itself to the pool from Deactive. ReclaimAll (scene
 * teardown) deactivates every object still running.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public enum SKILL_OBJ_STATE
    {
        ACTIVE = 1,
        DEACTIVE = 2,
    }

    public abstract class SkillObj<T> where T : SkillObj<T>, new()
    {
        protected SKILL_OBJ_STATE _state = SKILL_OBJ_STATE.DEACTIVE;

        // Caster that started the object and whether that caster's skill break ends it (effects).
        public int ownerId;
        public bool canBreak;

        public virtual void Deactive()
        {
        }

        public virtual void Update(float elapsedTime)
        {
        }
    }

    public class SkillObjCtrl<T> : Singleton<SkillObjCtrl<T>> where T : SkillObj<T>, new()
    {
        private List<T> _activeList = new List<T>();
        private Stack<T> _pool = new Stack<T>();
        private List<T> _updateList = new List<T>();

        /// <summary>
        /// A free object, counted as running from now on; the caller activates it at once.
        /// </summary>
        public T Fetch()
        {
            T obj = _pool.Count > 0 ? _pool.Pop() : new T();
            _activeList.Add(obj);
            return obj;
        }

        public void Reclaim(T obj)
        {
            if (_activeList.Remove(obj))
            {
                _pool.Push(obj);
            }
        }

        public void Update()
        {
            float elapsedTime = Time.deltaTime;
            // Objects deactivate themselves, and hits may start new ones, while the list is walked,
            // so the walk goes over a copy.
            _updateList.Clear();
            _updateList.AddRange(_activeList);
            for (int i = 0; i < _updateList.Count; i++)
            {
                _updateList[i].Update(elapsedTime);
            }
            _updateList.Clear();
        }

        public void ReclaimAll()
        {
            List<T> list = new List<T>(_activeList);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Deactive();
            }
            for (int i = 0; i < _activeList.Count; i++)
            {
                _pool.Push(_activeList[i]);
            }
            _activeList.Clear();
        }

        /// <summary>
        /// Ends the running objects of one caster whose canBreak flag equals the given value.
        /// </summary>
        public void CancelAllCanBreakEffect(bool canBreak, int casterId)
        {
            List<T> list = new List<T>(_activeList);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ownerId == casterId && list[i].canBreak == canBreak)
                {
                    list[i].Deactive();
                }
            }
        }
    }
}
