/*
 * Shows GameManager's score in a Text, easing the displayed number toward it every frame;
 * UpdateValue snaps to the score without easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{
    Text text;
    int value;
    float fValue;

    void Awake()
    {
        text = GetComponent<Text>();
    }

	void Start()
    {
        UpdateValue();
    }

    void Update()
    {
        // Closes about 4·Δt of the gap per frame: going from 0 toward 100 at Δt 0.02, the first
        // frame shows 8.
        fValue = Mathf.Lerp(fValue, GameManager.instance.score, Time.deltaTime * 4);
        value = Mathf.RoundToInt(fValue);
        text.text = value.ToString();
    }

    public void UpdateValue()
    {
        value = GameManager.instance.score;
        fValue = value;
        text.text = value.ToString();
    }
}
