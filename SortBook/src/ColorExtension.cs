/*
 * Converts between six-digit hex strings and Unity colors. HexToColor reads the first six
 * characters as RR, GG and BB pairs and sets alpha to 255. ToRGBHex clamps each channel to 0..1,
 * scales it by 255 and truncates, so 0.5 gives 127 and the output is "#7F7F7F".
 */
using UnityEngine;


public static class ColorExtension
{
    public static Color HexToColor(this string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public static string ToRGBHex(this Color c)
    {
        return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
    }

    private static byte ToByte(float f)
    {
        f = Mathf.Clamp01(f);
        return (byte)(f * 255);
    }
}
