/*
 * Turns a JSON calendar of planned workouts into a trainer workout. GetTodayRideWorkout
 * deserializes the array with Newtonsoft and picks the "Ride" entry dated today, returning it with
 * a user message or returning a message alone. ToWorkoutFile then walks that workout's step tree
 * through ProcessSteps, which flattens repeat blocks by recursion. Each power target is resolved
 * against Compte.MCompte.FTP into a FreeRide, Ramp or SteadyState appended to one WorkoutFile. The
 * nested serializable classes mirror the JSON, and nullable fields stay null when a key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class ProcessWorkout : MonoBehaviour
{
    /// <summary>
    /// Field names match the JSON keys in snake_case so Newtonsoft binds them directly;
    /// start_date_local and updated are kept as strings and parsed with DateTime.Parse at selection
    /// time.
    /// </summary>
    [Serializable]
    public class WorkoutResponse
    {
        public string athlete_id;
        public int? id;
        public float? icu_training_load;
        public string name;
        public string description;
        public string type;
        public string start_date_local;
        public bool? indoor;
        public string color;
        public int? moving_time;
        public string updated;
        public int? joules;
        public int? joules_above_ftp;
        public WorkoutDoc workout_doc;
        public int? folder_id;
        public string day;
        public string[] days;
        public bool? plan_applied;
        public bool? hide_from_athlete;
        public string target;
        public string[] targets;
        public string[] tags;
        public string[] attachments;
        public string time;
        public float? distance;
        public float? icu_intensity;
    }

    [Serializable]
    public class WorkoutDoc
    {
        public Step[] steps;
        public string[] locales;
        public float? distance;
        public int? duration;
        public ZoneTime[] zoneTimes;
        public string description;
        public int? average_watts;
        public int? normalized_power;
        public float? variability_index;
        public float? polarization_index;
        public Dictionary<string, object> options = new();
    }

    /// <summary>
    /// A step is either a repeat block (reps plus child steps) or a single interval with power,
    /// cadence and duration; ProcessSteps tells the two apart by reps and steps.
    /// </summary>
    [Serializable]
    public class Step
    {
        public Power power;
        public Cadence cadence;
        public float? duration;
        public int? reps;
        public string text;
        public Step[] steps;
        public bool? ramp;
        public bool? freeride;
    }

    /// <summary>
    /// units chooses how the numbers are read (watts, percent of FTP or zone number); value is a
    /// single target and takes precedence over the start/end range.
    /// </summary>
    [Serializable]
    public class Power
    {
        public string units;
        public int? start;
        public int? end;
        public float? value;
    }

    /// <summary>
    /// value is a plain int, so a cadence object without a value yields 0.
    /// </summary>
    [Serializable]
    public class Cadence
    {
        public string units;
        public int value;
    }

    [Serializable]
    public class ZoneTime
    {
        public string id;
        public int? max;
        public int? min;
        public string name;
        public int? secs;
        public int? zone;
        public string color;
        public int? maxWatts;
        public int? minWatts;
        public string percentRange;
        public bool? gap;
    }

    // Propriétés de classe
    public string Name { get; private set; }
    public string Description { get; private set; }
    public string Type { get; private set; }
    public List<Step> Steps { get; private set; } = new List<Step>();
    public List<ZoneTime> ZoneTimes { get; private set; } = new List<ZoneTime>();

    /// <summary>
    /// Workout is null whenever no single ride is usable; Message is null only when exactly one
    /// ride matches today.
    /// </summary>
    public class WorkoutResult
    {
        public WorkoutResponse Workout { get; set; }
        public string Message { get; set; }

        public WorkoutResult(WorkoutResponse workout, string message)
        {
            Workout = workout;
            Message = message;
        }
    }

    /// <summary>
    /// Any deserialization exception is logged and turned into null, which GetTodayRideWorkout
    /// treats like an empty calendar.
    /// </summary>
    public static WorkoutResponse[] GetWorkoutResponsesFromJson(string jsonResponse)
    {
        try
        {
            return JsonConvert.DeserializeObject<WorkoutResponse[]>(jsonResponse);
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de la désérialisation du JSON: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Only the date part of start_date_local is compared with today.Date, and the type must be
    /// exactly "Ride" (case-sensitive).
    /// </summary>
    public static WorkoutResult GetTodayRideWorkout(string jsonResponse, DateTime today)
    {
        var workouts = GetWorkoutResponsesFromJson(jsonResponse);
        if (workouts == null || workouts.Length == 0)
        {
            return new WorkoutResult(null, "No activities found in the calendar.");
        }

        Debug.Log($"Nombre total d'activités : {workouts.Length}");
        foreach (var w in workouts)
        {
            Debug.Log($"Activité ID: {w.id}, Type: {w.type}, Date: {w.start_date_local}");
        }

        var rideWorkoutsForToday = workouts
            .Where(w => w.type == "Ride" && DateTime.Parse(w.start_date_local).Date == today.Date)
            .ToList();

        Debug.Log($"Nombre de 'Ride' pour le {today.ToShortDateString()} : {rideWorkoutsForToday.Count}");

        if (!rideWorkoutsForToday.Any())
        {
            var nextRideWorkout = workouts
                .Where(w => w.type == "Ride")
                .OrderBy(w => DateTime.Parse(w.start_date_local))
                .FirstOrDefault();

            if (nextRideWorkout != null)
            {
                DateTime nextDate = DateTime.Parse(nextRideWorkout.start_date_local).Date;
                if (nextDate > today.Date)
                    return new WorkoutResult(null, $"Next bike activity scheduled for {nextDate.ToShortDateString()}.");
                if (nextDate < today.Date)
                    return new WorkoutResult(null, "No bike activity scheduled for today. A past activity exists.");
            }
            return new WorkoutResult(null, "No bike activity scheduled for today.");
        }
        else if (rideWorkoutsForToday.Count > 1)
        {
            // Several rides on the same day: the one with the latest updated timestamp is
            // returned, together with a message naming it.
            Debug.LogWarning("Plusieurs activités 'Ride' trouvées pour le " + today.ToShortDateString() +
                             ". Sélection de la plus récente.");
            var selected = rideWorkoutsForToday.OrderByDescending(w => DateTime.Parse(w.updated)).First();
            return new WorkoutResult(selected,
                $"Multiple bike activities found today. '{selected.name}' selected.");
        }
        return new WorkoutResult(rideWorkoutsForToday.First(), null);
    }

    /// <summary>
    /// Appends one workout step per usable interval, in order; a block with reps 3 and two children
    /// adds six steps.
    /// </summary>
    private void ProcessSteps(Step[] steps, WorkoutFile workoutFile, WorkoutCalculator calcul, int multiplier = 1)
    {
        foreach (var step in steps)
        {
            // Repeat blocks need reps above zero and at least one child; otherwise the step is
            // treated as a single interval.
            if (step.reps.HasValue && step.reps > 0 && step.steps != null && step.steps.Length > 0)
            {
                for (int r = 0; r < step.reps; r++)
                {
                    ProcessSteps(step.steps, workoutFile, calcul, multiplier);
                }
                continue;
            }
            // Steps with no power target that are not free rides (for example text-only steps) add
            // nothing.
            if (step.power == null && step.freeride != true)
                continue;

            // FTP is read on every step, so percent and zone targets follow the current account
            // value.
            int ftp = Compte.MCompte.FTP;
            float powerLow = 0;
            float powerHigh = 0;
            float avgPower = 0;

            if (step.power != null)
            {
                switch (step.power.units)
                {
                    case "w":
                        // A value of 0 or null falls back to start/end; if neither is present both
                        // bounds stay 0.
                        if (step.power.value.HasValue && step.power.value > 0)
                        {
                            powerLow = powerHigh = step.power.value.Value;
                        }
                        else if (step.power.start.HasValue && step.power.end.HasValue)
                        {
                            powerLow = step.power.start.Value;
                            powerHigh = step.power.end.Value;
                        }
                        break;
                    case "%ftp":
                        if (step.power.value.HasValue && step.power.value > 0)
                        {
                            // Percent of FTP becomes watts: FTP 250 and value 80 give 250 * 80 /
                            // 100 = 200 W.
                            powerLow = powerHigh = (ftp * step.power.value.Value) / 100f;
                        }
                        else if (step.power.start.HasValue && step.power.end.HasValue)
                        {
                            powerLow = (ftp * step.power.start.Value) / 100f;
                            powerHigh = (ftp * step.power.end.Value) / 100f;
                        }
                        break;
                    case "power_zone":
                        if (step.power.value.HasValue && step.power.value > 0)
                        {
                            // The zone number is cast to int; the lower bound comes from the
                            // zone's minimum and the upper bound from its maximum, and a start/end
                            // range spans from the start zone's minimum to the end zone's maximum.
                            powerLow = calcul.Min_Zone_Calculator(ftp, (int)step.power.value.Value);
                            powerHigh = calcul.Max_Zone_Calculator(ftp, (int)step.power.value.Value);
                        }
                        else if (step.power.start.HasValue && step.power.end.HasValue)
                        {
                            powerLow = calcul.Min_Zone_Calculator(ftp, step.power.start.Value);
                            powerHigh = calcul.Max_Zone_Calculator(ftp, step.power.end.Value);
                        }
                        break;
                    // continue inside the switch jumps to the next step of the foreach, so an
                    // unknown unit adds no step at all.
                    default:
                        Debug.LogWarning("Unité inconnue : " + step.power?.units + ". Étape ignorée.");
                        continue;
                }
            }
            // The midpoint is only used when both bounds are equal, where it equals that bound.
            avgPower = (powerLow + powerHigh) / 2f;

            // Free ride is checked before ramp, so a step flagged as both becomes a FreeRide; a
            // free ride without power gets bounds of 0.
            if (step.freeride == true)
            {
                // Free-ride bounds are truncated to int, and a missing duration or cadence becomes
                // 0.
                workoutFile.AddWorkoutStep(new FreeRide
                {
                    Duration = step.duration.HasValue ? (int)step.duration.Value : 0,
                    FlatRoad = 1,
                    PowerLow = (int)powerLow,
                    PowerHigh = (int)powerHigh,
                    Cadence = step.cadence?.value ?? 0,
                    TextEvent = new TextEvent() { Message = "Free Ride"}
                });
            }
            else if (step.ramp == true)
            {
                workoutFile.AddWorkoutStep(new Ramp
                {
                    Duration = step.duration.HasValue ? (int)step.duration.Value : 0,
                    PowerLow = powerLow,
                    PowerHigh = powerHigh,
                    Type = "icu",
                    Cadence = step.cadence?.value ?? 0
                });
            }
            else if (powerLow == powerHigh)
            {
                // Equal bounds give a constant step with a single Power, e.g. 200/200 gives Power
                // 200.
                workoutFile.AddWorkoutStep(new SteadyState
                {
                    Duration = step.duration.HasValue ? (int)step.duration.Value : 0,
                    Power = avgPower,
                    Type = "icu",
                    Cadence = step.cadence?.value ?? 0
                });
            }
            else
            {
                // Unequal bounds on a non-ramp step keep the range in PowerLow/PowerHigh with
                // Power set to 0.
                workoutFile.AddWorkoutStep(new SteadyState
                {
                    Duration = step.duration.HasValue ? (int)step.duration.Value : 0,
                    PowerLow = powerLow,
                    PowerHigh = powerHigh,
                    Power = 0,
                    Type = "icu",
                    Cadence = step.cadence?.value ?? 0
                });
            }

        }
    }

    /// <summary>
    /// The header is copied from the response; when workout_doc or its steps are missing, the file
    /// is returned with no steps.
    /// </summary>
    public WorkoutFile ToWorkoutFile(WorkoutResponse response)
    {
        WorkoutCalculator wcalcul = new WorkoutCalculator(0);
        WorkoutFile workoutFile = new WorkoutFile
        {
            Name = response.name,
            Description = response.description,
            SportType = response.type,
            Author = "Intervals.icu"
        };
        if (response.workout_doc?.steps != null)
            ProcessSteps(response.workout_doc.steps, workoutFile, wcalcul, 1);
        return workoutFile;
    }

    /// <summary>
    /// Expresses watts as a fraction of FTP: 200 W at FTP 250 gives 0.8; an FTP of zero or less
    /// logs an error and returns 0.
    /// </summary>
    public static float ConvertWattsToFtpRatio(float watts, float ftp)
    {
        if (ftp <= 0)
        {
            Debug.LogError("La valeur de FTP doit être supérieure à zéro.");
            return 0;
        }
        return watts / ftp;
    }
}
