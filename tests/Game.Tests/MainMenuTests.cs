using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;
using static CareerModeStrategy;
using static PlayerRun;

// The main menu through the stand-in player: route picker, subscription gate, career games, workouts panel, ANT+ icon.
public class MainMenuTests
{
    readonly string root = PlayerRun.NewRoot();
    string Data(params string[] path) => Path.Combine(new[] { root, "Game_Data" }.Concat(path).ToArray());

    string Play(params object[] commands) => PlayerRun.Play(root, "alice", "Menu_Connexion", commands);

    static CareerModeStrategy Strategy() => new GameObject("Career").AddComponent<CareerModeStrategy>();

    [Fact]
    public void Training_routes_are_listed_filtered_by_type_sliders_and_name_and_the_chosen_one_is_shown()
    {
        const string release = "call Menu_Connexion_MT_Career.Changer_Valeur_max_dplus_bouton_relache";
        var o = Play(PlayerRun.DownloadRoutes,
            "show dropdown_list_races", "show d_plus", "show Distance", "show slope", "show Max_Slope", "show btn_Start",
            "set dropdown_list_races 1", "show d_plus", "show Distance", "show slope",
            "click Mountain", "show dropdown_list_races", "set dropdown_list_races 9",
            "click Climb", "show dropdown_list_races", "set dropdown_list_races 9",
            "click Flat", "show dropdown_list_races", "set dropdown_list_races 9",
            "click All_Roads", "set Slider_dplus_max 60", release, "show dropdown_list_races", "set dropdown_list_races 9",
            "set Slider_distance_max 3", "call Menu_Connexion_MT_Career.Changer_valeur_max_distance_bouton_relache",
            "show dropdown_list_races", "set dropdown_list_races 9",
            "set Slider_distance_max 6", release, "set textInput pla", "wait 0.2", "set textInput plaine", "wait 1", "show dropdown_list_races", "set dropdown_list_races 9",
            "set Slider_debut_parcours 2", "call Menu_Connexion_MT_Career.Changer_Valeur_debut_parcours_bouton_relache");

        // The routes of the Parcours folder by name (career stages too); D+, km, mean and max slope of the chosen one.
        Assert.Equal(new[] { "15.0", "53.0" }, Shown(o, "d_plus"));
        Assert.Equal(new[] { "5.1", "2.4" }, Shown(o, "Distance"));
        Assert.Equal(new[] { "0.3", "2.2" }, Shown(o, "slope"));
        Assert.Equal("0.9", Shown(o, "Max_Slope")[0]);
        Assert.Equal("shown", Shown(o, "btn_Start")[0]);
        var picks = o.Split('\n').Where(l => l.StartsWith("dropdown_list_races")).Select(l => l.Contains('"') ? l.Split('"')[1] : l.Split('=')[1].Trim()).ToArray();
        string boucle = "Boucle des Essais", lac = "Collines du Lac", e1 = "Etape 1 - Plaine du Rhone";
        // First and last of: all; Mountain (type 4); Climb (3); Flat (2); D+ up to 60 m; and up to 3 (+1) km; and "plaine".
        Assert.Equal(new[] { boucle, lac, "Etape 2 - Arrivee au Col", "Montee du Belvedere", lac, lac, boucle, e1, boucle, e1, lac, lac, e1, e1 }, picks);

        // The profile of the chosen route (5.1 km): a point every 25 m, the lowest at the bottom, the highest at the top;
        // the start point 2 km in.
        var graph = (RectTransform)GameObject.Find("graphContainer").transform;
        var circles = graph.Cast<RectTransform>().Where(t => t.name == "circle").ToList();
        var points = circles.Where(c => c.sizeDelta.x == 11f).Select(c => c.anchoredPosition).ToList();
        Assert.InRange(points.Count, 190, 205);
        Assert.Equal(0f, points.Min(p => p.y));
        Assert.Equal(graph.sizeDelta.y, points.Max(p => p.y), 3);
        Assert.Equal(points[80], circles.Single(c => c.sizeDelta.x == 20f).anchoredPosition);
    }

    [Fact]
    public void A_subscription_route_offers_the_subscription_until_one_is_paid()
    {
        string[] pick = { "wait 3", "set dropdown_list_races 4", "show btn_Start", "show button_abonnement" };
        var unpaid = Play(PlayerRun.DownloadRoutes, pick, "click button_abonnement");
        Assert.Equal(new[] { "hidden", "shown" }, new[] { Shown(unpaid, "btn_Start").Last(), Shown(unpaid, "button_abonnement").Last() });
        Assert.Contains("open URL " + Data_Obvatro.url_abonnement, unpaid);

        foreach (var (date, paid) in new[] { ("2000-01-01", false), ("2099-01-01", true) })
        {
            using (var s = new GameServer.StandInServer(Path.Combine(root, "Server"))) s.SetSubscription("alice", date);
            var o = Play(pick);
            Assert.Equal(paid ? new[] { "shown", "hidden" } : new[] { "hidden", "shown" }, new[] { Shown(o, "btn_Start").Last(), Shown(o, "button_abonnement").Last() });
        }
    }

    // Stage 1 cut to 1.1 km downhill in the server's data, its sprint at 300 m and its climb at 700 m.
    void CutStageOne()
    {
        new GameServer.StandInServer(Path.Combine(root, "Server")).Dispose();
        string route = Path.Combine(root, "Server", "Routes", "201.txt");
        File.WriteAllText(route, File.ReadAllText(route).Replace("Plan=150,150 1850,150 1850,1850 150,1850", "Plan=150,150 1250,150")
            .Replace("Profile=0:180 2000:186 3600:196 5100:188", "Profile=0:500 1100:330").Replace("Ballons=2500 0 0 20 0 0 3800", "Ballons=300 0 0 20 0 0 700"));
    }

    [Fact]
    public void A_new_career_game_is_picked_from_the_cards_its_first_stage_raced_and_saved_for_the_next()
    {
        CutStageOne();
        int crossed = 0, races = 0, points = 0;
        var o = Play("wait 3", (System.Action)(() => (races, points) = (Compte.MCompte.Compteur_Course, Compte.MCompte.Points)),
                     "click New_Game", "wait 1", "show contentParentNewGame/Carte(Clone)/texteTitre", "click contentParentNewGame/Carte(Clone)", "wait 1",
                     "show name_race_career", "show name_race_stage", "show name_race_step1", "show name_race_step2", "show name_race_type",
                     "show name_race_distance", "show name_race_elevation", "click btnNewGame", "wait 12", "scene",
                     "trainer power 0 cadence 0 hr 100", "wait 8", "trainer power 1500 cadence 90 hr 140", "wait 6",
                     "show affichage_nom_race", "show bot1_name", "show Speed_text", "show Timer_Text", "show Power_Text", "wait 40",
                     (System.Action)(() => crossed = Detail_Career_Step5.List_Data_Bots_Peloton.Count(b => b.Ligne_D_Passee == 1)), "click Canvas/Fin/OK", "wait 3",
                     (System.Action)(() => (races, points) = (Compte.MCompte.Compteur_Course - races, Compte.MCompte.Points - points - Detail_Career_Step5.Points_gagnes)));
        Assert.Equal("Tour des Deux Vallees", Shown(o, "texteTitre")[0]);
        Assert.Equal(new[] { "Tour des Deux Vallees", "Stage 1", "1", "2", "Flat road", "1.1 km", "0 m" },
            new[] { "career", "stage", "step1", "step2", "type", "distance", "elevation" }.Select(n => Shown(o, "name_race_" + n)[0]));
        Assert.Contains("Nombre de bots reçus: 94", o);
        Assert.Contains("scene Gen_Career_Step5 loaded", o);

        // The stage: its name, the rider's team-mates, his power and speed, the race clock running from the start; at the
        // rider's finish every bot has crossed the start line (the grid's front row starts just behind it).
        Assert.Equal(94, crossed);
        Assert.Equal("Tour des Deux Vallees - Stage 1", Shown(o, "affichage_nom_race")[0]);
        Assert.NotEqual("", Shown(o, "bot1_name")[0]);
        Assert.Equal("1500", Shown(o, "Power_Text")[0]);
        Assert.True(float.Parse(Shown(o, "Speed_text")[0], System.Globalization.CultureInfo.InvariantCulture) > 20, o);
        Assert.Equal("00:00:06", Shown(o, "Timer_Text")[0]);
        Assert.DoesNotContain("Exception", o);
        // The race and its points are counted once, though the rider skipped the simulation that the finish opened;
        // the ride is kept as a GPX track.
        Assert.Equal((1, 0), (races, points));
        Assert.NotEmpty(GpxPoints(Directory.GetFiles(Data("Strava"), "*.gpx").Single()));

        // Finished: the game saved for stage 2 with the stage's times.
        var game = Strategy().LoadCentralFile().Games.Single();
        Assert.Equal(("alice", 1, 2, 202, "Stage 2", 2, false), (game.Login, game.NumCourse, game.NumEtape, game.IdParcours, game.StageName, game.NbStep, game.IsCompleted));
        var data = Strategy().LoadGame(game.GameFileName);
        Assert.All(data.GeneralClassification, r => Assert.True(r.Time > 0));

        // A central file cut short (a write broken off) is left as it is: a new game is not saved over the games it holds.
        string central = Data("Data", "career_central.xml"), cut = File.ReadAllText(central).Substring(0, 200);
        File.WriteAllText(central, cut);
        Play("wait 3", "click New_Game", "wait 1", "click contentParentNewGame/Carte(Clone)", "wait 1", "click btnNewGame", "wait 3");
        Assert.Equal(cut, File.ReadAllText(central));
    }

    [Fact]
    public void A_stage_finished_while_the_server_is_away_leaves_the_game_at_that_stage()
    {
        CutStageOne();
        SaveGames(1);
        var gone = new GameServer.StandInServer(Path.Combine(root, "Gone"));
        gone.Dispose();
        Play("wait 3", "click Load_Game", "click contentParentLoadGame/Carte(Clone)", "wait 1", "click btnLoadGame", "wait 12",
             "trainer power 0 cadence 0 hr 100", "wait 8", "trainer power 1500 cadence 90 hr 140", "wait 46",
             (System.Action)(() => UnityEngine.Networking.HostMap.LocalServer = gone.BaseUrl), "click Canvas/Fin/OK", "wait 5");
        // The next stage could not be fetched: the game stays at stage 1, to be raced again.
        var game = Strategy().LoadCentralFile().Games.Single(g => g.Id == "g1");
        Assert.Equal((1, 201, "Stage 1"), (game.NumEtape, game.IdParcours, game.StageName));
    }

    // Saved games: "done" (alice, finished), "g1" (alice, at the given stage of 2), "g3" (bruno). In the game file
    // rider 3 leads on time, the player (id 95) is 25 s behind; rider 7 leads the sprint points, the player the climbs.
    void SaveGames(int stage)
    {
        Directory.CreateDirectory(Data("Data", "Career"));
        var central = new CareerCentral();
        foreach (var (id, login, done) in new[] { ("done", "alice", true), ("g1", "alice", false), ("g3", "bruno", false) })
        {
            central.Games.Add(new CareerGame { Id = id, Login = login, IsCompleted = done, RaceName = "Tour des Deux Vallees", StageName = id == "g1" ? "Stage " + stage : "Old stage",
                GameFileName = id + ".xml", IdCrace = stage, NumCourse = 1, IdParcours = 200 + stage, NumEtape = stage, NbStep = 2,
                TypeEtape = 2, Distance = 5100, Elevation = 16, MaxSlope = 0.62f, PlayerFTP = 230 });
            var data = new CareerGameData();
            for (int i = 1; i <= 95; i++)
            {
                data.GeneralClassification.Add(new RiderTime { Id = i, Time = i == 95 ? 3725 : i == 3 ? 3700 : 4000 });
                data.SprintClassification.Add(new RiderPoints { Id = i, Points = i == 95 ? 20 : i == 7 ? 25 : 0 });
                data.MountainClassification.Add(new RiderPoints { Id = i, Points = i == 95 ? 10 : 0 });
            }
            using (var f = File.Create(Data("Data", "Career", id + ".xml"))) new XmlSerializer(typeof(CareerGameData)).Serialize(f, data);
        }
        using (var f = File.Create(Data("Data", "career_central.xml"))) new XmlSerializer(typeof(CareerCentral)).Serialize(f, central);
    }

    [Fact]
    public void A_saved_game_is_loaded_with_its_standings_skipped_for_the_penalty_and_raced()
    {
        SaveGames(1);
        string[] standings = { "show name_race_load_stage", "show name_race_load_step1", "show Rankinggeneral", "show RankingSprintJersey", "show RankingMoutainJersey" };
        var o = Play("wait 3", "click Load_Game", "show contentParentLoadGame/Carte(Clone)/texteTitre", "click contentParentLoadGame/Carte(Clone)", "wait 1", standings,
                     "click Skip_Stage", "wait 3", standings, "click btnLoadGame", "wait 2", "scene");

        Assert.Equal("Tour des Deux Vallees - Stage 1", Shown(o, "texteTitre")[0]);   // alice's unfinished game only
        Assert.Equal(new[] { "Stage 1", "Stage 2" }, Shown(o, "name_race_load_stage"));
        Assert.Equal(new[] { "1", "2" }, Shown(o, "name_race_load_step1"));
        Assert.Equal(new[] { "2eme - 01h02min05s (+00min25s)", "2eme - 01h05min05s (+03min25s)" }, Shown(o, "Rankinggeneral"));
        Assert.Equal(new[] { "2eme @ 20 pts (-5 pts)", "95eme @ -10 pts (-35 pts)" }, Shown(o, "RankingSprintJersey"));
        Assert.Equal(new[] { "1eme @ 10 pts (-0 pts)", "95eme @ -20 pts (-20 pts)" }, Shown(o, "RankingMoutainJersey"));
        Assert.Contains("load scene Gen_Career_Step5", o);
        Assert.Equal(202, Menu_Connexion_MT_Career.ID_PARCOURS);   // the race loaded is the next stage's

        // The skip costs 180 s and 30 points of each jersey, and the game moves on to stage 2 and its route.
        var game = Strategy().LoadCentralFile().Games.Single(g => g.Id == "g1");
        Assert.Equal((2, 2, 202, "Stage 2", 4, 225f), (game.NumEtape, game.IdCrace, game.IdParcours, game.StageName, game.TypeEtape, game.Elevation));
        Assert.Equal((2, 205f), (game.GeneralClassificationRank, game.GeneralClassificationTimeGap));
        var data = Strategy().LoadGame("g1.xml");
        Assert.Equal((3905f, -10, -20), (data.GeneralClassification[94].Time, data.SprintClassification[94].Points, data.MountainClassification[94].Points));
    }

    [Fact]
    public void Games_are_deleted_the_last_stage_skip_ends_the_race_and_nothing_runs_unselected()
    {
        SaveGames(2);
        var o = Play("wait 3", "call Menu_Connexion_MT_Career.ConfirmCreateGame", "show choix_NewGame_parcours_career",
                     "call Menu_Connexion_MT_Career.ConfirmLoadGame", "show choix_LoadGame_parcours_career", "click Skip_Stage", "show choix_LoadGame_parcours_career",
                     "call Menu_Connexion_MT_Career.ConfirmDeleteGame", "show choix_DeleteGame_parcours_career",
                     "click Delete_Game", "click contentParentDeleteGame/Carte(Clone)", "show choix_DeleteGame_parcours_career", "click btnDeleteGame",
                     "click Load_Game", "click contentParentLoadGame/Carte(Clone)", "wait 1", "click Skip_Stage", "wait 2", "click Load_Game", "show contentParentLoadGame/Carte(Clone)/texteTitre");
        Assert.Equal("No race selectionned", Shown(o, "choix_NewGame_parcours_career")[0]);
        Assert.Equal(new[] { "No game selected", "No game selected" }, Shown(o, "choix_LoadGame_parcours_career").Take(2));
        Assert.Equal("No game selected", Shown(o, "choix_DeleteGame_parcours_career")[0]);

        // The delete list holds alice's finished game too: deleted with its file, the others kept.
        Assert.StartsWith("Tour des Deux Vallees - Old stage - Rank: 0", Shown(o, "choix_DeleteGame_parcours_career")[1]);
        Assert.False(File.Exists(Data("Data", "Career", "done.xml")));
        var games = Strategy().LoadCentralFile().Games;
        Assert.Equal(new[] { "g1", "g3" }, games.Select(g => g.Id));

        // Skipping the last stage ends the race: saved as finished, back to the menu, no longer offered to load.
        Assert.Equal((3, true), (games[0].NumEtape, games[0].IsCompleted));
        Assert.Contains("load scene Menu_Connexion", o.Substring(o.IndexOf("> click Skip_Stage\n", o.IndexOf("> click btnDeleteGame"))));
        Assert.Empty(Shown(o, "texteTitre"));
    }

    [Fact]
    public void Workouts_are_imported_read_with_their_zones_and_load_and_deleted()
    {
        Directory.CreateDirectory(root);
        string Zwo(string name, string author, string steps)
        {
            string path = Path.Combine(root, name);
            File.WriteAllText(path, $"<workout_file><author>{author}</author><name>{name}</name><description>d</description><workout>{steps}</workout></workout_file>");
            return path;
        }
        string tempo = Zwo("Tempo.zwo", "Coach", "<SteadyState Duration=\"600\" Power=\"0.5\"/><IntervalsT Repeat=\"2\" OnDuration=\"300\" OffDuration=\"300\" OnPower=\"1.0\" OffPower=\"0.5\"/>");
        string bas = Zwo("Base.zwo", "Me", "<SteadyState Duration=\"3600\" Power=\"0.6\"/>");
        File.WriteAllText(Path.Combine(root, "notes.txt"), "x");
        string[] totals = { "Auteur", "zone1_time", "zone4_time", "NP_text", "TSS", "IF", "Wattsavg", "totaltime", "volume" };
        var o = Play("wait 3", "click Workouts", "show dropdown_list_zwo", "file " + Path.Combine(root, "notes.txt"), "click Import",
                     "file " + tempo, "click Import", "file " + bas, "click Import", "show dropdown_list_zwo", "set dropdown_list_zwo 1", "show Auteur",
                     "set dropdown_list_zwo 0", "show Auteur", "click btn_suppr", "show Suppresion_zwo", "click btn_suppr_no", "show Suppresion_zwo",
                     "click btn_suppr", "click btn_suppr_yes", "show dropdown_list_zwo", totals.Select(t => "show " + t).ToArray());

        Assert.Equal(new[] { "", "Base", "Tempo" }, Shown(o, "dropdown_list_zwo"));
        Assert.Equal(new[] { "Tempo.zwo" }, Directory.GetFiles(Data("Workouts")).Select(Path.GetFileName));   // not notes.txt; Base deleted
        Assert.Equal(new[] { "Are you sure ?", "" }, Shown(o, "Suppresion_zwo"));
        // FTP 230: 600 s at 115 W and 2 x (300 s at 230 W, 300 s at 115 W): zone 1 for 20 min, zone 4 for 10 min.
        Assert.Equal(new[] { "Coach", "Me", "Coach", "00:20:00", "00:10:00", "180", "31", "0.78", "153.3", "00:30:00", "Easy" },
            Shown(o, "Auteur").Concat(totals.Skip(1).Select(t => Shown(o, t).Single())));
        var rows = GameObject.Find("scrollview_Workouts").transform.Cast<Transform>().Select(r => r.Find("text").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(new[] { "Work : 115.0w - 600.0 sec - w' = 100.0%", "230.0w - Off : 115.0w - (On) : 300.0 sec, (Off) : 300.0 sec - w' = 100.0%" }, rows);
        Assert.Equal(10, GameObject.Find("graphContainer_w").transform.Cast<Transform>().Count(t => t.name == "circle"));   // 2 points a segment
    }

    [Fact]
    public void Workouts_are_written_in_the_editor_a_step_deleted_saved_and_listed_with_their_figures()
    {
        // A step: its type (Warmup, Ramp, SteadyState, Cooldown, FreeRide, IntervalsT), duration, powers in % FTP, added.
        string[] Step(int type, string duration, string power, string end = "", string repeat = "", string offDuration = "", string offPower = "") => new[] {
            "set dropdown_type_step " + type, "set input_duration_step \"" + duration + "\"", "set input_power_step " + power, "set input_power_end_step \"" + end + "\"",
            "set input_repeat_step \"" + repeat + "\"", "set input_off_duration_step \"" + offDuration + "\"", "set input_off_power_step \"" + offPower + "\"", "click Add_Step" };
        string[] totals = { "dropdown_list_zwo", "totaltime", "NP_text", "TSS", "zone1_time", "zone2_time", "zone5_time" };
        var o = Play("wait 3", "click Create_Workout",
                     Step(2, "120", "150"), Step(5, "300", "115", "", "3", "120", "50"), Step(2, "", "90"), Step(2, "900", "65"),
                     "show Workout_Step(Clone)/text", "click Workout_Step(Clone)/button_delete", "wait 0.1", "show Workout_Step(Clone)/text",
                     "click Save_Workout", "set input_name_workout \"Over Unders\"", "click Save_Workout",
                     Step(1, "600", "50", "75"), Step(3, "300", "60", "40"), "set input_name_workout \"Ramp Up\"", "click Save_Workout",
                     "click Close_Create_Workouts", "show panel_Create_Workouts", "click Workouts",
                     "set dropdown_list_zwo 0", totals.Select(t => "show " + t).ToArray(), "set dropdown_list_zwo 1", totals.Select(t => "show " + t).ToArray());

        // A step without duration and a save without name write nothing. The first row (120 s at 345 W) goes: the
        // intervals' row is now first, its W' computed afresh.
        Assert.Equal(new[] { "Work : 345.0w - 120.0 sec - w' = 35.1%", "264.5w - Off : 115.0w - (On) : 300.0 sec, (Off) : 120.0 sec - w' = 78.0%" }, Shown(o, "text"));
        Assert.Equal("hidden", Shown(o, "panel_Create_Workouts")[0]);
        Assert.Equal(new[] { "Over Unders", "Ramp Up" }, Directory.GetFiles(Data("Workouts")).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
        var written = new ZwoFileManager().ReadZWOFile(Data("Workouts", "Over Unders.zwo"));
        Assert.Equal(("ALICE", 2, 0.65f), (written.Author, written.WorkoutSteps.Count, ((SteadyState)written.WorkoutSteps[1]).Power));
        // Listed and read (FTP 230): 3 x (300 s at 264.5 W, 120 s at 115 W) and 900 s at 149.5 W; a ramp of 600 s from 115 to
        // 172.5 W and 300 s about 115 W. Each: its time, NP, TSS, and its time in zones 1, 2 and 5.
        Assert.Equal(new[] { "Over Unders|Ramp Up", "00:36:00|00:15:00", "218|136", "54|9", "00:06:00|00:07:00", "00:15:00|00:08:00", "00:15:00|00:00:00" },
            totals.Select(t => string.Join("|", Shown(o, t))));
    }

    [Fact]
    public void The_calendar_is_fetched_with_the_accounts_key_and_todays_ride_shown_its_ramp_in_zones_1_and_2()
    {
        // Today's planned ride: 600 s from 115 to 172.5 W (FTP 230), 3 x (480 s at 207 W, 180 s at 126.5 W), 120 s at 150 W.
        var o = Play("wait 3", "click Calendar", "wait 2", "show Auteur", "show totaltime", "show zone1_time", "show zone2_time", "show zone3_time", "show zone7_time");
        Assert.Contains("Interface mise à jour avec le workout : Sweet spot 3x8", o);
        Assert.Equal(new[] { "Intervals.icu", "00:45:00" }, new[] { Shown(o, "Auteur")[0], Shown(o, "totaltime")[0] });
        Assert.Equal(new[] { "00:02:00", "00:19:00", "00:24:00", "00:00:00" }, new[] { "zone1", "zone2", "zone3", "zone7" }.Select(z => Shown(o, z + "_time")[0]));

        // An account without an intervals.icu key: the server refuses, no workout is shown.
        o = PlayerRun.Play(NewRoot(), "bruno", "Menu_Connexion", "wait 3", "click Calendar", "wait 2");
        Assert.Contains("Erreur applicative : no intervals.icu key for this account", o);
        Assert.DoesNotContain("Interface mise à jour avec le workout", o);
    }

    [Fact]
    public void A_kept_Strava_upload_is_sent_again_at_start_once_the_token_is_repaired()
    {
        // A ride whose upload Strava refused, kept behind one whose file is gone; the server's Strava token of alice has expired.
        Directory.CreateDirectory(Data("Strava")); Directory.CreateDirectory(Data("Data"));
        File.WriteAllText(Data("Strava", "Training1.gpx"), "<gpx>ride</gpx>");
        new LoadAndSave().Enregistrer_Data_Connectors(new System.Collections.Generic.List<Serialize_Data_Connectors> {
            new Serialize_Data_Connectors { NAME_FICHIER = "Lost.gpx", NAME_RACE = "Boucle des Essais", DATA_TYPE = "gpx" }, new Serialize_Data_Connectors {
            NAME_FICHIER = "Training1.gpx", NAME_RACE = "Boucle des Essais", ACTIVITY_NAME = "Morning ride - Boucle des Essais", DESCRIPTION = "Training mode", DATA_TYPE = "gpx", ACTIVITY_TYPE = "Virtualride" } },
            Data("Data", "_dc"));
        string uploads = Path.Combine(root, "Server", "Strava", "Uploads"), tokens = Path.Combine(root, "Server", "Strava", "Tokens.txt");

        Play("wait 3");   // refused again: kept
        Assert.False(Directory.Exists(uploads));
        Assert.Contains("Training1.gpx", File.ReadAllText(Data("Data", "_dc")));

        File.WriteAllText(tokens, File.ReadAllText(tokens).Replace("1700000000", "4102444800"));
        Play("wait 3");
        Assert.Equal("<gpx>ride</gpx>", File.ReadAllText(Path.Combine(uploads, "1_Training1.gpx")));
        Assert.Contains("name=Morning ride - Boucle des Essais", File.ReadAllText(Path.Combine(uploads, "1.txt")));
        Assert.DoesNotContain("Training1.gpx", File.ReadAllText(Data("Data", "_dc")));
        Assert.Contains("Lost.gpx", File.ReadAllText(Data("Data", "_dc")));
    }

    // The main menu's ANT+ icon: red until the trainer answers, then green.
    [Fact]
    public void The_main_menu_shows_the_ANT_icon_red_then_green_once_the_trainer_is_plugged()
    {
        var o = Play("wait 1", "show Image_ANT", "trainer power 100 cadence 80 hr 120", "wait 2", "show Image_ANT");
        Assert.Equal(new[] { "sprite ANT_rouge", "sprite ANT_vert" }, o.Split('\n').Where(l => l.StartsWith("Image_ANT: ")).Select(l => l.Split(',')[2].Trim()));
    }
}
