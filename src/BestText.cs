using UnityEngine;
using UnityEngine.UI;

public class BestText : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Read once at Start, so later best-score changes are not shown.
		GetComponent<Text>().text = GameManager.instance.bestScore.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
