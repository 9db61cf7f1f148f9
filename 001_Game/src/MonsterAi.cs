/*
 * AI ids: MonsterVo.ai and Tower5v5GuardTowerVo.ai (and the id of a Status_AI buff) name one of
 * them, and AIMgr.CreateAI builds the AI_* class registered for it. -1 is AI_NONE and 0 means no
 * AI (Action_PushAI pushes only ids above 0), so the ids start at 1, in AIMgr's order.
 */
public enum MonsterAi
{
    PlayerAutoShoot = 1,    // AI_Player_Auto_Shoot
    TestMonster = 2,        // AI_TestMonster
    Sequence_Monster = 3,   // AI_Sequence_Monster
    Remote_Monster = 4,     // AI_Remote_Monster
    Home_Monster = 5,       // AI_Home_Monster
    Sweep_Monster = 6,      // AI_Sweep_Monster
    HPPercent = 7,          // AI_HPPercent
    SkillOnDistance = 8,    // AI_SkillOnDistance
    Slave = 9,              // AI_Slave
    FocusTarget = 10,       // AI_FocusTarget
    Jfzj_1 = 11,            // AI_JFThink_1
    RandomSkill = 12,       // AI_RandomSkill
    JJC = 13,               // AI_JJC
    JJC5V5 = 14,            // AI_JJC5V5
}
