using UnityEngine;

public class Animate : MonoBehaviour {
	Animator anim;
	// Use this for initialization
	void Start () {
		// The Animator must be on the same GameObject.
		anim = GetComponent<Animator>();
		anim.SetBool("Walk", true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
