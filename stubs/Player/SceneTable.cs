// The stand-in for the game's scene files: builds a scene from the table in Scenes.txt (its format is described there),
// then fills the Inspector references by rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandInPlayer
{
    sealed class SceneTable
    {
        readonly Dictionary<string, List<List<string>>> scenes = new Dictionary<string, List<List<string>>>();
        static readonly Dictionary<string, Type> types = new[] { typeof(UnityEngine.Object).Assembly, Assembly.Load("Game") }
            .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        public static SceneTable Load()
        {
            var table = new SceneTable(); List<List<string>> lines = null;
            using (var r = new StreamReader(typeof(SceneTable).Assembly.GetManifestResourceStream("Scenes.txt")))
                for (string line; (line = r.ReadLine()) != null;)
                {
                    var w = Player.Words(line);
                    if (w.Count == 0) continue;
                    if (w[0] == "=") { lines = new List<List<string>>(); foreach (var name in w.Skip(1)) table.scenes[name] = lines; }
                    else lines.Add(w);
                }
            return table;
        }
        public bool Knows(string scene) => scenes.ContainsKey(scene);
        public void Build(string scene) => new Builder().Run(scenes[scene]);

        sealed class Builder
        {
            readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            readonly List<Component> scripts = new List<Component>();
            readonly List<Action> later = new List<Action>();
            readonly HashSet<string> missing = new HashSet<string>();

            public void Run(List<List<string>> lines)
            {
                var hide = new List<GameObject>();
                foreach (var l in lines.SelectMany(Repeat)) Line(l, hide);
                foreach (var a in later) a();
                for (int i = 0; i < scripts.Count; i++) Fill(scripts[i]);
                foreach (var g in hide) g.SetActive(false);
            }

            // A line with {A..B} (or {a,b,c}) stands for one line per n from A to B (per word); each such brace in it steps along.
            static IEnumerable<List<string>> Repeat(List<string> w)
            {
                var brace = new Regex(@"\{(\d+)\.\.(\d+)\}|\{([^{}]*,[^{}]*)\}");
                Func<Match, string[]> items = m => m.Groups[3].Success ? m.Groups[3].Value.Split(',')
                    : Enumerable.Range(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[1].Value) + 1).Select(n => n.ToString()).ToArray();
                var first = w.Select(x => brace.Match(x)).FirstOrDefault(m => m.Success);
                if (first == null) return new[] { w };
                return Enumerable.Range(0, items(first).Length).Select(n => w.Select(x => brace.Replace(x, m => items(m)[n])).ToList());
            }

            // [prefab] PATH [off] [tag=T] [at=x,y,z] [scale=x,y,z] [: Type ...] [member=value ...] [-> Type.Method]
            void Line(List<string> w, List<GameObject> hide)
            {
                bool prefab = w[0] == "prefab"; int i = prefab ? 1 : 0;
                var go = Object(w[i++], prefab);
                var comps = new List<Component>();
                for (; i < w.Count; i++)
                {
                    string t = w[i];
                    if (t == "off") hide.Add(go);
                    else if (t.StartsWith("tag=")) go.tag = t.Substring(4);
                    else if (t.StartsWith("at=") || t.StartsWith("scale="))
                    {
                        var v = t.Substring(t.IndexOf('=') + 1).Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        if (t[0] == 'a') go.transform.localPosition = new Vector3(v[0], v[1], v[2]); else go.transform.localScale = new Vector3(v[0], v[1], v[2]);
                    }
                    else if (t == ":") continue;
                    else if (t == "->") { Wire(go, w[i + 1]); break; }
                    else if (t.Contains("="))
                    {
                        string member = t.Substring(0, t.IndexOf('=')), value = t.Substring(t.IndexOf('=') + 1);
                        var targets = (comps.Count > 0 ? comps : go.GetComponents<Component>().ToList()).Where(c => Member(c.GetType(), member) != null).ToList();
                        if (targets.Count == 0) throw new InvalidDataException($"scene table: no component of {go.name} has {member}");
                        foreach (var target in targets) later.Add(() => Assign(target, member, value));
                    }
                    else if (types.TryGetValue(t, out var type))
                    {
                        var c = go.GetComponent(type) ?? Add(go, type);
                        comps.Add(c);
                    }
                    else if (missing.Add(t)) Host.Out.WriteLine($"(scene table: {t} is not in this build; {go.name} goes without it)");
                }
            }

            GameObject Object(string path, bool prefab)
            {
                if (made.TryGetValue(path, out var go)) return go;
                int slash = path.LastIndexOf('/');
                var parent = slash < 0 ? null : Object(path.Substring(0, slash), prefab);
                string name = path.Substring(slash + 1);
                go = prefab || (parent != null && Host.IsPrefab(parent)) ? Host.NewPrefab(name) : new GameObject(name);
                if (parent != null) go.transform.SetParent(parent.transform, false);
                return made[path] = go;
            }

            // A field or property, or a path of them (terrainData.terrainLayers).
            static MemberInfo Member(Type t, string path)
            {
                MemberInfo m = null;
                foreach (var name in path.Split('.'))
                {
                    if (t == null) return null;
                    m = (MemberInfo)t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    t = m is FieldInfo f ? f.FieldType : (m as PropertyInfo)?.PropertyType;
                }
                return m;
            }
            static object Get(object o, MemberInfo m) => m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);

            void Assign(object c, string path, string value)
            {
                int dot = path.LastIndexOf('.');
                if (dot > 0) { c = Get(c, Member(c.GetType(), path.Substring(0, dot))); path = path.Substring(dot + 1); }
                var m = Member(c.GetType(), path);
                var type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
                object v;
                if (value.StartsWith("[") && value.EndsWith("]"))
                {
                    var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var items = value.Substring(1, value.Length - 2).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Value(s, element)).ToList();
                    var array = Array.CreateInstance(element, items.Count);
                    for (int k = 0; k < items.Count; k++) array.SetValue(items[k], k);
                    v = type.IsArray ? array : Activator.CreateInstance(type, array);
                }
                else v = Value(value, type);
                // A list the Inspector shows but the script cannot replace (a dropdown's options): its items are added.
                if (m is PropertyInfo pi && !pi.CanWrite && Get(c, m) is System.Collections.IList list) { foreach (var x in (System.Collections.IEnumerable)v) list.Add(x); return; }
                if (m is FieldInfo fi) fi.SetValue(c, v); else ((PropertyInfo)m).SetValue(c, v);
            }

            object Value(string s, Type type)
            {
                if (!s.StartsWith("@") && typeof(UnityEngine.Object).IsAssignableFrom(type)) return Resources.Load(s, type);
                if (!s.StartsWith("@") && type != typeof(string) && type.GetConstructor(new[] { typeof(string) }) is ConstructorInfo made1) return made1.Invoke(new object[] { s });
                if (!s.StartsWith("@")) return Player.Convert(s, type);
                if (!made.TryGetValue(s.Substring(1), out var go)) throw new InvalidDataException("scene table: no object " + s);
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }

            // A control wired in the scene to a method of a script, as Unity's persistent calls: a Button's onClick, else the
            // value event of the object's control (Toggle, Slider, Dropdown, input field),
            // whose value is passed to a method taking one. In the scene: the scene's first script of that type; in a prefab:
            // the prefab's own script (the copy's, once copied).
            void Wire(GameObject go, string call)
            {
                int dot = call.LastIndexOf('.');
                string type = call.Substring(0, dot), method = call.Substring(dot + 1);
                var control = go.GetComponents<Selectable>().FirstOrDefault() ?? throw new InvalidDataException($"scene table: {go.name} has no control to wire");
                var e = control is Button b ? b.onClick : (UnityEventBase)control.GetType().GetProperty("onValueChanged")?.GetValue(control)
                        ?? (UnityEventBase)control.GetType().GetField("onValueChanged").GetValue(control);
                if (Host.IsPrefab(go))
                {
                    var script = go.transform.root.GetComponentsInChildren<MonoBehaviour>(true).First(c => c.GetType().Name == type);
                    var m = script.GetType().GetMethod(method, Type.EmptyTypes);
                    UnityEditor.Events.UnityEventTools.AddPersistentListener((UnityEvent)e, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, m));
                    return;
                }
                // Here the target script is looked up by type name on every call, and the listener
                // is a runtime one. Unity's persistent calls name one object when the scene is
                // saved and count in GetPersistentEventCount; these do not.
                Action<object> run = value =>
                {
                    var target = Host.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == type);
                    int wanted = value == null ? 0 : 1;
                    var m = target?.GetType().GetMethods().Where(x => x.Name == method && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == wanted ? 0 : 1).FirstOrDefault();
                    if (m == null) { Debug.LogError($"{go.name}: no {type}.{method} to call"); return; }
                    var p = m.GetParameters();
                    try { m.Invoke(target, p.Length == 0 ? null : new[] { value }); }
                    catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
                };
                if (e is UnityEvent click) click.AddListener(() => run(null));
                else typeof(Builder).GetMethod(nameof(Listen), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(e.GetType().BaseType.GetGenericArguments()[0]).Invoke(null, new object[] { e, run });
            }
            static void Listen<T>(UnityEvent<T> e, Action<object> run) => e.AddListener(v => run(v));

            // The Inspector rule: every field the Inspector shows that is still empty gets what the scene would hold.
            // An object reference: an object of that name carrying that type (below the script, else in the scene), else a
            // new one named after the field (a scene script's at the scene's root, a prefab's inside the prefab); a game
            // script type takes the scene's own script of that type if there is one. An asset: a blank one. A serialized
            // value (event, [Serializable] class, array, list, string) is made empty, as Unity's serializer makes it.
            void Fill(Component script)
            {
                for (var t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Storable(f.FieldType)) continue;
                        var old = f.GetValue(script);
                        if (old is UnityEngine.Object uo ? (bool)uo : old != null) continue;
                        f.SetValue(script, Make(f.FieldType, f.Name, script));
                    }
            }

            object Make(Type type, string name, Component owner)
            {
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) return Activator.CreateInstance(type, true);
                if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Resources.Load(name, type);
                bool inPrefab = Host.IsPrefab(owner.gameObject);
                var scope = owner.GetComponentsInChildren<Transform>(true).Select(x => x.gameObject).Concat(inPrefab ? new GameObject[0] : Host.Objects);
                var found = scope.FirstOrDefault(g => g.name == name && (type == typeof(GameObject) || g.GetComponent(type) != null))
                         ?? (inPrefab || type.Assembly == typeof(Component).Assembly ? null : Host.Objects.FirstOrDefault(g => g.GetComponent(type) != null));
                if (found == null)
                {
                    found = inPrefab ? Host.NewPrefab(name) : new GameObject(name);
                    if (inPrefab) found.transform.SetParent(owner.transform.root, false);
                    if (type != typeof(GameObject) && type != typeof(Transform)) Add(found, type);
                }
                return type == typeof(GameObject) ? (object)found : found.GetComponent(type);
            }

            // A component as the scene holds it: a terrain with its data and collider; a script to be filled by the rule.
            Component Add(GameObject go, Type type)
            {
                var c = go.AddComponent(type);
                if (c is Terrain terrain) { terrain.terrainData = new TerrainData(); go.AddComponent<TerrainCollider>(); }
                if (type.Assembly != typeof(Component).Assembly) scripts.Add(c);
                return c;
            }

            // The field types Unity's serializer keeps.
            static bool Storable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)
                || (t.IsArray && t.GetArrayRank() == 1 && Storable(t.GetElementType()))
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]))
                || (t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition);
        }
    }
}
