/*
 * Accumulates elapsed seconds into a shared static timer while CountDownStart.start_game equals 1.
 */
using UnityEngine;

public class Timer_Game : MonoBehaviour
{
    public static float timer_game;

    private void Update()
    {
        if (CountDownStart.start_game == 1)
        {
            timer_game += Time.deltaTime;
        }
    }
}
