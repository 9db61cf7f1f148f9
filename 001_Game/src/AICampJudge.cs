/*
 * Which side a target must be on for AIMemory (CheckTarget, PickTargetByType, ChooseTarget).
 * The AI leaves pass the numbers directly: 2 is the enemy (Action_UpdateView, Action_SetTarget),
 * 1 the own side, as in Buff.Action_UseSkill (1 己方, 2 enemies, other: both).
 */
public enum AICampJudge
{
    all = 0,
    friend = 1,
    enemy = 2,
}
