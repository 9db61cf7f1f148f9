/*
 * Declares SkillEffectCtrl as SkillObjCtrl specialised for SkillEffect, adding no members.
 */
using UnityEngine;

namespace Engine
{
    public class SkillEffectCtrl : SkillObjCtrl<SkillEffect>
    {

    }
    
}
