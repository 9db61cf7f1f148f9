/*
 * Holds one battle type config row. GetKey returns 1 for every row, so BattleTypeModel indexes
 * rows by battleid and type instead of by this key.
 */
using System;
using Engine.Utility;

[Serializable]
public class BattleTypeVo:IConfig<int>
{
    public int battleid;//针对单人 单人为battleid（1是单人）
    public String name;
    public int type;
    public int sort;//排序
    public String award1;//单人和组队都是预览1
    public String award2;//组队此处有预览2
    public String dec;
    public String ruledec;
    public int lv;
    public int scheId;

    public int GetKey()
	{
		return 1;
	}
}
