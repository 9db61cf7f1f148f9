/*
 * Marks the ring of the newbie guide's pointer (see ArrowScript); Lua finds it by the name "Circle".
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
}
