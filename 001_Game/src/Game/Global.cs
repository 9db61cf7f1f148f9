/*
 * Holds the game's static lookup tables. InitGlobalConfigs loads the five skill tables and the
 * buff table into dictionaries keyed by uint id, and the Get methods index those dictionaries
 * directly, so they work only after it has run. The static serverConfig is not assigned here;
 * GetServerIndexById and GameSettings.SetLogger both search it.
 */
using System.Collections.Generic;
using Game;
using Engine;

namespace Game
{
    //游戏中使用到的静态数据
    public class Global : Singleton<Global>
    {
        //服务器文件
        public static Dictionary<uint, ServerConfig> serverConfig;

        private Dictionary<uint, EntityImmediateSkillConfig> m_kEntityImmeSkillConfig;
        private Dictionary<uint, EntityShotSkillConfig> m_kEntityShotSkillConfig;
        private Dictionary<uint, EntityShieldSkillConfig> m_kEntityShieldSkillConfig;
        private Dictionary<uint, EntityImpactSkillConfig> m_kEntityImpactSkillConfig;
        private Dictionary<uint, EntityTrampleSkillConfig> m_kEntityTrampleSkillConfig;
        private Dictionary<uint, BuffConfig> m_kEntityBuffConfig;
        private bool m_isOpen = false;
        
        /// <summary>
        /// 一键领赏按钮限制 
        /// </summary>
        public bool isOpen
        {
            get
            {
                return m_isOpen;
            }
            set
            {
                m_isOpen = value;
            }
        }
        

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitGlobalConfigs()
        {
            // Each table is read by its XML name, and every call passes the same error text.
            m_kEntityImmeSkillConfig = XMLReader.ReadConfigs<uint, EntityImmediateSkillConfig>("ImmediateSkill", "解析Buildings配置出错");
            m_kEntityShotSkillConfig = XMLReader.ReadConfigs<uint, EntityShotSkillConfig>("ShotSkill", "解析Buildings配置出错");
            m_kEntityShieldSkillConfig = XMLReader.ReadConfigs<uint, EntityShieldSkillConfig>("ShieldSkill", "解析Buildings配置出错");
            m_kEntityImpactSkillConfig = XMLReader.ReadConfigs<uint, EntityImpactSkillConfig>("ImpactSkill", "解析Buildings配置出错");
            m_kEntityTrampleSkillConfig = XMLReader.ReadConfigs<uint, EntityTrampleSkillConfig>("TrampleSkill", "解析Buildings配置出错");
            
            m_kEntityBuffConfig = XMLReader.ReadConfigs<uint, BuffConfig>("Buff", "解析Buildings配置出错");
        }

        public BuffConfig GetBuffConfig(uint buffID)
        {
            // Uses the dictionary indexer, so an id missing from the table throws
            // KeyNotFoundException; the skill getters below behave the same way.
            return m_kEntityBuffConfig[buffID];
        }

        public EntityImmediateSkillConfig GetEntityImmediateSkillConfig(uint id)
        {
            return m_kEntityImmeSkillConfig[id];
        }

        public EntityShotSkillConfig GetEntityShotSkillConfig(uint id)
        {
            return m_kEntityShotSkillConfig[id];
        }

        public EntityShieldSkillConfig GetEntityShieldSkillConfig(uint id)
        {
            return m_kEntityShieldSkillConfig[id];
        }

        public EntityImpactSkillConfig GetEntityImpactSkillConfig(uint id)
        {
            return m_kEntityImpactSkillConfig[id];
        }

        public EntityTrampleSkillConfig GetEntityTrampleSkillConfig(uint id)
        {
            return m_kEntityTrampleSkillConfig[id];
        }

        public uint GetServerIndexById(int serverId)
        {
            // Checks every entry in the table and returns the index field of the first entry
            // whose id equals serverId. When nothing matches, the result is 0, the same as a match
            // whose index is 0.
            foreach(ServerConfig config in serverConfig.Values)
            {
                if((long)(config.id) == serverId)
                {
                    return config.index;
                }
            }
            return 0;
        }
        

    }
    
}
