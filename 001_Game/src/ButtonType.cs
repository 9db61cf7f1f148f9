/// <summary>
/// Integer ids for specific buttons, numbered upward from 100.
/// </summary>
public static class ButtonType
{
    public const int BTN_TEAM_PLAYER = 100;
    public const int BTN_TEAM_ADD = 101;
    public const int BTN_PVP_AWARD = 102;
    public const int BTN_ENTER_GAME = 103;
    public const int BTN_SELECT_ROLE = 104;
}
