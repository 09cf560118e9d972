using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Classe qui détecte et enregistre les intervalles de puissance en temps réel.
/// Utilise un lissage des valeurs de puissance et détecte les changements significatifs pour identifier les intervalles.
/// </summary>
public class IntervalDetector : MonoBehaviour
{
    // Seuil de changement de puissance pour démarrer un nouvel intervalle (exemple : 10% du FTP)
    public float powerChangeThreshold = 0.1f;

    // Seuil de stabilité pour s'assurer que la puissance est consistante (exemple : 5% de variation tolérée)
    public float stabilityThreshold = 0.05f;

    // Durée minimum de stabilité requise avant de confirmer un intervalle (en frames)
    public int requiredStabilityDuration = 3;

    // Taille de la fenêtre pour le lissage des valeurs de puissance (exemple : moyenne sur les 5 dernières valeurs)
    public int smoothingWindow = 5;

    // Durée minimum d'un intervalle (en frames) pour éviter les détections sur des fluctuations brèves
    public int minIntervalDuration = 10;

    // Variables pour gérer l'état de l'intervalle actuel
    private List<Interval> intervals = new List<Interval>();
    private float currentIntervalStartPower;
    private float currentIntervalPowerSum;
    private int currentIntervalDuration;
    private bool isInitialized = false;
    public float ftp; // Seuil de puissance fonctionnel (FTP)

    private Queue<float> powerHistory = new Queue<float>(); // Historique des valeurs de puissance pour le lissage
    private Queue<float> stabilityHistory = new Queue<float>(); // Historique pour analyser la stabilité de la puissance
    private float lastSmoothedPower; // Dernière valeur de puissance lissée
    private int stabilityCounter = 0; // Compteur pour suivre la durée de stabilité

    private Logger logger; // Classe pour la journalisation

    /// <summary>
    /// Accès en lecture seule aux intervalles enregistrés
    /// </summary>
    public IReadOnlyList<Interval> Intervals => intervals.AsReadOnly();

    /// <summary>
    /// Met à jour la puissance actuelle et met à jour l'intervalle en conséquence.
    /// </summary>
    public void UpdatePower(float currentPower, int _ftp)
    {
        // The FTP is refreshed on every call, so all thresholds follow the latest value.
        ftp = _ftp;

        // Si le FTP n'est pas valide, ignorer la mise à jour
        if (ftp <= 0)
        {
            return;
        }

        // Forced back to 10% on each call, so any value set in the inspector is overridden.
        powerChangeThreshold = 0.1f;

        // Attendre que la puissance dépasse un certain seuil avant d'initialiser
        if (!isInitialized && currentPower < Mathf.Max(ftp * 0.10f, 1))
        {
            return; // Attendre le début de l'entraînement
        }

        // Ajouter la puissance actuelle à l'historique pour lissage
        powerHistory.Enqueue(currentPower);
        if (powerHistory.Count > smoothingWindow)
        {
            powerHistory.Dequeue();
        }

        float smoothedPower = CalculateSmoothedPower(); // Calculer la puissance lissée

        // Si l'intervalle n'est pas encore initialisé, démarrer un nouvel intervalle
        if (!isInitialized)
        {
            InitializeInterval(smoothedPower);
        }
        else
        {
            // Incrémenter la durée et la somme des puissances de l'intervalle actuel
            currentIntervalDuration++;
            currentIntervalPowerSum += smoothedPower;

            float currentAveragePower = currentIntervalPowerSum / currentIntervalDuration; // Moyenne de puissance de l'intervalle

            // Calculer la différence entre la puissance lissée et la moyenne en pourcentage du FTP
            float powerDifference = Mathf.Abs(smoothedPower - currentAveragePower) / ftp;

            // Ajouter la puissance actuelle à l'historique de stabilité
            stabilityHistory.Enqueue(smoothedPower);
            if (stabilityHistory.Count > requiredStabilityDuration)
            {
                stabilityHistory.Dequeue();
            }

            // Vérifier la stabilité de la puissance dans la fenêtre d'historique
            bool isStable = IsCurrentPowerStable();

            // Détecter un changement significatif : écart au-dessus du seuil et stable
            if (powerDifference > powerChangeThreshold && isStable)
            {
                stabilityCounter++;

                // Si la stabilité est suffisante et que l'intervalle est suffisamment long, terminer l'intervalle
                if (stabilityCounter >= requiredStabilityDuration && currentIntervalDuration >= minIntervalDuration)
                {
                    EndCurrentInterval();
                    InitializeInterval(smoothedPower); // Démarrer un nouvel intervalle
                }
            }
            else
            {
                stabilityCounter = 0; // Réinitialiser le compteur de stabilité
            }
        }

        lastSmoothedPower = smoothedPower; // Mémoriser la dernière valeur de puissance lissée
    }

    /// <summary>
    /// Calcule la moyenne lissée de la puissance en utilisant l'historique de valeurs.
    /// </summary>
    private float CalculateSmoothedPower()
    {
        return powerHistory.Count > 0 ? powerHistory.Average() : 0;
    }

    /// <summary>
    /// Détermine si la puissance actuelle est stable, en comparant les valeurs dans l'historique.
    /// </summary>
    private bool IsCurrentPowerStable()
    {
        // Right after a new interval only one value is in the history, so stability is impossible
        // until the window refills.
        if (stabilityHistory.Count < requiredStabilityDuration) return false;

        float average = stabilityHistory.Average();
        // Every value must lie within 5% of FTP of the window's average, e.g. within 10 W for an
        // FTP of 200.
        return stabilityHistory.All(power => Mathf.Abs(power - average) / ftp <= stabilityThreshold);
    }

    /// <summary>
    /// Initialise un nouvel intervalle de puissance.
    /// </summary>
    private void InitializeInterval(float power)
    {
        currentIntervalStartPower = power;
        currentIntervalPowerSum = power;
        currentIntervalDuration = 1;
        stabilityCounter = 0;
        isInitialized = true;

        // Réinitialiser l'historique de stabilité pour le nouvel intervalle
        stabilityHistory.Clear();
        // The history is seeded with the starting power, so the window refills from the new level.
        stabilityHistory.Enqueue(power);
    }

    /// <summary>
    /// Termine l'intervalle actuel et l'ajoute à la liste des intervalles détectés.
    /// </summary>
    private void EndCurrentInterval()
    {
        float averagePower = currentIntervalPowerSum / currentIntervalDuration;

        intervals.Add(new Interval
        {
            AveragePower = averagePower,
            Duration = currentIntervalDuration,
            StartPower = currentIntervalStartPower,
            EndPower = lastSmoothedPower
        });
    }

    /// <summary>
    /// Retourne la liste des intervalles détectés.
    /// </summary>
    public IReadOnlyList<Interval> GetIntervals()
    {
        return Intervals;
    }
}
