/*
 * Action event ids of special skill actions. The weapon swap is action event 5, the one
 * SceneFight plays for the main role and for other players (ActionBegin_Const(5, true)).
 */
public enum SSkillActionType
{
    E_SSA_SWAP = 5,
}
