/*
 * The QTE gesture kinds of gesture_conf's gestureType column: tap the shown points, or draw a line
 * through them.
 */
public enum EnumGestureType
{
    Click = 1,
    DrawLine = 2,
}
