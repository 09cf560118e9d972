/*
 * Builds a saved career game on disk, plays it once through the player, and checks the transcript
 * and files that run leaves. The fixture writes the server's data, shortens stage 2's route, saves
 * a central index and the game's standings as XML, then runs one long command script and keeps its
 * whole output. xUnit builds the fixture once and shares it with every test of the test class.
 * Each test finds its part of the transcript by the command just before it, so the tests depend on
 * the script's order of clicks and shows, not on each other.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static CareerModeStrategy;

// A saved game after stage 1 of 2 (the player 10 s behind rider 3; rider 7 leads the sprint points, the player the
// climbs), its stage 2 cut to 1.1 km downhill in the server's data, ridden once through the player for the tests below:
// the standings panels of the menu, then the stage raced with Tab pressed, to its results, the three tables and the podium.
public sealed class SavedGameLastStage
{
    public readonly string Root = PlayerRun.NewRoot(), Output;
    public readonly bool Completed;   // the game as saved at the stage's end

    public SavedGameLastStage()
    {
        string career = Path.Combine(Root, "Game_Data", "Data", "Career");
        new GameServer.StandInServer(Path.Combine(Root, "Server")).Dispose();
        string route = Path.Combine(Root, "Server", "Routes", "202.txt");
        // The plan becomes one straight leg from x 150 to x 1250, which is 1100 m and matches
        // Distance below. The profile falls from 420 to 320, the 100 of Elevation.
        File.WriteAllText(route, File.ReadAllText(route).Replace("Plan=150,150 1850,150 1850,1850 150,1850", "Plan=150,150 1250,150")
            .Replace("Profile=0:320 1700:335 2600:370 4000:465 5100:545", "Profile=0:420 1100:320").Replace("Ballons=1500 0 0 20 0 0 4200", "Ballons=300 0 0 20 0 0 700"));
        var central = new CareerCentral();
        central.Games.Add(new CareerGame { Id = "g1", Login = "alice", RaceName = "Tour", StageName = "Stage 2", GameFileName = "g1.xml",
            IdCrace = 2, NumCourse = 1, IdParcours = 202, NumEtape = 2, NbStep = 2, TypeEtape = 4, Distance = 1100, Elevation = 100, PlayerFTP = 230 });
        var data = new CareerGameData();
        // Rider 95 is the player. The player's 1000 s puts it 10 s behind rider 3's 990 (16m
        // 30.0s). Every other rider has 1100 + id, so rider 1 has 1101. Rider 7's 25 sprint points
        // lead the player's 20, and the player's 10 climb points lead rider 2's 5.
        for (int i = 1; i <= 95; i++)
        {
            data.GeneralClassification.Add(new RiderTime { Id = i, Time = i == 95 ? 1000 : i == 3 ? 990 : 1100 + i });
            data.SprintClassification.Add(new RiderPoints { Id = i, Points = i == 95 ? 20 : i == 7 ? 25 : 0 });
            data.MountainClassification.Add(new RiderPoints { Id = i, Points = i == 95 ? 10 : i == 2 ? 5 : 0 });
        }
        Directory.CreateDirectory(career);
        // The career_central.xml file goes one folder above Career, so it sits in Data.
        void Save<T>(string path, T o) { using (var f = File.Create(path)) new System.Xml.Serialization.XmlSerializer(typeof(T)).Serialize(f, o); }
        Save(Path.Combine(career, "..", "career_central.xml"), central);
        Save(Path.Combine(career, "g1.xml"), data);

        // Each "show" follows the click it checks, because the tests read the first show after a
        // given command.
        Output = PlayerRun.Play(Root, "alice", "Menu_Connexion", "wait 3", "click Load_Game", "click contentParentLoadGame/Carte(Clone)", "wait 2",
            "click General_Ranking", "click Mountain_Ranking", "click Sprint_Ranking", "show",
            "click btnLoadGame", "wait 12", "trainer power 0 cadence 0 hr 100", "wait 8", "trainer power 1000 cadence 90 hr 140", "key Tab", "show",
            "wait 55", "show Helicopters/1", "show Helicopters/2", "click Canvas/Fin/OK", "wait 3", "show", "click Canvas/Continuer", "wait 1",
            "click Canvas/Mountain", "wait 0.1", "show", "click Canvas/Sprint", "wait 0.1", "show", "click Canvas/General", "wait 0.1", "show",
            "click Canvas/Menu", "wait 1", "scene");
        // Single() needs the saved index to hold exactly the one game written above.
        Completed = new GameObject("Career").AddComponent<CareerModeStrategy>().LoadCentralFile().Games.Single().IsCompleted;   // the run's data folder
    }
}

public class SavedGameLastStageTests : IClassFixture<SavedGameLastStage>
{
    readonly SavedGameLastStage run;
    public SavedGameLastStageTests(SavedGameLastStage run) { this.run = run; }

    /// <summary>
    /// Returns the transcript from the first echo of the command to the end. Later shows are
    /// included too, which is why callers take only the first matches. If the command is absent,
    /// IndexOf gives -1 and Substring throws.
    /// </summary>
    string After(string command) => run.Output.Substring(run.Output.IndexOf("> " + command + "\n"));
    /// <summary>
    /// Joins the rank, name and time texts of the same rows into strings such as "#2 ALICE +10.0s"
    /// and keeps the first two. Zip stops at the shortest list.
    /// </summary>
    static string[] Rows(string section, string path) => PlayerRun.Shown(section, path + "/rank").Zip(PlayerRun.Shown(section, path + "/sname"), (r, n) => r + " " + n)
        .Zip(PlayerRun.Shown(section, path + "/time"), (r, t) => r + " " + t).Take(2).ToArray();

    [Fact]
    public void The_menu_panels_show_the_saved_standings_with_the_riders_names()
    {
        Assert.Equal(new[] { "#1 Remi Delmas 16m 30.0s", "#2 ALICE +10.0s" }, Rows(run.Output, "scoreParent/Score(Clone)"));
        Assert.Equal(new[] { "#1 ALICE 10", "#2 Hugo Vidal 5" }, Rows(run.Output, "scoreParent_pd/Score(Clone)"));
        Assert.Equal(new[] { "#1 Simon Pradel 25", "#2 ALICE 20" }, Rows(run.Output, "scoreParent_g/Score(Clone)"));
    }

    [Fact]
    public void Tab_in_the_race_shows_the_general_scoreboard()
    {
        Assert.Equal(new[] { "Remi Delmas", "ALICE" }, PlayerRun.Shown(After("key Tab"), "Green_Row(Clone)/botNameText").Take(2));
        Assert.Equal("10.0s", PlayerRun.Shown(After("key Tab"), "Green_Row(Clone)/ptsText")[1]);
    }

    // At the finish (x 1250) the helicopters fly on: the second over the leader, the first over the peloton, off the start.
    [Fact]
    public void The_helicopters_follow_the_leader_and_the_peloton_to_the_finish()
    {
        // Takes the x coordinate between the first "(" and the following "," of the first show
        // after that command.
        float X(string helicopter) => float.Parse(After("show " + helicopter).Split('(')[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
        Assert.Contains("Helicopters/1: shown", run.Output);
        Assert.InRange(X("Helicopters/2"), 1200, 1250);
        Assert.InRange(X("Helicopters/1"), 250, 1250);
    }

    [Fact]
    public void The_stage_results_give_the_winner_his_time_and_the_others_their_gaps()
    {
        // This reads the first table shown after the finish panel's OK, which is the stage's own
        // result.
        var stage = Rows(After("click Canvas/Fin/OK"), "Canvas/Classement/Score(Clone)");
        Assert.Matches(@"^#1 ALICE (\d+min )?\d+s$", stage[0]);
        Assert.Matches(@"^#2 \S.* \+(\d+min )?\d+\.\ds$", stage[1]);
    }

    // The player took the sprint's 20 points and the climb's 10.
    [Fact]
    public void The_three_tables_open_from_their_buttons()
    {
        Assert.Equal("Points", PlayerRun.Shown(After("click Canvas/Mountain"), "Time_pts")[0]);
        // The saved 10 climb points plus the 10 from this stage give 20.
        Assert.Equal("#1 ALICE 20", Rows(After("click Canvas/Mountain"), "Canvas/Classement/Score(Clone)")[0]);
        // The saved 20 sprint points plus the stage's 20 give 40.
        Assert.Contains("ALICE 40", string.Join("|", Rows(After("click Canvas/Sprint"), "Canvas/Classement/Score(Clone)")));
        Assert.Equal("Time", PlayerRun.Shown(After("click Canvas/General"), "Time_pts")[0]);
        // The saved 1000 s (16m 40s) plus the stage time reads 17min.
        Assert.StartsWith("#1 ALICE 17min", Rows(After("click Canvas/General"), "Canvas/Classement/Score(Clone)")[0]);
    }

    [Fact]
    public void The_game_is_saved_as_finished() => Assert.True(run.Completed);

    // Alice's Strava token has expired: refreshed, then the upload.
    [Fact]
    public void The_ride_is_sent_to_Strava_described_as_the_career_stage()
        => Assert.Contains("description=Career mode - Tour des Deux Vallees - Stage 2 - ", File.ReadAllText(Path.Combine(run.Root, "Server", "Strava", "Uploads", "1.txt")));

    [Fact]
    public void The_last_stage_ends_on_the_podium()
    {
        // The last output line is the result of the final "scene" command.
        Assert.Equal("scene Podium_Career_Step5", run.Output.TrimEnd().Split('\n').Last());
        Assert.DoesNotContain("Exception", run.Output);
    }
}
