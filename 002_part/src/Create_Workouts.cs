using UnityEngine;

/// <summary>
/// The main menu's workout editor panel (panel_Create_Workouts): the workout being written, shown
/// as one Workout_Create_Prefab row per step under the panel, in step order.
/// </summary>
public class Create_Workouts : MonoBehaviour
{
    private WorkoutFile workout = new WorkoutFile();

    /// <summary>
    /// Called by the menu's Start: the panel starts on an empty workout.
    /// </summary>
    public void Initialize(Menu_Connexion_MT_Career menu)
    {
        workout = new WorkoutFile();
    }

    /// <summary>
    /// A row's delete button: the step leaves the workout and its row leaves the panel.
    /// </summary>
    public void DeleteWorkoutStep(int index)
    {
        if (index < 0 || index >= workout.WorkoutSteps.Count)
        {
            return;
        }
        workout.WorkoutSteps.RemoveAt(index);
        Destroy(GetComponentsInChildren<Workout_Create_Prefab>()[index].gameObject);
    }
}
