/*
 * Computes training metrics from a workout given as a list of Vector2 steps, where x is the
 * duration in seconds and y is power as a multiplier of FTP. It also tracks a W' balance that
 * UpdateWPrime drains above critical power and restores exponentially below it. NP, TSS, IF and
 * calories all start from CalculateNP, and TSS and calories also use the total duration. The zone
 * helpers build display strings and integer watt bounds from FTP using integer percentages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorkoutCalculator
{
    private float currentWPrime;  // W' actuel
    private float initialWPrime;  // W' initial

    /// <summary>
    /// Both balances start equal, and ResetWPrime later returns the current one to this initial
    /// value.
    /// </summary>
    public WorkoutCalculator(float initialWPrime)
    {
        this.initialWPrime = initialWPrime;
        this.currentWPrime = initialWPrime;
    }

    // Méthode pour calculer la durée totale de l'entraînement
    public float CalculateTotalWorkoutTime(List<Vector2> powerData)
    {
        float totalWorkoutTime = 0f;
        int stepIndex = 0;

        foreach (Vector2 stepVector in powerData)
        {
            // Steps with zero or negative duration are logged and left out of the total.
            if (stepVector.x > 0)
            {
                totalWorkoutTime += stepVector.x;
                Debug.Log($"Étape {stepIndex}: Duration={stepVector.x:F1}s");
            }
            else
            {
                Debug.LogWarning($"Étape {stepIndex}: Durée invalide={stepVector.x}");
            }
            stepIndex++;
        }

        Debug.Log($"TotalWorkoutTime={totalWorkoutTime:F1}s"); // Log pour vérifier la durée totale
        return totalWorkoutTime;
    }

    // Getter pour accéder à W' courant depuis le WorkoutManager
    public float CurrentWPrime => currentWPrime;

    public void UpdateWPrime(float power, float duration, float criticalPower)
    {
        if (power > criticalPower)
        {
            // Above CP, W' drops by the excess work; e.g. 300 W against CP 250 for 10 s removes
            // 500.
            currentWPrime -= (power - criticalPower) * duration;
        }
        else
        {
            // Below CP, the deficit initialWPrime - currentWPrime shrinks by exp(-(CP - power) *
            // duration / initialWPrime); e.g. initial 20000, current 15000, 200 W against 250 for
            // 100 s gives a factor of about 0.779, so the 5000 deficit becomes about 3894 and
            // current about 16106. At power equal to CP the factor is 1 and nothing changes.
            float exponentialRecovery = Mathf.Exp(-((criticalPower - power) * duration) / initialWPrime); // Calcul du rétablissement exponentiel
            currentWPrime = initialWPrime - (initialWPrime - currentWPrime) * exponentialRecovery; // Récupération exponentielle
        }

        // Only the lower bound is clamped; for non-negative duration the recovery factor is at
        // most 1, so recovery cannot go past initialWPrime.
        if (currentWPrime < 0)
            currentWPrime = 0; // Limite pour W'
    }

    // Méthode pour mettre à jour le W' initial
    public void UpdateInitialWPrime(float newWPrime)
    {
        // Changing the initial value also refills the current balance, discarding any depletion so
        // far.
        initialWPrime = newWPrime;
        currentWPrime = newWPrime; // Réinitialiser W' au nouveau W' initial
        Debug.Log($"W' initial mis à jour à : {newWPrime}");
    }

    // Méthode pour récupérer le W' courant
    public float GetCurrentWPrime()
    {
        return currentWPrime;
    }

    // Méthode pour réinitialiser W' au début du test
    public void ResetWPrime()
    {
        currentWPrime = initialWPrime;
    }

    /// <summary>
    /// Duration-weighted mean of power to the fourth, then the fourth root; e.g. steps (60, 1.0)
    /// and (60, 0.5) at FTP 200 give 200 W and 100 W, a weighted mean of 8.5e8 and NP of about
    /// 170.7. Unlike CalculateTotalWorkoutTime, no steps are skipped, and an empty list or zero
    /// total time yields NaN.
    /// </summary>
    public float CalculateNP(List<Vector2> powerData, float ftp)
    {
        float totalTimePowerFourth = 0f;
        float totalTime = 0f;

        foreach (Vector2 step in powerData)
        {
            float duration = step.x;          // Durée de l'étape
            float relativePower = step.y;    // Puissance relative
            float actualPower = ftp * relativePower; // Puissance réelle
            totalTimePowerFourth += Mathf.Pow(actualPower, 4) * duration;
            totalTime += duration;
        }

        return Mathf.Pow(totalTimePowerFourth / totalTime, 0.25f);
    }

    public float CalculateTSS(List<Vector2> powerData, float ftp)
    {
        float np = CalculateNP(powerData, ftp);
        // TSS is hours × (NP/FTP)² × 100, so one hour with NP equal to FTP gives 100.
        return CalculateTotalWorkoutTime(powerData) / 3600f * Mathf.Pow(np, 2) / Mathf.Pow(ftp, 2) * 100;
    }

    public float CalculateIF(List<Vector2> powerData, float ftp)
    {
        float np = CalculateNP(powerData, ftp);
        return np / ftp;
    }

    public float CalculateCalories(List<Vector2> powerData, float weight, float ftp)
    {
        float np = CalculateNP(powerData, ftp);
        float durationHours = CalculateTotalWorkoutTime(powerData) / 3600f;
        // Calories are NP × hours × 3.6 × weight/70; e.g. NP 200 for one hour at 70 kg gives 720.
        float caloriesPerWattHour = 3.6f; // Constante basée sur l'efficacité métabolique (varie selon les individus)
        float powerMultiplier = weight / 70f; // Ajuster en fonction de la masse corporelle
        return np * durationHours * caloriesPerWattHour * powerMultiplier;
    }

    public float CalculateAveragePower(List<Vector2> powerData, float ftp)
    {
        float totalWeightedPower = 0f; // FTP * Relative Power * Duration
        float totalDuration = 0f;      // Somme des durées

        int stepIndex = 0;
        foreach (Vector2 step in powerData)
        {
            float duration = step.x;         // Durée de l'étape (en secondes)
            float relativePower = step.y;    // Puissance relative en % du FTP

            // Validation des données
            if (duration <= 0 || relativePower < 0)
            {
                Debug.LogWarning($"Étape {stepIndex}: Données invalides - duration={duration}s, relativePower={relativePower}");
                // Steps with non-positive duration or negative power are dropped from both sums.
                continue;
            }

            float actualPower = relativePower * ftp; // Convertir Relative Power en watts

            // Calcul de la somme pondérée
            totalWeightedPower += actualPower * duration;
            totalDuration += duration;

            stepIndex++;
        }

        // Returns 0 when no valid step remains, including for an empty list.
        if (totalDuration <= 0f)
        {
            return 0f; // Éviter la division par zéro
        }

        // Calcul final
        float averagePower = totalWeightedPower / totalDuration; // Moyenne pondérée
        return averagePower;
    }


    public string[] CalculerZonesFTP(int ftp, float poids)
    {
        // Zero FTP or non-positive weight gives an empty array. Otherwise there are eight strings:
        // zones 1 to 7 followed by an extra 84%–97% band. The watt bounds use integer division, so
        // FTP 250 gives 137 for 55%, while the W/kg figures use float division rounded to two
        // places.
        if (ftp == 0 || poids <= 0) return new string[] { };

        return new string[]
        {
            $"1 - {ftp * 55 / 100} w (1% - 55%, {Math.Round(1/poids,2)} - {Math.Round(ftp * 55 / 100f / poids, 2)} w/kg)",
            $"{ftp * 56 / 100} - {ftp * 75 / 100} w (56% - 75%, {Math.Round(ftp * 56 / 100f / poids, 2)} - {Math.Round(ftp * 75 / 100f / poids, 2)} w/kg)",
            $"{ftp * 76 / 100} - {ftp * 90 / 100} w (76% - 90%, {Math.Round(ftp * 76 / 100f / poids, 2)} - {Math.Round(ftp * 90 / 100f / poids, 2)} w/kg)",
            $"{ftp * 91 / 100} - {ftp * 105 / 100} w (91% - 105%, {Math.Round(ftp * 91 / 100f / poids, 2)} - {Math.Round(ftp * 105 / 100f / poids, 2)} w/kg)",
            $"{ftp * 106 / 100} - {ftp * 120 / 100} w (106% - 120%, {Math.Round(ftp * 106 / 100f / poids, 2)} - {Math.Round(ftp * 120 / 100f / poids, 2)} w/kg)",
            $"{ftp * 121 / 100} - {ftp * 150 / 100} w (121% - 150%, {Math.Round(ftp * 121 / 100f / poids, 2)} - {Math.Round(ftp * 150 / 100f / poids, 2)} w/kg)",
            $"{ftp * 151 / 100} w+ (151%+, {Math.Round(ftp * 151 / 100f / poids, 2)} w/kg+)",
            $"{ftp * 84 / 100} - {ftp * 97 / 100} w (84% - 97%, {Math.Round(ftp * 84 / 100f / poids, 2)} - {Math.Round(ftp * 97 / 100f / poids, 2)} w/kg)"
        };
    }

    public int Min_Zone_Calculator(int ftp, int value)
    {
        if (value < 1 || value > 7)
            throw new ArgumentOutOfRangeException(nameof(value), "La valeur doit être comprise entre 1 et 7.");

        // value is 1-based, and zone 1 starts at 0 even though its label reads 1%; e.g. ftp 250
        // and value 3 give 250 * 76 / 100 = 190.
        int[] MinZone_value_percent = new int[]
        {
                0,                  // Zone 1 (1% - 55%)
                ftp * 56 / 100,    // Zone 2 (56% - 75%)
                ftp * 76 / 100,    // Zone 3 (76% - 90%)
                ftp * 91 / 100,    // Zone 4 (91% - 105%)
                ftp * 106 / 100,   // Zone 5 (106% - 120%)
                ftp * 121 / 100,   // Zone 6 (121% - 150%)
                ftp * 151 / 100    // Zone 7 (151%+)
        };

        return MinZone_value_percent[value - 1];
    }
    public int Max_Zone_Calculator(int ftp, int value)
    {
        if (value < 1 || value > 7)
            throw new ArgumentOutOfRangeException(nameof(value), "La valeur doit être comprise entre 1 et 7.");

        // Zone 7 has no upper limit, so int.MaxValue is used; e.g. ftp 250 and value 4 give 26250
        // / 100, truncated to 262.
        int[] MaxZone_value_percent = new int[]
        {
            ftp * 55 / 100,     // Zone 1 (1% - 55%)
            ftp * 75 / 100,     // Zone 2 (56% - 75%)
            ftp * 90 / 100,     // Zone 3 (76% - 90%)
            ftp * 105 / 100,    // Zone 4 (91% - 105%)
            ftp * 120 / 100,    // Zone 5 (106% - 120%)
            ftp * 150 / 100,    // Zone 6 (121% - 150%)
            int.MaxValue        // Zone 7 (151%+)
        };

        return MaxZone_value_percent[value - 1];
    }
}
