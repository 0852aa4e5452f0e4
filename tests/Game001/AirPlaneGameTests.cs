/*
 * Drives the packed airplane game through the player process and checks its printed hierarchy
 * dumps. The static helper builds one package for the whole run and gives every test the same
 * prefix: pick the pad from the device list, wait out the unpack, face level. It then appends the
 * test's commands, flattening the command arrays that Fire returns, and fails on any printed
 * exception. Shows cuts the output at a dump header so that each printed dump of one object can be
 * checked in order, and Planes counts the planes in each AirPlanes dump. The tests cover the
 * menus, shooting and the end panels, and what the head sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// AirPlaneGame (001) packed from 001_ARGame/package and played through the start: the pad "SuperAR_1" is picked
// from the device list, the package unpacks (on its own thread, so the wait is long) and the head faces the show points (+z).
static class AirPlaneGame {
    /// <summary>
    /// Lazy, so the pack runs once, on the first Play, and every later test reuses the same package
    /// file.
    /// </summary>
    static readonly Lazy<string> package = new Lazy<string>(() => PlayerProcess.Pack(Path.Combine(PlayerProcess.SourceRoot, "001_ARGame", "package"), "AirPlaneGame"));

    // Commands are strings or arrays of them (Fire).
    public static string Play(params object[] commands) {
        // Each command is either a string or a string[] from Fire; anything else fails the string
        // cast with an InvalidCastException, and a null element comes through as a null command.
        var all = new[] { "wait 1", "click Device Item Single(Clone)", "wait 30", "gyro 90 0 0" }
            .Concat(commands.SelectMany(c => c as string[] ?? new[] { (string)c })).ToArray();
        var output = PlayerProcess.Run(new[] { "--load", "Local", "--file", package.Value, "--peripheral", "on" }, all);
        // Checked for every test, whatever it asserts, so any exception the game prints fails it.
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    // The pad's Fire (key 1) pressed and released five times a second.
    public static string[] Fire(int seconds) {
        // Each press and release pair takes 0.2 s, so a second holds five of them; Fire(6) gives
        // 30 repeats of the four commands, 120 strings in all.
        return Enumerable.Repeat(new[] { "device SuperAR_0100", "wait 0.1", "device SuperAR_0101", "wait 0.1" }, seconds * 5).SelectMany(x => x).ToArray();
    }

    public static int Count(string text, string part) {
        // Splitting on the part gives one more piece than there are non-overlapping matches:
        // "a,b,c" split on "," gives three pieces, so the count is 2.
        return text.Split(part).Length - 1;
    }

    // What each `show <name>` printed, in order.
    public static string[] Shows(string output, string header) {
        // Skip(1) drops the text before the first header; each piece runs to the next header, so
        // the last piece also holds everything printed after the last dump.
        return output.Split(header).Skip(1).ToArray();
    }

    public static int[] Planes(string output) {
        // One count per AirPlanes dump, in print order; each plane clone carries RotateAround, so
        // the level test expects 2, 30, 30, 20.
        return Shows(output, "AirPlanes [ModelManager").Select(s => Count(s, "(Clone) [RotateAround")).ToArray();
    }
}

public class AirPlaneGameMenuTests {
    [Fact]
    public void OnEntryTheStartPanelShowsAndPlayerStartSetsTheReticleAndLoadsTheGun() {
        // A bare "show" prints the whole hierarchy, so both the start menu and the gun and reticle
        // that player start sets up can be checked before any level is picked.
        var output = AirPlaneGame.Play("show");
        Assert.Contains("  StartPanel [StartPanel]\n    Btn_Start [EventTriggerListener]", output);
        Assert.Contains("    Btn_GQ10 [EventTriggerListener]", output);
        Assert.DoesNotContain("GamePanel [GamePanel]", output);
        Assert.DoesNotContain("GameView [", output);
        Assert.Contains("Shot(Clone) [Factory, AudioSource, ShowTargetFrame]", output);
        Assert.Contains("Reticle Point [Image] <zx>", output);
        Assert.Contains("UIManager [UIManager, AudioSource] (playing)", output);
        Assert.DoesNotContain("不存在", output);
    }

    [Fact]
    public void LevelButtonsSpawnTwoPlanesASecondForTheLevelsWaves() {
        // The counts run 2 at 2.5 s into level 2, then 30 at both later dumps, because spawning
        // has ended by 17.5 s, and 20 for the level that Start opens after Return and Yes.
        var output = AirPlaneGame.Play("click StartPanel/Btn_GQ2", "wait 2.5", "show AirPlanes", "wait 15", "show AirPlanes",
            "wait 2", "show AirPlanes", "click GamePanel/Btn_Return", "click ReturnPanel/Btn_Yes",
            "click StartPanel/Btn_Start", "wait 14", "show AirPlanes", "show GameView", "show UIManager");
        Assert.Equal(new[] { 2, 30, 30, 20 }, AirPlaneGame.Planes(output));
        Assert.Contains("进入游戏", output);
        Assert.Contains("Score [Text] \"Score：0\"", output);
        Assert.Contains("  GamePanel [GamePanel]", output);
    }

    [Fact]
    public void GamePanelsReturnStopsTimeUntilNoAndYesGoesBackToTheStart() {
        // Return stops time: the dump 3 s later still holds 4 planes, No lets spawning run 2 s
        // more (8), and Yes clears them (0).
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 3.5", "click GamePanel/Btn_Return", "wait 3",
            "show UIManager", "show AirPlanes", "click ReturnPanel/Btn_No", "wait 2", "show UIManager", "show AirPlanes",
            "click GamePanel/Btn_Return", "click ReturnPanel/Btn_Yes", "wait 1", "show UIManager", "show AirPlanes");
        Assert.Equal(new[] { 4, 8, 0 }, AirPlaneGame.Planes(output));
        // Only the three "show UIManager" dumps match here, so panels[0..2] map to Return, No and
        // Yes in that order.
        var panels = AirPlaneGame.Shows(output, "UIManager [UIManager");
        Assert.Contains("ReturnPanel", panels[0]);
        Assert.DoesNotContain("GamePanel", panels[0]);
        Assert.Contains("GamePanel", panels[1]);
        Assert.DoesNotContain("ReturnPanel", panels[1]);
        Assert.Contains("StartPanel", panels[2]);
    }

    [Fact]
    public void TheHostsEscapeEndsTheGame() {
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 3", "click Escape Button", "wait 3", "show");
        Assert.Contains("AirPlaneGame==>Media Jumper", output);
        // Only the last full dump counts; the game's managers, shot and radar drawing (OnGUI) must
        // all be gone once the host scene is back.
        var after = output.Substring(output.LastIndexOf("HR Player [PlayerManager]"));
        Assert.DoesNotContain("AirPlanes", after);
        Assert.DoesNotContain("UIManager [UIManager", after);
        Assert.DoesNotContain("Shot(Clone)", after);
        Assert.DoesNotContain("OnGUI", after);
    }
}

public class AirPlaneGameFightTests {
    [Fact]
    public void PadKeyOneFiresABulletOnlyInPlay() {
        // Before Start, a full press and release leaves no bullet; after Start, a press alone
        // spawns one, shown 5 ahead after 0.2 s, and after 1 s more it is reported inactive.
        var output = AirPlaneGame.Play("device SuperAR_0100", "device SuperAR_0101", "wait 0.2", "show",
            "click StartPanel/Btn_Start", "device SuperAR_0100", "wait 0.2", "where Bullet(Clone)", "wait 1", "show Bullet(Clone)");
        Assert.DoesNotContain("Bullet(Clone)", output.Substring(0, output.IndexOf("进入游戏")));
        Assert.Contains("Bullet(Clone) position (0.0, 0.0, 5.0)", output);
        Assert.Contains("error: no active object Bullet(Clone)", output);
    }

    [Fact]
    public void ThreeBulletsKillAPlaneAndScoreThreeHundred() {
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 2", AirPlaneGame.Fire(6), "show Score", "show");
        // Score is read from the first "Score：" match, which is the "show Score" dump, since the
        // menus printed no score before it.
        var score = int.Parse(Regex.Match(output, "Score：(\\d+)").Groups[1].Value);
        Assert.True(score >= 300 && score % 300 == 0, "score " + score);
        // The leading newline counts only lines that begin with the clone name, so each explosion
        // counts once and indented mentions of it do not.
        Assert.Equal(score / 300, AirPlaneGame.Count(output, "\nExplosion(Clone)"));
        Assert.True(AirPlaneGame.Count(output, "\nHurt(Clone)") >= 2 * score / 300, "two hurts before each explosion");
    }

    [Fact]
    public void TheLastPlaneShowsPassPanelWhoseRestartAndNextPlayOn() {
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 2", AirPlaneGame.Fire(40), "show UIManager", "show",
            "click PassPanel/Btn_Restart", "wait 1", "show UIManager", "show Score", AirPlaneGame.Fire(40), "show UIManager",
            "click PassPanel/Btn_Next", "wait 17", "show UIManager", "show AirPlanes");
        // The full "show" also prints a UIManager dump, so panels[1] comes from it; panels[2] is
        // the dump after Restart, [3] after the second 40 s of fire, and [4] after Next.
        var panels = AirPlaneGame.Shows(output, "UIManager [UIManager");
        Assert.Contains("PassPanel", panels[0]);
        Assert.Equal(20, AirPlaneGame.Count(output, "\nExplosion(Clone)"));
        Assert.DoesNotContain("PassPanel", panels[2]);
        Assert.Contains("Score [Text] \"Score：0\"", output);
        Assert.Contains("PassPanel", panels[3]);
        Assert.DoesNotContain("PassPanel", panels[4]);
        Assert.Equal(30, AirPlaneGame.Planes(output).Last());
    }

    [Fact]
    public void TheLastPlaneOfLevelTenShowsWinPanelWhoseReturnGoesToTheStart() {
        var output = AirPlaneGame.Play("click StartPanel/Btn_GQ10", "wait 2", AirPlaneGame.Fire(120), "show",
            "click WinPanel/Btn_Return", "wait 1", "show UIManager");
        // panels[0] is from the full "show" after 120 s of fire on level 10, and panels[1] is the
        // dump after the win panel's Return.
        var panels = AirPlaneGame.Shows(output, "UIManager [UIManager");
        Assert.Contains("WinPanel", panels[0]);
        Assert.DoesNotContain("PassPanel", panels[0]);
        Assert.Equal(110, AirPlaneGame.Count(output, "\nExplosion(Clone)"));
        Assert.Contains("StartPanel", panels[1]);
        Assert.DoesNotContain("WinPanel", panels[1]);
    }

    // The player never shoots: only the planes' fire takes the HP to 0.
    [Fact]
    public void ThePlanesFireUntilLosePanelShowsWhoseRestartPlaysAgainAndReturnGoesToTheStart() {
        // The four UIManager dumps come at about 38 s, just after Restart, 27 s later, and after
        // Return; "进入游戏" is printed once for level 10 and once for the restart.
        var output = AirPlaneGame.Play("click StartPanel/Btn_GQ10", "wait 15", "show AirPlanes", "wait 23", "show UIManager",
            "click LosePanel/Btn_Restart", "wait 1", "show UIManager", "wait 27", "show UIManager", "click LosePanel/Btn_Return", "wait 1", "show UIManager");
        Assert.Contains("    Model [AudioSource]\n      Fire\n", output);
        var panels = AirPlaneGame.Shows(output, "UIManager [UIManager");
        Assert.Contains("LosePanel", panels[0]);
        Assert.DoesNotContain("LosePanel", panels[1]);
        Assert.Equal(2, AirPlaneGame.Count(output, "进入游戏"));
        Assert.Contains("LosePanel", panels[2]);
        Assert.Contains("StartPanel", panels[3]);
        Assert.DoesNotContain("LosePanel", panels[3]);
    }
}

public class AirPlaneGameViewTests {
    [Fact]
    public void TheAimFrameSitsOnAPlaneInViewOnly() {
        // The first dump is taken facing the planes and the second after the head turns to gyro
        // -90 0 0; the target frame must leave with the view.
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 4", "show AirPlanes", "gyro -90 0 0", "wait 0.5", "show AirPlanes");
        var shows = AirPlaneGame.Shows(output, "AirPlanes [ModelManager");
        Assert.Contains("    Model [AudioSource]\n    TargetFrame(Clone)", shows[0]);
        Assert.DoesNotContain("TargetFrame", shows[1]);
    }

    // A shot, then the head turns 10° to the right: the line of sight leaves the plane but still crosses the bullet.
    [Fact]
    public void TheAimFrameLeavesThePlaneWhenTheSightHitsABullet() {
        // The bullet is caught 1 ahead only 0.03 s after the shot, still on the sight line of the
        // turned head.
        var output = AirPlaneGame.Play("click StartPanel/Btn_Start", "wait 4", "show AirPlanes", "device SuperAR_0100", "gyro 80 -90 -90",
            "wait 0.03", "where Bullet(Clone)", "show AirPlanes");
        var shows = AirPlaneGame.Shows(output, "AirPlanes [ModelManager");
        Assert.Contains("TargetFrame(Clone)", shows[0]);
        Assert.Contains("Bullet(Clone) position (0.0, 0.0, 1.0)", output);
        Assert.DoesNotContain("TargetFrame", shows[1]);
    }

    [Fact]
    public void PlanesRoamInFrontThenAttackFiring() {
        // The head turns away before Start, so for the first 10 s no plane is framed or firing;
        // Contains over the three later dumps needs only one of them to show Fire.
        var output = AirPlaneGame.Play("gyro -90 0 0", "click StartPanel/Btn_Start", "wait 10", "show AirPlanes",
            "wait 30", "show AirPlanes", "wait 1", "show AirPlanes", "wait 1", "show AirPlanes");
        var shows = AirPlaneGame.Shows(output, "AirPlanes [ModelManager");
        Assert.DoesNotContain("TargetFrame", shows[0]);
        Assert.DoesNotContain("Fire", shows[0]);
        Assert.Contains(shows.Skip(1), s => s.Contains("      Fire\n"));
    }

    [Fact]
    public void TheRadarDrawsItsViewAndABlipPerNearPlaneWhilePlaying() {
        var output = AirPlaneGame.Play("show", "click StartPanel/Btn_GQ3", "wait 4", "show", "wait 19",
            "click GamePanel/Btn_Return", "click ReturnPanel/Btn_Yes", "click StartPanel/Btn_Start", "wait 4", "show");
        // Full dumps only: [0] before any level, [1] 4 s into level 3, and [2] 4 s into the game
        // started after Return and Yes.
        var shows = AirPlaneGame.Shows(output, "HR Player [PlayerManager]");
        Assert.DoesNotContain("OnGUI", shows[0]);
        for (int i = 0; i < 5; i++)
            Assert.Contains("OnGUI RadarView" + i + " (x:1770.00, y:0.00, width:150.00, height:150.00)", shows[1]);
        Assert.Contains("OnGUI RadarBlip", shows[1]);
        Assert.Contains("OnGUI RadarBlip", shows[2]); // the second game's planes all come back from the pool
    }
}
