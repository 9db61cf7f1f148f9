/*
 * Config row keyed by protoid whose getParam string is parsed on first use into a cached list that
 * supplies a skill id and level.
 */
using Engine;
using System;
using System.Xml.Serialization;
using Engine.Utility;
using LitJson;

[Serializable]
public class CollectVo:IConfig<int>
{
	public  int       protoid   ;
	public  int       prefabid  ;
	public  int       getTime   ;
	public  int       getEvent  ;
	public  string    getParam  ;
	public  int       getDie    ;
	public  float     icoHeight ;
    private object[]  m_paramList;

	public int GetKey()
    {
        return protoid;
    }

    public int GetSkillId()
    {
        ParseParam();
        // Element 0 is the skill id, 0 if the list is empty; the cast unboxes, so the element must
        // be a boxed int.
        if (m_paramList.Length > 0) return (int)m_paramList[0];
        else return 0;
    }

    public int GetSkillLv()
    {
        ParseParam();
        // Element 1 is the skill level, 1 when missing.
        if (m_paramList.Length > 1) return (int)m_paramList[1];
        else return 1;
    }

    /// <summary>
    /// Parses getParam only once; later calls reuse m_paramList.
    /// </summary>
    private void ParseParam()
    {
        if (m_paramList == null)
        {
            m_paramList = BTTool.Instance.StrToList(getParam);
        }
    }
}
