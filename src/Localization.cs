using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the system's language, from Resources/Localization/ZH.txt or EN.txt, one key=value a
/// line.
/// </summary>
public static class Localization
{
    static string language;
    static Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void Init()
    {
        SystemLanguage system = Application.systemLanguage;
        language = (system == SystemLanguage.Chinese || system == SystemLanguage.ChineseSimplified || system == SystemLanguage.ChineseTraditional) ? "ZH" : "EN";
        texts.Clear();
        TextAsset textAsset = Resources.Load<TextAsset>("Localization/" + language);
        if (textAsset != null)
        {
            foreach (string line in textAsset.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
                }
            }
        }
    }

    /// <summary>
    /// The key itself when there is no text for it.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static string GetLanguage()
    {
        return language;
    }
}
