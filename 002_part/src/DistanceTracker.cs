using UnityEngine;

/// <summary>
/// Sums how far this object's transform moves, in world units, from Start onward.
/// </summary>
public class DistanceTracker : MonoBehaviour
{
    private Vector3 lastPosition;   // Dernière position connue
    private float totalDistance;    // Distance totale parcourue

    // Start is called before the first frame update
    void Start()
    {
        // Starting from the current position keeps the first Update from adding a jump from the
        // world origin.
        lastPosition = transform.position; // Initialiser la dernière position avec la position actuelle
        totalDistance = 0f;               // Initialiser la distance totale
    }

    // Update is called once per frame
    void Update()
    {
        // Calculer la distance entre la position actuelle et la dernière position connue
        float distanceThisFrame = Vector3.Distance(transform.position, lastPosition);

        // Ajouter cette distance à la distance totale
        totalDistance += distanceThisFrame;

        // Mettre à jour la dernière position
        lastPosition = transform.position;
    }

    // Méthode pour obtenir la distance totale parcourue
    public float GetTotalDistance()
    {
        // Includes every position change, including teleports or respawns, since the last Start.
        return totalDistance;
    }
}
