/*
 * Loads the Home scene asynchronously whenever OnSplashComplete is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
	void Start()
    {
	}
	
	void Update()
    {

	}

    public void OnSplashComplete()
    {
        SceneManager.LoadSceneAsync("Home");
    }
}
