using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the menu's workout panel and the account loading rest on.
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
        var calc = new WorkoutCalculator(20000);
        const float ftp = 200;
        double np = Math.Pow((Math.Pow(100, 4) * 600 + Math.Pow(200, 4) * 1200 + Math.Pow(150, 4) * 1800) / 3600, 0.25);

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
        Assert.Equal(900f, calc.CalculateTotalWorkoutTime(steps));
        Assert.Equal(250f, calc.CalculateAveragePower(steps, 250));
        Assert.Equal(0f, calc.CalculateAveragePower(new List<Vector2>(), 250));
    }

    [Fact]
    public void W_prime_drains_above_CP_is_floored_and_recovers_below()
    {
        var calc = new WorkoutCalculator(20000);
        calc.UpdateWPrime(300, 20, 250);
        Assert.Equal(19000f, calc.CurrentWPrime);
        calc.UpdateWPrime(150, 200, 250);          // 100 W under CP for 200 s: e^-1 of the gap left
        Assert.Equal(20000 - 1000 * Math.Exp(-1), calc.CurrentWPrime, 1);
        calc.UpdateWPrime(1000, 100, 250);
        Assert.Equal(0f, calc.CurrentWPrime);
        calc.UpdateInitialWPrime(15000);
        Assert.Equal(15000f, calc.GetCurrentWPrime());
    }

    [Fact]
    public void FTP_zones_bound_each_other_and_reject_bad_input()
    {
        var calc = new WorkoutCalculator(20000);
        string[] zones = calc.CalculerZonesFTP(250, 70);
        Assert.Equal(8, zones.Length);
        Assert.StartsWith("1 - 137 w", zones[0]);
        Assert.StartsWith("377 w+", zones[6]);
        Assert.Empty(calc.CalculerZonesFTP(0, 70));
        Assert.Empty(calc.CalculerZonesFTP(250, 0));
        for (int z = 2; z <= 7; z++)
            Assert.True(calc.Min_Zone_Calculator(250, z) > calc.Max_Zone_Calculator(250, z - 1));
        Assert.Equal(0, calc.Min_Zone_Calculator(250, 1));
        Assert.Equal(int.MaxValue, calc.Max_Zone_Calculator(250, 7));
        Assert.Throws<ArgumentOutOfRangeException>(() => calc.Min_Zone_Calculator(250, 8));
        Assert.Throws<ArgumentOutOfRangeException>(() => calc.Max_Zone_Calculator(250, 0));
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
        fields.AddRange(Enumerable.Range(1, 21).Select(i => (300 + i).ToString()));
        fields.AddRange(Enumerable.Range(1, 56).Select(i => (i / 10f).ToString()));
        var player = new PlayerData();

        player.LoadData(fields.ToArray());

        Assert.Equal("", player.Abonnement);
        Assert.Equal("RIDER", player.Pseudo);
        Assert.Equal(72, player.Poids_Cycliste);
        Assert.Equal(260, player.FTP);
        Assert.Equal(250, player.CP);
        Assert.Equal(18500f, player.WPRIME);
        Assert.Equal(301, player.CP1S_Max);
        Assert.Equal(313, player.CP5_Max);
        Assert.Equal(321, player.CP60_Day);
        Assert.Equal(0.1f, player.KG1S_Max);
        Assert.Equal(5.6f, player.KG60_Day);

        var shortLine = new PlayerData();
        shortLine.LoadData(fields.Take(88).ToArray());
        Assert.Null(shortLine.Pseudo);
    }
}
