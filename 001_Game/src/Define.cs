/*
 * Window ids (ModuleType numbers) opened by the card-turning reward (CardMananger) and by a dungeon
 * door (DoorManager, with the next task dungeon's scene id or null).
 */
public static class Define
{
    public const int WindowID_CardTurningPanel = ModuleType.CARD_TURN_AWARD;
    public const int WindowID_TaskDialog = ModuleType.DIALOG_PANEL;
}
