/// <summary>
/// Integer door kind ids 1 to 4, kept as plain constants.
/// </summary>
public struct DoorConst
{
    public const int DOOR_ENTER_SCENEID = 1;
    public const int DOOR_PLOAT_COPY = 2;
    public const int DOOR_CHALL_COPY = 3;

    public const int DOOR_CURRENT_SCENE_POSITION = 4;
}
