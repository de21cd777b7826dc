/// <summary>
/// 列表控件
/// </summary>
using UnityEngine;
using UnityEngine.UI;

public class ListVertical : MonoBehaviour {
  public float itemHeight;

  void Start () {
  }
  
  void Update () {
    // Repositions every child on every frame, so added or reordered children snap into rows; index
    // 2 with itemHeight 50 sits at y=100.
    for (int i = 0; i < this.transform.childCount; i++) {
      this.transform.GetChild(i).localPosition = GetPositionAt(i);
    }
  }

  Vector3 GetPositionAt(int index) {
    return new Vector3(0, itemHeight * index, 0);
  }
}
