/// <summary>
/// Enums marking a chat message's private side and which end it is added at.
/// </summary>
public enum MSG_TYPE                                    /// 私聊类型，左边为接收者右边为发送者
{
    NON_PRIVATE = 0,
    PRIVATE_LEFT = 1,
    PRIVATE_RIGHT = 2,

}

public enum MSG_ADD_TYPE                                  /// 添加到对应频道的方向,uilist是从下到上过来的
{
    FRONT = 0,
    BACK = 1,
}
