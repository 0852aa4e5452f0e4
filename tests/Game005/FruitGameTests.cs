/*
 * Runs the packaged fruit game in the player process and compares printed subtrees of its objects,
 * whole and exactly, against expected text. Play packs the package and puts the pad connect
 * sequence before each script. Shown returns the n-th printed subtree of a root as one string.
 * StartPanel and LosePanel hold the full expected UIManager subtrees for those panels. Any added
 * child or component therefore fails the Equal checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The fruit game (005) as the player runs it from its package, packed from 005_ARGame/package, with the SuperAR pad.
public class FruitGameTests {
    static string Play(params string[] commands) {
        var package = PlayerProcess.Pack(Path.Combine(PlayerProcess.SourceRoot, "005_ARGame", "package"), "Fruit");
        var connect = new[] { "wait 2", "click Device Item Single(Clone)", "wait 30" };
        return PlayerProcess.Run(new[] { "--peripheral", "on", "--load", "Local", "--file", package }, connect.Concat(commands).ToArray());
    }

    // The n-th printed subtree of the object named root (its line and the indented lines below it).
    static string Shown(string output, string root, int n = 0) {
        var lines = output.Split('\n');
        // Indices of every root line, in output order; starts[n] throws if fewer than n + 1 roots
        // were printed.
        var starts = Enumerable.Range(0, lines.Length).Where(i => lines[i] == root || lines[i].StartsWith(root + " ")).ToList();
        // The root line, then the indented lines right after it, joined without a trailing
        // newline: "HP [HPDisplay]", "  HP1 [Image]", "  HP2 [Image]" then "Other" gives the first
        // three lines.
        return string.Join("\n", lines.Skip(starts[n]).Take(1).Concat(lines.Skip(starts[n] + 1).TakeWhile(l => l.StartsWith(" "))));
    }

    const string StartPanel = "UIManager [AudioSource, UIManager]\n  StartPanel [StartPanel]\n    Btn_Start [EventTriggerListener]\n    Btn_Dojo [EventTriggerListener]";
    const string LosePanel = "UIManager [AudioSource, UIManager]\n  LosePanel [LosePanel]\n    Btn_Return [EventTriggerListener]\n    Btn_Restart [EventTriggerListener]";

    [Fact]
    public void EntryShowsStartPanelAndShotThenHpModeFiresSmashesLosesLivesAndEndsOnLosePanel() {
        // Btn_Start begins the HP mode. The first UIManager show is the start panel, the second
        // comes 12 s later on the lose panel, and the third follows Btn_Return.
        var output = Play("show Camera Rotater", "show UIManager", "show Eyes Aim", "click Btn_Start", "wait 1", "show GameView", "show Main Camera",
            "show ModelManager", "device SuperAR_0100", "wait 0.1", "show Shot(Clone)", "device SuperAR_0101", "wait 0.4", "show Shot(Clone)",
            "click Model", "wait 0.1", "show ModelManager", "show Score", "wait 2", "show HP", "wait 10", "show UIManager", "click Btn_Return", "show UIManager");
        Assert.Contains("Calibration Scene==>FruitGameEnter", output);
        Assert.Contains("FruitGameEnter==>FruitGame", output);
        Assert.Contains("Camera Rotater\n  Extension UI Container(Destroy Except)\n  Shot(Clone) [AudioSource, CameraController]\n", output);
        Assert.Equal(StartPanel, Shown(output, "UIManager"));
        Assert.Contains("Reticle Point [Image] <zx>", output);
        Assert.Equal("GameView [Canvas, HRGraphicRaycast, WorldspaceCanvasAdaptation]\n  HP [HPDisplay]\n    HP1 [Image]\n    HP2 [Image]\n    HP3 [Image]" +
            "\n    HP4 [Image]\n    HP5 [Image]\n  Score [Text] \"Score：0\"", Shown(output, "GameView"));
        Assert.Equal("Main Camera [Camera]\n  Hammer\n  CenterPoint", Shown(output, "Main Camera"));
        // Four fruit clones, each still holding its Model child, one second after Start.
        Assert.Equal(4, Shown(output, "ModelManager").Split("(Clone) [Rigidbody, SphereCollider, EmitPoint, SGTrigger]\n    Model [MeshRenderer]").Length - 1);
        // The first shot still has its FX child 0.1 s after the press; the second, 0.4 s after the
        // release, has none.
        Assert.Equal("Shot(Clone) [AudioSource, CameraController] (playing)\n  FX [ParticleSystem]", Shown(output, "Shot(Clone)"));
        Assert.Equal("Shot(Clone) [AudioSource, CameraController] (playing)", Shown(output, "Shot(Clone)", 1));
        // After clicking the Model, the apple holds an FX child where its Model was, and the score
        // reads 100.
        Assert.Contains("Apple(Clone) [Rigidbody, SphereCollider, EmitPoint, SGTrigger]\n    FX [ParticleSystem]", Shown(output, "ModelManager", 1));
        Assert.Equal("Score [Text] \"Score：100\"", Shown(output, "Score"));
        // Only HP1 and HP2 are left of the five life images.
        Assert.Equal("HP [HPDisplay]\n  HP1 [Image]\n  HP2 [Image]", Shown(output, "HP"));
        Assert.Equal(LosePanel, Shown(output, "UIManager", 1));
        Assert.Equal(StartPanel, Shown(output, "UIManager", 2));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TimeModeCountsDownThrowsEightToElevenAndEndsOnWinPanelFrom2000Points() {
        // Btn_Dojo begins the time mode.
        var commands = new List<string> { "click Btn_Dojo", "wait 1", "show GameView", "wait 1.5", "show ModelManager" };
        for (int round = 0; round < 3; round++)
            commands.AddRange(Enumerable.Repeat("click Model", 8).Append("wait 6"));
        // The waits add up to 64.5 s, past the countdown that reads 00:58 after the first second.
        commands.AddRange(new[] { "show Score", "wait 44", "show UIManager", "click Btn_Return", "show UIManager" });
        var output = Play(commands.ToArray());
        Assert.Equal("GameView [Canvas, HRGraphicRaycast, WorldspaceCanvasAdaptation]\n  Time [Text] \"Time：00:58\"\n  Score [Text] \"Score：0\"", Shown(output, "GameView"));
        // Counts every clone line under ModelManager, whatever its components.
        var fruits = Shown(output, "ModelManager").Split("(Clone) [").Length - 1;
        Assert.InRange(fruits, 8, 11);
        // The number between the label's colon and the closing quote.
        Assert.InRange(int.Parse(Shown(output, "Score").Split("Score：")[1].TrimEnd('"')), 2000, 2400);
        Assert.Equal("UIManager [AudioSource, UIManager]\n  WinPanel [WinPanel]\n    Btn_Return [EventTriggerListener]", Shown(output, "UIManager"));
        Assert.Equal(StartPanel, Shown(output, "UIManager", 1));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ReturnPausesNoResumesYesGoesBackAndRestartReplaysTimeModeUntilEscapeEndsIt() {
        // The countdown is read after 1 s of play plus 3 s in the Return dialog, then 1 s after
        // No, then 3 s into a new time game.
        var output = Play("click Btn_Dojo", "wait 1", "click Btn_Return", "wait 3", "show UIManager", "show Time", "click Btn_No", "wait 1", "show UIManager",
            "show Time", "click Btn_Return", "click Btn_Yes", "show UIManager", "show Main Camera", "click Btn_Dojo", "wait 3", "show Time", "wait 57", "show UIManager",
            "click Btn_Restart", "wait 1", "show GameView", "wait 2.5", "click Escape Button", "show UIManager", "wait 2");
        Assert.Equal("UIManager [AudioSource, UIManager]\n  ReturnPanel [ReturnPanel]\n    Btn_Yes [EventTriggerListener]\n    Btn_No [EventTriggerListener]",
            Shown(output, "UIManager"));
        // Still 00:58 after those 3 s in the dialog, so the countdown stopped while the dialog was
        // open.
        Assert.Equal("Time [Text] \"Time：00:58\"", Shown(output, "Time"));
        Assert.Equal("UIManager [AudioSource, UIManager]\n  GamePanel [GamePanel]\n    Btn_Return [EventTriggerListener]", Shown(output, "UIManager", 1));
        Assert.Equal("Time [Text] \"Time：00:57\"", Shown(output, "Time", 1));
        Assert.Equal(StartPanel, Shown(output, "UIManager", 2));
        // Unlike the HP game in the first test, the camera has no Hammer child once back on the
        // start panel.
        Assert.Equal("Main Camera [Camera]\n  CenterPoint", Shown(output, "Main Camera"));
        Assert.Equal("Time [Text] \"Time：00:56\"", Shown(output, "Time", 2)); // one countdown: the left game's has stopped
        // After the new game's 57 further seconds, it ends on the lose panel.
        Assert.Equal(LosePanel, Shown(output, "UIManager", 3));
        // The restart shows a fresh countdown and a zero score.
        Assert.Equal("GameView [Canvas, HRGraphicRaycast, WorldspaceCanvasAdaptation]\n  Time [Text] \"Time：00:58\"\n  Score [Text] \"Score：0\"", Shown(output, "GameView"));
        Assert.Equal(LosePanel, Shown(output, "UIManager", 4));
        Assert.Contains("FruitGame==>Media Jumper", output);
        Assert.DoesNotContain("Exception", output);
    }
}
