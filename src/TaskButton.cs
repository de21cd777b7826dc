/*
 * Runs a TaoLu task named in the inspector when clicked. The fields are read at click time, so
 * later changes take effect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TaskButton : MonoBehaviour
{
    public string taskName;
    public string callback;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            TaoLu.ExecuteTask(taskName, callback);
        });
    }
}
