/*
 * Handles the end of a training climb. Once the finish flag in Detail_Training_MT is set, it
 * writes the recorded track samples to a GPX file. After a five-second wait it shows the result
 * menu with the finish time and posts CP values and the end-of-training update to the game server.
 * Writing the file starts a token check against the server, with a Strava token refresh when
 * needed; with an access token the file is uploaded to the Strava uploads API, and a failed upload
 * is handed to Data_Connectors. Shared fields tie the steps together: nomdelacourse names the file
 * to upload, Token holds the access token, and Saveafterquit decides whether the token flow ends
 * by loading the connection menu.
 */
using UnityEngine;
using System;
using System.Linq;

using System.Xml.Linq;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System.IO.Compression;

using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Net.Http;
using System.Net.Http.Headers;

public class Send_Ranking_Training_MT : MonoBehaviour
{
    /// <summary>
    /// Filled in when the finish menu opens: a fixed congratulation line and the finish time as
    /// whole minutes and seconds.
    /// </summary>
    public Text Text_Performance, Text_Performance1;
    /// <summary>
    /// Result menu, hidden in Start and shown once when the finish countdown ends; Start uses it
    /// without a null check, so it has to be assigned.
    /// </summary>
    public GameObject menu;

    /// <summary>
    /// Stays 0 until the finish block in Update has run, then becomes 1, so the menu, saving and
    /// server posts happen a single time although Update keeps seeing Timing_Fin at 0 on every
    /// later frame.
    /// </summary>
    private int Send_one;
    /// <summary>
    /// Strava access token, set by Refresh either from the server copy or from a refreshed token,
    /// and sent by Upload_file in the Bearer header.
    /// </summary>
    private string Token;
    /// <summary>
    /// Name of the last GPX file written under the Strava folder; Upload_file reads the file by
    /// this name, so a save has to come before any upload.
    /// </summary>
    private string nomdelacourse;
    /// <summary>
    /// Evaluated on each access rather than cached, so it always reflects the current
    /// Detail_Training_MT.Instance.
    /// </summary>
    private Detail_Training_MT detailTraining => Detail_Training_MT.Instance;

    int course_terminee;
    /// <summary>
    /// Starts at 5 and is only ever tested for 0; Decompte_Timing_Fin sets it to 0 once its wait is
    /// over.
    /// </summary>
    int Timing_Fin;
    /// <summary>
    /// Guards Save_Strava_File in Update so the finish file is written, and its upload started,
    /// once.
    /// </summary>
    private int SaveStravaFile;
    /// <summary>
    /// Set to 1 only by Menu_Connexion_Avec_Enregistrement_Activite; Refresh then loads the
    /// connection menu when it finishes, whether or not the tokens or upload succeeded.
    /// </summary>
    private int Saveafterquit;


    // Use this for initialization
    void Start()
    {
        menu.SetActive(false);
        Send_one = 0;
        SaveStravaFile = 0;
        Saveafterquit = 0;
        Token = "";
        nomdelacourse = "";
        Timing_Fin = 5;
        course_terminee = 0;
        int i = 0;
        // Fills single-sample cadence dropouts. A zero cadence sample whose next sample is
        // non-zero takes the previous sample's cadence, so 80, 0, 85 becomes 80, 80, 85. The
        // bounds i >= 1 and i < Count - 1 keep both neighbours in range, so the first and last
        // samples never change. Longer gaps stay zero: for 80, 0, 0, 85 the first zero is skipped
        // because its next value is 0, and the second copies that unchanged 0.
        foreach (var value in (Detail_Training_MT.strava))
        {
            if (value.cad == 0 && i >= 1 && i < Detail_Training_MT.strava.Count - 1 && Detail_Training_MT.strava[i + 1].cad > 0)
            {
                Detail_Training_MT.strava[i].cad = Detail_Training_MT.strava[i - 1].cad;
            }

            i = i + 1;

        }
    }


    // Update is called once per frame
    void Update()
    {

        // The finish flag is polled every frame. The GPX file is written on the first frame it is
        // seen, and a countdown coroutine is started on each frame the flag stays set.
        if (Detail_Training_MT.Ligne_F_Passee_Climb_Cyclist == 1)
        {
            if (SaveStravaFile == 0)
            {
                Save_Strava_File();
                SaveStravaFile = 1;
            }


            StartCoroutine(Decompte_Timing_Fin());
        }


        // Becomes true only after a countdown has completed.
        if (Timing_Fin == 0)
        {
            course_terminee = 1;
            if (Send_one == 0)
            {
                menu.SetActive(true);

                // Ensure the reference to the Detail_Training_MT component is valid
                if (detailTraining != null)
                {
                    detailTraining.DisplayZoneTimes();
                }
                else
                {
                    Debug.LogError("Reference to Detail_Training_MT is missing!");
                }
                string Time_course = "";
                string Time_course1 = "";
                // Classement_Etape[0] is treated as seconds and split into whole minutes and the
                // remainder. For example, 754 gives "12" and 754 - 720 = 34, shown as "Your time :
                // 12min 34s".
                Time_course = ((int)(Detail_Training_MT.Classement_Etape[0] / 60)).ToString();
                Time_course1 = ((int)(Detail_Training_MT.Classement_Etape[0] - ((int)(Detail_Training_MT.Classement_Etape[0] / 60)) * 60)).ToString();

                Text_Performance.text = "Good job !";
                Text_Performance1.text = "Your time : " + Time_course + "min " + Time_course1 + "s";

                // Both posts run as coroutines alongside the rest of this frame; their outcome is
                // only logged.
                StartCoroutine(Enregistrer_CP());
                StartCoroutine(MAJRACE_END_Race());

                // Convertir chaque élément du tableau en string
                string[] parametresConvertis = Detail_Training_MT.Classement_Etape.Select(x => x.ToString()).ToArray();

                // Appeler la méthode SetStringArray de PlayerPrefsX avec le tableau converti
                PlayerPrefsX.SetStringArray("Ranking", parametresConvertis);


                Send_one = 1;

            }
        }






    }


    IEnumerator Decompte_Timing_Fin()
    {
        // WaitForSeconds counts scaled game time, so a changed time scale stretches or shortens
        // this wait.
        yield return new WaitForSeconds(5);
        Timing_Fin = 0;
    }

    /// <summary>
    /// Posts the login and every CP field of Compte.MCompte (the Day and Max pair for each, plus
    /// CP5_Test) to the MAJCP endpoint after a completed climb.
    /// </summary>
    IEnumerator Enregistrer_CP()
    {
        // CP5_Test is raised to CP5_Max when lower, so the test value sent is never below the max.
        if (Compte.MCompte.CP5_Max > Compte.MCompte.CP5_Test)
        {
            Compte.MCompte.CP5_Test = Compte.MCompte.CP5_Max;
        }

        // Add one count
        Compte.MCompte.Compteur_Course++;

        WWWForm form = new WWWForm();
        form.AddField("login", Compte.login);
        form.AddField("CP1S_Max", Compte.MCompte.CP1S_Max);
        form.AddField("CP1S_Day", Compte.MCompte.CP1S_Day);
        form.AddField("CP5S_Day", Compte.MCompte.CP5S_Day);
        form.AddField("CP5S_Max", Compte.MCompte.CP5S_Max);
        form.AddField("CP15S_Day", Compte.MCompte.CP15S_Day);
        form.AddField("CP15S_Max", Compte.MCompte.CP15S_Max);

        form.AddField("CP30S_Day", Compte.MCompte.CP30S_Day);
        form.AddField("CP30S_Max", Compte.MCompte.CP30S_Max);
        form.AddField("CP1_Day", Compte.MCompte.CP1_Day);
        form.AddField("CP1_Max", Compte.MCompte.CP1_Max);
        form.AddField("CP2_Day", Compte.MCompte.CP2_Day);
        form.AddField("CP2_Max", Compte.MCompte.CP2_Max);

        form.AddField("CP5_Day", Compte.MCompte.CP5_Day);
        form.AddField("CP5_Max", Compte.MCompte.CP5_Max);
        form.AddField("CP5_Test", Compte.MCompte.CP5_Test);

        form.AddField("CP10_Day", Compte.MCompte.CP10_Day);
        form.AddField("CP10_Max", Compte.MCompte.CP10_Max);
        form.AddField("CP30_Day", Compte.MCompte.CP30_Day);
        form.AddField("CP30_Max", Compte.MCompte.CP30_Max);
        form.AddField("CP60_Day", Compte.MCompte.CP60_Day);
        form.AddField("CP60_Max", Compte.MCompte.CP60_Max);

        // A failure is only logged. Nothing is retried, and the local changes above stay in place.
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJCP, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Request MAJCP. Error");
            }
            else
            {
                Debug.Log("MAJCP complete!");
            }

            www.Dispose();
        }
    }

    /// <summary>
    /// Same post as Enregistrer_CP but without incrementing Compteur_Course; both menu buttons for
    /// leaving an unfinished climb use it.
    /// </summary>
    IEnumerator Enregistrer_CP_parcours_incomplet()
    {
        if (Compte.MCompte.CP5_Max > Compte.MCompte.CP5_Test)
        {
            Compte.MCompte.CP5_Test = Compte.MCompte.CP5_Max;
        }


        WWWForm form = new WWWForm();
        form.AddField("login", Compte.login);
        form.AddField("CP1S_Max", Compte.MCompte.CP1S_Max);
        form.AddField("CP1S_Day", Compte.MCompte.CP1S_Day);
        form.AddField("CP5S_Day", Compte.MCompte.CP5S_Day);
        form.AddField("CP5S_Max", Compte.MCompte.CP5S_Max);
        form.AddField("CP15S_Day", Compte.MCompte.CP15S_Day);
        form.AddField("CP15S_Max", Compte.MCompte.CP15S_Max);

        form.AddField("CP30S_Day", Compte.MCompte.CP30S_Day);
        form.AddField("CP30S_Max", Compte.MCompte.CP30S_Max);
        form.AddField("CP1_Day", Compte.MCompte.CP1_Day);
        form.AddField("CP1_Max", Compte.MCompte.CP1_Max);
        form.AddField("CP2_Day", Compte.MCompte.CP2_Day);
        form.AddField("CP2_Max", Compte.MCompte.CP2_Max);

        form.AddField("CP5_Day", Compte.MCompte.CP5_Day);
        form.AddField("CP5_Max", Compte.MCompte.CP5_Max);
        form.AddField("CP5_Test", Compte.MCompte.CP5_Test);

        form.AddField("CP10_Day", Compte.MCompte.CP10_Day);
        form.AddField("CP10_Max", Compte.MCompte.CP10_Max);
        form.AddField("CP30_Day", Compte.MCompte.CP30_Day);
        form.AddField("CP30_Max", Compte.MCompte.CP30_Max);
        form.AddField("CP60_Day", Compte.MCompte.CP60_Day);
        form.AddField("CP60_Max", Compte.MCompte.CP60_Max);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJCP, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("MAJCP. Error");
            }
            else
            {
                Debug.Log("Form MAJCP complete!");
            }

            www.Dispose();
        }
    }

    /// <summary>
    /// Gets the stored Strava tokens for the login from the server, refreshes the access token if
    /// its expiry has passed, then uploads the file named by nomdelacourse. When Saveafterquit is
    /// 1, every path ends by loading Menu_Connexion, so leaving with upload always returns to the
    /// menu.
    /// </summary>
    IEnumerator Refresh()
    {
        string login = Compte.login;
        WWWForm form = new WWWForm();
        form.AddField("login", login);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_GET_TOKENS, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Failed to fetch tokens: " + www.error);
                if (Saveafterquit == 1)
                {
                    SceneManager.LoadScene("Menu_Connexion");
                }
                yield break;
            }

            string response = www.downloadHandler.text;

            // JsonUtility fills TokensResponse by field name, so the reply must use the keys
            // Token, Refresh and Expire. A reply without a refresh token counts as having no
            // tokens, and nothing is uploaded.
            TokensResponse tokensResponse = JsonUtility.FromJson<TokensResponse>(response);
            if (tokensResponse == null || string.IsNullOrEmpty(tokensResponse.Refresh))
            {
                Debug.Log("No tokens found for the user.");
                if (Saveafterquit == 1)
                {
                    SceneManager.LoadScene("Menu_Connexion");
                }
                yield break;
            }

            // Vérification de l'expiration de l'Access Token
            if (tokensResponse.Expire <= DateTimeOffset.Now.ToUnixTimeSeconds())
            {
                Debug.Log("Access token expired. Refreshing...");
                bool success = false;
                string message = "";
                string newAccessToken = "";
                string newRefreshToken = "";
                long newExpiresAt = 0;

                // The lambda copies the callback results into locals. Yielding on the nested
                // coroutine makes sure they are set before success is tested.
                yield return StartCoroutine(StravaManager.Instance.RefreshToken(
                    tokensResponse.Refresh,
                    (s, m, a, r, e) =>
                    {
                        success = s;
                        message = m;
                        newAccessToken = a;
                        newRefreshToken = r;
                        newExpiresAt = e;
                    }
                ));

                if (success)
                {
                    Debug.Log(message);
                    Token = newAccessToken;
                    // The new tokens are stored in the background without waiting, and the upload
                    // goes ahead at once with the new access token.
                    StartCoroutine(UpdateTokensInDatabase(newAccessToken, newRefreshToken, newExpiresAt));
                    // Upload_file is async void, so Refresh carries on without waiting for the
                    // upload; only the file read before its first await is done by then.
                    Upload_file();
                }
                else
                {
                    Debug.LogError("Token refresh failed: " + message);
                }
            }
            else
            {
                Debug.Log("Access token is still valid.");
                Token = tokensResponse.Token; // Toujours utiliser l'AccessToken
                Upload_file();
            }
        }

        // Also reached after a failed token refresh.
        if (Saveafterquit == 1)
        {
            SceneManager.LoadScene("Menu_Connexion");
        }
    }



    /// <summary>
    /// Stores refreshed Strava tokens for the login so the next Refresh finds them; the expiry is
    /// sent as Unix seconds in text form.
    /// </summary>
    IEnumerator UpdateTokensInDatabase(string accessToken, string refreshToken, long expiresAt)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", Compte.login);
        form.AddField("access_token", accessToken);
        form.AddField("refresh_token", refreshToken);
        form.AddField("expires_at", expiresAt.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_UPDATE_TOKENS, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Failed to update tokens in database: " + www.error);
            }
            else
            {
                Debug.Log("Tokens updated successfully in database.");
            }
        }
    }



    /// <summary>
    /// Uploads the file named by nomdelacourse to the Strava uploads endpoint, with the activity
    /// name, description and type in the query string and Token as bearer. If the reply has no "id"
    /// key, or the request throws HttpRequestException, the same parameters go to
    /// Data_Connectors.Add_Data_Connectors instead.
    /// </summary>
    private async void Upload_file()
    {


        FileInfo fileToUpload = new FileInfo(Application.dataPath + "\\Strava\\" + nomdelacourse);

        // Create HttpClient
        HttpClient client = new HttpClient();
        client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Token));

        // Add a file to the request
        MultipartFormDataContent form = new MultipartFormDataContent();
        // The whole file is read into memory before any await, so this part runs synchronously
        // inside the caller.
        byte[] fileBytes = File.ReadAllBytes(fileToUpload.FullName);
        form.Add(new ByteArrayContent(fileBytes), "file", fileToUpload.Name);


        // Watts per kilogram is the average of Pmoy over the rider weight, rounded to two
        // decimals. For example, a 250 W average at 70 kg gives 3.57; with no samples it stays 0.
        double kg_watt = 0;
        if (Enumerable.Any(Detail_Training_MT.Pmoy))
        {

            kg_watt = Math.Round(Enumerable.Average(Detail_Training_MT.Pmoy) / Compte.MCompte.Poids_Cycliste, 2);

        }

        // Parametres for strava
        string Time_course = "";
        // The time text is built only for a non-zero finish time with power samples; otherwise the
        // description ends after the dash with nothing.
        if (Detail_Training_MT.Classement_Etape[0] != 0 && Enumerable.Any(Detail_Training_MT.Pmoy))
        {
            double hour, minute, second;

            // Splits the seconds into hours, minutes and seconds. For example, 3725 gives 1 hour,
            // (3725 - 3600) / 60 = 2 minutes and 3725 - 62 * 60 = 5 seconds, printed as "1h 2m
            // 5s". Leading zero units are dropped, so 125 prints "2m 5s".
            hour = (int)((Detail_Training_MT.Classement_Etape[0]) / 3600);
            minute = (int)((Detail_Training_MT.Classement_Etape[0] - (hour * 3600)) / 60);
            second = (int)(Detail_Training_MT.Classement_Etape[0] - ((int)(Detail_Training_MT.Classement_Etape[0] / 60)) * 60);


            if (hour > 0)
            {
                Time_course = hour.ToString("F0") + "h " + minute.ToString("F0") + "m " + second.ToString("F0") + "s";
            }
            else if (minute > 0)
            {
                Time_course = minute.ToString("F0") + "m " + second.ToString("F0") + "s";
            }
            else
            {
                Time_course = second.ToString("F0") + "s";
            }

            // Appends the average power rounded to two decimals, for example " @ 250 w".
            Time_course = Time_course + " @ " + Math.Round(Enumerable.Average(Detail_Training_MT.Pmoy), 2).ToString() + " w";

        }



        string activityName = "Obvatro Cycling - " + Detail_Training_MT.Nom_Climb;
        string description = "Training mode : " + kg_watt.ToString() + " w/kg - " + Time_course;
        string dataType = "gpx";
        string activityType = "Virtualride";
        int commute = 0;


        try
        {
            HttpResponseMessage response = await client.PostAsync(Data_Obvatro.StravaApi + "uploads" +
                 "?name=" + activityName + "&description=" + description + "&data_type=" + dataType + "&activity_type=" + activityType + "&commute=" + commute, form);

            string result = await response.Content.ReadAsStringAsync();
            Debug.Log(result);

            // A reply body that contains an "id" key counts as an accepted upload; any other
            // reply, including an error body, goes to the fallback.
            if (result.Contains("\"id\""))
            {
                Debug.Log("Message remis à Strava");
            }
            else
            {
                Debug.Log("Message non remis à Strava, ajout au fichier XML");
                Data_Connectors.Add_Data_Connectors(nomdelacourse, Detail_Training_MT.Nom_Climb, activityName, description, dataType, activityType, commute);
            }
        }
        catch (HttpRequestException ex)
        {
            Debug.Log(string.Format("Erreur lors de l'envoi : {0}", ex));
            Data_Connectors.Add_Data_Connectors(nomdelacourse, Detail_Training_MT.Nom_Climb, activityName, description, dataType, activityType, commute);
        }
    }

    /// <summary>
    /// Tells the server that the training run with id Menu_Connexion_MT_Career.parcours_training
    /// has ended; the result is only logged.
    /// </summary>
    IEnumerator MAJRACE_END_Race()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_race", Menu_Connexion_MT_Career.parcours_training);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJRACE_END_TRAINING, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("MAJRACE_END_TRAINING. Error");
            }
            else
            {
                Debug.Log("Form MAJRACE_END_TRAINING complete!");
            }

            www.Dispose();
        }
    }


    /// <summary>
    /// Shape of the token reply that Refresh reads; JsonUtility only maps types marked
    /// serializable.
    /// </summary>
    [System.Serializable]
    public class TokensResponse
    {
        public string Token;
        public string Refresh;
        public long Expire; // Keep it as an Int64 (long) to match PHP's expires_at field
    }



    // Function when player end the current climb without saving on Strava
    public void Menu_Connexion_Sans_Enregistrement_Activite()
    {
        // Writes the GPX file without starting Refresh, so nothing is uploaded, then posts CP
        // values and loads the menu straight away.
        Only_GPX_File();
        StartCoroutine(Enregistrer_CP_parcours_incomplet());
        SceneManager.LoadScene("Menu_Connexion");
    }

    // Function when player end the current climb WITH saving on Strava
    public void Menu_Connexion_Avec_Enregistrement_Activite()
    {
        // Set before Save_Strava_File because that call starts Refresh, which reads this flag at
        // its end to decide whether to load the menu.
        Saveafterquit = 1;
        StartCoroutine(Enregistrer_CP_parcours_incomplet());
        Save_Strava_File();
    }

    // Function when the player end the race without Strava
    public void Menu_Classement()
    {
        SceneManager.LoadScene("Menu_Connexion");
    }



    /// <summary>
    /// Builds a GPX 1.1 document with one trkpt for each sample in Detail_Training_MT.strava. Each
    /// point holds lat and lon attributes, ele, time, and an extensions block with power, hr and
    /// cad. The document is saved under Application.dataPath in a Strava folder, and Refresh is
    /// started to upload it.
    /// </summary>
    private void Save_Strava_File()
    {
        XNamespace ns = "http://www.topografix.com/GPX/1/1";
        XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        XDocument doc = new XDocument(
            new XDeclaration("1.0", "UTF-8", "no"),
            new XElement(ns + "gpx",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XAttribute(xsi + "schemaLocation", "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd"),
                new XAttribute("gpx", ns),
                new XAttribute("creator", "Obvatro Cycling"),
                new XAttribute("version", "1.1"),
                new XElement(ns + "trk",
                    new XElement(ns + "name", "Training"),
                    new XElement(ns + "type", 17),
                    new XElement(ns + "trkseg",
                        from c in Detail_Training_MT.strava
                        select new XElement(ns + "trkpt",
                            new XAttribute("lat", c.lattitude),
                            new XAttribute("lon", c.longitude),
                            new XElement(ns + "ele", c.altitude),
                            new XElement(ns + "time", c.time),
                            new XElement(ns + "extensions",
                                new XElement(ns + "power", c.power),
                                new XElement(ns + "TrackPointExtension", new XElement(ns + "hr", c.hr),
                                new XElement(ns + "cad", c.cad))
                            )
                        )
                    )
                )
            )
        );

        string folderpath = Application.dataPath;
        // The file name is "Training" followed by the local date (yyyyMMdd), the time (HHmmss) and
        // ".gpx". Two saves in the same second produce the same name, and the later save replaces
        // the earlier file.
        nomdelacourse = "Training" + System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("HHmmss") + ".gpx";

        // The Strava folder is created on first use; both branches then save to the same path.
        if (Directory.Exists(folderpath + "\\Strava"))
        {
            doc.Save(folderpath + "\\Strava\\" + nomdelacourse);
        }
        else
        {
            System.IO.Directory.CreateDirectory(folderpath + "\\Strava");
            doc.Save(folderpath + "\\Strava\\" + nomdelacourse);
        }

        // Started only after the file is saved and nomdelacourse is set, because the upload reads
        // that file.
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Writes the same GPX document under the same kind of file name as Save_Strava_File, but stops
    /// there: no token check and no upload.
    /// </summary>
    private void Only_GPX_File()
    {
        XNamespace ns = "http://www.topografix.com/GPX/1/1";
        XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        XDocument doc = new XDocument(
            new XDeclaration("1.0", "UTF-8", "no"),
            new XElement(ns + "gpx",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XAttribute(xsi + "schemaLocation", "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd"),
                new XAttribute("gpx", ns),
                new XAttribute("creator", "Obvatro Cycling"),
                new XAttribute("version", "1.1"),
                new XElement(ns + "trk",
                    new XElement(ns + "name", "Training"),
                    new XElement(ns + "type", 17),
                    new XElement(ns + "trkseg",
                        from c in Detail_Training_MT.strava
                        select new XElement(ns + "trkpt",
                            new XAttribute("lat", c.lattitude),
                            new XAttribute("lon", c.longitude),
                            new XElement(ns + "ele", c.altitude),
                            new XElement(ns + "time", c.time),
                            new XElement(ns + "extensions",
                                new XElement(ns + "power", c.power),
                                new XElement(ns + "TrackPointExtension", new XElement(ns + "hr", c.hr),
                                new XElement(ns + "cad", c.cad))
                            )
                        )
                    )
                )
            )
        );

        string folderpath = Application.dataPath;
        nomdelacourse = "Training" + System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("HHmmss") + ".gpx";

        if (Directory.Exists(folderpath + "\\Strava"))
        {
            doc.Save(folderpath + "\\Strava\\" + nomdelacourse);
        }
        else
        {
            System.IO.Directory.CreateDirectory(folderpath + "\\Strava");
            doc.Save(folderpath + "\\Strava\\" + nomdelacourse);
        }
    }

}
