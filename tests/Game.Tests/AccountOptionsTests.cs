using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The rider's account and options from the main menu, run through the stand-in player and its server stand-in.
public class AccountOptionsTests
{
    readonly string root = PlayerRun.NewRoot();
    string Data(string f) => Path.Combine(root, "Game_Data", f);
    string Server(string f) => Path.Combine(root, "Server", f);   // the server stand-in's data folder, beside the game's
    static readonly string[] ProfileFields = { "pseudo", "poids", "ftp", "cp", "wprime" };
    static readonly string[] ShowProfile = ProfileFields.Select(f => "show input_" + f).ToArray();

    string Play(string login, params object[] commands) => PlayerRun.Play(root, login, "Menu_Connexion", commands);

    // The profile fields as last shown: pseudo, weight, FTP, CP, W'.
    static string Profile(string o) => string.Join(" ", ProfileFields.Select(f => PlayerRun.Shown(o, "input_" + f).Last()));

    /// <summary>
    /// Lines starting with # and lines without = are skipped. A value keeps any later =, and a key
    /// given twice makes ToDictionary throw.
    /// </summary>
    Dictionary<string, string> Account(string login) => File.ReadAllLines(Server("Accounts/" + login + ".txt"))
        .Where(l => !l.StartsWith("#") && l.Contains("=")).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));

    /// <summary>
    /// The account file is read again for each key, so every value is as the server last wrote it.
    /// </summary>
    string Stored(string login, params string[] keys) => string.Join(" ", keys.Select(k => Account(login)[k]));

    /// <summary>
    /// Reads the first version tag that carries an attribute. Without one, Groups[1] is empty and
    /// int.Parse throws.
    /// </summary>
    static int Version(string xml) => int.Parse(Regex.Match(File.ReadAllText(xml), "<[Vv]ersion [^>]*>(\\d+)<").Groups[1].Value);
    /// <summary>
    /// ${1} rather than $1: $1 followed by a version such as 0 would read as group 10. Every
    /// matching tag is rewritten.
    /// </summary>
    static void SetVersion(string xml, int v) => File.WriteAllText(xml, Regex.Replace(File.ReadAllText(xml), "(<[Vv]ersion [^>]*>)\\d+<", "${1}" + v + "<"));

    [Fact]
    public void The_menu_shows_the_account_loaded_at_start_and_a_retry_loads_an_account_the_server_lacked()
    {
        // Level 0 first, so the 3 asserted below can only come from the account.
        UnityEngine.QualitySettings.SetQualityLevel(0);
        var o = Play("alice", "wait 5", "show panel_error_connexion", ShowProfile);
        Assert.Equal("hidden", PlayerRun.Shown(o, "panel_error_connexion").Single());
        Assert.Equal("ALICE 62 230 245 18500", Profile(o));
        Assert.Equal(3, UnityEngine.QualitySettings.level);   // the account's quality level is applied

        // An unknown login: the error panel; once the server has the account, its retry button loads it into the menu.
        o = Play("zoe", "wait 5", "show panel_error_connexion",
                 (Action)(() => File.Copy(Server("Accounts/bruno.txt"), Server("Accounts/zoe.txt"))),
                 "click panel_error_connexion/Reessayer", "wait 1", "show panel_error_connexion", ShowProfile);
        Assert.Equal(new[] { "shown", "hidden" }, PlayerRun.Shown(o, "panel_error_connexion"));   // before the retry, after it
        Assert.Equal("BRUNO 78 260 270 21000", Profile(o));
        Assert.Equal(50, Compte.MCompte.CP5_Max);   // a stored 0 is taken as unset
        Assert.Equal(1, Compte.MCompte.Count_Race); // the career races the server lists
    }

    [Fact]
    public void Valider_saves_the_profile_to_the_account_and_the_server()
    {
        var o = Play("bruno", "wait 5", "set input_pseudo bruce", "set input_poids 62.5", "set input_ftp 240", "set input_cp 250",
                     "set input_wprime 19000", "set TPS_Attente_D_Slider 35", "click Canvas/Options/Valider", "wait 1", ShowProfile);
        Assert.Contains("load scene Menu_Connexion", o);
        Assert.Equal("BRUCE 62 240 250 19000", Profile(o));   // the menu opened again on the saved account, in whole kilograms
        Assert.Equal(35, Compte.MCompte.Tps_attente_depart);
        Assert.Equal("BRUCE 62 240 250 19000 35", Stored("bruno", "Pseudo", "Poids_Cycliste", "FTP", "CP", "WPRIME", "Tps_attente_depart"));
    }

    [Fact]
    public void Valider_keeps_a_weight_that_is_no_number_and_falls_back_on_values_out_of_range()
    {
        var o = Play("alice", "wait 5", "set input_poids abc", "click Canvas/Options/Valider", "wait 1",
            "set input_poids 30", "set input_ftp 0", "set input_cp 601", "set input_wprime 50001", "click Canvas/Options/Valider", "wait 1", ShowProfile,
            "set input_poids 300", "set input_ftp 600", "set input_cp 1", "set input_wprime 50000", "click Canvas/Options/Valider", "wait 1", ShowProfile);
        // Splits on the echoed click. Piece 0 is the output before the first click and piece k
        // what follows click k, so three clicks give four pieces.
        var clicks = o.Split(new[] { "> click Canvas/Options/Valider" }, 0);
        Assert.DoesNotContain("load scene", clicks[1]);   // not a number: nothing saved, the menu stays
        // Out of range falls back: weight 30 shows as 40, and FTP 0, CP 601 and W' 50001 show as
        // 50.
        Assert.Equal("ALICE 40 50 50 50", Profile(clicks[2]));
        // FTP 600, CP 1 and W' 50000 are kept as given, so these bounds lie inside the range.
        Assert.Equal("ALICE 225 600 1 50000", Profile(clicks[3]));
        Assert.Equal("ALICE 225 600 1 50000", Stored("alice", "Pseudo", "Poids_Cycliste", "FTP", "CP", "WPRIME"));

        // FTP 700 is above the range and CP and W' 0 below it, so the server stores the fallback
        // 50 for each.
        Play("alice", "wait 5", "set input_ftp 700", "set input_cp 0", "set input_wprime 0", "click Canvas/Options/Valider", "wait 1");
        Assert.Equal("50 50 50", Stored("alice", "FTP", "CP", "WPRIME"));   // the server keeps what the account took
    }

    [Fact]
    public void The_options_scene_shows_the_profile_and_fetches_missing_and_outdated_routes_and_climbs()
    {
        var o = Play("alice", "wait 5", "click Navigation/Options", "wait 0.1", "show Sexe_Game", ShowProfile,
                     "click Download_Training", "wait 2", "click Download_Climbs", "wait 2", "show Wait_OK", "show Wait_Races_OK");
        Assert.Equal("ALICE 62 230 245 18500", Profile(o));
        Assert.Contains("Sexe_Game: shown, \"Female\"", o);
        Assert.Contains("\"All climbs checked !\"", o);
        Assert.Contains("\"All races checked !\"", o);
        foreach (int id in new[] { 101, 102, 103, 201, 202 }) Assert.Equal(id == 102 ? 2 : 1, Version(Data("Parcours/" + id + ".xml")));
        Assert.True(File.Exists(Data("Parcours/Climbs/301.raw")) && Version(Data("Parcours/Climbs/301.xml")) == 1);

        // One route missing, one and the climb outdated, the rest up to date (marked by an old write time).
        var old = new DateTime(2001, 1, 1);
        File.Delete(Data("Parcours/103.xml"));
        SetVersion(Data("Parcours/101.xml"), 0);
        SetVersion(Data("Parcours/Climbs/301.xml"), 0);
        // An emptied climb height file, with the climb at version 0, must come back non-empty.
        File.WriteAllBytes(Data("Parcours/Climbs/301.raw"), new byte[0]);
        foreach (var f in new[] { "102.xml", "201.xml", "202.xml" }) File.SetLastWriteTime(Data("Parcours/" + f), old);
        // Route 202 is made outdated only after the routes were fetched, so only Download_Races
        // takes it again. Route 201 keeps its write time and gets no .raw.
        Play("alice", "wait 5", "click Navigation/Options", "wait 0.1", "click Download_Training", "wait 2", "click Download_Climbs", "wait 2",
             (Action)(() => SetVersion(Data("Parcours/202.xml"), 0)), "click Download_Races", "wait 2");
        Assert.Equal(1, Version(Data("Parcours/103.xml")));
        Assert.Equal(1, Version(Data("Parcours/101.xml")));
        Assert.True(File.Exists(Data("Parcours/101/T_1.raw")));   // an outdated route also takes its terrain tiles again
        Assert.Equal(old, File.GetLastWriteTime(Data("Parcours/102.xml")));
        Assert.Equal(old, File.GetLastWriteTime(Data("Parcours/201.xml")));
        Assert.Equal(1, Version(Data("Parcours/Climbs/301.xml")));
        Assert.NotEqual(0, new FileInfo(Data("Parcours/Climbs/301.raw")).Length);
        Assert.Equal(1, Version(Data("Parcours/202.xml")));
        Assert.True(File.Exists(Data("Parcours/202.raw")) && !File.Exists(Data("Parcours/201.raw")));
    }

    [Fact]
    public void The_logs_go_up_with_the_fetched_key_and_the_Strava_client_is_fetched_at_start()
    {
        // Logs is clicked before any wait, so the key is not fetched yet and the first upload
        // fails. The second, a second later, goes up.
        var o = Play("alice", "click Canvas/Options/Logs", "show text_msg_error", "wait 1", "click Canvas/Options/Logs", "wait 1", "show text_msg_error");
        Assert.Contains("Credentials not loaded!", o);   // before the key is fetched nothing goes up
        Assert.Equal(new[] { "Failed to upload log file. Please try again.", "Log file uploaded successfully!" }, PlayerRun.Shown(o, "text_msg_error"));
        Assert.Single(Directory.GetFiles(Server("LogErrors"), "alice_*_Player.log"));

        Play("alice", "wait 5", "click Canvas/Options/Logs", "wait 1");
        // A later run also uploads the previous session's log, byte for byte.
        string prev = Assert.Single(Directory.GetFiles(Server("LogErrors"), "alice_*_Player-prev.log"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(root, "Persistent", "Player-prev.log")), File.ReadAllBytes(prev));
        string key = File.ReadAllText(Server("LogErrors/Key.txt")).Trim();
        Assert.Equal(key, Data_Obvatro.credentials.cle);
        Assert.Equal(key, Data_Obvatro.XML_IDSECRET);
        Assert.Equal("40417 standin-strava-secret", Data_Obvatro.IDCLIENT + " " + Data_Obvatro.IDSECRET);
    }
}
