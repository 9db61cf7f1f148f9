// Part of the game-server stand-in: the task module (3) with the guild ring (12) and the stage progress module (7).
// Tasks follow task_conf: a task is offered once every task naming it in posTaskidList is done (tasks no one names are
// offered from the start), acceptable from its minLv, taken at once when taskAutoreceive is 1, ready to hand in when its
// condNum events (taskEvent, on a subject in condId when that is not empty) have happened, and its rewards ("id,num|...",
// ids below 100 being money, 8 experience) are given on hand-in. States are TASK_STATE's: 0 not acceptable, 1
// acceptable, 2 going on, 3 can be done. Stages follow chapter_conf (a chapter's scenes and level).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public readonly List<Proto_p_task_info> tasks = new List<Proto_p_task_info>();
        public readonly List<short> doneTasks = new List<short>();    // latest first
        public readonly List<short> doneDailys = new List<short>();   // today's
        public sbyte guildLoop, guildLink;                             // today's guild ring: loop number, ring in it
        public readonly List<Proto_p_progress_info> stages = new List<Proto_p_progress_info>();
        public readonly List<Proto_p_chapter_info> chests = new List<Proto_p_chapter_info>();
        public readonly List<Proto_p_challenge_info> challenges = new List<Proto_p_challenge_info>();  // today's
    }

    public partial class World
    {
        const int MAIN_TASK = 1, GUILD_RING_TASK = 3, DAILY_TASK = 4;  // TASK_TYPE
        const int GUILD_LOOPS = 10, GUILD_RINGS = 10;                  // plain: loops a day (TaskModel asks up to 10), rings a loop
        const int CHEST_GOLD = 1000;                                    // plain: gold of a chapter chest, times the chapter number

        void InitTask()
        {
            // The game's console: "$$finish_task <task id>" makes a task the role has ready to hand in.
            OnGm("finish_task", (s, args) =>
            {
                Proto_p_task_info t = s.role == null || args.Length < 2 ? null : s.role.tasks.FirstOrDefault(x => x.taskId == int.Parse(args[1]));
                TaskVo vo = t == null ? null : TaskVoOf(t.taskId);
                if (vo == null) return;
                t.status = 3;
                t.eventValue = Math.Max(t.eventValue, vo.condNum);
                SendTaskChanges(s, new List<Proto_p_task_info> { t });
            });
            OnRole<Proto_C2S_Task_Accept_task>((s, r, m) =>
            {
                Proto_p_task_info t = r.tasks.FirstOrDefault(x => x.taskId == m.taskId);
                TaskVo vo = TaskVoOf(m.taskId);
                if (t == null || vo == null) { Error(s, m, 221); return; }
                if (t.status != 1) { Error(s, m, 226); return; }
                Take(t, vo);
                SendTaskChanges(s, new List<Proto_p_task_info> { t });
            });
            OnRole<Proto_C2S_Task_Sumbit_task>((s, r, m) =>
            {
                Proto_p_task_info t = r.tasks.FirstOrDefault(x => x.taskId == m.taskId);
                TaskVo vo = TaskVoOf(m.taskId);
                if (t == null || vo == null) { Error(s, m, 221); return; }
                if (t.status != 3) { Error(s, m, 224); return; }
                List<KeyValuePair<int, int>> rewards = Tables.Pairs(vo.rewards);
                if (!CanAdd(r, rewards)) { Error(s, m, 270); return; }
                r.tasks.Remove(t);
                if (vo.type == DAILY_TASK) r.doneDailys.Add(t.taskId);
                else if (vo.type != GUILD_RING_TASK) r.doneTasks.Insert(0, t.taskId);
                RefreshTasks(r);
                s.Send(new Proto_S2C_Task_Sumbit_task_result { taskId = t.taskId, result = 1 });
                SendTaskList(s);
                Grant(s, rewards);
                if (vo.type == GUILD_RING_TASK) NextRing(s);
            });
            OnRole<Proto_C2S_Task_Forgo_task>((s, r, m) =>
            {
                Proto_p_task_info t = r.tasks.FirstOrDefault(x => x.taskId == m.taskId);
                TaskVo vo = TaskVoOf(m.taskId);
                if (t == null || vo == null) { Error(s, m, 221); return; }
                if (vo.type == MAIN_TASK) { Error(s, m, 223); return; }
                if (t.status < 2) { Error(s, m, 227); return; }
                t.status = 1;
                t.eventValue = 0;
                t.node_index = 0;
                s.Send(new Proto_S2C_Task_Forgo_task_result { taskId = t.taskId, result = 1 });
                SendTaskChanges(s, new List<Proto_p_task_info> { t });
            });
            OnRole<Proto_C2S_Task_Update_node>((s, r, m) =>
            {
                // The dialogue of a task goes on a node (up to the count its nodes list holds, when it lists them).
                Proto_p_task_info t = r.tasks.FirstOrDefault(x => x.taskId == m.taskId);
                TaskVo vo = TaskVoOf(m.taskId);
                if (t == null || vo == null) { Error(s, m, 221); return; }
                int nodes = Tables.Numbers(vo.nodes).Length;
                if (nodes == 0 || t.node_index < nodes) t.node_index++;
                SendTaskChanges(s, new List<Proto_p_task_info> { t });
            });
            OnRole<Proto_C2S_Guild_Request_new_loop>((s, r, m) =>
            {
                if (r.guildId == 0) { Error(s, m, 607); return; }
                if (r.tasks.Any(x => TaskVoOf(x.taskId)?.type == GUILD_RING_TASK)) { Error(s, m, 610); return; }
                if (r.guildLoop >= GUILD_LOOPS) { Error(s, m, 611); return; }
                r.guildLoop++;
                r.guildLink = 0;
                NextRing(s);
            });

            OnRole<Proto_C2S_Progress_Progress_req>((s, r, m) =>
            {
                var reply = new Proto_S2C_Progress_Progress_resp();
                reply.plist.AddRange(r.stages);
                reply.challenge_list.AddRange(r.challenges);
                reply.clist.AddRange(r.chests);
                s.Send(reply);
                // The client asks for stages once, as it enters the game; the task list it needs then has no request
                // of its own, so it comes along.
                SendTaskList(s);
            });
            OnRole<Proto_C2S_Progress_ReqChapterReward>((s, r, m) =>
            {
                StageVo vo = Tables.Find<StageVo>("chapter_conf", v => v.chapterType == m.chapter_type && v.chapterId == m.chapter_id);
                if (vo == null) { Error(s, m, 518); return; }
                if (r.chests.Any(c => c.chapter_id == m.chapter_id && c.chapter_type == m.chapter_type)) { Error(s, m, 521); return; }
                // The chest opens once every scene of the chapter is cleared.
                if (Tables.Numbers(vo.scene).Any(id => !r.stages.Any(p => p.sceneId == (int)id))) { Error(s, m, 520); return; }
                r.chests.Add(new Proto_p_chapter_info { chapter_id = m.chapter_id, chapter_type = m.chapter_type });
                Gain(s, GOLD, CHEST_GOLD * Math.Max(1, m.chapter_id));
                var reply = new Proto_S2C_Progress_RspChapterReward { result = 1 };
                reply.clist.AddRange(r.chests);
                s.Send(reply);
            });
            OnRole<Proto_C2S_Progress_ReqActStatus>((s, r, m) =>
            {
                // The chapters still closed to the role (StageModel.isAct reads a listed chapter as closed): those
                // above its level.
                var reply = new Proto_S2C_Progress_RspActStatus();
                foreach (StageVo vo in Tables.Rows<StageVo>("chapter_conf").Where(v => v.lv > r.lv))
                    reply.clist.Add(new Proto_p_chapter_info { chapter_id = vo.chapterId, chapter_type = vo.chapterType });
                s.Send(reply);
            });
        }

        static TaskVo TaskVoOf(int taskId) => Tables.Find<TaskVo>("task_conf", v => v.taskid == taskId);

        static Dictionary<int, List<int>> s_before;

        /// <summary>The tasks that name a task in their posTaskidList.</summary>
        static List<int> Before(int taskId)
        {
            if (s_before == null)
            {
                var before = new Dictionary<int, List<int>>();
                foreach (TaskVo vo in Tables.Rows<TaskVo>("task_conf"))
                    foreach (int next in Tables.Numbers(vo.posTaskidList).Select(n => (int)n))
                    {
                        if (!before.ContainsKey(next)) before[next] = new List<int>();
                        before[next].Add(vo.taskid);
                    }
                s_before = before;
            }
            return s_before.TryGetValue(taskId, out List<int> ids) ? ids : new List<int>();
        }

        static bool IsDone(Role r, int taskId) => r.doneTasks.Contains((short)taskId) || r.doneDailys.Contains((short)taskId);

        static void Take(Proto_p_task_info t, TaskVo vo)
        {
            t.status = (sbyte)(vo.condNum <= 0 ? 3 : 2);
            t.eventValue = 0;
        }

        /// <summary>Offers the tasks that have become open and makes acceptable those whose level the role reached;
        /// returns the tasks added or changed.</summary>
        List<Proto_p_task_info> RefreshTasks(Role r)
        {
            var changed = new List<Proto_p_task_info>();
            List<TaskVo> all = Tables.Rows<TaskVo>("task_conf");
            foreach (TaskVo vo in all.Where(v => v.type != GUILD_RING_TASK && !IsDone(r, v.taskid)))
            {
                Proto_p_task_info t = r.tasks.FirstOrDefault(x => x.taskId == vo.taskid);
                if (t == null)
                {
                    if (Before(vo.taskid).Any(id => !IsDone(r, id)) || (vo.maxLv > 0 && r.lv > vo.maxLv)) continue;
                    t = new Proto_p_task_info { taskId = (short)vo.taskid };
                    r.tasks.Add(t);
                    changed.Add(t);
                }
                if (t.status != 0 || r.lv < vo.minLv) continue;
                t.status = 1;
                if (vo.taskAutoreceive == 1) Take(t, vo);
                if (!changed.Contains(t)) changed.Add(t);
            }
            return changed;
        }

        void NewTaskDay(Role r)
        {
            r.doneDailys.Clear();
            r.challenges.Clear();
            r.guildLoop = 0;
            r.guildLink = 0;
            RefreshTasks(r);
        }

        static void SendTaskChanges(Session s, List<Proto_p_task_info> changed)
        {
            if (changed.Count == 0) return;
            var msg = new Proto_S2C_Task_One_task();
            msg.taskInfo.AddRange(changed);
            s.Send(msg);
        }

        static void SendTaskList(Session s)
        {
            var list = new Proto_S2C_Task_Task_list();
            list.taskInfoList.AddRange(s.role.tasks);
            list.doneTaskList.AddRange(s.role.doneTasks);
            list.doneDailys.AddRange(s.role.doneDailys);
            s.Send(list);
        }

        /// <summary>Something a task may count happened (taskEvent numbers of Proto_p_task_event; the subject is the
        /// scene, item or guild it happened to).</summary>
        public void TaskEvent(Session s, int taskEvent, int subject)
        {
            var changed = new List<Proto_p_task_info>();
            foreach (Proto_p_task_info t in s.role.tasks.Where(x => x.status == 2))
            {
                TaskVo vo = TaskVoOf(t.taskId);
                if (vo == null || vo.taskEvent != taskEvent) continue;
                float[] subjects = Tables.Numbers(vo.condId);
                if (subjects.Length > 0 && !subjects.Contains(subject)) continue;
                t.eventValue++;
                if (t.eventValue >= vo.condNum) t.status = 3;
                changed.Add(t);
            }
            SendTaskChanges(s, changed);
        }

        /// <summary>The next ring of the guild loop: the next guild ring task of task_conf, taken at once; the loop
        /// ends after GUILD_RINGS rings.</summary>
        void NextRing(Session s)
        {
            Role r = s.role;
            List<TaskVo> rings = Tables.Rows<TaskVo>("task_conf").Where(v => v.type == GUILD_RING_TASK).ToList();
            bool more = r.guildLink < GUILD_RINGS && rings.Count > 0;
            if (more)
            {
                TaskVo vo = rings[r.guildLink % rings.Count];
                r.guildLink++;
                var t = new Proto_p_task_info { taskId = (short)vo.taskid };
                Take(t, vo);
                r.tasks.Add(t);
                SendTaskChanges(s, new List<Proto_p_task_info> { t });
            }
            s.Send(new Proto_S2C_Guild_Loop_task_info
            {
                loop = r.guildLoop, link = r.guildLink, res_link = (sbyte)(GUILD_RINGS - r.guildLink),
                can_finsh = (sbyte)(!more && r.guildLoop < GUILD_LOOPS ? 1 : 0)
            });
        }

        /// <summary>A scene cleared with a star count (for the scene module): the stage list keeps the best, and the
        /// tasks counting cleared scenes count it.</summary>
        public void StageCleared(Session s, short sceneId, sbyte star)
        {
            Proto_p_progress_info p = s.role.stages.FirstOrDefault(x => x.sceneId == sceneId);
            if (p == null) s.role.stages.Add(p = new Proto_p_progress_info { sceneId = sceneId });
            p.star = Math.Max(p.star, star);
            s.Send(new Proto_S2C_Progress_Progress_update { pinfo = p });
            TaskEvent(s, 3, sceneId);  // SRV_TASK_COMMIT_PASS_COPY
            TaskEvent(s, 4, sceneId);  // SRV_TASK_COMMIT_PASS_COPYLEVEL_ID
        }
    }
}
