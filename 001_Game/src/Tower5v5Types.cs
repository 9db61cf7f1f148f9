/*
 * Holds plain data and integer constants for a 5v5 tower mode, with no methods. Any consistency
 * between fields is up to the code that fills them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tower5v5MemberType
{
    public static readonly int ROLE = 1;
    public static readonly int PLAYER = 2;
    public static readonly int ROBOT = 3;
}

public class Tower5v5TeamType
{
    /// <summary>
    /// Being const, these values can be used as switch case labels. The static readonly member-type
    /// values cannot.
    /// </summary>
    public const int RED = 11;
    public const int BLUE = 12;
}

/// <summary>
/// 队伍数据
/// </summary>
public class Tower5v5TeamData
{
    public int camp;
    public int kills;
    public int dies;
    public int lv;
    public int[] members;
    /// <summary>
    /// Both tower lists start null until assigned.
    /// </summary>
    public List<int> guardTowers;//守护塔列表
    public List<int> carrierTowers;//重生塔列表
}

public class Tower5v5MemberData
{
    public int camp;
    public int roleId;
    public int type;
    public string roleName;
    public int roleLv;

    public int btscore;
    public int killNum;
    public int dieNum;

    /// <summary>
    /// The read fields are set together by whatever code fills this object. Nothing here keeps them
    /// in step.
    /// </summary>
    public bool isRead;
    public int readTower;
    public int beginReadTime;
    public int lastReadTime;
}

/// <summary>
/// 重生塔数据
/// </summary>
public class Tower5v5CarrierTowerData
{
    public int id;
    public int ownCamp;
    public int[] owners;
    public int progressCamp;
    public int curProgress;
    public int maxProgress;
    public Vector3 pos;
}
