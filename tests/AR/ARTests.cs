using System.IO;
using System.Linq;
using Xunit;

public class ARSettingTests {
    // AR Setting: the label shows the saved eye distance (60 mm); the gaze dwelling on the right fill button raises it (about
    // 1 mm a second), on the left one lowers it, and each eye camera sits half the distance from the middle; Enter AR saves
    // it to the viewer parameters file and loads AR Mode.
    [Fact]
    public void DwellSetsTheEyeDistanceAndEnterARSavesIt() {
        var data = PlayerProcess.NewDataFolder();
        var output = PlayerProcess.Run(new[] { "--entrance", "ARSetting", "--screen", "Multiple", "--net", "off", "--data", data },
            "gyro 90 0 0", "wait 3", "show AR Setting Manager", "local Left Eye Camera", "gyro 78.69 -90 -90", "wait 3.1", "gyro 90 0 0",
            "show Eye Distance", "local Left Eye Camera", "local Right Eye Camera", "gyro 78.69 90 90", "wait 2.1", "gyro 90 0 0", "show Eye Distance",
            "click Enter AR", "wait 4", "show AR Mode Manager");
        Assert.Matches("Eye Distance \\[Text\\] \"60\"[^$]*Eye Distance \\[Text\\] \"63\"[^$]*Eye Distance \\[Text\\] \"61\"", output);
        Assert.Matches("Left Eye Camera local position \\(-0.030, [^$]*Left Eye Camera local position \\(-0.032, 0.000, 0.000\\)\nRight Eye Camera local position \\(0.032,", output);
        Assert.Contains("\"InterLensDistance\": 0.061", File.ReadAllText(Directory.GetFiles(data, "Parameters.json", SearchOption.AllDirectories).Single()));
        Assert.Contains("Title [Text] \"3D Display\"", output.Substring(output.IndexOf("AR Mode Manager")));
    }
}

public class ARModeTests {
    // AR Mode on the content server: the home page from EntranceFile.json, a column (title by language, model tiles marked
    // for download, covers downloaded into the cover map), the User menu's Favourites, Back to home, paging a seven-item
    // column with Next/Pre (AR off; a page's tiles in any order), and a video tile that plays on the Multiple screen (its 3D
    // controls, the head controller).
    [Fact]
    public void CatalogueOpensAColumnGoesBackAndPlaysAVideo() {
        Assert.NotNull(Catalogue.Server);
        var data = PlayerProcess.NewDataFolder();
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--screen", "Multiple", "--data", data },
            "wait 3", "click Tile 1", "wait 4", "show AR Mode Manager", "click Favourites", "wait 4", "show Column Title", "click Back Image", "wait 2", "show Tile 3",
            "click Tile 2", "wait 4", "click Next Page", "wait 4", "show Show Plane 1", "show Show Plane 2", "click Pre Page", "wait 4", "show AR Mode Manager",
            "click Tile 1", "wait 4", "show VR Video Manager", "show Video Controls", "show Head Controller View");
        Assert.Contains("Column Title [TextMesh] \"3D Show\"", output);
        var column = output.Substring(output.IndexOf("Column Title [TextMesh] \"3D Show\"") - 900, 900);
        Assert.Contains("\"Cube\"", column);
        Assert.Contains("Update Mark", column);
        Assert.Contains("Title [Text] \"360 Videos\"", output);
        var pages = output.Substring(output.IndexOf("Show Plane 1 [ARModeShowPlane]\n  Tile 1 [Image, HREventTrigger]\n    Title [Text] \"Video 7\""));
        Assert.StartsWith("Show Plane 2 [ARModeShowPlane]\nAR Mode Manager", pages.Substring(pages.IndexOf("Show Plane 2")));
        Assert.Equal(new[] { "\"Sample video\"", "\"Video 2\"", "\"Video 3\"", "\"Video 4\"", "\"Video 5\"", "\"Video 6\"" },
            pages.Split('\n').Where(l => l.StartsWith("      Title [Text]")).Select(l => l.Substring(19)).Order());
        Assert.Contains("Column Title [TextMesh] \"Favourites\"", output);
        Assert.Contains("位置 : " + Catalogue.Server.Url + "/files/sample.mp4", output);
        Assert.Contains("VR Video Manager [VRNormalVideoSceneManager]\nVideo Controls [VideoNormalController", output);
        Assert.Contains("\nHead Controller View\n", output);
        Assert.DoesNotContain("设置Single", output);
        Assert.Contains("Cover_103.png", File.ReadAllText(Directory.GetFiles(data, "CoverPictureMap.json", SearchOption.AllDirectories).Single()));
    }

    // Back to a loaded page and on again before its tiles' details come: the second page shows its one tile alone, the first
    // page's detail answers no longer fill it.
    [Fact]
    public void AFlipDropsTheDetailsStillComingForTheOldPage() {
        Assert.NotNull(Catalogue.Server);
        var output = PlayerProcess.Run(new[] { "--entrance", "AR" },
            "wait 3", "click Tile 2", "wait 4", "click Next Page", "wait 4", "click Pre Page", "click Next Page", "wait 4", "show AR Mode Manager");
        Assert.Equal(new[] { "\"Video 7\"" }, output.Split('\n').Where(l => l.StartsWith("      Title [Text]")).Select(l => l.Substring(19)));
    }

    // A column left before its list came opens again with its tiles.
    [Fact]
    public void AColumnLeftBeforeItsListCameShowsItsTilesWhenOpenedAgain() {
        Assert.NotNull(Catalogue.Server);
        var output = PlayerProcess.Run(new[] { "--entrance", "AR" },
            "wait 3", "click Tile 2", "click Back Image", "wait 2", "click Tile 2", "wait 4", "show AR Mode Manager");
        Assert.Equal(6, output.Split('\n').Count(l => l.StartsWith("      Title [Text]")));
    }
}

public class ARModeHomeTests {
    // A server that can't be reached: the home page falls back to the six default entries.
    [Fact]
    public void AFailedHomeDownloadShowsTheDefaultEntries() {
        var output = PlayerProcess.Run("http://127.0.0.1:9", new[] { "--entrance", "AR" }, "wait 5", "show AR Mode Manager");
        Assert.Equal(6, output.Split('\n').Count(l => l.StartsWith("      Title [Text]")));
        Assert.Contains("Title [Text] \"AR Application\"", output);
    }

    // A home file that comes back empty or not as JSON: the home page falls back to the six default entries too.
    [Theory]
    [InlineData("")]
    [InlineData("<html>Service unavailable</html>")]
    public void AHomeFileThatIsNoListShowsTheDefaultEntries(string body) {
        var folder = PlayerProcess.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "catalogue.json"), "{\"files\": []}");
        Directory.CreateDirectory(Path.Combine(folder, "Important_Files"));
        File.WriteAllText(Path.Combine(folder, "Important_Files", "EntranceFile.json"), body);
        using (var server = new ContentServer.Server(0, folder)) {
            var output = PlayerProcess.Run(server.Url, new[] { "--entrance", "AR" }, "wait 5", "show AR Mode Manager");
            Assert.Equal(6, output.Split('\n').Count(l => l.StartsWith("      Title [Text]")));
            Assert.Contains("Title [Text] \"AR Application\"", output);
        }
    }
}

public class ARModeGazeTests {
    // AR on, Multiple, through the gaze input module: the pressed gaze pulls the pager's hover bar to its right end and holds
    // it there (Next: page 2 of the seven-item column), then to its left end (Pre: page 1); the gaze entering the User
    // button fans its menu out (three buttons apart, scaled up), leaving it folds them in; History and Local files (the host
    // app's, here one video with the default cover) open; History's 360 video plays on the Multiple screen (the ring's LIGHT button).
    [Fact]
    public void TheGazePagesWithTheHoverBarAndOpensTheUserMenu() {
        Assert.NotNull(Catalogue.Server);
        var video = Path.Combine(PlayerProcess.SourceRoot, "stubs", "ContentServer", "catalogue", "sample.mp4");
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--screen", "Multiple", "--ar", "on", "--local", video },
            "wait 3", "click Tile 2", "wait 4", "gyro 78.69 -90 -90", "key Mouse0 down", "wait 4", "show Tile 1", "gyro 78.69 90 90", "wait 4",
            "key Mouse0 up", "show AR Mode Manager", "gyro 73.3 0 0", "wait 1", "where Local Files", "where History", "gyro 0 0 0", "wait 1",
            "where Local Files", "click History", "wait 4", "show Column Title", "show Tile 1", "click Local Files", "wait 4", "show Column Title", "show Tile 1",
            "click History", "wait 4", "click Tile 1", "wait 4", "show LIGHT", "show Head Controller View");
        var titles = output.Split('\n').Where(l => l.StartsWith("  Title [Text]") || l.StartsWith("Column Title")).ToList();
        Assert.Equal(new[] { "  Title [Text] \"Video 7\"", "Column Title [TextMesh] \"History\"",
            "  Title [Text] \"Sample 360 video\"", "Column Title [TextMesh] \"Local\"", "  Title [Text] \"sample\"" }, titles);
        Assert.Equal(new[] { "\"Sample video\"", "\"Video 2\"", "\"Video 3\"", "\"Video 4\"", "\"Video 5\"", "\"Video 6\"" },
            output.Split('\n').Where(l => l.StartsWith("      Title [Text]")).Select(l => l.Substring(19)).Order());
        Assert.Contains("Local Files position (0.4, -5.5, 10.0) rotation (0.0, 0.0, 0.0) scale (0.8, 0.8, 0.8)\n"
            + "History position (-2.3, -2.1, 10.0) rotation (0.0, 0.0, 0.0) scale (0.8, 0.8, 0.8)\n"
            + "Local Files position (0.0, -3.0, 10.0) rotation (0.0, 0.0, 0.0) scale (0.0, 0.0, 0.0)", output);
        Assert.Contains("Media Jumper==>VR Video 360\nLIGHT [FunctionButton, Video360Light]\n  LIGHT Button [HighlightUI, BoxCollider, HREventTrigger]\nHead Controller View\n", output);
        Assert.DoesNotContain("设置Single", output);
    }
}

public class ARModelTileTests {
    // A model tile in a column: never downloaded, its file state (EditorConnect through ConnectManager) marks it for update;
    // a click downloads it (progress, then complete: the mark goes, the label says Open, FileInformation.json keeps the
    // version and path); the next click finds it new and plays it in VR Model Base.
    [Fact]
    public void AModelTileDownloadsItsFileThenPlaysIt() {
        Assert.NotNull(Catalogue.Server);
        var data = PlayerProcess.NewDataFolder();
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--data", data },
            "wait 3", "click Tile 1", "wait 4", "hover Tile 1", "show Tile 1", "click Tile 1", "wait 3", "show Tile 1",
            "click Tile 1", "wait 4", "show Model Container");
        var lines = Catalogue.Lines(output);
        var before = output.IndexOf("Start Download: 立方体");
        Assert.True(before > 0);
        Assert.Contains("Update Mark [Image]", output.Substring(0, before));
        Assert.Contains("Play Label [Text] \"Update\"", output.Substring(0, before));
        var after = output.Substring(before);
        Assert.Contains("Complete", lines);
        Assert.Contains("Play Label [Text] \"Open\"", after);
        Assert.DoesNotContain("Update Mark", after.Substring(0, after.IndexOf("Play Label")));
        var info = File.ReadAllText(Directory.GetFiles(data, "FileInformation.json", SearchOption.AllDirectories).Single());
        Assert.Contains("\"fileVersion\": 2", info);
        Assert.Contains("cube.obj", info);
        Assert.Contains("AR Mode==>Calibration Scene", output);
        Assert.Contains("Media Jumper==>VR Model Base", output);
        Assert.Contains(lines, l => l.Trim() == "cube [MeshFilter, MeshRenderer]");
        Assert.DoesNotContain("Exception", output);
    }
}

public class ARTrackingTests {
    // AR on, Multiple: the Eyes controller starts Vuforia (its component factory set, nothing thrown); the image target
    // found at a point makes it aim with the AR cursor (10 along the target's line of sight, nothing hit there; the head no
    // longer steers it), found at another point moves it along that one's, hides a hovered tile's play icon, and in line with
    // the User button fans its menu out; lost makes it aim with the head (Gyroscope) again.
    [Fact]
    public void TrackingMovesTheCursorOfTheEyesController() {
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--screen", "Multiple", "--ar", "on", "--net", "off", "--data", PlayerProcess.NewDataFolder() },
            "wait 3", "show Controllers", "where Cursor Pointer", "hover Tile 1", "show Tile 1", "track found 3 1 10", "gyro 90 0 0", "wait 1",
            "where Cursor Pointer", "track found -2 1 5", "wait 1", "where Cursor Pointer", "hover Tile 1", "show Tile 1",
            "track found 0 -3 10", "wait 1", "where Local Files", "track lost", "wait 1", "where Cursor Pointer");
        Assert.Contains("Setting BehaviourComponentFactory", output);
        Assert.Contains("AR Controller View [ComponentFactoryStarterBehaviour]", output);
        Assert.DoesNotContain("Exception", output);
        var moves = output.Split('\n').Where(l => l.StartsWith("Cursor Pointer position")).Select(l => l.Split(" rotation")[0]).ToList();
        Assert.Equal(new[] { "Cursor Pointer position (0.0, -10.0, 0.0)", "Cursor Pointer position (2.9, 1.0, 9.5)", "Cursor Pointer position (-3.7, 1.8, 9.1)",
            "Cursor Pointer position (0.0, 0.0, 10.0)" }, moves);
        Assert.Contains("Local Files position (0.4, -5.5, 10.0) rotation (0.0, 0.0, 0.0) scale (0.8, 0.8, 0.8)", output);
        var tiles = output.Split("Tile 1 [Image, HREventTrigger]");
        Assert.Contains("Highlight\n  Play Icon\n    Play Label [Text] \"Open\"", tiles[1]);
        Assert.DoesNotContain("Play Icon", tiles[2]);
    }
}
