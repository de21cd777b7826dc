/// <summary>
/// 随机排序类，用于随机shuffle
/// </summary>
using System.Collections.Generic;

/// <summary>
/// Gives each item a random key the first time it is compared and orders by the keys, so sorting
/// with a new comparer shuffles the items evenly. Equal items share a key and stay side by side.
/// </summary>
public class RandomComparer<T> : IComparer<T> {
  readonly Dictionary<T, float> keys = new Dictionary<T, float>();

  public int Compare(T x, T y) {
    return Key(x).CompareTo(Key(y));
  }

  float Key(T item) {
    float key;
    if (!keys.TryGetValue(item, out key)) {
      key = keys[item] = UnityEngine.Random.Range(0f, 1f);
    }
    return key;
  }
}
