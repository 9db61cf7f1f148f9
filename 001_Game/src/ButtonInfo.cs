/*
 * Plain data for one button: its object, centre, half extents and squared radius.
 */
using UnityEngine;

public struct ButtonInfo
{
    public GameObject gameObject;
    public Vector2 centerPos;
    public float halfWidth;
    public float halfHeight;
    public float radiusSquare;
}
