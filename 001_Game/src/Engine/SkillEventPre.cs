namespace Engine
{
    /*
    * 技能运行预备状态使用的事件
    */
    class SkillEventPre : BaseSkillEvent
    {
    }
}
