using UnityEngine;
using UnityEngine.UI;

public class CurrentText : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Read once at Start.
		GetComponent<Text>().text = GameManager.instance.score.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
