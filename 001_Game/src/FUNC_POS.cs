/*
 * Function positions: OTHER, or the MAINNAV, SECNAV, THIRDNAV and FOURTH slots.
 */
using UnityEngine;

public enum FUNC_POS
{
    OTHER,
    MAINNAV,
    SECNAV,
    THIRDNAV,
    FOURTH
}
