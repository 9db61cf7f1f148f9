/*
 * Windows shown through C2L_WINDOW_EVENT_SHOW_WINDOW by their ModuleType number. Leaving the flag
 * tower with an award shows the tower's settlement award window, the one SceneFlagTower opens at the
 * end of a match (CSharpWindowType._10059_Window_PvpTower_Jiesuan), with the same TowerEventParam.
 */
public enum WINDOW_DISPLAY_CONTROL
{
    FLAGTOWERLEAVEAWARD = ModuleType.PVP_TOWER_CALU_AWARD_PANEL,
}
