using UnityEngine;

public static class ColorExtension
{
  /// <summary>
  /// A copy with alpha replaced.
  /// </summary>
  public static Color NewA(this Color color, float a)
  {
    return new Color(color.r, color.g, color.b, a);
  }
}
