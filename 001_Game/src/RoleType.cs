/// <summary>
/// Integer constants for three role kinds: Rifleman 1, Sniper 2, Scientist 3.
/// </summary>
public class RoleType
{
    public const int Rifleman = 1;
    public const int Sniper = 2;
    public const int Scientist = 3;
}
