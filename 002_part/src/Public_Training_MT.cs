/*
 * Attaches a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using EasyRoads3Dv3;
using TMPro;

public class Public_Training_MT : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
    }
}
