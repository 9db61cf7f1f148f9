/*
 * Empty class with no members. MonsterStateMachine and RoleStateMachine derive from it.
 */
using UnityEngine;

namespace FSM
{
    public class StateMachine
    {
    }
}
