/*
 * Runs the session flow. On start it gives a player with no name a random guest name, and Escape
 * loads the Home scene. The end of a run goes through WillGameOver. If revives remain and a video
 * ad is loaded, it opens the revive panel. Otherwise it records the distance as the score and
 * opens the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏控制器（单件类）
/// </summary>
public class GameController : MonoBehaviour {
    private static GameController _instance;// 静态变量对象（属于类，类加载的时候就会被分配内存）
    public int reviveCount = 0;

    /// <summary>
    /// On the first call it finds the instance in the scene and caches it; it returns null if none
    /// exists.
    /// </summary>
    public static GameController GetInstance() {
        if (_instance == null) {
            _instance = FindObjectOfType<GameController>();
        }
        return _instance;
    }

	// Use this for initialization
	void Start () {
		if (string.IsNullOrEmpty(GameManager.instance.playerName)) {
			GameManager.instance.UpdatePlayerName(Localization.GetText("Guest") + Random.Range(123456789, 987654321));
		}
    }

    // Update is called once per frame
    void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
            SceneManager.LoadSceneAsync("Home");
        }
	}

    public void GameOver() {
        bool newRecord = GameManager.instance.UpdateScore(Player.GetInstance().distance);
        GameManager.instance.OnGameOver(0);
        Panel panel = Panel.Open("GameOverPanel");
        if (panel != null) {
            panel.transform.Find("InnerPanel/NewRecord").gameObject.SetActive(newRecord);
        }
    }

    public void WillGameOver() {
        if (reviveCount < GameManager.instance.maxReviveCount && TaoLu.IsVideoAdLoaded()) {
            Panel.Open("RevivePanel");
        } else {
            GameOver();
        }
    }

    IEnumerator GameOverDelayed(float delay) {
        yield return new WaitForSeconds(delay);
        WillGameOver();
    }

	public void GameOver(float delay) {
		StartCoroutine(GameOverDelayed(delay));
	}
}
