/// <summary>
/// A key of level, quality and star, compared field by field as a struct.
/// </summary>
public struct ItemStarVoKey
{
    public int itemLv;
    public int quality;  // 品质           
    public int star;     // 星级
}
