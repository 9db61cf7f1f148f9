/*
 * Holds the stamina purchase table and drives the buy-stamina prompt. The table is keyed by
 * vitTimes, the purchase ordinal. needMoney and getVigourNum therefore take the next purchase
 * number, VigourBuy + 1, and throw KeyNotFoundException for a number missing from the table.
 * getBuyNum gives the highest ordinal configured for a VIP level. JudgeVigour refuses when stamina
 * is at the level's cap. Otherwise it shows a confirm dialog with price, amount and remaining
 * buys, or a recharge prompt once buys are used up.
 */
using System.Collections.Generic;
using LitJson;
using Engine;

public class VigourModel : BaseModel
{
    /// <summary>
    /// 体力配置表
    /// </summary>
    Dictionary<int, VigourVo> m_DicVigour;
    public VigourModel()
    {
        // Starts empty so getBuyNum returns 0 before ParseConfig runs.
        m_DicVigour = new Dictionary<int, VigourVo>();
    }

    /// <summary>
    /// 解析配置文件
    /// </summary>
    /// <param name="tableName">配置文件名</param>
    public void ParseConfig(string tableName, string errorTips)
    {
        // Replaces the whole table rather than merging into it.
        m_DicVigour = TextReader.ReadConfigs<int, VigourVo>(tableName, errorTips);
    }

    /// <summary>
    /// Returns the largest vitTimes among rows of that VIP level, or 0 if none; rows (1, vip 0) and
    /// (2, vip 0) give 2.
    /// </summary>
    public int getBuyNum(int vipLv)
    {
        int maxNum = 0;
        Dictionary<int, VigourVo> dicConfig = new Dictionary<int, VigourVo>();
        foreach (KeyValuePair<int, VigourVo> item in m_DicVigour)
        {
            if (item.Value.vipLv == vipLv)
            {
                if (maxNum < item.Value.vitTimes)
                    maxNum = item.Value.vitTimes;
            }
        }
        return maxNum;
    }

    public int needMoney(int time)
    {
        return m_DicVigour[time].needMoney;
    }

    public int getVigourNum(int time)
    {
        return m_DicVigour[time].vitNumber;
    }

    public void retBuyVigour(ProtoBase protoData)
    {
        Proto_S2C_Role_RetBuyVigour proto = protoData as Proto_S2C_Role_RetBuyVigour;
    }

    public void JudgeVigour()
    {
        // Refuses when GetMoneyValue(7) already reaches vitCeiling from the role's current level
        // config.
        if (DataEntry.roleModel.GetMoneyValue(7) >= DataEntry.roleModel.GetRoleExpConfig(DataEntry.roleModel.Lv).vitCeiling)
        {
            AlertManager.GetInstance().ShowAlertWithOneButton("体力已达上限，不能购买", false, null, null, "确定", "");
            return;
        }
        AlertManager.ALERT_CALLBACK Okcallback = delegate(object param)
        {
            // Affordability is checked when the player confirms, as GetMoneyValue(1) plus
            // GetMoneyValue(2) against the next purchase's price.
            if (DataEntry.roleModel.GetMoneyValue(1) + DataEntry.roleModel.GetMoneyValue(2) >= DataEntry.vigourModel.needMoney(DataEntry.roleModel.VigourBuy + 1))
                ProtoRequest.ReqAddVigour();
            else
            {
                AlertManager.ALERT_CALLBACK Okcallback1 = delegate(object par)
                {
                    UnityEngine.Debug.Log("充值去了");
                };
                AlertManager.GetInstance().ShowAlertWithTwoButton("当前钻石不足，无法购买体力，是否前去充值", false, Okcallback1, null, null, null, "确定", "取消", "");
            }
        };
        AlertManager.ALERT_CALLBACK NoCallback = delegate(object param)
        {
            UnityEngine.Debug.Log("去充值了");
        };
        // Remaining buys use the VIP 0 limit; for example, 5 configured and 3 bought leaves 2.
        if (DataEntry.vigourModel.getBuyNum(0) - DataEntry.roleModel.VigourBuy > 0)
        {
            string a = "是否花费" + DataEntry.vigourModel.needMoney(DataEntry.roleModel.VigourBuy + 1) + "钻石购买" + DataEntry.vigourModel.getVigourNum(DataEntry.roleModel.VigourBuy + 1) + "体力？" + '\n' + "(当前还可以购买" + (DataEntry.vigourModel.getBuyNum(0) - DataEntry.roleModel.VigourBuy) + "次）";
            AlertManager.GetInstance().ShowAlertWithTwoButton(a, false, Okcallback, null, null, null, "确定", "取消", "");
        }
        else if (DataEntry.vigourModel.getBuyNum(0) == DataEntry.roleModel.VigourBuy)
            AlertManager.GetInstance().ShowAlertWithTwoButton("今日购买次数已经用完，提升VIP等级可增加体力购买次数，是否前往充值？", false, NoCallback, null, null, null, "确定", "取消", "");
        else if (DataEntry.vigourModel.getBuyNum(0) == DataEntry.roleModel.VigourBuy)
            AlertManager.GetInstance().ShowAlertWithOneButton("今日购买体力次数已用完，请明天再来", false, null, null, "确定", "");
    }
}
