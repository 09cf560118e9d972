using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Held by the main menu's scene beside a Strava_class: once the account has loaded, each upload
/// that Strava refused and the game kept (Data_Connectors) is sent again; those sent leave the
/// file, those refused again stay for the next start.
/// </summary>
public class Check_send_Strava : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Renvoyer_Activites());
    }

    private IEnumerator Renvoyer_Activites()
    {
        yield return new WaitUntil(() => Data_Obvatro.DataIsLoaded);

        Strava_class strava = GetComponent<Strava_class>();
        List<Serialize_Data_Connectors> gardes = Data_Connectors.Read_Data_Connectors();
        List<Serialize_Data_Connectors> restants = new List<Serialize_Data_Connectors>();
        foreach (Serialize_Data_Connectors data in gardes)
        {
            int resultat = 0;
            yield return StartCoroutine(strava.Chargement_Token(data.NAME_FICHIER, data.NAME_RACE, r => resultat = r));
            if (resultat != 1)
            {
                restants.Add(data);
            }
        }
        if (restants.Count < gardes.Count)
        {
            Data_Connectors.Enregistrer_Data_Connectors(restants);
        }
    }
}
