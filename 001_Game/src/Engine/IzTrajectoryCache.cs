/*
 * Per-type object pool for trajectories. GetTrajectory takes the most recently reclaimed instance
 * of the requested type, or builds a new one through the creator registered for that type, and
 * then calls Reset on it. Reclaim, called from IzBaseTrajectory.Release, files an instance back
 * under its type. Pool keys and creator keys are the same TrajectoryEnum values.
 */
using System.Collections.Generic;

namespace Engine
{
    public class IzTrajectoryCache : Singleton<IzTrajectoryCache>
    {
        /// <summary>
        /// Creator signature that IzBaseTrajectory.Creator&lt;T&gt; matches as a method group.
        /// </summary>
        private delegate IzBaseTrajectory TrajectoryCreator();
        ///缓存
        private Dictionary<int, List<IzBaseTrajectory>> m_dicCache;

        ///技能抛体构建器
        private Dictionary<int, TrajectoryCreator> m_dicTrajectoryCreator;

        public IzTrajectoryCache()
        {
            RegisterTrajectory();
            m_dicCache = new Dictionary<int, List<IzBaseTrajectory>>();
        }

        ///登记
        private void RegisterTrajectory()
        {
            // Each registered TrajectoryEnum value maps to one concrete class. A type not
            // registered here cannot be created, and GetTrajectory returns null for it.
            m_dicTrajectoryCreator = new Dictionary<int, TrajectoryCreator>();
            m_dicTrajectoryCreator[(int)TrajectoryEnum.IMMEDIATE] = IzBaseTrajectory.Creator<IzImmediateTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.IMMEDIATE_MULTI] = IzBaseTrajectory.Creator<IzimmediateMultiTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.IMMEDIATE_SELF] = IzBaseTrajectory.Creator<IzImmediateSelfTrajectory>;

            m_dicTrajectoryCreator[(int)TrajectoryEnum.CIRCLE] = IzBaseTrajectory.Creator<IzCircleTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.SECTOR] = IzBaseTrajectory.Creator<IzSectorTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.RECT] = IzBaseTrajectory.Creator<IzRectTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.BLACK_HOLE] = IzBaseTrajectory.Creator<IzBlackHoleTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.CAGE] = IzBaseTrajectory.Creator<IzCageTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.HINDER] = IzBaseTrajectory.Creator<IzHinderTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.PARABOLA] = IzBaseTrajectory.Creator<IzParabolaTrajectory>;


            m_dicTrajectoryCreator[(int)TrajectoryEnum.STUTTERER] = IzBaseTrajectory.Creator<IzStuttererTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.PISTOL] = IzBaseTrajectory.Creator<IzPistolTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.MISSILE] = IzBaseTrajectory.Creator<IzMissileTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.SHELL] = IzBaseTrajectory.Creator<IzShellTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.TRACK] = IzBaseTrajectory.Creator<IzTrackTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.CURRENT] = IzBaseTrajectory.Creator<IzCurrentTrajectory>;
            m_dicTrajectoryCreator[(int)TrajectoryEnum.SPUTTER] = IzBaseTrajectory.Creator<IzSputterTrajectory>;
        }

        /// 获取技能抛体
        public IzBaseTrajectory GetTrajectory(int iType)
        {
            IzBaseTrajectory kTrajectory = null;
            List<IzBaseTrajectory> listTrajectory;
            m_dicCache.TryGetValue(iType, out listTrajectory);

            if (listTrajectory != null && listTrajectory.Count > 0)
            {
                // Taking from the end makes the pool last-in, first-out and avoids shifting the
                // list.
                kTrajectory = listTrajectory[listTrajectory.Count - 1];
                listTrajectory.RemoveAt(listTrajectory.Count - 1);
            }
            else
            {
                TrajectoryCreator kCreator = null;
                m_dicTrajectoryCreator.TryGetValue((int)iType, out kCreator);

                if (kCreator != null)
                {
                    kTrajectory = kCreator();
                }
                else
                {
                    // An unregistered type only logs an error, and the caller receives null.
                    XDebug.singleton.AddErrorLog("获取集火特效为空了： " + iType);
                }
            }

            if (kTrajectory != null)
            {
                // Reset logs an error and skips Default if the instance is still active.
                kTrajectory.Reset();
            }

            return kTrajectory;
        }

        /// 回收技能抛体
        public void Reclaim(IzBaseTrajectory kTrajectory)
        {
            List<IzBaseTrajectory> listTrajectory;
            // The key comes from the instance's type property, so each class returns to the pool
            // it was created for.
            m_dicCache.TryGetValue(kTrajectory.type, out listTrajectory);
            if (listTrajectory == null)
            {
                listTrajectory = new List<IzBaseTrajectory>();
                m_dicCache.Add(kTrajectory.type, listTrajectory);
            }

            // The list is not searched first; each call appends another entry.
            listTrajectory.Add(kTrajectory);
        }

        /// 内存释放
        public void Release()
        {
            foreach (var item in m_dicCache)
            {
                // Only the lists are emptied. The type keys and creators stay, so the pool keeps
                // working afterwards.
                item.Value.Clear();
            }
        }
    }
}
