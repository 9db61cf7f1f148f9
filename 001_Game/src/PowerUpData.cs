public struct PowerUpData
{
    public int beforeValue;// 提升前属性值
    public int afterValue;// 提升后属性值
}
