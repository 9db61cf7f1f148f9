/// <summary>
/// Integer move mode ids: NONE 0, DIRECTOR 1, NAV 2.
/// </summary>
public struct CONST_MOVE_MODE
{
    public const int NONE = 0;
    public const int DIRECTOR = 1;
    public const int NAV = 2;
}
