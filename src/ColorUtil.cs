/*
 * Converts an eight-digit "RRGGBBAA" hex string into a Unity Color by parsing each two-digit byte
 * and dividing it by 255. For example, "FF000080" gives opaque-red channels with alpha of about
 * 0.5.
 */
using UnityEngine;

public class ColorUtil
{
    //16进制转颜色 // "RRGGBBAA"
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        float fr = (float)r / 255;
        float fg = (float)g / 255;
        float fb = (float)b / 255;
        float fa = (float)a / 255;
        return new Color(fr, fg, fb, fa);
    }
}
