/*
 * With the default of 10, the eleventh click calls TaoLu.ShowVersion and sets the counter back to
 * 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour {
	public int clickCount = 10;
	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {
			if (clickCount-- <= 0) {
				clickCount = 10;
				TaoLu.ShowVersion();
			}
		});
	}
}
