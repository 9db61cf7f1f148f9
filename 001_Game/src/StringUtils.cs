/// <summary>
/// Tells whether str is null or has no characters, as string.IsNullOrEmpty decides.
/// </summary>
public static class StringUtils
{
    public static bool IsEmptyOrNull(string str)
    {
        return string.IsNullOrEmpty(str);
    }
}
