using UnityEngine;

public class ColorMap : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Color color = GameManager.instance.mapColor;
		// Runs once at Start and skips inactive children.
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()) {
			spriteRenderer.color = color;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
