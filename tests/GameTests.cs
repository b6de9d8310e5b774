using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start's own commands on a freshly loaded scene.
public class RoundTests : IDisposable
{
    public RoundTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Scene.Load();
        Program.Run("wait 0.1");
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    static GameController Game { get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); } }

    static gameProperties GP { get { return Game.GP; } }

    // Presses the menu's start button and waits out the countdown.
    static void StartRound()
    {
        Program.Run("press MainMenuPanel StartGame");
        Program.Run("wait 4.1");
    }

    static void Tap(int lane) { Program.Run("touch " + (-95 + 95 * lane) + " -140"); }

    static int NextLane { get { return Game.normalCatsChannel[Game.currentCatNum]; } }

    [Fact]
    public void RoundRunsFromTheMenuToTheResults()
    {
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        StartRound();
        Assert.Null(GameObject.Find("MainMenuPanel"));
        Tap(NextLane);
        Assert.Equal(1, GP.killNum);
        Program.Run("wait 61");
        var results = GameObject.Find("GameOverPanel").GetComponent<PausePanelController>();
        Assert.Equal(GP.GetScore(1).ToString(), results.scoreText.Text);
        Assert.Equal(GP.GetScore(1), PlayerPrefs.GetInt("HighestRecord"));
    }
}
