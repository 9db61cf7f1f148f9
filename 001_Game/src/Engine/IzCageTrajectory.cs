/*
 * Circle-area effect that only changes its reported type to CAGE.
 */
using UnityEngine;

//牢笼
namespace Engine
{
    public class IzCageTrajectory : IzCircleTrajectory
    {
        public IzCageTrajectory()
        {
            m_iType = (int)TrajectoryEnum.CAGE;
        }
    }
}
