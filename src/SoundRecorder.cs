/*
 * Sample always returns zero, so callers never receive a measured level.
 */
using UnityEngine;

public class SoundRecorder
{
  public static float Sample()
  {
    return 0f;
  }
}
