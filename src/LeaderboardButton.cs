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

	void Update() {
		gameObject.SetActive(TaoLu.IsEnabled());
	}
}
