using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Workout_Create_Prefab : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Button button_delete;
    private int workoutStepIndex;   // Index unique pour chaque étape dans la séance
    private Create_Workouts parentScript;
    public Image background; // Image pour afficher la barre de puissance


    public void Setup(string mytext, int stepIndex, Create_Workouts parent, float wPrimePercentage)
    {
        text.text = mytext;
        // The index is captured at setup time; if deletion shifts the other steps, the parent has
        // to rebuild the rows or they will point at the wrong step.
        workoutStepIndex = stepIndex; // Stocker l'index pour supprimer plus tard
        parentScript = parent;
        // Each call adds another listener, so calling Setup twice on one row fires the delete
        // twice.
        button_delete.onClick.AddListener(TaskOnClickDelete);

        // Définir la couleur en fonction du pourcentage de W'
        Color backgroundColor;
        // The same thresholds as Workouts_prefab keep both row views coloured alike.
        if (wPrimePercentage < 20f)
            backgroundColor = Color.red;
        else if (wPrimePercentage < 50f)
            backgroundColor = Color.yellow;
        else
            backgroundColor = Color.green;

        backgroundColor.a = 0.55f;  // Appliquer la transparence

        // Mettre à jour la couleur du background
        if (background != null)
        {
            background.color = backgroundColor;
        }
        else
        {
            Debug.LogWarning("Background image is not assigned.");
        }
    }

    private void TaskOnClickDelete()
    {
        parentScript.DeleteWorkoutStep(workoutStepIndex); // Supprimer l'étape correcte
    }
}
