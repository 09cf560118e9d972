using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandInPlayer;
using Xunit;

// The stand-in player run in-process as the job tests drive it, and what its "show" commands printed.
static class PlayerRun
{
    // The training routes fetched in the Options scene, then back to the main menu.
    public static readonly string[] DownloadRoutes = { "wait 3", "click Navigation/Options", "wait 1", "click Download_Training", "wait 4", "click Back", "wait 3" };

    // A new folder for one game: its data in Game_Data, the server stand-in's data in Server, the player's log in Persistent.
    public static string NewRoot() => Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));

    // The player on root/Game_Data, signed in as login (none when null), from the scene given; its output.
    // A command is a line, a string[] of lines, or an Action run between two lines (a change on the server's side).
    public static string Play(string root, string login, string scene, params object[] commands)
    {
        var args = new List<string> { "--data", Path.Combine(root, "Game_Data"), scene };
        if (login != null) args.AddRange(new[] { "--login", login });
        var output = new StringWriter();
        Assert.Equal(0, Player.Run(args.ToArray(), new Commands(commands.SelectMany(c => c as string[] ?? new[] { c })), output));
        return output.ToString();
    }

    sealed class Commands : TextReader
    {
        readonly Queue<object> queue;
        public Commands(IEnumerable<object> commands) { queue = new Queue<object>(commands); }
        public override string ReadLine()
        {
            while (queue.Count > 0) { var command = queue.Dequeue(); if (command is Action action) action(); else return (string)command; }
            return null;
        }
    }

    // The track points of a GPX file that a GPX 1.1 reader finds.
    public static IEnumerable<System.Xml.Linq.XElement> GpxPoints(string path) =>
        System.Xml.Linq.XDocument.Load(path).Descendants(System.Xml.Linq.XName.Get("trkpt", "http://www.topografix.com/GPX/1/1"));

    // What each "show NAME" printed, in order: the quoted text, else shown/hidden.
    public static string[] Shown(string output, string name) => output.Split('\n').Where(l => l.StartsWith(name + ": ") || l.Contains("/" + name + ": "))
        .Select(l => l.Contains('"') ? l.Split('"')[1] : l.Split(':')[1].Split(',')[0].Trim()).ToArray();
}
