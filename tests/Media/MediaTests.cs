using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The player's jobs on local media, each through the start with typed commands.
public class MediaTests {
    static string[] Args(string file, params string[] more) {
        var args = new System.Collections.Generic.List<string> { "--load", "Local", "--file", file };
        args.AddRange(more);
        return args.ToArray();
    }

    // In Multiple mode the head (gyro) aims: level ahead is "gyro 90 0 0"; the controls sit 30 degrees below the video.
    [Fact]
    public void VideoPlaysAndItsControlsWorkOnBothScreens() {
        var video = SampleMedia.Video(PlayerProcess.NewDataFolder(), 119700);

        var single = PlayerProcess.Run(Args(SampleMedia.Video(PlayerProcess.NewDataFolder(), 3725000)), "wait 3", "touch 960 540", "show Video Screen Controls", "wait 2",
            "show Video Screen Controls", "touch 960 540", "click Play Pause", "wait 2", "show Video Screen Controls",
            "touch 960 540", "click Light", "scroll Light Scrollbar 0.3", "click Volume", "scroll Volume Scrollbar 0.7",
            "scroll Time Scrollbar 0.2", "show Time", "click Play Pause", "wait 2", "touch 960 540", "show Time");   // seek to a fifth, play on
        Assert.Matches("Current Time \\[Text\\] \"00:02\"[^$]*Duration \\[Text\\] \"1:02:05\"", single);
        Assert.Matches("Video Screen Controls \\[[^\\]]*\\]\\s*Video Screen Controls", single);   // hidden after their delay
        Assert.Matches("Play Icon[^$]*\"00:04\"", single);                                      // paused, so shown and still
        Assert.Contains("Set Light Action 0.3", single);
        Assert.Contains("Set Volume Action 0.7", single);
        Assert.Matches("Current Time \\[Text\\] \"12:25\"[^$]*Current Time \\[Text\\] \"12:27\"", single);

        var multiple = PlayerProcess.Run(Args(video, "--screen", "Multiple"), "gyro 90 0 0", "wait 3",
            "gyro 59.65 0 0", "wait 0.2", "key Mouse0", "show Time",                        // the middle of the time bar: seek to 2/3
            "gyro 51.09 43.49 50.64", "wait 0.1", "key Mouse0", "wait 1", "show Time",      // pause
            "gyro 56.03 -29.65 -34.47", "wait 0.1", "key Mouse0", "gyro 62.23 -39.26 -42.73", "wait 0.1", "key Mouse0",  // light, its bar
            "gyro 53.68 -37.2 -43.29", "wait 0.1", "key Mouse0", "gyro 56.97 -43.13 -48.17", "wait 0.1", "key Mouse0",   // volume, its bar
            "gyro 51.09 -43.49 -50.64", "wait 0.1", "key Mouse0", "show Function Ring",     // rotate: unlocks, the ring shows
            "gyro 90 0 0", "wait 2", "show Video Controls");
        Assert.Equal(2, Regex.Matches(multiple, "Current Time \\[TextMesh\\] \"01:20\"\\s*Duration \\[TextMesh\\] \"02:00\"").Count);
        Assert.Contains("Set Light Action 0.51", multiple);
        Assert.Contains("Set Volume Action 0.21", multiple);
        Assert.Contains("SWITCH_VIRTUAL Button", multiple);
        Assert.Matches("Video Controls \\[[^\\]]*\\]\\s*$", multiple);
        Assert.DoesNotContain("Exception", single + multiple);
    }

    [Fact]
    public void ObjModelLoadsUnderTheModelContainerAndEndsTheLoading() {
        var model = System.IO.Path.ChangeExtension(SampleMedia.Model(PlayerProcess.NewDataFolder()), ".OBJ");   // the extension in any case
        System.IO.File.Move(System.IO.Path.ChangeExtension(model, ".obj"), model);
        var output = PlayerProcess.Run(Args(model), "wait 3", "show Model Container", "show Loading Icon", "show Default Cursor");
        Assert.Contains("Calibration Scene==>VR Model Base", output);
        Assert.Matches("Model Container\\s+square \\[MeshFilter, MeshRenderer\\]", output);
        Assert.Contains("error: no active object Loading Icon", output);
        Assert.DoesNotContain("error: no active object Default Cursor", output);
        Assert.DoesNotContain("Exception", output);
    }

    // The first entry shows the logo; CALIBRATION turns the view to the head's heading; BACK leaves, and the next entry has no logo.
    [Fact]
    public void EveryEntryPassesTheCalibrationSceneAndCalibrationRecentresTheView() {
        var video = SampleMedia.Video(PlayerProcess.NewDataFolder(), 119700);
        var output = PlayerProcess.Run(Args(video, "--screen", "Multiple"), "gyro 90 0 0", "wait 0.8", "show Calibration", "wait 2.2",
            "gyro 41.56 -48.07 -59.21", "wait 0.2", "show Video Controls",            // 40 degrees right, 30 down: beside the controls
            "click Setting Button", "click Function Bar Buttons/CALIBRATION", "wait 0.2", "show Video Controls",  // now on them
            "gyro 18.55 -61.27 -80.11", "wait 0.1", "key Mouse0", "click BACK Button", "wait 0.5", "show Calibration");
        Assert.Matches("Media Jumper==>Calibration Scene[^$]*Calibration \\[CalibrationSceneController\\]\\s+Logo[^$]*Calibration Scene==>VR Video", output);
        Assert.Matches("Video Controls \\[[^\\]]*\\]\\s+Video Controls \\[[^\\]]*\\]\\s+Play Pause", output);
        Assert.Matches("VR Video==>Media Jumper[^$]*Media Jumper==>Calibration Scene[^$]*Calibration \\[CalibrationSceneController\\](?!\\s+Logo)", output);
    }

    [Fact]
    public void SettingsSwitchTheArControllerAndTheScreenMode() {
        var video = SampleMedia.Video(PlayerProcess.NewDataFolder(), 119700);
        var output = PlayerProcess.Run(Args(video, "--screen", "Multiple"), "gyro 90 0 0", "wait 3", "show Function Ring",
            "gyro 51.09 -43.49 -50.64", "wait 0.1", "key Mouse0", "show Function Ring",   // rotate on: the ring shows
            "gyro 47.27 -131.01 -122.57", "wait 0.2", "key Mouse0", "wait 1.5", "show Controllers",  // the gaze on the ring's SWITCH_VIRTUAL
            "click SWITCH_VIRTUAL Button", "wait 0.5", "show Controllers",
            "click Setting Button", "show Function Bar", "click Function Bar Buttons/SWITCH_SCREEN", "wait 0.5", "show Controllers",
            "show Function Ring", "show Video Screen Controls", "click Setting Button", "click Setting Button", "click Function Bar Buttons/SWITCH_SCREEN", "wait 0.5",
            "show Controllers");
        var shown = Regex.Matches(output, "(\\w+) Controller View|(\\w+) Button \\[HighlightUI|Buttons\\s+CALIBRATION[^$]*?SWITCH_SCREEN \\[")
            .Select(m => m.Value.Split(new[] { ' ', '\n' })[0]).ToArray();
        Assert.Equal(new[] { "BACK", "CALIBRATION", "SWITCH_VIRTUAL", "AR", "Head", "Buttons", "Single", "Head" }, shown);
        Assert.Contains("Duration [Text] \"02:00\"", output);                  // the screen controls, first shown now, know the video
        Assert.Contains("Set AR Useabled True", output);
        Assert.Contains("设置Single==>开", output);
        Assert.Contains("设置Multiple==>开", output);
    }

    // The setting panel's escape button and the host's back message (Escape key) leave for Media Jumper, close the media, tell the host.
    [Fact]
    public void EscapeLeavesTheSceneClosesTheMediaAndCallsTheHost() {
        var data = PlayerProcess.NewDataFolder();
        var video = PlayerProcess.Run(Args(SampleMedia.Video(data, 119700)), "wait 3", "touch 5 5", "click Escape Button", "wait 1", "show");
        var model = PlayerProcess.Run(Args(SampleMedia.Model(data), "--data", data), "wait 3", "key Escape", "wait 1");
        foreach (var output in new[] { video, model }) {
            Assert.Matches("Escape Scene: VR [^$]*==>Media Jumper[^$]*Unity Escape\\s+Escape\\s", output);
            Assert.DoesNotContain("Exception", output);
        }
        Assert.DoesNotContain("Video Screen", video);
        Assert.Contains("Android Escape Fire", model);
        Assert.Empty(System.IO.Directory.GetDirectories(System.IO.Path.Combine(data, "persistent", "Download", "Models"), "square_*"));
    }

    // The loading icon, its text in the chosen language, and the viewer parameters file (written once, then kept).
    [Fact]
    public void LoadingIconFollowsTheLanguageAndTheViewerFileIsWrittenOnce() {
        var data = PlayerProcess.NewDataFolder();
        var model = SampleMedia.Model(data);
        var file = System.IO.Path.Combine(data, "persistent", "Parameters.json");
        string[] commands = { "wait 0.8", "show Loading Icon", "wait 2.2", "show Loading Icon" };
        var chinese = PlayerProcess.Run(Args(model, "--data", data, "--language", "Chinese"), commands);
        Assert.Contains("\"Name\": \"默认眼镜\"", System.IO.File.ReadAllText(file));
        System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("默认眼镜", "Test Viewer"));
        var english = PlayerProcess.Run(Args(model, "--data", data, "--language", "English"), commands);
        Assert.Contains("\"Name\": \"Test Viewer\"", System.IO.File.ReadAllText(file));
        Assert.Matches("Loading Icon\\s+Loading Text \\[Text, LocalizationLoad\\] \"加载场景中\"[^$]*error: no active object Loading Icon", chinese);
        Assert.Matches("Loading Icon\\s+Loading Text \\[Text, LocalizationLoad\\] \"Loading scene\"[^$]*error: no active object Loading Icon", english);
        Assert.DoesNotContain("Exception", chinese + english);
    }

    // The gaze module in Multiple mode on the sample MODEL package: the head's ray moves the cursor to the part it meets,
    // the eyes-aim dwell (Float mode) fills on it and selects it; turning the head to another part selects that one.
    [Fact]
    public void GazeMovesTheCursorAndItsDwellSelectsTheModelPartLookedAt() {
        var data = PlayerProcess.NewDataFolder();
        var package = System.IO.Path.Combine(data, "DeskLamp.hrpackage");
        HRPlayer.Start.Program.Pack(PackageTests.Sample, package);
        var output = PlayerProcess.Run(Args(package, "--data", data, "--screen", "Multiple"), "gyro 120 0 0", "wait 60", "show Eyes Aim",
            "gyro 90 0 0", "wait 0.5", "show Eyes Aim", "where Cursor Pointer", "wait 1.2", "show Model UI", "where Model UI",   // the arm ahead
            "gyro 76.74 -135 -134.23", "wait 2", "where Cursor Pointer", "where Model UI");                                       // the shade
        Assert.Matches("Eyes Aim\\s+Reticle Point[^$]*Eyes Aim\\s+Reticle Circle", output);
        Assert.Contains("Cursor Pointer position (0.0, 0.0, 5.8)", output);
        Assert.Matches("Model Control UI\\s+Model Move", output);
        Assert.Contains("Model UI position (0.0, 0.0, 10.0)", output);
        Assert.Contains("Cursor Pointer position (0.9, 0.9, 5.4)", output);
        Assert.Contains("Model UI position (1.6, 1.6, 9.7)", output);
        Assert.DoesNotContain("Exception", output);
    }
}
