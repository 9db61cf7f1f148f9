/*
 * The channels the main-screen chat box (CommonUI.Chat) tells apart, numbered as ChatModel's
 * MSG_TYPE_* and so as a channel message's channel_type.
 */
public enum CHAT_CHANNEL
{
    CHAT_CHANNEL_WORLD = ChatModel.MSG_TYPE_WORLD,
    CHAT_CHANNEL_GUILD = ChatModel.MSG_TYPE_GUILD,
    CHAT_CHANNEL_TEAM = ChatModel.MSG_TYPE_TEAM,
}
