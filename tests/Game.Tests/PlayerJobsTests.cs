/*
 * Runs the game's scenes through PlayerRun.Play with scripted commands and checks what the player
 * printed in reply to each one. Play gives every run a new folder and no login, so no state on
 * disk is carried from one run to the next. After cuts the output down to the lines that one
 * command printed, so each assertion sees only that command's effect. The tests cover scene loads,
 * menus shown and hidden, field focus, links, cameras, score-row colours, interval detection, a
 * Bluetooth trainer and handing an update to an outside script.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// The player and the engine hold one world per process: the game's tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the engine-only scripts, run through the stand-in player as a user would.
public class PlayerJobsTests
{
    /// <summary>
    /// The folder from NewRoot is new on every call, and the null login starts the player signed
    /// out.
    /// </summary>
    static string Play(string scene, params string[] commands) => PlayerRun.Play(PlayerRun.NewRoot(), null, scene, commands);

    // The lines printed after the command line "> command" up to the next command.
    static string After(string output, string command)
    {
        // Trailing '\r' is stripped so that output with CRLF endings still matches the "> command"
        // echo exactly.
        var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        // IndexOf finds the first echo. When a command runs twice, only the lines after its first
        // run are returned, which is why later checks use Last on the whole output.
        int i = lines.IndexOf("> " + command);
        // The echo is missing when an earlier command ended the player. The failure message then
        // shows the whole output.
        Assert.True(i >= 0, command + " was not run:\n" + output);
        // TakeWhile stops at the next echoed command, and TrimEnd drops trailing blank lines, so a
        // command that printed nothing gives "".
        return string.Join("\n", lines.Skip(i + 1).TakeWhile(l => !l.StartsWith("> "))).TrimEnd();
    }

    [Fact]
    public void Menus_ask_for_their_scenes_and_known_scenes_are_built()
    {
        // Text_Register leads to the same scene as Register, and Quitter ends the run before
        // "scene" is read.
        var menu = Play("Menu", "click Connexion", "click Register", "click Text_Register", "click Quitter", "scene");
        Assert.Contains("load scene Connexion", After(menu, "click Connexion"));
        Assert.Contains("load scene Register", After(menu, "click Register"));
        Assert.Contains("load scene Register", After(menu, "click Text_Register"));
        Assert.Contains("application quit", After(menu, "click Quitter"));
        Assert.DoesNotContain("> scene", menu);   // Quit ended the player

        var results = Play("Resultats_Career_Step5", "click Continuer", "scene", "key Escape", "scene");
        // The load request is printed before the click's own line, and the scene reports itself
        // loaded only after it.
        Assert.Contains("load scene Resultats_Career_Step5_G\nclicked Continuer\nscene Resultats_Career_Step5_G loaded", After(results, "click Continuer"));
        Assert.Equal("scene Resultats_Career_Step5_G", After(results, "scene"));
        Assert.Contains("load scene Menu_Career_Step5\nscene Menu_Career_Step5 loaded", After(results, "key Escape"));   // the main menu

        // Escape on the stage results leads to the general results. On those, Continuer leads to
        // the career menu.
        var escape = Play("Resultats_Career_Step5", "key Escape");
        Assert.Contains("scene Resultats_Career_Step5_G loaded", After(escape, "key Escape"));
        var general = Play("Resultats_Career_Step5_G", "click Continuer");
        Assert.Contains("load scene Menu_Career_Step5", After(general, "click Continuer"));
    }

    [Fact]
    public void Escape_and_the_quit_buttons_drive_the_quit_menu()
    {
        // Escape toggles menu_quit: hidden, shown, hidden. Quitter_OUI leaves it hidden and
        // menu_enre shown, and after another Escape, Quitter_NON hides it again.
        var o = Play("Gen_Training_MT", "show menu_quit", "key Escape", "show menu_quit", "key Escape", "show menu_quit",
                     "key Escape", "click Quitter_OUI", "show menu_quit", "show menu_enre", "key Escape", "click Quitter_NON", "show menu_quit");
        // Only the lines of menu objects count, each cut at its first comma to its path and
        // visibility.
        var shows = o.Split('\n').Where(l => l.StartsWith("Canvas/menu_")).Select(l => l.Split(',')[0].Trim()).ToArray();
        Assert.Equal(new[] {
            "Canvas/menu_quit: hidden", "Canvas/menu_quit: shown", "Canvas/menu_quit: hidden",
            "Canvas/menu_quit: hidden", "Canvas/menu_enre: shown", "Canvas/menu_quit: hidden" }, shows);
    }

    [Fact]
    public void Tab_and_shift_tab_move_between_the_fields()
    {
        // The order traced here is ftp, cp, wprime, pseudo. Tab moves forward, and either shift
        // with Tab moves back one field.
        var o = Play("Menu_Connexion", "set input_ftp 250", "key Tab", "show input_cp", "key Tab", "key Tab", "show input_pseudo",
                     "key LeftShift+Tab", "show input_wprime", "key RightShift+Tab", "show input_cp", "show input_wprime");
        Assert.Contains("selected", After(o, "show input_cp"));
        Assert.Contains("selected", After(o, "show input_pseudo"));
        Assert.Contains("selected", After(o, "show input_wprime"));
        // input_cp and input_wprime are shown twice, so Last picks the state after RightShift+Tab.
        Assert.Contains("selected", o.Split('\n').Last(l => l.StartsWith("Canvas/Options/input_cp")));
        Assert.DoesNotContain("selected", o.Split('\n').Last(l => l.StartsWith("Canvas/Options/input_wprime")));
    }

    [Fact]
    public void A_click_on_a_link_opens_its_url()
    {
        // The word after the button name picks the link. Without it, no URL is opened.
        var o = Play("Menu", "click Text_Site 0", "click Text_Site Aide", "click Text_Site");
        Assert.Contains("open URL https://www.example.com", After(o, "click Text_Site 0"));
        Assert.Contains("open URL https://www.example.com/aide", After(o, "click Text_Site Aide"));
        Assert.DoesNotContain("open URL", After(o, "click Text_Site"));
    }

    [Fact]
    public void Key_C_enables_the_next_camera_only()
    {
        // The first press leaves only Camera_Side on among the three cameras shown. Camera_Top is
        // shown twice, so its final state is read with Last.
        var o = Play("Gen_Training_MT", "key C", "show Camera_Main", "show Camera_Side", "show Camera_Top", "key C", "key C", "show Camera_Top");
        Assert.Contains("Camera (off)", After(o, "show Camera_Main"));
        Assert.DoesNotContain("(off)", After(o, "show Camera_Side"));
        Assert.Contains("Camera (off)", After(o, "show Camera_Top"));
        Assert.Contains("Camera (off)", o.Split('\n').Last(l => l.StartsWith("Camera_Top")));
    }

    [Fact]
    public void Score_rows_show_their_values_in_their_colours()
    {
        // With 1 as the last argument the row prints in #FFFFFFFF, and with 0 in #F25A24FF. After
        // returns the first row's name, while time, rank and team come from the second call.
        var stage = Play("Resultats_Career_Step5", "call Scorescript_Step5.SetScore Alice \"1h 2min 3s\" \"#1\" TeamA 1", "show Row/sname",
                         "call Scorescript_Step5.SetScore Bob +12s \"#2\" TeamB 0", "show Row/sname", "show Row/time", "show Row/rank", "show Row/team");
        Assert.Equal("Canvas/Classement/Row/sname: shown, \"Alice\", color #FFFFFFFF, Text", After(stage, "show Row/sname"));
        Assert.Contains("Row/time: shown, \"+12s\", color #F25A24FF", After(stage, "show Row/time"));
        Assert.Contains("Row/rank: shown, \"#2\", color #F25A24FF", After(stage, "show Row/rank"));
        Assert.Contains("Row/team: shown, \"TeamB\", color #F25A24FF", After(stage, "show Row/team"));

        // A bare "show" prints every object, so the three row texts appear one after another.
        var training = Play("Gen_Training_MT", "call Highscorescript.SetScore Alice \"12min 3s\" \"#1\"", "show");
        Assert.Contains("Row/rank: #1\nCanvas/Resultats/Row/scoreName: Alice\nCanvas/Resultats/Row/time: 12min 3s", After(training, "show"));

        var race = Play("Gen_Career_Step5", "call Bots_ScoreboardItem.setup Bot_12 TeamC \"35 pts\" 1", "show ptsText",
                        "call Bots_ScoreboardItem.setup Bot_7 TeamD \"40 pts\" 0", "show botNameText");
        Assert.Contains("\"35 pts\", color #FFFFFFFF", After(race, "show ptsText"));
        Assert.Contains("\"Bot_7\", color #F25A24FF", After(race, "show botNameText"));

        // The last argument picks the background colour: 10 gives red, 35 yellow and 80 green, as
        // the three background lines gathered below show in order.
        var workouts = Play("Menu_Connexion", "call Workouts_prefab.Setup \"200w - 60 sec\" 10", "show Workout/background",
                            "call Workouts_prefab.Setup \"150w - 30 sec\" 35", "show Workout/text", "show Workout/background",
                            "call Workouts_prefab.Setup \"100w - 600 sec\" 80", "show background");
        var backgrounds = workouts.Split('\n').Where(l => l.Contains("Workout/background: ")).ToArray();
        Assert.Contains("\"150w - 30 sec\"", After(workouts, "show Workout/text"));
        Assert.Contains("color #FF00008C", backgrounds[0]);   // red, alpha 0.55
        Assert.Contains("color #FFEB048C", backgrounds[1]);   // yellow
        Assert.Contains("color #00FF008C", backgrounds[2]);   // green
    }

    [Fact]
    public void A_power_stream_gives_the_intervals_of_the_rule()
    {
        // FTP 200: 20 readings at 100 W, 20 at 300 W, 20 at 100 W, one reading per call.
        var stream = Enumerable.Repeat(100, 20).Concat(Enumerable.Repeat(300, 20)).Concat(Enumerable.Repeat(100, 20))
            .Select(p => $"call IntervalDetector.UpdatePower {p} 200");
        // The 60 updates run first and the query runs last. Below, a "\n" is appended so that the
        // expected list must end its line, which rules out a third interval.
        var o = Play("Gen_Training_MT", stream.Concat(new[] { "call IntervalDetector.GetIntervals" }).ToArray());
        // An interval ends once the 5-reading mean has held 3 readings in a row more than 10 % of FTP away from the
        // interval's mean, stable within 5 % of FTP: the first one takes the climb to 300 W (29 readings, mean
        // 4300 / 29 W), the second runs from 300 W to the drop back to 100 W (21 readings); the last one is still open.
        // (The scene opened without a route from the menu: its ride scripts report that each frame, as in the editor.)
        Assert.Contains("called IntervalDetector.GetIntervals -> [{AveragePower 148.276, StartPower 100, EndPower 300, Duration 29}, "
                   + "{AveragePower 233.333, StartPower 300, EndPower 100, Duration 21}]\n", After(o, "call IntervalDetector.GetIntervals") + "\n");
    }

    [Fact]
    public void The_Bluetooth_trainer_is_listed_connected_read_and_sent_slope_and_weight()
    {
        // Power 200 is set before Subscribe so the first notification carries it. After power 250,
        // the 0.1 s wait lets the next notification arrive with 0xFA, which is 250.
        var o = Play("BLE_Trainer", "show deviceDropdown", "call SmartTrainerBLEManager.SelectDevice", "trainer power 200 cadence 90 hr 140",
                     "click Subscribe", "trainer power 250 cadence 90 hr 140", "wait 0.1", "set Slope -2.5", "set Weight 75");
        Assert.Contains("\"Sim Smart Trainer\"", After(o, "show deviceDropdown"));
        Assert.Contains("Données reçues: 00-00-C8-00", After(o, "click Subscribe"));   // power measurement: no flags, 200 W
        Assert.Contains("Données reçues: 00-00-FA-00", After(o, "wait 0.1"));
        Assert.Contains("BLE trainer: grade -2.5 %", After(o, "set Slope -2.5"));   // a descent too
        Assert.Contains("BLE trainer: weight 75 kg", After(o, "set Weight 75"));
    }

    [Fact]
    public void A_click_on_the_Kickr_button_connects_the_trainer()
    {
        // The 5 s wait lets the scan find the one device. A Send before connecting prints nothing,
        // and clicking the button named after the device connects it.
        var o = Play("BLE_Trainer", "wait 5", "call BleWinrtWrapper.Send 1", "click \"Sim Smart Trainer\"", "call BleWinrtWrapper.Send 1,2,3");
        Assert.Contains("Périphériques détectés : 1", After(o, "wait 5"));
        Assert.DoesNotContain("Données envoyées", After(o, "call BleWinrtWrapper.Send 1"));   // nothing connected yet
        Assert.Contains("Données envoyées : True", After(o, "call BleWinrtWrapper.Send 1,2,3"));
    }

    [Fact]
    public void The_main_menu_hands_the_update_to_updater_bat_in_the_data_folder_and_quits()
    {
        // An updater.bat of the test's own in the data folder: it writes down the arguments it is given.
        string root = PlayerRun.NewRoot(), data = Path.Combine(root, "Game_Data"), bat = Path.Combine(data, "updater.bat"), record = Path.Combine(data, "args.txt");
        Directory.CreateDirectory(data);
        // The script writes to a .tmp file and then renames it, so the file polled below appears
        // only once it is complete.
        File.WriteAllText(bat, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + record + ".tmp' && mv '" + record + ".tmp' '" + record + "'\n");
        // The script must be executable for the player to start it.
        Process.Start("chmod", "+x " + bat).WaitForExit();
        var o = PlayerRun.Play(root, null, "Menu_Connexion", "call UpdateManager.ApplyUpdate");
        Assert.Contains("application quit", After(o, "call UpdateManager.ApplyUpdate"));
        // The script runs in its own process after the player quits, so the test polls every 50 ms
        // for up to 10 s.
        for (var clock = Stopwatch.StartNew(); !File.Exists(record) && clock.Elapsed.TotalSeconds < 10;) System.Threading.Thread.Sleep(50);
        // The update zip, the game's folder and the game's program to start again.
        var args = File.ReadAllLines(record);
        Assert.Equal(3, args.Length);
        // Only the first two arguments are compared. The second is the folder of the running test
        // process's main module.
        Assert.Equal(new[] { Data_Obvatro.updatePath, Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) }, args.Take(2));
    }
}
