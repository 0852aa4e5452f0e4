/*
 * Checks the player and its web-data layer against a local content server, judging results by
 * console output, returned data and files on disk. Catalogue's static field starts one shared
 * server over the build directory's catalogue and publishes its address in an environment
 * variable. WebDataTests and Catalogue.Play reach the server through that variable. Other tests
 * start private servers on folders they fill themselves and pass each server's URL to
 * PlayerProcess.Run directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The content server stand-in, started once on a free loopback port; HRPLAYER_SERVER points WebUtils and the player's processes at it.
static class Catalogue {
    public static readonly ContentServer.Server Server = Start();

    static ContentServer.Server Start() {
        // Port 0 lets the operating system choose a free port, so the real address is known only
        // from server.Url afterwards.
        var server = new ContentServer.Server(0, ContentServer.Server.Catalogue(AppContext.BaseDirectory));
        // The variable is set before Start returns, so it is in place by the time any caller can
        // read Server.
        Environment.SetEnvironmentVariable("HRPLAYER_SERVER", server.Url);
        return server;
    }

    // The player on `--load Net --file <id> [options]`.
    public static string Play(string fileAndOptions, params string[] commands) {
        // Reading Server forces the static initializer to run first, so the environment variable
        // exists before the player process is launched.
        Assert.NotNull(Server);
        // Splitting on single spaces means no option value may contain a space; "102 --screen
        // Multiple" becomes --load, Net, --file, 102, --screen, Multiple.
        return PlayerProcess.Run(("--load Net --file " + fileAndOptions).Split(' '), commands);
    }

    public static string[] Lines(string output) {
        // Trailing carriage returns are stripped so exact line comparisons also hold for CRLF
        // output.
        return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
    }
}

public class WebDataTests {
    /// <summary>
    /// Hands quest a callback that records the result, then pumps Engine.Frame up to 600 times
    /// until the callback fires. A callback given null still counts as an answer, which is how an
    /// unknown id is checked. The IDisposable that quest returns is ignored.
    /// </summary>
    static T Answer<T>(Func<Action<T>, IDisposable> quest) where T : class {
        T result = null;
        bool answered = false;
        quest(r => { result = r; answered = true; });
        for (int i = 0; i < 600 && !answered; i++) Engine.Frame();
        // Fails the test when no answer arrives within 600 frames.
        Assert.True(answered);
        return result;
    }

    [Fact]
    public void WebDataComesFromTheCatalogueInPagesWithItsFileAddresses() {
        // Touching Server starts the shared server and sets its address before WebDataManager
        // makes any request.
        Assert.NotNull(Catalogue.Server);
        Engine.Reset();
        var web = new GameObject("Managers").AddComponent<WebDataManager>();
        var columns = Answer<List<WebUtils.MediaColumn>>(done => web.LoadColumns(done));
        Assert.Equal(new[] { 7, 9, 13, 16 }, columns.Select(c => c.tagId));
        var page = Answer<List<WebUtils.MediaColumnDetail>>(done => web.LoadColumnDetail("16", 0, done));
        Assert.Equal(new[] { 104, 105 }, page.Select(f => f.fileId));
        // Column 16 holds two files on page 0, so page 1 comes back empty rather than null.
        Assert.Empty(Answer<List<WebUtils.MediaColumnDetail>>(done => web.LoadColumnDetail("16", 1, done)));
        var detail = Answer<WebUtils.MediaDetail>(done => web.LoadMediaDetail(102, done));
        // The catalogue's relative ossUrl comes back as an absolute address under the server's
        // /files/ path.
        Assert.Equal((1, 13, Catalogue.Server.Url + "/files/sample-360.mp4"), (detail.type, detail.tags, detail.ossUrl));
        Assert.Null(Answer<WebUtils.MediaDetail>(done => web.LoadMediaDetail(999, done)));
        var user = new WebUtils.WebParams(new WebUtils.WebParam("creatorId", "YOUR_USER_ID"), new WebUtils.WebParam("rows", 7), new WebUtils.WebParam("offset", 0));
        var history = Answer<WebUtils.WebArrayJson<WebUtils.MediaColumnDetail>>(done => WebUtils.QuestArray(WebUtils.QuestArrayType.Histroy, user, done));
        Assert.Equal(new[] { 102 }, history.array.Select(f => f.fileId));
        // Banners are requested with no parameters at all.
        var banners = Answer<WebUtils.WebArrayJson<WebUtils.Banner>>(done => WebUtils.QuestArray(WebUtils.QuestArrayType.Banner, null, done));
        Assert.Equal(101, banners.array.Single().newsId);
    }
}

public class NetMediaTests {
    [Fact]
    public async System.Threading.Tasks.Task AVideoByIdPlaysInVRVideoAndAnUnknownIdIsRefused() {
        var output = Catalogue.Play("101", "wait 3");
        Assert.Contains("位置 : " + Catalogue.Server.Url + "/files/sample.mp4", output);
        Assert.Contains("Calibration Scene==>VR Video\n", output);
        var unknown = Catalogue.Play("999", "wait 2");
        Assert.Contains("媒体不存在: 999", unknown);
        // An unknown id is refused before any scene load begins.
        Assert.DoesNotContain("Begin load Calibration Scene", unknown);
        // A large download that the client drops half-way ends only its own answer: the same server plays 101 next.
        var folder = PlayerProcess.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "catalogue.json"), "{ \"files\": [ { \"fileId\": 101, \"type\": 1, \"tags\": 7, \"ossUrl\": \"sample.mp4\" }, { \"fileId\": 2, \"ossUrl\": \"large.bin\" } ] }");
        SampleMedia.Video(folder, 5000);
        // 64 << 20 is 67,108,864 zero bytes, far more than the 1 MiB the client reads below.
        File.WriteAllBytes(Path.Combine(folder, "large.bin"), new byte[64 << 20]);
        using (var server = new ContentServer.Server(0, folder)) {
            // ResponseHeadersRead makes GetAsync return once the headers arrive, so only 1 MiB of
            // the body is read before disposal drops the connection mid-transfer.
            using (var client = new System.Net.Http.HttpClient())
            using (var response = await client.GetAsync(server.Url + "/files/large.bin", System.Net.Http.HttpCompletionOption.ResponseHeadersRead))
                response.Content.ReadAsStream().ReadExactly(new byte[1 << 20]);
            // This run uses the same server that just lost a client, showing that it still
            // answers.
            Assert.Contains("Calibration Scene==>VR Video\n", PlayerProcess.Run(server.Url, "--load Net --file 101".Split(' '), "wait 3"));
        }
        // With no server answering, the detail request is asked again once a second, not at once and without end.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        var closed = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // Splitting on the error text gives one more piece than it has occurrences. Over three
        // seconds, between 1 and 4 errors rules out both no retry and a tight retry loop.
        Assert.InRange(PlayerProcess.Run(closed, "--load Net --file 101".Split(' '), "wait 3").Split("访问服务器错误").Length - 1, 1, 4);
    }

    // The player on file id of a catalogue whose files 103 (an OBJ model) and 104 (a package) the server does not have.
    static string PlayMissing(string fileId, string data) {
        // A fresh data folder per call keeps one test's downloads from showing up in another's
        // checks.
        var folder = PlayerProcess.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "catalogue.json"),
            "{ \"files\": [ { \"fileId\": 103, \"type\": 2, \"ossUrl\": \"cube.obj\" }, { \"fileId\": 104, \"type\": 2, \"ossUrl\": \"DeskLamp.hrpackage\" } ] }");
        using (var server = new ContentServer.Server(0, folder))
            return PlayerProcess.Run(server.Url, ("--data " + data + " --load Net --file " + fileId).Split(' '), "wait 5");
    }

    [Fact]
    public void A360VideoByIdShowsTheRingLightAndVolumeWhoseBarsTellTheHost() {
        var output = Catalogue.Play("102 --screen Multiple", "wait 3",
            "click LIGHT Button", "click Light Bar/Start", "click VOLUME Button", "click Volume Bar/End", "show Function Ring");
        Assert.Contains("Calibration Scene==>VR Video 360", output);
        var lines = Catalogue.Lines(output);
        Assert.Contains("Set Light Action 0", lines);
        // Dragging the volume bar to its end may report a float just below 1, so both forms are
        // accepted.
        Assert.Contains(lines, l => l.StartsWith("Set Volume Action 0.9999") || l == "Set Volume Action 1");
        Assert.Contains(lines, l => l.Trim() == "Light Bar [Progressbar3D, HREventTrigger]");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnObjModelByIdIsDownloadedAndShownInVRModelBase() {
        var output = Catalogue.Play("103", "wait 3", "show");
        Assert.Contains("Calibration Scene==>VR Model Base", output);
        Assert.Contains("下载到 ", output);
        Assert.Contains(Catalogue.Lines(output), l => l.Trim() == "cube [MeshFilter, MeshRenderer]");
        Assert.DoesNotContain("Exception", output);
        // A model the server does not have (404) is not saved nor shown.
        var data = PlayerProcess.NewDataFolder();
        var missing = PlayMissing("103", data);
        Assert.Contains("下载失败 404", missing);
        Assert.DoesNotContain("下载到", missing);
        Assert.DoesNotContain("VR Model Base", missing);
        Assert.False(File.Exists(Path.Combine(data, "persistent", "Download", "Models", "cube.obj")));
    }

    [Fact]
    public void APackageByIdIsDownloadedAndOpensItsModel() {
        // Sixty seconds gives the package time to download and unpack before the container is
        // shown.
        var output = Catalogue.Play("104", "wait 60", "show Model Container");
        Assert.Contains("Download/Models/DeskLamp.hrpackage", output);
        Assert.Contains("Calibration Scene==>VR Model HRPackage Model", output);
        Assert.Contains("Model Container\n  DeskLamp(Clone)", output);
        Assert.DoesNotContain("Exception", output);
        // A package the server does not have (404) is not saved as one, so nothing is read or unpacked from it.
        var data = PlayerProcess.NewDataFolder();
        var missing = PlayMissing("104", data);
        Assert.Contains("下载失败 404", missing);
        Assert.DoesNotContain("Exception", missing);
        // Only the absence of the package file is checked; the missing server file produced a 404
        // instead.
        Assert.False(File.Exists(Path.Combine(data, "persistent", "Download", "Models", "DeskLamp.hrpackage")));
    }
}
