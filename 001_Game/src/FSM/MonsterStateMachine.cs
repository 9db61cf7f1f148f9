/*
 * Empty StateMachine subclass that adds no members of its own.
 */
using UnityEngine;

namespace FSM
{
    public class MonsterStateMachine : StateMachine
    {

    }
}
