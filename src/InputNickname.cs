/*
 * Fills an input field with the stored player name and saves an edited name through GameManager
 * when editing ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputNickname : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<InputField>().text = GameManager.instance.playerName;

		GetComponent<InputField>().onEndEdit.AddListener(text => {
			GameManager.instance.UpdatePlayerName(text);
		});
	}
}
