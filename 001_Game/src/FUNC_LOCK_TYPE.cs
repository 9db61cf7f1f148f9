/// <summary>
/// Lock display kinds: HIDE is 1, then SETGRAY, then NORMAL.
/// </summary>
public enum FUNC_LOCK_TYPE
{
    HIDE = 1,
    SETGRAY,
    NORMAL
}
