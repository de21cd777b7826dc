using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host, as a new user would.
/// </summary>
static class Play
{
    public static void Home(RuntimePlatform platform = RuntimePlatform.WindowsEditor)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Host.Start(platform);
    }

    /// <summary>
    /// Loads Game with the first tiles queued (0 flat, 1 pit, 2 enemy) before the map starts.
    /// </summary>
    public static Player Game(params int[] tiles)
    {
        Home();
        Host.Run("click PlayButton");
        UnityEngine.Object.FindObjectOfType<MapController>().mapIndices = new List<int>(tiles);
        Host.Wait(0.02f);
        return Player.GetInstance();
    }

    /// <summary>
    /// Walks right until the player dies, then releases D.
    /// </summary>
    public static void WalkToDeath(Player player)
    {
        Host.Run("down D");
        for (int frames = 0; player.gameObject.activeSelf && frames < 300; frames++)
        {
            Host.Wait(0.02f);
        }
        Host.Run("up D");
        Assert.False(player.gameObject.activeSelf);
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
