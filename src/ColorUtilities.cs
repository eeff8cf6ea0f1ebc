/*
 * Turns hex colour strings into Unity colours channel by channel.
 */
using System.Globalization;

using UnityEngine;

public class ColorUtilities
{
    // "#RRGGBB" or "#RRGGBBAA" (the # is optional).
    public static Color ConvertHexToColor(string hex)
    {
        if (string.IsNullOrEmpty(hex))
        {
            return Color.white;
        }

        hex = hex.TrimStart('#');

        // Fewer than six digits give white; seven digits ignore the last one and keep alpha at 1.
        if (hex.Length < 6)
        {
            return Color.white;
        }

        float r = ReadByte(hex, 0);
        float g = ReadByte(hex, 2);
        float b = ReadByte(hex, 4);
        float a = 1f;

        if (hex.Length >= 8)
        {
            a = ReadByte(hex, 6);
        }

        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Two hex digits scaled to 0..1, e.g. "80" is 128/255, about 0.502; non-hex digits throw.
    /// </summary>
    private static float ReadByte(string hex, int index)
    {
        return int.Parse(hex.Substring(index, 2), NumberStyles.HexNumber) / 255f;
    }
}
