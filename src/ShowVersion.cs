/*
 * Counts clicks on the Button and shows the version every needClicks clicks (10 by default), then
 * starts counting again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShowVersion : MonoBehaviour
{
    int clicks;
    public int needClicks = 10;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            if (++clicks >= needClicks)
            {
                clicks = 0;
                TaoLu.ShowVersion();
            }
        });
    }
}
