/*
 * How AnimationScript moves its object: back and forth along a line, round a circle, or turning on
 * an axis.
 */
public enum ENUM_ANIMATION_SCRIPT
{
    LINE,
    CIRCLE,
    ROTATE,
}
