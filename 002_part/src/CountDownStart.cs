/*
 * Runs the pre-game countdown. A coroutine lowers the shared static time once a second and shows
 * it. Update resets the countdown whenever the trainer reports speed, and sets start_game to 1
 * once it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CountDownStart : MonoBehaviour
{

    /// <summary>
    /// Static and shared. Start sets it, the coroutine lowers it, and Update resets it while
    /// pedalling.
    /// </summary>
    public static float time;

    public TextMeshProUGUI Text;

    public static int start_game;
    // Use this for initialization
    void Start()
    {
        start_game = 0;
        // A zero wait time falls back to 20 seconds.
        if(Compte.MCompte.Tps_attente_depart != 0){
            time = Compte.MCompte.Tps_attente_depart;
        }
        else{
            time = 20;
        }
        
        StartCoroutine(timer());
    }
    void Update(){
        if (time <= 0)
        {
            // Deactivating this object also stops Update and the timer coroutine, so start_game
            // stays 1 afterwards.
            GetComponent<TextMeshProUGUI>().gameObject.SetActive(false);
            start_game = 1;
        }

        // Any pedalling resets the countdown to Tps_attente_depart (20 when zero) each frame, so it
        // only runs out while speed stays at zero.
        if(ANTConnectionManager.Instance.fec.speed > 0){
            time = Compte.MCompte.Tps_attente_depart != 0 ? Compte.MCompte.Tps_attente_depart : 20;
            Text.text = "STOP PEDALING TO START THE GAME";
        }

        if(ANTConnectionManager.Instance.fec.speed <= 0){
            Text.text = "";
        }
        
    }

    IEnumerator timer()
    {
        while (time > -1)
        {
            // The decrement comes before the first wait, so a 20-second start shows 19 at once.
            time--;
            GetComponent<TextMeshProUGUI>().text = time.ToString();
            yield return new WaitForSeconds(1);
        }
    }

}
