/*
 * Plays runs in the Game scene on the editor platform with keyboard input, each built by Play.Game
 * from a queued tile list where 0 is flat, 1 a pit and 2 an enemy. Time moves only through
 * Host.Wait, mostly in 0.02 s frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The run in the Game scene, on the editor platform.
/// </summary>
public class RunTests
{
    [Fact]
    public void KeyboardWalksAndJumpsFromTheGroundOnlyWhileTheCameraFollows()
    {
        Player player = Play.Game(0, 0, 0, 0);
        Host.Run("down D");
        Host.Wait(2);
        Host.Run("up D");
        Host.Wait(0.1f);
        float x = player.transform.position.x;
        // Two seconds of D carry the player 9 to 10.5 units, a walk of about 4.5 to 5.25 units a
        // second; the camera matches its x exactly.
        Assert.InRange(x, 9, 10.5f);
        Assert.Equal(x, Camera.main.transform.position.x);
        Assert.Equal(Localization.GetText("Distance") + player.distance, Play.Text("DistanceText"));
        Host.Wait(0.5f);
        // Releasing D stops the player at once: half a second later x has not changed.
        Assert.Equal(x, player.transform.position.x);

        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Host.Run("press Space");
        Host.Wait(0.02f);
        // A press gives upward speed within one frame; holding Space for 0.3 s then lifts the
        // player above y 0.
        Assert.True(body.velocity.y > 0);
        Host.Run("down Space");
        Host.Wait(0.3f);
        Host.Run("up Space");
        Assert.True(player.transform.position.y > 0);
        // Falling with ground within the ray's reach: no jump.
        while (body.velocity.y >= 0 || player.transform.position.y > 1)
        {
            Host.Wait(0.02f);
        }
        // Pressing Space while falling must add no lift, so the speed one frame later is lower
        // still.
        float falling = body.velocity.y;
        Host.Run("press Space");
        Host.Wait(0.02f);
        Assert.True(body.velocity.y < falling);

        player.transform.position = new Vector3(-3, -0.5f, 0);
        Host.Wait(0.02f);
        // Left of the origin the camera stays at x 0.
        Assert.Equal(0, Camera.main.transform.position.x);
    }

    [Fact]
    public void AHeldJumpClearsThePit()
    {
        Player player = Play.Game(0, 0, 1, 0);
        Host.Run("down D");
        // At that speed, 1.4 s puts the player near x 6.3 to 7.4, short of the pit tile centred at
        // 10, before a 0.4 s held jump.
        Host.Wait(1.4f);
        Host.Run("down Space");
        Host.Wait(0.4f);
        Host.Run("up Space");
        Host.Wait(2);
        Assert.True(player.gameObject.activeSelf);
        Assert.InRange(player.transform.position.x, 15, 20);
    }

    [Fact]
    public void MapMakesTilesAheadLinksThemAndRecyclesBehind()
    {
        Player player = Play.Game(0, 0, 1);
        MapController maps = Object.FindObjectOfType<MapController>();
        Map current = maps.currentMap;
        // The second queued tile becomes current at x 0, with the first to its left at -10 and the
        // third to its right at 10, linked both ways.
        Assert.Equal(new[] { "FlatTile", "FlatTile", "PitTile" }, new[] { current.name, current.left.name, current.right.name });
        Assert.Equal((-10f, 10f), (current.left.transform.position.x, current.right.transform.position.x));
        Assert.Same(current, current.right.left);
        Assert.Same(current, current.left.right);
        Host.Wait(0.02f);
        // Tile colors are set after a frame, from GameManager.mapColors.
        Assert.Contains(current.GetComponentsInChildren<SpriteRenderer>()[0].color, GameManager.instance.mapColors);

        Host.Run("down D");
        Host.Wait(1.2f);
        // After 1.2 s, about 5.4 to 6.3 units in, current has moved on. The tiles now stand at 0,
        // 10 and 20: the one at -10 is gone and a new one leads.
        Assert.Same(current.right, maps.currentMap);
        Assert.Equal(new[] { 0f, 10f, 20f }, Object.FindObjectsOfType<Map>().Select(map => map.transform.position.x).OrderBy(x => x));
    }

    [Fact]
    public void ParallaxDriftsWithTheCamera()
    {
        Play.Game(0, 0, 0, 0);
        MapController maps = Object.FindObjectOfType<MapController>();
        maps.parallax = 0.5f;
        Host.Run("down D");
        Host.Wait(1);
        // With parallax 0.5 the map layer sits at half the camera's x, equal to three decimals.
        Assert.Equal(Camera.main.transform.position.x * 0.5f, maps.transform.position.x, 3);

        maps.smooth = 5;
        Host.Wait(1);
        Host.Run("up D");
        Host.Wait(2);
        // With smooth set to 5 the check is looser, to one decimal, after two seconds standing
        // still.
        Assert.Equal(Camera.main.transform.position.x * 0.5f, maps.transform.position.x, 1);
    }

    [Fact]
    public void EnemyPatrolsBetweenItsStartAndTargetXFlippingItsSprite()
    {
        Play.Game(0, 0, 2);
        Enemy enemy = Object.FindObjectOfType<Enemy>();
        var xs = new List<float>();
        var flips = new HashSet<bool>();
        for (int i = 0; i < 200; i++)
        {
            Host.Wait(0.02f);
            xs.Add(enemy.transform.localPosition.x);
            flips.Add(enemy.GetComponent<SpriteRenderer>().flipX);
        }
        // Over 4 s of frames the local x spans from about -2 to about 1, and flipX takes both
        // values, so the enemy faced both ways.
        Assert.InRange(xs.Min(), -2.1f, -1.9f);
        Assert.InRange(xs.Max(), 1, 1.1f);
        Assert.Equal(2, flips.Count);
    }

    [Fact]
    public void FallingIntoThePitDiesAndOffersARevive()
    {
        Player player = Play.Game(0, 0, 1);
        Play.WalkToDeath(player);
        // Death in the pit leaves the player below dieHeight; the revive panel opens only about a
        // second later.
        Assert.True(player.transform.position.y < player.dieHeight);
        Assert.NotNull(GameObject.Find("DieEffect(Clone)"));
        Assert.Null(GameObject.Find("RevivePanel"));
        Host.Wait(1.02f);
        Assert.NotNull(GameObject.Find("RevivePanel"));
    }

    [Fact]
    public void TouchingAnEnemyDiesAndAfterTheLastReviveGoesStraightToGameOver()
    {
        Player player = Play.Game(0, 0, 2);
        // With every revive used up, the delayed panel is GameOverPanel instead; the enemy death
        // happens at ground level, y -1 to 0.
        GameController.GetInstance().reviveCount = GameManager.instance.maxReviveCount;
        Play.WalkToDeath(player);
        Assert.InRange(player.transform.position.y, -1, 0);
        Host.Wait(1.02f);
        Assert.Null(GameObject.Find("RevivePanel"));
        Assert.NotNull(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void CountdownRunsFiveToOneThenEndsTheGame()
    {
        Play.WalkToDeath(Play.Game(0, 0, 1));
        Host.Wait(1.02f);
        var shown = new List<string>();
        // Only changes of the countdown text are kept, so each number appears once; 1000 caps the
        // list.
        while (GameObject.Find("RevivePanel") != null && shown.Count < 1000)
        {
            string text = Play.Text("Countdown");
            if (shown.Count == 0 || shown[shown.Count - 1] != text)
            {
                shown.Add(text);
            }
            Host.Wait(0.02f);
        }
        Assert.Equal(new[] { "5", "4", "3", "2", "1" }, shown);
        Assert.NotNull(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void ReviveStandsThePlayerOnTheLastBlockBlinkingWithInputFrozen()
    {
        Player player = Play.Game(0, 0, 1);
        Play.WalkToDeath(player);
        Host.Wait(1.02f);
        // D is held before reviving to show that input stays frozen while the player blinks with
        // its first child hidden.
        Host.Run("down D");
        Host.Run("click ReviveButton");
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(1, GameController.GetInstance().reviveCount);
        Assert.False(player.transform.GetChild(0).gameObject.activeSelf);
        Host.Wait(2.5f);
        // The player stands at x 6.7 to 7, y -0.5, before the pit, and resumes walking with D once
        // the first child shows again, about 3 s in.
        Assert.InRange(player.transform.position.x, 6.7f, 7);
        Assert.Equal(-0.5f, player.transform.position.y, 3);
        Assert.False(player.move);
        Host.Wait(0.6f);
        Assert.True(player.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(player.move);
    }

    [Fact]
    public void AnEnemyTouchedWhileBlinkingVanishes()
    {
        Player player = Play.Game(0, 0, 2);
        GameObject enemy = Object.FindObjectOfType<Enemy>().gameObject;
        Play.WalkToDeath(player);
        Host.Wait(1.02f);
        Host.Run("click ReviveButton");
        Host.Wait(2);
        Assert.True(player.gameObject.activeSelf);
        // Touching the enemy while blinking hides the enemy and leaves the player alive.
        Assert.False(enemy.activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1000, false)]
    public void GameOverSavesTheScoreAndABestOnlyWhenHigher(int best, bool newRecord)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("BEST_SCORE", best);
        // Host.Start is called directly because Play.Home would delete the best score set above.
        Host.Start(RuntimePlatform.WindowsEditor);
        Host.Run("click PlayButton");
        Object.FindObjectOfType<MapController>().mapIndices = new List<int> { 0, 0, 1 };
        Player player = Player.GetInstance();
        Play.WalkToDeath(player);
        Host.Wait(1.02f);
        // Cancel turns down the revive, which ends the run and saves the score.
        Host.Run("click CancelButton");
        Host.Wait(0.1f);
        int score = player.distance;
        Assert.Equal(score, PlayerPrefs.GetInt("SCORE", -1));
        Assert.Equal(newRecord ? score : best, PlayerPrefs.GetInt("BEST_SCORE", -1));
        // PLAY is 1 after this single run, and NewRecord shows only when the score beats the
        // stored best.
        Assert.Equal(1, PlayerPrefs.GetInt("PLAY", 0));
        Assert.Equal(newRecord, GameObject.Find("NewRecord") != null);
        Assert.Equal((score.ToString(), (newRecord ? score : best).ToString()), (Play.Text("ScoreText"), Play.Text("BestText")));
    }
}
