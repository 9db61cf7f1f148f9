using UnityEngine;


namespace Engine
{
    /*
    * 飘血事件
    */
    public class SkillEventRoleFx : BaseSkillEvent
    {
    }
}
