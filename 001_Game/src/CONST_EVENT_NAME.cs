/// <summary>
/// String names for up, down and all events, plus the foot direction axes.
/// </summary>
public struct CONST_EVENT_NAME
{
    public const string UP = "EVENT_ID_UP";
    public const string DOWN = "EVENT_ID_DOWN";
    public const string ALL = "EVENT_ID_ALL";
    public const string FOOT_DIR_X = "FOOT_DIR_X";
    public const string FOOT_DIR_Y = "FOOT_DIR_Y";
}
