/*
 * Window ids (ModuleType numbers) that C# code opens or closes by name; the number leads each name.
 */
public static class CSharpWindowType
{
    public const int _10053_Window_DungonPassResult_Anim = ModuleType.CHECKPOINT_PANEL;
    public const int _10059_Window_PvpTower_Jiesuan = ModuleType.PVP_TOWER_CALU_AWARD_PANEL;
}
