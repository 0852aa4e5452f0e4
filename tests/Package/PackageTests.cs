/*
 * Builds HR packages from source folders, runs the player on them as a separate process with typed
 * commands, and checks the log it prints. Pack copies a source's top-level files into a fresh
 * folder, can rewrite the version text in PackageComment.json, and zips the copy beside that
 * folder. Damage spoils a packed file in place, and Load turns a package and a data folder into
 * player arguments. Tests chain them as Load(Damage(Pack(...))). Tests that pass their own data
 * folder later look in it for unpacked models left behind. VersionCheck is also called directly
 * against a table of versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class PackageTests {
    // The sample MODEL package source shipped with the content server's catalogue.
    internal static readonly string Sample = Path.Combine(PlayerProcess.SourceRoot, "stubs", "ContentServer", "catalogue", "ModelPackage");

    // Packs a copy of a package source, its comment's playerVersion replaced when given.
    static string Pack(string source, string name, string version = null) {
        // A fresh data folder for each call keeps repeated packs under the same name apart. The
        // .hrpackage is written to that folder's parent, outside the folder being zipped.
        var folder = Path.Combine(PlayerProcess.NewDataFolder(), name);
        Directory.CreateDirectory(folder);
        // Only top-level files are copied, so any subfolders of the source are left out of the
        // package.
        foreach (var file in Directory.GetFiles(source))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        if (version != null) {
            var comment = Path.Combine(folder, "PackageComment.json");
            // Every occurrence of 1.2.2 in the comment text is replaced. Passing "1.3" turns a
            // playerVersion of 1.2.2 into 1.3, and with no version the copy keeps the source text
            // unchanged.
            File.WriteAllText(comment, File.ReadAllText(comment).Replace("1.2.2", version));
        }
        var package = Path.Combine(Path.GetDirectoryName(folder), name + ".hrpackage");
        HRPlayer.Start.Program.Pack(folder, package);
        return package;
    }

    // The package with the first byte of its bundle's compressed data spoilt, as in a damaged file.
    static string Damage(string package) {
        long at;
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(package))
            at = zip.GetEntry("desklamp_prefabs.hrfile").Offset;
        // The using block has already closed the zip, so the file is not held open while its bytes
        // are read and rewritten.
        var bytes = File.ReadAllBytes(package);
        // ZipEntry.Offset points at the entry's local header. That header has 30 fixed bytes, then
        // the file name, whose little-endian 16-bit length is at +26, then the extra field, whose
        // length is at +28. For the 23-character name desklamp_prefabs.hrfile with no extra field,
        // the first data byte is at at + 53.
        bytes[at + 30 + BitConverter.ToUInt16(bytes, (int)at + 26) + BitConverter.ToUInt16(bytes, (int)at + 28)] = 0xFF;
        File.WriteAllBytes(package, bytes);
        return package;
    }

    static string[] Load(string package, string data, params string[] options) {
        // Passing --data stops PlayerProcess.Run from adding a fresh folder of its own, so the
        // test knows where the player unpacks.
        var args = new List<string> { "--data", data, "--file", package };
        args.AddRange(options);
        return args.ToArray();
    }

    [Fact]
    public void APackedModelPackageOpensItsModelWhichTouchTurnsAndEscapeUnpacks() {
        var data = PlayerProcess.NewDataFolder();
        // The gyro, touch and clicks open the rotate control and drag it. Escape then leaves the
        // model, and the final show lists what is still loaded.
        var output = PlayerProcess.Run(Load(Pack(Sample, "DeskLamp"), data), "wait 60", "show Model Container",
            "gyro 90 0 0", "wait 0.1", "touch 960 540", "click Model Setting", "click Model Rotate", "drag 900 500 100 0", "where Arm",
            "click Escape Button", "wait 2", "show");
        Assert.Contains("Calibration Scene==>VR Model HRPackage Model", output);
        Assert.Contains("  DeskLamp(Clone)\n    Base\n      Base Collider [BoxCollider]", output);
        Assert.Contains("Arm position (0.0, 0.0, 6.0) rotation (0.0, 317.0, 0.0) scale (1.0, 1.0, 1.0)", output);
        Assert.Contains("VR Model HRPackage Model==>Media Jumper", output);
        // Only the text after the last Unity Escape is searched, so the Model Container shown
        // before escaping does not count.
        Assert.DoesNotContain("Model Container", output.Substring(output.LastIndexOf("Unity Escape")));
        // After escaping, no unpacked DeskLamp folder remains under the data folder's
        // Download/Models.
        Assert.False(Directory.Exists(Path.Combine(data, "persistent", "Download", "Models", "DeskLamp")));
        Assert.DoesNotContain("Exception", output);
        // A file name with more dots opens as well; a package whose bundle fails to unpack is not opened, and the player goes on.
        Assert.Contains("Calibration Scene==>VR Model HRPackage Model", PlayerProcess.Run(Load(Pack(Sample, "Desk.Lamp"), PlayerProcess.NewDataFolder()), "wait 60"));
        // Damage spoils the bundle inside an already packed zip, so packing succeeds and the
        // failure appears only when the player unpacks.
        var damaged = PlayerProcess.Run(Load(Damage(Pack(Sample, "DeskLamp")), PlayerProcess.NewDataFolder()), "wait 60", "show");
        Assert.Contains("解压失败", damaged);
        Assert.DoesNotContain("VR Model HRPackage Model", damaged);
        // The final show still lists the player manager, so the failed unpack leaves the player
        // running.
        Assert.Contains("HR Player [PlayerManager]", damaged);
        Assert.DoesNotContain("Exception", damaged);
    }

    [Fact]
    public void TheGazeSelectsByDwellAndZoomsByTiltThenTheTrackedCursorSelectsByItsPress() {
        // The wait 2 after gyro 80.5 gives the gaze time to dwell before Base is shown and Model
        // UI is reported.
        var output = PlayerProcess.Run(Load(Pack(Sample, "DeskLamp"), PlayerProcess.NewDataFolder(), "--screen", "Multiple", "--ar", "on"),
            "wait 60", "gyro 80.5 0 0", "wait 2", "show Base", "where Model UI", "click Model Setting", "click Model Zoom", "gyro 70 0 0", "wait 0.1",
            "where Base", "wait 3", "click Model Setting Back", "gyro 90 0 0", "track found", "wait 0.2", "where Model UI", "key Mouse0", "where Model UI");
        Assert.Contains("Base Collider [BoxCollider, SupperButton]", output);
        // Base is reported at scale 2.4 after the tilt to gyro 70 in zoom mode.
        Assert.Contains("Base position (0.0, -1.0, 6.0) rotation (0.0, 0.0, 0.0) scale (2.4, 2.4, 2.4)", output);
        // There are three Model UI reports, and exactly two are at this position. The first report
        // at (0, 0, 10) comes after both, so only the report after the Mouse0 press has moved.
        var toBase = "Model UI position (0.0, -1.6, 9.9)";
        Assert.Equal(2, output.Split(toBase).Length - 1);
        Assert.True(output.LastIndexOf(toBase) < output.IndexOf("Model UI position (0.0, 0.0, 10.0)"));
    }

    [Fact]
    public void APackageForAnotherPlayerVersionIsRefusedBeforeUnpacking() {
        var data = PlayerProcess.NewDataFolder();
        // Packing with 1.3 in place of 1.2.2 must produce the Player_Version_Lower refusal.
        var output = PlayerProcess.Run(Load(Pack(Sample, "DeskLamp", "1.3"), data), "wait 60");
        Assert.Contains("版本错误 :Player_Version_Lower", output);
        Assert.DoesNotContain("VR Model HRPackage Model", output);
        // No Models/DeskLamp folder exists, so the refusal came before anything was unpacked.
        Assert.False(Directory.Exists(Path.Combine(data, "persistent", "Download", "Models", "DeskLamp")));
    }

    [Fact]
    public void VersionCheckAnswersEveryVersionOnce() {
        var expected = new Dictionary<string, VersionError> {
            { "1.2.1", VersionError.NONE }, { "1.2.2", VersionError.NONE }, { "1.3", VersionError.Player_Version_Lower },
            { "1.1", VersionError.Source_Version_Lower }, { "1.2.2.0", VersionError.Source_Version_Higher }, { "1.2.1.5", VersionError.Source_Version_Higher },
        };
        foreach (var pair in expected) {
            var answers = new List<VersionError>();
            // VersionCheck answers through the callback. Comparing the collected calls with a
            // one-element array fails on a wrong answer and also on zero or repeated calls.
            VersionUtils.VersionCheck(pair.Key, answers.Add);
            Assert.Equal(new[] { pair.Value }, answers);
        }
    }

    [Fact]
    public void AGamePackagePassesThePeripheralCheckAndCalibrationIntoItsSceneAndEscapeUnloadsIt() {
        // This builds a minimal GAME source from JSON text. peripheralType [1] brings up the
        // device list, and the two bundle files hold the scene and prefab descriptions.
        var source = Path.Combine(PlayerProcess.NewDataFolder(), "TinyGame");
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, "PackageComment.json"),
            "{\"packageName\": \"TinyGame\", \"packageType\": \"GAME\", \"playerVersion\": \"1.2.2\", \"peripheralType\": [1]}");
        File.WriteAllText(Path.Combine(source, "SourceAssetbundleInfo.json"),
            "{\"mainAssetName\": \"TinyGame\", \"sceneAssetbundleName\": \"scenes.hrfile\", \"prefabAssetbundleName\": \"prefabs.hrfile\", \"resourceAssetbundleName\": \"\"}");
        File.WriteAllText(Path.Combine(source, "scenes.hrfile"), "{\"scenes\": {\"Assets/TinyGame/TinyGame.unity\": [{\"name\": \"Tiny Ground\"}]}}");
        File.WriteAllText(Path.Combine(source, "prefabs.hrfile"), "{\"assets\": {\"assets/tinygame/ball.prefab\": {\"name\": \"Ball\"}}}");
        var data = PlayerProcess.NewDataFolder();
        // Clicking the listed device passes the peripheral check. The show after wait 3 should
        // then list the game's scene objects.
        var output = PlayerProcess.Run(Load(Pack(source, "TinyGame"), data), "wait 60", "show Device List",
            "click Device Item Single(Clone)", "wait 3", "show", "click Escape Button", "wait 2", "show");
        Assert.Contains("Device Name [Text] \"SuperAR_1\"", output);
        Assert.Contains("Calibration Scene==>TinyGame", output);
        Assert.Contains("Tiny Ground\nImport GameManager(Clone) [VRImportGameSceneManager]", output);
        Assert.Contains("TinyGame==>Media Jumper", output);
        Assert.DoesNotContain("Import GameManager", output.Substring(output.LastIndexOf("Unity Escape")));
        Assert.False(Directory.Exists(Path.Combine(data, "persistent", "Download", "Models", "TinyGame")));
        // A game that asks for the scene it is in (the fruit game's EnterGame in a scene FruitGame) is refused, and its start goes on to end the loading.
        File.WriteAllText(Path.Combine(source, "PackageComment.json"),
            "{\"packageName\": \"FruitGame\", \"packageType\": \"GAME\", \"playerVersion\": \"1.2.2\", \"peripheralType\": [1]}");
        // Replacing TinyGame throughout the asset info sets mainAssetName to FruitGame, to match
        // the scene path written next.
        File.WriteAllText(Path.Combine(source, "SourceAssetbundleInfo.json"), File.ReadAllText(Path.Combine(source, "SourceAssetbundleInfo.json")).Replace("TinyGame", "FruitGame"));
        File.WriteAllText(Path.Combine(source, "scenes.hrfile"),
            "{\"scenes\": {\"Assets/FruitGame/FruitGame.unity\": [{\"name\": \"Enter\", \"components\": [{\"type\": \"EnterGame, FruitGameScripts\"}]}]}}");
        // The source folder is reused, so Pack copies the rewritten files under the new name.
        var again = PlayerProcess.Run(Load(Pack(source, "FruitGame"), PlayerProcess.NewDataFolder()), "wait 60", "click Device Item Single(Clone)", "wait 3", "show Loading Icon");
        Assert.Contains("场景FruitGame已经加载完成", again);
        // Loading Icon is reported as not active, which shows that loading was ended even though
        // the game was refused.
        Assert.Contains("error: no active object Loading Icon", again);
        Assert.DoesNotContain("Exception", again);
    }
}
