/*
 * Packs a small folder that holds a nested file, reads the comment back with
 * HRPackageUtils.DecodePackageComment, and opens the zip with SharpZipLib.
 */
using System.IO;
using HRKit.Player.Internal;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class PackTests {
    [Fact]
    public void PackZipsTheFolderUnderItsEncodedComment() {
        var folder = PlayerProcess.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "PackageComment.json"),
            "{\"packageName\": \"Sample\", \"packageType\": \"MODEL\", \"playerVersion\": \"1.2.2\", \"peripheralType\": [1]}");
        Directory.CreateDirectory(Path.Combine(folder, "bundles"));
        File.WriteAllText(Path.Combine(folder, "bundles", "prefabs"), "{}");
        // The out folder does not exist beforehand, so Pack has to create the target's directory.
        var file = Path.Combine(folder, "out", "Sample.hrpackage");
        HRPlayer.Start.Program.Pack(folder, file);
        var comment = HRPackageUtils.DecodePackageComment(file);
        Assert.Equal(new[] { "Sample", "MODEL", "1.2.2" }, new[] { comment.packageName, comment.packageType, comment.playerVersion });
        Assert.Equal(new[] { PlayerControllerPeripheralType.SuperAR }, comment.peripheralType);
        using (var zip = new ZipFile(file)) {
            Assert.NotNull(zip.GetEntry("bundles/prefabs"));
            // The raw zip comment must not contain MODEL as plain text, so the comment is not
            // stored as written.
            Assert.DoesNotContain("MODEL", zip.ZipFileComment);
        }
    }
}
