/*
 * Runs the built updater as a separate dotnet process on temporary folders, then checks what it
 * prints and what it leaves on disk. Each test makes its own folder, a zip and a shell script used
 * as the restart target. The script writes a mark file, so whether the updater started it shows up
 * as that file appearing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

public class UpdaterTests
{
    static readonly string UpdaterDll = Path.Combine(AppContext.BaseDirectory, "Updater.dll");

    static string Run(params string[] args)
    {
        // Only standard output is redirected and read to its end before waiting, so the updater's
        // messages are all captured.
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        psi.ArgumentList.Add(UpdaterDll);
        foreach (var a in args) psi.ArgumentList.Add(a);
        using var p = Process.Start(psi);
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "updater-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A restart target that leaves a mark file when it is started.
    static string MarkScript(string dir, string mark)
    {
        string script = Path.Combine(dir, "restart.sh");
        File.WriteAllText(script, "#!/bin/sh\necho started > '" + mark + "'\n");
        // SetUnixFileMode makes the script executable, which ties these tests to a Unix system.
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return script;
    }

    static bool WaitFor(string file)
    {
        // Polls up to 50 times 100 ms, that is 5 s, because the restarted script can still be
        // running after the updater has exited.
        for (int i = 0; i < 50 && !File.Exists(file); i++) System.Threading.Thread.Sleep(100);
        return File.Exists(file);
    }

    [Fact]
    public void Update_is_extracted_over_the_game_folder_and_the_game_restarted()
    {
        string work = NewDir(), game = Path.Combine(work, "game"), content = Path.Combine(work, "content");
        Directory.CreateDirectory(Path.Combine(game, "Data"));
        File.WriteAllText(Path.Combine(game, "Data", "version.txt"), "1.0");
        // The file is absent from the zip, so it shows that extraction overwrites and adds files
        // without clearing the folder.
        File.WriteAllText(Path.Combine(game, "keep.txt"), "untouched");
        Directory.CreateDirectory(Path.Combine(content, "Data"));
        File.WriteAllText(Path.Combine(content, "Data", "version.txt"), "2.0");
        File.WriteAllText(Path.Combine(content, "new.txt"), "new file");
        string zip = Path.Combine(work, "Update.zip");
        ZipFile.CreateFromDirectory(content, zip);
        string mark = Path.Combine(work, "restarted.mark");

        string output = Run(zip, game, MarkScript(work, mark));

        Assert.Contains("Update extracted successfully.", output);
        Assert.Contains("Restarting application...", output);
        Assert.Equal("2.0", File.ReadAllText(Path.Combine(game, "Data", "version.txt")));
        Assert.Equal("new file", File.ReadAllText(Path.Combine(game, "new.txt")));
        Assert.Equal("untouched", File.ReadAllText(Path.Combine(game, "keep.txt")));
        Assert.True(WaitFor(mark), "the game was not restarted");
    }

    [Fact]
    public void Bad_arguments_print_their_message_and_restart_nothing()
    {
        string work = NewDir(), mark = Path.Combine(work, "restarted.mark");
        string script = MarkScript(work, mark);
        string zip = Path.Combine(work, "Update.zip");
        // The zip holds one empty entry so that it exists, and the missing-folder case then fails
        // on the folder check alone.
        using (var z = ZipFile.Open(zip, ZipArchiveMode.Create)) z.CreateEntry("a.txt");

        // With only two arguments, the restart target is missing, so the updater prints its usage
        // text.
        Assert.Contains("Usage: Updater", Run(zip, work));
        Assert.Contains("Error: Zip file does not exist.", Run(Path.Combine(work, "missing.zip"), work, script));
        Assert.Contains("Error: Target directory does not exist.", Run(zip, Path.Combine(work, "missing"), script));
        // Gives a wrongly started script time to write its mark before the check.
        System.Threading.Thread.Sleep(500);
        Assert.False(File.Exists(mark));
    }
}
