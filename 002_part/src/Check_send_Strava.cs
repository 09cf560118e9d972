using UnityEngine;

/// <summary>
/// Empty component with no members.
/// </summary>
public class Check_send_Strava : MonoBehaviour
{
}
