/*
 * Holds the client's trade state. This covers the item being put on sale with its quoted prices,
 * the player's own listings and other players' listings, currency totals, filter and paging
 * choices, and the results of withdraw and buy requests. Handlers registered in the constructor
 * overwrite these fields from server responses and then notify Lua. The lookup and remove helpers
 * search the listings by uid. Destruct clears both listings and resets the scalar fields, with two
 * exceptions: m_iTotalPage becomes 0 instead of its initial 10, and m_iSelectType, m_kItemInfo and
 * m_kBuyItemInfo keep their values.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;


public class TradeModel : BaseModel {
    #region Field

    public int m_iPosInBag;  //道具位置
    public float m_fGold;   //价格
    public float m_BindDiamond;  //绑定点券

    public Item m_kItemVo;
    public Proto_detailItemInfo m_kItemInfo;  // 拍卖行道具信息
    public int m_iConsignemntFlag;

	public int m_iTotalPage = 10;   // 总共页数
    public List<Proto_tradeItemInfo> m_kItemDetail;   // 拍卖行物品

    public Proto_detailItemInfo m_kBuyItemInfo;  //购买的物品信息
    public int m_iSellOff;
    public int m_iSellOffUid;

    public int m_iMyGold;  //个人金币
    public int m_iMyDiamond;  //个人绑定点券

	public int m_iSelectType = 21;  //进阶类型
    public int m_iSelectLevel = 0;  //选择等级
    public int m_iSelectQuality = 0;  //选择品质
    public int m_iSelectSort = 1;  //排序方式
    public int m_iSelectPage = 1;  //当前页面
    public bool m_selectTradeType = true;  //true按等级进阶  false 按战力进阶

    public List<Proto_tradeItemInfo> m_kOthersItemDetail;  //别人的道具列表
    public int m_iBuyItemResult;   //购买的结果
    public int m_iBuyItemUid;  //购买物品uid
    public int m_iBuyItemType;  //购买的类型  1表示货币，2、3表示点券
    #endregion
	public void Destruct()
	{
		m_iTotalPage = 0;
		m_iPosInBag  = 0;      
		m_fGold = 0;      
		m_BindDiamond = 0;        
		m_kItemVo = null;        
		m_iConsignemntFlag = 0;        
	                // Clears whatever list object the field holds, which after a response is the
	                // response's own list.
	                m_kItemDetail.Clear();
		             m_iSellOff = 0; 
		  m_iSellOffUid = 0; 
		         m_iMyGold = 0; 
             m_iMyDiamond= 0; 
		        m_iSelectLevel = 0; 
             m_iSelectQuality = 0;      
		           m_iSelectSort = 1; 
                  m_iSelectPage = 1;
	   m_selectTradeType = true; 
	 m_kOthersItemDetail.Clear();   
		       m_iBuyItemResult = 0; 
                     m_iBuyItemUid = 0;
                    m_iBuyItemType = 0; 
	}




    public TradeModel()
    {
        // Later replaced by the bag item that OnSalePrice looks up.
        m_kItemInfo = new Proto_detailItemInfo();
        m_kBuyItemInfo = new Proto_detailItemInfo();
        m_kItemDetail = new List<Proto_tradeItemInfo>();
        m_kOthersItemDetail = new List<Proto_tradeItemInfo>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_req_onsale_price, OnSalePrice);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_push_onsale, OnSaleResult);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_player_trade, OnPlayerSellList);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_pull_offsale, OnPlayerSellOff);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_onsale, OnTradeSell);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Trade_Ret_trade_buy, OnTradeBuyResult);
    }

    /// <summary>
    /// 通过uid获取自己寄售的道具
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public Proto_tradeItemInfo GetTradeItemInfoByUid(int uid) {
        // Gives the first listing with that uid, or null.
        for (int i = 0; i < m_kItemDetail.Count; i++) {
            if (m_kItemDetail[i].uid == uid) {
                return m_kItemDetail[i];
            }
        }
        return null;
    }



    /// <summary>
    /// 通过uid获取别人寄售的道具
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public Proto_tradeItemInfo GetOthersTradeItemInfoByUid(int uid) {
        for (int i = 0; i < m_kOthersItemDetail.Count; i++) {
            if (m_kOthersItemDetail[i].uid == uid) {
                return m_kOthersItemDetail[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 移除指定的道具
    /// </summary>
    /// <param name="list"></param>
    /// <param name="uid"></param>
    public void RemoveItem(List<Proto_tradeItemInfo> list, int uid) {
        // Works in place on the list passed in, so the caller's list object is changed.
        for (int i = 0; i < list.Count; i++) {
            if (list[i].uid == uid) {
                list.Remove(list[i]);
            }
        }
    }
    #region 消息监听
    void OnSalePrice(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_req_onsale_price data = protoData as Proto_S2C_Trade_Ret_req_onsale_price;
        // The bag position must be stored before the bag lookup below. m_kItemInfo must be set
        // before GetItemVo reads its protoId.
        m_iPosInBag = data.pos;
        m_fGold = data.gold;
        m_BindDiamond = data.bindGold;
        m_kItemInfo = DataEntry.roleModel.GetBagItemByPos(m_iPosInBag);
        m_kItemVo = DataEntry.itemModel.GetItemVo(m_kItemInfo.protoId);

        // 关闭背包界面 打开确认寄售界面
		GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10044);
    }

    void OnSaleResult(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_push_onsale data = protoData as Proto_S2C_Trade_Ret_push_onsale;
        // The result is stored before the events are dispatched, so Lua handlers can read it.
        m_iConsignemntFlag = data.ret;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_SELLON_RESULT);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_SELLON);
    }



    /// <summary>
    /// 请求自己寄售道具列表
    /// </summary>
    /// <param name="protoData"></param>
    void OnPlayerSellList(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_player_trade data = protoData as Proto_S2C_Trade_Ret_player_trade;
        // The list is cleared and then replaced by the response's own list object.
        m_kItemDetail.Clear();
        m_kItemDetail = data.itemDetail;

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_REFRESH_MY_SELL_ITEM);
    }



    /// <summary>
    /// 个人下架成功
    /// </summary>
    /// <param name="protoData"></param>
    void OnPlayerSellOff(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_pull_offsale data = protoData as Proto_S2C_Trade_Ret_pull_offsale;
        m_iSellOff = data.ret;
        m_iSellOffUid = data.uid;
        // Only a ret of 1 is treated as success. Any other value just stays in the fields, with no
        // tip and no event.
        if (m_iSellOff == 1) {
            //成功
            QuickTips.ShowGreenQuickTips("成功下架，请查收邮件!");
            RemoveItem(m_kItemDetail, m_iSellOffUid);

            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_SELLOFF);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_SELLON_RESULT);
        }
    }
    /// <summary>
    /// 交易平台寄售物品列表
    /// </summary>
    /// <param name="protoData"></param>
    void OnTradeSell(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_onsale data = protoData as Proto_S2C_Trade_Ret_onsale;
        m_kOthersItemDetail.Clear();
        m_kOthersItemDetail = data.itemDetail;
        // The response's gold and realGold become the player's gold and bound-voucher totals.
        m_iMyGold = data.gold;
        m_iMyDiamond = data.realGold;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_REFRESH_OTHER_SELL_ITEM);
    }

    /// <summary>
    /// 购买物品返回
    /// </summary>
    /// <param name="protoData"></param>
    void OnTradeBuyResult(ProtoBase protoData) {
        Proto_S2C_Trade_Ret_trade_buy data = protoData as Proto_S2C_Trade_Ret_trade_buy;
        m_iBuyItemResult = data.ret;
        // Only a ret of 1 shows the tip and dispatches. Other results are stored with no event.
        if (m_iBuyItemResult == 1) {
            //购买成功
            QuickTips.ShowGreenQuickTips("交易成功，请查收邮件!");
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BUY_ITEM_SUCCESS);
        }
    }

    #endregion
}
