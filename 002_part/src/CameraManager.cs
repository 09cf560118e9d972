using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Camera[] cameras; // Tableau pour stocker les caméras
    /// <summary>
    /// Starts at 0, so the first camera in the array is the one shown at launch.
    /// </summary>
    private int currentCameraIndex; // Index de la caméra actuelle


    void Start()
    {
        ActivateCamera(currentCameraIndex); // Active la caméra initiale
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // C cycles forward and wraps to 0 after the last camera; an empty array throws in
            // ActivateCamera.
            currentCameraIndex++;
            if (currentCameraIndex >= cameras.Length)
            {
                currentCameraIndex = 0;
            }
            ActivateCamera(currentCameraIndex);
        }
    }

    private void ActivateCamera(int index)
    {
        // Exactly one camera stays enabled; an index outside the array disables them all.
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].enabled = (i == index);
        }
    }
}
