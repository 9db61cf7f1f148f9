/// <summary>
/// Structs that only hold int constants for movement, AI kinds, settle flags and trajectories, plus
/// an id and name pair for a player.
/// </summary>
public struct MoveType
{
    public const int ROLL = 1;
    public const int RUN = 2;
    public const int JUMP = 3;
}

public struct TYPE_AI
{
    public const int MONSTER = 1;
    public const int PLAYER = 2;
    public const int NPC = 3;
    public const int MOVEABLE = 4;
}

/// <summary>
/// Each settle value other than NONE is a single bit, so they combine; for example, CRIT | POJI
/// gives 10.
/// </summary>
public struct TYPE_SKILL_SETTLE
{
    public const int NONE = 0;                              // 无结算方式
    public const int BLOCK = 1;                             // 格挡
    public const int CRIT = 2;                              // 暴击
    public const int ARMOR = 4;                             // 霸体
    public const int POJI = 8;                              // 破击
}

/// <summary>
/// The trajectory ids are grouped by hundreds: 101 to 103, 201 to 207 and 301 to 307.
/// </summary>
public struct TYPE_TRAJECTORY
{
    public const int IMMEDIATE = 101;
    public const int IMMEDIATE_MULTI = 102;
    public const int IMMEDIATE_SELF = 103;
    public const int CIRCLE = 201;
    public const int SECTOR = 202;
    public const int RECT = 203;
    public const int BLACK_HOLE = 204;
    public const int CAGE = 205;
    public const int HINDER = 206;
    public const int PARABOLA = 207;
    public const int STUTTERER = 301;
    public const int PISTOL = 302;
    public const int MISSILE = 303;
    public const int SHELL = 304;
    public const int TRACK = 305;
    public const int CURRENT = 306;
    public const int SPUTTER = 307;
}

/// <summary>
/// Pairs an int id with a name string.
/// </summary>
public struct PlayerInfoWrapper
{
    public int id;
    public string name;
}
