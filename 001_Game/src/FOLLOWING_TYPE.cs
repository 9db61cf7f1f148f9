/// <summary>
/// Follow target kind: either the whole entity or its body.
/// </summary>
public enum FOLLOWING_TYPE
{
    ENTITY,
    BODY
}
