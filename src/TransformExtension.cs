/*
 * Destroys every child of a transform; Object.Destroy is deferred, so the index loop stays valid.
 */
using UnityEngine;

public static class TransformExtension
{
  public static void DestroyAllChildren(this Transform transform)
  {
    for (int i = 0; i < transform.childCount; i++)
    {
      Object.Destroy(transform.GetChild(i).gameObject);
    }
  }
}
