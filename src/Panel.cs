using UnityEngine;

/// <summary>
/// A panel made from GameManager's prefab of the same name, under the scene's Canvas.
/// </summary>
public class Panel : MonoBehaviour
{
    /// <summary>
    /// Returns null when there is no such prefab.
    /// </summary>
    public static Panel Open(string name)
    {
        GameObject prefab;
        if (!GameManager.instance.prefabs.TryGetValue(name, out prefab))
        {
            return null;
        }
        GameObject gameObject = Instantiate(prefab);
        gameObject.name = name;
        gameObject.transform.SetParent(FindObjectOfType<Canvas>().transform);
        return gameObject.GetComponent<Panel>();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
