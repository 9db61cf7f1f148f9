/// <summary>  
/// 动画帧函数参数名  
/// </summary>  
public class ANIMATION_FRAME_ARG
{
    /// <summary>
    /// 朝向
    /// </summary>
    public const string FRAME_ARG_FACETO = "faceto";
}

/// <summary>
/// 动画名
/// </summary>
public class ANIMATION_NAME
{
    /// <summary>
    /// 疾跑
    /// </summary>
    public const string DASH = "dash";

    /// <summary>
    /// 站立
    /// </summary>
    public const string IDLE = "fstnd";

    /// <summary>
    /// 防御
    /// </summary>
    public const string DEFENCE = "bok0";

    /// <summary>
    /// 受击
    /// </summary>
    public const string HURT = "hurt0";

    /// <summary>
    /// 失败
    /// </summary>
    public const string LOSE = "lose";

    /// <summary>
    /// 隐藏
    /// </summary>
    public const string HIDE = "hide";
}
