/// <summary>
/// Camp ids: attackers are 1 and defenders are 2.
/// </summary>
public struct ENTITY_CAMP
{
    public const int ATTACKER = 1;
    public const int DEFENDER = 2;
}
