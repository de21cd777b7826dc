using UnityEngine;
using UnityEngine.UI;

public class DistanceText : MonoBehaviour {
	Text text;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilt every frame; the label and distance have no separator.
		text.text = Localization.GetText("Distance") + Player.GetInstance().distance;
	}
}
