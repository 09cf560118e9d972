// Stands in for the game's web server and its database, and for the Strava and intervals.icu APIs:
// the scripts' replies, computed from the data folder in the formats the game's code parses
// (tab/newline records, JSON, XML, raw heightmaps, zips), and what is posted, stored there.
// Folder: Accounts/<login>.txt (key=value, PlayerData names), Routes/<id>.txt, Climbs/<id>.txt,
// Career/Races.txt, Career/Difficulties.txt, Teams.txt, Bots.txt (tab tables with a header line),
// Strava/ (clients, tokens, uploads), Intervals/<login>.json, LogErrors/ (key, received logs), Counts.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    sealed class GameData
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>The account columns in the order PlayerData.LoadData reads them (89).</summary>
        static readonly string[] AccountFields = ("Abonnement Admin Sexe Points Points_Training Tps_attente_depart Pseudo Poids_Cycliste FTP CP WPRIME Quality "
            + Pairs("CP", "1S 5S 15S 30S 1 2 5") + " CP5_Test " + Pairs("CP", "10 30 60") + " "
            + Pairs("KG", "1S 2S 3S 4S 5S 10S 15S 20S 30S 40S 50S 1 110 120 130 2 230 3 4 5 6 7 8 9 10 20 30 60")).Split(' ');

        static readonly string[] OptionFields = { "Tps_attente_depart", "Pseudo", "Poids_Cycliste", "FTP", "CP", "WPRIME", "Quality" };

        static string Pairs(string prefix, string names) =>
            string.Join(" ", names.Split(' ').Select(n => prefix + n + "_Max " + prefix + n + "_Day"));

        readonly string dir;

        public GameData(string workDir)
        {
            dir = workDir;
            if (Directory.Exists(dir) && Directory.EnumerateFileSystemEntries(dir).Any()) return;
            var asm = typeof(GameData).Assembly;
            string today = DateTime.Today.ToString("yyyy-MM-dd"), tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            foreach (string name in asm.GetManifestResourceNames().Where(n => n.StartsWith("Seed/")))
            {
                string path = P(name.Substring(5).Replace('\\', '/'));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var reader = new StreamReader(asm.GetManifestResourceStream(name)))   // planned workouts are dated from today
                    File.WriteAllText(path, reader.ReadToEnd().Replace("@TODAY@", today).Replace("@TOMORROW@", tomorrow));
            }
        }

        string P(string relative) => Path.Combine(dir, relative);

        // ---- files: key=value and tab tables

        internal static Dictionary<string, string> ReadKv(string path)
        {
            var kv = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
                if (line.Length > 0 && line[0] != '#' && line.IndexOf('=') > 0)
                    kv[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            return kv;
        }

        /// <summary>Sets keys in place (other lines and comments kept), appends new ones.</summary>
        static void WriteKv(string path, Dictionary<string, string> changes)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            var left = changes.ToDictionary(c => c.Key, c => Regex.Replace(c.Value, "[\t\r\n]", " "));
            for (int i = 0; i < lines.Count; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (lines[i].StartsWith("#") || eq <= 0 || !left.TryGetValue(lines[i].Substring(0, eq), out string v)) continue;
                lines[i] = lines[i].Substring(0, eq) + "=" + v;
                left.Remove(lines[i].Substring(0, eq));
            }
            lines.AddRange(left.Select(c => c.Key + "=" + c.Value));
            File.WriteAllLines(path, lines);
        }

        List<Dictionary<string, string>> Table(string relative)
        {
            string[] lines = File.ReadAllLines(P(relative)).Where(l => l.Length > 0 && l[0] != '#').ToArray();
            string[] head = lines[0].Split('\t');
            return lines.Skip(1).Select(l => l.Split('\t'))
                .Select(c => head.Select((h, i) => (h, v: i < c.Length ? c[i] : "")).ToDictionary(x => x.h, x => x.v)).ToList();
        }

        void WriteTable(string relative, List<Dictionary<string, string>> rows)
        {
            var notes = File.ReadAllLines(P(relative)).TakeWhile(l => l.StartsWith("#")).ToList();
            var head = File.ReadAllLines(P(relative))[notes.Count].Split('\t');
            File.WriteAllLines(P(relative), notes.Concat(new[] { string.Join("\t", head) }).Concat(rows.Select(r => string.Join("\t", head.Select(h => r[h])))));
        }

        /// <summary>The scripts' list format: fields joined by '\n', each record ended by '\t'.</summary>
        static Reply Records(IEnumerable<IEnumerable<string>> records) =>
            Reply.Text(string.Concat(records.Select(r => string.Join("\n", r) + "\t")));

        static bool Int(string s, out int v) => int.TryParse(s, NumberStyles.Integer, Inv, out v);

        // ---- accounts

        Dictionary<string, string> AccountOf(string login, out string path)
        {
            path = null;
            if (login == null || !Regex.IsMatch(login, @"^[\w@-][\w.@-]*$")) return null;   // a plain file name under Accounts/
            path = P("Accounts/" + login + ".txt");
            return File.Exists(path) ? ReadKv(path) : null;
        }

        /// <summary>ChargementDataCompte: line 1 the 89 PlayerData fields, line 2 the number of career races.</summary>
        public Reply Account(Request r)
        {
            var acc = AccountOf(r["login"], out _);
            if (acc == null) return Reply.Text("unknown login", 404);
            string fields = string.Join("\t", AccountFields.Select(f => acc.TryGetValue(f, out string v) ? v : f == "Pseudo" ? "" : "0"));
            int races = Table("Career/Races.txt").Select(x => x["NUM_COURSE"]).Distinct().Count();
            return Reply.Text(fields + "\n" + races);
        }

        Reply SaveFields(Request r, IEnumerable<string> names)
        {
            var acc = AccountOf(r["login"], out string path);
            if (acc == null) return Reply.Text("unknown login", 404);
            var changes = new Dictionary<string, string>();
            foreach (string f in names.Where(n => r[n] != null))
            {
                // Typed columns: text as posted; numbers stored as the column's type; what is not a number leaves the column as it was.
                if (f == "Pseudo" || f == "Abonnement") changes[f] = r[f];
                else if (double.TryParse(r[f], NumberStyles.Float, Inv, out double d))
                    changes[f] = f == "WPRIME" || f.StartsWith("KG") ? d.ToString("R", Inv) : Math.Round(d).ToString(Inv);
            }
            WriteKv(path, changes);
            return Reply.Text("OK");
        }

        public Reply SaveOptions(Request r) => SaveFields(r, OptionFields);

        public Reply SaveCp(Request r) => SaveFields(r, AccountFields.Where(f => f.StartsWith("CP") && f.Contains("_")));

        public void SetSubscription(string login, string date)
        {
            if (AccountOf(login, out string path) == null) throw new ArgumentException("unknown login: " + login);
            WriteKv(path, new Dictionary<string, string> { ["Abonnement"] = date });
        }

        /// <summary>MAJRACE_*: counts the rides started/finished on a route.</summary>
        public Reply CountRace(string what, Request r)
        {
            if (!Int(r["id_race"], out int id)) return Reply.Text("id_race missing", 400);
            string path = P("Counts.txt"), key = what + ":" + id;
            var counts = File.Exists(path) ? ReadKv(path) : new Dictionary<string, string>();
            int n = counts.TryGetValue(key, out string v) ? int.Parse(v, Inv) + 1 : 1;
            WriteKv(path, new Dictionary<string, string> { [key] = n.ToString(Inv) });
            return Reply.Text("OK");
        }

        // ---- routes and climbs

        IEnumerable<Course> Courses(string folder) =>
            Directory.GetFiles(P(folder), "*.txt").Select(f => Path.GetFileNameWithoutExtension(f)).Where(n => Int(n, out _))
                .Select(n => CourseOf(folder, int.Parse(n, Inv))).OrderBy(c => c.Id);

        Course CourseOf(string folder, int id) =>
            File.Exists(P(folder + "/" + id + ".txt")) ? new Course(id, P(folder + "/" + id + ".txt"), folder == "Climbs") : null;

        /// <summary>Every route with the Serialize_Data_Races columns in the class's order (the menus read ID, version, EN_PROD).</summary>
        public Reply CheckRacesMT(Request r) => Records(Courses("Routes").Select(c => new[] { c.Id.ToString() }
            .Concat("Version En_Prod Abonnement N_Terrain Stages Level Points Week_Number Heightmap_Number".Split(' ').Select(k => c.Get(k)))));

        /// <summary>CheckRaces (Routes), ChargementClimbs (Climbs): every file's ID and version.</summary>
        public Reply Versions(string folder) => Records(Courses(folder).Select(c => new[] { c.Id.ToString(), c.Get("Version") }));

        /// <summary>Download folders: Races_MT (route .xml, .zip of its tiles), Races (.xml, .raw), Climbs (.xml, .raw).</summary>
        public Reply Download(string folder, int id, string ext)
        {
            var c = CourseOf(folder == "Climbs" ? "Climbs" : "Routes", id);
            if (c == null || (folder == "Races_MT" ? ext == "raw" : ext == "zip"))
                return Reply.Text("no such file", 404);
            return ext == "xml" ? Reply.Bytes(c.Xml(), "application/xml")
                : ext == "zip" ? Reply.Bytes(c.Zip(), "application/zip") : Reply.Bytes(c.Raw(), "application/octet-stream");
        }

        /// <summary>ChargementData_Race (climbs), ChargementData_Race_Ballons (markers): records of the route "race".</summary>
        public Reply OfRace(Request r, Func<Course, IEnumerable<string[]>> records) =>
            Int(r["race"], out int id) && CourseOf("Routes", id) is Course c ? Records(records(c)) : Reply.Text("unknown race", 404);

        // ---- career

        static string Stage(Dictionary<string, string> row) => string.Join("\t",
            "ID_CRACE ID_PARCOURS NUM_COURSE NUM_ETAPE NAME_RACE NAME_ETAPE ADMIN NEED_ABO NIVEAU DIFFICULTE".Split(' ').Select(k => row[k]));

        Reply StageWhere(Func<Dictionary<string, string>, bool> match)
        {
            var row = Table("Career/Races.txt").FirstOrDefault(match);
            return row == null ? Reply.Text("no such stage", 404) : Reply.Text(Stage(row));
        }

        public Reply CareerRace(Request r) => StageWhere(x => x["ID_CRACE"] == r["ID_CRACE"]);

        public Reply CareerStage(Request r) => StageWhere(x => x["NUM_COURSE"] == r["num_course"] && x["NUM_ETAPE"] == r["num_etape"]);

        /// <summary>ChargementAllRaces (new-game cards): the first stage of every career race, one a line.</summary>
        public Reply CareerRaces(Request r) => Reply.Text(string.Join("\n", Table("Career/Races.txt")
            .GroupBy(x => x["NUM_COURSE"]).Select(g => Stage(g.OrderBy(x => int.Parse(x["NUM_ETAPE"], Inv)).First()))));

        public Reply CountSteps(Request r) => Reply.Text(Table("Career/Races.txt").Count(x => x["NUM_COURSE"] == r["num_course"]).ToString(Inv));

        public Reply Difficulty(Request r)
        {
            var row = Table("Career/Difficulties.txt").FirstOrDefault(x => x["DIFFICULTE"] == r["DIFFICULTE"]);
            return row == null ? Reply.Text("no such difficulty", 404) : Reply.Text(string.Join("\t", row.Where(c => c.Key != "DIFFICULTE").Select(c => c.Value)));
        }

        List<Dictionary<string, string>> TeamsOfLevel(Request r) => Table("Teams.txt").Where(t => t["Level"] == r["level"]).ToList();

        public Reply Teams(Request r) => Records(TeamsOfLevel(r).Select(t =>
            "ID Name ID_BOT1 ID_BOT2 ID_BOT3 ID_BOT4 ID_BOT5 A_SPRINTEUR A_PUNCHEUR A_GRIMPEUR".Split(' ').Select(k => t[k])));

        /// <summary>The riders of the level's teams, in the order of the bots table (rider n rides "Bots/n").</summary>
        public Reply Bots(Request r)
        {
            var ids = new HashSet<string>(TeamsOfLevel(r).SelectMany(t => new[] { t["ID_BOT1"], t["ID_BOT2"], t["ID_BOT3"], t["ID_BOT4"], t["ID_BOT5"] }));
            return Records(Table("Bots.txt").Where(b => ids.Contains(b["ID"])).Select(b =>
                "Name plaine descente vallons montagne endurance sprint pave prologue clm recuperation profil role ID".Split(' ').Select(k => b[k])));
        }

        /// <summary>Data_Obvatro.url_imgcareeer + num_Course + ".png": the elevation profile of the race's first stage.</summary>
        public Reply CareerImage(int numCourse)
        {
            var first = Table("Career/Races.txt").Where(x => x["NUM_COURSE"] == numCourse.ToString(Inv)).OrderBy(x => int.Parse(x["NUM_ETAPE"], Inv)).FirstOrDefault();
            var c = first == null ? null : CourseOf("Routes", int.Parse(first["ID_PARCOURS"], Inv));
            return c == null ? Reply.Text("no such image", 404) : Reply.Bytes(c.Png(), "image/png");
        }

        // ---- tokens: intervals.icu key, Strava link kept by the game server

        public Reply IntervalsToken(Request r)
        {
            var acc = AccountOf(r["login"], out _);
            if (acc == null) return Reply.Json(new { success = false, token = "", error = "unknown login", code = 404 });
            return acc.TryGetValue("IntervalsToken", out string t) && t != ""
                ? Reply.Json(new { success = true, token = t, error = "", code = 0 })
                : Reply.Json(new { success = false, token = "", error = "no intervals.icu key for this account", code = 404 });
        }

        public Reply GetTokens(Request r)
        {
            var acc = AccountOf(r["login"], out _);
            if (acc == null) return Reply.Text("unknown login", 404);
            string V(string k) => acc.TryGetValue(k, out string v) ? v : "";
            return Reply.Json(new { Token = V("StravaToken"), Refresh = V("StravaRefresh"), Expire = long.TryParse(V("StravaExpire"), out long e) ? e : 0 });
        }

        public Reply UpdateTokens(Request r)
        {
            if (AccountOf(r["login"], out string path) == null) return Reply.Text("unknown login", 404);
            if (r["access_token"] == null || r["refresh_token"] == null || !long.TryParse(r["expires_at"], out _)) return Reply.Text("tokens missing", 400);
            WriteKv(path, new Dictionary<string, string> { ["StravaToken"] = r["access_token"], ["StravaRefresh"] = r["refresh_token"], ["StravaExpire"] = r["expires_at"] });
            return Reply.Text("OK");
        }

        /// <summary>Chargement_Token.php: "login\taccess token".</summary>
        public Reply StravaTokenOfLogin(Request r)
        {
            var acc = AccountOf(r["login"], out _);
            return acc != null && acc.TryGetValue("StravaToken", out string t) && t != "" ? Reply.Text(r["login"] + "\t" + t) : Reply.Text("no Strava token", 404);
        }

        /// <summary>Recup_ID.php: the game's Strava application (client id and secret).</summary>
        public Reply StravaClient(Request r)
        {
            var row = Table("Strava/Clients.txt").FirstOrDefault(x => x["ID"] == r["id"]);
            return row == null ? Reply.Text("no such client", 404) : Reply.Json(new { client_id = row["client_id"], client_secret = row["client_secret"] });
        }

        // ---- log upload

        string LogKey => File.ReadAllText(P("LogErrors/Key.txt")).Trim();

        public Reply LogCredentials(Request r) => Reply.Json(new { cle = LogKey });

        public Reply ReceiveLog(Request r)
        {
            if (r.Bearer != LogKey) return Reply.Text("not authorised", 401);
            if (!r.Files.TryGetValue("file", out Upload f) || Path.GetFileName(f.FileName) == "") return Reply.Text("no file", 400);
            File.WriteAllBytes(P("LogErrors/" + Path.GetFileName(f.FileName)), f.Data);
            return Reply.Text("File " + Path.GetFileName(f.FileName) + " received (" + f.Data.Length + " bytes)");
        }

        // ---- Strava API (its own token registry: Strava/Tokens.txt)

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        static Reply StravaError(int status, string message, string resource, string field) =>
            Reply.Json(new { message, errors = new[] { new { resource, field, code = "invalid" } } }, status);

        public Reply StravaRefresh(Request r)
        {
            if (!Table("Strava/Clients.txt").Any(x => x["client_id"] == r["client_id"] && x["client_secret"] == r["client_secret"]))
                return StravaError(401, "Bad Request", "Application", "client_id");
            if (r["grant_type"] != "refresh_token") return StravaError(400, "Bad Request", "RefreshToken", "grant_type");
            var tokens = Table("Strava/Tokens.txt");
            var row = tokens.FirstOrDefault(x => x["Refresh"] == r["refresh_token"]);
            if (row == null) return StravaError(400, "Bad Request", "RefreshToken", "refresh_token");
            // A new access token is issued on every refresh here, even when the stored one still
            // has hours left. Strava hands back the existing access token unless it expires within
            // an hour.
            row["Access"] = "sa-" + Guid.NewGuid().ToString("N").Substring(0, 20);
            row["ExpiresAt"] = (Now + 21600).ToString(Inv);
            WriteTable("Strava/Tokens.txt", tokens);
            return Reply.Json(new { token_type = "Bearer", access_token = row["Access"], expires_at = Now + 21600, expires_in = 21600, refresh_token = row["Refresh"] });
        }

        public Reply StravaUpload(Request r)
        {
            var row = Table("Strava/Tokens.txt").FirstOrDefault(x => x["Access"] == r.Bearer && long.Parse(x["ExpiresAt"], Inv) > Now);
            if (r.Bearer == null || row == null) return StravaError(401, "Authorization Error", "Athlete", "access_token");
            if (!r.Files.TryGetValue("file", out Upload f)) return StravaError(400, "Bad Request", "Upload", "file");
            Directory.CreateDirectory(P("Strava/Uploads"));
            int id = Directory.GetFiles(P("Strava/Uploads"), "*.txt").Length + 1;
            string name = Path.GetFileName(f.FileName);
            File.WriteAllBytes(P("Strava/Uploads/" + id + "_" + name), f.Data);
            var meta = new Dictionary<string, string> { ["Athlete"] = row["Athlete"], ["File"] = name };
            // data_type is stored as posted, or as an empty string, and is never checked. Strava
            // rejects an upload whose data_type is missing or is not one of the file formats it
            // accepts.
            foreach (string k in new[] { "name", "description", "data_type", "activity_type", "commute" }) meta[k] = r[k] ?? "";
            WriteKv(P("Strava/Uploads/" + id + ".txt"), meta);
            return Reply.Json(new { id, id_str = id.ToString(Inv), external_id = name, error = (string)null, status = "Your activity is still being processed.", activity_id = (long?)null }, 201);
        }

        // ---- intervals.icu API: the planned events of the athlete whose API key is the bearer token

        public Reply IntervalsEvents(Request r)
        {
            string login = r.Bearer == null ? null : Directory.GetFiles(P("Accounts"), "*.txt")
                .FirstOrDefault(f => ReadKv(f).TryGetValue("IntervalsToken", out string t) && t == r.Bearer);
            if (login == null) return Reply.Json(new { status = 401, error = "Unauthorized" }, 401);
            string events = P("Intervals/" + Path.GetFileNameWithoutExtension(login) + ".json");
            // The whole stored event list of the account is returned, whatever dates the request
            // asks for. intervals.icu returns only the events within the requested oldest/newest
            // range.
            return Reply.JsonText(File.Exists(events) ? File.ReadAllText(events) : "[]");
        }
    }
}
