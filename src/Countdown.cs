/*
 * Runs a countdown on a Text. Each step uses iTween to scale the text up over one second and to
 * fade it out after fadeDelay. When a step finishes, its callback resets the scale and alpha,
 * lowers count and starts the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Countdown : MonoBehaviour {
	public int count = 5;
	public float scaleRate = 1.5f;
	public float fadeDelay = .5f;
	[System.Serializable]
	public class FinishEvent : UnityEvent {}
    public FinishEvent onFinish;

    Text text;
    Vector3 scale;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		scale = new Vector3(scaleRate, scaleRate, 1);
		Count();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = count.ToString();
	}

	void Count() {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", 1, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnCounted"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 1f - fadeDelay, "delay", fadeDelay));
    }

    void OnCounted() {
        iTween.Stop(gameObject);
        transform.localScale = Vector3.one;
        text.color = text.color.NewA(1);
        // The count drops before the check, so with count 5 the steps run for 5, 4, 3, 2 and 1,
        // and reaching 0 fires onFinish instead.
        if (--count > 0) {
            Count();
        } else {
            onFinish.Invoke();
        }
    }
}
