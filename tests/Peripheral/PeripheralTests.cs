/*
 * Tests the player's Bluetooth pad handling by typing device, pad and peripheral commands into the
 * player process and counting the log lines it prints. Most tests start through Play, which uses
 * --peripheral on and --screen Multiple. Play puts its own steps first: open the device list,
 * click the single device item, and wait. Every such run therefore has a pad connected before the
 * test's commands begin. Run plays a text file named clip.mp4, and GamePackage packs a minimal
 * GAME source for the same flow.
 */
using System.IO;
using Xunit;

// The Bluetooth pad through the start: a head-mounted video or a game asks for a pad first; EditorConnect plays the host.
public class PeripheralTests {
    static string Play(string file, params string[] commands) {
        // The show, click and waits give the scan time to list the device and the connection time
        // to finish.
        var connect = new[] { "wait 2", "show Peripheral UI", "click Device Item Single(Clone)", "wait 4" };
        var all = new string[connect.Length + commands.Length];
        connect.CopyTo(all, 0);
        commands.CopyTo(all, connect.Length);
        return PlayerProcess.Run(new[] { "--peripheral", "on", "--screen", "Multiple", "--file", file }, all);
    }

    static string Run(params string[] commands) {
        var video = Path.Combine(PlayerProcess.NewDataFolder(), "clip.mp4");
        // The file holds only the text "video". The first test shows this is enough to reach the
        // VR Video scene.
        File.WriteAllText(video, "video");
        return Play(video, commands);
    }

    // A GAME package that needs the SuperAR pad: one empty scene, played under VRImportGameSceneManager, which hands the pad to PlayerControl.
    static string GamePackage() {
        var folder = PlayerProcess.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "PackageComment.json"),
            "{\"packageName\": \"PadGame\", \"packageType\": \"GAME\", \"playerVersion\": \"1.2.2\", \"peripheralType\": [1]}");
        // These bundle names have no extension; they only need to match the files written below.
        File.WriteAllText(Path.Combine(folder, "SourceAssetbundleInfo.json"), "{\"mainAssetName\": \"PadGame\", \"sceneAssetbundleName\": \"scenes\"," +
            " \"prefabAssetbundleName\": \"prefabs\", \"resourceAssetbundleName\": \"resources\"}");
        File.WriteAllText(Path.Combine(folder, "scenes"), "{\"scenes\": {\"Assets/PadGame.unity\": [{\"name\": \"Ground\"}]}}");
        File.WriteAllText(Path.Combine(folder, "prefabs"), "{}");
        File.WriteAllText(Path.Combine(folder, "resources"), "{}");
        return PlayerProcess.Pack(folder, "PadGame");
    }

    static int Count(string text, string part) {
        // Splitting on the whole string counts non-overlapping matches: two matches give three
        // pieces, so the result is 2. Text without the part gives 0.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void TheDeviceListScansAndAClickConnectsThenTheSceneIsEntered() {
        var output = Run("show Peripheral UI");
        Assert.Contains("Device Item Single(Clone) [Image, PeripheralUIDeviceItem, ClickCall]", output);
        Assert.Contains("Device Name [Text] \"SuperAR_1\"", output);
        Assert.Contains("Tip [Text] \"Select a device\"", output);
        // The IndexOf order shows the device is chosen before the video starts to load.
        Assert.True(output.IndexOf("选择蓝牙: SuperAR_1") < output.IndexOf("Begin load VR Video"));
        Assert.Contains("Calibration Scene==>VR Video", output);
        Assert.Equal(1, Count(output, "Device List"));
    }

    [Fact]
    public void ConnectingLoadsTheShippedConfigAndBindsButtonsAndPad() {
        // Each device message is the device name joined to a code. The asserts check that the
        // shipped config was found, the pad was added with its key bindings and stick range
        // logged, and three stick directions were reported.
        var output = Run("device SuperAR_643200", "device SuperAR_640032", "device SuperAR_646464");
        Assert.DoesNotContain("外设配置文件路径错误", output);
        Assert.Contains("添加设备\"SuperAR\"", output);
        Assert.Contains("key: \"2\" 命令: \"0300\" State: \"Down\"", output);
        Assert.Contains("key: \"2\" 命令: \"0301\" State: \"Up\"", output);
        Assert.Contains("Range: \"640000=>646464\"", output);
        Assert.Contains("设置==>蓝牙手柄开", output);
        Assert.Contains("Direction Type 1\nDirection (-1.0, 0.0)", output);
        Assert.Contains("Direction Type 4\nDirection (0.0, -1.0)", output);
        Assert.Contains("Direction (1.0, 1.0)", output);
    }

    // A stick held to the right past PeripheralManager's repeat interval (0.3 s) announces its direction again when it moves on
    // within that direction; before the interval it does not.
    [Fact]
    public void AHeldStickDirectionRepeatsAfterTheInterval() {
        // Trace: pad 64 32 prints Type 2 and (1.0, 0.0). After 0.5 s, past the 0.3 s interval, pad
        // 60 32 prints Type 2 again with (0.9, 0.0). Only 0.1 s later, pad 64 32 prints (1.0, 0.0)
        // with no Type line.
        var output = Run("pad 64 32", "wait 0.5", "pad 60 32", "wait 0.1", "pad 64 32", "wait 0.1");
        Assert.Contains("Direction Type 2\nDirection (1.0, 0.0)\nDirection Type 2\nDirection (0.9, 0.0)\nDirection (1.0, 0.0)\n", output);
    }

    // In the AR catalogue entered without a pad, a model tile shows the head-mounted device list; a device clicked there
    // connects, the list closes (the AR scene already left) and the model opens.
    [Fact]
    public void AnArModelTileShowsTheHeadMountedDeviceListWhichConnectsAndCloses() {
        // The test stops at once unless Catalogue.Server has been set up.
        Assert.NotNull(Catalogue.Server);
        // This run does not use the Play prefix. It enters AR without a device, and the multiple
        // device list appears only once a model tile is reached.
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--screen", "Multiple", "--peripheral", "on" }, "wait 2", "click Enter Without Device",
            "wait 3", "click Tile 1", "wait 4", "click Tile 1", "wait 3", "click Tile 1", "wait 4", "show Peripheral Multiple UI",
            "click Device Item Multiple(Clone)", "wait 4", "show Model Container");
        Assert.Contains("Device Item Multiple(Clone) [Image, PeripheralUIDeviceItem, ClickCall]", output);
        Assert.Contains("选择蓝牙: SuperAR_1", output);
        // Model Container holding cube shows that the model opened after the list closed.
        Assert.Contains("Model Container\n  cube [MeshFilter, MeshRenderer]", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void DeviceMessagesDriveTheModelControllersAndHomePageLeavesForTheArEntranceWithTheSavedPad() {
        var model = PlayerProcess.Pack(PackageTests.Sample, "DeskLamp");
        // The gyro lands the view before the first three device messages, which give two Key1
        // events and one unknown code.
        var output = Play(model, "wait 6", "gyro 90 0 0", "wait 0.1", "device SuperAR_0100", "device SuperAR_0101", "device SuperAR_0999",
            "wait 0.1", "show Model UI", "click Model Setting", "click Model Rotate", "pad 64 32", "wait 0.5", "where Arm",
            "device SuperAR_0201", "wait 0.5", "where Arm", "device SuperAR_0300", "device SuperAR_0301", "wait 2");
        Assert.Contains("Key1 0\nKey1 1\n", output);
        Assert.Contains("Error: Actions不包含命令\"0999\"", output);
        Assert.Contains("  Model Control UI\n    Model Move", output);
        Assert.Contains("Direction Type 2\nDirection (1.0, 0.0)", output);
        // Both where Arm reports show 270 degrees, so the report after the 0201 message is
        // unchanged from the one after the held stick.
        Assert.Equal(2, Count(output, "Arm position (0.0, 0.0, 6.0) rotation (0.0, 270.0, 0.0)"));
        Assert.Contains("Key2 1", output);
        Assert.DoesNotContain("未查询到匹配按钮", output);
        // Key3 followed at once by Escape Scene shows that the last button pair leaves the model
        // scene.
        Assert.Contains("Key3 1\nEscape Scene: VR Model HRPackage Model", output);
        Assert.Contains("获取蓝牙状态", output);
        // The default scan result appears only once in the whole run.
        Assert.Equal(1, Count(output, "Unity默认扫描结果"));
    }

    [Fact]
    public void InAGameDisconnectDropsThePadAndShowsTheArSwitchAndReconnectBindsItAgain() {
        // Between disconnect and reconnect, the 0101 message finds no bound action. After
        // reconnecting, the 0100 and 0101 pair gives Key1 again.
        var output = Play(GamePackage(), "show Import GameManager(Clone)", "peripheral Disconnect", "device SuperAR_0101", "show SWITCH_VIRTUAL",
            "peripheral Reconnected", "device SuperAR_0100", "device SuperAR_0101", "device SuperAR_646432", "show SWITCH_VIRTUAL");
        Assert.Contains("Calibration Scene==>PadGame", output);
        Assert.Contains("Import GameManager(Clone) [VRImportGameSceneManager]", output);
        Assert.Contains("Disconncect SuperAR\n移除设备\"SuperAR\"\n设置==>蓝牙手柄关", output);
        Assert.Contains("Error: Actions不包含命令\"0101\"", output);
        Assert.Contains("外设状态: Reconnected", output);
        // There are two selections and two pad-on settings: one from the Play prefix connection
        // and one from the reconnect.
        Assert.Equal(2, Count(output, "选择蓝牙: SuperAR_1"));
        Assert.Equal(2, Count(output, "设置==>蓝牙手柄开"));
        Assert.Contains("Key1 1", output);
        // Only one of the two shows lists the icon; the test name places it after the disconnect.
        Assert.Equal(1, Count(output, "SWITCH_VIRTUAL Icon"));
        Assert.Contains("Direction (0.0, 1.0)", output);
        Assert.DoesNotContain("KEYHR_", output);
        Assert.DoesNotContain("Exception", output);
    }
}
