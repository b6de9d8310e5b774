/*
 * Drives whole rounds of the game through text commands ("press", "wait", "touch", "click",
 * "hold", "show") sent to Program.Run, then checks the game's objects, gameProperties and
 * PlayerPrefs. Each test gets a fresh scene and its own temporary PlayerPrefs file from the
 * constructor, and Dispose deletes that file. Output captures what a command prints, and Shown
 * filters the "show" dump down to one object name. Test parallelization is turned off for the
 * assembly because the tests share Console.Out, the PlayerPrefs path and static gameProperties
 * fields, and some tests change those fields and restore them in finally blocks.
 */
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
        // A new empty file per test means saved keys such as HighestRecord and IsTorchEnable start
        // unset.
        PlayerPrefs.path = Path.GetTempFileName();
        Scene.Load();
        // Lets the scene's start-up run before any test inspects it.
        Run("wait 0.1");
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    static void Run(string command) { Program.Run(command); }

    // What a command prints.
    static string Output(string command)
    {
        // The previous writer is put back in finally, so a throwing command does not leave later
        // output captured.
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

    /// <summary>
    /// The lane of the cat that is next to be hit, read through the current cat's index.
    /// </summary>
    static int NextLane { get { return Game.normalCatsChannel[Game.currentCatNum]; } }

    // Presses the menu's start button and waits out the countdown.
    static void StartRound()
    {
        Run("press MainMenuPanel StartGame");
        // Long enough for the start countdown to finish; EffectsRemoveThemselves sees its first
        // number shown at 0.5 s and gone by 0.8 s.
        Run("wait 4.1");
    }

    /// <summary>
    /// Lanes 0, 1 and 2 map to x = -95, 0 and 95, all at y = -140.
    /// </summary>
    static void Tap(int lane) { Run("touch " + (-95 + 95 * lane) + " -140"); }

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

    // Waits until the results panel has slid in and its count is about to tick.
    static void WaitForTheCount()
    {
        while (GameObject.Find("GameOverPanel") == null || !Results.IsInvoking("CreateCats")) Run("wait 0.03");
    }

    [Fact]
    public void MenuOpensAtStartInTheDevicesLayout()
    {
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        Assert.False(Game.frontObjects.active);
        try
        {
            // Each tuple is a device type with the expected button offset, pause and score x
            // positions, and camera size; the four menu buttons sit at -side, -side, side, side.
            foreach (var (device, side, pause, score, size) in new[] { (2, 112, -112, 106, 284), (3, 120, -120, 102, 266) })
            {
                gameProperties.DeviceType = device;
                Scene.Load();
                Run("wait 0.03");
                Assert.Equal(new float[] { -side, -side, side, side },
                    new[] { "LeaderBoardButton", "MoreGamesButton", "RateButton", "EmailButton" }.Select(b => GameObject.Find(b).transform.localPosition.x));
                Assert.Equal(pause, Game.pauseBtnTrans.localPosition.x);
                Assert.Equal(score, Game.scoreTrans.localPosition.x);
                Assert.Equal(size, Game.backgroundCamera.orthographicSize);
            }
        }
        finally { gameProperties.DeviceType = 1; }
    }

    [Fact]
    public void TorchButtonTurnsTheSettingOverAndKeepsIt()
    {
        Assert.True(GameObject.Find("FlashLightMask").active);
        Run("press MainMenuPanel SetTorch");
        Assert.False(GameObject.Find("FlashLightMask").active);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTorchEnable"));
        // Clearing the static before reloading shows that the value is restored from the saved
        // IsTorchEnable preference.
        gameProperties.isTorchEnable = false;
        Scene.Load();
        Run("wait 0.03");
        Assert.True(gameProperties.isTorchEnable);
        Assert.False(GameObject.Find("FlashLightMask").active);
        try
        {
            gameProperties.isTorchable = false;
            Scene.Load();
            Run("wait 0.03");
            Assert.Null(GameObject.Find("FlashLightButton"));
        }
        finally { gameProperties.isTorchable = true; }
    }

    [Fact]
    public void MenuButtonsOpenTheLeaderboardAndTheLinks()
    {
        Assert.Contains("OpenURL " + gameProperties.email_link, Output("press MainMenuPanel Email"));
        Assert.Contains("OpenURL " + gameProperties.android_rate_link, Output("press MainMenuPanel Rate"));
        var menu = GameObject.Find("MainMenuPanel");
        Run("press MainMenuPanel LeaderBoard");
        Assert.Single(Shown("leaderboardPanel"));
        Run("press MainMenuPanel StartGame");
        // Calls LeaderBoard again through the kept menu reference after the round has started, and
        // there must still be exactly one leaderboard panel.
        menu.SendMessage("LeaderBoard");
        Assert.Single(Shown("leaderboardPanel"));
    }

    [Fact]
    public void HitOnTheNextLaneScoresAndMovesTheCats()
    {
        StartRound();
        foreach (var input in new[] { "touch", "click" })
        {
            var cat = Game.currentCatNum;
            var entry = gameProperties.ChannelInLevel[Game.levelNumber][Game.channelIndex];
            // Snapshot taken before the hit, so each later check is against the values from just
            // before it.
            var (kills, zombies, panel, height) = (GP.killNum, GP.zombieNum, Game.catPanel.position.y, Game.normalCats[cat].localPosition.y);
            Run(input + " " + (-95 + 95 * NextLane) + " -140");
            Assert.Equal((kills + 1, zombies + 1), (GP.killNum, GP.zombieNum));
            // A hit moves the cat panel down by one cellLength.
            Assert.Equal(panel - Game.cellLength, Game.catPanel.position.y);
            Assert.Equal(entry, Game.normalCatsChannel[cat]);
            // The hit cat takes the next channel from ChannelInLevel and is placed at x = entry *
            // cellWidth, one screenLength higher, at z = -1.
            Assert.Equal(new Vector3(entry * Game.cellWidth, height + GameController.screenLength, -1), Game.normalCats[cat].localPosition);
            Assert.Equal(Game.aimPositions[NextLane], Game.aim.transform.position);
        }
        // Counts after two hits: one of each blood and bullet hole effect, and two crashCat1.
        Assert.Equal(new[] { 1, 1, 2, 1, 1 }, new[] { "blood1", "blood2", "crashCat1", "bulletHole1", "bulletHole2" }.Select(e => Shown(e).Length));
    }

    [Fact]
    public void MissLowersZombiesAndBitesOnThatLane()
    {
        StartRound();
        // Any lane other than the cat's; for example NextLane 2 gives lane 0.
        var (lane, cat, panel) = ((NextLane + 1) % 3, Game.currentCatNum, Game.catPanel.position);
        Tap(lane);
        // A miss adds no kill and lowers the zombie count from its initial value by one.
        Assert.Equal((0, gameProperties.InitZombieNum - 1), (GP.killNum, GP.zombieNum));
        Assert.Equal((cat, panel), (Game.currentCatNum, Game.catPanel.position));
        Assert.Equal("missBite", Game.mouthAnim[lane].playing);
        // Only the missed lane's mouth plays the bite.
        Assert.Null(Game.mouthAnim[(lane + 1) % 3].playing);
    }

    [Fact]
    public void SpecialPhaseScoresEveryLaneAndHeldTouches()
    {
        StartRound();
        // At 50 s the final countdown is showing but special mode has not begun; 4 s later its
        // visuals are on.
        Run("wait 50");
        Assert.Single(Shown("finalCountNum3"));
        Assert.False(Game.isSpecialMode);
        Run("wait 4");
        Assert.True(Game.bigMouthRenderer.enabled && Game.aimLeft.active && Game.aimRight.active);
        var catLane = NextLane;
        // In special mode a tap on another lane still kills, and the blood appears at the cat's
        // lane x, not at the tapped one.
        Tap((catLane + 1) % 3);
        Assert.Equal(1, GP.killNum);
        Assert.StartsWith("blood1 at (" + (-95 + 95 * catLane) + ", ", Shown("blood1").Single());
        // Holding the middle lane for one second must keep scoring, giving more than three kills
        // in total.
        Run("hold 0 -140 1");
        Assert.True(GP.killNum > 3);
    }

    [Fact]
    public void KillMilestonesShowAndTheLastEndsTheGame()
    {
        StartRound();
        for (var i = 0; i < 50; i++) Tap(NextLane);
        Assert.Single(Shown("50killPrefab"));
        Assert.Equal(1, Game.hitCatType);
        // Runs 201 more taps for 251 in all, yet killNum stays at 250, so the last tap is not
        // counted.
        for (var i = 50; i < 251; i++) Tap(NextLane);
        Assert.Equal(250, GP.killNum);
        Run("wait 0.4");
        // The results panel appears between 0.4 s and 0.6 s after the last kill.
        Assert.Null(GameObject.Find("GameOverPanel"));
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void ResultsCountStarsAndLeadOn()
    {
        StartRound();
        Run("wait 59");
        WaitForTheCount();
        Run("wait 0.03");
        Assert.True(Results.isCountFinish);
        Run("wait 1");
        // With no kills only the first star is lit.
        Assert.Equal((true, false), (Results.stars[0].active, Results.stars[1].active));
        Run("press GameOverPanel Restart");
        Assert.Null(GameObject.Find("GameOverPanel"));
        Run("wait 4.1");
        for (var i = 0; i < 200; i++) Tap(NextLane);
        Run("wait 63");
        Assert.Equal(GP.GetScore(200).ToString(), Results.scoreText.Text);
        Assert.All(Results.stars, star => Assert.True(star.active));
        // Cutting each line at " alpha" leaves name and position, so 200 distinct lines mean 200
        // separate cats are shown.
        Assert.Equal(200, Shown("normalCat").Select(l => l.Split(" alpha")[0]).Distinct().Count());
        Run("press GameOverPanel MainMenu");
        Assert.Null(GameObject.Find("GameOverPanel"));
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
    }

    [Fact]
    public void PauseOpensOnePanelThenResumesOrOpensTheMenu()
    {
        // Pausing the application while still in the menu must not open a pause panel that is
        // counted later.
        Run("press * OnApplicationPause");
        StartRound();
        Run("press GameController PauseGame");
        // Two PauseGame presses and an application pause together still leave just one PausePanel,
        // and the timer does not move while it is open.
        Run("press GameController PauseGame");
        Run("press * OnApplicationPause");
        var timer = Game.gameTimer;
        Run("wait 1");
        Assert.Single(Shown("PausePanel"));
        Assert.Equal(timer, Game.gameTimer);
        Run("press PausePanel ResumeGame");
        Run("wait 0.1");
        Assert.Empty(Shown("PausePanel"));
        // After resuming, the timer counts down again.
        Assert.True(Game.gameTimer < timer);
        Run("press GameController PauseGame");
        Run("press PausePanel MainMenu");
        // Going to the menu from pause removes every cat tagged normalCat.
        Assert.Empty(GameObject.FindGameObjectsWithTag("normalCat"));
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        Assert.Null(GameObject.Find("PausePanel"));
    }

    [Fact]
    public void BestRecordKeepsTheHigherScoreAcrossStarts()
    {
        StartRound();
        Tap(NextLane);
        Tap(NextLane);
        Run("wait 61");
        Assert.Equal(GP.GetScore(2), PlayerPrefs.GetInt("HighestRecord"));
        Scene.Load();
        Run("wait 0.03");
        StartRound();
        // The second round scores less than the first, so the stored record must keep the two-kill
        // score.
        Tap(NextLane);
        Run("wait 61");
        Assert.Equal(GP.GetScore(2), PlayerPrefs.GetInt("HighestRecord"));
    }

    [Fact]
    public void EffectsRemoveThemselves()
    {
        Run("press MainMenuPanel StartGame");
        Run("wait 0.5");
        Assert.Single(Shown("startCountNum3"));
        Run("wait 0.3");
        Assert.Empty(Shown("startCountNum3"));
        Run("wait 3.3");
        Tap(NextLane);
        Run("wait 0.9");
        Assert.Single(Shown("blood1"));
        Run("wait 0.2");
        Assert.Empty(Shown("blood1"));
    }

    [Fact]
    public void BackgroundScrollsInTheMenuAndInPlay()
    {
        var material = Game.backgroundRenderer.material;
        var offset = material.mainTextureOffset.y;
        Run("wait 0.03");
        // The background texture offset decreases over time, both in the menu and during play.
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
        // A hit right after a miss does not count; after 0.5 s the same hit does.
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
        for (var i = 0; i < 7; i++) Tap(NextLane);
        // Seven kills, then waiting until the results count is about to tick so that Skip
        // interrupts it.
        Run("wait 59.5");
        WaitForTheCount();
        Run("press GameOverPanel Skip");
        Assert.Equal(GP.GetScore(7).ToString(), Results.scoreText.Text);
        // Skip must show the final score and all seven cat heads at once.
        Assert.Equal(7, Shown("catHead1").Select(l => l.Split(" alpha")[0]).Distinct().Count());
        Run("wait 1.1");
        // About a second after the skip, the menu panel has settled at y = -100.
        Assert.Equal(-100, Results.menuPanel.transform.localPosition.y);
    }
}
