/*
 * Keeps every active trajectory in an intrusive doubly linked list headed by m_kRootTrajectory and
 * updates each one once per Update. Activation inserts at the head. Deactivation only queues the
 * node, and queued nodes are unlinked at the start of the next Update, so links stay valid while
 * the list is being walked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class IzTrajectoryManager : Singleton<IzTrajectoryManager>
    {
        private IzBaseTrajectory m_kRootTrajectory;
        private int m_iActiveCount;

        private List<IzBaseTrajectory> m_listNeedRemove;

        public IzTrajectoryManager()
        {
            m_kRootTrajectory = null;
            m_iActiveCount = 0;
            m_listNeedRemove = new List<IzBaseTrajectory>();
        }

        /// 添加到激活列表
        public void AddToActiveList(IzBaseTrajectory kTrajectory)
        {
            if (m_kRootTrajectory == null)
            {
                m_kRootTrajectory = kTrajectory;
            }
            else
            {
                // New nodes go in front of the head, so nodes added during an Update walk are
                // first visited on the next frame.
                kTrajectory.m_kNext = m_kRootTrajectory;
                m_kRootTrajectory.m_kPre = kTrajectory;
                m_kRootTrajectory = kTrajectory;
                m_iActiveCount++;
            }
        }

        /// 从激活列表移除
        public void RemoveFromActiveList(IzBaseTrajectory kTrajectory)
        {
            m_listNeedRemove.Add(kTrajectory);

            m_iActiveCount--;
        }

        ///　真正的移除
        private void ImplRemove(IzBaseTrajectory kTrajectory)
        {
            if (kTrajectory.m_kPre != null)
            {
                kTrajectory.m_kPre.m_kNext = kTrajectory.m_kNext;
            }

            if (kTrajectory.m_kNext != null)
            {
                kTrajectory.m_kNext.m_kPre = kTrajectory.m_kPre;
            }

            if (m_kRootTrajectory == kTrajectory)
            {
                m_kRootTrajectory = kTrajectory.m_kNext;
            }

            kTrajectory.m_kPre = null;
            kTrajectory.m_kNext = null;
        }

        /// 更新
        public void Update(float fIntervalTime)
        {
            // Removals queued since the last Update are applied before the list is walked.
            int count = m_listNeedRemove.Count;
            for (int i = 0; i < count; i++)
            {
                ImplRemove(m_listNeedRemove[i]);
            }

            m_listNeedRemove.Clear();

            IzBaseTrajectory kTmpTrajectory = m_kRootTrajectory;
            while (kTmpTrajectory != null)
            {
                // OnUpdate replaces the interval passed here with real elapsed time.
                kTmpTrajectory.OnUpdate(fIntervalTime);
                kTmpTrajectory = kTmpTrajectory.m_kNext;
            }

            kTmpTrajectory = null;
        }

        /// 内存释放
        public void Release(bool bCache = true)
        {
            IzBaseTrajectory kTmpTrajectory = m_kRootTrajectory;
            while (kTmpTrajectory != null)
            {
                // Each Release deactivates and queues its node but leaves m_kNext intact, which
                // lets this loop continue; the nodes stay linked until the next Update.
                kTmpTrajectory.Release(bCache);
                kTmpTrajectory = kTmpTrajectory.m_kNext;
            }
        }
    }
}
