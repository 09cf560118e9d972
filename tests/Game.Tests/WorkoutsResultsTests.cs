using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using StandInPlayer;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The planned workouts, the end of a career stage (ranking, save, Strava), its result tables and podium, the export
// records and the trainer links, driven on the stand-in engine as the player runs the game.
public class WorkoutsResultsTests : IDisposable
{
    // The player's scene table and start-up (internal to the player) are reached by reflection.
    static readonly Type Table = typeof(Player).Assembly.GetType("StandInPlayer.SceneTable");
    readonly StringWriter log = new StringWriter();
    GameServer.StandInServer server;
    string root;

    // As the player starts the game: a new data folder, the game's statics afresh, the login, the scenes the test lets
    // the game load (from the player's scene table), and the server stand-in when asked.
    void Launch(bool withServer, params string[] scenes)
    {
        Host.Reset(); SimulatedDevices.Reset();
        root = PlayerRun.NewRoot();
        Application.dataPath = Path.Combine(root, "Game_Data"); Directory.CreateDirectory(Application.dataPath);
        Application.persistentDataPath = Path.Combine(root, "Persistent"); Directory.CreateDirectory(Application.persistentDataPath);
        SynchronizationContext.SetSynchronizationContext(Host.Context);
        typeof(Player).GetMethod("FreshStatics", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Host.Out = TextWriter.Synchronized(log);
        object table = Table.GetMethod("Load").Invoke(null, null);
        Host.SceneKnown = scenes.Contains;
        Host.BuildScene = n => Table.GetMethod("Build").Invoke(table, new object[] { n });
        Compte.login = "alice";
        Compte.MCompte = new PlayerData { Pseudo = "ALICE", FTP = 250, Poids_Cycliste = 70, Points = 100 };
        if (!withServer) return;
        server = new GameServer.StandInServer(Path.Combine(root, "Server"));
        HostMap.LocalServer = server.BaseUrl;
        Data_Obvatro.StravaApi = server.BaseUrl + "www.strava.com/api/v3/";
    }

    public void Dispose()
    {
        server?.Dispose(); HostMap.LocalServer = null;
        Host.Out = Console.Out; Host.SceneKnown = n => false; Host.BuildScene = n => { };
    }

    static void Load(string scene) => Host.Load(scene, () => Host.BuildScene(scene));
    static string ActiveScene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    static void Until(Func<bool> done, double seconds = 20)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end) { Host.Frame(); Thread.Sleep(2); }
        Assert.True(done(), "timed out");
    }

    string Server(string file) => Path.Combine(root, "Server", file);   // the server stand-in's data folder

    // 94 bots, of the teams 73..90 in turn.
    static void Peloton()
    {
        for (int i = 0; i < 94; i++)
        {
            Detail_Career_Step5.List_Data_Bots_Peloton.Add(new Data_Bots { Name = "Bot" + i, Team_Name = "Team" + (73 + i % 18), ID_TEAM = 73 + i % 18 });
            Detail_Career_Step5.Nom_Coureurs[i] = "Bot" + i;
        }
    }

    // The rows a result table added under its parent: "rank name time team", " *" when shown in the player's colour.
    static string[] Rows(string parent) => GameObject.Find(parent).transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)"))
        .Select(t => t.GetComponent<Scorescript_Step5>()).Select(s => string.Join(" ", new[] { s.rank, s.sname, s.time, s.team }
        .Select(g => g.GetComponent<Text>().text)) + (((Color32)s.rank.GetComponent<Text>().color).r == 242 ? " *" : "")).ToArray();

    // ---- planned workouts (intervals.icu calendar, trainer steps, .zwo files)

    static string Ride(string name, string date, string updated = "2024-05-01T00:00:00", string type = "Ride") =>
        $"{{\"name\":\"{name}\",\"type\":\"{type}\",\"start_date_local\":\"{date}\",\"updated\":\"{updated}\"}}";

    [Fact]
    public void Todays_ride_is_picked_from_the_calendar()
    {
        var today = new DateTime(2024, 5, 10);
        var one = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Run", "2024-05-10T07:00:00", type: "Run") + "," + Ride("Tempo", "2024-05-10T18:30:00") + "]", today);
        Assert.Equal("Tempo", one.Workout.name);
        Assert.Null(one.Message);

        var two = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Early", "2024-05-10T06:00:00", "2024-05-09T10:00:00") + ","
            + Ride("Edited", "2024-05-10T08:00:00", "2024-05-09T12:00:00") + "," + Ride("Old", "2024-05-10T09:00:00", "2024-05-08T10:00:00") + "]", today);
        Assert.Equal("Edited", two.Workout.name);
        Assert.Equal("Multiple bike activities found today. 'Edited' selected.", two.Message);

        var next = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Later", "2024-05-12T08:00:00") + "," + Ride("Run", "2024-05-10T08:00:00", type: "Run") + "]", today);
        Assert.Null(next.Workout);
        Assert.Equal($"Next bike activity scheduled for {new DateTime(2024, 5, 12).ToShortDateString()}.", next.Message);
        Assert.Equal("No bike activity scheduled for today. A past activity exists.",
            ProcessWorkout.GetTodayRideWorkout("[" + Ride("Before", "2024-05-08T08:00:00") + "]", today).Message);
        Assert.Equal("No bike activity scheduled for today.", ProcessWorkout.GetTodayRideWorkout("[" + Ride("Swim", "2024-05-10T08:00:00", type: "Swim") + "]", today).Message);

        Assert.Null(ProcessWorkout.GetWorkoutResponsesFromJson("{not json"));
        foreach (var empty in new[] { "[]", "{not json" })
        {
            var none = ProcessWorkout.GetTodayRideWorkout(empty, today);
            Assert.Null(none.Workout);
            Assert.Equal("No activities found in the calendar.", none.Message);
        }
    }

    [Fact]
    public void A_calendar_workout_becomes_trainer_steps()
    {
        Compte.MCompte = new PlayerData { FTP = 250 };
        var workout = ProcessWorkout.GetWorkoutResponsesFromJson(@"[{""name"":""Mix"",""description"":""d"",""type"":""Ride"",""workout_doc"":{""steps"":[
            {""duration"":300,""power"":{""units"":""%ftp"",""start"":50,""end"":70},""ramp"":true},
            {""reps"":2,""steps"":[{""duration"":60,""power"":{""units"":""%ftp"",""value"":120},""cadence"":{""units"":""rpm"",""value"":95}},
                                   {""duration"":30,""power"":{""units"":""w"",""value"":100}}]},
            {""duration"":120,""power"":{""units"":""w"",""start"":200,""end"":240}},
            {""duration"":600,""power"":{""units"":""power_zone"",""value"":2}},
            {""duration"":300,""freeride"":true},
            {""duration"":60,""power"":{""units"":""hr"",""value"":80}},
            {""duration"":60,""text"":""no target""}]}}]")[0];

        WorkoutFile file = new ProcessWorkout().ToWorkoutFile(workout);

        var zones = new WorkoutCalculator(0);
        string Step(WorkoutStep s) => s is Ramp r ? $"Ramp {r.Duration} {r.PowerLow}-{r.PowerHigh}"
            : s is SteadyState ss ? $"Steady {ss.Duration} {ss.Power} {ss.PowerLow}-{ss.PowerHigh} cad {ss.Cadence}"
            : s is FreeRide f ? $"Free {f.Duration} {f.PowerLow}-{f.PowerHigh} {f.TextEvent?.Message}" : s.GetType().Name;
        string[] expected = {
            "Ramp 300 125-175", "Steady 60 300 0-0 cad 95", "Steady 30 100 0-0 cad 0", "Steady 60 300 0-0 cad 95", "Steady 30 100 0-0 cad 0",
            "Steady 120 0 200-240 cad 0", $"Steady 600 0 {zones.Min_Zone_Calculator(250, 2)}-{zones.Max_Zone_Calculator(250, 2)} cad 0", "Free 300 0-0 Free Ride" };
        Assert.Equal(expected, file.WorkoutSteps.Select(Step).ToArray());
        Assert.Equal(new[] { "Mix", "d", "Ride", "Intervals.icu" }, new[] { file.Name, file.Description, file.SportType, file.Author });
    }

    // ---- the end of a career stage (Send_Ranking_Career_Step5)

    // A saved career game at stage 1 of 2 (race 1 of the server's data: routes 201 then 202), every rider carrying 1000 s
    // and 5 sprint and 5 climb points, the ranking lines empty as the race's start leaves them, then the race's end object.
    static Send_Ranking_Career_Step5 StageEnd(GameObject menu)
    {
        Peloton();
        var game = new CareerModeStrategy.CareerGame { Id = "g1", Login = "alice", RaceName = "Tour des Deux Vallees", StageName = "Stage 1",
            GameFileName = "g1.xml", IdCrace = 1, NumCourse = 1, IdParcours = 201, NumEtape = 1, NbStep = 2 };
        var central = new CareerModeStrategy.CareerCentral(); central.Games.Add(game);
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Data"));
        using (var f = File.Create(Path.Combine(Application.dataPath, "Data", "career_central.xml")))
            new XmlSerializer(typeof(CareerModeStrategy.CareerCentral)).Serialize(f, central);
        Menu_Connexion_MT_Career.currentGameId = "g1"; Menu_Connexion_MT_Career.NAME_RACE = "Tour des Deux Vallees";
        Menu_Connexion_MT_Career.Num_Etape = 1; Menu_Connexion_MT_Career.parcours = 201;
        for (int i = 0; i < 95; i++) { Menu_Connexion_MT_Career.T_Coureur[i] = 1000; Menu_Connexion_MT_Career.G_Coureur[i] = 5; Menu_Connexion_MT_Career.PD_Coureur[i] = 5; }
        foreach (var line in new[] { Detail_Career_Step5.Classement_G1, Detail_Career_Step5.Classement_G2, Detail_Career_Step5.Classement_G3,
                                     Detail_Career_Step5.Classement_PD1, Detail_Career_Step5.Classement_PD2, Detail_Career_Step5.Classement_PD3 })
            for (int i = 0; i < 10; i++) line[i] = -1;
        Generate_Terrain_Career_Step5.List_Data_Race_Ballons.Add(new Data_Race_Ballons { pts_G1 = 20, pts_G3 = 30, pts_PD1 = 10, pts_PD3 = 0 });
        Detail_Career_Step5.Nom_Climb = "Stage 1";
        Detail_Career_Step5.Pmoy.AddRange(new[] { 200, 210, 220 });
        for (int i = 0; i < 3; i++)
            Detail_Career_Step5.strava.Add(new Strava_Upload { longitude = new[] { 5.101, 5.102, 5.103 }[i], lattitude = 45.2, altitude = 300 + i, time = "2024-05-10T10:00:0" + i + "Z", power = 200 + i, hr = 140, cad = 90 });
        new GameObject("Strava").AddComponent<StravaManager>();
        var go = new GameObject("Race"); go.SetActive(false);
        var end = go.AddComponent<Send_Ranking_Career_Step5>();
        foreach (var (field, value) in new (string, object)[] { ("menu", menu), ("Text_Performance", new GameObject("Text_Performance").AddComponent<Text>()),
                                                                ("okButton", new GameObject("OK").AddComponent<Button>()) })
            typeof(Send_Ranking_Career_Step5).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(end, value);
        go.SetActive(true);
        return end;
    }

    [Fact]
    public void A_finished_stage_is_ranked_saved_for_the_next_stage_and_uploaded_to_Strava()
    {
        Launch(true, "Resultats_Career_Step5");
        var menu = new GameObject("Fin");
        var end = StageEnd(menu);
        // The rider has crossed the line (3725 s) with bots 0..89; bots 90..93 are still riding, 30 km done in 3000 s,
        // 1 to 4 km from the line, bot 91 the furthest along. Sprint 1 won by the rider, sprint 3 already has bot 4,
        // climb 1: bot 7 then the rider.
        for (int i = 0; i < 90; i++) Detail_Career_Step5.Classement_Etape[i] = 3000 + i;
        Detail_Career_Step5.Classement_Etape[94] = 3725;
        Timer_Game.timer_game = 3000;
        int[] waypoint = { 10, 40, 30, 20 };
        for (int i = 90; i < 94; i++)
        {
            var bot = Detail_Career_Step5.List_Data_Bots_Peloton[i];
            bot.distance = 30000; bot.Distance_Restante = 1000 * (i - 89); bot.waypoinIndex = waypoint[i - 90];
        }
        Detail_Career_Step5.Classement_G1[0] = 94; Detail_Career_Step5.Classement_G3[0] = 4; Detail_Career_Step5.index_g3 = 1;
        Detail_Career_Step5.Classement_PD1[0] = 7; Detail_Career_Step5.Classement_PD1[1] = 94;
        Detail_Career_Step5.Distance_Parcourue_Cyclist = 30000; Detail_Career_Step5.Points_gagnes = 28;
        Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist = 1;

        Host.Run(0.2f);   // bots still riding: the pop-up, the race simulated 10 times faster
        Assert.True(menu.activeSelf);
        Assert.Equal(10f, Time.timeScale);
        Assert.Equal(128, Compte.MCompte.Points);
        string gpx = Directory.GetFiles(Path.Combine(Application.dataPath, "Strava"), "Career*.gpx").Single();
        Assert.Equal(3, System.Xml.Linq.XDocument.Load(gpx).Descendants("trkpt").Count());
        Assert.Contains("<trkpt lon=\"5.102\" lat=\"45.2\">", File.ReadAllText(gpx));
        Assert.Contains("<power>202</power>", File.ReadAllText(gpx));

        ((Button)typeof(Send_Ranking_Career_Step5).GetField("okButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(end)).onClick.Invoke();
        Until(() => ActiveScene() == "Resultats_Career_Step5" && Directory.Exists(Server("Strava/Uploads")));
        Until(() => Directory.GetFiles(Server("Strava/Uploads"), "*.txt").Length == 1);

        Assert.Equal(1f, Time.timeScale);
        // Unfinished bots get the time their pace so far gives; the furthest along take the free places of sprint 3
        // (climb 3 gives no points here, so it stays empty).
        Assert.Equal(new[] { 3100f, 3200f, 3300f, 3400f }, Detail_Career_Step5.Classement_Etape.Skip(90).Take(4));
        Assert.Equal(new[] { 4, 91, 92, 93, 90, -1 }, Detail_Career_Step5.Classement_G3.Take(6));
        Assert.All(Detail_Career_Step5.Classement_PD3, p => Assert.Equal(-1, p));
        Assert.Equal(new[] { 25, 35, 33, 27 }, new[] { 94, 4, 91, 90 }.Select(i => Menu_Connexion_MT_Career.G_Coureur[i]));
        Assert.Equal(new[] { 15, 13, 5 }, new[] { 7, 94, 91 }.Select(i => Menu_Connexion_MT_Career.PD_Coureur[i]));
        Assert.Equal(new[] { 4725f, 4200f, 4000f }, new[] { 94, 91, 0 }.Select(i => Menu_Connexion_MT_Career.T_Coureur[i]));
        Assert.Equal("3725", PlayerPrefsX.GetStringArray("Ranking")[94]);

        var strategy = new GameObject("Career").AddComponent<CareerModeStrategy>();   // the race's one went with its scene
        var saved = strategy.LoadCentralFile().Games.Single();
        var next = new LoadAndSave().Charger_Parcours(Path.Combine(Application.dataPath, "Parcours", "202.xml")).Single();
        Assert.Equal((2, 202, "Stage 2"), (saved.NumEtape, saved.IdParcours, saved.StageName));
        Assert.True(saved.Slope > 0);
        Assert.Equal((float)next.D_Plus / next.Distance_Off * 100f, saved.Slope, 3);
        var data = strategy.LoadGame("g1.xml");
        Assert.Equal(4725f, data.GeneralClassification[94].Time);
        Assert.Equal(25, data.SprintClassification[94].Points);

        // The server's Strava token had expired: refreshed with Strava, kept by the game server, then used to upload.
        string account = File.ReadAllText(Server("Accounts/alice.txt"));
        Assert.DoesNotContain("StravaToken=sa-alice-0001", account);
        Assert.Contains("StravaToken=" + PlayerPrefs.GetString("access_token"), account);
        string upload = File.ReadAllText(Server("Strava/Uploads/1.txt"));
        Assert.Contains("name=Obvatro Cycling - Stage 1", upload);
        Assert.Contains("description=Career mode - Tour des Deux Vallees - Stage 1 - 3 w/kg - 1h 2m 5s @ 210 w", upload);
        Assert.Equal(File.ReadAllBytes(gpx), File.ReadAllBytes(Server("Strava/Uploads/1_" + Path.GetFileName(gpx))));
        Assert.Empty(Data_Connectors.Read_Data_Connectors());
    }

    [Fact]
    public void Quitting_a_stage_with_Strava_costs_the_penalty_and_keeps_a_refused_upload_for_later()
    {
        Launch(true);
        // The game server holds a token it believes valid, which Strava no longer accepts.
        string account = Server("Accounts/alice.txt");
        File.WriteAllText(account, File.ReadAllText(account).Replace("StravaExpire=1700000000", "StravaExpire=4102444800"));
        var end = StageEnd(new GameObject("Fin"));
        Host.Frame();

        end.Menu_Connexion_Avec_Enregistrement_Activite();
        Until(() => Data_Connectors.Read_Data_Connectors().Count == 1 && log.ToString().Contains("load scene Menu_Connexion"));

        Assert.Equal(new[] { 1180f, -25f, -25f }, new float[] { Menu_Connexion_MT_Career.T_Coureur[94], Menu_Connexion_MT_Career.G_Coureur[94], Menu_Connexion_MT_Career.PD_Coureur[94] });
        Assert.Equal(1000f, Menu_Connexion_MT_Career.T_Coureur[3]);
        var saved = UnityEngine.Object.FindObjectOfType<CareerModeStrategy>().LoadCentralFile().Games.Single();
        Assert.Equal((1, 201), (saved.NumEtape, saved.IdParcours));
        var record = Data_Connectors.Read_Data_Connectors().Single();
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "Strava", record.NAME_FICHIER)));
        Assert.Equal(("Stage 1", "Obvatro Cycling - Stage 1", "gpx"), (record.NAME_RACE, record.ACTIVITY_NAME, record.DATA_TYPE));
        Assert.StartsWith("Career mode - Tour des Deux Vallees - Stage 1 - 3 w/kg", record.DESCRIPTION);
        Assert.False(Directory.Exists(Server("Strava/Uploads")));
    }

    // ---- result tables and podium

    [Fact]
    public void Stage_results_list_the_finishers_by_time_with_their_gaps_to_the_winner()
    {
        Launch(false);
        Peloton();
        Detail_Career_Step5.Classement_Etape[3] = 3725;
        Detail_Career_Step5.Classement_Etape[94] = 3737.3f;
        Detail_Career_Step5.Classement_Etape[7] = 3800.6f;
        PlayerPrefsX.SetStringArray("Ranking", Detail_Career_Step5.Classement_Etape.Select(t => t.ToString()).ToArray());

        Load("Resultats_Career_Step5");
        Host.Frame();

        Assert.Equal(new[] { "#1 Bot3 1h 2min 5s Team76", "#2 ALICE +12.3s DJEKA TRO *", "#3 Bot7 +1min 15.0s Team80" }, Rows("Canvas/Classement"));
    }

    [Fact]
    public void General_mountain_and_sprint_tables_rank_the_carried_totals()
    {
        Launch(false);
        Peloton();
        Menu_Connexion_MT_Career.T_Coureur[5] = 2710; Menu_Connexion_MT_Career.T_Coureur[94] = 2740; Menu_Connexion_MT_Career.T_Coureur[9] = 2835;
        Menu_Connexion_MT_Career.PD_Coureur[2] = 15; Menu_Connexion_MT_Career.PD_Coureur[94] = 22;
        Menu_Connexion_MT_Career.G_Coureur[6] = 8; Menu_Connexion_MT_Career.G_Coureur[94] = -30;

        Load("Resultats_Career_Step5_G");
        Host.Frame();
        var table = UnityEngine.Object.FindObjectOfType<Resultats_Career_Step5G>();
        Assert.Equal(new[] { "#1 Bot5 45min 10s Team78", "#2 ALICE +30.0s DJEKA TRO *", "#3 Bot9 +2min 5.0s Team82" }, Rows("Canvas/Classement"));
        Assert.Equal("Time", table.Time_pts.text);

        table.Classement_Mountain(); Host.Frame();
        Assert.Equal(new[] { "#1 ALICE 22 DJEKA TRO *", "#2 Bot2 15 Team75" }, Rows("Canvas/Classement"));
        Assert.Equal("Points", table.Time_pts.text);
        table.Classement_Sprint(); Host.Frame();
        Assert.Equal(new[] { "#1 Bot6 8 Team79" }, Rows("Canvas/Classement"));
    }

    [Fact]
    public void After_the_last_stage_the_menu_leads_to_the_podium_dressed_in_the_first_three_kits()
    {
        Launch(false, "Resultats_Career_Step5_G", "Podium_Career_Step5");
        Peloton();
        // Two stages: the rider led stage 1's times (3400 s, bot 20 of team 75 3500, bot 30 of team 85 3650); stage 2 (bot 30
        // 3600, bot 20 3700, the rider 3900) left the totals, which the race end keeps with the stage in: bot 20, bot 30, the rider.
        for (int i = 0; i < 95; i++) { Detail_Career_Step5.Classement_Etape[i] = 5000 + i; Menu_Connexion_MT_Career.T_Coureur[i] = 10000 + 2 * i; }
        Detail_Career_Step5.Classement_Etape[30] = 3600; Detail_Career_Step5.Classement_Etape[20] = 3700; Detail_Career_Step5.Classement_Etape[94] = 3900;
        Menu_Connexion_MT_Career.T_Coureur[20] = 7200; Menu_Connexion_MT_Career.T_Coureur[30] = 7250; Menu_Connexion_MT_Career.T_Coureur[94] = 7300;
        Load("Resultats_Career_Step5_G");
        Host.Frame();
        var menuButton = GameObject.Find("Canvas/Menu").GetComponent<Button>();

        Menu_Connexion_MT_Career.Num_Etape = 1; Menu_Connexion_MT_Career.NB_STEP = 2;
        menuButton.onClick.Invoke(); Host.Frame();
        Assert.Contains("load scene Menu_Connexion", log.ToString());
        Menu_Connexion_MT_Career.Num_Etape = 2;
        menuButton.onClick.Invoke(); Host.Frame(); Host.Frame();
        Assert.Equal("Podium_Career_Step5", ActiveScene());

        var podium = UnityEngine.Object.FindObjectOfType<Podium_Coureurs>();
        SkinnedMeshRenderer Part(int place, string part) => GameObject.Find(place.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/" + part).GetComponent<SkinnedMeshRenderer>();
        foreach (var (place, kit) in new[] { (1, podium.Material_Yellow), (2, podium.Material_Team13) })
        {
            Assert.All(new[] { "T-Shirt", "Helmet", "Shorts" }, p => Assert.Same(kit, Part(place, p).material));
            Assert.Same(kit, Part(place, "Arms").sharedMaterials[1]);
            Assert.Equal("Skin", Part(place, "Arms").sharedMaterials[0].name);
            Assert.Same(kit, Part(place, "Legs").sharedMaterials[0]);
        }
        Assert.DoesNotContain(Part(3, "T-Shirt").material, new[] { podium.Material_Yellow, podium.Material_Team13 });

        Assert.False(podium.menu_quit.activeSelf);
        Host.Press(KeyCode.Escape); Host.Frame();
        Assert.True(podium.menu_quit.activeSelf);
        int loads = log.ToString().Split('\n').Count(l => l == "load scene Menu_Connexion");
        Host.Run(15.1f);   // no answer: back to the menu after 15 s
        Assert.Equal(loads + 1, log.ToString().Split('\n').Count(l => l == "load scene Menu_Connexion"));
    }

    // ---- trainer links

    [Fact]
    public void The_ANT_icon_turns_green_once_the_trainer_and_sensors_answer()
    {
        Launch(false);
        var manager = new GameObject("ANT").AddComponent<ANTConnectionManager>();
        var icon = new GameObject("Image_ANT"); icon.AddComponent<Image>();
        var maj = icon.AddComponent<MAJ_Icone_ANT>();
        maj.ANT_vert = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        maj.ANT_rouge = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        Host.Run(1);
        Assert.Same(maj.ANT_rouge, icon.GetComponent<Image>().sprite);

        SimulatedDevices.SetTrainer(200, 90, 140);   // plugged later: the manager's next retry finds it
        Host.Run(1);
        Assert.Same(maj.ANT_vert, icon.GetComponent<Image>().sprite);
        Assert.Equal(200, ANTConnectionManager.Instance.fec.instantaneousPower);

        ANTConnectionManager second = null;   // the next scene's copy
        Host.Load("Next", () => second = new GameObject("ANT").AddComponent<ANTConnectionManager>());
        Host.Run(1);
        Assert.Same(manager, ANTConnectionManager.Instance);
        Assert.True(second == null);
    }
}
