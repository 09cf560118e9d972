/*
 * Loads the logged-in account from the server when it is not yet marked loaded. Start launches a
 * coroutine that posts the static login and parses the reply. The first tab-separated line fills
 * the shared static PlayerData, and the first field of the second line gives the race count. It
 * then applies the stored quality level and sets the global loaded flag; a failed request shows
 * the error panel instead. RechargerDonnees reruns the same load, and the two static properties
 * report ANT link and key presence as 1 or 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Compte : MonoBehaviour
{
    /// <summary>
    /// Posted as the login field by the load request, so it should be set before this component's
    /// Start runs.
    /// </summary>
    public static string login;

    public static int Semaine;

    /// <summary>
    /// Shared by every instance; each successful load writes into this same object through
    /// LoadData.
    /// </summary>
    public static PlayerData MCompte = new PlayerData();

    [Header("Panels")]
    public GameObject panel_error_connexion;



    // ANT connexion
    public static int ANT_CONNEXION
    {
        get => ANTConnectionManager.Instance.IsFullyConnected()? 1 : 0;

    }



    // Clé ANT connectée 
    public static int STATUT_CLE
    {
        get => ANTConnectionManager.Instance.IsKeyPresent ? 1 : 0;

    }



    private void Start()
    {
        panel_error_connexion.SetActive(false);

        // The flag only becomes true after a successful load, so a failed load is attempted again
        // the next time a Compte starts.
        if (Data_Obvatro.DataIsLoaded == false)
        {
            Data_Obvatro.DataIsLoaded = false;
            StartCoroutine(ChargementData());
        }
    }

    private IEnumerator ChargementData()
    {
        WWWForm form = new WWWForm();
        form.AddField("login", login);

        string url = Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementDataCompte;
        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();
            if (www.result == UnityWebRequest.Result.Success)
            {
                var serverResponse = www.downloadHandler.text.Trim();
                // Blank lines are dropped, so lines[0] is the first non-empty line of the reply;
                // the parsing below expects at least one.
                var lines = serverResponse.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                // Section 1 : PlayerData
                string[] playerDataFields = lines[0].Split('\t');
                MCompte.LoadData(playerDataFields);

                if (string.IsNullOrEmpty(MCompte.Abonnement))
                    Debug.LogWarning("Abonnement reçu vide ou invalide");
                else
                    Debug.Log("Abonnement : " + MCompte.Abonnement);



                // Section 2 : CAREER_RACES
                if (lines.Length > 1)
                {
                    string[] raceFields = lines[1].Split('\t');
                    // Only the first tab field of the second line is used, e.g. "12\t..." gives
                    // Count_Race 12.
                    if (int.TryParse(raceFields[0], out int parsedCount))
                    {
                        MCompte.Count_Race = parsedCount;
                    }
                    else
                    {
                        Debug.LogWarning("Impossible de parser Count_Race, valeur par défaut à 0");
                        MCompte.Count_Race = 0;
                    }
                }
                else
                {
                    Debug.LogWarning("Section CAREER_RACES manquante, valeur par défaut à 0");
                    MCompte.Count_Race = 0;
                }

                // Runs after LoadData because it reads the freshly loaded MCompte.Quality.
                Set_Quality_Settings();
                panel_error_connexion.SetActive(false);
                Data_Obvatro.DataIsLoaded = true; 

                // A zero CP5_Max from the server is replaced by 50.
                if (MCompte.CP5_Max ==0)

                {
                    MCompte.CP5_Max =50;

                }



            }
            else
            {
                Debug.Log("Erreur : ChargementCompte - " + www.error+ " - Réponse : " + www.downloadHandler.text);
                panel_error_connexion.SetActive(true);
            }
        }

    }

    public static void Set_Quality_Settings()
    {
        // Passing true also applies expensive changes such as anti-aliasing immediately.
        QualitySettings.SetQualityLevel(MCompte.Quality, true);
    }

    public void RechargerDonnees()
    {

       Debug.Log("Rechargement des données...");
       // Skips the loaded-flag check, so it reloads even after a successful load.
       StartCoroutine(ChargementData());
    }
}
