using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The rules the career race rests on: the power model, the race controller's clock, gaps, points, best powers,
// announcements, drafting, relays, the team-mates' help, the bots' physiology, the bots' loading and a new stage's own
// markers and roadside lists; then, through the player, the podium's order and its way back to the menu, and a stage quit
// with Strava. A saved game's last stage raced to the podium: SavedGameLastStageTests.
public class CareerRaceTests
{
    /// <summary>
    /// Static in the flags lets Call, Get and Set reach static members too; Invoke and GetValue
    /// ignore the object for them.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static List<Data_Bots> Bots => Detail_Career_Step5.List_Data_Bots_Peloton;

    static object Call(object o, string name, params object[] args)
    {
        // Single throws where two overloads take as many arguments. The inner exception is
        // rethrown so a test sees the method's own exception.
        try { return o.GetType().GetMethods(All).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }
    static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);
    static void Set(object o, string name, object value) => o.GetType().GetField(name, All).SetValue(o, value);

    // The Inspector's references: every empty object field the Inspector shows gets an object of its own.
    static void Fill(Component c)
    {
        // c must derive from MonoBehaviour, or the walk up the base types reaches null.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
                else if (f.FieldType == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, new GameObject(f.Name).AddComponent(f.FieldType));
            }
    }

    // The race controller on an empty scene (its Start is not run), the rider's account, and the trainer plugged in.
    static Detail_Career_Step5 Race(int watts = 250)
    {
        Host.Reset();
        Detail_Career_Step5 d = null;
        Host.Load("Gen_Career_Step5", () =>
        {
            // An ANTConnectionManager already set as Instance is reused; no second one is added.
            if (ANTConnectionManager.Instance == null) new GameObject("ANT").AddComponent<ANTConnectionManager>();
            d = new GameObject("Race").AddComponent<Detail_Career_Step5>();
            Fill(d);
        });
        SimulatedDevices.SetTrainer(watts, 90, 140);
        var ant = ANTConnectionManager.Instance;
        ant.fec.StartScan(); ant.hr.StartScan(); ant.cad.StartScan();
        Compte.MCompte = new PlayerData { Pseudo = "Rider", Poids_Cycliste = 70, Poids_Velo = 8 };
        Get<List<string>>(d, "List_Annonces").Clear(); Get<List<float>>(d, "Timer_Annonces").Clear();   // as Start does
        return d;
    }

    // 94 bots riding together at waypoint 500, 10 m/s.
    static void Peloton()
    {
        Bots.Clear();
        // Teams of five by index: bots 90 to 93 are Team18, the team named in the breakaway
        // announcement.
        for (int i = 0; i < 94; i++)
            Bots.Add(new Data_Bots { Name = "Bot" + i, Team_Name = "Team" + i / 5, waypoinIndex = 500, speed = 10, Forme_Jour = 380, Niveau_Lactique = 100,
                                     WPRIME = 23000, wp = 23000, Est_DS_Peloton = 1, placement_peloton = 3 });
        // Bot 0 leads the relay, and the rider sits with the pack at 500.
        Detail_Career_Step5.num_bot_relai = 0;
        Detail_Career_Step5.waypoinIndex_Cyclist = 500;
    }

    [Fact]
    public void Power_model_holds_a_speed_on_each_slope_and_inverts()
    {
        Compte.MCompte = new PlayerData { Poids_Cycliste = 70, Poids_Velo = 8 };
        // 78 kg: rolling + gravity + air drag (CdA 0.32, rho 1.225).
        Assert.Equal(302.87, Power.Calcul_Puissance(0, 40), 1);
        Assert.Equal(281.14, Power.Calcul_Puissance(8, 15), 1);
        Assert.Equal(0f, Power.Calcul_Puissance(-6, 40));                // gravity alone is enough
        Assert.Equal(268.86, Power.Get_Power_Aspiration(0, 40), 1);      // the air drag part
        Assert.Equal(134.18, Power.Get_Power_Aspiration(-5, 54), 1);     // never more than the power needed
        Compte.MCompte.Poids_Cycliste = 90;
        Assert.Equal(349.59, Power.Calcul_Puissance(8, 15), 1);          // the account's weight climbs
        Compte.MCompte = new PlayerData();                               // no weight: 70 kg and 8 kg
        Assert.Equal(281.14, Power.Calcul_Puissance(8, 15), 1);

        // Estimer_Vitesse_Puissance inverts Calcul_Puissance: the power for 40 km/h on the flat
        // gives back 40.
        Assert.Equal(40, Power.Estimer_Vitesse_Puissance(0, Power.Calcul_Puissance(0, 40), 78), 2);
        Assert.Equal(15, Power.Estimer_Vitesse_Puissance(8, Power.Calcul_Puissance(8, 15), 78), 2);
        Assert.Equal(150, Power.Calcul_Puissance(-3, Power.Estimer_Vitesse_Puissance(-3, 150, 78)), 0);
        Assert.Equal(0, Power.Estimer_Vitesse_Puissance(0, 0, 78), 2);
        Assert.Equal(53.18, Power.Estimer_Vitesse_Puissance(-6, 0, 78), 1);   // free-wheeling down 6 %
    }

    [Fact]
    public void Race_clock_gaps_and_general_leader()
    {
        var d = Race();
        // 3725 s is 1 h 2 min 5 s. Hours go past 24 (90000 s is 25 h), and fractions of a second
        // are dropped.
        Assert.Equal("01:02:05", Call(d, "Conversion_Time_String", 3725f));
        Assert.Equal("25:00:00", Call(d, "Conversion_Time_String", 90000f));
        Assert.Equal("00:00:59", Call(d, "Conversion_Time_String", 59.9f));

        Peloton();
        Bots[0].waypoinIndex = 1300; Bots[1].waypoinIndex = 1000; Bots[1].speed = 12.5f; Bots[0].speed = 0.5f;
        Assert.Equal(24f, Call(d, "Comparaison_Timing_Entre_2_Cyclistes", 0, 1));      // 300 m at the one behind's 12.5 m/s
        Assert.Equal(-300f, Call(d, "Comparaison_Timing_Entre_2_Cyclistes", 1, 0));    // under 1 m/s counts as 1 m/s
        Detail_Career_Step5.waypoinIndex_Cyclist = 900;
        // The rider at 900 is 100 m behind bot 1; at bot 1's 12.5 m/s that is -8 s.
        Assert.Equal(-8f, Call(d, "Comparaison_Timing_Entre_Bot_HT", 1));

        // Indices 0 to 93 are the bots and 94 is the rider. T_Coureur is static, so it is cleared
        // before and after.
        Array.Clear(Menu_Connexion_MT_Career.T_Coureur, 0, 95);
        Assert.Equal(0, Call(d, "Quel_Num_Est_Leader"));
        Menu_Connexion_MT_Career.T_Coureur[3] = 500; Menu_Connexion_MT_Career.T_Coureur[7] = 400;
        Menu_Connexion_MT_Career.T_Coureur[2] = 400; Menu_Connexion_MT_Career.T_Coureur[94] = 100;   // 94 is the rider
        // With these totals the leader is 2. Bot 7 on the same 400 does not lead, nor does the
        // rider's 100 or any zero entry.
        Assert.Equal(2, Call(d, "Quel_Num_Est_Leader"));
        Array.Clear(Menu_Connexion_MT_Career.T_Coureur, 0, 95);
    }

    [Fact]
    public void Rider_positions_become_GPX_samples_until_the_finish()
    {
        var d = Race(230);
        var gpx = Get<List<Strava_Upload>>(d, "cp_strava_Cyclist");
        // The first waypoint's height 20 and waypt_x, waypt_z match the first point passed, so
        // that point lands on lat, lon and ALTI.
        Detail_Career_Step5.Parcours = new Serialize_Parcours { waypoint_y = new double[] { 20 } };
        Detail_Career_Step5.waypt_x = 100; Detail_Career_Step5.waypt_z = 200; Detail_Career_Step5.ALTI = 500;
        // One place in each hemisphere, in different UTM zones.
        foreach (var (lat, lon, zone) in new[] { (45.0, 6.0, 32), (-33.92, 18.42, 34) })
        {
            Detail_Career_Step5.lat = lat; Detail_Career_Step5.lon = lon; Detail_Career_Step5.utm_zone = zone;
            gpx.Clear();
            // Sample times are debut_course plus timer_game, 65 s here.
            Timer_Game.timer_game = 65;
            Call(d, "XYtoUTM", 100.0, 20.0, 200.0);      // the route's first waypoint is the reference point
            Call(d, "XYtoUTM", 1100.0, 35.0, 200.0);     // 1 km east, 15 m up
            Call(d, "XYtoUTM", 100.0, 20.0, 1200.0);     // 1 km north
            Assert.Equal(lat, gpx[0].lattitude, 6);
            Assert.Equal(lon, gpx[0].longitude, 6);
            Assert.Equal(500, gpx[0].altitude, 6);
            Assert.Equal(515, gpx[1].altitude, 6);
            Assert.Equal(Get<DateTime>(d, "debut_course").AddSeconds(65).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture), gpx[0].time);
            // Metres on the ellipsoid (meridian and normal radii) between the reference and each point: 1 km,
            // east then north (UTM's grid turns by a few degrees away from the central meridian).
            double phi = lat * Math.PI / 180, w = Math.Sqrt(1 - 0.00669438 * Math.Sin(phi) * Math.Sin(phi));
            // Metres per degree: north a(1 - e²)/W³ x pi/180, east a/W x cos phi x pi/180. At 45°
            // that is about 111131 m and 78847 m.
            double mNorth = 6378137 * (1 - 0.00669438) / (w * w * w) * Math.PI / 180, mEast = 6378137 / w * Math.Cos(phi) * Math.PI / 180;
            for (int k = 1; k <= 2; k++)
            {
                double north = (gpx[k].lattitude - lat) * mNorth, east = (gpx[k].longitude - lon) * mEast;
                // 1 km to within 5 m either way.
                Assert.InRange(Math.Sqrt(north * north + east * east), 995, 1005);
                // A sideways drift under 60 m over 1 km leaves room for the grid turning by a few
                // degrees.
                Assert.True(k == 1 ? east > 990 && Math.Abs(north) < 60 : north > 990 && Math.Abs(east) < 60, $"point {k}: {east} E {north} N");
            }
        }

        Detail_Career_Step5.strava.Clear();
        Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist = 0;
        // Each call adds one sample, the latest GPX point itself, until the finish line is passed.
        Call(d, "Save_Strava_File");
        var sample = Assert.Single(Detail_Career_Step5.strava);
        Assert.Same(gpx.Last(), sample);                  // the last position, with the trainer's readings
        Assert.Equal((230, 140, 90), (sample.power, sample.hr, sample.cad));
        Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist = 1;
        Call(d, "Save_Strava_File");
        Assert.Single(Detail_Career_Step5.strava);        // none after the finish
        Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist = 0;
    }

    [Fact]
    public void Stage_points_come_from_the_rider_place_on_each_line_and_show_for_five_seconds()
    {
        var d = Race();
        Generate_Terrain_Career_Step5.List_Data_Race_Ballons.Clear();
        // Only G1, G3 and PD1 give points; the other lines' values stay 0.
        Generate_Terrain_Career_Step5.List_Data_Race_Ballons.Add(new Data_Race_Ballons { pts_G1 = 20, pts_G3 = 8, pts_PD1 = 10 });
        foreach (var line in new[] { Detail_Career_Step5.Classement_G1, Detail_Career_Step5.Classement_G2, Detail_Career_Step5.Classement_G3,
                                     Detail_Career_Step5.Classement_PD1, Detail_Career_Step5.Classement_PD2, Detail_Career_Step5.Classement_PD3 })
            for (int i = 0; i < 10; i++) line[i] = -1;
        Detail_Career_Step5.Classement_G1[0] = 5; Detail_Career_Step5.Classement_G1[1] = 94;   // the rider second: 20 - 2
        Call(d, "Addpoints");
        Assert.Equal((18, "+18"), (Detail_Career_Step5.Points_gagnes, d.PointScore.text));
        // Each Addpoints call is one second. The gain shows for the first five calls and is
        // cleared on the sixth.
        for (int s = 0; s < 4; s++) Call(d, "Addpoints");
        Assert.Equal("+18", d.PointScore.text);
        Call(d, "Addpoints");
        Assert.Equal("", d.PointScore.text);
        Detail_Career_Step5.Classement_PD1[0] = 94; Detail_Career_Step5.Classement_G3[2] = 94;     // + 10, + (8 - 4)
        Call(d, "Addpoints");
        // The rider's second place on G1, still set, is not counted again: 18 + 10 + 4 = 32. The
        // text shows only this pass's 14.
        Assert.Equal((32, "+14"), (Detail_Career_Step5.Points_gagnes, d.PointScore.text));
    }

    [Fact]
    public void Best_powers_of_the_ride_raise_the_day_and_all_time_records()
    {
        var d = Race();
        Detail_Career_Step5.Pmoy.Clear(); Detail_Career_Step5.WKgmoy.Clear();
        // Records above anything ridden here, which must not be lowered.
        Compte.MCompte.CP1S_Max = 500; Compte.MCompte.CP2_Max = 1000;
        // One CP call per second of riding at the given power.
        void Ride(int watts, int seconds) { SimulatedDevices.SetTrainer(watts, 90, 140); for (int s = 0; s < seconds; s++) Call(d, "CP"); }
        var c = Compte.MCompte;

        Ride(200, 10); Ride(400, 5);
        Assert.Equal((400, 500), (c.CP1S_Day, c.CP1S_Max));
        Assert.Equal((400, 400), (c.CP5S_Day, c.CP5S_Max));
        // Best 15 s: 10 x 200 + 5 x 400 = 4000 J, / 15 = 266.7, kept as 266.
        Assert.Equal((266, 266), (c.CP15S_Day, c.CP15S_Max));
        Assert.Equal(0, c.CP30S_Day);                                        // not 30 s of riding yet
        Assert.Equal(15, Detail_Career_Step5.Pmoy.Count);
        // Watts per kilogram use the rider's 70 kg alone.
        Assert.Equal(400f / 70, Detail_Career_Step5.WKgmoy.Last(), 4);

        Ride(100, 105);                                                      // 2 min: 10 x 200, 5 x 400, 105 x 100
        Assert.Equal((266, 266), (c.CP15S_Day, c.CP15S_Max));                // the best stays
        // First minute: 2000 + 2000 + 45 x 100 = 8500 J, / 60 = 141; every later minute is 6000 J.
        Assert.Equal(8500 / 60, c.CP1_Day);                                  // best minute: the first one
        // Two minutes: 8500 + 6000 = 14500 J, / 120 = 120. The all-time 1000 stays.
        Assert.Equal((14500 / 120, 1000), (c.CP2_Day, c.CP2_Max));
        Assert.Equal(0, c.CP5_Day);
    }

    [Fact]
    public void Announcements_queue_and_show_three_at_a_time_for_five_seconds()
    {
        var d = Race();
        for (int i = 0; i < 4; i++) Detail_Career_Step5.Add_Annonce("msg" + i);
        // Each call is one second of display.
        string Shown() { Call(d, "Affichage_Annonces"); return d.Container_Annonce.activeSelf + ":" + d.Annonce1.text + "|" + d.Annonce2.text + "|" + d.Annonce3.text; }
        for (int s = 0; s < 5; s++) Assert.Equal("True:msg0|msg1|msg2", Shown());
        // Four messages: the first three show for 5 s, then the fourth alone.
        for (int s = 0; s < 5; s++) Assert.Equal("True:msg3||", Shown());
        Assert.Equal("False:||", Shown());
        Detail_Career_Step5.Add_Annonce("late");
        // A message added once the queue has emptied shows at once.
        Assert.Equal("True:late||", Shown());
    }

    [Fact]
    public void Drafting_within_five_waypoints_helps_the_rider_and_the_bots()
    {
        var d = Race();
        Peloton();
        Set(d, "nb_bots_peloton", 94);
        // Everyone is at 500 with the rider, so no one is ahead.
        Call(d, "Test_Aspiration");
        Assert.Equal(0, Get<int>(d, "Aspiration"));                          // side by side: no wheel
        // 6 waypoints ahead is out of reach; 5 is the limit.
        Bots[7].waypoinIndex = 506; Call(d, "Test_Aspiration");
        Assert.Equal(0, Get<int>(d, "Aspiration"));
        Bots[9].waypoinIndex = 505; Call(d, "Test_Aspiration");
        Assert.Equal((1, 9), (Get<int>(d, "Aspiration"), Get<int>(d, "id_bot_aspi")));

        // The power the draft spares (a share by slope of the air drag part) turned into km/h at the trainer's speed.
        var fec = ANTConnectionManager.Instance.fec;
        // Segment 0 is flat and segment 1 at -3 %; their shares are 20 % and 15 %.
        Detail_Career_Step5.pourcent = new[] { 0, -3.0 };
        foreach (var (segment, share) in new[] { (0, 0.20f), (1, 0.15f) })
        {
            double slope = Detail_Career_Step5.pourcent[segment];
            Detail_Career_Step5.num_segment_Cyclist = segment; fec.SetTrainerSlope(slope);
            Call(d, "Get_Vitesse_Aspiration_HT");
            float v = fec.speed, gain = Get<float>(d, "valeur_a_atteindre_aspiration");
            Assert.True(gain > 0.2f && gain < 3f, "gain " + gain);
            // The gain is the speed at which the power needed grows by the share spared: P(v +
            // gain) = P(v) + share x drag part.
            Assert.Equal(Power.Calcul_Puissance(slope, v) + share * Power.Get_Power_Aspiration(slope, v), Power.Calcul_Puissance(slope, v + gain), 0);
            Assert.Equal("+" + gain.ToString("F1"), d.Aspi_Text.text);
        }
        float target = Get<float>(d, "valeur_a_atteindre_aspiration");
        Call(d, "Ajustement_valeur_aspiration");
        // One call moves the help by at most 0.1 km/h. The 40 further calls cover up to 4.1 km/h,
        // more than the 3 a gain stays under.
        Assert.Equal(0.1f, Get<float>(d, "aide_aspiration"), 4);             // at most 0.1 km/h a pass
        for (int i = 0; i < 40; i++) Call(d, "Ajustement_valeur_aspiration");
        Assert.Equal(target, Get<float>(d, "aide_aspiration"), 4);
        Bots[9].waypoinIndex = 500; Call(d, "Test_Aspiration"); Call(d, "Get_Vitesse_Aspiration_HT"); Call(d, "Ajustement_valeur_aspiration");
        // Off the wheel, the text clears at once while the help steps down by 0.1.
        Assert.Equal(("", target - 0.1f), (d.Aspi_Text.text, Get<float>(d, "aide_aspiration")));

        // The bots: in a wheel when any bot or the rider rides 1 to 5 waypoints ahead.
        Bots[0].waypoinIndex = 503; Bots[1].waypoinIndex = 500;
        Call(d, "Gestion_Aspiration", 50);
        Assert.Equal(1, Bots[50].Aspiration);                                // bot 0 ahead, later bots do not clear it
        Bots[0].waypoinIndex = 500; Detail_Career_Step5.waypoinIndex_Cyclist = 504;
        Call(d, "Gestion_Aspiration", 50);
        Assert.Equal(1, Bots[50].Aspiration);
        Detail_Career_Step5.waypoinIndex_Cyclist = 500; Bots[7].waypoinIndex = 500;
        Call(d, "Gestion_Aspiration", 50);
        Assert.Equal(0, Bots[50].Aspiration);
        // 15 m/s is the 54 km/h used below. Segment 2's -8 % is taken as -5 %, as the expected
        // slope shows.
        Bots[50].speed = 15;
        Detail_Career_Step5.pourcent = new[] { 0, -2.0, -8.0 };
        foreach (var (segment, slope, share) in new[] { (0, 0.0, 0.20f), (1, -2.0, 0.25f), (2, -5.0, 0.015f) })
        {
            Bots[50].num_segment = segment;
            Call(d, "Get_Gain_Aspiration", 50);
            Assert.Equal((int)(Power.Get_Power_Aspiration(slope, 54) * share), Bots[50].gain_Aspiration);
        }
    }

    [Fact]
    public void Relay_at_the_front_passes_to_the_next_bot_after_31_seconds()
    {
        var d = Race();
        Peloton();
        var relays = Detail_Career_Step5.List_Group_Relai_Peloton;
        relays.Clear();
        // The list is not in relay order: bot 1, with ID_RELAI 1, is at the front.
        relays.Add(new Relai_Peloton { ID_BOT = 3, ID_RELAI = 2 });
        relays.Add(new Relai_Peloton { ID_BOT = 1, ID_RELAI = 1 });
        relays.Add(new Relai_Peloton { ID_BOT = 2, ID_RELAI = 3 });
        // Only the front bot's calls count its time; bot 3's 30 calls leave its clock at 0.
        for (int s = 0; s < 30; s++) { Call(d, "Gestion_Timing_Relai_Peloton", 1); Call(d, "Gestion_Timing_Relai_Peloton", 3); }
        Assert.Equal(new[] { 2, 1, 3 }, relays.Select(r => r.ID_RELAI));
        Assert.Equal((1, 30, 0), (Detail_Career_Step5.num_bot_relai, relays[1].TIMING_RELAI, relays[0].TIMING_RELAI));

        // The 31st second hands over: bot 1 goes to the back and bot 3 to the front.
        Call(d, "Gestion_Timing_Relai_Peloton", 1);
        Assert.Equal(new[] { 1, 3, 2 }, relays.Select(r => r.ID_RELAI));   // the one at the front goes to the back
        Assert.Equal((3, 0, 3), (Detail_Career_Step5.num_bot_relai, relays[1].TIMING_RELAI, relays[1].NB_BOTS));
        Assert.Equal((1f, 2f, 0.4f), (Bots[3].placement_peloton, Bots[1].placement_peloton, Bots[1].newoffset));
        // Bot 3 also leads for 31 s before passing to bot 2.
        for (int s = 0; s < 31; s++) Call(d, "Gestion_Timing_Relai_Peloton", 3);
        Assert.Equal((2, 1f, 2f), (Detail_Career_Step5.num_bot_relai, Bots[2].placement_peloton, Bots[3].placement_peloton));
    }

    [Fact]
    public void A_team_mate_rides_in_front_of_the_rider_in_a_breakaway_until_he_is_caught()
    {
        var d = Race();
        Peloton();
        // 20 waypoints clear of the pack at 500 is still with it; 21 is a breakaway, status 3.
        Detail_Career_Step5.waypoinIndex_Cyclist = 520;
        Call(d, "Detection_HT_Statut");
        Assert.Equal(0, Detail_Career_Step5.Statut_Cyclist_HT);              // 20 waypoints ahead: still with them
        Detail_Career_Step5.waypoinIndex_Cyclist = 521;
        Call(d, "Detection_HT_Statut");
        Assert.Equal(3, Detail_Career_Step5.Statut_Cyclist_HT);

        // Bot 91 is 3 ahead of the rider at 521, bot 92 is 2 behind at lactic level 20, and bot 90
        // is with the pack 21 back.
        Bots[91].waypoinIndex = 524; Bots[92].waypoinIndex = 519; Bots[92].Niveau_Lactique = 20;   // 92 is spent
        Call(d, "Test_Team_Roule_Cyclist");
        Assert.Equal((5, 0, -1f), (Bots[91].Statut, Bots[91].Est_DS_Peloton, Bots[91].placement_peloton));
        Assert.Equal((0, 0), (Bots[92].Statut, Bots[90].Statut));            // spent; too far back
        Assert.Equal(1, Detail_Career_Step5.Team_Roule_Cyclist);
        Assert.Equal("Bot91 rides in front of Rider - Team: Team18", Assert.Single(Get<List<string>>(d, "List_Annonces")));

        // 36 km/h is 10 m/s.
        Detail_Career_Step5.Vitesse_Cyclist = 36; Bots[91].speed = 8;
        Call(d, "Rouler_Devant_HT", 91);
        Assert.Equal(10f, Bots[91].speed);                                   // 2 to 3 ahead: the rider's speed
        Bots[91].waypoinIndex = 523; Bots[91].speed = 8; Call(d, "Rouler_Devant_HT", 91);
        Assert.Equal(10f, Bots[91].speed);
        Bots[91].waypoinIndex = 522; Call(d, "Rouler_Devant_HT", 91);
        Assert.Equal(10.3f, Bots[91].speed, 4);                              // too close: faster
        Bots[91].waypoinIndex = 525; Call(d, "Rouler_Devant_HT", 91);
        Assert.Equal(10.1f, Bots[91].speed, 4);                              // too far: slower

        // Bot 0, 6 waypoints behind the rider, ends the breakaway, and bot 91 goes back to the
        // pack.
        Bots[0].waypoinIndex = 515;                                          // the peloton is back
        Call(d, "Detection_HT_Statut"); Call(d, "Test_Team_Roule_Cyclist");
        Assert.Equal((0, 4, 1, 3f), (Detail_Career_Step5.Team_Roule_Cyclist, Bots[91].Statut, Bots[91].Est_DS_Peloton, Bots[91].placement_peloton));
    }

    [Fact]
    public void Bot_FTP_W_prime_and_zones_follow_terrain_effort_and_form()
    {
        var d = Race();
        Peloton();
        var b = Bots[0];
        b.FTP = 300; b.plaine = 100; b.vallons = 95; b.montagne = 90; b.descente = 80;
        // Types 1 to 4 pick plaine, vallons, montagne and descente: 300 at 100, 95, 90 and 80 %.
        Detail_Career_Step5.type_segment = new[] { 1, 2, 3, 4 };
        foreach (var (segment, ftp) in new[] { (0, 300), (1, 285), (2, 270), (3, 240) })
        {
            b.num_segment = segment; Call(d, "FTP_Calc", 0);
            Assert.Equal(ftp, b.FTP_CALC);
        }

        // 106 % of 300 is 318, so 350 drains 32 J this second, leaving 22968. The level is W' as a
        // share of wp.
        b.FTP_CALC = 300; b.power_Inst_Calc = 350;                            // 32 W above 106 % of FTP
        Call(d, "Gestion_Lactique", 0);
        Assert.Equal((22968f, 22968f * 100 / 23000), (b.WPRIME, b.Niveau_Lactique));
        b.WPRIME = 11500; b.power_Inst_Calc = 118;                            // 200 W under: recovers toward wp
        Call(d, "Gestion_Lactique", 0);
        // 200 W under 318, W' recovers as wp - (wp - W') e^(-200/wp): 23000 - 11500 x 0.99134,
        // about 11600.
        Assert.Equal(23000 - 11500 * Math.Exp(-200 / 23000.0), b.WPRIME, 0);
        b.WPRIME = 100; b.power_Inst_Calc = 1000;
        Call(d, "Gestion_Lactique", 0);
        // The drain goes past zero, and the level stops at 0.
        Assert.Equal(0f, b.Niveau_Lactique);

        b.FTP_Save = 300;
        foreach (var (form, ftp) in new[] { (400f, 300), (200f, 285), (1f, 271) })
        {
            b.Forme_Jour = form; Call(d, "Gestion_FTP", 0);
            Assert.Equal(ftp, b.FTP);
        }

        // Zone bounds in % of FTP are 55, 75, 90, 105, 120 and 150; a negative share falls in zone
        // 7.
        foreach (var (prct, zone) in new[] { (0, 1), (55, 1), (56, 2), (75, 2), (76, 3), (90, 3), (91, 4), (105, 4), (106, 5), (120, 5), (121, 6), (150, 6), (151, 7), (-1, 7) })
        {
            b.prct_FTP = prct; b.prct_FTP_CALC = prct;
            Call(d, "Get_Zone_FTP", 0);
            Assert.Equal((zone, zone), (b.zone_FTP, b.zone_FTP_CALC));
        }
    }

    static GameServer.StandInServer Server() => new GameServer.StandInServer(PlayerRun.NewRoot());

    // Runs the frame loop until the coroutine has ended (30 s at most).
    static void RunThrough(MonoBehaviour owner, System.Collections.IEnumerator routine)
    {
        bool done = false;
        owner.StartCoroutine(Then(routine, () => done = true));
        // A wall-clock limit, so a routine that never ends fails the assert instead of hanging the
        // run.
        for (var clock = Stopwatch.StartNew(); !done && clock.Elapsed.TotalSeconds < 30;) Host.Frame();
        Assert.True(done, "the coroutine did not end");
    }
    /// <summary>
    /// Yielding the routine runs it to its end inside this one; done is called after.
    /// </summary>
    static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action done) { yield return routine; done(); }

    [Fact]
    public void Teams_bots_and_climbs_load_from_the_server_and_replace_the_last_ones()
    {
        // LocalServer is static; finally restores it so other tests keep the old value.
        string old = UnityEngine.Networking.HostMap.LocalServer;
        using (var server = Server())
            try
            {
                var d = Race();
                UnityEngine.Networking.HostMap.LocalServer = server.BaseUrl;
                // The inputs behind the bots' PMA 380 and Distance_Restante 5100 checked below.
                Detail_Career_Step5.ftp_partie = 200; Compte.MCompte.CP5_Max = 380; Detail_Career_Step5.Distance_Off = 5100;
                Menu_Connexion_MT_Career.ID_PARCOURS = 202;
                // Loaded twice: the second load replaces the lists, so the counts stay 19 and 94.
                for (int run = 0; run < 2; run++)
                {
                    Detail_Career_Step5.Chargement_data = 0;
                    RunThrough(d, Detail_Career_Step5.ChargementDataBots());
                    Assert.Equal(1, Detail_Career_Step5.Chargement_data);
                    Assert.Equal(19, Detail_Career_Step5.List_Data_TEAMS.Count);
                    Assert.Equal(94, Bots.Count);
                }
                Data_Bots first = Bots[0];
                Assert.Equal(("Gael Bouvier", 1, "Rhone Velo", 73), (first.Name, first.ID, first.Team_Name, first.ID_TEAM));
                Assert.Equal((83, 91, 2, 2), (first.plaine, first.montagne, first.profil, first.role));
                Assert.Equal((210, 210, 380, 5100f), (first.FTP, first.FTP_Save, first.PMA, first.Distance_Restante));
                // Forme_Jour varies per bot, so only its range is checked.
                Assert.All(Bots, b => Assert.InRange(b.Forme_Jour, 360, 400));
                Assert.Equal(Bots.Select(b => b.Name), Detail_Career_Step5.Nom_Coureurs.Take(94));
                var climbs = Detail_Career_Step5.List_Data_Race_Complement;
                Assert.Equal((0, 1f, 2f), (climbs[0].ordre, climbs[0].debut_km, climbs[0].fin_km));   // the default segment first
                Assert.True(climbs.Count > 1 && climbs.Skip(1).All(c => c.pourcent >= 3), "climbs of the route");

                // The server cannot be reached: the lists are left empty and the race is not marked loaded.
                var gone = Server();
                UnityEngine.Networking.HostMap.LocalServer = gone.BaseUrl;
                // Disposed after its address is taken, so requests find nothing listening.
                gone.Dispose();
                Detail_Career_Step5.Chargement_data = 0;
                RunThrough(d, Detail_Career_Step5.ChargementDataBots());
                Assert.Equal((0, 0, 0), (Detail_Career_Step5.Chargement_data, Detail_Career_Step5.List_Data_TEAMS.Count, Bots.Count));
            }
            finally { UnityEngine.Networking.HostMap.LocalServer = old; }
    }

    [Fact]
    public void A_new_stage_starts_from_its_own_markers_and_roadside_lists()
    {
        string old = UnityEngine.Networking.HostMap.LocalServer;
        using (var server = Server())
            try
            {
                UnityEngine.Networking.HostMap.LocalServer = server.BaseUrl;
                Compte.MCompte = new PlayerData { Quality = 3 };
                Application.dataPath = Path.Combine(PlayerRun.NewRoot(), "Game_Data");
                foreach (int race in new[] { 201, 202 })   // one flat 1 km tile under each route's start, as the menu downloads them
                {
                    Directory.CreateDirectory(Path.Combine(Application.dataPath, "Parcours", race.ToString()));
                    // 513 x 513 heights of 2 bytes each, all zero: flat.
                    File.WriteAllBytes(Path.Combine(Application.dataPath, "Parcours", race.ToString(), "T_1.raw"), new byte[513 * 513 * 2]);
                }
                var counts = new List<string>();
                foreach (var (race, cg) in new[] { (201, 3), (202, 2) })   // stage 1 then stage 2 of a career race
                {
                    Host.Reset();
                    Menu_Connexion_MT_Career.ID_PARCOURS = race;
                    // n values from 0, step apart: Line(4, 1700) is 0, 1700, 3400, 5100.
                    double[] Line(int n, double step) => Enumerable.Range(0, n).Select(i => i * step).ToArray();
                    Detail_Career_Step5.Parcours = new Serialize_Parcours
                    {
                        ID_Race = race, NB_Terrains = 1, T_x = new[] { -500f }, T_z = new[] { -500f },
                        waypoint_x = Line(4, 1700), waypoint_y = new double[4], waypoint_z = new double[4],
                        waypoint_CG_x = Line(cg, 100), waypoint_CG_y = new double[cg], waypoint_CG_z = new double[cg],
                        waypoint_STRAVA_x = Line(3, 2500), waypoint_STRAVA_y = new double[3], waypoint_STRAVA_z = new double[3],
                        waypoint_WPT_x = new double[0], waypoint_WPT_y = new double[0], waypoint_WPT_z = new double[0]
                    };
                    Generate_Terrain_Career_Step5 g = null;
                    for (int i = 0; i < 12; i++) Detail_Career_Step5.Copy_Terrain[i] = "";     // as the race controller's Start leaves them
                    Host.Load("Gen_Career_Step5", () =>
                    {
                        new GameObject("Path").AddComponent<PathCreation.PathCreator>();            // the path the riders follow
                        g = new GameObject("Race").AddComponent<Generate_Terrain_Career_Step5>(); Fill(g);
                        g.Copy_T1.terrainData = new TerrainData();                              // the scene's tile asset: 7 paint layers
                        g.Copy_T1.terrainData.SetAlphamaps(0, 0, new float[512, 512, 7]);
                        foreach (var (pool, n) in new[] { (g.GO_supporters, 99), (g.GO_voitures_supporters, 6), (g.GO_bushes, 30), (g.GO_panneaux, 37), (g.GO_panneauxS, 5) })
                            for (int k = 0; k < n; k++) new GameObject(k.ToString()).transform.SetParent(pool);   // the roadside pools
                    });
                    Host.Frame();                                                               // Start; its coroutine asks for the stage's markers
                    // Frames until the markers arrive, 30 s at most.
                    for (var clock = Stopwatch.StartNew(); Generate_Terrain_Career_Step5.encouragementPositions.Count == 0 && clock.Elapsed.TotalSeconds < 30;) Host.Frame();
                    Assert.Equal(1, Generate_Terrain_Career_Step5.Chargement_Data_Done_Step5);
                    Assert.Equal(cg, Generate_Terrain_Career_Step5.list_CG.Count);
                    counts.Add(string.Join(",", Detail_Career_Step5.supporterPositions.Count, Detail_Career_Step5.bushesPositions.Count, Detail_Career_Step5.panneauxPositions.Count,
                                           Detail_Career_Step5.panneauxSPositions.Count, Generate_Terrain_Career_Step5.NewlistWaypoint.Count, Detail_Career_Step5.List_Gen_Terrain.Count));
                }
                var ballons = Assert.Single(Generate_Terrain_Career_Step5.List_Data_Race_Ballons);
                Assert.Equal((1500f, 4200f, 20, 10), (ballons.G1_km, ballons.PD1_km, ballons.pts_G1, ballons.pts_PD1));   // stage 2's markers
                Assert.Equal(new[] { 1500f, 4200f, 0f }, Generate_Terrain_Career_Step5.encouragementPositions);
                // Both stages end with the same roadside and waypoint counts, so stage 1's lists
                // are not carried into stage 2.
                Assert.Equal(counts[0], counts[1]);
            }
            finally { UnityEngine.Networking.HostMap.LocalServer = old; }
    }

    // The general table of a two-stage race's end, as the last stage's end leaves the standings (its times already in the
    // totals): the Menu button leads to the podium, whose places follow the totals, the last stage counted once. Stage 2:
    // bot 30 3600 s, bot 20 3700 s, the rider 3900 s; totals with it: bot 20 7200 s, bot 30 7250 s, the rider 7300 s.
    [Fact]
    public void The_podium_ranks_the_totals_with_the_last_stage_counted_once_and_goes_back_to_the_menu_after_15_s()
    {
        Action lastStageEnd = () =>
        {
            Compte.MCompte = new PlayerData { Pseudo = "ALICE" };
            Menu_Connexion_MT_Career.Num_Etape = 2; Menu_Connexion_MT_Career.NB_STEP = 2;
            // 94 bots and the rider at 94. Teams run 73 to 90 by index mod 18, so bot 30 is in
            // team 85.
            for (int i = 0; i < 95; i++)
            {
                if (i < 94) Detail_Career_Step5.List_Data_Bots_Peloton.Add(new Data_Bots { Name = "Bot" + i, Team_Name = "Team" + (73 + i % 18), ID_TEAM = 73 + i % 18 });
                // Everyone else is far behind in stage and total, at 5000 + i and 10000 + 2i.
                Detail_Career_Step5.Classement_Etape[i] = 5000 + i; Menu_Connexion_MT_Career.T_Coureur[i] = 10000 + 2 * i;
            }
            Detail_Career_Step5.Classement_Etape[30] = 3600; Detail_Career_Step5.Classement_Etape[20] = 3700; Detail_Career_Step5.Classement_Etape[94] = 3900;
            Menu_Connexion_MT_Career.T_Coureur[20] = 7200; Menu_Connexion_MT_Career.T_Coureur[30] = 7250; Menu_Connexion_MT_Career.T_Coureur[94] = 7300;
        };
        Action dressed = () =>
        {
            var podium = UnityEngine.Object.FindObjectOfType<Podium_Coureurs>();
            SkinnedMeshRenderer Part(int place, string part) => GameObject.Find(place.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/" + part).GetComponent<SkinnedMeshRenderer>();
            // Bot 20 in yellow, bot 30 of team 85 (the 13th) second, the rider third in the scene's own kit.
            foreach (var (place, kit) in new[] { (1, podium.Material_Yellow), (2, podium.Material_Team13) })
            {
                Assert.All(new[] { "T-Shirt", "Helmet", "Shorts" }, p => Assert.Same(kit, Part(place, p).material));
                Assert.Same(kit, Part(place, "Arms").sharedMaterials[1]);
                Assert.Equal("Skin", Part(place, "Arms").sharedMaterials[0].name);
                Assert.Same(kit, Part(place, "Legs").sharedMaterials[0]);
            }
            Assert.DoesNotContain(Part(3, "T-Shirt").material, new[] { podium.Material_Yellow, podium.Material_Team13 });
        };
        var o = PlayerRun.Play(PlayerRun.NewRoot(), "alice", "Resultats_Career_Step5_G", lastStageEnd, "click Canvas/Menu", "wait 1", "scene", dressed,
                               "show menu_quit", "key Escape", "show menu_quit", "wait 15.1", "scene");
        Assert.Contains("scene Podium_Career_Step5\n", o);
        // Escape asks whether to quit; no answer: back to the menu after 15 s.
        Assert.Equal(new[] { "hidden", "shown" }, PlayerRun.Shown(o, "Podium/menu_quit"));
        // 15.1 s after Escape with no answer, the last scene is the menu.
        Assert.Equal("scene Menu_Connexion", o.TrimEnd().Split('\n').Last());
    }

    // Quitting a new game's first stage with Strava: the stage costs 180 s and 30 points of each jersey, the game stays
    // at stage 1, and the ride that Strava refuses (the game server believes alice's expired token valid) is kept.
    [Fact]
    public void Quitting_a_stage_with_Strava_costs_the_penalty_and_keeps_a_refused_upload_for_later()
    {
        string root = PlayerRun.NewRoot(), account = Path.Combine(root, "Server", "Accounts", "alice.txt");
        // Starting the server makes its data folder, alice's account among it, to edit before the
        // game runs.
        new GameServer.StandInServer(Path.Combine(root, "Server")).Dispose();
        // A later expiry, so the game server takes the token as valid and sends the ride to
        // Strava.
        File.WriteAllText(account, File.ReadAllText(account).Replace("StravaExpire=1700000000", "StravaExpire=4102444800"));
        var o = PlayerRun.Play(root, "alice", "Menu_Connexion", "wait 3", "click New_Game", "wait 1", "click contentParentNewGame/Carte(Clone)", "wait 1",
            "click btnNewGame", "wait 12", "trainer power 0 cadence 0 hr 100", "wait 8", "trainer power 250 cadence 90 hr 140", "wait 3",
            "key Escape", "click Quitter_OUI", "click Avec_Strava", "wait 3", "scene");
        Assert.Equal("scene Menu_Connexion", o.TrimEnd().Split('\n').Last());

        // The career file as the quit left it, read through the game's own strategy.
        var strategy = new GameObject("Career").AddComponent<CareerModeStrategy>();
        var game = strategy.LoadCentralFile().Games.Single();
        Assert.Equal((1, 201), (game.NumEtape, game.IdParcours));
        var data = strategy.LoadGame(game.GameFileName);
        // Index 94 is the rider: 180 s added, and 30 points taken from sprint and mountain.
        Assert.Equal((180f, -30, -30), (data.GeneralClassification[94].Time, data.SprintClassification[94].Points, data.MountainClassification[94].Points));
        var kept = Data_Connectors.Read_Data_Connectors().Single();
        Assert.True(File.Exists(Path.Combine(root, "Game_Data", "Strava", kept.NAME_FICHIER)));
        Assert.StartsWith("Career mode - Tour des Deux Vallees - Stage 1 - ", kept.DESCRIPTION);
        // The refused ride is kept in the game's Strava folder, not among the server's uploads.
        Assert.False(Directory.Exists(Path.Combine(root, "Server", "Strava", "Uploads")));
    }
}
