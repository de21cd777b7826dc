/*
 * Checks Start and Home, moving to Game and back, GameManager's rules for coins, scores, vibration
 * and sound, panels, and localization. Most tests start from Play.Home with empty PlayerPrefs.
 * Tests that need saved values set them after DeleteAll and call Host.Start themselves, since
 * Play.Home would clear them.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Start, Home, play, GameManager's rules, panels and localization.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartReachesHomeWithOneGameManagerAndSavedData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("PLAYER_NAME", "Ann");
        PlayerPrefs.SetInt("BEST_SCORE", 42);
        PlayerPrefs.SetInt("COINS", 7);
        // Start reads the saved name, best score and coins into GameManager.
        Host.Start(RuntimePlatform.WindowsEditor);
        GameManager manager = GameManager.instance;
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(("Ann", 42, 7), (manager.playerName, manager.bestScore, manager.coins));

        // An out-of-range color index is replaced by one from 0 to 2 when the game begins, and the
        // same GameManager survives the scene change as the only one.
        manager.mapColorIndex = 99;
        Host.Run("click PlayButton");
        Host.Wait(0.02f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Same(manager, Assert.Single(Object.FindObjectsOfType<GameManager>()));
        Assert.InRange(manager.mapColorIndex, 0, 2);
    }

    [Fact]
    public void HomeShowsScoresOneTitleTheRunnerAndSavesTheNickname()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SCORE", 5);
        PlayerPrefs.SetInt("BEST_SCORE", 9);
        Host.Start(RuntimePlatform.WindowsEditor);
        Assert.Equal(("9", "5"), (Play.Text("BestText"), Play.Text("CurrentText")));
        // Exactly one title exists: the one matching the detected language.
        Assert.Equal(Localization.GetLanguage() == "ZH", GameObject.Find("TitleZH") != null);
        Assert.Equal(Localization.GetLanguage() == "EN", GameObject.Find("TitleEN") != null);
        Assert.True(Object.FindObjectOfType<Animate>().GetComponent<Animator>().GetBool("Walk"));

        // Everything after the field name, spaces included, is the typed text, and it is saved at
        // once.
        Host.Run("type Nickname Ann Lee");
        Assert.Equal("Ann Lee", PlayerPrefs.GetString("PLAYER_NAME", null));
    }

    [Theory]
    [InlineData("press Escape")]
    [InlineData("click QuitButton")]
    public void EscapeOrQuitButtonOnHomeQuits(string command)
    {
        Play.Home();
        Host.Run(command);
        Assert.True(Host.quit);
    }

    [Fact]
    public void PlayWithNoNameGivesAGuestNameAndEscapeGoesHome()
    {
        Play.Home();
        // An empty nickname is saved as "" rather than left unset; play then makes up Guest
        // followed by nine digits.
        Host.Run("type Nickname");
        Assert.Equal("", PlayerPrefs.GetString("PLAYER_NAME", null));
        Host.Run("click PlayButton");
        Host.Wait(0.02f);
        Assert.Matches("^Guest[0-9]{9}$", GameManager.instance.playerName);

        Host.Run("press Escape");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CoinsClampAtZeroAndUseRefusesWhenShort()
    {
        Play.Home();
        GameManager manager = GameManager.instance;
        manager.GainCoins(3);
        // Losing more coins than are held clamps at 0, and that is saved; the -1 default proves
        // the key was written.
        manager.GainCoins(-5);
        Assert.Equal(0, PlayerPrefs.GetInt("COINS", -1));
        manager.GainCoins(4);
        // Using more than is held returns -1 and keeps the 4 coins, so the next use of 4 succeeds.
        Assert.Equal(-1, manager.UseCoins(5));
        Assert.Equal(0, manager.UseCoins(4));
        Assert.Equal(0, manager.coins);
    }

    [Fact]
    public void BestScoreChangesOnlyWhenStrictlyHigher()
    {
        Play.Home();
        // Only a strictly higher score counts as a best; SCORE still records the latest one, 2.
        Assert.True(GameManager.instance.UpdateScore(5));
        Assert.False(GameManager.instance.UpdateScore(5));
        Assert.False(GameManager.instance.UpdateScore(2));
        Assert.Equal((2, 5), (PlayerPrefs.GetInt("SCORE", 0), PlayerPrefs.GetInt("BEST_SCORE", 0)));
    }

    [Fact]
    public void VibrateIsOnByDefaultAndFollowsTheSetting()
    {
        Play.Home();
        Assert.Contains("Vibrate", Play.Output(GameManager.instance.Vibrate));
        GameManager.instance.SetVibrateEnabled(false);
        // With vibration off, Vibrate writes nothing.
        Assert.Equal("", Play.Output(GameManager.instance.Vibrate));
    }

    [Fact]
    public void SoundRepeatWithinTheIntervalIsDroppedAndToggleMutes()
    {
        Play.Home();
        // The second Click comes within the repeat interval and is dropped.
        Assert.Equal("Play Click at 1\n", Play.Output(() =>
        {
            GameManager.instance.PlaySound("Click");
            GameManager.instance.PlaySound("Click");
        }));
        // The message carries False as its argument; after it, sounds are silent.
        Host.Run("send GameManager OnToggleSound False");
        Host.Wait(0.1f);
        Assert.True(GameManager.instance.IsMute());
        Assert.Equal("", Play.Output(() => GameManager.instance.PlaySound("Click")));
    }

    [Fact]
    public void PanelOpensItsPrefabUnderTheCanvasAndCloses()
    {
        Play.Game(0, 0);
        Panel panel = Panel.Open("GameOverPanel");
        Assert.Equal("Canvas", panel.transform.parent.name);
        // An unknown panel name gives null; closing removes the panel by the next step.
        Assert.Null(Panel.Open("NoSuchPanel"));
        panel.Close();
        Host.Wait(0.02f);
        Assert.Null(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void ChineseSystemGetsChineseTextsAndTitle()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture is changed only while Home starts and is then restored for other tests; the
        // language chosen at that point stays ZH afterwards.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Play.Home();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Equal("ZH", Localization.GetLanguage());
        Assert.Equal("游客", Localization.GetText("Guest"));
        // A key with no text comes back as the key itself.
        Assert.Equal("NoSuchKey", Localization.GetText("NoSuchKey"));
        Assert.NotNull(GameObject.Find("TitleZH"));
        Assert.Null(GameObject.Find("TitleEN"));
    }
}
