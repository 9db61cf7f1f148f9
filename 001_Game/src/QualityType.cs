/*
 * Item qualities 1 to 6, the numbers ColorManager.GetQualityColor colours.
 */
public enum QualityType
{
    WHITE = 1,
    GREEN = 2,
    BLUE = 3,
    PURPLE = 4,
    ORANGE = 5,
    RED = 6,
}
