/*
 * Refreshes a Strava OAuth access token for the app's single StravaManager instance. Client id and
 * secret are fetched once by POST from the configured endpoint and cached in Data_Obvatro's static
 * fields. RefreshToken then posts the refresh_token grant, stores the returned tokens and expiry
 * in PlayerPrefs and reports through its callback. Both methods are coroutines, and RefreshToken
 * calls StartCoroutine itself, so it must run on an active instance.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using Newtonsoft.Json.Linq;


public class StravaManager : MonoBehaviour
{
    private string refreshUrl = "https://www.strava.com/api/v3/oauth/token";
    private string configUrl = Data_Obvatro.clients_strava;

    public static StravaManager Instance { get; private set; }

    /// <summary>
    /// The first instance is kept; any later duplicate destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// JsonUtility binds the reply by these exact field names; missing keys leave them null.
    /// </summary>
    [System.Serializable]
    public class StravaConfig
    {
        public string client_id;
        public string client_secret;
    }
    /// <summary>
    /// Loads client id and secret once and caches them in Data_Obvatro; the callback always fires,
    /// with nulls on any failure.
    /// </summary>
    private IEnumerator FetchCredentialsstrv(Action<string, string> onConfigLoaded)
    {
        // Both cached values must be non-empty to skip the request; one missing value refetches
        // both.
        if (!string.IsNullOrEmpty(Data_Obvatro.IDCLIENT) && !string.IsNullOrEmpty(Data_Obvatro.IDSECRET))
        {
            Debug.Log("Identifiants STRV déjà chargés, requête ignorée.");
            onConfigLoaded?.Invoke(Data_Obvatro.IDCLIENT, Data_Obvatro.IDSECRET);
        }
        else
        {

            WWWForm form = new WWWForm();
            form.AddField("id", 1);
            using (UnityWebRequest request = UnityWebRequest.Post(configUrl, form))
            {
                yield return request.SendWebRequest();

                if (request.result == UnityWebRequest.Result.Success)
                {
                    try
                    {
                        // Malformed JSON throws into the catch below, while empty or missing
                        // fields reach the warning branch; each path invokes the callback once.
                        StravaConfig config = JsonUtility.FromJson<StravaConfig>(request.downloadHandler.text);
                        if (!string.IsNullOrEmpty(config.client_id) && !string.IsNullOrEmpty(config.client_secret))
                        {
                            // Stocker les identifiants en public
                            Data_Obvatro.IDCLIENT = config.client_id;
                            Data_Obvatro.IDSECRET = config.client_secret;
                            Debug.Log("STRV credentials loaded successfully!");
                            onConfigLoaded?.Invoke(config.client_id, config.client_secret);
                        }
                        else
                        {
                            Debug.LogWarning("Identifiants vides reçus dans la réponse JSON.");
                            onConfigLoaded?.Invoke(null, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Erreur lors du parsing JSON : " + ex.Message);
                        onConfigLoaded?.Invoke(null, null);
                    }
                }
                else
                {
                    Debug.LogError("Échec de la requête : " + request.error);
                    onConfigLoaded?.Invoke(null, null);
                }
            }
        }
    }

    [System.Serializable]
    public class StravaTokenResponse
    {
        public string token_type;
        public string access_token;
        public string refresh_token;
        public long expires_at;
        public long expires_in;
    }

    /// <summary>
    /// Callback arguments are success, message, access token, refresh token and expires_at; on
    /// failure the tokens are null and expiry 0.
    /// </summary>
    public IEnumerator RefreshToken(string refreshToken, Action<bool, string, string, string, long> callback)
    {
        string clientId = Data_Obvatro.IDCLIENT;
        string clientSecret = Data_Obvatro.IDSECRET;

        // Charger les identifiants s'ils n'existent pas déjà
        if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(clientSecret))
        {
            // Waiting on the nested coroutine ensures the lambda has written the locals before
            // they are checked.
            yield return StartCoroutine(FetchCredentialsstrv((id, secret) =>
            {
                clientId = id;
                clientSecret = secret;
            }));

            // Null credentials from a failed fetch end the refresh here without contacting the
            // token endpoint.
            if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(clientSecret))
            {
                callback.Invoke(false, "Erreur : impossible de charger la configuration", null, null, 0);
                yield break; // Arrêter la coroutine si les identifiants ne sont pas valides
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("client_id", clientId);
        form.AddField("client_secret", clientSecret);
        form.AddField("refresh_token", refreshToken);
        form.AddField("grant_type", "refresh_token");

        using (UnityWebRequest www = UnityWebRequest.Post(refreshUrl, form))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                Debug.Log("Token refreshed successfully");

                // expires_at is stored as its decimal string, so readers must parse it back to
                // long.
                StravaTokenResponse response = JsonUtility.FromJson<StravaTokenResponse>(www.downloadHandler.text);

                PlayerPrefs.SetString("access_token", response.access_token);
                PlayerPrefs.SetString("refresh_token", response.refresh_token);
                PlayerPrefs.SetString("expires_at", response.expires_at.ToString());

                callback.Invoke(true, "Token refreshed successfully", response.access_token, response.refresh_token, response.expires_at);
            }
            else
            {
                Debug.LogError("Error refreshing token: " + www.error);
                // On failure the stored PlayerPrefs tokens are left unchanged.
                callback.Invoke(false, www.error, null, null, 0);
            }
        }
    }

}
