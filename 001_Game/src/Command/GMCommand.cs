/*
 * Developer console commands that spawn wandering test players and pass story, script-trigger and
 * music-toggle requests on to other managers. ProcessCliGMCommand strips a two-character prefix,
 * splits the rest on spaces and dispatches on the first word, checking argument counts and
 * integers first. AddPlayer creates or reuses entities around the main role, records their ids in
 * listPlayer and, on first use, registers with TickManager so OnTick can move them. listPlayer,
 * isRunning and player_id persist between calls, so ids keep growing across spawns.
 */
using UnityEngine;
using Engine;
using Game;
using System.Collections.Generic;
using System;
using Protocol;
namespace Command
{
    /// <summary>
    /// GM命令命令示例:
    /// 添加货币:$$add_money 货币类型 数量  例如:$$add_money 1 1000
    /// 添加物品:$$add_item 物品id 数量  例如:$$add_item 10001 1
    /// 添加金币:$$add_gold 数量  例如:$$add_gold 10000
    /// 完成任务:$$finish_task 任务Id  例如:$$finish_task 1
    /// 跳转至某主线任务:$$skip_task 任务id 例如:$$skip_task 3
    /// 进入场景:$$scene 副本id 例如:$$enter_scene 3
    /// 报名PVP:$$pvp (该命令无参数)
    /// </summary>
    class GMCommand : Singleton<GMCommand>, ITick
    {
        /// <summary>
        /// Static help text describing the space-separated $$ command formats with examples.
        /// </summary>
        public static readonly string GM_CMD = @"
gm 命令格式 gm命令使用空格间隔
添加货币: $$add_money 货币类型 数量  例如:$$add_money 1 1000

添加物品: $$add_item 物品id 数量  例如:$$add_item 10001 1

添加金币: $$add_gold 数量  例如:$$add_gold 10000

完成任务: $$finish_task 任务Id  例如:$$finish_task 1

跳转至某主线任务: $$skip_task 任务id 例如:$$skip_task 3

进入场景: $$scene 副本id 例如:$$enter_scene 3

报名PVP: $$pvp (该命令无参数)

";

        /// <summary>
        /// Set by the first AddPlayer call after it registers with TickManager, so later calls do
        /// not register again.
        /// </summary>
        bool isRunning = false;
        /// <summary>
        /// Entity ids of spawned test players; created lazily by AddPlayer and walked by OnTick.
        /// </summary>
        List<int> listPlayer;
        int counter = 0;
        /// <summary>
        /// Pre-incremented before each spawn and offset by 9000000, so starting from 1 the first id
        /// is 9000002.
        /// </summary>
        public int player_id = 1;

        public void Run(bool bValue = true)
        {
            if (bValue)
                TickManager.Instance.AddTick(this);
            else
                TickManager.Instance.RemoveTick(this);
        }

        public void ProcessCliGMCommand(string input)
        {
            // Drops the first two characters: "$$addplayer 3" becomes "addplayer 3" and splits
            // into ["addplayer", "3"]; repeated spaces give empty arguments.
            string strLeft = input.Substring(2);
            string[] args = strLeft.Split(' ');

            if (args[0] == "addplayer")
            {
                int count;
                // A missing or non-integer count logs the usage line and spawns nothing.
                if (args.Length < 2 || !int.TryParse(args[1], out count))
                {
                    Debug.LogWarning("usage: addplayer count");
                    return;
                }
                AddPlayer(count);

            }
            else if (args[0] == "playstory")
            {
                int storyID;
                if (args.Length < 2 || !int.TryParse(args[1], out storyID))
                {
                    Debug.LogWarning("usage: playstory storyID");
                    return;
                }
                PlayStory(storyID);

            }
            else if (args[0] == "trigger")
            {
                // Both arguments pass through as raw strings; words after the third are ignored.
                if (args.Length < 3)
                {
                    Debug.LogWarning("usage: trigger eventName eventValue");
                    return;
                }
                ScriptTrigger(args[1], args[2]);
            }
            else if (args[0] == "music")
            {
                SoundManager.Instance.isPlayMusic = !SoundManager.Instance.isPlayMusic;
            }
        }


        public void ClearPlayers()
        {
        }

        public void OnTick(float dt)
        {
            counter++;
            // With counter starting at 0, ticks 60, 120 and so on move every tracked player once.
            if (counter % 60 == 0)
            {
                for (int i = 0; i <= listPlayer.Count - 1; i++)
                {
                    int playerId = listPlayer[i];
                    EntityPlayer player = EntityManager.Instance.GetEntity(playerId) as EntityPlayer;
                    Vector3 v = player.transform.position;
                    // Unity's integer Random.Range excludes its max, so each horizontal offset is
                    // -5..4 while height stays the same.
                    Vector3 vTarget = new Vector3(v.x + UnityEngine.Random.Range(-5, 5), v.y, v.z + UnityEngine.Random.Range(-5, 5));
                    player.MoveTo(vTarget);
                }
            }
        }

        public void ScriptTrigger(string eventName, string eventValue)
        {
            ScriptTriggerManager.Instance.Trigger(eventName, eventValue);
        }


        public void PlayStory(int storyID)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PLAYSTORY, storyID);
        }
       

        public void AddPlayer(int count)
        {
            if (listPlayer == null)
            {
                listPlayer = new List<int>();
            }
            if (!isRunning)
            {
                Run(true);
                isRunning = true;
            }
            
            // Lookup tables indexed by m_ProtoId - 1; each holds three entries, matching
            // Random.Range(1, 4) returning 1..3.
            short[] bodys = new short[]{ 11111, 11211, 11311 };
            short[] heads = new short[]{ 11151, 11251, 11351 };
            short[] suits = new short[]{ 12001, 12101, 12201 };


            for (int i = 0; i <= count - 1; i++)
            {
                player_id++;
                int playerId = 9000000 + player_id;
                Proto_p_human_obj_view_info DataModel = new Proto_p_human_obj_view_info();
                DataModel.m_ProtoId = UnityEngine.Random.Range(1, 4);
                DataModel.gun1 = 9001;
                DataModel.avatar.body = bodys[DataModel.m_ProtoId - 1];
                DataModel.avatar.head = heads[DataModel.m_ProtoId - 1];
                DataModel.avatar.gun = suits[DataModel.m_ProtoId - 1];

                DataModel.speed = 1;

                // An entity already registered under this id is reused and re-dressed; otherwise a
                // new EntityPlayer is created.
                EntityPlayer player = EntityManager.Instance.GetEntity(playerId) as EntityPlayer;
                listPlayer.Add(playerId);
                if (player == null)
                {
                    player = EntityManager.Instance.CreateEntity(EntityType.EntityPlayer, playerId) as EntityPlayer;
                }
                Vector3 v = EntityMainRole.Instance.transform.position;
                player.UpdateDataModel(DataModel);
                player.transform.SetParentExt(EntityMainRole.Instance.parent, false);
                // Starts the run action and then the stand action, then places the entity within
                // the same -5..4 offset of the main role.
                player.ActionBegin_Const(Protocol.ActorAction.ActorAction_RunMin, true);
                player.ActionBegin_Const(Protocol.ActorAction.ActorAction_Stand, true);
                player.SetPosition(v.x + UnityEngine.Random.Range(-5, 5), v.y, v.z + UnityEngine.Random.Range(-5, 5));
                player.gameObject.SetActiveExt(true);
            }
        }
    }
}
