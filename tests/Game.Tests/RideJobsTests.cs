using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The two rides, started from the main menu as a rider does: a training ride to the finish, a career stage's race;
// and the older training menu's routes and interval presets.
public class RideJobsTests
{
    // The player on a game folder, signed in as alice; the server stand-in's data in root/Server.
    static string Play(string root, params object[] commands) => PlayerRun.Play(root, "alice", "Menu_Connexion", commands);

    // What the one "show NAME" printed.
    static string Shown(string output, string name) => PlayerRun.Shown(output, name).Single();

    [Fact]
    public void A_training_ride_goes_from_the_menu_to_the_finish_its_ranking_ghost_and_Strava_upload()
    {
        string root = PlayerRun.NewRoot();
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
        Assert.Contains("<power>300</power>", File.ReadAllText(Directory.GetFiles(uploads, "*.gpx").Single()));
    }

    [Fact]
    public void A_new_career_game_starts_its_first_stage_with_the_team_and_the_peloton()
    {
        string root = PlayerRun.NewRoot();
        var o = Play(root, "wait 3", "click New_Game", "wait 3", "click contentParentNewGame/Carte(Clone)", "wait 1", "click btnNewGame", "wait 12",
                     "trainer power 0 cadence 0 hr 100", "wait 8", "trainer power 250 cadence 90 hr 140", "wait 6",
                     "show affichage_nom_race", "show bot1_name", "show Speed_text", "show Timer_Text", "show Power_Text");
        Assert.Contains("Nombre de bots reçus: 94", o);
        Assert.Contains("scene Gen_Career_Step5 loaded", o);
        Assert.True(File.Exists(Path.Combine(root, "Game_Data", "Data", "career_central.xml")));
        Assert.Equal("Tour des Deux Vallees - Stage 1", Shown(o, "affichage_nom_race"));
        Assert.NotEqual("", Shown(o, "bot1_name"));                       // the rider's team-mates
        Assert.Equal("250", Shown(o, "Power_Text"));
        Assert.True(float.Parse(Shown(o, "Speed_text"), System.Globalization.CultureInfo.InvariantCulture) > 20, o);
        Assert.Equal("00:00:06", Shown(o, "Timer_Text"));                 // the race clock runs from the start
        Assert.DoesNotContain("Exception", o);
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
}
