public enum PATA_DIFFICULTIES
{
    /// <summary>
    /// 难度1
    /// </summary>
    LEVEL1 = 1,
    /// <summary>
    /// 难度2
    /// </summary>
    LEVEL2,
    /// <summary>
    /// 难度3
    /// </summary>
    LEVEL3
}
