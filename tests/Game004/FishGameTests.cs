/*
 * Runs the packaged fishing game in the player process from typed command scripts and checks the
 * object trees and positions it prints. Play packs the package, puts a connect sequence before the
 * given commands and returns the whole output. Shown cuts that output into the subtrees printed by
 * each "show" of one root, in command order. Fish and Score then read a fish count or the
 * four-digit score out of one subtree. Tests index Shown's list by that order, so adding or
 * dropping a "show" shifts every later index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// The fishing game (004) as the player runs it from its package, packed from 004_ARGame/package, with the SuperAR pad.
public class FishGameTests {
    /// <summary>
    /// Pack is called on every run, and the connect steps always come first, so every script begins
    /// after the pad's device item has been clicked and 30 seconds have passed.
    /// </summary>
    static string Play(params string[] commands) {
        var package = PlayerProcess.Pack(Path.Combine(PlayerProcess.SourceRoot, "004_ARGame", "package"), "Fish");
        var connect = new[] { "wait 2", "click Device Item Single(Clone)", "wait 30" };
        return PlayerProcess.Run(new[] { "--peripheral", "on", "--load", "Local", "--file", package }, connect.Concat(commands).ToArray());
    }

    // Every printed subtree of the object named root (a line that starts with it, and the indented lines below it).
    static List<string> Shown(string output, string root) {
        // A line equal to root, or starting with root and a space, opens a new block and is itself
        // appended; indented lines then join it until the first unindented line closes it. For
        // "Score [x]\n  ones [Image] <5>\nOther" the block is the first two lines, each ending in
        // a newline.
        var blocks = new List<string>();
        var open = false;
        foreach (var line in output.Split('\n')) {
            // A matching root line always starts a new block, even while another block is open.
            if (line.StartsWith(root + " ") || line == root) blocks.Add("");
            else if (!open || !line.StartsWith(" ")) { open = false; continue; }
            open = true;
            blocks[blocks.Count - 1] += line + "\n";
        }
        return blocks;
    }

    /// <summary>
    /// Split yields one more piece than there are matches, so two fish markers give three pieces
    /// and a count of 2.
    /// </summary>
    static int Fish(string block) {
        return block.Split("(Clone) [FishMove, BoxCollider]").Length - 1;
    }

    // The score the four digit images show.
    static string Score(string block) {
        // For each digit name, the first character after "<name> [Image] <" is taken, so sprites
        // whose names start 0, 9, 9, 0 read as "0990". A digit image missing from the block makes
        // the index [1] throw.
        return string.Concat(new[] { "thousands", "hundreds", "tens", "ones" }.Select(d => block.Split(d + " [Image] <")[1][0]));
    }

    /// <summary>
    /// Each pair sends the two pad codes with a wait after each, so one pair lasts twice the wait.
    /// The score checks below count every code sent as one 10-point shot.
    /// </summary>
    static IEnumerable<string> Shots(int pairs, float wait) {
        for (int i = 0; i < pairs; i++) {
            yield return "device SuperAR_0100";
            yield return "wait " + wait;
            yield return "device SuperAR_0101";
            yield return "wait " + wait;
        }
    }

    [Fact]
    public void EntryShowsStartPanelMusicAndReticleAndStartPlaysTenWavesOfThreeFishWithSounds() {
        var fish = "BlueTang ButterflyFish ClownFish Discus Moorish NapoleonFish Oreochromis Piranha PurpleFish RedRockfish".Split(' ');
        // The ModelManager is shown three times: 0.1 s after Start, 10 s later and 3 s after that.
        var output = Play(new[] { "show UIManager", "show Eyes Aim", "click Btn_Start", "wait 0.1", "show UIManager", "show Score", "show VoiceControl",
            "show ModelManager", "wait 10", "show ModelManager", "wait 3", "show ModelManager" }.Concat(fish.Select(f => "where " + f + "(Clone)")).ToArray());
        var ui = Shown(output, "UIManager");
        Assert.StartsWith("UIManager [AudioSource, UIManager] (playing)\n  StartPanel [StartPanel]\n    Btn_Start", ui[0]);
        Assert.DoesNotContain("GamePanel", ui[0]);
        Assert.Contains("Reticle Point [Image] <zx>", output);
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  GamePanel [GamePanel]", ui[1]);
        Assert.Equal("1000", Score(Shown(output, "Score")[0]));
        Assert.Contains("BubbleSound [AudioSource] (playing)\n  BelugaSound [AudioSource] (playing)", output);
        // Three fish at first, then 30 that stay at 30 after three more seconds.
        Assert.Equal(new[] { 3, 30, 30 }, Shown(output, "ModelManager").Select(Fish));
        // Each kind's first fish has left its spawn point and swims about 8 to 20 from the camera (at the origin).
        var spots = output.Split('\n').Where(l => l.Contains("(Clone) position")).Select(l => l.Split('(', ')')[3]).ToList();
        Assert.NotEmpty(spots);
        Assert.All(spots, p => Assert.DoesNotContain(p, new[] { "0.0, -0.7, 12.0", "-6.0, -1.0, 12.0", "6.0, -1.0, 12.0", "-3.0, 1.5, 15.0", "3.0, 1.5, 15.0" }));
        // Invariant culture parses the dot as the decimal point on any machine; (0.0, -0.7, 12.0)
        // would give a distance of about 12.02, inside 7 to 21.
        Assert.All(spots, p => Assert.InRange(Math.Sqrt(p.Split(", ").Sum(c => Math.Pow(double.Parse(c, CultureInfo.InvariantCulture), 2))), 7, 21));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void PadKeyOneFiresAHarpoonForTenPointsThatCatchesFishForCoins() {
        // One press, one release and five pairs send 12 codes in all.
        var output = Play(new[] { "gyro 90 0 0", "click Btn_Start", "wait 10", "device SuperAR_0100", "wait 0.1", "show Score",
            "show Shot(Clone)", "show Harpoon(Clone)", "device SuperAR_0101", "wait 0.4" }.Concat(Shots(5, 0.4f)).Concat(new[] { "show Score", "show ModelManager",
            "click Btn_Return", "click Btn_Yes", "click Btn_Start", "wait 10", "show ModelManager" }).ToArray());
        var scores = Shown(output, "Score").Select(Score).ToList();
        Assert.Equal("0990", scores[0]);
        Assert.Contains("Shot(Clone) [AudioSource] (playing)", output);
        Assert.Contains("Harpoon(Clone) [HarpoonMove, SphereCollider, Rigidbody]", output);
        // Twelve shots at 10 points each leave 880, so a score above that proves that caught fish
        // have added points.
        Assert.True(int.Parse(scores[1]) > 1000 - 12 * 10, scores[1]);
        Assert.Contains("  Gold(Clone)\n    Model [MeshRenderer]", Shown(output, "ModelManager")[0]);
        // After the catch, a new game (Yes, then Btn_Start) again spawns ten waves of three, from the pooled fish.
        Assert.Equal(30, Fish(Shown(output, "ModelManager")[1]));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ThePauseDialogStopsAndResumesReturnGoesToStartAndEscapeEndsOnLosePanel() {
        // The pad press comes while the Return dialog is open; the release comes after No.
        var output = Play("gyro 0 0 0", "click Btn_Start", "wait 1", "show ModelManager", "click Btn_Return", "show UIManager",
            "device SuperAR_0100", "wait 2", "show Score", "show ModelManager", "click Btn_No", "show UIManager", "device SuperAR_0101",
            "wait 0.1", "show Score", "wait 2", "show ModelManager", "click Btn_Return", "click Btn_Yes", "show UIManager", "show ScoreView",
            "click Btn_Start", "wait 0.5", "click Escape Button", "show UIManager", "wait 2");
        var ui = Shown(output, "UIManager");
        var fish = Shown(output, "ModelManager").Select(Fish).ToList();
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  ReturnPanel [ReturnPanel]", ui[0]);
        // The fish count is the same before and after 2 s in the pause dialog, so spawning
        // stopped.
        Assert.Equal(fish[0], fish[1]);
        // The code sent during the pause left 1000; the release after No brought the score to
        // 0990.
        Assert.Equal(new[] { "1000", "0990" }, Shown(output, "Score").Select(Score));
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  GamePanel [GamePanel]", ui[1]);
        Assert.True(fish[2] > fish[1]);
        Assert.StartsWith("UIManager [AudioSource, UIManager] (playing)\n  StartPanel [StartPanel]", ui[2]);
        Assert.Contains("error: no active object ScoreView", output);
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  LosePanel [LosePanel]", ui[3]);
        // The lose panel is printed before the scene change to Media Jumper.
        Assert.True(output.IndexOf("LosePanel [LosePanel]") < output.IndexOf("FishGame==>Media Jumper"));
        Assert.DoesNotContain("Exception", output);
    }

    // The second game catches a Discus (35 points), so its score ends in 5 and its last shot would take it to -5.
    [Fact]
    public void ScoreZeroEndsTheGameOnLosePanelWhoseRestartPlaysAgainAndAScoreEndingInFiveEndsThereToo() {
        // Forty-nine pairs and one press are 99 shots, which take 1000 down to 0010; the next
        // release reaches zero and the lose panel.
        var output = Play(new[] { "gyro 0 0 0", "click Btn_Start", "wait 1" }.Concat(Shots(49, 0.35f)).Concat(new[] { "device SuperAR_0100",
            "wait 0.35", "show Score", "device SuperAR_0101", "show UIManager", "show ModelManager", "click Btn_Restart", "show UIManager",
            "show Score", "wait 0.1", "show ModelManager", "gyro 90 0 0", "wait 5" }).Concat(Shots(25, 0.4f)).Concat(new[] { "show Score",
            "gyro 0 0 0" }).Concat(Shots(68, 0.35f)).Concat(new[] { "device SuperAR_0100", "wait 0.35", "show Score", "device SuperAR_0101",
            "show UIManager" }).ToArray());
        var ui = Shown(output, "UIManager");
        Assert.Equal(new[] { "0010", "1000", "1125", "0005" }, Shown(output, "Score").Select(Score));
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  LosePanel [LosePanel]", ui[0]);
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  GamePanel [GamePanel]", ui[1]);
        Assert.StartsWith("UIManager [AudioSource, UIManager]\n  LosePanel [LosePanel]", ui[2]);
        // Every "show" found an active object, including those after the restart.
        Assert.DoesNotContain("error:", output);
        // No fish remain on the lose panel; the restarted game has spawned three fish after 0.1 s.
        Assert.Equal(new[] { 0, 3 }, Shown(output, "ModelManager").Select(Fish));
        Assert.DoesNotContain("Exception", output);
    }
}
