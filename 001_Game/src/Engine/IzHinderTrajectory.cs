/*
 * Trajectory with only base behaviour, reporting the HINDER type.
 */
using UnityEngine;

namespace Engine
{//障碍物
    public class IzHinderTrajectory : IzBaseTrajectory
    {
        public IzHinderTrajectory()
        {
            m_iType = (int)TrajectoryEnum.HINDER;
        }
    }
}
