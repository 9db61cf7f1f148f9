/*
 * Serializable title config row keyed by nickid; natureList is filled from nature by
 * NickModel.ParseConfig.
 */
using System.Collections.Generic;

[System.Serializable]
public class NickVo : IConfig<int>
{

    public int nickid;
    public string nickname;
    public int nickicon;
    public int role; //职业识别
    public int level;
    public string nature;     //加成属性
    public int way; //判断提交物品还是刷愤怒值
    public int time; //物品提交需要的时间

    public List<int> natureList;
    public int GetKey()
    {
        return nickid;
    }
}
