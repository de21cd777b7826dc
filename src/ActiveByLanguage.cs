/// <summary>
/// 根据语言显示或隐藏游戏对象
/// </summary>
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An object stays active only if the upper-cased language equals Localization.GetLanguage() at
/// start.
/// </summary>
public class ActiveByLanguage : MonoBehaviour {
  public string language;
  void Start () {
    gameObject.SetActive(language.ToUpper() == Localization.GetLanguage());
  }
}
