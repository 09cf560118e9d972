/*
 * Drives the career menu's race start, result rankings and options screens. Altitude profiles and
 * workout power curves are drawn as circles and connections in two graph containers, and the
 * spawned objects are kept in lists so that each redraw can destroy the old ones first. Launching
 * a race checks the bot data and the chosen parcours, and downloads the parcours archive if its
 * folder is missing. It then reports the race to the server and loads the career scene
 * asynchronously. Three rankings read the static per-rider arrays, where slots 0 to 93 are bots
 * from Detail_Career_Step5 and slot 94 is the player. Options are read from Compte.MCompte,
 * written back to it and posted to the server, while other coroutines upload player logs, fetch
 * credentials and load the race list.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using System;
using System.Linq;
using System.IO;

public partial class Menu_Connexion_MT_Career : MonoBehaviour
{
    /// <summary>
    /// Altitudes of the current profile, shifted so the lowest point is 0. Ajout_datas_ListGraph
    /// fills it, and it is kept as is when only the start point moves.
    /// </summary>
    List<float> List_Graph = new List<float>();
    /// <summary>
    /// Objects spawned for the profile drawing, together with List_Connection below; Destroy
    /// empties both before the profile is drawn again.
    /// </summary>
    List<GameObject> List_Circle = new List<GameObject>();
    /// <summary>
    /// Holds the start-point marker drawn by ShowPoint, which empties it before adding a new one.
    /// </summary>
    List<GameObject> List_Circle_Detail = new List<GameObject>();
    List<GameObject> List_Connection = new List<GameObject>();

    /// <summary>
    /// Power values of the workout graph, used for its vertical scale. The circles and connections
    /// of that graph are tracked in the two lists below so that ShowGraph_w can clear them.
    /// </summary>
    List<float> List_Graph_w = new List<float>();
    List<GameObject> List_Circle_w = new List<GameObject>();
    List<GameObject> List_Connection_w = new List<GameObject>();
    [Header("UI General")]
    private List<string> names = new List<string>();

    public float delay = 0.5f;
    private List<(string name, int theme, int pays, string OSM, int PARTICIPANT, int VAINQUEUR, int RD, int retard)> raceOptions = new List<(string name, int theme, int pays, string OSM, int PARTICIPANT, int VAINQUEUR, int RD, int retard)>();
    private List<Serialize_Parcours> Ser_Parcours = new List<Serialize_Parcours>();

    /// <summary>
    /// One slot per rider: indices 0 to 93 match the entries of
    /// Detail_Career_Step5.List_Data_Bots_Peloton, and index 94 is the player. A value of 0 or less
    /// keeps that rider out of the rankings. The arrays are static, so the values survive scene
    /// loads.
    /// </summary>
    public static float[] T_Coureur = new float[95];
    /// <summary>
    /// Same 95-slot layout as T_Coureur. Afficher_Green_Ranking sorts G_Coureur from highest to
    /// lowest, and Afficher_PD_Ranking does the same with PD_Coureur.
    /// </summary>
    public static int[] G_Coureur = new int[95];
    public static int[] PD_Coureur = new int[95];

    public static int Saveafterquit = 0;

    private List<string> allZwoFiles = new List<string>();
    private List<string> allIntFilesDiary = new List<string>();
    /// <summary>
    /// Not a separate list: reads and writes go to Connexion_Database.Ser_Data_Races, so races
    /// added by CheckRaces_MT are visible wherever that list is used.
    /// </summary>
    public static List<Serialize_Data_Races> Ser_Data_Races => Connexion_Database.Ser_Data_Races;

    /// <summary>
    /// Empty arrays rather than null, so Length is 0 before any waypoint is assigned.
    /// </summary>
    private double[] waypoint_x = new double[0];
    private double[] waypoint_z = new double[0];
    private double[] waypoint_y = new double[0];

    // Profil du parcours dans graphContainer : un cercle par altitude, reliés entre eux
    private void ShowGraph(List<float> valueList)
    {
        // List_Circle and List_Connection are passed in, and Destroy empties those same lists
        // before the next drawing.
        Graphe_Profil.Profil(graphContainer, circleSprite, valueList, List_Circle, List_Connection);
    }

    // Point de départ choisi (index dans valueList) sur le profil, seul point détaillé affiché
    private void ShowPoint(List<float> valueList, float altitude, int index)
    {
        // Clearing first keeps at most one start marker on screen; without it a circle would pile
        // up on each call.
        Destroy_List_Circle_Detail();
        // The x scale runs over Count - 1 steps and the y scale over the highest altitude. Index 0
        // therefore sits at the left edge and the last index at the right, so with 101 points,
        // index 50 is halfway across.
        Vector2 position = Graphe_Profil.Position(graphContainer, index, valueList.Count - 1, altitude, valueList.Max());
        List_Circle_Detail.Add(Graphe_Profil.Cercle(graphContainer, circleSprite_Detail, position, 20f));
    }

    // Points du tracé tous les `pas` mètres (y = altitude) : demande 1, nouveau parcours, le profil
    // est redessiné avec son point le plus bas à 0 ; demande 2, seul le départ a changé. Le point de
    // départ (startIndex) est replacé dans les deux cas.
    private void Ajout_datas_ListGraph(double[] x, double[] y, int startIndex, int demande)
    {
        // With an empty y nothing is redrawn and the previous List_Graph stays, so only the start
        // point is moved.
        if (demande == 1 && y.Length > 0)
        {
            Destroy();
            List_Graph.Clear();
            // Subtracting the minimum makes the lowest point 0: altitudes 120, 135 and 110 become
            // 10, 25 and 0.
            double min = y.Min();
            foreach (double altitude in y)
            {
                List_Graph.Add((float)(altitude - min));
            }
            ShowGraph(List_Graph);
        }
        // Mathf.Min keeps startIndex inside the list: with 80 points, a start of 95 is placed on
        // index 79.
        ReplacerPointSurGraphe(Mathf.Min(startIndex, List_Graph.Count - 1));
    }

    // Efface le profil dessiné : cercles et liaisons
    private void Destroy()
    {
        // Inside this parameterless method, Destroy(circle) resolves to UnityEngine.Object.Destroy
        // because of its argument, not to this method.
        foreach (GameObject circle in List_Circle)
        {
            Destroy(circle);
        }
        foreach (GameObject connection in List_Connection)
        {
            Destroy(connection);
        }
        // The lists are cleared after destruction so that the next drawing starts from empty lists
        // and destroyed objects are not referenced again.
        List_Circle.Clear();
        List_Connection.Clear();
    }

    private void Destroy_List_Circle_Detail()
    {
        foreach (GameObject circle in List_Circle_Detail)
        {
            Destroy(circle);
        }
        List_Circle_Detail.Clear();
    }

    // Graphique de la séance dans graphContainer_w : puissance (part de la FTP) selon le temps (s)
    private void ShowGraph_w(List<Vector2> points)
    {
        // The old workout drawing is removed first, so repeated calls replace the graph instead of
        // stacking a new one over it.
        foreach (GameObject circle in List_Circle_w)
        {
            Destroy(circle);
        }
        foreach (GameObject connection in List_Connection_w)
        {
            Destroy(connection);
        }
        List_Circle_w.Clear();
        List_Connection_w.Clear();
        List_Graph_w.Clear();
        List_Graph_w.AddRange(points.Select(p => p.y));
        // Both scales come from the data: the largest time sets x and the largest power sets y.
        // Points reaching 3600 s and 1.2 therefore fill the container's width and height.
        Graphe_Profil.Tracer(graphContainer_w, circleSprite, points, points.Max(p => p.x), List_Graph_w.Max(), List_Circle_w, List_Connection_w);
    }

    public void DELETEGAME_CAREER()
    {
        // Refreshes the list of deletable games and clears the previous selection before showing
        // the delete panel on its own.
        DisplayAvailableDeleteGames();
        choix_DeleteGame_parcours_career.text = "";
        selectedIdDeleteCrace = "";
        panel_all.SetActive(false);
        panel_newgame.SetActive(false);
        panel_loadgame.SetActive(false);
        panel_deletegame.SetActive(true);
        btnNewGame.SetActive(false);
        btnNewGameback.SetActive(true);
        btnLoadback.SetActive(true);
        btnLoadGame.SetActive(false);
    }

    public void BTNBACK_CAREER()
    {
        // Returns to the main career panel by hiding the new, load and delete panels; the four
        // buttons get the same states as in DELETEGAME_CAREER.
        panel_all.SetActive(true);
        panel_newgame.SetActive(false);
        panel_loadgame.SetActive(false);
        panel_deletegame.SetActive(false);
        btnNewGame.SetActive(false);
        btnNewGameback.SetActive(true);
        btnLoadback.SetActive(true);
        btnLoadGame.SetActive(false);
    }

    IEnumerator LoadAsync_career()
    {
        // Hides the menu buttons and shows the loading screen for the whole load.
        btn_training.SetActive(false);
        btn_options.SetActive(false);
        btn_career.SetActive(false);
        loadingScreen.SetActive(true);

        AsyncOperation operation = SceneManager.LoadSceneAsync("Gen_Career_Step5");

        while (!operation.isDone)
        {
            // Unity reports loading progress only up to 0.9 before activation, so dividing by 0.9
            // maps that range to a full bar: 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider_chargement.value = progress;
            yield return null;
        }
    }

    void Lancer_Partie_Career()
    {
        Debug.Log("Début de Lancer_Partie_Career");
        // The launch needs Detail_Career_Step5.Chargement_data to equal 1; any other value stops
        // here with an error.
        if (Detail_Career_Step5.Chargement_data != 1)
        {
            Debug.LogError("Les données des bots ne sont pas chargées (Chargement_data != 1). Partie non lancée.");
            return;
        }

        // Réinitialiser la variable globale de départ
        CountDownStart.start_game = 0;

        // Réinitialiser le timer de jeu
        Timer_Game.timer_game = 0f;

        // Vérifier que l'ID du parcours est défini
        if (ID_PARCOURS <= 0)
        {
            // By this point the countdown flag and game timer have already been reset to 0, even
            // when the launch is refused here.
            Debug.LogError("ID_PARCOURS non défini ou invalide. Impossible de lancer la partie.");
            return;
        }

        // Charger l'objet Serialize_Parcours correspondant au parcours sélectionné
        Serialize_Parcours target_Parcours = Ser_Parcours.Find(x => x.ID_Race == ID_PARCOURS);
        // Find returns the first parcours whose ID_Race matches; null means the chosen ID is not
        // in Ser_Parcours.
        if (target_Parcours == null)
        {
            Debug.LogError($"Aucun parcours trouvé pour ID_PARCOURS: {ID_PARCOURS}");
            return;
        }


        // Charger les données d'entraînement via Charger_Training
        Detail_Career_Step5.Charger_Training(target_Parcours);

        // Assigner l'ID du parcours sélectionné
        parcours = ID_PARCOURS;
        // ID_Course is set before MAJRACE_Career starts, and that coroutine sends it as id_race.
        Detail_Career_Step5.ID_Course = target_Parcours.ID_Race;


        // Verifier l'existence du parcours
        if (Directory.Exists(Application.dataPath + "\\Parcours\\" + parcours.ToString()))
        {
            // Both coroutines start together, so the scene load does not wait for the server's
            // reply.
            StartCoroutine(MAJRACE_Career());
            StartCoroutine(LoadAsync_career());
        }
        else
        {
            Debug.Log("Le parcours n'existe pas, on le télécharge.");
            Fenetre_Download.SetActive(true);
            StartCoroutine(Download_Race_ZIP_career());
        }
    }

    IEnumerator Download_Race_ZIP_career()
    {

        // The archive requested is named after parcours, e.g. 12.zip for parcours 12.
        using (UnityWebRequest uwr = UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + parcours.ToString() + ".zip"))
        {
            var operation = uwr.SendWebRequest();

            while (!operation.isDone)
            {
                // Progress is shown as a percentage with one decimal: a downloadProgress of 0.4567
                // displays 45.7.
                downloadDataProgress.text = (uwr.downloadProgress * 100f).ToString("F1");
                yield return null;
            }
            // On failure the download window is hidden, and neither MAJRACE_Career nor the scene
            // load runs.
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Téléchargement du parcours impossible : " + uwr.error);
                Fenetre_Download.SetActive(false);
                yield break;
            }

            String Path = Application.dataPath;

            // The zip is written into the Parcours folder, unpacked there and then deleted,
            // leaving the extracted folder that Lancer_Partie_Career checks for.
            System.IO.File.WriteAllBytes(Path + "\\Parcours\\" + parcours.ToString() + ".zip", uwr.downloadHandler.data);

            Assets.SimpleZip.Zip.DecompressArchive(Path + "\\Parcours\\" + parcours.ToString() + ".zip",
            Path + "\\Parcours\\", true);
            System.IO.File.Delete(Path + "\\Parcours\\" + parcours.ToString() + ".zip");

            StartCoroutine(MAJRACE_Career());
            StartCoroutine(LoadAsync_career());
        }

    }

    public IEnumerator Download_Race_XML()
    {
        // Both branches add the same suffix, so Path always ends in \Parcours\ whether or not the
        // folder exists.
        String Path = Application.dataPath;

        if (Directory.Exists(Application.dataPath + "\\Parcours"))
        {
            Path += "\\Parcours\\";
        }
        else
        {
            Path += "\\Parcours\\";
        }

        UnityWebRequest www = UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + ID_PARCOURS.ToString() +
            ".xml");
        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.Success)
        {

            // A missing Parcours folder is created before writing, since WriteAllBytes does not
            // create directories.
            if (Directory.Exists(Application.dataPath + "\\Parcours"))
            {
                System.IO.File.WriteAllBytes(Path + ID_PARCOURS.ToString() + ".xml", www.downloadHandler.data);
            }
            else
            {

                Directory.CreateDirectory(Application.dataPath + "\\Parcours");

                System.IO.File.WriteAllBytes(Path + ID_PARCOURS.ToString() + ".xml", www.downloadHandler.data);
            }

            // Charger_Parcours_Career runs only after a successful write; on failure only the
            // error is logged.
            Charger_Parcours_Career();
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    IEnumerator MAJRACE_Career()
    {

        WWWForm form = new WWWForm();
        // The server's reply is only logged, and the race launch goes on whatever the outcome.
        form.AddField("id_race", Detail_Career_Step5.ID_Course);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJRACE_CAREER, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("MAJRACE_CAREER. Error");
            }
            else
            {

                Debug.Log("MAJRACE_CAREER complete!");
            }
        }

    }
    
   

    public void Afficher_GRanking()
    {
        // Activer le panel de classement
        btn_GRanking.SetActive(true);
        // Index 94 is the player's slot, so the time ranking is built only when the player has a
        // time and the bot list is loaded.
        if (T_Coureur[94] != 0 && Detail_Career_Step5.List_Data_Bots_Peloton.Count > 0)
        {
            var rankings = new List<Ranking>();

            // Ajouter les bots depuis la liste globale
            for (int i = 0; i < T_Coureur.Length; i++)
            {
                Ranking ranking = new Ranking();

                // Slots 0 to 93 take their name and team from the bot at the same index; slot 94
                // takes the player's pseudo and a fixed team name.
                if (i < 94)
                {
                    ranking.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                    ranking.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
                }

                if (i == 94)
                {
                    ranking.Pseudo = Compte.MCompte.Pseudo;
                    ranking.Team = "BELTETIX TRO";
                }

                ranking.Timing = T_Coureur[i]; // Assigner le temps

                // Riders with no time are left out, so the ranking can hold fewer than 95 rows.
                if (ranking.Timing > 0) // Ne pas ajouter si le temps est 0
                {
                    rankings.Add(ranking);
                }
            }

            // Trier les rankings par timing
            int compteur = 0;
            double temps_ref = 0;
            int colorscore = 1;
            // Ascending order puts the fastest time first. That time becomes temps_ref, and every
            // later row shows its gap to it.
            foreach (var sortedRanking in rankings.OrderBy(a => a.Timing))
            {
                double hours, minutes, seconds;
                string Timedecla = "";

                // Calculer le temps formaté
                if (compteur == 0)
                {
                    temps_ref = sortedRanking.Timing;
                    // The leader's time is split into whole units: 3725.4 s gives 1 h, then
                    // (int)125.4 / 60 = 2 m, then (int)(3725.4 - 3720) = 5 s, shown as "1h 2m
                    // 5.0s". Seconds are cast to int, so their single decimal is always 0.
                    hours = (int)(sortedRanking.Timing / 3600);
                    minutes = (int)(sortedRanking.Timing - (hours * 3600)) / 60;
                    seconds = (int)(sortedRanking.Timing - (int)(sortedRanking.Timing / 60) * 60);

                    // The three tests pick the largest non-zero unit to lead with: 125 s gives "2m
                    // 5.0s" and 45 s gives "45.0s".
                    if (hours > 0)
                    {
                        Timedecla = hours.ToString("F0") + "h " + minutes.ToString("F0") + "m " + seconds.ToString("F1") + "s";
                    }

                    if (hours <= 0 && minutes > 0)
                    {
                        Timedecla = minutes.ToString("F0") + "m " + seconds.ToString("F1") + "s";
                    }

                    if (hours <= 0 && minutes <= 0)
                    {
                        Timedecla = seconds.ToString("F1") + "s";
                    }
                }
                else
                {
                    // Later rows format their gap to the leader instead: 3790.0 - 3725.4 = 64.6 s
                    // gives 0 h, 1 m and 4 s, shown with a plus sign as "+1m 4.0s".
                    hours = (int)((sortedRanking.Timing - temps_ref) / 3600);
                    minutes = (int)(sortedRanking.Timing - temps_ref - (hours * 3600)) / 60;
                    seconds = (int)(sortedRanking.Timing - temps_ref - (int)((sortedRanking.Timing - temps_ref) / 60) * 60);

                    if (hours > 0)
                    {
                        Timedecla = hours.ToString("F0") + "h " + minutes.ToString("F0") + "m " + seconds.ToString("F1") + "s";
                    }

                    if (hours <= 0 && minutes > 0)
                    {
                        Timedecla = minutes.ToString("F0") + "m " + seconds.ToString("F1") + "s";
                    }

                    if (hours <= 0 && minutes <= 0)
                    {
                        Timedecla = seconds.ToString("F1") + "s";
                    }
                }

                // Créer un prefab pour le score
                GameObject prefabScore = Instantiate(scoreprefab);
                if (compteur == 0)
                {
                    // Colour 2 marks the row whose pseudo equals the player's, colour 1 all
                    // others. The two compteur branches differ only in the leading "+" on the
                    // time.
                    if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                    {
                        colorscore = 2;
                    }
                    else
                    {
                        colorscore = 1;
                    }
                    // The rank text is the 1-based position in sorted order, so the leader shows
                    // "#1".
                    prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, Timedecla, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);

                }
                else
                {
                    if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                    {
                        colorscore = 2;
                    }
                    else
                    {
                        colorscore = 1;
                    }
                    prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, "+" + Timedecla, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);
                }

                // SetParent keeps the world scale by default, so the local scale is set back to 1
                // afterwards.
                prefabScore.transform.SetParent(scoreParent);
                prefabScore.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

                compteur++;
            }

        }
    }

    /// <summary>
    /// Builds the PD_Coureur ranking under scoreParent_pd with the same rider layout as the time
    /// ranking. Scores are sorted from highest to lowest and shown as plain numbers, with no gap to
    /// the leader.
    /// </summary>
    public void Afficher_PD_Ranking()
    {
        // Activer le panel de classement
        btn_PDRanking.SetActive(true);

        var rankings = new List<Ranking>();

        // Ajouter les bots depuis la liste globale
        for (int i = 0; i < PD_Coureur.Length; i++)
        {
            Ranking ranking = new Ranking();

            if (i < 94)
            {
                ranking.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                ranking.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }

            if (i == 94)
            {
                ranking.Pseudo = Compte.MCompte.Pseudo;
                ranking.Team = "BELTETIX TRO";
            }

            ranking.Timing = PD_Coureur[i];

            // Riders with a score of 0 or less are left out.
            if (ranking.Timing > 0)
            {
                rankings.Add(ranking);
            }
        }

        // Trier les rankings par timing
        int compteur = 0;
        int colorscore = 1;
        // Trier et afficher les rankings
        foreach (var sortedRanking in rankings.OrderByDescending(a => a.Timing).ToArray())
        {
            // The score is shown as it is, e.g. 12, with no unit or formatting.
            string scoreText = sortedRanking.Timing.ToString();

            // Créer un prefab pour le score
            GameObject prefabScore = Instantiate(scoreprefab);
            if (compteur == 0)
            {
                if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                {
                    colorscore = 2;
                }
                else
                {
                    colorscore = 1;
                }
                prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, scoreText, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);
            }
            else
            {
                if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                {
                    colorscore = 2;
                }
                else
                {
                    colorscore = 1;
                }
                prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, scoreText, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);
            }


            prefabScore.transform.SetParent(scoreParent_pd);
            prefabScore.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            compteur++;
        }
    }

    /// <summary>
    /// Builds the G_Coureur ranking under scoreParent_g the same way as Afficher_PD_Ranking,
    /// highest score first.
    /// </summary>
    public void Afficher_Green_Ranking()
    {
        // Activer le panel de classement
        btn_Green_Ranking.SetActive(true);

        var rankings = new List<Ranking>();

        // Ajouter les bots depuis la liste globale
        for (int i = 0; i < G_Coureur.Length; i++)
        {
            Ranking ranking = new Ranking();

            if (i < 94)
            {
                ranking.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                ranking.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }

            if (i == 94)
            {
                ranking.Pseudo = Compte.MCompte.Pseudo;
                ranking.Team = "BELTETIX TRO";
            }

            ranking.Timing = G_Coureur[i];

            if (ranking.Timing > 0)
            {
                rankings.Add(ranking);
            }
        }

        // Trier les rankings par timing
        int compteur = 0;
        int colorscore = 1;
        // Trier et afficher les rankings
        foreach (var sortedRanking in rankings.OrderByDescending(a => a.Timing).ToArray())
        {
            string scoreText = sortedRanking.Timing.ToString();

            // Créer un prefab pour le score
            GameObject prefabScore = Instantiate(scoreprefab);
            if (compteur == 0)
            {
                if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                {
                    colorscore = 2;
                }
                else
                {
                    colorscore = 1;
                }
                prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, scoreText, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);
            }
            else
            {
                if (sortedRanking.Pseudo == Compte.MCompte.Pseudo)
                {
                    colorscore = 2;
                }
                else
                {
                    colorscore = 1;
                }
                prefabScore.GetComponent<Scorescript_Step5>().SetScore(sortedRanking.Pseudo, scoreText, "#" + (compteur + 1).ToString(), sortedRanking.Team, colorscore);
            }

            prefabScore.transform.SetParent(scoreParent_g);
            prefabScore.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            compteur++;
        }
    }

    /// <summary>
    /// Removes every row of the three rankings and hides their panels, so the next display call
    /// starts from an empty list instead of adding rows to the old ones.
    /// </summary>
    public void Cacher_GRanking()
    {
        foreach (Transform item in scoreParent.transform)
        {
            GameObject.Destroy(item.gameObject);
        }

        foreach (Transform item in scoreParent_pd.transform)
        {
            GameObject.Destroy(item.gameObject);
        }

        foreach (Transform item in scoreParent_g.transform)
        {
            GameObject.Destroy(item.gameObject);
        }

        btn_GRanking.SetActive(false);
        btn_PDRanking.SetActive(false);
        btn_Green_Ranking.SetActive(false);

    }





    //OPTIONS

    private void Chargement_Options()
    {
        // Fills the options form from Compte.MCompte; Valider_Options later reads the same fields
        // back.
        input_pseudo.text = Compte.MCompte.Pseudo;
        input_poids.text = Compte.MCompte.Poids_Cycliste.ToString();
        input_ftp.text = Compte.MCompte.FTP.ToString();
        input_cp.text = Compte.MCompte.CP.ToString();
        input_wprime.text = Compte.MCompte.WPRIME.ToString();

        // Only quality levels 0 to 5 are copied into the dropdown; any other value leaves it on
        // its current choice.
        switch (Compte.MCompte.Quality)
        {
            case 0:
                Quality.value = 0;
                break;
            case 1:
                Quality.value = 1;
                break;
            case 2:
                Quality.value = 2;
                break;
            case 3:
                Quality.value = 3;
                break;
            case 4:
                Quality.value = 4;
                break;
            case 5:
                Quality.value = 5;
                break;
        }

        TPS_Attente_D_Slider.value = (float)Compte.MCompte.Tps_attente_depart;

    }

    public void Valider_Options()
    {
        // Only the weight field decides Success. When the weight does not parse as a number,
        // nothing is saved and the scene stays.
        int Success = 1;

        if (Double.TryParse(input_poids.text, out _))
        {
            Success = 1;
        }
        else
        {
            Success = 0;
        }



        if (Success == 1)
        {
            // The weight is clamped by rewriting the field, so 35 becomes 40 and 300 becomes 225.
            // The stored value is then truncated to int, so 72.8 is saved as 72.
            if (double.Parse(input_poids.text) < 40)
            {
                input_poids.text = "40";
            }
            if (double.Parse(input_poids.text) > 225)
            {
                input_poids.text = "225";
            }
        }

        if (Success == 1)
        {
            Compte.MCompte.Pseudo = input_pseudo.text.ToUpper();
            Compte.MCompte.Poids_Cycliste = (int)double.Parse(input_poids.text);

            // FTP and CP accept values from 1 to 600 and otherwise fall back to 50. WPRIME accepts
            // 1 to 50000, with the same fallback.
            if ((int.Parse(input_ftp.text) > 0) && (int.Parse(input_ftp.text) <= 600))
            {
                Compte.MCompte.FTP = int.Parse(input_ftp.text);
            }
            else
            {
                Compte.MCompte.FTP = 50;
            }

            if ((int.Parse(input_cp.text) > 0) && (int.Parse(input_cp.text) <= 600))
            {
                Compte.MCompte.CP = int.Parse(input_cp.text);
            }
            else
            {
                Compte.MCompte.CP = 50;
            }

            if ((int.Parse(input_wprime.text) > 0) && (int.Parse(input_wprime.text) <= 50000))
            {
                Compte.MCompte.WPRIME = int.Parse(input_wprime.text);
            }
            else
            {
                Compte.MCompte.WPRIME = 50f;
            }

            // Quality is stored before Compte.Set_Quality_Settings is called, so the new level is
            // the one applied.
            Compte.MCompte.Quality = Quality.value;
            Compte.Set_Quality_Settings();
            Compte.MCompte.Tps_attente_depart = (int)TPS_Attente_D_Slider.value;


            // StartCoroutine runs the coroutine up to its first yield at once, so the form is
            // filled from the current values before LoadScene is called.
            StartCoroutine(Register_options());

            SceneManager.LoadScene("Menu_Connexion");

        }
    }

    IEnumerator Register_options()
    {
        WWWForm form = new WWWForm();

        form.AddField("login", Compte.login);
        // Sends the text that Changer_Temps_Attente mirrors from the slider, e.g. "15", rather
        // than the stored Tps_attente_depart.
        form.AddField("Tps_attente_depart", tempsdattente.text);
        form.AddField("Pseudo", Compte.MCompte.Pseudo);
        form.AddField("Poids_Cycliste", Compte.MCompte.Poids_Cycliste);
        form.AddField("FTP", Compte.MCompte.FTP);
        form.AddField("CP", Compte.MCompte.CP);
        form.AddField("WPRIME", Compte.MCompte.WPRIME.ToString());
        form.AddField("Quality", Quality.value);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJOptions_v130, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Erreur : ChargementOptions");
            }
            else
            {

                Debug.Log("MAJOptions complete!");
            }
        }
    }

    public void Changer_Temps_Attente(float value)
    {
        // Called with the slider value; the text written here is what Register_options sends as
        // Tps_attente_depart.
        tempsdattente.text = value.ToString();
    }

    public void Envoyer_Logs_Error()
    {
        try
        {
            // Both logs are looked up in persistentDataPath, and each one found is uploaded by its
            // own coroutine.
            string basePath = Application.persistentDataPath;

            string playerLogPath =   Path.Combine(basePath, "Player.log");
            string playerPrevLogPath = Path.Combine(basePath, "Player-prev.log");

            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // Remote names are prefixed with the login and a yyyyMMdd_HHmmss timestamp, so files
            // from separate sends get separate names.
            string playerLogName = Compte.login + "_" + timestamp + "_Player.log";
            string playerPrevLogName = Compte.login + "_" +timestamp + "_Player-prev.log";

            if (File.Exists(playerLogPath))
            {
                StartCoroutine(UploadCoroutine(playerLogPath, playerLogName));
            }
            else
            {
                Debug.LogWarning("Player.log not found at: " + playerLogPath);
            }

            if (File.Exists(playerPrevLogPath))
            {
                StartCoroutine(UploadCoroutine(playerPrevLogPath, playerPrevLogName));
            }
            else
            {
                Debug.LogWarning("Player-prev.log not found at: " + playerPrevLogPath);
            }
        }
        catch (Exception ex)
        {
            // The try covers only building the paths and starting the coroutines; errors during
            // the uploads are handled inside UploadCoroutine.
            Debug.LogError("Error uploading logs: " + ex.Message);
        }
    }

    private IEnumerator UploadCoroutine(string localFilePath, string remoteFileName)
    {
        // The whole log is read into memory and sent as a text/plain field named "file", under the
        // remote name.
        byte[] fileData = File.ReadAllBytes(localFilePath);

        WWWForm form = new WWWForm();
        form.AddBinaryData("file", fileData, remoteFileName, "text/plain");

        UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.uploadUrlErrors, form);

        // Check if credentials are loaded
        if (Data_Obvatro.credentials != null && !string.IsNullOrEmpty(Data_Obvatro.credentials.cle))
        {
            // The bearer token is Data_Obvatro.credentials.cle, which FetchCredentials fills.
            // Without it the upload stops before sending and shows the failure text.
            www.SetRequestHeader("Authorization", "Bearer " + Data_Obvatro.credentials.cle);
        }
        else
        {
            Debug.LogError("Credentials not loaded!");
            text_msg_error.text = "Failed to upload log file. Please try again.";
            yield break;
        }

        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.Success)
        {
            Debug.Log("Upload réussi pour " + remoteFileName + ": " + www.downloadHandler.text);
            // Each log reports on its own, so when both are sent the message left on screen comes
            // from whichever upload finishes last.
            text_msg_error.text = "Log file uploaded successfully!";
        }
        else
        {
            Debug.LogError($"Erreur upload pour {remoteFileName}: {www.responseCode} - {www.error}\n{www.downloadHandler.text}");
            text_msg_error.text = "Failed to upload log file. Please try again.";
        }
    }

    IEnumerator FetchCredentials()
    {
        // The request runs only while XML_IDSECRET is unset; once cle has been stored there, later
        // calls return at once.
        if (Data_Obvatro.XML_IDSECRET == "")
        {
            using (UnityWebRequest request = UnityWebRequest.Get(Data_Obvatro.credentialsUrl))
            {
                yield return request.SendWebRequest();

                if (request.result == UnityWebRequest.Result.Success)
                {
                    // JsonUtility maps the JSON key "cle" onto XmlCredentials.cle.
                    Data_Obvatro.credentials = JsonUtility.FromJson<XmlCredentials>(request.downloadHandler.text);
                    Data_Obvatro.XML_IDSECRET = Data_Obvatro.credentials.cle;
                    Debug.Log("XML credentials loaded successfully!");
                }
                else
                {
                    Debug.LogError("Failed to load XML credentials: " + request.error);
                }
            }
        }
    }
    IEnumerator FetchCredentialsstrv()
    {
        // Fetches only when IDCLIENT and IDSECRET are both empty. The pair is stored only when
        // both fields in the reply are non-empty, so a partial reply leaves them unchanged.
        if (string.IsNullOrEmpty(Data_Obvatro.IDCLIENT) && string.IsNullOrEmpty(Data_Obvatro.IDSECRET))
        {
            WWWForm form = new WWWForm();
            form.AddField("id", 1);
            using (UnityWebRequest request = UnityWebRequest.Post(Data_Obvatro.clients_strava, form))
            {
                yield return request.SendWebRequest();

                if (request.result == UnityWebRequest.Result.Success)
                {
                    // A reply that is not valid JSON is caught here and only logged.
                    try
                    {
                        StravaManager.StravaConfig clientData = JsonUtility.FromJson<StravaManager.StravaConfig>(request.downloadHandler.text);
                        if (!string.IsNullOrEmpty(clientData.client_id) && !string.IsNullOrEmpty(clientData.client_secret))
                        {
                            Data_Obvatro.IDCLIENT = clientData.client_id;
                            Data_Obvatro.IDSECRET = clientData.client_secret;
                            Debug.Log("STRV credentials loaded successfully!");
                        }
                        else
                        {
                            Debug.LogWarning("Identifiants vides reçus dans la réponse JSON.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Erreur lors du parsing JSON : " + ex.Message);
                    }
                }
                else
                {
                    Debug.LogError("Échec de la requête : " + request.error);
                }
            }
        }
    }

    // Les courses en ligne (CheckRaces_MT.php) : un enregistrement par course, séparés par des
    // tabulations, ses champs par des retours à la ligne dans l'ordre de Serialize_Data_Races ; celles
    // en production vont dans Ser_Data_Races, que MettreAJourInfosCourse consulte.
    IEnumerator CheckRaces_MT()
    {
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + "CheckRaces_MT.php", new WWWForm()))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Chargement_Races. Error");
                yield break;
            }
            // Splitting on tabs gives one string per race; the loop skips the last element, the
            // one after the final tab.
            string[] results = www.downloadHandler.text.Split('\t');
            for (int i = 0; i < results.Length - 1; i++)
            {
                // Every field must parse as an int, or int.Parse throws. The ten values map in
                // order, from v[0] as ID_RACE to v[9] as HEIGHTMAP_NUMBER.
                int[] v = results[i].Split('\n').Select(int.Parse).ToArray();
                Serialize_Data_Races race = new Serialize_Data_Races { ID_RACE = v[0], VERSION = v[1], EN_PROD = v[2], ABONNEMENT = v[3], N_TERRAIN = v[4], STAGES = v[5], LEVEL = v[6], POINTS = v[7], WEEK_NUMBER = v[8], HEIGHTMAP_NUMBER = v[9] };
                // Races not in production are dropped. The shared list is not cleared here, so
                // each call appends its results.
                if (race.EN_PROD == 1)
                {
                    Ser_Data_Races.Add(race);
                }
            }
        }
    }

    /// <summary>
    /// JsonUtility needs [Serializable] and a public field to fill cle from the reply in
    /// FetchCredentials.
    /// </summary>
    [Serializable]
    public class XmlCredentials
    {
        public string cle;
    }

}
