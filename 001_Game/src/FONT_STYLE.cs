/// <summary>
/// Font styles: a default, coloured number styles and A_NUMBER.
/// </summary>
public enum FONT_STYLE
{
    DEFAULT,
    RED_NUMBER,
    GREEN_NUMBER,
    BLUE_NUMBER,
    SILVER_NUMBER,
    ORANGE_NUMBER,
    YELLOW_NUMBER,
    A_NUMBER
}
