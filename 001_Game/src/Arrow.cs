/*
 * Marks the arrow of the newbie guide's pointer (see ArrowScript); Lua finds it by the name "Arrow".
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
}
