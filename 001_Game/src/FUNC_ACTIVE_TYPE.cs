/// <summary>
/// Function activation kinds; LEVEL, with value 1, is the only one.
/// </summary>
public enum FUNC_ACTIVE_TYPE
{
    LEVEL = 1
}
