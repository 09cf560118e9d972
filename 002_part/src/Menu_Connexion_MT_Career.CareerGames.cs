/*
 * Drives the career menu's new, load and delete panels. It builds clickable cards for server races
 * and for the player's saved games, shows a selected game's details and its general, sprint and
 * mountain standings, and creates, loads, skips or deletes games through careerStrategy. Card
 * clicks pass an id to HandleCarteClick, HandleLoadClick or HandleDeleteClick, which store it in
 * selectedIdCrace, selectedIdLoadCrace, selectedIdDeleteCrace or currentGameId for the Confirm
 * buttons to read later. The static arrays T_Coureur, G_Coureur and PD_Coureur hold the times,
 * sprint points and mountain points of 95 riders, indexed by rider Id minus one, with the player
 * at Id 95. A game is launched only after LoadRaceInfo finishes with
 * Detail_Career_Step5.Chargement_data equal to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System.Text;
using EasyRoads3Dv3;
using System;
using UnityEngine.Networking;
using System.IO.Compression;
using Newtonsoft.Json;
using System.Linq;
using static CareerModeStrategy;

public partial class Menu_Connexion_MT_Career : MonoBehaviour
{
    
    
    /// <summary>
    /// Fills the load panel for one saved game. Header fields come from the game's entry in the
    /// central file, and standings come from the game's own file. It then starts loading the
    /// riders' names and the route. An id missing from the central file blanks every field instead.
    /// </summary>
    private void HandleLoadClick(string gameId)
    {
        btnLoadGame.SetActive(true);
        currentGameId = gameId;
        // The central file is read again on every click, and FirstOrDefault yields null for an
        // unknown id, which sends control to the blanking branch below.
        var game = careerStrategy.LoadCentralFile().Games.FirstOrDefault(g => g.Id == gameId);
        if (game != null)
        {
            choix_LoadGame_parcours_career.text = $"{game.RaceName} - {game.StageName}";
            selectedIdLoadCrace = gameId;
            Debug.Log($"Partie sélectionnée : {game.RaceName} - {game.StageName} (GameId: {gameId})");
            name_race_load_career.text = game.RaceName;
            name_race_load_stage.text = game.StageName;
            // A stage number or stage count of zero or less shows "N/A", as do the distance,
            // elevation and max slope fields below.
            name_race_load_step1.text = game.NumEtape > 0 ? game.NumEtape.ToString() : "N/A";
            name_race_load_step2.text = game.NbStep > 0 ? game.NbStep.ToString() : "N/A";
            name_race_load_type.text = game.TypeEtape switch
            {
                2 => "Flat road",
                3 => "Hilly road",
                4 => "Mountain road",
                _ => "Unknown"
            };
            // A PlayerFTP of 0 falls back to 100 in the static ftp_partie that Detail_Career_Step5
            // uses.
            if (game.PlayerFTP != 0)
            {
                Detail_Career_Step5.ftp_partie = game.PlayerFTP;
            }
            else
            {
                Detail_Career_Step5.ftp_partie = 100;
            }
            // Distance is divided by 1000 and printed with one decimal, so 42350 becomes "42.4
            // km".
            name_race_load_distance.text = game.Distance > 0 ? $"{(game.Distance / 1000f):F1} km" : "N/A";
            name_race_load_elevation.text = game.Elevation > 0 ? $"{game.Elevation} m" : "N/A";
            // The Distance > 0 guard shows "N/A" instead of dividing the elevation by a zero
            // distance.
            name_race_load_slope.text = game.Distance > 0 ? $"{(game.Elevation / game.Distance * 100f):F1} %" : "N/A";
            name_race_load_max_slope.text = game.MaxSlope > 0 ? $"{game.MaxSlope:F1} %" : "N/A";
            // GetGameFileName uses First on the central file, so it would throw for an unknown id.
            // Here the id was just found in the same file.
            CareerGameData gameData = careerStrategy.LoadGame(GetGameFileName(gameId));
            // The standings are read only when the general classification has at least 95 entries.
            // Otherwise all three ranking labels show "Données non disponibles".
            if (gameData != null && gameData.GeneralClassification != null && gameData.GeneralClassification.Count >= 95)
            {
                try
                {
                    // The standings are gathered into local arrays first, so the static arrays are
                    // only replaced once a complete, valid set has been read.
                    float[] T_Coureur = new float[95];
                    int[] G_Coureur = new int[95];
                    int[] PD_Coureur = new int[95];
                    bool dataValid = true;
                    for (int i = 0; i < 95; i++)
                    {
                        // Riders are matched by Id rather than by list position, so the order of
                        // entries in the file does not matter. A missing general entry stops the
                        // loop and marks the data invalid.
                        var generalTime = gameData.GeneralClassification.FirstOrDefault(r => r.Id == i + 1);
                        if (generalTime == null)
                        {
                            Debug.LogError($"Rider Id={i + 1} non trouvé dans GeneralClassification");
                            dataValid = false;
                            break;
                        }
                        T_Coureur[i] = generalTime.Time;
                        // A rider absent from the sprint or mountain list gets 0 points. A null
                        // list throws here, and the catch below shows the error text.
                        var sprintPoints = gameData.SprintClassification.FirstOrDefault(r => r.Id == i + 1);
                        G_Coureur[i] = sprintPoints?.Points ?? 0;
                        var mountainPoints = gameData.MountainClassification.FirstOrDefault(r => r.Id == i + 1);
                        PD_Coureur[i] = mountainPoints?.Points ?? 0;
                    }

                    // Vérifier T_Coureur valide
                    if (!dataValid || T_Coureur.All(t => t == 0))
                    {
                        // If every time is zero, the set is treated as empty and the arrays
                        // already held in the static fields are reused, provided T_Coureur has at
                        // least 95 entries.
                        Debug.LogWarning("Données de classement invalides ou vides, tentative de récupération depuis Menu_Connexion_MT_Career");
                        if (Menu_Connexion_MT_Career.T_Coureur != null && Menu_Connexion_MT_Career.T_Coureur.Length >= 95)
                        {
                            T_Coureur = Menu_Connexion_MT_Career.T_Coureur;
                            // Missing static point arrays are replaced by 95 zeros, so the player
                            // shows 0 pts rather than failing.
                            G_Coureur = Menu_Connexion_MT_Career.G_Coureur ?? new int[95];
                            PD_Coureur = Menu_Connexion_MT_Career.PD_Coureur ?? new int[95];
                            dataValid = true;
                            Debug.Log("Classements récupérés depuis Menu_Connexion_MT_Career");
                        }
                        else
                        {
                            Debug.LogError("Menu_Connexion_MT_Career.T_Coureur non disponible ou invalide");
                        }
                    }

                    if (dataValid)
                    {
                        // The standings read are those the menu's panels show.
                        Menu_Connexion_MT_Career.T_Coureur = T_Coureur;
                        Menu_Connexion_MT_Career.G_Coureur = G_Coureur;
                        Menu_Connexion_MT_Career.PD_Coureur = PD_Coureur;
                        // The player is always rider Id 95, which is slot 94 in each array.
                        int playerId = 95;
                        // Classement général
                        var generalStandings = Enumerable.Range(0, 95)
                            .Select(i => new { Id = i + 1, Time = T_Coureur[i] })
                            .OrderBy(r => r.Time)
                            .ToList();
                        // FindIndex is 0-based, so adding 1 gives the rank. OrderBy is stable, so
                        // riders with equal times keep Id order, and a player tied with others
                        // ranks after them.
                        int generalPosition = generalStandings.FindIndex(r => r.Id == playerId) + 1;
                        float playerTime = T_Coureur[playerId - 1];
                        // The gap is measured from the fastest time, so the leader sees "+0s".
                        float leaderTime = generalStandings.First().Time;
                        // For example, position 3 with 12345 s and a 90 s gap displays "3eme -
                        // 03h25min45s (+01min30s)".
                        Rankinggeneral.text = FormatPosition(generalPosition) + " - " + FormatTime(playerTime) + " (" + FormatTimeGap(playerTime - leaderTime) + ")";
                        Debug.Log($"Classement général : Position={generalPosition}, PlayerTime={playerTime}, LeaderTime={leaderTime}");

                        // Classement sprint
                        var sprintStandings = Enumerable.Range(0, 95)
                            .Select(i => new { Id = i + 1, Points = G_Coureur[i] })
                            .OrderByDescending(r => r.Points)
                            .ThenBy(r => r.Id)
                            .ToList();
                        // Riders tied on points are ordered by lower Id first. Since the player
                        // has the highest Id, a tie always ranks the player last among the tied
                        // riders.
                        int sprintPosition = sprintStandings.FindIndex(r => r.Id == playerId) + 1;
                        int playerSprintPoints = G_Coureur[playerId - 1];
                        int leaderSprintPoints = sprintStandings.First().Points;
                        // The leader holds the most points, so the gap is never negative. With a
                        // leader on 120 and the player on 85, this shows "-35 pts".
                        RankingSprintJersey.text = $"{FormatPosition(sprintPosition)} @ {playerSprintPoints} pts ({FormatPointsGap(leaderSprintPoints - playerSprintPoints)})";

                        // Classement montagne
                        var mountainStandings = Enumerable.Range(0, 95)
                            .Select(i => new { Id = i + 1, Points = PD_Coureur[i] })
                            .OrderByDescending(r => r.Points)
                            .ThenBy(r => r.Id)
                            .ToList();
                        int mountainPosition = mountainStandings.FindIndex(r => r.Id == playerId) + 1;
                        int playerMountainPoints = PD_Coureur[playerId - 1];
                        int leaderMountainPoints = mountainStandings.First().Points;
                        RankingMoutainJersey.text = $"{FormatPosition(mountainPosition)} @ {playerMountainPoints} pts ({FormatPointsGap(leaderMountainPoints - playerMountainPoints)})";
                        Debug.Log($"Classements affichés : Général={Rankinggeneral.text}, Sprinteur={RankingSprintJersey.text}, Montagne={RankingMoutainJersey.text}");
                    }
                    else
                    {
                        // Throwing here sends control to the catch below, which writes the error
                        // text into all three ranking labels.
                        throw new System.Exception("Données de classement invalides après tentative de secours");
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while reading the standings, including null lists, ends up here,
                    // and the header fields above stay filled.
                    Debug.LogError($"Erreur lors du chargement des classements : {ex.Message}");
                    Rankinggeneral.text = "Erreur de classement";
                    RankingSprintJersey.text = "Erreur de classement";
                    RankingMoutainJersey.text = "Erreur de classement";
                }
            }
            else
            {
                Debug.LogError($"Échec du chargement de CareerGameData pour gameId={gameId} ou données incomplètes");
                Rankinggeneral.text = "Données non disponibles";
                RankingSprintJersey.text = "Données non disponibles";
                RankingMoutainJersey.text = "Données non disponibles";
            }
            // The riders' names the standings panels show, loaded as the race load loads them.
            StartCoroutine(Detail_Career_Step5.ChargementDataBots());
            // If any summary field in the central entry is zero, race details are fetched by
            // IdCrace instead of loading the route directly.
            if (game.NumEtape == 0 || game.NbStep == 0 || game.TypeEtape == 0 || game.Distance == 0)
            {
                Debug.Log($"Champs manquants dans CareerGame, chargement depuis la base pour ID_CRACE={game.IdCrace}");
                StartCoroutine(LoadRaceInfoForSelection(game.IdCrace));
            }
            else
            {
                
                StartCoroutine(Charger_Informations_Parcours_Career(2));
            }
        }
        else
        {
            // Every detail and ranking label is blanked so nothing from a previously selected game
            // stays visible.
            choix_LoadGame_parcours_career.text = "Unknown game";
            name_race_load_career.text = "";
            name_race_load_stage.text = "";
            name_race_load_step1.text = "";
            name_race_load_step2.text = "";
            name_race_load_type.text = "";
            name_race_load_distance.text = "";
            name_race_load_elevation.text = "";
            name_race_load_slope.text = "";
            name_race_load_max_slope.text = "";
            Rankinggeneral.text = "";
            RankingSprintJersey.text = "";
            RankingMoutainJersey.text = "";
            Debug.LogWarning($"Aucune partie trouvée pour GameId: {gameId}");
        }
    }

    /// <summary>
    /// Stores the id the delete button will act on and shows a summary line with the general rank
    /// and creation date. An unknown id shows "Unknown game" and leaves the previous selection in
    /// place.
    /// </summary>
    private void HandleDeleteClick(string gameId)
    {
        var game = careerStrategy.LoadCentralFile().Games.FirstOrDefault(g => g.Id == gameId);
        if (game != null)
        {
            string displayText = $"{game.RaceName} - {game.StageName} - Rank: {game.GeneralClassificationRank} - {game.CreationDate}";
            choix_DeleteGame_parcours_career.text = displayText;
            selectedIdDeleteCrace = gameId;
            Debug.Log($"Partie sélectionnée : {game.RaceName} - {game.StageName} (GameId: {gameId})");
        }
        else
        {
            choix_DeleteGame_parcours_career.text = "Unknown game";
            Debug.LogWarning($"Aucune partie trouvée pour GameId: {gameId}");
        }
    }

    /// <summary>
    /// A new-game card was clicked: its race (ID_CRACE) is the one ConfirmCreateGame creates, and
    /// its details and profile are loaded into the new-game panel.
    /// </summary>
    private void HandleCarteClick(string idCrace)
    {
        // int.Parse throws on a non-numeric id. These ids come from the first tab field of the
        // server's race lines.
        selectedIdCrace = int.Parse(idCrace);
        btnNewGame.SetActive(true);
        StartCoroutine(LoadRaceInfoForSelection(selectedIdCrace));
    }

    /// <summary>
    /// Builds the new-game cards under contentParentNewGame, once, from the career races the server
    /// lists: one race per line, tab fields in ChargementCareerRace's order (ID_CRACE, ID_PARCOURS,
    /// Num_Course, Num_Etape, NAME_RACE, ...).
    /// </summary>
    private IEnumerator Charger_Cartes_NewGame()
    {
        // The flag is set before the request so that NEWGAME_CAREER does not start a second
        // download while this one is running. It is cleared on failure so the next opening tries
        // again.
        isRacesLoaded = true;
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementAllRaces, new WWWForm()))
        {
            // The timeout is in seconds.
            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur : ChargementAllRaces - {www.error}");
                isRacesLoaded = false;
                yield break;
            }
            // Blank lines are dropped, and Trim removes a trailing carriage return before the line
            // is split on tabs.
            foreach (string ligne in www.downloadHandler.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] race = ligne.Trim().Split('\t');
                // At least five fields are needed. Field 0 is the id passed back on click, field 4
                // is the card title and field 2 is the course number that picks the card image.
                if (race.Length > 4)
                {
                    AjouterCarte(contentParentNewGame, race[0], race[4], race[2], HandleCarteClick);
                }
            }
        }
    }

    /// <summary>
    /// One card per unfinished game of the player in career_central.xml, under contentParentLoadGame.
    /// </summary>
    private void DisplayAvailableGames()
    {
        // The old cards are cleared first so that reopening the panel does not duplicate them.
        ViderCartes(contentParentLoadGame, HandleLoadClick);
        foreach (CareerGame game in careerStrategy.GetAvailableGames(Compte.login))
        {
            // NumCourse picks the card image, and the game Id is what HandleLoadClick receives.
            AjouterCarte(contentParentLoadGame, game.Id, $"{game.RaceName} - {game.StageName}", game.NumCourse.ToString(), HandleLoadClick);
        }
    }

    /// <summary>
    /// One card per game of the player in career_central.xml, under contentParentDeleteGame.
    /// </summary>
    private void DisplayAvailableDeleteGames()
    {
        ViderCartes(contentParentDeleteGame, HandleDeleteClick);
        // Unlike the load list, this lists every game of the current login, without the
        // availability filter of GetAvailableGames.
        foreach (CareerGame game in careerStrategy.LoadCentralFile().Games.Where(g => g.Login == Compte.login))
        {
            AjouterCarte(contentParentDeleteGame, game.Id, $"{game.RaceName} - {game.StageName}", game.NumCourse.ToString(), HandleDeleteClick);
        }
    }

    // Une carte (prefabCarteParcours) sous parent : titre, image de la course num_Course, id rendu à handler au clic
    private void AjouterCarte(Transform parent, string id, string titre, string num_Course, Action<string> handler)
    {
        // The card is parented with worldPositionStays false so it keeps the prefab's local layout
        // inside the container.
        GameObject carte = Instantiate(prefabCarteParcours);
        carte.transform.SetParent(parent, false);
        CarteParcoursUI carteUI = carte.GetComponent<CarteParcoursUI>();
        // The image path is built from the course number, so num_Course "7" reads
        // Application.dataPath + "/Data/Career/Img/7.png".
        carteUI.Initialiser(Application.dataPath + "/Data/Career/Img/" + num_Course + ".png", titre, num_Course, id);
        // The handler is subscribed here and removed in ViderCartes with the same delegate.
        carteUI.OnCarteClicked += handler;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children remain during this loop and
    /// iterating the transform while destroying them is valid.
    /// </summary>
    private void ViderCartes(Transform parent, Action<string> handler)
    {
        foreach (Transform child in parent)
        {
            var carte = child.GetComponent<CarteParcoursUI>();
            if (carte != null)
            {
                // Only the given handler is unsubscribed, so the delegate passed here must be the
                // one used when the card was added.
                carte.OnCarteClicked -= handler;
            }
            Destroy(child.gameObject);
        }
    }

    public void ConfirmCreateGame()
    {
        // A value of 0 means no card has been chosen since selectedIdCrace was last set.
        if (selectedIdCrace != 0)
        {
            // Both buttons are hidden so they cannot start another creation while the coroutine
            // runs.
            btnNewGame.SetActive(false);
            btnNewGameback.SetActive(false);
            CreateNewGame(selectedIdCrace);
        }
        else
        {
            Debug.LogWarning("Aucun parcours sélectionné pour créer une partie.");
            choix_NewGame_parcours_career.text = "No race selectionned";
        }
    }

    public void ConfirmLoadGame()
    {
        // selectedIdLoadCrace is set by HandleLoadClick and cleared by NEWGAME_CAREER and
        // LOADGAME_CAREER.
        if (!string.IsNullOrEmpty(selectedIdLoadCrace))
        {
            
            btnLoadback.SetActive(false);
            btnLoadGame.SetActive(false);
            LoadGame(selectedIdLoadCrace);
        }
        else
        {
            choix_LoadGame_parcours_career.text = "No game selected";
            Debug.LogWarning("Aucune partie sélectionnée pour charger.");
        }
    }

    public void ConfirmDeleteGame()
    {
        // selectedIdDeleteCrace is only set by HandleDeleteClick.
        if (!string.IsNullOrEmpty(selectedIdDeleteCrace))
        {
            DeleteGame(selectedIdDeleteCrace);
        }
        else
        {
            choix_DeleteGame_parcours_career.text = "No game selected";
            Debug.LogWarning("Aucune partie sélectionnée à supprimmer.");
        }
    }

    public void CreateNewGame(int idCrace)
    {
        StartCoroutine(CreateNewGameCoroutine(idCrace));
    }

    /// <summary>
    /// Creates the game through the strategy's Task, then loads the race, fills the panel and
    /// launches the game. Result is read only after IsCompleted, so the main thread never blocks on
    /// the task.
    /// </summary>
    private IEnumerator CreateNewGameCoroutine(int idCrace)
    {
        var newGameTask = careerStrategy.CreateNewGame(Compte.login, idCrace); // Utilisation de Compte.login
        yield return new WaitUntil(() => newGameTask.IsCompleted);

        var newGame = newGameTask.Result;
        if (newGame != null)
        {
            // These fields record the new game's identifiers, route and stage numbers for the
            // route loading and launch that follow.
            currentGameId = newGame.Id;
            ID_CRACE = newGame.IdCrace;
            ID_PARCOURS = newGame.IdParcours;
            NAME_RACE = newGame.RaceName;
            NAME_ETAPE = newGame.StageName;
            Num_Etape = newGame.NumEtape;
            NB_STEP = newGame.NbStep;
            Debug.Log($"Création de la partie réussie: ID={newGame.Id}, ID_PARCOURS={ID_PARCOURS}, NbStep={NB_STEP}");

            if (newGame.PlayerFTP != 0)
            {
                Detail_Career_Step5.ftp_partie = newGame.PlayerFTP;
            }
            else
            {
                Detail_Career_Step5.ftp_partie = 100;
            }

            // Charger le fichier XML et déclencher le mode solo
            yield return StartCoroutine(LoadRaceInfo(idCrace));

            // Mettre à jour l'UI
            name_race_load_career.text = newGame.RaceName;
            name_race_load_stage.text = newGame.StageName;
            name_race_load_step1.text = newGame.NumEtape.ToString();
            name_race_load_step2.text = newGame.NbStep.ToString();
            name_race_load_type.text = newGame.TypeEtape switch
            {
                2 => "Flat road",
                3 => "Hilly road",
                4 => "Mountain road",
                _ => "Unknown"
            };
            name_race_load_distance.text = $"{(newGame.Distance / 1000f):F1} km";
            name_race_load_elevation.text = $"{newGame.Elevation} m";
            name_race_load_slope.text = $"{((newGame.Elevation / (float)newGame.Distance) * 100):F1} %";
            name_race_load_max_slope.text = $"{newGame.MaxSlope:F1} %";
            // A one-stage race shows only its name. Otherwise the label reads, for example, "Name
            // - Étape 2/5".
            if (newGame.NbStep == 1)
            {
                choix_NewGame_parcours_career.text = $"{newGame.RaceName ?? ""}";
                
            }
            else
            {
                choix_NewGame_parcours_career.text = $"{newGame.RaceName} - Étape {newGame.NumEtape}/{newGame.NbStep}";
            }
            

            // The launch goes ahead only if the race data loading left Chargement_data at 1.
            if (Detail_Career_Step5.Chargement_data == 1)
            {
                // Lancer la partie
                    Debug.Log("Chargement des données terminé, lancement de la partie");
                    Lancer_Partie_Career();
            }
            else
            {
                Debug.LogError("Échec du chargement des données (Chargement_data != 1). Partie non lancée.");
                choix_NewGame_parcours_career.text = "Échec du chargement des données";
            }
        }
        else
        {
            Debug.LogError("Échec de la création de la nouvelle partie.");
            choix_NewGame_parcours_career.text = "Échec de la création de la partie";
        }
    }

    /// <summary>
    /// Copies the saved standings of all 95 riders into the static arrays, then loads the race and
    /// launches the game. First throws when any rider Id is missing from a list, which is caught
    /// and stops the load without launching.
    /// </summary>
    public void LoadGame(string gameId)
    {
        Debug.Log($"Début de LoadGame pour gameId={gameId}");
        currentGameId = gameId;
        var gameData = careerStrategy.LoadGame(GetGameFileName(gameId));
        if (gameData != null)
        {
            try
            {
                for (int i = 0; i < 95; i++)
                {
                    T_Coureur[i] = gameData.GeneralClassification.First(r => r.Id == i + 1).Time;
                    G_Coureur[i] = gameData.SprintClassification.First(r => r.Id == i + 1).Points;
                    PD_Coureur[i] = gameData.MountainClassification.First(r => r.Id == i + 1).Points;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"Erreur lors du chargement des données de classement: {ex.Message}");
                return;
            }
            var game = careerStrategy.LoadCentralFile().Games.FirstOrDefault(g => g.Id == gameId);
            if (game == null)
            {
                Debug.LogError($"Partie {gameId} non trouvée dans career_central.xml");
                return;
            }
            // ID_PARCOURS is set before the coroutine starts so the route lookup that follows uses
            // this game's route.
            ID_PARCOURS = game.IdParcours;
            StartCoroutine(LoadGameCoroutine(game.IdCrace));
        }
        else
        {
            Debug.LogError($"Échec du chargement du fichier de la partie pour gameId={gameId}");
        }
    }

    /// <summary>
    /// Waits for the race data to load, then launches the game only if Chargement_data is 1.
    /// </summary>
    private IEnumerator LoadGameCoroutine(int idCrace)
    {
        // Charger les données de la course
        yield return StartCoroutine(LoadRaceInfo(idCrace));
        if (Detail_Career_Step5.Chargement_data == 1)
        {
            // Lancer la partie
            Debug.Log("Chargement des données terminé, lancement de la partie");
            Lancer_Partie_Career();
        }
        else
        {
            Debug.LogError("Échec du chargement des données (Chargement_data != 1). Partie non lancée.");
        }
    }

    /// <summary>
    /// The hours come from TotalHours, so durations over a day keep counting. For example, 90000 s
    /// gives "25h00min00s".
    /// </summary>
    private string FormatTime(float seconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
        return $"{(int)time.TotalHours:D2}h{time.Minutes:D2}min{time.Seconds:D2}s";
    }

    /// <summary>
    /// The minutes come from TotalMinutes, so gaps over an hour stay in minutes: 3725 s gives
    /// "+62min05s". A zero gap gives "+0s".
    /// </summary>
    private string FormatTimeGap(float seconds)
    {
        if (seconds == 0) return "+0s";
        System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
        return $"+{(int)time.TotalMinutes:D2}min{time.Seconds:D2}s";
    }

    /// <summary>
    /// The gap is printed with a minus sign, so 35 gives "-35 pts" and 0 gives "-0 pts".
    /// </summary>
    private string FormatPointsGap(int points)
    {
        return points == 0 ? "-0 pts" : $"-{points} pts";
    }

    /// <summary>
    /// Every position gets the same suffix, so 1 gives "1eme".
    /// </summary>
    private string FormatPosition(int position)
    {
        return $"{position}eme";
    }


    /// <summary>
    /// Proceeds only when a delete selection exists. It removes the game given as the argument,
    /// then rebuilds the delete list from the central file.
    /// </summary>
    public void DeleteGame(string gameId)
    {
        if (string.IsNullOrEmpty(selectedIdDeleteCrace))
        {
            Debug.LogWarning("Aucune partie sélectionnée pour suppression.");
            return;
        }

        careerStrategy.DeleteGame(gameId); // Appel direct sans coroutine
        DisplayAvailableDeleteGames();
    }

    /// <summary>
    /// First throws InvalidOperationException when the id is not in the central file.
    /// </summary>
    private string GetGameFileName(string gameId)
    {
        return careerStrategy.LoadCentralFile().Games.First(g => g.Id == gameId).GameFileName;
    }

    /// <summary>
    /// currentGameId is set by HandleLoadClick, CreateNewGame and LoadGame, and cleared by
    /// NEWGAME_CAREER.
    /// </summary>
    public void OnSkipStageClicked()
    {
        if (string.IsNullOrEmpty(currentGameId))
        {
            Debug.LogWarning("Aucune partie sélectionnée pour sauter l'étape.");
            choix_LoadGame_parcours_career.text = "No game selected";

            return;
        }
        StartCoroutine(LoadNextStageCoroutine());
    }

    /// <summary>
    /// Advances the current game of the logged-in user by one stage, reloads the route and opens
    /// the solo scene. The game is found again by login and currentGameId after the skip, so the UI
    /// shows the new stage.
    /// </summary>
    private IEnumerator SkipStage()
    {
        string userId = Compte.login; // Utilisation de Compte.login
        // The strategy is given only the login, not currentGameId.
        bool success = careerStrategy.SkipStage(userId);
        if (!success)
        {
            Debug.LogError("Échec de l'appel à SkipStage.");
            yield break;
        }

        // Mettre à jour les informations sur la course
        var game = careerStrategy.LoadCentralFile().Games.FirstOrDefault(g => g.Login == userId && g.Id == currentGameId);
        // The central file is read again after the skip, so the fields below show the stage the
        // game is now on.
        if (game != null)
        {
            // Charger le fichier XML et déclencher le mode solo
            yield return StartCoroutine(LoadRaceInfo(game.IdCrace));

            // Mettre à jour l'UI
            name_race_load_career.text = game.RaceName;
            name_race_load_stage.text = game.StageName;
            name_race_load_step1.text = game.NumEtape.ToString();
            name_race_load_step2.text = game.NbStep.ToString();
            name_race_load_type.text = game.TypeEtape switch
            {
                2 => "Flat road",
                3 => "Hilly road",
                4 => "Mountain road",
                _ => "Unknown"
            };
            name_race_load_distance.text = $"{(game.Distance / 1000f):F1} km";
            name_race_load_elevation.text = $"{game.Elevation} m";
            name_race_load_slope.text = $"{((game.Elevation / (float)game.Distance) * 100):F1} %";
            name_race_load_max_slope.text = $"{game.MaxSlope:F1} %";
            // The load cards are rebuilt so they show the game's new stage.
            DisplayAvailableGames();

            if (Detail_Career_Step5.Chargement_data == 1)
            {
                // Étape suivante -> Mode Solo
                SceneManager.LoadScene("Mode_Solo", LoadSceneMode.Single);
                scoreboard.SetActive(true);
            }
            else
            {
                Debug.LogError("Échec du chargement des données (Chargement_data != 1). Partie non lancée.");
                choix_LoadGame_parcours_career.text = "Échec du chargement des données";
            }
        }
        else
        {
            choix_LoadGame_parcours_career.text ="Game not found";
            Debug.LogWarning($"Game avec {userId} nom trouvé dans career_central.xml");
        }
    }
    /// <summary>
    /// Loads the first route of each XML file in the Parcours folder and picks the one whose
    /// ID_Race equals ID_PARCOURS. If none matches, the route is downloaded. Otherwise the race
    /// panel is filled and the elevation profile is drawn.
    /// </summary>
    private void Charger_Parcours_Career()
    {
        Destroy();
        List_Graph.Clear();
        Ser_Parcours.Clear();

        string Chemin = Application.dataPath;

        LoadAndSave load_ = new LoadAndSave();
        List<Serialize_Parcours> Save_Parcours = new List<Serialize_Parcours>();

        // The folder is created when missing, so GetFiles below gets an existing directory.
        if (System.IO.Directory.Exists(Application.dataPath + "\\Parcours"))
        {
            Chemin = Chemin + "\\Parcours";
        }
        else
        {
            System.IO.Directory.CreateDirectory(Application.dataPath + "\\Parcours");
            Chemin = Chemin + "\\Parcours";
        }

        foreach (var file in Directory.GetFiles(Chemin, "*.xml"))
        {
            Save_Parcours = load_.Charger_Parcours(file);
            // Only the first route of each file is kept, and a file yielding an empty list throws
            // here.
            Ser_Parcours.Add(Save_Parcours[0]);
        }

        // Find returns null when no loaded route has this id, which triggers the download.
        Serialize_Parcours ser_parcours = Ser_Parcours.Find(x => x.ID_Race == ID_PARCOURS);

        if (ser_parcours == null)
        {
            StartCoroutine(Download_Race_XML());
            Debug.Log("Career mode - Telechargement du xml");
        }
        else
        {
            Debug.Log("ID_PARCOURS : " + ID_PARCOURS);
            if (ser_parcours != null)
            {
                name_race_career.text = NAME_RACE;
                name_race_step1.text = Num_Etape.ToString();
                name_race_step2.text = (NB_STEP).ToString();
                name_race_elevation.text = ser_parcours.D_Plus.ToString();
                name_race_distance.text = (ser_parcours.Distance_Off / 1000f).ToString("F1");
                // Both values are cast to float before dividing, so 850 m over 42500 m gives
                // "2.0".
                name_race_slope.text = (((float)ser_parcours.D_Plus / (float)ser_parcours.Distance_Off) * 100f).ToString("F1");
                // Max throws if the route has no slope values.
                name_race_max_slope.text = ser_parcours.Pourcent.Max().ToString("F1");
                name_race_stage.text = NAME_ETAPE;
                // TYPE_ETAPE is only updated for types 2 to 4. Any other type keeps the previous
                // value and shows a blank label.
                switch (ser_parcours.Type_Etape)
                {
                    case 2:
                        name_race_type.text = "Flat road";
                        TYPE_ETAPE = 2;
                        break;
                    case 3:
                        name_race_type.text = "Hilly road";
                        TYPE_ETAPE = 3;
                        break;
                    case 4:
                        name_race_type.text = "Moutain road";
                        TYPE_ETAPE = 4;
                        break;
                    default:
                        name_race_type.text = " ";
                        break;
                }

                for (int i = 0; i < ser_parcours.altitude.Length; i++)
                {
                    // The double cast truncates each altitude toward zero, so 123.7 becomes 123.
                    List_Graph.Add((float)(int)ser_parcours.altitude[i]);
                }
                // The profile is shifted so its lowest point is 0. With a minimum of 200 m, the
                // values 200 to 950 become 0 to 750.
                if (List_Graph.Min() > 0)
                {
                    float Delta = Mathf.Abs(List_Graph.Min());
                    for (int i = 0; i < List_Graph.Count; i++)
                    {
                        List_Graph[i] = List_Graph[i] - Delta;
                    } // End of for
                } // End of if
                // After the first block the minimum is already 0, so this only runs for profiles
                // that started below 0. A minimum of -15 adds 15 to every point.
                if (List_Graph.Min() < 0)
                {
                    float Delta = Mathf.Abs(List_Graph.Min());
                    for (int i = 0; i < List_Graph.Count; i++)
                    {
                        List_Graph[i] = List_Graph[i] + Delta;
                    } // End of for
                } // End of if
                ShowGraph(List_Graph);

                button_abonnement_career.SetActive(false);
                text_need_abo.text = "";
                btn_Start_career.SetActive(true);
            } // End of if
        }
    }

    /// <summary>
    /// Clears the new-game selection and route fields, builds the race cards on first use only, and
    /// shows the new-game panel with the load buttons visible.
    /// </summary>
    public void NEWGAME_CAREER()
    {
        selectedIdLoadCrace = "";
        currentGameId = "";
        choix_NewGame_parcours_career.text = "";
        name_race_career.text = "";
        name_race_stage.text = "";
        name_race_step1.text = "";
        name_race_step2.text = "";
        name_race_elevation.text = "";
        name_race_distance.text = "";
        name_race_slope.text = "";
        name_race_max_slope.text = "";
        name_race_type.text = "";
        Destroy();
        // isRacesLoaded is true once a download has started, so the cards are built once. A failed
        // download resets it so the cards are built again next time.
        if (!isRacesLoaded)
        {
            StartCoroutine(Charger_Cartes_NewGame());
        }
        panel_all.SetActive(false);
        panel_newgame.SetActive(true);
        panel_loadgame.SetActive(false);
        panel_deletegame.SetActive(false);
        btnLoadback.SetActive(true);
        btnLoadGame.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the saved-game cards, clears the previous load selection and its details, and shows
    /// the load panel with the load button hidden until a card is clicked.
    /// </summary>
    public void LOADGAME_CAREER()
    {
        // Mettre à jour la liste des parties avant d'afficher
        DisplayAvailableGames();
        choix_LoadGame_parcours_career.text = ""; // Effacer le texte précédent
        selectedIdLoadCrace = ""; // Réinitialiser
        // Effacer les détails
        name_race_load_career.text = "";
        name_race_load_stage.text = "";
        name_race_load_step1.text = "";
        name_race_load_step2.text = "";
        name_race_load_elevation.text = "";
        name_race_load_distance.text = "";
        name_race_load_slope.text = "";
        name_race_load_max_slope.text = "";
        name_race_load_type.text = "";
        Destroy();
        panel_all.SetActive(false);
        panel_newgame.SetActive(false);
        panel_loadgame.SetActive(true);
        panel_deletegame.SetActive(false);
        btnNewGame.SetActive(false);
        btnNewGameback.SetActive(true);
        btnLoadback.SetActive(true);
        btnLoadGame.SetActive(false);
    }
}
