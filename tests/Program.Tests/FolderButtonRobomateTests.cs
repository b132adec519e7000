// Tests of FolderButtonRobomate: the built Player, with stubs/ on PATH, asks the explorer stand-in for the Resurse folder.
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

public class FolderButtonRobomateTests
{
    /// <summary>
    /// Resolves stubs two folders above this source file's folder, using the caller file path fixed
    /// at compile time.
    /// </summary>
    static string Stubs([CallerFilePath] string source = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs"));

    [Fact]
    public void ButtonOpensResurse()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { typeof(Host).Assembly.Location, "FolderButtonRobomate" })
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Stubs()
        };
        // Putting stubs first on PATH makes a program there be found before one of the same name
        // elsewhere.
        start.Environment["PATH"] = Stubs() + Path.PathSeparator + start.Environment["PATH"];
        using Process player = Process.Start(start);
        player.StandardInput.WriteLine("click folder");
        // Closing input ends the command stream, so the player can finish and ReadToEnd returns.
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        Assert.Contains("explorer.exe: open " + Stubs() + "\\Resurse", output);
    }
}
