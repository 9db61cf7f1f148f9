/*
 * Declares a separate event type that adds no members to SkillEventEffect.
 */
using Engine;
using UnityEngine;

namespace Engine
{
    public class SkillEventWarn : SkillEventEffect
    {
       
    }

}
