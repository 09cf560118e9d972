// The stand-in Unity player: the start of the game on the stand-in engine (not Unity).
//   Player.exe [--data DIR] [--login NAME] [SCENE]      (default scene Menu_Connexion)
// Sets Application.dataPath (DIR, default a new folder) and persistentDataPath (a folder beside it, where the game's
// output also goes to Player.log), works in the folder above the data folder (as a game's folder), starts the game's
// statics afresh (as a new process), sets Compte.login, starts the game's server stand-in (its data in the folder
// Server beside the data folder, seeded when empty) and points the host map and Data_Obvatro.StravaApi at it, builds the
// scene from the scene table (Scenes.txt), runs frames and reads the commands below from the input, printing what each
// did, the game's Debug output, scene loads and URLs opened.
// In-process entry for tests: StandInPlayer.Player.Run(args, commands, output) -> exit code (0 ok, 1 unknown scene, 2 usage).
//   call TYPE.METHOD [ARG...]   click NAME [LINK]   set NAME VALUE   key KEY[+KEY...]   wait SECONDS
//   trainer power W cadence RPM hr BPM   file PATH   show [NAME]   scene   quit        (# starts a comment)
// call: a scene script's method, else a static class's (BleApi); an array argument is written a,b,c. click: an object,
// else the IMGUI button of that label.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandInPlayer
{
    public static class Player
    {
        static int Main(string[] args) => Run(args, Console.In, Console.Out);

        public static int Run(string[] args, TextReader commands, TextWriter output)
        {
            string data = null, login = null, scene = "Menu_Connexion";
            for (int i = 0; i < args.Length; i++)
            {
                if ((args[i] == "--data" || args[i] == "--login") && i + 1 < args.Length) { if (args[i] == "--data") data = args[++i]; else login = args[++i]; }
                else if (args[i].StartsWith("--")) { output.WriteLine("usage: Player.exe [--data DIR] [--login NAME] [SCENE]"); return 2; }
                else scene = args[i];
            }
            var oldOut = Host.Out; var oldDir = Environment.CurrentDirectory; var oldContext = SynchronizationContext.Current;
            string oldServer = UnityEngine.Networking.HostMap.LocalServer, oldStrava = Data_Obvatro.StravaApi;
            GameServer.StandInServer server = null;
            StreamWriter log = null;
            try
            {
                Host.Reset(); SimulatedDevices.Reset(); Host.Out = output = TextWriter.Synchronized(output);
                data = Path.GetFullPath(data ?? Path.Combine(Path.GetTempPath(), "Player-" + Guid.NewGuid().ToString("N").Substring(0, 8), "Game_Data"));
                Directory.CreateDirectory(data);
                Application.dataPath = data;
                Application.persistentDataPath = Path.Combine(Path.GetDirectoryName(data), "Persistent");
                Directory.CreateDirectory(Application.persistentDataPath);
                Environment.CurrentDirectory = Path.GetDirectoryName(data);
                SynchronizationContext.SetSynchronizationContext(Host.Context);
                output.WriteLine("data " + data);
                // As a player does: the game's output also goes to Player.log, the last one kept as Player-prev.log.
                string logPath = Path.Combine(Application.persistentDataPath, "Player.log");
                if (File.Exists(logPath)) File.Copy(logPath, Path.Combine(Application.persistentDataPath, "Player-prev.log"), true);
                log = new StreamWriter(new FileStream(logPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                Host.Out = TextWriter.Synchronized(new Tee(output, log));
                FreshStatics();
                // The sign-in scenes are not part of this program: the login is given here.
                Compte.login = login;
                // The game's server stand-in, with its data folder beside the game's (seeded when empty).
                server = new GameServer.StandInServer(Path.Combine(Path.GetDirectoryName(data), "Server"));
                UnityEngine.Networking.HostMap.LocalServer = server.BaseUrl;
                Data_Obvatro.StravaApi = server.BaseUrl + "www.strava.com/api/v3/";
                output.WriteLine("server " + server.BaseUrl);
                var table = SceneTable.Load();
                Host.SceneKnown = table.Knows;
                Host.BuildScene = table.Build;
                if (!table.Knows(scene)) { output.WriteLine($"scene {scene} is not part of this program"); return 1; }
                Host.Load(scene, () => table.Build(scene));
                output.WriteLine($"scene {scene} loaded");
                Host.Frame();
                var run = new Commands(output);
                string line;
                while (!Host.QuitRequested && (line = commands.ReadLine()) != null && run.Execute(line)) { }
                return 0;
            }
            finally
            {
                server?.Dispose(); log?.Dispose();
                UnityEngine.Networking.HostMap.LocalServer = oldServer; Data_Obvatro.StravaApi = oldStrava;
                Host.Out = oldOut;
                Environment.CurrentDirectory = oldDir;
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
        }

        // A new launch, as a new process: the game's statics start again from their initialisers (after dataPath is set).
        static void FreshStatics()
        {
            foreach (var t in typeof(Compte).Assembly.GetTypes().Where(t => !t.IsEnum && !t.IsGenericTypeDefinition))
            {
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
        }

        sealed class Tee : TextWriter
        {
            readonly TextWriter a, b;
            public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
            public override Encoding Encoding => a.Encoding;
            public override void Write(char c) { a.Write(c); b.Write(c); }
            public override void Write(string s) { a.Write(s); b.Write(s); }
            public override void WriteLine(string s) { a.WriteLine(s); b.WriteLine(s); }
        }

        // Words of a line; "quoted words" keep their spaces; an unquoted word starting with # ends the line.
        internal static List<string> Words(string line)
        {
            var words = new List<string>(); var w = new StringBuilder(); bool quoted = false, any = false;
            foreach (var c in line + " ")
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (any) words.Add(w.ToString()); w.Clear(); any = false; }
                else if (c == '#' && !quoted && !any) break;
                else { w.Append(c); any = true; }
            }
            if (any) words.Add(w.ToString());
            return words;
        }

        internal static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t.IsArray) { var items = s.Split(',').Select(x => Convert(x, t.GetElementType())).ToArray(); var a = Array.CreateInstance(t.GetElementType(), items.Length); Array.Copy(items, a, items.Length); return a; }
            if (t == typeof(bool)) return s == "1" || s.Equals("on", StringComparison.OrdinalIgnoreCase) || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // The scene's objects by path ("a/b/c") or by the end of their path; an active one first.
        internal static GameObject Find(string name)
            => Host.Objects.Where(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name)).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        internal static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
    }

    sealed class Commands
    {
        readonly TextWriter o;
        public Commands(TextWriter output) { o = output; }

        // False when the player stops.
        public bool Execute(string line)
        {
            var w = Player.Words(line);
            if (w.Count == 0) return true;
            o.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "call": Call(w); Host.Frame(); break;
                    case "click": Click(w); Host.Frame(); break;
                    case "set": Set(w); Host.Frame(); break;
                    case "key":
                        Host.Press(w[1].Split('+').Select(Key).ToArray());
                        o.WriteLine("key " + w[1]); Host.Frame(); break;
                    case "wait":
                        Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                        o.WriteLine($"waited {w[1]} s (game time {Time.time.ToString("F2", CultureInfo.InvariantCulture)} s)"); break;
                    case "trainer":
                        int Reading(string name) => int.Parse(w[w.IndexOf(name) + 1], CultureInfo.InvariantCulture);
                        SimulatedDevices.SetTrainer(Reading("power"), Reading("cadence"), Reading("hr"));
                        o.WriteLine($"trainer plugged: power {Reading("power")} W, cadence {Reading("cadence")} rpm, heart rate {Reading("hr")} bpm"); break;
                    case "file": SimulatedDevices.QueueFileAnswer(w[1]); o.WriteLine("the next file dialog answers " + w[1]); break;
                    case "show": Show(w.Count > 1 ? w[1] : null); break;
                    case "scene": o.WriteLine("scene " + SceneManager.GetActiveScene().name); break;
                    case "quit": o.WriteLine("quit"); return false;
                    default: o.WriteLine($"unknown command {w[0]} (call, click, set, key, wait, trainer, file, show, scene, quit)"); break;
                }
            }
            catch (Exception e)
            {
                o.WriteLine($"cannot {w[0]}: {e.Message}");
            }
            return !Host.QuitRequested;
        }

        // A KeyCode name (any case); a single digit is the digit key.
        static KeyCode Key(string k)
        {
            if (k.Length == 1 && char.IsDigit(k[0])) k = "Alpha" + k;
            var name = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(n => n.Equals(k, StringComparison.OrdinalIgnoreCase));
            if (name == null) throw new ArgumentException("no key " + k);
            return (KeyCode)Enum.Parse(typeof(KeyCode), name);
        }

        // As a button wired to the method would: on the scene's first script of that type.
        void Call(List<string> w)
        {
            int dot = w[1].LastIndexOf('.');
            string type = w[1].Substring(0, dot), method = w[1].Substring(dot + 1);
            var args = w.Skip(2).ToArray();
            var target = Host.Objects.OrderBy(g => g.activeInHierarchy ? 0 : 1).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == type);
            // else a static class of the game or of a plug-in (BleApi)
            var statics = target != null ? null : new[] { typeof(Compte).Assembly, typeof(BleApi).Assembly }.Select(a => a.GetType(type)).FirstOrDefault(t => t != null && t.IsAbstract && t.IsSealed);
            if (target == null && statics == null) { o.WriteLine($"no {type} in the scene"); return; }
            var m = (target?.GetType() ?? statics).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) { o.WriteLine($"{type} has no public method {method} taking {args.Length} argument(s)"); return; }
            var values = m.GetParameters().Select((p, i) => Player.Convert(args[i], p.ParameterType)).ToArray();
            object result;
            try { result = m.Invoke(m.IsStatic ? null : target, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); o.WriteLine($"called {type}.{method}: it threw"); return; }
            o.WriteLine($"called {type}.{method}" + (m.ReturnType != typeof(void) ? " -> " + Text(result) : ""));
        }

        void Click(List<string> w)
        {
            var go = GameObject.Find(w[1]) ?? Player.Find(w[1]);
            if (go == null) { o.WriteLine(Host.ClickGui(w[1]) ? "clicked " + w[1] : $"no {w[1]} in the scene"); return; }   // else an IMGUI button's label
            if (!go.activeInHierarchy) { o.WriteLine($"{w[1]} is not shown"); return; }
            GameObject took;
            if (w.Count > 2)
            {   // a link of a text, by index or by its text
                var text = go.GetComponent<TMP_Text>();
                int i = text == null ? -1 : int.TryParse(w[2], out var n) ? n : Array.FindIndex(text.textInfo.linkInfo, l => l.GetLinkText() == w[2] || l.GetLinkID() == w[2]);
                if (i < 0 || i >= (text?.textInfo.linkCount ?? 0)) { o.WriteLine($"{w[1]} has no link {w[2]}"); return; }
                took = StandInUI.Click(go, StandInUI.LinkPosition(text, i));
            }
            else took = StandInUI.Click(go);
            o.WriteLine(took != null ? "clicked " + w[1] : w[1] + " takes no click");
        }

        void Set(List<string> w)
        {
            var go = Player.Find(w[1]);
            if (go == null) { o.WriteLine($"no {w[1]} in the scene"); return; }
            string value = string.Join(" ", w.Skip(2));
            o.WriteLine(StandInUI.Set(go, value) ? $"{w[1]} = {StandInUI.Shown(go)}" : $"{w[1]} takes no value");
        }

        void Show(string name)
        {
            if (name == null)
            {
                foreach (var g in Host.Objects.Where(g => g.activeInHierarchy).ToList())
                    if (StandInUI.Shown(g) is string s) o.WriteLine($"{Player.PathOf(g)}: {s}");
                return;
            }
            var go = Player.Find(name);
            if (go == null) { o.WriteLine($"no {name} in the scene"); return; }
            var parts = new List<string> { go.activeInHierarchy ? "shown" : "hidden" };
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == go) parts.Add("selected");
            if (!(go.transform is RectTransform)) parts.Add("at " + go.transform.position);
            if (StandInUI.Shown(go) is string shown) parts.Add($"\"{shown}\"");
            if (go.GetComponent<Graphic>() is Graphic gr) { Color32 c = gr.color; parts.Add($"color #{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}"); }
            if (go.GetComponent<Image>() is Image image && image.sprite != null) parts.Add("sprite " + image.sprite.name);
            parts.AddRange(go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + (c is Behaviour b && !b.enabled ? " (off)" : "")));
            o.WriteLine($"{Player.PathOf(go)}: {string.Join(", ", parts)}");
        }

        static string Text(object v) => v == null ? "null" : v is float f ? f.ToString("0.###", CultureInfo.InvariantCulture)
            : v is System.Collections.IEnumerable e && !(v is string) ? "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]"
            : v.GetType().IsClass && v.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(object)
                ? "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + " " + Text(f.GetValue(v)))) + "}"
            : System.Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
