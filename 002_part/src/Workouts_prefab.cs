using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class Workouts_prefab : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image background; // Image pour afficher la barre de puissance

    public void Setup(string mytext, float wPrimePercentage)
    {
        text.text = mytext;
        // Définir la couleur en fonction du pourcentage de W'
        Color backgroundColor;
        // Thresholds: below 20% is red, below 50% is yellow, otherwise green.
        if (wPrimePercentage < 20f)
            backgroundColor = Color.red;
        else if (wPrimePercentage < 50f)
            backgroundColor = Color.yellow;
        else
            backgroundColor = Color.green;

        // The alpha is set after the colour is picked, so every row shares 55% opacity.
        backgroundColor.a = 0.55f;
        if (background != null)
        {
            background.color = backgroundColor;
        }
        else
        {
            Debug.LogWarning("Background image is not assigned.");
        }
    }
}
