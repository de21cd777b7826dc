using UnityEngine;

public static class VectorExtension
{
  /// <summary>
  /// A copy with x replaced.
  /// </summary>
  public static Vector2 NewX(this Vector2 vector, float x)
  {
    return new Vector2(x, vector.y);
  }

  public static Vector3 NewX(this Vector3 vector, float x)
  {
    return new Vector3(x, vector.y, vector.z);
  }

  /// <summary>
  /// z is 0.
  /// </summary>
  public static Vector3 ToV3(this Vector2 vector)
  {
    return new Vector3(vector.x, vector.y, 0);
  }
}
