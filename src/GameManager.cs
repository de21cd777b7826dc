/*
 * Persistent singleton that loads Resources-folder prefabs, sprites, text lines and sound clips
 * into lookup tables, throttles sound playback, cycles map colors and keeps player coins, scores,
 * play count and the vibrate setting in PlayerPrefs. Awake keeps only the first instance, runs its
 * initialisation once, and destroys later copies. Score changes flow through UpdateScore, which
 * also pushes new bests to TaoLu. Coin gains and game over are logged to GoogleAnalyticsV4.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
  public static GameManager instance;
	
  public bool debug;
  public bool resetPlayTimes;

  /// <summary>
  /// A positive value replaces the saved coin count at load; the -1 default leaves PlayerPrefs in
  /// charge.
  /// </summary>
  public int testCoins = -1;

  // Layers
  public int defaultLayer;

  // Resources
  public Dictionary<string, GameObject> prefabs;
  public Dictionary<string, Sprite> sprites;
  public string[] texts;

  // Sound
  AudioSource audioSource;
  Dictionary<string, AudioClip> sounds;
  /// <summary>
  /// Holds the last play time per clip, so repeats within soundInterval seconds are dropped.
  /// </summary>
  Dictionary<AudioClip, float> soundTimes;
  public float soundInterval = 0.05f;

  // Map color
  public int mapColorIndex;
  public Color[] mapColors;
  public Color mapColor
  {
    get
    {
      if (mapColors == null || mapColors.Length == 0)
      {
        return Color.black;
      }
      // Each read advances the index before returning, so successive reads cycle through the
      // colors; with 3 colors, index 2 wraps to 0.
      mapColorIndex = (mapColorIndex + 1) % mapColors.Length;
      return mapColors[mapColorIndex];
    }
  }

  //rank id 
  public string rankId = "1";

  public int maxReviveCount = 3;

  // Player data
  const string PLAYER_NAME = "PLAYER_NAME";
  const string COINS = "COINS";
  const string SCORE = "SCORE";
  const string BEST_SCORE = "BEST_SCORE";
  const string PLAY = "PLAY";
  const string VIBRATE = "VIBRATE";

  public string playerName;
  public int coins;
  public int score;
  public int bestScore;
  public int playTimes;

  void Awake()
  {
    if (instance == null)
    {
      DontDestroyOnLoad(gameObject);
      instance = this;
      Localization.Init();
      InitLayers();
      InitAudio();
      LoadPrefabs();
      LoadSprites();
      LoadTexts();
      LoadSounds();
      LoadPlayerData();
      Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }
    // Runs for every instance, including a duplicate being destroyed, and re-randomises the
    // starting color on the singleton; mapColors must not be null here.
    instance.mapColorIndex = UnityEngine.Random.Range(0, mapColors.Length);
  }
	
  void InitLayers()
  {
    defaultLayer = LayerMask.NameToLayer("Default");
  }

  void InitAudio()
  {
    audioSource = GetComponent<AudioSource>();
  }

  void LoadPrefabs()
  {
    prefabs = new Dictionary<string, GameObject>();
    GameObject[] gameObjects = Resources.LoadAll<GameObject>("Prefabs");
    foreach (GameObject go in gameObjects)
    {
      // Asset names must be unique, here and in LoadSprites and LoadSounds, since Dictionary.Add
      // throws on a duplicate key.
      prefabs.Add(go.name, go);
    }
  }

  void LoadSprites()
  {
    sprites = new Dictionary<string, Sprite>();
    Sprite[] spritesLoaded = Resources.LoadAll<Sprite>("Sprites");
    foreach (Sprite s in spritesLoaded)
    {
      sprites.Add(s.name, s);
    }
  }

  void LoadTexts()
  {
    TextAsset textAsset = Resources.Load<TextAsset>("Texts");
    if (textAsset != null)
    {
      texts = textAsset.text.Split('\n');
    }
  }

  void LoadSounds()
  {
    AudioClip[] clips = Resources.LoadAll<AudioClip>("Sounds");
    sounds = new Dictionary<string, AudioClip>();
    soundTimes = new Dictionary<AudioClip, float>();
    foreach (AudioClip clip in clips)
    {
      sounds.Add(clip.name, clip);
      soundTimes.Add(clip, 0);
    }
  }

  public void OnToggleSound(bool on)
  {
    audioSource.mute = !on;
  }

  public bool IsMute()
  {
    return audioSource.mute;
  }

  public void PlaySound(string name, float volumeScale = 1)
  {
    PlaySound(sounds[name], volumeScale);
  }

  void PlaySound(AudioClip clip, float volumeScale)
  {
    // Times start at 0 and Time.time starts near 0, so a clip requested within the first
    // soundInterval seconds is skipped.
    if (Time.time - soundTimes[clip] > soundInterval)
    {
      soundTimes[clip] = Time.time;
      audioSource.PlayOneShot(clip, volumeScale);
    }
  }

  void LoadPlayerData() {
    playerName = PlayerPrefs.GetString(PLAYER_NAME, playerName);
    TaoLu.UpdateName(playerName);
    coins = (testCoins > 0 ? testCoins : PlayerPrefs.GetInt(COINS, 0));
	  score = PlayerPrefs.GetInt(SCORE, 0);
    bestScore = PlayerPrefs.GetInt(BEST_SCORE, 0);
    // When set, the stored play count is zeroed on every load instead of being read.
    if (resetPlayTimes) {
      playTimes = 0;
      PlayerPrefs.SetInt(PLAY, playTimes);
    } else {
      playTimes = PlayerPrefs.GetInt(PLAY, 0);
    }
  }

  public bool IsVibrateEnabled() {
    // Vibration counts as on when the key was never saved.
    return PlayerPrefs.GetInt(VIBRATE, 1) != 0;
  }

  public void SetVibrateEnabled(bool enabled) {
    PlayerPrefs.SetInt(VIBRATE, enabled ? 1 : 0);
  }

  public void Vibrate() {
    if (IsVibrateEnabled())
    {
      Handheld.Vibrate();
    }
  }

  public void UpdatePlayerName(string name)
  {
    playerName = name;
    PlayerPrefs.SetString(PLAYER_NAME, playerName);
    TaoLu.UpdateName(playerName);
  }

  //来源
  public void GainCoins(int gain, string from="") {
    // Negative gains act as spending and are clamped at zero; 5 coins with a gain of -8 stores 0.
    coins += gain;
    if (coins < 0) {
      coins = 0;
    }
    PlayerPrefs.SetInt(COINS, coins);
    GoogleAnalyticsV4.instance.LogEvent("Coin", "Gain", from, gain);
  }

  /// <summary>
  /// Returns the remaining balance, or -1 without changing coins when the cost exceeds it; a cost
  /// equal to the balance leaves 0.
  /// </summary>
  public int UseCoins(int cost) {
    if (cost > coins) {
      return -1; // insufficient coins 
    } else {
      coins -= cost;
      PlayerPrefs.SetInt(COINS, coins);
      return coins;
    }
  }
  
  public void GainScore(int gained) {
    UpdateScore(score+gained);
  }

  /// <summary>
  /// Returns true only for a new best, which is saved and sent to TaoLu under rankId; lower scores
  /// still overwrite the saved current score.
  /// </summary>
  public bool UpdateScore(int score) {
    this.score = score;
    PlayerPrefs.SetInt(SCORE, score);
    if (score > bestScore) {
      bestScore = score;
      PlayerPrefs.SetInt(BEST_SCORE, bestScore);
      TaoLu.UpdateRank(rankId, bestScore);
      return true;
    }
    return false;
  }

  public void OnGameOver(int gainCoins=0) {
    // Pre-increment saves the new count; coins passed in are only logged here, not added.
    PlayerPrefs.SetInt(PLAY, ++playTimes);
    GoogleAnalyticsV4.instance.LogEvent("Score", "GameOver", score.ToString(), 0);
    if (gainCoins > 0) {
      GoogleAnalyticsV4.instance.LogEvent("Coin", "Gain", "FromGame", gainCoins);
    }
    TaoLu.GameOver();
  }
}
