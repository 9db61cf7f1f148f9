/*
 * Splits a packed uint into four bytes, each over 255: 0xFF000080 gives red at half alpha.
 */
using UnityEngine;

public static class ColorUtil
{
    /// <summary>A colour packed as 0xRRGGBBAA.</summary>
    public static Color HexToColor(uint hex)
    {
        return new Color(((hex >> 24) & 0xff) / 255f, ((hex >> 16) & 0xff) / 255f, ((hex >> 8) & 0xff) / 255f, (hex & 0xff) / 255f);
    }
}
