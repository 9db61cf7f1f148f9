/*
 * Patrol action that walks the entity through a list of points. Once within 0.5 of the current
 * point, it advances to the next one. At the last point, m_loopType decides what happens: 2
 * reverses back down the list, 1 wraps to the first point, and 0 stops. A direction of 0 marks a
 * finished patrol, after which Run does nothing; the chosen point is mirrored into memory.veryPos.
 */
using System.Collections.Generic;
using Module;
using Module.Log;
using UnityEngine;

namespace AI
{
    /// <summary>
    ///扫荡 (巡逻)
    /// </summary>
    public class Action_Sweep : BTNode<EntityBase>
    {
        public List<Vector3> m_points;
        public int m_loopType;

        int m_curIndex;
        int m_curDir;
        Vector3 m_curPoint;
        public override void Init(params object[] list)
        {
            m_points = (List<Vector3>)list[0];
            m_loopType = (int)list[1];

            m_curIndex = 0;
            m_curDir = 1;
            // Init reads the first point, so the list must hold at least one entry.
            m_curPoint = m_points[m_curIndex];

        }

        public override bool Run(EntityBase obj)
        {
            // m_curDir 0 means the patrol has ended, and nothing in this node sets it back.
            if (m_curDir == 0)
                return true;
            AIMemory memory = obj.GetAIMemory();

            memory.veryPos = m_curPoint;//为了debug能看到


            bool isMoveStop = false;
            float dist = UtilsExtends.DistanceOnXZ(obj.position, m_curPoint);
            if (dist < 0.5f)//走到位置
            {
                // When the entity is back at the start while reversing, it turns forward again.
                if (m_curIndex == 0)
                {
                    if (m_curDir == -1)
                    {
                        m_curDir = 1;
                    }
                }

                if (m_curIndex == m_points.Count - 1)
                {

                    // A single point ends the patrol immediately; adding the zero direction leaves
                    // the index at 0.
                    if (m_points.Count == 1)
                    {
                        m_curDir = 0;
                        m_curIndex = 0;
                        obj.MoveStop(true);
                        isMoveStop = true;
                    }
                    else if (m_loopType == 2)
                    {
                        // With three points, the order becomes 0, 1, 2, 1, 0, 1 and so on, because
                        // index 0 flips the direction back.
                        m_curDir = -1;
                    }
                    else if (m_loopType == 1)
                    {
                        // Index -1 plus the forward step below lands on 0, giving 0, 1, 2, 0 and
                        // so on for three points.
                        m_curIndex = -1;
                    }
                    else if (m_loopType == 0)
                    {
                        obj.MoveStop(true);
                        m_curDir = 0;
                        isMoveStop = true;
                    }



                }

                m_curIndex += m_curDir;
                m_curPoint = m_points[m_curIndex];
                memory.veryPos = m_curPoint;
            }

            if (!isMoveStop)
                obj.MoveTo(m_curPoint);

            return true;
        }
    }

}
