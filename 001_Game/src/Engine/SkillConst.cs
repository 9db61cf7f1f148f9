/*
 * Declares an empty internal SkillConst class in the Engine namespace, with no members.
 */
using UnityEngine;

namespace Engine
{
    class SkillConst
    {
    }
}
