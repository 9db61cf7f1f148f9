namespace Engine
{
    /*
    * QTE相关
    */
    class SkillEventQTE : BaseSkillEvent
    {
    }
}
