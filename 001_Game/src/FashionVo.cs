/// <summary>
/// 配置数据-时装表
/// </summary>
public class FashionVo : IConfig<int>
{
    public int fashionId;
    public int protoId;
    public string fashionName;
    public string fashionAtt;
    public int avatarId; //模型ID
    public int getWay;  //获取类型（1 首充获得 2 月卡赠送）
    public int GetKey()
    {
        return fashionId;
    }
}
