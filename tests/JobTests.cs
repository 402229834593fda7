/*
 * Drives the game through Program's text commands and checks what Program.Show prints. Each test
 * passes Play.Run a folder from Play.Folder, sometimes seeded with a PlayerData, plus a script of
 * wait, click, type and show lines. Play.Shows gives one dictionary per show, looked up by object
 * path, where a missing key means the object was inactive. Play.Numbers reads the numbers printed
 * after a label, and Play.Saved reads back the stored choices.
 */
using System.Collections.Generic;

/// <summary>One test a job of shared/JOBS.md, run from the lines a player's clicks send.</summary>
public class JobTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TitleScreenEquipsSavedGearAndShowsTheIntro(bool haveTutorial)
    {
        // Saves Frost (sword 2), Chain (rope 1) and a record of 100, so both items are unlocked.
        string folder = Play.Folder(new PlayerData { HaveTutorial = haveTutorial, SwordIndex = 2, RopeIndex = 1, HeightRecord = 100 });
        // Shows after 1 s, while the opening is still moving, and again after 4 s, when it has
        // ended.
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(folder,
            "wait 1", "show", "wait 3", "RopePage.ShowRopePage", "wait 1", "show"));

        Dictionary<string, string> sinking = shows[0], done = shows[1];
        float cameraY = Play.Numbers(sinking["Camera"], "pos")[1];
        // The camera starts at y -16 in World and ends at cameraPosUW's -18, so after one second
        // it must be partway.
        Assert.InRange(cameraY, -17.9f, -16.1f);
        // Likewise the name sprite, which moves from World's 100 toward 103.
        Assert.InRange(Play.Numbers(sinking["UnderWallCanvas/Name"], "pos")[1], 100.1f, 102.9f);
        // The start button stays hidden while the opening plays.
        Assert.False(sinking.ContainsKey("UnderWallCanvas/StartBtn"));

        Assert.Contains("pos (0.00, -18.00, -10.00) angles (-30.00, 0.00, 0.00)", done["Camera"]);
        // The name ends fully clear, with its SpriteRenderer colour at (0, 0, 0, 0).
        Assert.Contains("pos (0.00, 103.00, 0.00) color (0.00, 0.00, 0.00, 0.00)", done["UnderWallCanvas/Name"]);
        Assert.True(done.ContainsKey("UnderWallCanvas/StartBtn"));
        Assert.True(done.ContainsKey("Player/Frost"));
        Assert.False(done.ContainsKey("Player/Thorn"));
        Assert.Contains("text \"Chain\"", done["RopePage/RopeName"]);
        // The tutorial prompt shows only when no tutorial has been saved.
        Assert.Equal(!haveTutorial, done.ContainsKey("TutorialPage"));
    }

    [Fact]
    public void StartButtonPulses()
    {
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(Play.Folder(),
            "wait 3", "show", "wait 1", "show", "wait 1.7", "show"));

        // Shows at 3 s, 4 s and 5.7 s. The button's alpha is middling, near full, then low, and
        // its x scale is near 1.2 at 4 s and just above 1 at 5.7 s.
        float[] alpha = new float[3], scale = new float[3];
        for (int i = 0; i < 3; i++)
        {
            alpha[i] = Play.Numbers(shows[i]["UnderWallCanvas/StartBtn"], "color")[3];
            scale[i] = Play.Numbers(shows[i]["UnderWallCanvas/StartBtn"], "scale")[0];
        }
        Assert.InRange(alpha[0], 0.3f, 0.6f);
        Assert.InRange(alpha[1], 0.9f, 1f);
        Assert.InRange(alpha[2], 0.1f, 0.4f);
        Assert.InRange(scale[1], 1.18f, 1.2f);
        Assert.InRange(scale[2], 1.02f, 1.08f);
    }

    [Fact]
    public void StartingTheGameLaunchesThePlayer()
    {
        // StartGame is clicked at 4 s, once the opening has ended; the shows come 0.5 s and 2 s
        // after it.
        string output = Play.Run(Play.Folder(), "wait 4", "UnderWorldPage.StartGame", "wait 0.5", "show", "wait 1.5", "show");
        List<Dictionary<string, string>> shows = Play.Shows(output);

        Dictionary<string, string> climbing = shows[0], playing = shows[1];
        Assert.False(climbing.ContainsKey("UnderWallCanvas"));
        Assert.True(climbing.ContainsKey("Canvas_Game"));
        // Half a second in, the player is between its start and playHeight 10, and the camera's x
        // angle is between cameraAngleUW's -30 and cameraAngleGP's 10.
        Assert.InRange(Play.Numbers(climbing["Player"], "pos")[1], -19f, 10f);
        Assert.InRange(Play.Numbers(climbing["Camera"], "angles")[0], -29f, 9f);
        Assert.False(climbing.ContainsKey("GameControl"));

        // The game must have printed GAME START somewhere in the output.
        Assert.Contains("GAME START", output);
        Assert.True(playing.ContainsKey("GameControl"));
        Assert.True(playing.ContainsKey("Ground"));
        Assert.Contains("angles (10.00, 0.00, 0.00)", playing["Camera"]);
        Assert.Contains("angles (50.00, -30.00, 0.00)", playing["Light"]);
        float[] player = Play.Numbers(playing["Player"], "pos"), camera = Play.Numbers(playing["Camera"], "pos");
        // CameraFollow keeps a fixed offset. Following from cameraPosUW (0, -18, -10) with the
        // player at y -20 would give exactly this: y of player + 2 and z of -10.
        Assert.Equal(player[1] + 2, camera[1], 0.01f);
        Assert.Equal(-10, camera[2]);
    }

    [Fact]
    public void SwordPickerShowsSwordsAndSavesTheLastUnlockedOne()
    {
        // A record of 60 opens Thorn and Ember, whose unlock heights are 0 and 50, and leaves
        // Frost, at 100, locked.
        string folder = Play.Folder(new PlayerData { HeightRecord = 60 });
        // Turns right from Thorn to Ember, then to locked Frost, closes, reopens, and closes
        // again.
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(folder,
            "wait 0.1", "SwordPage.ShowSwordPage", "wait 1", "SwordPage.TurnRight", "wait 1", "show",
            "SwordPage.TurnRight", "wait 1", "show", "SwordPage.HideSwordPage", "wait 0.2", "SwordPage.ShowSwordPage", "wait 1", "show",
            "SwordPage.HideSwordPage", "wait 1", "show"));

        Dictionary<string, string> ember = shows[0], frost = shows[1], reopened = shows[2], closed = shows[3];
        Assert.Contains("color (1.00, 0.40, 0.10, 1.00) fill 1.00 sprite Ember", ember["SwordPage/SwordMain"]);
        Assert.Contains("text \"Ember\"", ember["SwordPage/SwordNameText"]);
        Assert.Contains("text \"Burns what it cuts\" color (1.00, 1.00, 1.00, 1.00)", ember["SwordPage/SwordAdditionText"]);
        // Ember's bars have grown from the 60 high that World gives each bar.
        Assert.Contains("size (40.00, 120.00)", ember["SwordPage/SimplePropertyTrans/CutExcludeP"]);
        Assert.Contains("size (40.00, 132.00)", ember["SwordPage/SimplePropertyTrans/CutForceP"]);
        Assert.Contains("size (40.00, 132.00)", ember["SwordPage/SimplePropertyTrans/CutLossP"]);
        Assert.False(ember.ContainsKey("SwordPage/Lock"));

        Assert.Contains("text \"Frost\"", frost["SwordPage/SwordNameText"]);
        // A locked sword shows its unlock height on the lock.
        Assert.Contains("text \"100\"", frost["SwordPage/Lock/LockText"]);
        // Closing on a locked sword falls back to the last unlocked one, Ember.
        Assert.Contains("text \"Ember\"", reopened["SwordPage/SwordNameText"]);

        Assert.False(closed.ContainsKey("SwordPage"));
        Assert.True(closed.ContainsKey("Player/Ember"));
        Assert.False(closed.ContainsKey("Player/Frost"));
        // The save holds Ember's index 1 after closing.
        Assert.Equal(1, Play.Saved(folder).SwordIndex);
    }

    [Theory]
    [InlineData("SwordPage", "cutExcludeTextTrans", "pos (300.00, 112.50, 0.00)")]
    [InlineData("RopePage", "SpeedTextTrans", "pos (150.00, 0.00, 0.00)")]
    public void PropertyTextsOpenAtTheBarTipsAndStopTheSpin(string page, string text, string tip)
    {
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(Play.Folder(),
            "wait 0.1", page + ".Show" + page, "wait 1",
            page + ".ShowPropertyText", "wait 0.5", "show", "wait 0.5", "show", page + ".TurnRight", "wait 0.5", "show"));

        // While the text is open, the bar centre's line must not change, meaning the spin has
        // stopped; after TurnRight the text is gone and the line changes.
        string spin = page + "/SimplePropertyTrans";
        Assert.Contains(tip, shows[0][page + "/" + text]);
        Assert.Equal(shows[0][spin], shows[1][spin]);
        Assert.False(shows[2].ContainsKey(page + "/" + text));
        Assert.NotEqual(shows[1][spin], shows[2][spin]);
    }

    [Fact]
    public void RopePickerShowsRopesAndSavesTheLastUnlockedOne()
    {
        // A record of 60 opens Hemp and Chain, at 0 and 50, and leaves Vine locked at 100.
        string folder = Play.Folder(new PlayerData { HeightRecord = 60 });
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(folder,
            "wait 0.1", "RopePage.ShowRopePage", "wait 1", "show", "RopePage.TurnRight", "wait 1", "show",
            "RopePage.TurnRight", "wait 1", "show", "RopePage.HideRopePage", "wait 0.2", "RopePage.ShowRopePage", "wait 1", "show",
            "RopePage.HideRopePage", "wait 1", "show"));

        Dictionary<string, string> hemp = shows[0], chain = shows[1], vine = shows[2];
        Assert.Contains("text \"Hemp\"", hemp["RopePage/RopeName"]);
        Assert.Contains("color (0.80, 0.60, 0.30, 1.00)", hemp["RopePage/RopeMain"]);
        Assert.Contains("size (40.00, 120.00)", hemp["RopePage/SimplePropertyTrans/LengthP"]);
        Assert.Contains("size (40.00, 120.00)", hemp["RopePage/SimplePropertyTrans/SpeedP"]);
        Assert.Contains("size (40.00, 120.00)", hemp["RopePage/SimplePropertyTrans/ForceP"]);
        Assert.Contains("size (40.00, 140.00)", hemp["RopePage/SimplePropertyTrans/ControlP"]);

        Assert.Contains("text \"Chain\"", chain["RopePage/RopeName"]);
        Assert.Contains("color (0.60, 0.60, 0.70, 1.00)", chain["RopePage/RopeMain"]);
        Assert.False(chain.ContainsKey("RopePage/Lock"));

        Assert.Contains("text \"Vine\"", vine["RopePage/RopeName"]);
        Assert.Contains("text \"100\"", vine["RopePage/Lock/LockText"]);
        // Reopening after closing on locked Vine returns to Chain.
        Assert.Contains("text \"Chain\"", shows[3]["RopePage/RopeName"]);

        Assert.False(shows[4].ContainsKey("RopePage"));
        Assert.Equal(1, Play.Saved(folder).RopeIndex);
    }

    [Fact]
    public void PauseStopsTimeUntilContinueAndTogglesDebug()
    {
        // Pauses half a second after StartGame, then shows 0.1 s and 1.1 s into the pause.
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(Play.Folder(),
            "wait 4", "UnderWorldPage.StartGame", "wait 0.5", "StopPage.ShowStopPage", "wait 0.1", "show", "wait 1", "show",
            "StopPage.ShowDebug", "show", "StopPage.ShowDebug", "StopPage.ContinueBtn", "wait 0.2", "show"));

        Assert.True(shows[0].ContainsKey("Canvas_Game/StopPage"));
        // Equal lines mean nothing moved, as when Time.timeScale is 0: the stub's deltaTime, which
        // drives physics steps and coroutine waits, is then zero.
        Assert.Equal(shows[0]["Player"], shows[1]["Player"]);
        Assert.Equal(shows[0]["Camera"], shows[1]["Camera"]);
        // A click takes effect at once, so debugPage is checked without a wait.
        Assert.True(shows[2].ContainsKey("Canvas_Game/StopPage/debugPage"));
        Assert.False(shows[3].ContainsKey("Canvas_Game/StopPage"));
        // After ContinueBtn the player moves again.
        Assert.NotEqual(shows[1]["Player"], shows[3]["Player"]);
    }

    [Fact]
    public void TutorialPromptClosesReopensAndPlays()
    {
        string folder = Play.Folder();
        // PlayTutorial asks for scene 1, which Program's BuildScene leaves empty.
        string output = Play.Run(folder, "wait 0.1", "show", "TutorialPage.ExitPage", "show", "TBtn.ShowTPage", "show",
            "TutorialPage.PlayTutorial", "wait 0.1", "show");
        List<Dictionary<string, string>> shows = Play.Shows(output);

        Assert.True(shows[0].ContainsKey("TutorialPage"));
        Assert.False(shows[1].ContainsKey("TutorialPage"));
        Assert.True(shows[2].ContainsKey("TutorialPage"));
        // Playing the tutorial stores HaveTutorial in the save.
        Assert.True(Play.Saved(folder).HaveTutorial);
        // After "scene 1 loaded" no object may print, since scene 1 builds nothing.
        Assert.DoesNotContain(" pos (", output.Substring(output.IndexOf("scene 1 loaded")));
    }

    [Fact]
    public void ChoicesOutliveARestart()
    {
        string folder = Play.Folder(new PlayerData { HeightRecord = 60 });
        // The first run picks Ember and Chain and plays the tutorial; the second run reuses the
        // same folder.
        Play.Run(folder, "wait 0.1", "SwordPage.ShowSwordPage", "wait 1", "SwordPage.TurnRight", "SwordPage.HideSwordPage",
            "RopePage.ShowRopePage", "wait 1", "RopePage.TurnRight", "RopePage.HideRopePage", "TutorialPage.PlayTutorial", "wait 1");
        Dictionary<string, string> restarted = Play.Shows(Play.Run(folder,
            "wait 0.1", "RopePage.ShowRopePage", "wait 1", "show"))[0];

        // After the restart, Ember is on the player, Chain is on the rope page, and there is no
        // tutorial prompt.
        Assert.True(restarted.ContainsKey("Player/Ember"));
        Assert.Contains("text \"Chain\"", restarted["RopePage/RopeName"]);
        Assert.False(restarted.ContainsKey("TutorialPage"));
    }

    [Fact]
    public void XmlControlShowsTheTypedNumberAndWord()
    {
        // type sets a Text's text directly, and the three-way split keeps "deep down" whole.
        Dictionary<string, string> shown = Play.Shows(Play.Run(Play.Folder(),
            "wait 0.1", "type intText 42", "XMLManagerControl.ReadIntText", "type stringText deep down",
            "XMLManagerControl.ReadStringText", "XMLManagerControl.ShowSC", "show"))[0];

        // Program.Show prints the newline between the two parts as \n.
        Assert.Contains("text \"sc num: 42\\nsc word: deep down\"", shown["XMLManagerControl/showText"]);
    }
}
