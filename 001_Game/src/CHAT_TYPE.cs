/// <summary>
/// Splits chat into two kinds, private and non-private.
/// </summary>
public enum CHAT_TYPE
{
    NONPRIVATE,
    PRIVATE
}
