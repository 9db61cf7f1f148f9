/*
 * An enum of a player's overall state; NORMAL is 0 and the rest count up to ALMOST_DIE at 4.
 */
using Engine;
using UnityEngine;

namespace GlobalState
{
    public enum PlayerState
    {
        NORMAL,             // 正常状态
        DEAD,               // 死亡
        DEBUFF,             // 负面状态
        BUFF,               // 正面状态
        ALMOST_DIE,         // 残血状态
    }
}
