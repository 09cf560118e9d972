/*
 * Fetches planned workouts from intervals.icu in one coroutine that makes two requests in
 * sequence. First, a form post of the account login to the game server returns an API token. That
 * token is then sent as a bearer token to the events endpoint, and the response body is passed on
 * unparsed through OnWorkoutsRetrieved. A failure in the first step ends the coroutine before the
 * second request, and every failure is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class IntervalsManager : MonoBehaviour
{

    const string WorkoutsUrl = "https://intervals.icu/api/v1/athlete/0/workouts";
    const string eventUrl = "https://intervals.icu/api/v1/athlete/0/events/";

    /// <summary>
    /// Raised only when the events request succeeds, with the raw JSON body; with no subscriber the
    /// result is dropped.
    /// </summary>
    public event Action<string> OnWorkoutsRetrieved; // Événement pour notifier le résultats changement

    /// <summary>
    /// Each call starts its own coroutine on this component, so two calls send two token requests,
    /// and disabling the GameObject stops a run midway.
    /// </summary>
    public void CheckWorkouts()
    {
        StartCoroutine(GetTokenAndWorkouts());
    }

    IEnumerator GetTokenAndWorkouts()
    {
        string token = null;

        // 🔹 1. Charger l'API key depuis le serveur
        WWWForm form = new WWWForm();
        form.AddField("login", Compte.login);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementToken_Intervals, form))
        {
            www.SetRequestHeader("Accept", "application/json");

            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                try
                {
                    TokenResponse response = JsonUtility.FromJson<TokenResponse>(www.downloadHandler.text);
                    // The server can answer with HTTP success but success false; that case is
                    // logged with its code and ends the run.
                    if (response.success)
                    {
                        token = response.token;
                        Debug.Log("Token I récupéré");
                    }
                    else
                    {
                        Debug.LogError($"Erreur applicative : {response.error} (code: {response.code})");
                        yield break;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError($"Erreur de parsing JSON : {ex.Message}");
                    yield break;
                }
            }
            else
            {
                Debug.LogError($"Erreur réseau : {www.error} (status: {www.responseCode})");
                Debug.Log(www.downloadHandler.text);
                yield break; // Arrêter l'exécution en cas d'erreur
            }
        }

        // 🔹 2. Récupération des entraînements prévus
        using (UnityWebRequest www = UnityWebRequest.Get(eventUrl))
        {
            // Reached only after step 1 stored a token from a response marked successful.
            www.SetRequestHeader("Authorization", "Bearer " + token);
            www.SetRequestHeader("Accept", "application/json");

            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                string json = www.downloadHandler.text;
                Debug.Log("Agenda récupéré : " + json);

                OnWorkoutsRetrieved?.Invoke(json);
            }
            else
            {
                Debug.LogError($"Erreur récupération agenda : {www.error} (status: {www.responseCode})");
            }
        }
    }

    /// <summary>
    /// JsonUtility fills these public fields by matching JSON key names, so a renamed field stays
    /// at its default.
    /// </summary>
    [Serializable]
    private class TokenResponse
    {
        public bool success;
        public string token;
        public string error;
        public int code;
    }
}
