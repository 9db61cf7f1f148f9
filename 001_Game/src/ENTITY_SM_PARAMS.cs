/// <summary>
/// String parameter names for the base and up events and the X and Y directions.
/// </summary>
public struct ENTITY_SM_PARAMS
{
    public const string BaseEvent = "BaseEvent";
    public const string UpEvent = "UpEvent";
    public const string DirX = "DirX";
    public const string DirY = "DirY";
}
