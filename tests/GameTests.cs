using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start's own commands on a freshly loaded scene.
public class GameTests : IDisposable
{
    public GameTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Scene.Load();
        Run("wait 0.1");
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    static void Run(string command) { Program.Run(command); }

    // What a command prints.
    static string Output(string command)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Run(command); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // The lines of the screen dump for the objects of that name.
    static string[] Shown(string name) { return Output("show").Split('\n').Where(l => l.StartsWith(name + " at ")).ToArray(); }

    static GameController Game { get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); } }

    static gameProperties GP { get { return Game.GP; } }

    static PausePanelController Results { get { return GameObject.Find("GameOverPanel").GetComponent<PausePanelController>(); } }

    static int NextLane { get { return Game.normalCatsChannel[Game.currentCatNum]; } }

    // Presses the menu's start button and waits out the countdown.
    static void StartRound()
    {
        Run("press MainMenuPanel StartGame");
        Run("wait 4.1");
    }

    static void Tap(int lane) { Run("touch " + (-95 + 95 * lane) + " -140"); }

    // A tap on the next cat's lane, then a frame for the cats to settle.
    static void Hit()
    {
        Tap(NextLane);
        Run("wait 0.03");
    }

    [Fact]
    public void RoundRunsFromTheMenuToTheResults()
    {
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        StartRound();
        Assert.Null(GameObject.Find("MainMenuPanel"));
        Tap(NextLane);
        Assert.Equal(1, GP.killNum);
        Run("wait 61");
        Assert.Equal(GP.GetScore(1).ToString(), Results.scoreText.Text);
        Assert.Equal(GP.GetScore(1), PlayerPrefs.GetInt("HighestRecord"));
    }

    [Fact]
    public void BackgroundScrollsInTheMenuAndInPlay()
    {
        var material = Game.backgroundRenderer.material;
        var offset = material.mainTextureOffset.y;
        Run("wait 0.03");
        Assert.True(material.mainTextureOffset.y < offset);
        StartRound();
        offset = material.mainTextureOffset.y;
        Run("wait 0.03");
        Assert.True(material.mainTextureOffset.y < offset);
    }

    [Fact]
    public void MissHoldsTheShotForHalfASecond()
    {
        StartRound();
        Tap((NextLane + 1) % 3);
        Tap(NextLane);
        Assert.Equal(0, GP.killNum);
        Run("wait 0.5");
        Tap(NextLane);
        Assert.Equal(1, GP.killNum);
    }

    [Fact]
    public void SkipEndsTheCountAtOnce()
    {
        StartRound();
        for (var i = 0; i < 7; i++) Hit();
        Run("wait 59.5");
        while (GameObject.Find("GameOverPanel") == null || !Results.IsInvoking("CreateCats")) Run("wait 0.03");
        Run("press GameOverPanel Skip");
        Assert.Equal(GP.GetScore(7).ToString(), Results.scoreText.Text);
        Assert.Equal(7, Shown("catHead1").Select(l => l.Split(" alpha")[0]).Distinct().Count());
        Run("wait 1.1");
        Assert.Equal(-100, Results.menuPanel.transform.localPosition.y);
    }
}
