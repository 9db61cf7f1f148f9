/*
 * Holds the sign-in table and decides when to ask Lua to show the sign-in icon or check the
 * sign-in panel. Both checks need GameTools.isOpenSignInPanel to be 1 and the role's level to
 * reach the cached FuncVo's activeParam.
 */
using System;
using System.Collections.Generic;
using Engine;
[Serializable]
public class SignVo :IConfig<int>
{
    public int protoId;
    public int prefabid;
    /// <summary>
    /// 接口
    /// </summary>
    /// <returns></returns>
    public int GetKey()
    {
        return this.protoId;
    }
}
public class SignModel : BaseModel
{
    private Dictionary<int, SignVo> m_signDic;
    private FuncVo m_FuncVo;
    public SignModel() 
    { 
    }

    public void ParseConfig(string tableName,string errorTips)
    {
        m_signDic = TextReader.ReadConfigs<int,  SignVo>(tableName, errorTips);
        // The FuncVo is cached once here, so ShowIcon and OpenSignInPanel read what funcModel held
        // when ParseConfig ran.
        m_FuncVo = DataEntry.funcModel.GetFuncVoByModule(100101);
    }
    
    public void ShowIcon()
    {
        if (GameTools.isOpenSignInPanel == 1)
        {
            if (DataEntry.roleModel.Lv >= m_FuncVo.activeParam)
            {
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SHOW_SIGNIN_ICON);
            }
        }
    }
    public SignVo GetSignVo(int protoId)
    {
        return m_signDic[protoId];
    }

    /// <summary>
    /// 开启签到界面
    /// </summary>
    /// <param name="type">1切换场景 2完成按钮 3关闭界面</param>
    public void OpenSignInPanel(int type)
    {
        // Only type 1 can dispatch, and only when CurrSceneId is -1 and m_FuncVo was found; types
        // 2 and 3 return without effect.
        if (SceneController.Instance.CurrSceneId.Equals(-1))
        {
            if (m_FuncVo != null)
            {
                if (GameTools.isOpenSignInPanel == 1)
                {
                    if (type.Equals(1))
                    {
                        if (DataEntry.roleModel.Lv >= m_FuncVo.activeParam)
                        {
                            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CHECK_SIGNIN_OPEN);
                        }
                    }
                }
            }
        }
    }

}
