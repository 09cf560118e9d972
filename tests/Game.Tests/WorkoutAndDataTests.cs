/*
 * These tests run the workout panel's calculator on small hand-built step lists: the power
 * figures, zone bounds and W′ balance. They then pick today's bike workout from intervals.icu
 * calendar JSON and turn a calendar workout into trainer steps. The last check fills a player
 * profile from a server account line. One test sets the static Compte.MCompte before converting a
 * workout, because percentage and zone targets are read from that profile's FTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the menu's workout panel (its calculator, the intervals.icu calendar's workouts) and the account loading rest on.
public class WorkoutCalculatorTests
{
    // A workout: 10 min at 50 % FTP, 20 min at 100 %, 30 min at 75 % (x = seconds, y = share of FTP).
    static List<Vector2> Workout() => new List<Vector2>
    {
        new Vector2(600, 0.5f), new Vector2(1200, 1.0f), new Vector2(1800, 0.75f)
    };

    [Fact]
    public void Workout_figures_follow_the_power_model()
    {
        // W′ is not used by the figures here. At FTP 200 the steps are 100 W, 200 W and 150 W. NP
        // is the fourth root of the time-weighted mean of the fourth powers.
        var calc = new WorkoutCalculator(20000);
        const float ftp = 200;
        double np = Math.Pow((Math.Pow(100, 4) * 600 + Math.Pow(200, 4) * 1200 + Math.Pow(150, 4) * 1800) / 3600, 0.25);

        // Because the workout lasts exactly 3600 s, TSS reduces to IF² × 100. The average power is
        // 570000 J / 3600 s, about 158.33 W.
        Assert.Equal(3600f, calc.CalculateTotalWorkoutTime(Workout()));
        Assert.Equal(np, calc.CalculateNP(Workout(), ftp), 1);
        Assert.Equal(np / ftp, calc.CalculateIF(Workout(), ftp), 3);
        Assert.Equal(np * np / (ftp * ftp) * 100, calc.CalculateTSS(Workout(), ftp), 1);
        Assert.Equal(np * 3.6 * 80 / 70, calc.CalculateCalories(Workout(), 80, ftp), 0);
        Assert.Equal((100 * 600 + 200 * 1200 + 150 * 1800) / 3600.0, calc.CalculateAveragePower(Workout(), ftp), 2);
    }

    [Fact]
    public void Invalid_steps_are_left_out_of_duration_and_average()
    {
        var calc = new WorkoutCalculator(20000);
        var steps = new List<Vector2> { new Vector2(600, 1f), new Vector2(0, 2f), new Vector2(300, -1f) };
        // The result is 900 = 600 + 300. Only the zero-length step is dropped, and the
        // negative-power step still counts toward the time.
        Assert.Equal(900f, calc.CalculateTotalWorkoutTime(steps));
        // The expected 250 W is the first step alone at 100 % of 250, so the negative step is left
        // out of the average. An empty list gives 0 instead of dividing by zero.
        Assert.Equal(250f, calc.CalculateAveragePower(steps, 250));
        Assert.Equal(0f, calc.CalculateAveragePower(new List<Vector2>(), 250));
    }

    [Fact]
    public void W_prime_drains_above_CP_is_floored_and_recovers_below()
    {
        var calc = new WorkoutCalculator(20000);
        // 50 W above CP for 20 s drains 1000 J, leaving 19000.
        calc.UpdateWPrime(300, 20, 250);
        Assert.Equal(19000f, calc.CurrentWPrime);
        calc.UpdateWPrime(150, 200, 250);          // 100 W under CP for 200 s: e^-1 of the gap left
        Assert.Equal(20000 - 1000 * Math.Exp(-1), calc.CurrentWPrime, 1);
        // 750 W over CP for 100 s would drain 75000 J. The balance stops at 0 instead of going
        // negative.
        calc.UpdateWPrime(1000, 100, 250);
        Assert.Equal(0f, calc.CurrentWPrime);
        // This replaces the current balance outright, whatever it was before.
        calc.UpdateInitialWPrime(15000);
        Assert.Equal(15000f, calc.GetCurrentWPrime());
    }

    [Fact]
    public void FTP_zones_bound_each_other_and_reject_bad_input()
    {
        var calc = new WorkoutCalculator(20000);
        // With FTP 250 and 70 kg the calculator returns eight text lines. Zone 1 reads from 1 to
        // 137 W, and the line at index 6 is open-ended.
        string[] zones = calc.CalculerZonesFTP(250, 70);
        Assert.Equal(8, zones.Length);
        Assert.StartsWith("1 - 137 w", zones[0]);
        Assert.StartsWith("377 w+", zones[6]);
        // A zero FTP or a zero weight gives an empty array, not zones built from 0.
        Assert.Empty(calc.CalculerZonesFTP(0, 70));
        Assert.Empty(calc.CalculerZonesFTP(250, 0));
        // The zones never overlap: each zone's minimum is above the previous zone's maximum.
        for (int z = 2; z <= 7; z++)
            Assert.True(calc.Min_Zone_Calculator(250, z) > calc.Max_Zone_Calculator(250, z - 1));
        Assert.Equal(0, calc.Min_Zone_Calculator(250, 1));
        Assert.Equal(int.MaxValue, calc.Max_Zone_Calculator(250, 7));
        Assert.Throws<ArgumentOutOfRangeException>(() => calc.Min_Zone_Calculator(250, 8));
        Assert.Throws<ArgumentOutOfRangeException>(() => calc.Max_Zone_Calculator(250, 0));
    }

    /// <summary>
    /// This builds one calendar event as JSON. It defaults to a bike ride with a fixed "updated"
    /// stamp, so a test only sets what it compares.
    /// </summary>
    static string Ride(string name, string date, string updated = "2024-05-01T00:00:00", string type = "Ride") =>
        $"{{\"name\":\"{name}\",\"type\":\"{type}\",\"start_date_local\":\"{date}\",\"updated\":\"{updated}\"}}";

    [Fact]
    public void Todays_ride_is_picked_from_the_calendar()
    {
        var today = new DateTime(2024, 5, 10);
        // The run on the same day is ignored, and a single bike ride is returned with no message.
        var one = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Run", "2024-05-10T07:00:00", type: "Run") + "," + Ride("Tempo", "2024-05-10T18:30:00") + "]", today);
        Assert.Equal("Tempo", one.Workout.name);
        Assert.Null(one.Message);

        // Three rides fall on the same day. "Edited" wins because its "updated" stamp is the
        // latest, even though "Early" starts first.
        var two = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Early", "2024-05-10T06:00:00", "2024-05-09T10:00:00") + ","
            + Ride("Edited", "2024-05-10T08:00:00", "2024-05-09T12:00:00") + "," + Ride("Old", "2024-05-10T09:00:00", "2024-05-08T10:00:00") + "]", today);
        Assert.Equal("Edited", two.Workout.name);
        Assert.Equal("Multiple bike activities found today. 'Edited' selected.", two.Message);

        var next = ProcessWorkout.GetTodayRideWorkout("[" + Ride("Later", "2024-05-12T08:00:00") + "," + Ride("Run", "2024-05-10T08:00:00", type: "Run") + "]", today);
        Assert.Null(next.Workout);
        // The date comes from ToShortDateString, so the expected text follows the current culture.
        Assert.Equal($"Next bike activity scheduled for {new DateTime(2024, 5, 12).ToShortDateString()}.", next.Message);
        Assert.Equal("No bike activity scheduled for today. A past activity exists.",
            ProcessWorkout.GetTodayRideWorkout("[" + Ride("Before", "2024-05-08T08:00:00") + "]", today).Message);
        Assert.Equal("No bike activity scheduled for today.", ProcessWorkout.GetTodayRideWorkout("[" + Ride("Swim", "2024-05-10T08:00:00", type: "Swim") + "]", today).Message);

        // Malformed JSON parses to null. GetTodayRideWorkout then reports it the same way as an
        // empty calendar.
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
        // Percentage and zone targets are computed against this FTP of 250.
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

        // The 50–70 % ramp becomes 125–175 W. The two reps expand into four steps in order, and
        // 120 % gives 300 W with cadence 95 carried over. A watt range fills PowerLow/PowerHigh
        // and leaves Power at 0. The heart-rate step and the text-only step produce no trainer
        // step.
        WorkoutFile file = new ProcessWorkout().ToWorkoutFile(workout);

        // The W′ of 0 does not matter here; this calculator only supplies zone 2's bounds for the
        // expected text.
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
}

public class AccountDataTests
{
    [Fact]
    public void Account_line_of_the_server_fills_the_profile_in_field_order()
    {
        // Abonnement, Admin, Sexe, Points, Points_Training, Tps_attente_depart, Pseudo, Poids, FTP, CP, WPRIME,
        // Quality, 21 CP values, then 56 W/kg values.
        var fields = new List<string> { "", "0", "1", "120", "40", "5", "RIDER", "72", "260", "250", "18500", "2" };
        // 12 + 21 + 56 makes 89 fields.
        fields.AddRange(Enumerable.Range(1, 21).Select(i => (300 + i).ToString()));
        fields.AddRange(Enumerable.Range(1, 56).Select(i => (i / 10f).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        var player = new PlayerData();

        // The server writes decimals with a point; the device here writes them with a comma.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // fr-FR writes decimals with a comma. "0.1" must still load as 0.1, so decimals are parsed
        // with the invariant culture. The finally block restores the culture for other tests.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        try { player.LoadData(fields.ToArray()); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

        Assert.Equal("", player.Abonnement);
        Assert.Equal("RIDER", player.Pseudo);
        Assert.Equal(72, player.Poids_Cycliste);
        Assert.Equal(260, player.FTP);
        Assert.Equal(250, player.CP);
        Assert.Equal(18500f, player.WPRIME);
        Assert.Equal(301, player.CP1S_Max);
        // 313 is the 13th CP value, and CP60_Day's 321 is the last one. The KG fields map the same
        // way, from 0.1 up to 5.6.
        Assert.Equal(313, player.CP5_Max);
        Assert.Equal(321, player.CP60_Day);
        Assert.Equal(0.1f, player.KG1S_Max);
        Assert.Equal(5.6f, player.KG60_Day);

        var shortLine = new PlayerData();
        // With 88 fields, one short, nothing is loaded and Pseudo stays null.
        shortLine.LoadData(fields.Take(88).ToArray());
        Assert.Null(shortLine.Pseudo);
    }
}
