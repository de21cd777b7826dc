/*
 * Attaches a click listener to this object's Button that starts the rate task through TaoLu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class RateButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            TaoLu.Rate();
        });
    }

    void Update()
    {
        
    }
}
