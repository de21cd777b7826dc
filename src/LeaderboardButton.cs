using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Each click opens the TaoLu leaderboard.
		GetComponent<Button>().onClick.AddListener(() => {
			TaoLu.Rank();
		});
	}

	// Hidden by a zero scale, not by SetActive, so that Update goes on running and shows it again.
	void Update() {
		transform.localScale = TaoLu.IsEnabled() ? Vector3.one : Vector3.zero;
	}
}
