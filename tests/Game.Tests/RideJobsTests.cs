using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The training ride, started from the main menu as a rider does: to the finish (its bots, ghost, terrain, records,
// Strava description and intervals); and the older training menu's routes, interval presets and start.
// (A career stage's race is started from the main menu's cards in MainMenuTests.)
public class RideJobsTests
{
    // The player on a game folder, signed in as alice; the server stand-in's data in root/Server.
    static string Play(string root, params object[] commands) => PlayerRun.Play(root, "alice", "Menu_Connexion", commands);

    // What the one "show NAME" printed.
    static string Shown(string output, string name) => PlayerRun.Shown(output, name).Single();

    // The metres an object moved on the ground between its places shown by "show NAME" number i and i + 1.
    static double Moved(string output, string name, int i)
    {
        var at = Regex.Matches(output, Regex.Escape(name) + @": \w+, at \(([-\d.]+), [-\d.]+, ([-\d.]+)\)").Cast<Match>()
            .Select(m => new[] { double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) }).ToArray();
        return Math.Sqrt(Math.Pow(at[i + 1][0] - at[i][0], 2) + Math.Pow(at[i + 1][1] - at[i][1], 2));
    }

    // A ride from km N of the route chosen (the first, 101, of 5.1 km), the rider stopped until it starts (the countdown's
    // end, 20 s).
    static string[] Ride(int km) => new[] { "trainer power 0 cadence 0 hr 100", $"set Slider_debut_parcours {km}", "click btn_Start", "wait 20" };

    // Back to the menu from a ride, without saving it on Strava.
    static readonly string[] Quit = { "key Escape", "wait 1", "click Canvas/menu_quit/Quitter_OUI", "click Canvas/menu_enre/Sans_Strava", "wait 3" };

    [Fact]
    public void A_training_ride_goes_from_the_menu_to_the_finish_its_ranking_ghost_and_Strava_upload()
    {
        string root = PlayerRun.NewRoot();
        // The server goes away as the route is fetched: the download window closes and the menu stays.
        var gone = new GameServer.StandInServer(Path.Combine(root, "Gone"));
        gone.Dispose();
        var failed = Play(root, PlayerRun.DownloadRoutes, (Action)(() => UnityEngine.Networking.HostMap.LocalServer = gone.BaseUrl),
                          "click btn_Start", "wait 2", "show Fenetre_Download", "scene");
        Assert.Equal("hidden", Shown(failed, "Fenetre_Download"));
        Assert.EndsWith("scene Menu_Connexion", failed.TrimEnd());

        var o = Play(root, PlayerRun.DownloadRoutes,
                     "set Slider_debut_parcours 4",                      // the last 1.1 km of the 5.1 km route
                     "click btn_Start", "wait 5", "scene",
                     "trainer power 0 cadence 0 hr 100", "wait 15",     // the ride starts once the rider has stopped pedalling
                     "trainer power 300 cadence 90 hr 140", "wait 150",
                     "show Canvas/Fin/Classement/Score(Clone)/scoreName", "show Canvas/Fin/Classement/Score(Clone)/time", "show zone6_time", "show zone5_time");
        Assert.Contains("scene Gen_Training_MT loaded", o);
        Assert.Equal("ALICE", Shown(o, "Canvas/Fin/Classement/Score(Clone)/scoreName"));
        // All the ride at 300 W, 130 % of alice's FTP 230: zone 6, for the ride's time.
        var time = Regex.Match(Shown(o, "Canvas/Fin/Classement/Score(Clone)/time"), @"^(\d+)min (\d+)s$");
        Assert.True(time.Success, o);
        Assert.Equal($"00:{int.Parse(time.Groups[1].Value):00}:{int.Parse(time.Groups[2].Value):00}", Shown(o, "zone6_time"));
        Assert.Equal("00:00:00", Shown(o, "zone5_time"));
        Assert.True(File.Exists(Path.Combine(root, "Game_Data", "Data", "Ghosts", "BoucledesEssais_alice.bin")));
        // The server counted the ride and its end, and Strava got the ride as GPX with its power.
        var counts = File.ReadAllLines(Path.Combine(root, "Server", "Counts.txt"));
        Assert.Contains("MAJRACETRAINING:101=1", counts);
        Assert.Contains("MAJRACE_END_TRAINING:101=1", counts);
        var uploads = Path.Combine(root, "Server", "Strava", "Uploads");
        Assert.Contains("@ 300 w", File.ReadAllText(Path.Combine(uploads, "1.txt")));
        string gpx = Directory.GetFiles(uploads, "*.gpx").Single();
        Assert.Contains("<power>300</power>", File.ReadAllText(gpx));
        Assert.NotEmpty(PlayerRun.GpxPoints(gpx));
    }

    [Fact]
    public void The_older_training_menu_lists_routes_by_type_and_fills_and_checks_a_preset_from_the_FTP()
    {
        var o = Play(PlayerRun.NewRoot(), PlayerRun.DownloadRoutes,
                     "click Navigation/Training_Intervals", "wait 3", "show dropdown", "show Distance", "set slider_type 2", "show dropdown", "show text_type",
                     "click Set_Intervals", "click Strength", "show textInputW1_WP", "click OK_Strength", "show Toggle_Interval",
                     "set textInputT1_Exo x", "set textInputW2_Recov 0", "click OK_Strength", "show Intervals_Error_Strength");
        Assert.Contains("scene Menu_Training_MT loaded", o);
        Assert.Equal(new[] { "Boucle des Essais", "Collines du Lac" }, PlayerRun.Shown(o, "dropdown"));   // all, then the climbs only
        Assert.Equal("5100.0", Shown(o, "Distance"));
        Assert.Equal("Climbs", Shown(o, "text_type"));
        Assert.Equal("142", Shown(o, "textInputW1_WP"));                          // 62 % of alice's FTP 230
        Assert.Contains("Toggle_Interval: shown, \"on\"", o);                       // a valid plan turns the intervals on
        Assert.Equal("Error line : - 2 - 3 ", Shown(o, "Intervals_Error_Strength"));   // a word and a 0 W step
    }

    [Fact]
    public void The_bots_toggle_puts_bots_in_the_ride_that_ride_by_their_power_faster_downhill_than_on_the_climb()
    {
        // Collines du Lac from km 1: 200 m at -2.2 %, then 600 m at 4.7 %. Then a ride with the toggle turned off.
        var o = Play(PlayerRun.NewRoot(), PlayerRun.DownloadRoutes, "set dropdown_list_races 1", Ride(1),
                     "show Cyclistes/Bots/0", "wait 5", "show Cyclistes/Bots/0", "wait 30", "show Cyclistes/Bots/0", "wait 5", "show Cyclistes/Bots/0",
                     "show Cyclistes/Bots/4", Quit, "show Toggle_Bots", "set Toggle_Bots off", "click btn_Start", "wait 5", "show Cyclistes/Bots/0");
        Assert.Single(Regex.Matches(o, "Nombre de bots reçus: 94"));   // the bots the game loads, for the first ride only
        Assert.Equal(new[] { "shown", "shown", "shown", "shown", "hidden" }, PlayerRun.Shown(o, "Cyclistes/Bots/0"));
        Assert.Equal("shown", Shown(o, "Cyclistes/Bots/4"));
        Assert.Equal("on", Shown(o, "Toggle_Bots"));                 // the menu starts with the bots
        Assert.InRange(Moved(o, "Cyclistes/Bots/0", 0), 45, 70);   // 5 s downhill
        Assert.InRange(Moved(o, "Cyclistes/Bots/0", 2), 15, 30);   // 5 s on the climb
    }

    [Fact]
    public void On_a_second_ride_of_a_route_its_ghost_sets_off_with_the_rider()
    {
        var o = Play(PlayerRun.NewRoot(), PlayerRun.DownloadRoutes, Ride(4), "trainer power 800 cadence 100 hr 170", "wait 80",
                     "click Canvas/Fin/Continuer", "wait 3", "set Toggle_Ghost on", Ride(4), "show Cyclistes/Ghost", "wait 3", "show Cyclistes/Ghost");
        Assert.Contains("Replay lancé !", o);
        Assert.InRange(Moved(o, "Cyclistes/Ghost", 0), 30, 50);   // 3 s at 800 W
    }

    [Fact]
    public void Along_the_route_the_terrain_tiles_ahead_are_built_and_those_left_behind_freed()
    {
        // From km 3 the rider stands on tiles 2 (x 1000-2000, z 0-1000) and 4 (x 1000-2000, z 1000-2000); the route turns
        // west at z 1850 onto tile 3 (x 0-1000, z 1000-2000).
        var o = Play(PlayerRun.NewRoot(), PlayerRun.DownloadRoutes, Ride(3), "show ter/T_2", "show ter/T_3",
                     "trainer power 800 cadence 100 hr 170", "wait 60", "show ter/T_2", "show ter/T_3", "show ter/T_4");
        Assert.Equal(new[] { "ter/T_2: shown", "no ter/T_3 in the scene", "no ter/T_2 in the scene", "ter/T_3: shown", "ter/T_4: shown" },
                     Regex.Matches(o, @"(no )?ter/T_\d(: shown| in the scene)").Cast<Match>().Select(m => m.Value));
    }

    [Fact]
    public void A_hard_effort_in_a_training_ride_raises_the_records_the_server_keeps()
    {
        string root = PlayerRun.NewRoot();
        Play(root, PlayerRun.DownloadRoutes, Ride(4), "trainer power 800 cadence 100 hr 170", "wait 20", Quit);
        Assert.NotEmpty(PlayerRun.GpxPoints(Directory.GetFiles(Path.Combine(root, "Game_Data", "Strava"), "*.gpx").Single()));   // the ride quit, kept
        var account = File.ReadAllLines(Path.Combine(root, "Server", "Accounts", "alice.txt"));
        // alice's 1 s, 5 s and 15 s records were 780, 720 and 610 W; 30 s is out of reach.
        foreach (var record in new[] { "CP1S_Max=800", "CP5S_Max=800", "CP15S_Max=800", "CP15S_Day=800", "CP30S_Max=480", "CP30S_Day=0" })
            Assert.Contains(record, account);
    }

    [Fact]
    public void With_a_valid_Strava_token_the_upload_describes_the_ride_with_its_time()
    {
        string root = PlayerRun.NewRoot();
        Action linked = () =>   // the rider linked Strava an hour ago: the token the game keeps is still valid
        {
            foreach (var f in new[] { "Accounts/alice.txt", "Strava/Tokens.txt" })
                File.WriteAllText(Path.Combine(root, "Server", f), File.ReadAllText(Path.Combine(root, "Server", f)).Replace("1700000000", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600).ToString()));
        };
        var o = Play(root, linked, PlayerRun.DownloadRoutes, Ride(4), "trainer power 700 cadence 100 hr 170", "wait 85", "show Text_Performance1");
        Assert.Contains("Access token is still valid.", o);
        var time = Regex.Match(Shown(o, "Text_Performance1"), @"(\d+)min (\d+)s");
        Assert.Contains($"description=Training mode : 11.29 w/kg - {time.Groups[1].Value}m {time.Groups[2].Value}s @ 700 w",
                        File.ReadAllLines(Path.Combine(root, "Server", "Strava", "Uploads", "1.txt")));
    }

    [Fact]
    public void The_interval_detector_writes_the_intervals_of_the_ride_to_the_log_at_the_finish()
    {
        string root = PlayerRun.NewRoot();
        Play(root, PlayerRun.DownloadRoutes, "set Toggle_Interval_Detector on", Ride(4), "trainer power 400 cadence 90 hr 150", "wait 20",
             "trainer power 100 cadence 90 hr 120", "wait 20", "trainer power 400 cadence 90 hr 150", "wait 65");
        var intervals = File.ReadAllLines(Path.Combine(root, "Persistent", "Player.log")).Select(l => Regex.Match(l, @"^Interval: (\d+) W, (\d+) s$"))
            .Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        // The hard part, then the easy one, each averaged with the detector's smoothing (the last, unfinished, is not one).
        Assert.Equal(2, intervals.Length);
        Assert.InRange(intervals[0], 300, 400);
        Assert.InRange(intervals[1], 100, 200);
    }

    // A route never ridden (103, 2.4 km) started from the older menu: its zip is downloaded, and the ride goes to its end
    // with this menu's options: no bots (its toggle off), the ghost saved under the route's own name.
    [Fact]
    public void The_older_training_menu_downloads_the_route_chosen_and_rides_it_with_its_own_options()
    {
        string root = PlayerRun.NewRoot();
        var o = Play(root, PlayerRun.DownloadRoutes, "click Navigation/Training_Intervals", "wait 3", "set dropdown 1", "show dropdown", "set Toggle_Bots off", "click btn_Start",
                     "wait 5", "trainer power 0 cadence 0 hr 100", "wait 20", "trainer power 700 cadence 90 hr 140", "wait 10", "show Cyclistes/Bots/0",
                     "wait 200", "show Canvas/Fin/Classement/Score(Clone)/time");
        Assert.Equal("Collines du Lac", Shown(o, "dropdown"));
        Assert.True(File.Exists(Path.Combine(root, "Game_Data", "Parcours", "103", "T_1.raw")));
        Assert.Contains("Cyclistes/Bots/0: hidden", o);
        Assert.Matches(@"^\d+min \d+s$", Shown(o, "Canvas/Fin/Classement/Score(Clone)/time"));
        Assert.True(File.Exists(Path.Combine(root, "Game_Data", "Data", "Ghosts", "CollinesduLac_alice.bin")));
        Assert.Contains("MAJRACETRAINING:103=1", File.ReadAllLines(Path.Combine(root, "Server", "Counts.txt")));
        Assert.DoesNotContain("Exception", o);
    }

    // No route on disk: the older menu lists none, and its start button does nothing.
    [Fact]
    public void The_older_training_menu_starts_nothing_while_no_route_is_listed()
    {
        var o = Play(PlayerRun.NewRoot(), "wait 3", "click Navigation/Training_Intervals", "wait 3", "click btn_Start", "wait 3", "scene");
        Assert.Equal("scene Menu_Training_MT", o.TrimEnd().Split('\n').Last());
        Assert.DoesNotContain("Exception", o);
    }
}
