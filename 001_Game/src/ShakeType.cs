/*
 * Shake axis choice: X is 0, Y is 1 and Rand is 2.
 */
using UnityEngine;

public enum ShakeType
{
    X = 0,
    Y = 1,
    Rand = 2
}
