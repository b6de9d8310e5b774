// The engine's part of loading the game's scene: it builds the scene's objects and its prefabs in code,
// with blank placeholder art (a Renderer with no texture).
using System;
using UnityEngine;

public static class Scene
{
    // Empties the world, then builds what the game's scene holds.
    public static void Load()
    {
        // Reset comes first so that a second Load leaves no old objects or prefabs behind.
        // BuildPrefabs must run before normalCatPref is read, because that line indexes the table
        // directly and would throw on a missing key.
        Engine.Reset();
        BuildPrefabs();
        // The camera is tagged so Camera.main finds it. Its z of -1000 puts ray origins in front
        // of the lane boxes at z 0, which the collider test needs.
        Make("Main Camera", null, 0, 0, -1000, "MainCamera").AddComponent<Camera>();
        Make("gameProperties", null, 0, 0, 0, "gameProperties").AddComponent<gameProperties>();

        var controller = Make("GameController", null, 0, 0, 0, "GameController");
        controller.AddComponent<AudioSource>();
        var game = controller.AddComponent<GameController>();
        game.backgroundRenderer = Sprite("Background", null, 0, 0, 200).renderer;
        game.backgroundCamera = Make("BackgroundCamera", null, 0, 0, -1000).AddComponent<Camera>();
        game.catPanel = Make("CatPanel", null, 0, 0, 0).transform;
        game.normalCatPref = (GameObject)Resources.table["Prefabs/normalCat"];
        // Effect registers a prefab and returns it, so these arrays hold prefabs, not objects in
        // the world.
        game.bloods = new[] { Effect("blood1"), Effect("blood2") };
        game.crashCats = new GameObject[5];
        // This makes crashCat1 through crashCat5.
        for (var i = 0; i < game.crashCats.Length; i++) game.crashCats[i] = Effect("crashCat" + (i + 1));
        game.bulletHoles = new[] { Effect("bulletHole1"), Effect("bulletHole2") };

        game.frontObjects = Make("frontObjects", null, 0, 0, 0);
        var front = game.frontObjects.transform;
        // Make sets the parent before the local position, so these coordinates are relative to
        // frontObjects. In the same way, KillText at local z -1 under Score at (100, 300, -1) ends
        // up at world (100, 300, -2).
        game.aim = Sprite("aim", front, 0, -140, -120);
        game.aimLeft = Sprite("aimLeft", front, -95, -140, -120);
        game.aimRight = Sprite("aimRight", front, 95, -140, -120);
        game.timerText = Text("Timer", front, 0, 300, "60");
        game.pauseBtnTrans = Sprite("PauseButton", front, -100, 300, -1).transform;
        game.scoreTrans = Make("Score", front, 100, 300, -1).transform;
        game.killText = Text("KillText", game.scoreTrans, 0, 0, "0");
        game.failedAudio = Make("FailedAudio", null, 0, 0, 0).AddComponent<AudioSource>();

        game.mouthRenderer = new Renderer[3];
        game.mouthAnim = new Animation[3];
        game.aimsCollider = new Collider[3];
        for (var i = 0; i < 3; i++)
        {
            // Lane i sits at x = -95 + 95i, which is -95, 0 and 95 for i = 0, 1 and 2. These match
            // the x of aimLeft, aim and aimRight.
            var mouth = Sprite("Mouth" + i, null, -95 + 95 * i, -250, -10);
            game.mouthRenderer[i] = mouth.renderer;
            game.mouthAnim[i] = mouth.AddComponent<Animation>();
            var lane = Make("Lane" + i, null, -95 + 95 * i, 0, 0);
            game.aimsCollider[i] = lane.AddComponent<Collider>();
            // The box is 90 wide, so a point hits lane i when it is within 45 of the lane's x. For
            // example, "click 50 0" misses lane 1 (|50 - 0| = 50) and hits lane 2 (|50 - 95| =
            // 45).
            game.aimsCollider[i].size = new Vector3(90, 680, 10);
            // The index tells the lane's controller which of the three lanes it is.
            lane.AddComponent<MouseController>().index = i;
        }
        game.bigMouthRenderer = Sprite("BigMouth", null, 0, -250, -10).renderer;
    }

    static void BuildPrefabs()
    {
        // Each lambda runs only when Instantiate makes a copy. The children it creates belong to
        // that copy and are new live objects each time.
        Prefab("MainMenuPanel", panel =>
        {
            panel.AddComponent<Renderer>();
            var menu = panel.AddComponent<mainMenuController>();
            menu.startBtn = Sprite("StartButton", panel.transform, 0, -60, -1);
            menu.leaderBoardBtnTrans = Sprite("LeaderBoardButton", panel.transform, -100, -160, -1).transform;
            menu.alvoLorBtnTrans = Sprite("MoreGamesButton", panel.transform, -100, -220, -1).transform;
            menu.rateBtnTrans = Sprite("RateButton", panel.transform, 100, -160, -1).transform;
            menu.emailBtnTrans = Sprite("EmailButton", panel.transform, 100, -220, -1).transform;
            menu.flashLightBtn = Sprite("FlashLightButton", panel.transform, 0, -280, -1);
            // The mask is a child of the flashlight button, not of the panel.
            menu.flashLightMask = Sprite("FlashLightMask", menu.flashLightBtn.transform, 0, 0, -1);
        });
        Prefab("PausePanel", panel =>
        {
            panel.AddComponent<Renderer>();
            panel.AddComponent<PauseInGameController>();
        });
        Prefab("GameOverPanel", panel =>
        {
            panel.AddComponent<Renderer>();
            panel.AddComponent<AudioSource>();
            var results = panel.AddComponent<PausePanelController>();
            results.scorePanel = Sprite("ScorePanel", panel.transform, 0, 400, -20);
            results.scoreText = Text("ScoreText", results.scorePanel.transform, 0, 0, "0");
            results.zombiePanel = Sprite("ZombiePanel", panel.transform, 0, -400, 20);
            results.menuPanel = Sprite("MenuPanel", panel.transform, 0, -400, -15);
            results.menuText = Text("MenuText", results.menuPanel.transform, -60, 0, "Menu");
            results.restartText = Text("RestartText", results.menuPanel.transform, 60, 0, "Restart");
            results.stars = new GameObject[5];
            results.zombie = new GameObject[5];
            for (var i = 0; i < 5; i++)
            {
                // Five stars and five zombies are placed 50 apart, from x -100 to 100.
                results.stars[i] = Sprite("Star" + (i + 1), results.scorePanel.transform, -100 + 50 * i, 80, -1);
                results.zombie[i] = Sprite("Zombie" + (i + 1), results.zombiePanel.transform, -100 + 50 * i, 0, -1);
            }
            results.starClip = new AudioClip { name = "star" };
            results.horayClip = new AudioClip { name = "horay" };
        });
        // startCountNum1 to 4 and finalCountNum1 to 4 all use the same build step.
        for (var n = 1; n <= 4; n++)
        {
            Prefab("startCountNum" + n, CountEffect);
            Prefab("finalCountNum" + n, CountEffect);
        }
        // This makes 50killPrefab, 100killPrefab, and so on up to 250killPrefab, five prefabs in
        // all.
        for (var kills = 50; kills <= 250; kills += 50) Prefab(kills + "killPrefab", CountEffect);
        Prefab("normalCat", cat =>
        {
            cat.tag = "normalCat";
            cat.AddComponent<Renderer>();
            // Each cat copy is set playing "run_cat1" as soon as it is instantiated.
            cat.AddComponent<PackedSprite>().PlayAnim("run_cat1");
        });
        for (var n = 1; n <= 3; n++) Prefab("catHead" + n, head => head.AddComponent<Renderer>());
        Prefab("leaderboardPanel", panel => panel.AddComponent<Renderer>());
    }

    static void CountEffect(GameObject number)
    {
        number.AddComponent<Renderer>();
        number.AddComponent<startCountEffect>().lifeTime = 0.5f;
    }

    static GameObject Effect(string name)
    {
        return Prefab(name, effect =>
        {
            effect.AddComponent<Renderer>();
            effect.AddComponent<bloodEffectController>();
        });
    }

    /// <summary>
    /// The two-argument constructor does not add the prefab to the live list, so it never takes
    /// part in frames or Find. Registering a name a second time replaces the earlier prefab in the
    /// table.
    /// </summary>
    static GameObject Prefab(string name, Action<GameObject> build)
    {
        var prefab = new GameObject(name, build);
        Resources.table["Prefabs/" + name] = prefab;
        return prefab;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
    {
        // The tag defaults to "Untagged", matching a new GameObject's own default.
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static GameObject Sprite(string name, Transform parent, float x, float y, float z)
    {
        var sprite = Make(name, parent, x, y, z);
        sprite.AddComponent<Renderer>();
        return sprite;
    }

    static SpriteText Text(string name, Transform parent, float x, float y, string text)
    {
        // Labels are always placed at local z -1, one unit in front of their parent.
        var label = Make(name, parent, x, y, -1).AddComponent<SpriteText>();
        label.Text = text;
        return label;
    }
}
