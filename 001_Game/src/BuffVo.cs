/*
 * Holds one buff config row keyed by buffid.
 */
using System;
using Engine.Utility;

[Serializable]
public class BuffVo : IConfig<int>
{
    public int buffid;
    public int bufftype;
    public int priority;
    public int resettype;
    public int nice;
    public int btid;
    public string btparams;
    public string name;
    public float life;                      //生命时间
    public int maxtriggercount;             //最大触发次数
    public int buffEffectId;
    public int pivotId;
    public int shaderId;

    //-------------------------------
    #region common
    private object[] m_buffparamList;
    #endregion
	/// <summary>
	/// 取得贮存的Key值
	/// </summary>
	public int GetKey()
	{
		return buffid;
	}
    //-------------------------------

    public object[] GetBuffParamList()
    {
        // btparams is parsed through BTTool on the first call only and the result is cached. Later
        // changes to btparams are not seen, and every caller shares one array.
        if (null == m_buffparamList)
        {
            m_buffparamList = BTTool.Instance.StrToList(btparams);
        }
        return m_buffparamList;
    }

}
