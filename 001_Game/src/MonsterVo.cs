/// <summary>
/// Serializable monster config row keyed by protoid. The AI parameter and skill strings are parsed
/// into object arrays on first request and then cached. isBoss reads the boss flag.
/// </summary>
[System.Serializable]
public class MonsterVo : IConfig<int>
{
    public int protoid; /**唯一编号**/
    public int mtype;//主类型:BOSS,精英或一般怪物等，根据类型触发不同的客户端表现及寻路
    public int mtype2;//第二类型：不同类型可能会触发不同AI 1对话怪 2接近玩家触发对话怪 3接近进入战斗怪 3攻击主动怪
    public int prefabid; /**对应资源编号**/
    public string name;/**部件名字**/
    public int ai;
    public string aiparams;
    public int aiinterval;
    public float skillholdtime;/*技能最大持续时间,超过该时间则强制结束技能，避免客户端逻辑错误造成技能无法结束*/
    public int maxhp;/**最大生命**/
    public int att;/**攻击力**/
    public int def;/**抗性**/
    public int armor;/**甲**/
    public float poji;/**破甲:1%-50%,默认1*/
    public float antipoji;/**破甲抗性:1%-50%,默认1*/
    public float crit;/**暴击:1%-50%,默认1*/
    public float anticrit;/**暴抗:1%-50%,默认1*/
    public float block;/**格挡:1%-50%,默认1*/
    public float antiblock;/**无视格挡:1%-50%,默认1*/
    public float damadd;/**附加伤害:1%-500%,默认10*/
    public float daminc;/**增伤:1%-50%,默认1*/
    public float damdec;/**减伤:1%-50%,默认1*/
    public float speed;/**移动速度:比例*/
    public int dropid;/**掉落**/
    public float scale;
    public int boss; /**是否是BOSS**/
    public int bloodNum; /**一页blood显示多少血量*/
    public float pojiatime;/**破甲状态持续时间**/
    public string headicon;/**头像**/
    public string skills;/**技能ID列表**/
    /// <summary>
    /// Lazily filled caches; they stay null until the matching getter is first called.
    /// </summary>
    private object[] m_aiparamList;
    private object[] m_skillList;

    public int GetKey()
    {
        return protoid;
    }

    /// <summary>
    /// Parses aiparams through BTTool on the first call and returns the cached array afterwards. If
    /// StrToList returned null, the parse would simply run again on the next call.
    /// </summary>
    public object[] GetAIParamList()
    {
        if (null == m_aiparamList)
        {
            m_aiparamList = BTTool.Instance.StrToList(aiparams);
        }
        return m_aiparamList;
    }

    /// <summary>
    /// Treats skills as a bracketed list and strips the first and last characters before parsing.
    /// For example, "[101,102]" becomes "101,102" for StrToList. A null or empty skills field is
    /// overwritten with "[]", which turns into an empty string.
    /// </summary>
    public object[] GetSkillList()
    {
        if (null == m_skillList)
        {
            if (string.IsNullOrEmpty(skills))
                skills = "[]";
            string listStr = skills.Substring(1, skills.Length - 2);
            m_skillList = BTTool.Instance.StrToList(listStr);
        }
        return m_skillList;
    }


    /// <summary>
    /// Only the value 1 counts as a boss; any other value, including 0, does not.
    /// </summary>
    public bool isBoss()
    {
        return boss == 1;
    }
    
    //龙徽池使用
    public int lv = 1;

}
