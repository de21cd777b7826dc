/*
 * Play button that loads the Game scene when running in the Windows editor or when the microphone
 * check passes. Pressing Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PlayButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || TaoLu.CheckMicrophone())
            {
                SceneManager.LoadScene("Game");
            }
        });
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
