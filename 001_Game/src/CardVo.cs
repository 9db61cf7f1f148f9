/*
 * Serializable holder of role, type and index, with item id and count defaults.
 */
using Engine.Utility;
using System;

[Serializable]
public class CardVo
{
    public int RoleId;

    public int Type;

    public int Index;

    public int ItemId = 101;

    public int ItemCount = 50;
}
