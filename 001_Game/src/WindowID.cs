/*
 * Window ids the main-screen chat box opens; a window id is a ModuleType number
 * (C2L_WINDOW_EVENT_SHOW_WINDOW). Its "show chat" button opens the chat window, as ChatEntrance's does.
 */
public enum WindowID
{
    WINDOW_CHAT_MINI = ModuleType.CHAT_PANEL,
}
