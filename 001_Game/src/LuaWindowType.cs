/*
 * Window ids (ModuleType numbers) of the Lua windows that talking to an NPC opens (NpcManager):
 * NpcView is the NPC's dialogue, TaskFunc the list of the NPC's functions and tasks (TaskEventParam),
 * GuildView the guild's main window. GuildBoss is opened with "Right" just before a guild window,
 * as TaskModel opens the common background window (100000) with "Right" before a window.
 */
public static class LuaWindowType
{
    public const int NpcView = ModuleType.NPCDIALOG_PANEL;
    public const int TaskFunc = ModuleType.NPC_FUNC_PANEL;
    public const int GuildView = ModuleType.SOCIETY_MAIN_PANEL;
    public const int GuildBoss = ModuleType.COMMON_BG_PANEL;
}
