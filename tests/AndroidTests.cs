/*
 * Exercises voice control and the calls forwarded through TaoLu to the Android activity, seen as
 * console lines starting with "Android: ". Each test starts from a fresh Home via Play, and tests
 * share static state such as AndroidActivity.current and Console.Out, so they run one at a time.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Voice control and the Android side through TaoLu.
/// </summary>
public class AndroidTests
{
    [Fact]
    public void VoiceWalksAndJumpsAndTheMicrophoneFollowsFocus()
    {
        Play.Home(RuntimePlatform.Android);
        Host.Run("click PlayButton");
        Host.Wait(0.1f);
        Player player = Player.GetInstance();
        // Pressing play on Android gives control to the microphone, not to touch.
        Assert.True(player.GetComponent<SoundController>().enabled);
        Assert.False(player.GetComponent<TouchController>().enabled);

        // A level of 0.3 walks without jumping, 0.5 also jumps, and 0 stops walking.
        Host.Run("mic 0.3");
        Host.Wait(0.5f);
        Assert.True(player.move && !player.jump && player.transform.position.x > 1);
        Host.Run("mic 0.5");
        Host.Wait(0.1f);
        Assert.True(player.jump && player.transform.position.y > -0.5f);
        Host.Run("mic 0");
        Host.Wait(0.1f);
        Assert.False(player.move);

        // Recording follows application focus and also stops when the SoundController is disabled;
        // null asks about the default device.
        Host.Run("focus false");
        Assert.False(Microphone.IsRecording(null));
        Host.Run("focus true");
        Assert.True(Microphone.IsRecording(null));
        player.GetComponent<SoundController>().enabled = false;
        Assert.False(Microphone.IsRecording(null));
    }

    [Fact]
    public void EveryTaoLuCallReachesTheActivity()
    {
        string output = Play.Output(() =>
        {
            Play.Home(RuntimePlatform.Android);
            foreach (string button in new[] { "RateButton", "ShareButton", "LeaderboardButton", "TaskButton" })
            {
                Host.Run("click " + button);
            }
            // These click counts matter: the whole run must make exactly two showVersion calls.
            for (int i = 0; i < 10; i++)
            {
                Host.Run("click Logo");
            }
            for (int i = 0; i < 11; i++)
            {
                Host.Run("click DebugButton");
            }
            Host.Run("type Nickname Bob");
            Assert.Equal("stand-in", TaoLu.GetChannel());
            Host.Run("click PlayButton");
            Host.Run("mic 0.3");
            Play.WalkToDeath(Player.GetInstance());
            // Waits just past the second between death and the next panel, so the end-of-run calls
            // reach the output.
            Host.Wait(1.02f);
        });
        foreach (string line in new[] { "executeTask rate OnRated", "nativeShare 0", "isTaoLuEnabled: True", "onLoadRank",
            "executeTask reward OnRewarded", "showVersion", "onUpdateName Bob", "getChannel: stand-in", "checkMicrophone: True",
            "isVideoAdLoaded: False", "onUpdateRank 1 ", "executeTask gameOver" })
        {
            Assert.Contains("Android: " + line, output);
        }
        // Split gives one piece more than there are matches: "a X b X c" splits into three, a
        // count of two.
        Assert.Equal(2, output.Split("Android: showVersion").Length - 1);
        Assert.NotNull(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void OffAndroidOnlyAnalyticsHappensAndTheLeaderboardHides()
    {
        string output = Play.Output(() =>
        {
            Play.Home();
            Host.Run("click RateButton");
            Host.Run("click TaskButton");
        });
        // Off Android these buttons only log analytics, and the leaderboard button is hidden with
        // a zero scale.
        Assert.Contains("Analytics: TaoLu Task rate 0", output);
        Assert.DoesNotContain("Android:", output);
        Assert.Equal(Vector3.zero, GameObject.Find("LeaderboardButton").transform.localScale);
    }

    [Fact]
    public void AFailingAndroidCallIsLoggedAndTheGameGoesOn()
    {
        Play.Home(RuntimePlatform.Android);
        // With no activity the Android calls throw; the exception is logged, and the test keeps
        // pressing buttons to show the game goes on.
        AndroidActivity.current = null;
        try
        {
            Assert.Contains("NullReferenceException", Play.Output(() => Host.Run("click RateButton")));
            Transform leaderboard = GameObject.Find("LeaderboardButton").transform;
            Assert.Equal(Vector3.zero, leaderboard.localScale);
            AndroidActivity.current = new AndroidActivity();
            // One 0.02 s step brings the leaderboard button back once an activity exists.
            Host.Wait(0.02f);
            Assert.Equal(Vector3.one, leaderboard.localScale);
            AndroidActivity.current = null;
            Host.Run("click PlayButton");
            Assert.NotNull(Object.FindObjectOfType<Player>());
        }
        finally
        {
            // Later tests need an activity, so one is restored even when an assertion fails.
            AndroidActivity.current = new AndroidActivity();
        }
    }
}
