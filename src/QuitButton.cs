/*
 * Attaches a click listener to the Button on this object that quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class QuitButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            Application.Quit();
        });
    }

    void Update()
    {

    }
}
