/*
 * Extension helpers on Rect for growing edges outward, scaling around the center, and picking
 * random points inside or on the border. The GetZoomed overloads all route into the four-edge
 * version, and RandomPositionOnEdge builds on RandomPosition.
 */
using UnityEngine;

public static class RectExtension
{
  public static Rect GetZoomed(this Rect rect, float size)
  {
    return rect.GetZoomed(size, size, size, size);
  }

  public static Rect GetZoomed(this Rect rect, float left, float bottom)
  {
    return rect.GetZoomed(left, bottom, left, bottom);
  }

  /// <summary>
  /// Each edge moves outward by its amount and negative amounts shrink it; (0,0,10,10) zoomed by 2
  /// becomes (-2,-2,14,14).
  /// </summary>
  public static Rect GetZoomed(this Rect rect, float left, float bottom, float right, float top)
  {
    return new Rect(rect.x - left, rect.y - bottom, rect.width + left + right, rect.height + bottom + top);
  }

  public static Rect GetScaled(this Rect rect, float scale)
  {
    return rect.GetScaled(scale, scale);
  }

  public static Rect GetScaled(this Rect rect, float scaleX, float scaleY)
  {
    float width = rect.width * scaleX;
    float height = rect.height * scaleY;
    float x = rect.center.x - width * 0.5f;
    float y = rect.center.y - height * 0.5f;
    return new Rect(x, y, width, height);
  }

  public static Vector2 RandomPosition(this Rect rect)
  {
    return new Vector2(Random.Range(rect.xMin, rect.xMax), Random.Range(rect.yMin, rect.yMax));
  }

  public static Vector2 RandomPositionOnEdge(this Rect rect)
  {
    // An interior point is picked first, then one coordinate is snapped to a random side; integer
    // Random.Range(0,4) excludes 4, giving four equally likely cases.
    Vector2 v = rect.RandomPosition();
    switch (Random.Range(0, 4))
    {
      case 0: // right
        v.x = rect.xMax;
        break;
      case 1: // top
        v.y = rect.yMax;
        break;
      case 2: // left
        v.x = rect.xMin;
        break;
      case 3: // bottom
        v.y = rect.yMin;
        break;
    }
    return v;
  }
}
