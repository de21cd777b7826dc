/// <summary>
/// 随机排序类，用于随机shuffle
/// </summary>
using System.Collections.Generic;

/// <summary>
/// Ignores x and y and returns -1, 0 or 1 at random, so sorting with it shuffles the items.
/// </summary>
public class RandomComparer<T> : IComparer<T> {
  static readonly int[] vs = {-1, 0, 1};

  public int Compare(T x, T y) {
    return vs[UnityEngine.Random.Range(0, vs.Length)];
  }
}
