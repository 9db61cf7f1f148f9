/*
 * The chat channels as the chat window's tabs and the channel_type of a channel message number them:
 * the numbers are ChatModel's MSG_TYPE_* (ALL is the all-channels tab, MY_TEAM the team-recruiting
 * channel, TEAM the own team's channel).
 */
public static class CHAT_CHANNEL_ENUM
{
    public const int ALL = ChatModel.MSG_TYPE_ALL;
    public const int WORLD = ChatModel.MSG_TYPE_WORLD;
    public const int GUILD = ChatModel.MSG_TYPE_GUILD;
    public const int TEAM = ChatModel.MSG_TYPE_TEAM;
    public const int MY_TEAM = ChatModel.MSG_TYPE_NEW_TEAM;
    public const int SYSTEM = ChatModel.MSG_TYPE_SYSTEM;
}
