/*
 * On click, passes the current score as a string to TaoLu's native share call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ShareButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            TaoLu.NativeShare(GameManager.instance.score.ToString());
        });
    }

    void Update()
    {

    }
}
