/*
 * The axis AnimationScript uses for the circle's offset and the rotation.
 */
public enum ENUM_DIRECTION
{
    X,
    Y,
    Z,
}
