using System.IO;
using System.Linq;
using Xunit;

public class ARSettingTests {
    // AR Setting: the label shows the saved eye distance (60 mm); Enter AR saves it to the viewer parameters file and loads AR Mode.
    // (Dwelling on the fill buttons needs the gaze input module: not tested here.)
    [Fact]
    public void EnterARSavesTheEyeDistanceAndLoadsARMode() {
        var data = PlayerProcess.NewDataFolder();
        var output = PlayerProcess.Run(new[] { "--entrance", "ARSetting", "--screen", "Multiple", "--net", "off", "--data", data },
            "wait 3", "show AR Setting Manager", "click Enter AR", "wait 4", "show AR Mode Manager");
        Assert.Contains("Eye Distance [Text] \"60\"", output);
        Assert.Contains("\"InterLensDistance\": 0.06", File.ReadAllText(Directory.GetFiles(data, "Parameters.json", SearchOption.AllDirectories).Single()));
        Assert.Contains("Title [Text] \"3D Display\"", output.Substring(output.IndexOf("AR Mode Manager")));
    }
}

public class ARModeTests {
    // AR Mode on the content server: the home page from EntranceFile.json, a column (title by language, model tiles marked
    // for download, covers downloaded into the cover map), Back to home, the User menu's Favourites, and a video tile that plays.
    // (Paging with the hover bar and the User menu's fan-out need the gaze input module: not tested here.)
    [Fact]
    public void CatalogueOpensAColumnGoesBackAndPlaysAVideo() {
        Assert.NotNull(Catalogue.Server);
        var data = PlayerProcess.NewDataFolder();
        var output = PlayerProcess.Run(new[] { "--entrance", "AR", "--data", data },
            "wait 3", "click Tile 1", "wait 4", "show AR Mode Manager", "click Back Image", "wait 2", "show Tile 3",
            "click Favourites", "wait 4", "show Column Title", "click Tile 1", "wait 4", "show VR Video Manager");
        Assert.Contains("Column Title [TextMesh] \"3D Show\"", output);
        var column = output.Substring(output.IndexOf("Column Title [TextMesh] \"3D Show\"") - 900, 900);
        Assert.Contains("\"Cube\"", column);
        Assert.Contains("Update Mark", column);
        Assert.Contains("Title [Text] \"360 Videos\"", output);
        Assert.Contains("Column Title [TextMesh] \"Favourites\"", output);
        Assert.Contains("位置 : " + Catalogue.Server.Url + "/files/sample.mp4", output);
        Assert.Contains("VR Video Manager [VRNormalVideoSceneManager]", output);
        Assert.Contains("Cover_103.png", File.ReadAllText(Directory.GetFiles(data, "CoverPictureMap.json", SearchOption.AllDirectories).Single()));
    }
}
