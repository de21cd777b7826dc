/*
 * Parses a six-digit RRGGBB hex string, optionally prefixed by "#" or "0x", into an opaque Color,
 * and returns white for any other length.
 */
using UnityEngine;

public static class StringExtension
{
  public static Color ToColor(this string hexString)
  {
    if (hexString.StartsWith("#"))
    {
      hexString = hexString.Substring(1);
    }

    if (hexString.StartsWith("0x"))
    {
      hexString = hexString.Substring(2);
    }

    if (hexString.Length != 6)
    {
      return Color.white;
    }

    // "ff8000" gives r=255, g=128 and b=0; non-hex digits make byte.Parse throw a FormatException.
    byte r = byte.Parse(hexString.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
    byte g = byte.Parse(hexString.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
    byte b = byte.Parse(hexString.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
    return new Color32(r, g, b, byte.MaxValue);
  }
}
