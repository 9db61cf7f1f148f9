/*
 * Drives an entity's movement in one of three modes: idle, steering along a direction through the
 * CharacterController, or pathing to a point through the NavMeshAgent. Local requests arrive
 * through MoveTo, DirTo and MoveStop, which may also report the change to the server. Remote
 * updates arrive through SyncMoveTo, SyncDirTo and SyncMoveStop, which only store state;
 * TrySyncMoving turns that state into local MoveTo or DirTo calls. MovingUpdate must run each
 * frame after Init: it applies sync state, reports city position, turns the entity and advances
 * the current mode. m_sync_extraspeed is added to the owner's speed so a synced copy can catch up
 * or fall back.
 */
using UnityEngine;
using Engine;
using Engine.Utility;
// 模块移动相关
public class ModMove
{
    private const float CONST_CITY_DIRTO_SYNC_INTERVAL = 2.0f;
    private EntityBase m_owner;
    /// <summary>
    /// 0 is idle, 1 is steering along m_director_dir, and 2 is pathing on the navmesh toward
    /// m_nav_targetpos.
    /// </summary>
    private int m_movemode;
    private Vector3 m_director_dir;
    /// <summary>
    /// m_nav_targetpos is the requested destination and m_nav_targetingpos is the one the agent's
    /// path was last built for; MovingUpdate rebuilds the path whenever they differ.
    /// </summary>
    private Vector3 m_nav_targetpos;
    private Vector3 m_nav_targetingpos;
    private Vector3 m_sync_frompos;
    private Vector3 m_sync_topos;
    private Vector3 m_sync_dir;
    /// <summary>
    /// Zero means no remote movement is pending.
    /// </summary>
    private int m_sync_begintime;
    /// <summary>
    /// Seconds since the remote move began, measured when SyncMoveTo arrived; it is used in mode 2
    /// to size m_sync_extraspeed.
    /// </summary>
    private float m_sync_dt;
    private float m_sync_extraspeed;
    private UnityEngine.NavMeshPath m_tmpPath;
    private float m_last_dirto_sync_time =0;
    private Vector3 m_last_dirto_sync_dir = Vector3.zero;
    private Vector3 m_sync_city_lastpos = Vector3.zero;
    /// <summary>
    /// Mode 1 stops movement, and mode 3 ends the move action and keeps MovingUpdate from
    /// restarting it.
    /// </summary>
    private int m_move_event_mode = 0;
    //---------------------------------------------------------------------
    public void Init(EntityBase owner)
    {
        m_owner = owner;
        m_tmpPath = new UnityEngine.NavMeshPath();
        Reset();
    }
    //---------------------------------------------------------------------
    public void MoveTo(Vector3 targetPos)
    {
        if (IsUnavailible())
            return;
        // Targets within 0.15 of the owner on XZ are ignored. For example, an owner at (0,0,0) and
        // a target at (0.1,0,0.1) are about 0.14 apart, so nothing happens.
        if (UtilsExtends.DistanceOnXZ(targetPos,m_owner.position) <= 0.15f)
        {
            return;
        }
        if (m_movemode == 2)
        {
            // While already pathing, a target within 0.15 of the current path's end is also
            // ignored, which avoids a repath and a new message.
            if (UtilsExtends.DistanceOnXZ(targetPos, m_nav_targetingpos) <= 0.15f)
            {
                return;
            }
        }
        m_movemode = 2;
        m_nav_targetpos = targetPos;
        // Clearing m_nav_targetingpos makes the next MovingUpdate build a path.
        m_nav_targetingpos = Vector3.zero;
        TrySyncOut_MoveTo(m_owner.position,targetPos);
    }

    //---------------------------------------------------------------------
    public void DirTo(Vector3 dir)
    {
        if (IsUnavailible())
            return;
        // Repeating the current direction in steering mode is ignored, so no duplicate message is
        // sent.
        if (m_movemode == 1 && dir == m_director_dir)
        {
            return;
        }
        m_nav_targetpos = Vector3.zero;
        m_nav_targetingpos = Vector3.zero;
        m_movemode = 1;
        m_director_dir = dir;
        TrySyncOut_DirTo(m_owner.position,dir);
    }
    //---------------------------------------------------------------------
    public void MoveStop()
    {
        if (IsUnavailible())
            return;
        // The stop is sent before Reset because TrySyncOut_MoveStop reads m_movemode.
        TrySyncOut_MoveStop(m_owner.position);
        this.Reset();
        m_owner.ActionEnd_Const(1);
        StopNav();
    }
    //---------------------------------------------------------------------
    public void SyncMoveTo(Vector3 fromPos, Vector3 toPos, int begintime)
    {
        m_sync_frompos = fromPos;
        m_sync_topos = toPos;
        m_sync_dir = Vector3.zero;
        m_sync_begintime = begintime;
        // Elapsed time is measured once here; TrySyncMoving later paths the entity to toPos.
        m_sync_dt = TimeManager.Instance.GetDiffTime(m_sync_begintime);
    }
    //---------------------------------------------------------------------
    public void SyncDirTo(Vector3 fromPos, Vector3 newDir, int begintime)
    {
        // A zero direction means the remote entity stopped at fromPos.
        if (newDir != Vector3.zero)
        {
            m_sync_frompos = fromPos;
            m_sync_topos = Vector3.zero;
            m_sync_dir = newDir.normalized;
            m_sync_begintime = begintime;
        }
        else
        {
            this.SyncMoveStop(fromPos, begintime);
        }
    }
    //---------------------------------------------------------------------
    public void SyncMoveStop(Vector3 pos, int begintime)
    {
        m_sync_frompos = Vector3.zero;
        // The stop position is stored as a destination, so TrySyncMoving paths the entity there.
        m_sync_topos = pos;
        m_sync_dir = Vector3.zero;
        m_sync_begintime = begintime;
    }
    //---------------------------------------------------------------------
    public void MovingUpdate(float dt)
    {
        if (IsUnavailible())
            return;
        if (!m_owner.CanMove())
            return;
        // Remote state is applied first because it may change the mode handled below.
        TrySyncMoving();
        TrySyncOut_CityPos();
        // 设置角色朝向
        if (m_movemode == 0) /* none */
        {
            m_owner.SetFootDir(Vector3.zero);
        }
        else
        {
            if (m_movemode == 2) /* move to */
            {
                // Speed is refreshed every frame, so changes to m_sync_extraspeed reach the agent.
                GetNavMeshAgent().speed = m_owner.Speed + m_sync_extraspeed;
                if (m_nav_targetingpos != m_nav_targetpos)
                {
                    // NavToPos may return the reachable end of the path rather than the request,
                    // and storing it in both fields stops a rebuild each frame. Vector3.zero means
                    // no path was found.
                    m_nav_targetpos = NavToPos(m_nav_targetpos);
                    m_nav_targetingpos = m_nav_targetpos;
                    if (m_nav_targetpos == Vector3.zero)
                    {
                        this.MoveStop();
                    }
                }
                else if (GetNavMeshAgent().remainingDistance <= 0)
                {
                    this.MoveStop();
                    m_owner.HandleMoveEnd(true);
                }
                else
                {
                    // Catch-up after a remote move works from the elapsed time and remaining
                    // distance. For example, speed 4, m_sync_dt 0.5 and 10 left gives 4*4*0.5 = 8
                    // over 10 - 0.5*4 = 8. That is extra speed 1, so the agent runs at 5 next
                    // frame.
                    if (m_sync_begintime != 0 && m_sync_dt!=0)
                    {
                        float distOwnerRealMove = m_owner.Speed * m_owner.Speed * m_sync_dt;
                        float distCompareToRealMove = GetNavMeshAgent().remainingDistance - m_sync_dt * m_owner.Speed;
                        if (distCompareToRealMove !=0)
                        {
                            m_sync_extraspeed = distOwnerRealMove / distCompareToRealMove;
                        }
                    }
                }
                // Checked again because MoveStop above may have reset the mode to 0.
                if (m_movemode == 2)
                    m_owner.SetFootDir(m_nav_targetpos - m_owner.position);
            }
            else
            {
                // Any mode other than pathing clears the agent's path.
                this.StopNav();
            }
            if (m_movemode == 1) /* direct to */
            {
                if (m_director_dir != Vector3.zero)
                {
                    CharacterController ctrl = GetCharacterController();
                    if (ctrl != null)
                    {
                        // Steering moves the controller directly; a missing controller still turns
                        // the entity without moving it.
                        ctrl.Move(m_director_dir.normalized * (m_owner.Speed + m_sync_extraspeed) * dt);
                    }
                    m_owner.SetFootDir(m_director_dir);
                }
                else
                {
                    // A zero direction in steering mode ends the move, reported with false,
                    // whereas path arrival reports true.
                    MoveStop();
                    m_owner.HandleMoveEnd(false);
                }
            }
            // Move action 1 is begun every frame while moving, unless event mode 3 suppresses it.
            if (m_movemode != 0 && m_move_event_mode!=3)
            {
                m_owner.ActionBegin_Const(1, false);
            }
        }
    }
    //---------------------------------------------------------------------
    public Vector3 GetDirectorDir()
    {
        return m_director_dir;
    }
    //---------------------------------------------------------------------
    public Vector3 GetForcastPos(float t)
    {
        // Predicts linearly t seconds ahead at the owner's base speed, without extra speed. In
        // mode 2 it uses the straight line to the target, not the path; for example, speed 5 and t
        // 0.2 gives a point 1 unit toward the target.
        if (m_movemode==1)
        {
            return m_director_dir.normalized * m_owner.Speed * t + m_owner.position;
        }
        if (m_movemode == 2)
        {
            return (m_nav_targetpos - m_owner.position).normalized * m_owner.Speed * t + m_owner.position;
        }
        return m_owner == null ? Vector3.zero : m_owner.position;
    }
    //---------------------------------------------------------------------
    public void SetMoveEventMode(int mode)
    {
        // When the owner is available, MoveStop's Reset sets the event mode to 0 before lastmode
        // is read below.
        if (mode == 1)
        {
            this.MoveStop();
        }
        if (mode == 3)
        {
            m_owner.ActionEnd_Const(1);
        }
        int lastmode = m_move_event_mode;
        m_move_event_mode = mode;
        // Leaving mode 1 resumes steering for entity type 2, using MoveController's current move
        // vector.
        if (lastmode == 1 && mode != 1)
        {
            if(m_owner.entityType == 2)
                DirTo(MoveController.Instance.m_moveVec);
        }
    }
    //---------------------------------------------------------------------
    public int GetMoveEventMode()
    {
        return m_move_event_mode;
    }
    //---------------------------------------------------------------------
    public void SetExtraSpeed(float spd)
    {
        m_sync_extraspeed = spd;
    }
    //---------------------------------------------------------------------
    public bool IsMoving()
    {
        return m_movemode != 0;
    }
    //---------------------------------------------------------------------
    private Vector3 NavToPos(Vector3 targetpos)
    {
        // The owner is put on the navmesh and the agent is allowed to drive its position before a
        // path is built.
        if (!m_owner.IsOnNavmesh())
        {
            m_owner.InitNavPos();
        }
        if (GetNavMeshAgent().updatePosition == false)
        {
            GetNavMeshAgent().updatePosition = true;
        }
        // Building a path fails for an inactive agent or any infinite coordinate; the path is
        // computed into the reused m_tmpPath.
        if (GetNavMeshAgent().isActiveAndEnabled && !float.IsInfinity(targetpos.x) && !float.IsInfinity(targetpos.y) && !float.IsInfinity(targetpos.z) && this.GetNavMeshAgent().CalculatePath(targetpos, m_tmpPath))
        {
            this.GetNavMeshAgent().SetPath(m_tmpPath);
            // A freshly set path with no distance is handed to the owner's HandleMoveTrap.
            if (this.GetNavMeshAgent().remainingDistance == 0)
            {
                m_owner.HandleMoveTrap();
            }
            return this.GetNavMeshAgent().pathEndPosition;
        }
        return Vector3.zero;
    }
    //---------------------------------------------------------------------
    private void StopNav()
    {
        // The agent is only stopped and its path cleared while the owner is on the navmesh.
        if (m_owner.IsOnNavmesh())
        {
            GetNavMeshAgent().Stop(true);
            GetNavMeshAgent().ResetPath();
        }
    }
    //---------------------------------------------------------------------
    public void Reset()
    {
        m_movemode = 0;
        m_director_dir = Vector3.zero;
        m_nav_targetpos = Vector3.zero;
        m_nav_targetingpos = Vector3.zero;
        m_sync_begintime = 0;
        m_sync_dir = Vector3.zero;
        m_sync_frompos = Vector3.zero;
        m_sync_topos = Vector3.zero;
        m_sync_extraspeed = 0;
        m_sync_dt = 0;
        m_move_event_mode = 0;
        // Reset also reactivates the owner's GameObject.
        if (m_owner != null && m_owner.gameObject != null)
            UtilsExtends.SetActiveExt(m_owner.gameObject, true);
    }
    //---------------------------------------------------------------------
    private UnityEngine.NavMeshAgent GetNavMeshAgent()
    {
        return m_owner.navMeshAgent;
    }
    //---------------------------------------------------------------------
    private CharacterController GetCharacterController()
    {
        return m_owner.GetCharacterController();
    }
    //---------------------------------------------------------------------
    private bool IsUnavailible()
    {
        // MoveTo, DirTo, MoveStop and MovingUpdate do nothing when there is no owner, no agent or
        // no current scene, or when the owner is dead.
        if (m_owner == null)
            return true;
        if (GetNavMeshAgent() == null)
            return true;
        if (SceneController.Instance.CurrentScene == null)
            return true;
        if (m_owner.isDead)
            return true;
        return false;
    }
    //---------------------------------------------------------------------
    private void TrySyncOut_MoveTo(Vector3 fromPos,Vector3 toPos)
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        // Sent only in exact-sync scenes or scene type 1. It is also limited to entity type 2 or,
        // when the main role is the judge, any entity not of type 1.
        if(scene.ExactSync || scene.SceneType==1)
        {
            if(m_owner.entityType==2 || ( EntityMainRole.Instance.IsJudge && m_owner.entityType != 1))
            {
                Proto_C2S_Scene_Ai_move proto = new Proto_C2S_Scene_Ai_move();
                proto.objId = m_owner.gid;
                proto.fromposX = fromPos.x;
                proto.fromposY = fromPos.y;
                proto.fromposZ = fromPos.z;
                proto.toposX = toPos.x;
                proto.toposY = toPos.y;
                proto.toposZ = toPos.z;
                proto.tick = TimeManager.Instance.ServerTick;
                Engine.NetSocketManager.Instance.SendMessage(proto);
            }
        }
    }
    //---------------------------------------------------------------------
    private void TrySyncOut_MoveStop(Vector3 pos)
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        if (scene.ExactSync || scene.SceneType == 1)
        {
            if (m_owner.entityType == 2 || (EntityMainRole.Instance.IsJudge && m_owner.entityType != 1))
            {
                // In scene type 1, a stop is only sent when it ends a path move.
                if(scene.SceneType == 1 && m_movemode != 2)
                {
                    return;
                }
                Proto_C2S_Scene_Ai_move_stop proto = new Proto_C2S_Scene_Ai_move_stop();
                proto.objId = m_owner.gid;
                proto.fromposX = pos.x;
                proto.fromposY = pos.y;
                proto.fromposZ = pos.z;
                proto.tick = TimeManager.Instance.ServerTick;
                NetSocketManager.Instance.SendMessage(proto);
            }
        }
    }
    //---------------------------------------------------------------------
    private void TrySyncOut_DirTo(Vector3 fromPos,Vector3 dir)
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        // Direction changes are never sent in scene type 1, where TrySyncOut_CityPos reports
        // position instead.
        if(scene.SceneType == 1)
        {
            return;
        }
        if (scene.ExactSync)
        {
            if(m_owner.entityType == 2 || (EntityMainRole.Instance.IsJudge && m_owner.entityType != 1))
            {
                Proto_C2S_Scene_Player_move proto = new Proto_C2S_Scene_Player_move();
                proto.mapId = scene.Id();
                proto.moveDircX = dir.x;
                proto.moveDircZ = dir.z;
                proto.posX = fromPos.x;
                proto.posY = fromPos.y;
                proto.posZ = fromPos.z;
                proto.tick = TimeManager.Instance.ServerTick;
                NetSocketManager.Instance.SendMessage(proto);
            }
        }
    }
    //---------------------------------------------------------------------
    private void TrySyncOut_CityPos()
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        if(!(scene.SceneType == 1))
        {
            return;
        }
        if(!(m_owner.entityType == 2))
        {
            return;
        }
        // Only steering or idle entities of type 2 in scene type 1 report, and only after moving 3
        // or more on XZ since the last report. For example, going from (0,0,0) to (2,0,2.5) covers
        // 3.2, which sends one report and becomes the new reference.
        if (m_movemode == 2)
        {
            return;
        }
        float dist = UtilsExtends.DistanceOnXZ(m_sync_city_lastpos, m_owner.position);
        if (dist >= 3.0f)
        {
            m_sync_city_lastpos = m_owner.position;
            Proto_C2S_Scene_Player_move proto = new Proto_C2S_Scene_Player_move();
            proto.mapId = scene.Id();
            proto.moveDircX = 0;
            proto.moveDircZ = 0;
            proto.posX = m_owner.position.x;
            proto.posY = m_owner.position.y;
            proto.posZ = m_owner.position.z;
            proto.tick = TimeManager.Instance.ServerTick;
            NetSocketManager.Instance.SendMessage(proto);
        }
    }
    //---------------------------------------------------------------------
    private void TrySyncMoving()
    {
        if (m_sync_begintime == 0)
            return;
        if(m_sync_dir!=Vector3.zero)
        {
            float dt = TimeManager.Instance.GetDiffTime(m_sync_begintime);
            // The remote position is extrapolated from the sync start along the direction at the
            // owner's speed.
            Vector3 newPos =  m_sync_frompos + m_sync_dir * m_owner.Speed* dt;
            // If that point is not available, the sync becomes a stop at the point given back,
            // restarting from the owner's current position and tick.
            if (!UtilsExtends.IsPosAvailable(newPos, out newPos))
            {
                m_sync_dir = Vector3.zero;
                m_sync_topos = newPos;
                m_sync_begintime = TimeManager.Instance.ServerTick;
                m_sync_frompos = m_owner.position;
                return;
            }
            // The offset is positive when the remote point lies ahead along the direction and
            // negative when behind. Extra speed is offset / 0.35, so 0.7 ahead gives +2 and 0.7
            // behind gives -2.
            float directorCoef = Vector3.Angle(newPos - m_owner.position, m_sync_dir) < 90.0f ? 1.0f : -1.0f;
            float offset = directorCoef * UtilsExtends.DistanceOnXZ( m_owner.position,newPos);
            float factor = 0.35f;
            m_sync_extraspeed = offset / factor;
            // More than 1.25 ahead paths straight to the remote point; otherwise the entity steers
            // along the direction with the extra speed.
            if (offset>1.25f)
            {
                MoveTo(newPos);
            }
            else
            {
                DirTo(m_sync_dir);
            }
            return;
        }
        if (m_sync_topos!=Vector3.zero)
        {
            float dist = UtilsExtends.DistanceOnXZ(m_owner.position,m_sync_topos);
            // A position sync stays pending until the owner is exactly on it. Until then MoveTo is
            // called each frame, and it skips targets within 0.15 of the owner or of its current
            // path end.
            if (dist == 0)
            {
                m_sync_topos = Vector3.zero;
                m_sync_begintime = 0;
            }
            else
            {
                MoveTo(m_sync_topos);
            }
            return;
        }
        // Nothing is left to apply, so the sync is cleared.
        m_sync_begintime = 0;
    }
    //---------------------------------------------------------------------
    private bool CityDirSyncTimer(Vector3 dir)
    {
        if(dir == Vector3.zero)
        {
            if(m_last_dirto_sync_dir != Vector3.zero)
            {
                m_last_dirto_sync_dir = Vector3.zero;
                return true;
            }
            return false;
        }
        float now = Time.time;
        if (now - m_last_dirto_sync_time >= CONST_CITY_DIRTO_SYNC_INTERVAL)
        {
            m_last_dirto_sync_time = now;
            m_last_dirto_sync_dir = dir;
            return true;
        }
        return false;
    }
}
