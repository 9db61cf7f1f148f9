/*
 * Function modules looked up with FuncModel.GetFuncVoByModule. INVITE is the team module 10048
 * (ModuleType.TEAM_COMMON_PANEL), whose level gate On_C2S_Team_Join checks as well.
 */
public enum FUNCTION_TYPE
{
    INVITE = ModuleType.TEAM_COMMON_PANEL,
}
