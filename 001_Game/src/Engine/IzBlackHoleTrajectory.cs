/*
 * Circle-area effect that only changes its reported type to BLACK_HOLE.
 */
using UnityEngine;

//黑洞
namespace Engine
{
    public class IzBlackHoleTrajectory : IzCircleTrajectory
    {
        public IzBlackHoleTrajectory()
        {
            m_iType = (int)TrajectoryEnum.BLACK_HOLE;
        }
    }
}
