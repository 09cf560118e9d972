using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// The main menu's workout editor panel (panel_Create_Workouts): the workout being written, shown
/// as one Workout_Create_Prefab row per step under the panel, in step order.
/// </summary>
public class Create_Workouts : MonoBehaviour
{
    private WorkoutFile workout = new WorkoutFile();
    private Menu_Connexion_MT_Career menu;

    // The step's fields: its type (a WorkoutFile step type), its duration in seconds, its powers in
    // % of FTP (start and end of a Warmup, Ramp or Cooldown; the on power of an IntervalsT), and
    // what an IntervalsT adds (repeats, off duration, off power).
    public TMP_Dropdown dropdown_type_step;
    public TMP_InputField input_duration_step;
    public TMP_InputField input_power_step;
    public TMP_InputField input_power_end_step;
    public TMP_InputField input_repeat_step;
    public TMP_InputField input_off_duration_step;
    public TMP_InputField input_off_power_step;
    public TMP_InputField input_name_workout;
    public GameObject content_steps;    // the rows' parent
    public GameObject prefab_step;      // a Workout_Create_Prefab row

    /// <summary>
    /// Called by the menu's Start: the panel starts on an empty workout.
    /// </summary>
    public void Initialize(Menu_Connexion_MT_Career menu)
    {
        this.menu = menu;
        workout = new WorkoutFile();
    }

    /// <summary>
    /// The add button: one step from the fields; powers are kept as a share of FTP, as .zwo files
    /// keep them. An empty duration adds nothing; an empty power reads as 0.
    /// </summary>
    public void AddWorkoutStep()
    {
        if (!int.TryParse(input_duration_step.text, out int duration))
        {
            Debug.LogError("Durée de l'étape non renseignée.");
            return;
        }
        int.TryParse(input_power_step.text, out int power);
        int.TryParse(input_power_end_step.text, out int powerEnd);
        float ratio = power / 100f;
        float ratioEnd = powerEnd / 100f;

        switch (dropdown_type_step.options[dropdown_type_step.value].text)
        {
            case "Warmup":
                workout.AddWorkoutStep(new Warmup { Duration = duration, PowerLow = ratio, PowerHigh = ratioEnd });
                break;
            case "Ramp":
                workout.AddWorkoutStep(new Ramp { Duration = duration, PowerLow = ratio, PowerHigh = ratioEnd });
                break;
            case "SteadyState":
                workout.AddWorkoutStep(new SteadyState { Duration = duration, Power = ratio });
                break;
            case "Cooldown":
                workout.AddWorkoutStep(new Cooldown { Duration = duration, PowerLow = ratio, PowerHigh = ratioEnd });
                break;
            case "FreeRide":
                workout.AddWorkoutStep(new FreeRide { Duration = duration });
                break;
            case "IntervalsT":
                int.TryParse(input_repeat_step.text, out int repeat);
                int.TryParse(input_off_duration_step.text, out int offDuration);
                int.TryParse(input_off_power_step.text, out int offPower);
                workout.AddWorkoutStep(new IntervalsT { Repeat = repeat, OnDuration = duration, OnPower = ratio, OffDuration = offDuration, OffPower = offPower / 100f });
                break;
        }
        Afficher_Etapes();
    }

    /// <summary>
    /// A row's delete button: the step leaves the workout and the rows are rebuilt, so that each
    /// row's index and W′ follow the steps left.
    /// </summary>
    public void DeleteWorkoutStep(int index)
    {
        if (index < 0 || index >= workout.WorkoutSteps.Count)
        {
            return;
        }
        workout.WorkoutSteps.RemoveAt(index);
        Afficher_Etapes();
    }

    /// <summary>
    /// The save button: the workout goes as a .zwo file, under the name given, into the folder the
    /// workouts list reads; the list is reloaded and the editor starts a new workout. Without a
    /// name nothing is written.
    /// </summary>
    public void SaveWorkout()
    {
        if (string.IsNullOrEmpty(input_name_workout.text))
        {
            Debug.LogError("Aucun nom de séance.");
            return;
        }
        string zwoFilesPath = Application.dataPath + "\\Workouts";
        if (!Directory.Exists(zwoFilesPath))
        {
            Directory.CreateDirectory(zwoFilesPath);
        }
        workout.Name = input_name_workout.text;
        workout.Author = Compte.MCompte.Pseudo;
        new ZwoFileManager().SaveWorkoutToFile(zwoFilesPath + "\\" + workout.Name + ".zwo", workout);
        menu.ChargerZwoFiles();

        workout = new WorkoutFile();
        Afficher_Etapes();
    }

    /// <summary>
    /// The close button hides the panel; the workout being written stays.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    // One row per step, with its text and the W′ left after it as the workouts list computes them.
    private void Afficher_Etapes()
    {
        foreach (Transform child in content_steps.transform)
        {
            Destroy(child.gameObject);
        }

        menu.Reinitialiser_WPrime();
        float total_time = 0f;
        for (int i = 0; i < workout.WorkoutSteps.Count; i++)
        {
            string texte = menu.Calculer_Etape(workout.WorkoutSteps[i], new List<Vector2>(), new List<Vector2>(), ref total_time, out float wprimeeffort);
            GameObject row = Instantiate(prefab_step);
            row.GetComponent<Workout_Create_Prefab>().Setup(texte, i, this, wprimeeffort);
            row.transform.SetParent(content_steps.transform, false);
        }
    }
}
