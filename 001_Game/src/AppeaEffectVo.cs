/// <summary>
/// Config row keyed by id through GetKey, holding one appearance entry's effect and action ids,
/// their delays, a camera-shake flag and an offset text.
/// </summary>
public class AppeaEffectVo : IConfig<int>
{
    //ID
    public int id;
    //技能名
    public string name;
    //类型：1、本类2、自定义方位
    public int type;
    //特效ID（0为无特效）
    public int effectId;
    //动作ID（0为无动作播放）
    public int actionId;
    //特效延迟
    public float effectDelay;
    //动梯延迟
    public float actDelay;
    //震动屏幕（主要用于僵尸出现）
    //屏幕震动0不震动 1震动
    public int camera;
    private bool m_isCamera;
    //坐标偏移
    public string offsetCoord;

    #region

    public int GetKey()
    {
        return id;
    }

    public bool isCamera
    {
        get
        {
            // True only when camera is exactly 1, so 0, 2 or any other value reads as false.
            return 1 == camera;
        }
        set
        {
            m_isCamera = (1 == camera);
        }
    }

    #endregion
}
