// Stand-in for Unity's Application, PlayerPrefs, JsonUtility, Resources and SceneManager.
// Not Unity: the folders are given by the stand-in player (or a test); scenes are built by the player's scene table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unity's dataPath is read-only and points at the game's data folder; here it can be set
        /// and starts at the current directory.
        /// </summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
        /// <summary>
        /// Unity opens the URL in the system's browser; this stub only writes it to the host's
        /// output.
        /// </summary>
        public static void OpenURL(string url) => Host.Out.WriteLine("open URL " + url);
        /// <summary>
        /// Unity closes the player; this stub only logs the request and raises the host's
        /// QuitRequested flag.
        /// </summary>
        public static void Quit() { Host.Out.WriteLine("application quit"); Host.QuitRequested = true; }
    }

    // Kept in PlayerPrefs.json under persistentDataPath, written at each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string file;
        static Dictionary<string, string> Prefs
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (prefs == null || f != file)
                {
                    file = f;
                    prefs = File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }
        internal static void Unload() => prefs = null;
        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quitting; this stub rewrites the
        /// whole JSON file on every SetString.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
    }

    // Unity's rules: public fields and [SerializeField] fields; nested objects only of [Serializable] types; no properties.
    public static class JsonUtility
    {
        sealed class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
                => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Allowed(f.FieldType)).Cast<MemberInfo>().ToList();
            static bool Allowed(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsSerializable
                || (t.IsArray && Allowed(t.GetElementType())) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Allowed(t.GetGenericArguments()[0]));
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms) { var p = base.CreateProperty(m, ms); p.Readable = p.Writable = true; return p; }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields(), MissingMemberHandling = MissingMemberHandling.Ignore };
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            var token = JToken.Parse(json);
            if (token.Type != JTokenType.Object) throw new ArgumentException("JSON must represent an object type.");
            var o = Activator.CreateInstance(typeof(T), true);
            JsonConvert.PopulateObject(json, o, settings);
            return (T)o;
        }
    }

    // No asset is packed here: Load gives a blank placeholder of the asked type, named after the path.
    public static class Resources
    {
        /// <summary>
        /// Unity gives null when no asset is at the path; this stub always returns a blank object
        /// of the asked type, named after the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, path.IndexOf("material", StringComparison.OrdinalIgnoreCase) >= 0 ? typeof(Material) : typeof(GameObject));
        public static Object Load(string path, Type type)
        {
            var name = Path.GetFileName(path);
            Object o = type == typeof(GameObject) || type == typeof(Object) ? Host.NewPrefab(name)
                : type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D(32, 32)
                : type == typeof(Material) ? new Material(Shader.Find("Standard"))
                : type == typeof(Sprite) ? Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), Vector2.zero)
                : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Asks the stand-in player to build the named scene at the end of the frame; a scene it does not know is reported.
    public static class SceneManager
    {
        internal static string active = "";
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => Request(sceneName, null);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Request(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); return Request(sceneName, op) ? op : null; }
        static bool Request(string name, AsyncOperation op)
        {
            Host.Out.WriteLine("load scene " + name);
            if (!Host.SceneKnown(name)) { Host.Out.WriteLine($"scene {name} is not part of this program"); return false; }
            Loop.pendingScene = name; Loop.pendingOp = op;
            return true;
        }
    }
}
