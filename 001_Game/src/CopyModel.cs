using UnityEngine;



public class CopyConst
{

    
}
//副本奖励信息
[System.Serializable]
public class CopyAwardVo
{
    public string name;         //物品名称
    public int ItemId;          //物品Id
    public int Icon;            //物品Icon
    public int ItemCount;       //物品数量
    public int quality;         //物品品质
}
