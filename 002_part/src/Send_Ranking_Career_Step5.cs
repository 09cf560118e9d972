/*
 * Handles the end of a career-mode stage, from the moment the player crosses the finish line to
 * the move to the results scene or back to the connection menu. Update watches the static race
 * state in Detail_Career_Step5. When the player finishes it writes a GPX file, then either goes
 * straight to the results or runs the rest of the race at ten times speed behind a pop-up until
 * every bot has a time. Every exit path goes through Refresh, which posts power records and race
 * completion, resolves a Strava access token and runs UpdateGameAfterRace. UpdateGameAfterRace
 * builds the standings, saves them through CareerModeStrategy and loads the next stage's data.
 * Shared flags (course_terminee, popupDisplayed, isRaceEnding, IsUpdatingGame, Saveafterquit) stop
 * these coroutines from running twice or in the wrong order.
 */
using System;
using System.Linq;
using System.IO;
using System.Net.Http;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Component placed in the stage scene; it owns the pop-up menu and its button and drives all
/// end-of-stage persistence.
/// </summary>
public class Send_Ranking_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Found or created in Awake, so it is set before Start and before any coroutine uses it.
    /// </summary>
    private CareerModeStrategy careerStrategy;
    [SerializeField] private Text Text_Performance;
    /// <summary>
    /// Pop-up shown while the simulation runs at high speed; hidden in Start and again when the
    /// simulation ends.
    /// </summary>
    [SerializeField] private GameObject menu;
    /// <summary>
    /// Skip button of the pop-up; optional, so every use is null-checked.
    /// </summary>
    [SerializeField] private Button okButton;

    /// <summary>
    /// Strava access token chosen by Refresh; an empty value means Upload_file is not called.
    /// </summary>
    private string Token = "";
    /// <summary>
    /// File name of the last GPX written by Save_Strava_File; Upload_file rebuilds the path from
    /// it, so a GPX must have been saved first.
    /// </summary>
    private string nomdelacourse = "";
    /// <summary>
    /// Set to 1 once the end of the stage has been handled; Refresh passes it on as the
    /// stage-completed flag.
    /// </summary>
    private int course_terminee = 0;
    /// <summary>
    /// Number of Update frames to wait after the player finishes before the simulation pop-up opens
    /// (frames, not seconds).
    /// </summary>
    private int Timing_Fin = 5;
    /// <summary>
    /// Makes sure Update writes the GPX only once when the finish line is crossed.
    /// </summary>
    private int SaveStravaFile = 0;
    /// <summary>
    /// 0 for a normal finish, -1 after quitting without upload, 1 after quitting with upload.
    /// Refresh maps -1 to abandoned and 1 to stage skipped.
    /// </summary>
    private int Saveafterquit = 0;
    /// <summary>
    /// True while UpdateGameAfterRace runs; Refresh checks it so the save cannot be started twice.
    /// </summary>
    private bool IsUpdatingGame = false;
    /// <summary>
    /// True while the high-speed simulation pop-up is open; it also stops HandleRaceEnd from
    /// counting points and the race a second time.
    /// </summary>
    private bool popupDisplayed = false;
    /// <summary>
    /// Blocks Update and Menu_Classement while a race-end coroutine is in progress.
    /// </summary>
    private bool isRaceEnding = false;

    /// <summary>
    /// Resets all state each time the scene starts, because nothing here may carry over from an
    /// earlier stage.
    /// </summary>
    private void Start()
    {
        menu.SetActive(false);
        SaveStravaFile = 0;
        Saveafterquit = 0;
        Token = "";
        nomdelacourse = "";
        Timing_Fin = 5;
        course_terminee = 0;
        popupDisplayed = false;
        IsUpdatingGame = false;

        if (okButton != null)
        {
            // The button stays disabled until HandleRaceEnd opens the simulation pop-up.
            okButton.interactable = false;
            // Skipping the simulation takes the same path as a direct finish: Menu_Classement then
            // HandleRaceEnd(false).
            okButton.onClick.AddListener(() => Menu_Classement());
        }
    }

    private void Awake()
    {
        Debug.Log($"Awake Send_Ranking_Career_Step5 : Scene={SceneManager.GetActiveScene().name}, GameObject={gameObject.name}");
        // Reuses an existing strategy in the scene if there is one; otherwise it creates a fresh
        // GameObject holding one, so careerStrategy is not null afterwards.
        careerStrategy = FindObjectOfType<CareerModeStrategy>();
        if (careerStrategy == null)
        {
            Debug.LogWarning("CareerModeStrategy non trouvé, création d'une nouvelle instance.");
            GameObject go = new GameObject("CareerModeStrategy");
            careerStrategy = go.AddComponent<CareerModeStrategy>();
        }
    }

    private void OnDestroy()
    {
        Debug.Log($"Send_Ranking_Career_Step5 détruit, IsUpdatingGame={IsUpdatingGame}, Scene={SceneManager.GetActiveScene().name}");
    }

    /// <summary>
    /// Runs two independent checks each frame: the first reacts to the player finishing, the second
    /// waits for the simulation to bring in all bots.
    /// </summary>
    private void Update()
    {
        // Triggers only after the player has crossed the line, only once (course_terminee), and
        // not while a race-end coroutine is running.
        if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 1 && course_terminee == 0 && !isRaceEnding)
        {
            if (SaveStravaFile == 0)
            {
                Save_Strava_File();
                SaveStravaFile = 1;
            }

            // Check if player is last
            bool playerIsLast = true;
            // Indices 0 to 93 are bots and 94 is the player. A time of 0 means that bot has not
            // finished, so a single zero means someone is still behind the player.
            for (int i = 0; i < 94; i++)
            {
                if (Detail_Career_Step5.Classement_Etape[i] == 0f)
                {
                    playerIsLast = false;
                    break;
                }
            }

            // With every bot already home there is nothing to simulate, so HandleRaceEnd(false)
            // assigns results and leaves at once.
            if (playerIsLast)
            {
                // Player is last: go down the path to classement without pop-up
                Debug.Log("Joueur est dernier, passage direct au classement.");
                course_terminee = 1;
                isRaceEnding = true;
                StartCoroutine(HandleRaceEnd(false));
            }
            else if (!popupDisplayed && Timing_Fin > 0)
            {
                // Counts down one per frame; with the start value of 5 the simulation opens on the
                // fifth frame after the finish.
                Timing_Fin--;
                if (Timing_Fin <= 0)
                {
                    course_terminee = 1;
                    isRaceEnding = true;
                    StartCoroutine(HandleRaceEnd(true));
                }
            }
        }

        // Simulation phase: the pop-up is open and HandleRaceEnd has cleared isRaceEnding, so this
        // block polls until every bot has a stage time.
        if (course_terminee == 1 && popupDisplayed && !isRaceEnding)
        {
            bool shouldGoToClassement = true;
            for (int i = 0; i < 94; i++)
            {
                if (Detail_Career_Step5.Classement_Etape[i] == 0f)
                {
                    shouldGoToClassement = false;
                    break;
                }
            }

            if (shouldGoToClassement)
            {
                Debug.Log("Tous les bots ont terminé, passage automatique au classement.");
                isRaceEnding = true;
                // isRaceEnding is set first so this check cannot start the coroutine again on
                // later frames.
                StartCoroutine(EndSimulationAndGoToClassement());
            }
        }
    }

    /// <summary>
    /// Ends the stage in one of two ways. With launchSimulation it credits points, then opens the
    /// pop-up and speeds up time and returns at once. Without it, it fills missing points, saves
    /// and loads the results scene.
    /// </summary>
    private IEnumerator HandleRaceEnd(bool launchSimulation)
    {
        Debug.Log($"Fin de la course détectée, launchSimulation={launchSimulation}");

        // Set again here because Menu_Classement also enters this method.
        course_terminee = 1;
        // The skip button comes back here after the simulation pop-up, whose opening already
        // counted the points and the race.
        if (Detail_Career_Step5.Distance_Parcourue_Cyclist > 0 && !popupDisplayed)
        {
            Compte.MCompte.Points += Detail_Career_Step5.Points_gagnes;
        }
        // Keeps CP5_Test at least as high as CP5_Max; for example Max 320 and Test 300 leave Test
        // at 320.
        if (Compte.MCompte.CP5_Max > Compte.MCompte.CP5_Test)
        {
            Compte.MCompte.CP5_Test = Compte.MCompte.CP5_Max;
        }
        if (!popupDisplayed)
        {
            Compte.MCompte.Compteur_Course++;
        }

        if (launchSimulation)
        {
            Debug.Log("Lancement de la simulation à vitesse x10");
            // Speeds the whole game tenfold so the bots finish quickly. Every path out of this
            // class resets it to 1.
            Time.timeScale = 10.0f;
            // From here on Update's second block waits for all bots to finish, and a later
            // HandleRaceEnd call skips the point and race counters.
            popupDisplayed = true;
            menu.SetActive(true);
            Text_Performance.text = "Good job! Simulation in progress...";
            if (okButton != null)
            {
                okButton.interactable = true;
                Debug.Log("Bouton Skip Simulation activé.");
            }
        }
        else
        {
            // Must run before Refresh so the intermediate sprint and mountain tables are complete
            // when UpdateGameAfterRace awards their points.
            AssignerPointsAndTimes();
            yield return StartCoroutine(Refresh());

            Debug.Log("Passage direct à Resultats_Career_Step5 sans pop-up.");
            // The stage times are stored as strings under "Ranking" for the results scene to read.
            string[] rankingStrings = Detail_Career_Step5.Classement_Etape.Select(x => x.ToString()).ToArray();
            PlayerPrefsX.SetStringArray("Ranking", rankingStrings);
            Time.timeScale = 1f;
            SceneManager.LoadScene("Resultats_Career_Step5");
        }
        // In the simulation branch nothing above yields, so this runs in the same frame and frees
        // Update to watch for the end of the simulation.
        isRaceEnding = false; // Allow Update to continue
    }

    /// <summary>
    /// Called when the simulation has brought every bot home. It restores normal speed and closes
    /// the pop-up, then saves and loads the results, like the direct path but without
    /// AssignerPointsAndTimes.
    /// </summary>
    private IEnumerator EndSimulationAndGoToClassement()
    {
        Time.timeScale = 1f;
        Debug.Log("Simulation terminée, réinitialisation de Time.timeScale à 1.");

        // Clearing this stops Update's second block from firing again while the save is running.
        popupDisplayed = false;
        menu.SetActive(false);
        if (okButton != null)
        {
            okButton.interactable = false;
            Debug.Log("Bouton Skip Simulation désactivé.");
        }

        // Waits for the whole save, including the next-stage download, before the scene changes.
        yield return StartCoroutine(Refresh());
        Debug.Log("Passage automatique à Resultats_Career_Step5 après fin de simulation.");
        string[] rankingStrings = Detail_Career_Step5.Classement_Etape.Select(x => x.ToString()).ToArray();
        PlayerPrefsX.SetStringArray("Ranking", rankingStrings);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Resultats_Career_Step5");
    }

    /// <summary>
    /// Shared save sequence for every exit. It posts power records, then the race end, then
    /// resolves a Strava token, then runs UpdateGameAfterRace. Each token failure still runs the
    /// save but skips the upload.
    /// </summary>
    private IEnumerator Refresh()
    {
        Debug.Log($"Refresh appelé : course_terminee={course_terminee}, Saveafterquit={Saveafterquit}, IsUpdatingGame={IsUpdatingGame}, Scene={SceneManager.GetActiveScene().name}");

        // A save already in progress wins; this call does nothing rather than write the career
        // file twice.
        if (IsUpdatingGame)
        {
            Debug.LogWarning("Refresh ignoré : UpdateGameAfterRace déjà en cours.");
            yield break;
        }

        yield return StartCoroutine(Enregistrer_CP());
        yield return StartCoroutine(MAJRACE_END_Race());

        string login = Compte.login;
        // Without a login no token can be fetched, so the game state is saved and no upload is
        // attempted.
        if (string.IsNullOrEmpty(login))
        {
            Debug.LogWarning("Login vide, lancement UpdateGameAfterRace sans tokens.");
            // The flags come from the shared fields: stage completed when course_terminee is 1,
            // abandoned when Saveafterquit is -1, skipped when it is 1.
            yield return StartCoroutine(UpdateGameAfterRace(course_terminee == 1, Saveafterquit == -1, Saveafterquit == 1));
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("login", login);
        Debug.Log($"Envoi requête pour tokens : login={login}");
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_GET_TOKENS, form))
        {
            // Timeout in seconds; a timeout counts as a failed request and falls back to saving
            // without an upload.
            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Échec de la récupération des tokens : " + www.error);
                yield return StartCoroutine(UpdateGameAfterRace(course_terminee == 1, Saveafterquit == -1, Saveafterquit == 1));
                yield break;
            }

            string jsonResponse = www.downloadHandler.text;
            Debug.Log("Réponse tokens reçue.");
            // JsonUtility fills TokensResponse by matching field names, so the server's JSON keys
            // must be Token, Refresh and Expire.
            TokensResponse tokensData = JsonUtility.FromJson<TokensResponse>(jsonResponse);

            // A refresh token is required even if the access token is still valid.
            if (tokensData == null || string.IsNullOrEmpty(tokensData.Refresh))
            {
                Debug.LogWarning("Aucun token trouvé pour l'utilisateur.");
                yield return StartCoroutine(UpdateGameAfterRace(course_terminee == 1, Saveafterquit == -1, Saveafterquit == 1));
                yield break;
            }

            long nowUnix = DateTimeOffset.Now.ToUnixTimeSeconds();
            // Expire is a Unix time in seconds; the access token counts as expired at exactly that
            // second or later.
            if (tokensData.Expire <= nowUnix)
            {
                Debug.Log("Token d'accès expiré, rafraîchissement...");
                bool success = false;
                string message = "";
                string newAccessToken = "";
                string newRefreshToken = "";
                long newExpiresAt = 0;

                // The callback copies the results into locals because a coroutine cannot return
                // values; they are read once RefreshToken has finished.
                yield return StartCoroutine(StravaManager.Instance.RefreshToken(tokensData.Refresh, (s, m, a, r, e) =>
                {
                    success = s;
                    message = m;
                    newAccessToken = a;
                    newRefreshToken = r;
                    newExpiresAt = e;
                }));

                if (success)
                {
                    Debug.Log("Token rafraîchi : " + message);
                    Token = newAccessToken;
                    // The new token set is written back to the server so later sessions start from
                    // it.
                    yield return StartCoroutine(UpdateTokensInDatabase(newAccessToken, newRefreshToken, newExpiresAt));
                }
                else
                {
                    Debug.LogError("Échec du rafraîchissement du token : " + message);
                    // An empty token means no upload further down; the save itself still goes
                    // ahead.
                    Token = "";
                }
            }
            else
            {
                Debug.Log("Token d'accès encore valide.");
                Token = tokensData.Token;
            }
        }

        Debug.Log("Lancement UpdateGameAfterRace après gestion des tokens.");
        yield return StartCoroutine(UpdateGameAfterRace(course_terminee == 1, Saveafterquit == -1, Saveafterquit == 1));
        // No upload after a quit without saving (-1). Upload_file is async void, so Refresh goes
        // on without waiting for the upload to finish.
        if (!string.IsNullOrEmpty(Token) && Saveafterquit != -1)
        {
            Debug.Log("Upload des résultats sur Strava.");
            Upload_file();
        }
    }

    /// <summary>
    /// Works out the new general, mountain and sprint standings from the stage results. It saves
    /// them, moves the game to the next stage and fetches that stage's data and course. Every
    /// failure after the first save steps NumEtape back and saves again.
    /// </summary>
    private IEnumerator UpdateGameAfterRace(bool isStageCompleted = false, bool isAbandoned = false, bool isStageSkipped = false)
    {
        // Cleared on every exit path below so Refresh is not blocked for good.
        IsUpdatingGame = true;
        Debug.Log($"Début UpdateGameAfterRace : currentGameId={Menu_Connexion_MT_Career.currentGameId}, isStageCompleted={isStageCompleted}, isAbandoned={isAbandoned}, isStageSkipped={isStageSkipped}, Scene={SceneManager.GetActiveScene().name}");

        // A missing game id ends the method quietly, before any of the error checks that follow.
        if (string.IsNullOrEmpty(Menu_Connexion_MT_Career.currentGameId))
        {
            Debug.Log("currentGameId vide : Skip de la sauvegarde (probablement une course à 1 étape).");
            IsUpdatingGame = false;
            yield break;
        }

        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("GameObject désactivé au début de UpdateGameAfterRace !");
            IsUpdatingGame = false;
            yield break;
        }
        if (careerStrategy == null)
        {
            Debug.LogError("careerStrategy est null dans UpdateGameAfterRace !");
            IsUpdatingGame = false;
            yield break;
        }
        if (string.IsNullOrEmpty(Menu_Connexion_MT_Career.currentGameId))
        {
            Debug.LogError("currentGameId est vide dans UpdateGameAfterRace !");
            IsUpdatingGame = false;
            yield break;
        }
        if (Menu_Connexion_MT_Career.T_Coureur == null)
        {
            Debug.LogError("T_Coureur est null dans UpdateGameAfterRace !");
            IsUpdatingGame = false;
            yield break;
        }

        Debug.Log("Chargement de career_central.xml");
        // Returns null on failure; the game entry is then looked up by the id chosen at
        // connection.
        CareerModeStrategy.CareerCentral central = careerStrategy.LoadCentralFile();
        if (central == null)
        {
            Debug.LogError("Échec du chargement de career_central.xml !");
            IsUpdatingGame = false;
            yield break;
        }

        CareerModeStrategy.CareerGame game = central.Games.FirstOrDefault(g => g.Id == Menu_Connexion_MT_Career.currentGameId);
        if (game == null)
        {
            Debug.LogError($"Partie {Menu_Connexion_MT_Career.currentGameId} non trouvée dans career_central.xml");
            IsUpdatingGame = false;
            yield break;
        }

        // Fresh lists, rebuilt in full from the static arrays each time rather than loaded from
        // the file.
        CareerModeStrategy.CareerGameData gameData = new CareerModeStrategy.CareerGameData
        {
            GeneralClassification = new System.Collections.Generic.List<CareerModeStrategy.RiderTime>(),
            MountainClassification = new System.Collections.Generic.List<CareerModeStrategy.RiderPoints>(),
            SprintClassification = new System.Collections.Generic.List<CareerModeStrategy.RiderPoints>()
        };

        Debug.Log("Initialisation des classements");
        // Index i becomes rider Id i + 1, so index 94 is the player, Id 95. All three arrays must
        // hold at least 95 entries.
        for (int i = 0; i < 95; i++)
        {
            gameData.GeneralClassification.Add(new CareerModeStrategy.RiderTime { Id = i + 1, Time = Menu_Connexion_MT_Career.T_Coureur[i] });
            gameData.MountainClassification.Add(new CareerModeStrategy.RiderPoints { Id = i + 1, Points = Menu_Connexion_MT_Career.PD_Coureur[i] });
            gameData.SprintClassification.Add(new CareerModeStrategy.RiderPoints { Id = i + 1, Points = Menu_Connexion_MT_Career.G_Coureur[i] });
        }

        Debug.Log("Mise à jour des points de sprint et montagne");
        // Each of the six intermediate lines keeps its top 10; a negative entry marks an empty
        // place. Place i earns the line's base points minus 2·i; with a base of 20, first gets 20
        // and fourth (i = 3) gets 14.
        for (int i = 0; i < 10; i++)
        {
            if (Detail_Career_Step5.Classement_G1[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_G1[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 - (i * 2);
                // The static array and the matching list entry both get the same points, so they
                // stay equal; times, by contrast, are synced from the list later.
                Menu_Connexion_MT_Career.G_Coureur[botId] += points;
                gameData.SprintClassification[botId].Points += points;
            }
            if (Detail_Career_Step5.Classement_G2[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_G2[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 - (i * 2);
                Menu_Connexion_MT_Career.G_Coureur[botId] += points;
                gameData.SprintClassification[botId].Points += points;
            }
            if (Detail_Career_Step5.Classement_G3[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_G3[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 - (i * 2);
                Menu_Connexion_MT_Career.G_Coureur[botId] += points;
                gameData.SprintClassification[botId].Points += points;
            }
            if (Detail_Career_Step5.Classement_PD1[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_PD1[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 - (i * 2);
                Menu_Connexion_MT_Career.PD_Coureur[botId] += points;
                gameData.MountainClassification[botId].Points += points;
            }
            if (Detail_Career_Step5.Classement_PD2[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_PD2[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 - (i * 2);
                Menu_Connexion_MT_Career.PD_Coureur[botId] += points;
                gameData.MountainClassification[botId].Points += points;
            }
            if (Detail_Career_Step5.Classement_PD3[i] >= 0)
            {
                int botId = Detail_Career_Step5.Classement_PD3[i];
                int points = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 - (i * 2);
                Menu_Connexion_MT_Career.PD_Coureur[botId] += points;
                gameData.MountainClassification[botId].Points += points;
            }
        }

        // Penalty for the player only: 180 seconds on the general time and 30 points off each
        // points classification.
        if (isAbandoned || isStageSkipped)
        {
            Debug.Log("Application des pénalités pour abandon ou saut d'étape");
            // This time is overwritten by the sync loop below. The net effect is still one 180 s
            // penalty, because the list entry was copied before this change and gets its own +180:
            // 3600 becomes 3780.
            Menu_Connexion_MT_Career.T_Coureur[94] += 180f;
            Menu_Connexion_MT_Career.G_Coureur[94] -= 30;
            Menu_Connexion_MT_Career.PD_Coureur[94] -= 30;
            gameData.GeneralClassification[94].Time += 180f;
            gameData.SprintClassification[94].Points -= 30;
            gameData.MountainClassification[94].Points -= 30;
        }

        // Stage times count only for a normal finish; an abandoned or skipped stage adds none.
        if (!isAbandoned && !isStageSkipped && isStageCompleted)
        {
            Debug.Log("Mise à jour des temps d'étape");
            for (int i = 0; i < 95; i++)
            {
                gameData.GeneralClassification[i].Time += Detail_Career_Step5.Classement_Etape[i];
                if (i == 94)
                {
                    Debug.Log($"Temps cumulé joueur (ID 95) : {gameData.GeneralClassification[i].Time}");
                }
            }
        }

        Debug.Log("Synchronisation des classements avec Menu_Connexion_MT_Career");
        // Copies the updated general times back so the static state matches what is saved.
        for (int i = 0; i < 95; i++)
        {
            Menu_Connexion_MT_Career.T_Coureur[i] = gameData.GeneralClassification[i].Time;
        }

        Debug.Log("Sauvegarde initiale des classements et de l'état actuel.");
        // First save of the standings with the stage number not yet advanced, so they are on disk
        // even if a later step fails.
        careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, false, game.GameFileName);

        if (isStageCompleted)
        {
            Debug.Log("Étape terminée, incrémentation de NumEtape.");
            // Advances only when the stage really ended; a quit before the finish leaves the stage
            // number unchanged.
            game.NumEtape++;
        }

        // The race is over once the counter passes the number of stages: with NbStep 3, finishing
        // stage 3 gives NumEtape 4, which is above 3.
        bool isRaceCompleted = game.NumEtape > game.NbStep;
        if (isRaceCompleted)
        {
            game.IsCompleted = true;
            Debug.Log($"Course entière {game.RaceName} terminée (NumEtape={game.NumEtape}, NbStep={game.NbStep}).");
        }
        else
        {
            game.IsCompleted = false;
            Debug.Log($"Course non terminée, prochaine étape : NumEtape={game.NumEtape}, NbStep={game.NbStep}");
        }

        Debug.Log($"Incrémentation de NumEtape : {game.NumEtape}/{game.NbStep}, isRaceCompleted={isRaceCompleted}");
        careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);

        // Next-stage data is fetched only when another stage follows and the player finished
        // normally.
        if (!isRaceCompleted && !isAbandoned && !isStageSkipped)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("GameObject désactivé avant la requête réseau !");
                // Steps the stage back and saves again, so the stored game points at the stage
                // just ridden rather than one whose data was never loaded.
                game.NumEtape--;
                careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                IsUpdatingGame = false;
                yield break;
            }

            WWWForm form = new WWWForm();
            form.AddField("num_course", game.NumCourse);
            form.AddField("num_etape", game.NumEtape);
            Debug.Log($"Avant requête réseau : NumEtape={game.NumEtape}, Scene={SceneManager.GetActiveScene().name}");

            // Up to three attempts, one second apart, each with a 10-second timeout.
            int maxRetries = 3;
            string[] data = null;
            for (int i = 0; i < maxRetries; i++)
            {
                Debug.Log($"Tentative {i + 1}/{maxRetries} pour charger l'étape suivante : num_course={game.NumCourse}, num_etape={game.NumEtape}");
                using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCareerStage, form))
                {
                    www.timeout = 10;
                    yield return www.SendWebRequest();

                    if (www.result == UnityWebRequest.Result.Success)
                    {
                        // An empty answer counts as final and is not retried.
                        if (string.IsNullOrEmpty(www.downloadHandler.text))
                        {
                            Debug.LogError("Réponse du serveur vide.");
                            game.NumEtape--;
                            careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                            IsUpdatingGame = false;
                            yield break;
                        }
                        // The answer is tab-separated; the code reads fields 0, 1, 4, 5 and 7, so
                        // at least 8 fields are needed.
                        data = www.downloadHandler.text.Split('\t');
                        Debug.Log($"Réponse du serveur : {string.Join(", ", data)}");
                        break;
                    }
                    else
                    {
                        Debug.LogWarning($"Échec de la tentative {i + 1} : {www.error}");
                        if (i == maxRetries - 1)
                        {
                            Debug.LogError($"Échec du chargement de l'étape suivante après {maxRetries} tentatives : {www.error}, Response: {www.downloadHandler.text}");
                            game.NumEtape--;
                            careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                            IsUpdatingGame = false;
                            yield break;
                        }
                        yield return new WaitForSeconds(1);
                    }
                }
            }

            if (data == null || data.Length < 8)
            {
                Debug.LogError("Données de l'étape suivante incomplètes ou non reçues.");
                game.NumEtape--;
                careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                IsUpdatingGame = false;
                yield break;
            }

            // int.Parse throws on a non-numeric field; the catch then treats it like any other
            // failed load and steps the stage back.
            try
            {
                game.IdCrace = int.Parse(data[0]);
                game.IdParcours = int.Parse(data[1]);
                game.RaceName = data[4];
                game.StageName = data[5];
                Menu_Connexion_MT_Career.ID_CRACE = game.IdCrace;
                Menu_Connexion_MT_Career.ID_PARCOURS = game.IdParcours;
                Menu_Connexion_MT_Career.NAME_RACE = game.RaceName;
                Menu_Connexion_MT_Career.NAME_ETAPE = game.StageName;
                Menu_Connexion_MT_Career.need_abo = int.Parse(data[7]);
                Debug.Log($"Étape suivante chargée : {game.RaceName}, Étape {game.NumEtape}, NumCourse={game.NumCourse}, ID_CRACE={game.IdCrace}, ID_PARCOURS={game.IdParcours}");
            }
            catch (System.Exception e)
            {
                Debug.LogError($"Erreur lors du parsing des données de l'étape suivante : {e.Message}");
                game.NumEtape--;
                careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                IsUpdatingGame = false;
                yield break;
            }

            // Checked again because the object may have been deactivated during the network wait.
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("GameObject désactivé avant le chargement du parcours !");
                game.NumEtape--;
                careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                IsUpdatingGame = false;
                yield break;
            }

            // Course files are kept as <IdParcours>.xml under the Parcours folder next to the game
            // data; the folder is created if missing.
            string parcoursPath = Application.dataPath + "/Parcours";
            if (!Directory.Exists(parcoursPath))
            {
                Directory.CreateDirectory(parcoursPath);
            }
            string xmlPath = Path.Combine(parcoursPath, $"{game.IdParcours}.xml");

            Serialize_Parcours parcours = null;
            LoadAndSave LAndS = new LoadAndSave();
            Debug.Log("Chargement du parcours");
            // A file already on disk is used without downloading again; only the first course in
            // the loaded list is used.
            if (File.Exists(xmlPath))
            {
                List<Serialize_Parcours> parcoursList = LAndS.Charger_Parcours(xmlPath);
                if (parcoursList != null && parcoursList.Count > 0)
                {
                    parcours = parcoursList[0];
                    Debug.Log($"Parcours chargé depuis {xmlPath}: Type_Etape={parcours.Type_Etape}, Distance={parcours.Distance_Off}, Elevation={parcours.D_Plus}");
                }
            }
            else
            {
                Debug.Log($"XML non trouvé pour ID_PARCOURS={game.IdParcours}, lancement du téléchargement");
                // Yielding the download's enumerator directly makes this coroutine wait for it;
                // afterwards the file is checked for again.
                yield return CareerUtils.DownloadRaceXML(game.IdParcours, Data_Obvatro.Serveur, parcoursPath);
                if (File.Exists(xmlPath))
                {
                    List<Serialize_Parcours> parcoursList = LAndS.Charger_Parcours(xmlPath);
                    if (parcoursList != null && parcoursList.Count > 0)
                    {
                        parcours = parcoursList[0];
                        Debug.Log($"Parcours téléchargé et chargé : Type_Etape={parcours.Type_Etape}, Distance={parcours.Distance_Off}, Elevation={parcours.D_Plus}");
                    }
                }
            }

            if (parcours == null)
            {
                Debug.LogError($"Échec du chargement du parcours pour ID_PARCOURS={game.IdParcours}");
                game.NumEtape--;
                careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
                IsUpdatingGame = false;
                yield break;
            }

            game.TypeEtape = parcours.Type_Etape;
            game.Distance = parcours.Distance_Off;
            game.Elevation = parcours.D_Plus;
            // Average gradient in percent, D_Plus over Distance_Off times 100: 500 and 10000 give
            // 5. A zero distance gives 0 instead of a division by zero.
            float slope = parcours.Distance_Off > 0 ? (float)parcours.D_Plus / parcours.Distance_Off * 100f : 0f;
            game.Slope = slope;
            // The steepest value in the course's percentage series is stored as the stage's
            // maximum gradient.
            game.MaxSlope = (float)parcours.Pourcent.Max();
            Debug.Log($"Calcul de Slope : D_Plus={parcours.D_Plus}, Distance_Off={parcours.Distance_Off}, Slope={slope}");
            Debug.Log($"Avant sauvegarde finale : StageName={game.StageName}, TypeEtape={game.TypeEtape}, Distance={game.Distance}, Elevation={game.Elevation}, Slope={game.Slope}, MaxSlope={game.MaxSlope}");
        }

        Debug.Log("Sauvegarde finale avec les informations de l'étape suivante.");
        // Final save with the next stage's details. For a finished race, an abandon or a skip, it
        // saves the same data as the second save.
        careerStrategy.UpdateGame(Menu_Connexion_MT_Career.currentGameId, game, gameData, isRaceCompleted, game.GameFileName);
        // The leader is the smallest cumulative time in the list.
        Debug.Log($"Sauvegarde GeneralClassification : PlayerTime (ID 95)={gameData.GeneralClassification[94].Time}, LeaderTime={gameData.GeneralClassification.OrderBy(r => r.Time).First().Time}");

        IsUpdatingGame = false;
        yield return null;
    }

    /// <summary>
    /// Posts the account's critical-power records for every duration to the server. A failure is
    /// only logged and does not stop Refresh.
    /// </summary>
    private IEnumerator Enregistrer_CP()
    {
        Debug.Log("Enregistrement des CP dans la base.");
        // Same CP5 rule as in HandleRaceEnd; repeated here because the quit paths reach Refresh
        // without going through HandleRaceEnd.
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

        // No timeout is set, so Refresh waits for as long as this request takes.
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJCP, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("MAJCP. Error: " + www.error);
            }
            else
            {
                Debug.Log("MAJCP complete!");
            }
        }
    }

    /// <summary>
    /// Reports the end of the race to the server, using the course id from the connection menu.
    /// Failures are only logged.
    /// </summary>
    private IEnumerator MAJRACE_END_Race()
    {
        Debug.Log("Mise à jour de la course via MAJRACE_END_TRAINING.");
        WWWForm form = new WWWForm();
        form.AddField("id_race", Menu_Connexion_MT_Career.parcours);
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJRACE_END_TRAINING, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("MAJRACE_END_TRAINING. Error: " + www.error);
            }
            else
            {
                Debug.Log("MAJRACE_END_TRAINING complete!");
            }
        }
    }

    /// <summary>
    /// UI entry point for quitting without an upload. It writes a GPX file, saves the stage as
    /// abandoned (with its penalty) and returns to the connection menu.
    /// </summary>
    public void Menu_Connexion_Sans_Enregistrement_Activite()
    {
        Debug.Log("Quitter sans enregistrer sur Strava.");
        // Must be set before Refresh runs: it selects the abandoned branch and blocks the upload.
        Saveafterquit = -1;
        Only_GPX_File();
        StartCoroutine(QuitWithoutStrava(() => Debug.Log("QuitWithoutStrava terminé")));
    }

    /// <summary>
    /// The optional callback runs after LoadScene is called.
    /// </summary>
    private IEnumerator QuitWithoutStrava(System.Action onComplete = null)
    {
        yield return StartCoroutine(Refresh());
        SceneManager.LoadScene("Menu_Connexion");
        onComplete?.Invoke();
    }

    /// <summary>
    /// UI entry point for quitting with an upload. It writes a fresh GPX, saves the stage as
    /// skipped (with the same penalty) and uploads it if a token is found.
    /// </summary>
    public void Menu_Connexion_Avec_Enregistrement_Activite()
    {
        Debug.Log("Quitter avec enregistrement sur Strava.");
        Saveafterquit = 1;
        // Writes a new file with a new timestamp and updates nomdelacourse, so the upload sends
        // this file rather than the one saved at the finish line.
        Save_Strava_File();
        StartCoroutine(QuitWithStrava());
    }

    private IEnumerator QuitWithStrava()
    {
        yield return StartCoroutine(Refresh());
        Debug.Log("Chargement de Menu_Connexion après abandon avec Strava.");
        SceneManager.LoadScene("Menu_Connexion");
    }

    /// <summary>
    /// Handler for the pop-up's skip button. It ends the simulation early and takes the direct path
    /// to the results.
    /// </summary>
    public void Menu_Classement()
    {
        // Ignored while another race-end coroutine is running, so repeated clicks or a
        // simultaneous automatic end cannot load the results twice.
        if (isRaceEnding)
        {
            Debug.LogWarning("Menu_Classement ignoré : fin de course déjà en cours de traitement.");
            return;
        }

        Time.timeScale = 1f;
        Debug.Log("Simulation sautée, réinitialisation de Time.timeScale à 1.");
        course_terminee = 1;
        isRaceEnding = true;
        // popupDisplayed stays true here, so HandleRaceEnd does not add the points or the race
        // count a second time.
        StartCoroutine(HandleRaceEnd(false));
    }

    /// <summary>
    /// Closes the stage for bots that have no time yet. The furthest along among them take the
    /// places still free in the last sprint and mountain tables, so these tables can be complete
    /// before points are awarded.
    /// </summary>
    private void AssignerPointsAndTimes()
    {
        // Handle unfinished bots (G3 and PD3)
        BotProgress[] unfinishedBots = new BotProgress[95];
        int numUnfinishedBots = 0;

        // Bots only; the player at index 94 is left out.
        for (int i = 0; i <= 93; i++)
        {
            if (Detail_Career_Step5.Classement_Etape[i] == 0f)
            {
                Detail_Career_Step5.Finish_bots(i);
                Detail_Career_Step5.List_Data_Bots_Peloton[i].Ligne_F_Passee = 1;
                // The waypoint index is read after Finish_bots has been called for this bot.
                unfinishedBots[numUnfinishedBots] = new BotProgress { botId = i, waypointIndex = Detail_Career_Step5.List_Data_Bots_Peloton[i].waypoinIndex };
                numUnfinishedBots++;
            }
        }

        // Sorts only the filled part of the array, with the highest waypoint index first, meaning
        // furthest along the course.
        System.Array.Sort(unfinishedBots, 0, numUnfinishedBots, System.Collections.Generic.Comparer<BotProgress>.Create(
            (a, b) => b.waypointIndex.CompareTo(a.waypointIndex)));

        // At most 9 bots are considered, however many are unfinished.
        int maxUnfinished = System.Math.Min(9, numUnfinishedBots);

        for (int i = 0; i < maxUnfinished; i++)
        {
            int botId = unfinishedBots[i].botId;
            // Places are filled from the next free index up to the 10-place limit, and only if
            // that line awards points. With index_g3 at 7 and five unfinished bots, the three
            // furthest take places 7, 8 and 9.
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons.Count > 0 && Detail_Career_Step5.index_g3 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 > 0)
                {
                    Detail_Career_Step5.Classement_G3[Detail_Career_Step5.index_g3] = botId;
                    Detail_Career_Step5.index_g3++;
                }
            }
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons.Count > 0 && Detail_Career_Step5.index_pd3 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 > 0)
                {
                    Detail_Career_Step5.Classement_PD3[Detail_Career_Step5.index_pd3] = botId;
                    Detail_Career_Step5.index_pd3++;
                }
            }
        }
    }

    /// <summary>
    /// Writes the recorded track points as a GPX 1.1 file with power, heart rate and cadence in
    /// each point's extensions. It stores the file name for Upload_file.
    /// </summary>
    private void Save_Strava_File()
    {
        Debug.Log("Sauvegarde du fichier GPX pour Strava.");
        XNamespace ns = "http://www.topografix.com/GPX/1/1";
        XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        // One trkpt per entry in Detail_Career_Step5.strava; an empty list still gives a valid
        // file with an empty segment.
        XDocument xdoc = new XDocument(
            new XDeclaration("1.0", "UTF-8", "no"),
            new XElement(ns + "gpx",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XAttribute(xsi + "schemaLocation", "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd"),
                new XAttribute("creator", "Obvatro Cycling"),
                new XAttribute("version", "1.1"),
                new XElement(ns + "trk",
                    new XElement(ns + "name", "Training"),
                    new XElement(ns + "type", 17),
                    new XElement(ns + "trkseg",
                        from c in Detail_Career_Step5.strava
                        select new XElement(ns + "trkpt",
                            new XAttribute("lon", c.longitude),
                            new XAttribute("lat", c.lattitude),
                            new XElement(ns + "ele", c.altitude),
                            new XElement(ns + "time", c.time),
                            new XElement(ns + "extensions",
                                new XElement(ns + "power", c.power),
                                new XElement(ns + "TrackPointExtension",
                                    new XElement(ns + "hr", c.hr),
                                    new XElement(ns + "cad", c.cad)
                                )
                            )
                        )
                    )
                )
            )
        );

        string path = Application.dataPath;
        // The file name uses the time to the second, so a second save in the same second writes to
        // the same file.
        nomdelacourse = "Career" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".gpx";
        string folderPath = Path.Combine(path, "Strava");
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        string filePath = Path.Combine(folderPath, nomdelacourse);
        xdoc.Save(filePath);
        Debug.Log("Fichier GPX sauvegardé : " + filePath);
    }

    /// <summary>
    /// Used by the quit-without-upload path; it writes the same GPX file, which is then not
    /// uploaded.
    /// </summary>
    private void Only_GPX_File()
    {
        Debug.Log("Sauvegarde du fichier GPX sans envoi à Strava.");
        Save_Strava_File();
    }

    /// <summary>
    /// async void: runs up to its first await during the Refresh call, and Refresh does not wait
    /// for it. The file is posted to the Strava uploads endpoint with the bearer token; when it is
    /// not accepted, the activity is recorded through Data_Connectors.
    /// </summary>
    private async void Upload_file()
    {
        Debug.Log("Upload du fichier GPX sur Strava.");
        // Relies on nomdelacourse from the last Save_Strava_File call.
        string filePath = Path.Combine(Application.dataPath, "Strava", nomdelacourse);
        if (!File.Exists(filePath))
        {
            Debug.LogError("Fichier GPX non trouvé : " + filePath);
            return;
        }

        HttpClient httpClient = new HttpClient();
        httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);

        var form = new MultipartFormDataContent();
        var fileContent = new ByteArrayContent(File.ReadAllBytes(filePath));
        form.Add(fileContent, "file", nomdelacourse);

        double wattKg = 0;
        if (Detail_Career_Step5.Pmoy.Any())
        {
            // Average power over rider weight, rounded to two decimals: 250 W at 70 kg gives 3.57.
            wattKg = System.Math.Round(Detail_Career_Step5.Pmoy.Average() / Compte.MCompte.Poids_Cycliste, 2);
        }
        string performance = "";
        // The time summary needs a player stage time (index 94) and at least one power sample;
        // otherwise the description has an empty performance part.
        if (Detail_Career_Step5.Classement_Etape[94] != 0 && Detail_Career_Step5.Pmoy.Any())
        {
            // Splits seconds into hours, minutes and seconds: 3725 gives 1 hour, 2 minutes and 5
            // seconds and prints "1h 2m 5s". Under an hour the hours are left out, and under a
            // minute the minutes too.
            double second = Detail_Career_Step5.Classement_Etape[94] % 60;
            double minute = System.Math.Floor(Detail_Career_Step5.Classement_Etape[94] / 60);
            double hour = System.Math.Floor(minute / 60);
            minute = minute % 60;
            performance = hour > 0 ? $"{hour:F0}h {minute:F0}m {second:F0}s" : minute > 0 ? $"{minute:F0}m {second:F0}s" : $"{second:F0}s";
            performance += $" @ {System.Math.Round(Detail_Career_Step5.Pmoy.Average(), 2)} w";
        }

        string activityName = "Obvatro Cycling - " + Detail_Career_Step5.Nom_Climb;
        string description = $"Career mode - {Menu_Connexion_MT_Career.NAME_RACE} - Stage {Menu_Connexion_MT_Career.Num_Etape} - {wattKg} w/kg - {performance}";
        string dataType = "gpx";
        string activityType = "Virtualride";
        int commute = 0;

        try
        {
            // Name, description and activity settings go in the query string; the GPX bytes go in
            // the multipart body under the field "file".
            string url = $"{Data_Obvatro.StravaApi}uploads?name={activityName}&description={description}&data_type={dataType}&activity_type={activityType}&commute={commute}";
            var response = await httpClient.PostAsync(url, form);
            string responseContent = await response.Content.ReadAsStringAsync();

            Debug.Log("Upload Strava : " + responseContent);
            // An answer containing an "id" key counts as accepted; any other answer is recorded
            // through Data_Connectors with the same fields.
            if (responseContent.Contains("\"id\""))
            {
                Debug.Log("Message remis à Strava");
            }
            else
            {
                Debug.Log("Message non remis à Strava, ajout au fichier XML");
                Data_Connectors.Add_Data_Connectors(nomdelacourse, Detail_Career_Step5.Nom_Climb, activityName, description, dataType, activityType, commute);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Échec de l'upload Strava : " + e.Message);
            // Network or HTTP client exceptions are caught here, and the activity is recorded the
            // same way as a refused upload.
            Data_Connectors.Add_Data_Connectors(nomdelacourse, Detail_Career_Step5.Nom_Climb, activityName, description, dataType, activityType, commute);
        }
    }

    /// <summary>
    /// Stores a refreshed token set for the logged-in account on the server. A failure is only
    /// logged, and the new access token is still used for this upload.
    /// </summary>
    private IEnumerator UpdateTokensInDatabase(string accessToken, string refreshToken, long expiresAt)
    {
        Debug.Log($"Mise à jour des tokens dans la base : expiresAt={expiresAt}");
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
                Debug.LogError("Échec de la mise à jour des tokens : " + www.error);
            }
            else
            {
                Debug.Log("Tokens mis à jour avec succès.");
            }
        }
    }

    /// <summary>
    /// JSON shape of the token answer: access token, refresh token and expiry in Unix seconds.
    /// </summary>
    [System.Serializable]
    public class TokensResponse
    {
        public string Token;
        public string Refresh;
        public long Expire;
    }

    /// <summary>
    /// Pairs a bot index with its waypoint index so unfinished bots can be sorted by how far they
    /// got.
    /// </summary>
    private struct BotProgress
    {
        public int botId;
        public int waypointIndex;
    }
}
