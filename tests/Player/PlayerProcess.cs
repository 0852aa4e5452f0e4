using System;
using System.Diagnostics;
using System.IO;

// Runs the player's start (HRPlayer.dll beside the tests) in its own process with typed commands,
// as a person would, and returns what it printed.
static class PlayerProcess {
    // The source tree (the folder holding HRPlayer.slnx), for the package sources and sample data.
    public static readonly string SourceRoot = FindRoot(AppContext.BaseDirectory);

    static string FindRoot(string folder) {
        return File.Exists(Path.Combine(folder, "HRPlayer.slnx")) ? folder : FindRoot(Path.GetDirectoryName(folder));
    }

    public static string NewDataFolder() {
        var data = Path.Combine(Path.GetTempPath(), "hrplayer-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        return data;
    }

    // Packs a package source folder into <name>.hrpackage in a new data folder and gives its path.
    public static string Pack(string source, string name) {
        var file = Path.Combine(NewDataFolder(), name + ".hrpackage");
        HRPlayer.Start.Program.Pack(source, file);
        return file;
    }

    public static string Run(string[] args, params string[] commands) {
        return Run(null, args, commands);
    }

    // With server given, the player's content server address (HRPLAYER_SERVER) for this run alone.
    public static string Run(string server, string[] args, params string[] commands) {
        var start = new ProcessStartInfo("dotnet") {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "HRPlayer.dll"));
        if (Array.IndexOf(args, "--data") < 0) { start.ArgumentList.Add("--data"); start.ArgumentList.Add(NewDataFolder()); }
        foreach (var arg in args) start.ArgumentList.Add(arg);
        if (server != null) start.Environment["HRPLAYER_SERVER"] = server;
        using (var process = Process.Start(start)) {
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException(string.Join(" ", args)); }
            return output.Result + error.Result;
        }
    }
}
