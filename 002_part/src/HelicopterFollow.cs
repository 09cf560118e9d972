using UnityEngine;

public class HelicopterFollow : MonoBehaviour
{
    public Transform target; // Le hélicoptère que l'on suit
    public Vector3 offset = new Vector3(0f, 30f, -10f); // Distance derrière et au-dessus du hélicoptère
    public float followSpeed = 2f; // Vitesse du suivi

    /// <summary>
    /// LateUpdate runs after every Update, so the camera chases the target's final position for the
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (target != null)
        {
         Vector3 targetPosition = target.position + offset;
          // Multiplying the lerp factor by deltaTime gives frame-rate-dependent smoothing. Once
          // the factor reaches 1 or more, the camera snaps straight to the target.
          transform.position = Vector3.Lerp(transform.position, targetPosition, followSpeed * Time.deltaTime);
            transform.LookAt(target.position); // Forcer la caméra à regarder l'hélicoptère
        }
    }
}
