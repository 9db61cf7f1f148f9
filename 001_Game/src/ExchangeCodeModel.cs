/*
 * Listens for the gift-code redemption reply and shows a green tip only when result equals 1; any
 * other result shows nothing.
 */
using UnityEngine;
using Engine;
public class ExchangeCodeModel : BaseModel
{
    public ExchangeCodeModel()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Common_Exchange_cdkey, CodeResult);       
    }

    public void CodeResult(ProtoBase protoData)
    {
        Proto_S2C_Common_Exchange_cdkey requestData1 = protoData as Proto_S2C_Common_Exchange_cdkey;
        if(requestData1.result == 1)
            QuickTips.ShowGreenQuickTips("兑换成功请查收邮件!");
    }
}
