/*
 * Skips the current stage of a career game and refreshes the stage-info screen for a selected
 * career game. LoadNextStageCoroutine reads the central career file and the game's own data,
 * applies fixed time and points penalties to one rider, and advances the stage counter. While
 * stages remain, it asks the server for the next stage's identifiers, then loads that stage's
 * route XML from the Parcours folder under Application.dataPath, downloading it if absent. It
 * saves through careerStrategy.UpdateGame, then either loads the Menu_Connexion scene when the
 * race is over or runs Charger_Informations_Parcours_Career in load mode followed by
 * HandleLoadClick. Charger_Informations_Parcours_Career fills one of two label sets and draws an
 * altitude profile, taking route data from the Ser_Parcours cache, then disk, then a download, and
 * shares static fields such as ID_PARCOURS, NAME_RACE and Num_Etape with the rest of the class.
 */
using UnityEngine; using UnityEngine.UI; using TMPro; using System; using System.Globalization; using PathCreation; using System.IO; using UnityEngine.Networking; using System.Linq; using Slider = UnityEngine.UI.Slider; using System.Threading.Tasks; using System.Xml.Linq; using UnityEngine.SceneManagement; using static Data_Obvatro; using System.Net.Http; using System.Collections; using System.Collections.Generic; using Newtonsoft.Json; using System.IO.Compression; using EasyRoads3Dv3;
 public partial class Menu_Connexion_MT_Career : MonoBehaviour
 {
    /// <summary>
    /// Runs as a coroutine because it waits on a web request and on nested coroutines. Every
    /// failure path writes a short message to choix_LoadGame_parcours_career and stops before
    /// UpdateGame, so nothing is saved on failure.
    /// </summary>
    private IEnumerator LoadNextStageCoroutine()
    {
        if (string.IsNullOrEmpty(currentGameId))
        {
            Debug.LogWarning("Aucune partie sélectionnée pour sauter l'étape.");
            choix_LoadGame_parcours_career.text = "No game selected";
            yield break;
        }

        // Charger career_central.xml
        CareerModeStrategy.CareerCentral centralFile = careerStrategy.LoadCentralFile();
        // Matches on Id, so if several entries share an Id the first one wins. This same object is
        // later passed to UpdateGame, so the edits made to it below are what get saved.
        CareerModeStrategy.CareerGame game = centralFile.Games.FirstOrDefault(g => g.Id == currentGameId);
        if (game == null)
        {
            Debug.LogError($"Partie {currentGameId} non trouvée dans career_central.xml");
            choix_LoadGame_parcours_career.text = "Game not found";
            yield break;
        }

        // Charger les données de la partie
        CareerModeStrategy.CareerGameData gameData = careerStrategy.LoadGame(game.GameFileName);
        if (gameData == null)
        {
            Debug.LogError($"Échec du chargement des données de la partie pour GameFileName={game.GameFileName}");
            choix_LoadGame_parcours_career.text = "Failed to load game data";
            yield break;
        }

        Debug.Log($"Avant pénalités : StageName={game.StageName}, NumCourse={game.NumCourse}, IdCrace={game.IdCrace}, NumEtape={game.NumEtape}, Elevation={game.Elevation}, Slope={game.Slope}");

        // Pénaliser le coureur
        int playerId = 94;

        // Pénalisation
        gameData.GeneralClassification[playerId].Time += 180f;
        // The subtractions are not clamped, so a rider with 12 sprint points ends at -18.
        gameData.SprintClassification[playerId].Points -= 30;
        gameData.MountainClassification[playerId].Points -= 30;
        // Mettre à jour les tableaux statiques pour la cohérence
        T_Coureur[playerId] += 180f;
        // T_Coureur, G_Coureur and PD_Coureur receive the same +180 and -30 deltas as the general,
        // sprint and mountain entries above, at the same index.
        G_Coureur[playerId] -= 30;
        PD_Coureur[playerId] -= 30;

        // Sauter l'étape
        game.NumEtape += 1;
        // The counter is already incremented, so the race ends once it passes NbStep. With NbStep
        // 21 and NumEtape 21 before the skip, it becomes 22 and courseFinished is true. No server
        // request is made in that case, and the game is saved as finished.
        bool courseFinished = game.NumEtape > game.NbStep;
        if (!courseFinished)
        {
            // Créer la requête POST pour charger_career_stage.php
            WWWForm form = new WWWForm();
            form.AddField("num_course", game.NumCourse);
            form.AddField("num_etape", game.NumEtape);

            Debug.Log($"Envoi de la requête : num_course={game.NumCourse}, num_etape={game.NumEtape}");

            // Posts num_course and num_etape to the address built from Serveur and
            // PHP_ChargementCareerStage. The 10-second timeout makes a stalled request end as a
            // non-success result instead of leaving the coroutine waiting.
            UnityWebRequest request = UnityWebRequest.Post($"{Serveur}{PHP_ChargementCareerStage}", form);
            request.timeout = 10;
            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur lors du chargement de l'étape suivante : {request.result}, Message: {request.error}, Response: {request.downloadHandler.text}");
                // Restores NumEtape so the in-memory record matches what is still stored, since
                // nothing has been saved yet. The same undo appears on each later failure path.
                game.NumEtape -= 1; // Annuler l'incrémentation
                choix_LoadGame_parcours_career.text = "Failed to load next stage: Server error";
                request.Dispose();
                yield break;
            }

            // Parser la réponse
            string[] parts = request.downloadHandler.text.Split('\t');
            Debug.Log($"Réponse du serveur : {string.Join(", ", parts)}");
            // The reply is one tab-separated line of at least eight fields. Only indices 0, 1, 4,
            // 5 and 7 are read below, for IdCrace, IdParcours, RaceName, StageName and need_abo.
            if (parts.Length < 8)
            {
                Debug.LogError("Données de l'étape suivante incomplètes.");
                game.NumEtape -= 1; // Annuler l'incrémentation
                choix_LoadGame_parcours_career.text = "Invalid stage data";
                request.Dispose();
                yield break;
            }

            // int.Parse throws on non-numeric text, and the catch sends that into the same
            // undo-and-report path. Values are copied both into the game record and into the
            // static fields, so code reading the statics sees the new stage.
            try
            {
                game.IdCrace = int.Parse(parts[0]);
                game.IdParcours = int.Parse(parts[1]);
                game.RaceName = parts[4];
                game.StageName = parts[5];
                ID_CRACE = game.IdCrace;
                ID_PARCOURS = game.IdParcours;
                NAME_RACE = game.RaceName;
                NAME_ETAPE = game.StageName;
                Num_Etape = game.NumEtape;
                need_abo = int.Parse(parts[7]);
            }
            catch (Exception e)
            {
                Debug.LogError($"Erreur lors du parsing des données de l'étape suivante : {e.Message}");
                game.NumEtape -= 1; // Annuler l'incrémentation
                choix_LoadGame_parcours_career.text = "Error parsing stage data";
                yield break;
            }
            finally
            {
                // Runs after both the normal path and the catch's yield break, so the request is
                // disposed on either outcome.
                request.Dispose();
            }

            // Charger le fichier XML du parcours
            string parcoursDir = Path.Combine(Application.dataPath, "Parcours");
            if (!Directory.Exists(parcoursDir))
            {
                Directory.CreateDirectory(parcoursDir);
            }
            // Routes are stored one per file, named by IdParcours; for example, route 57 is
            // Parcours/57.xml. Only the first Serialize_Parcours in the loaded list is used.
            string xmlPath = Path.Combine(parcoursDir, $"{game.IdParcours}.xml");
            Serialize_Parcours parcours = null;
            LoadAndSave ls = new LoadAndSave();

            if (System.IO.File.Exists(xmlPath))
            {
                var list = ls.Charger_Parcours(xmlPath);
                if (list != null && list.Count > 0)
                {
                    parcours = list[0];
                    Debug.Log($"Parcours chargé depuis {xmlPath}: Type_Etape={parcours.Type_Etape}, Distance={parcours.Distance_Off}, Elevation={parcours.D_Plus}");
                }
            }
            else
            {
                Debug.Log($"XML non trouvé pour ID_PARCOURS={game.IdParcours}, lancement du téléchargement");
                // yield return waits for Download_Race_XML to finish. ID_PARCOURS already holds
                // the new route id from the parsed reply when it starts. The file is checked again
                // afterwards, and if it is still missing, parcours stays null.
                yield return StartCoroutine(Download_Race_XML());
                if (System.IO.File.Exists(xmlPath))
                {
                    var list = ls.Charger_Parcours(xmlPath);
                    if (list != null && list.Count > 0)
                    {
                        parcours = list[0];
                        Debug.Log($"Parcours téléchargé et chargé : Type_Etape={parcours.Type_Etape}, Distance={parcours.Distance_Off}, Elevation={parcours.D_Plus}");
                    }
                }
            }

            // Reached alike when the file is missing, the list is empty, or the download produced
            // no file.
            if (parcours == null)
            {
                Debug.LogError($"Échec du chargement du parcours pour ID_PARCOURS={game.IdParcours}");
                game.NumEtape -= 1; // Annuler l'incrémentation
                choix_LoadGame_parcours_career.text = "Failed to load stage parcours";
                yield break;
            }

            // Mettre à jour les informations du parcours
            game.TypeEtape = parcours.Type_Etape;
            game.Distance = parcours.Distance_Off; // En mètres
            game.Elevation = parcours.D_Plus; // En mètres
            // Both operands are cast before dividing, so the fraction is kept: 1200 m climbed over
            // 150000 m gives 0.8 %.
            game.Slope = (float)((float)parcours.D_Plus / parcours.Distance_Off) * 100f; // Pente en %
            // Takes the largest value in the route's Pourcent array as the stage's steepest
            // percentage.
            game.MaxSlope = (float)parcours.Pourcent.Max(); // Maximum des pourcentages de dénivelé

            Debug.Log($"Avant sauvegarde : StageName={game.StageName}, TypeEtape={game.TypeEtape}, Distance={game.Distance}, Elevation={game.Elevation}, Slope={game.Slope}, MaxSlope={game.MaxSlope}");
        }

        // Sauvegarder l'état
        careerStrategy.UpdateGame(currentGameId, game, gameData, courseFinished, game.GameFileName);

        if (courseFinished)
        {
            // NumEtape is one past NbStep here, so subtracting one gives the number of the stage
            // just skipped.
            Debug.Log($"Course {game.RaceName} terminée après avoir sauté l'étape {game.NumEtape - 1}.");
            SceneManager.LoadScene("Menu_Connexion");
            yield break;
        }

        // Mettre à jour l'interface
        yield return StartCoroutine(Charger_Informations_Parcours_Career(2));
        HandleLoadClick(currentGameId);
        Debug.Log($"Étape sautée avec succès. Nouvelle étape : {game.NumEtape}/{game.NbStep}, Race : {game.RaceName}, Stage : {game.StageName}");
    }

   
        /// <summary>
        /// Mode 1 fills the name_race_* labels and mode 2 the name_race_load_* labels. Any other
        /// value sets no labels but still draws the graph once a route is found. When the central
        /// file holds a game for selectedIdLoadCrace that passes the checks, its saved figures are
        /// shown. Otherwise the static fields (NAME_RACE, NAME_ETAPE, Num_Etape, NB_STEP,
        /// ID_PARCOURS) and the route file supply the data.
        /// </summary>
        public IEnumerator Charger_Informations_Parcours_Career(int newgameorloadgame)
    {
        Destroy();
        // The altitude loops below only append, so without this clear the previous route's points
        // would stay in front of the new ones.
        List_Graph.Clear();

        // Charger career_central.xml pour récupérer les infos
        CareerModeStrategy.CareerCentral centralFile = careerStrategy.LoadCentralFile();
        // A null central file is handled like a missing game and sends control to the fallback
        // branch.
        CareerModeStrategy.CareerGame game = centralFile != null
            ? centralFile.Games.FirstOrDefault(g => g.Id == selectedIdLoadCrace)
            : null;

        Debug.Log("selectedIdLoadCrace : " + selectedIdLoadCrace);
        // A record with a zero or negative stage number, step count, type or distance falls
        // through to the static-field branch, which reads its figures from the route file instead.
        if (game != null // Validation supplémentaire
            && game.NumEtape > 0
            && game.NbStep > 0
            && game.TypeEtape > 0
            && game.Distance > 0f )
        {
            if (newgameorloadgame == 1) // UI pour new_race_prt_follower
            {
                name_race_career.text = game.RaceName;
                name_race_stage.text = game.StageName;
                name_race_step1.text = game.NumEtape.ToString();
                name_race_step2.text = game.NbStep.ToString();
                // Types 2, 3 and 4 map to road kinds. Any other positive type, such as 1, passes
                // the check above and shows Unknown.
                name_race_type.text = game.TypeEtape == 2 ? "Flat road" :
                                    game.TypeEtape == 3 ? "Hilly road" :
                                    game.TypeEtape == 4 ? "Mountain road" : "Unknown";
                // Distance is kept in meters, so 152340 displays as "152.3 km". F1 formatting uses
                // the current culture's decimal separator.
                name_race_distance.text = (game.Distance / 1000f).ToString("F1") + " km";
                name_race_elevation.text = game.Elevation.ToString() + " m";
                // Average grade is elevation over distance times 100: 1850 m over 185000 m shows
                // "1.0 %".
                name_race_slope.text = ((float)((float) game.Elevation / (float) game.Distance) * 100f).ToString("F1") + " %";
                name_race_max_slope.text = game.MaxSlope.ToString("F1") + " %";
            }
            if (newgameorloadgame == 2) // UI pour choix_loadgame_parcours_follower
            {
                name_race_load_career.text = game.RaceName;
                name_race_load_stage.text = game.StageName;
                name_race_load_step1.text = game.NumEtape.ToString();
                name_race_load_step2.text = game.NbStep.ToString();
                name_race_load_type.text = game.TypeEtape == 2 ? "Flat road" :
                                    game.TypeEtape == 3 ? "Hilly road" :
                                    game.TypeEtape == 4 ? "Mountain road" : "Unknown";
                name_race_load_distance.text = (game.Distance / 1000f).ToString("F1") + " km";
                name_race_load_elevation.text = game.Elevation.ToString() + " m";
                name_race_load_slope.text = ((float)(game.Elevation / game.Distance) * 100f).ToString("F1") + " %";
                name_race_load_max_slope.text = game.MaxSlope.ToString("F1") + " %";
            }

            // Charger le fichier XML local
            string parcoursDir = Path.Combine(Application.dataPath, "Parcours");
            if (!Directory.Exists(parcoursDir))
            {
                Directory.CreateDirectory(parcoursDir);
            }
            LoadAndSave ls = new LoadAndSave();
            string xmlPath = Path.Combine(parcoursDir, $"{game.IdParcours}.xml");

            // The in-memory Ser_Parcours cache is searched first, matching ID_Race against the
            // game's IdParcours. Routes read from disk or downloaded are added to it, so a later
            // call for the same route skips the file.
            Serialize_Parcours parcours = Ser_Parcours.Find(x => x.ID_Race == game.IdParcours);

            if (parcours == null)
            {
                if (System.IO.File.Exists(xmlPath))
                {
                    var list = ls.Charger_Parcours(xmlPath);
                    if (list != null && list.Count > 0)
                    {
                        parcours = list[0];
                        Ser_Parcours.Add(parcours);
                        Debug.Log($"XML chargé pour ID_PARCOURS={game.IdParcours}");
                    }
                }
            }

            if (parcours == null)
            {
                Debug.Log($"XML non trouvé pour ID_PARCOURS={game.IdParcours}, lancement du téléchargement");
                // Download_Race_XML fetches the route named by ID_PARCOURS.
                ID_PARCOURS = game.IdParcours;
                // The download window stays visible only while the download coroutine runs and is
                // hidden as soon as it returns, whether or not a file arrived.
                Fenetre_Download.SetActive(true);
                yield return StartCoroutine(Download_Race_XML());
                Fenetre_Download.SetActive(false);
                if (System.IO.File.Exists(xmlPath))
                {
                    var list = ls.Charger_Parcours(xmlPath);
                    if (list != null && list.Count > 0)
                    {
                        parcours = list[0];
                        Ser_Parcours.Add(parcours);
                        Debug.Log($"XML téléchargé et chargé pour ID_PARCOURS={game.IdParcours}");
                    }
                }
            }

            // In this branch the labels were already filled from the saved record, so a missing
            // route leaves them updated while the graph stays empty.
            if (parcours == null)
            {
                Debug.LogError($"Échec du chargement du XML pour ID_PARCOURS={game.IdParcours}");
                choix_LoadGame_parcours_career.text = "Erreur : Parcours non disponible";
                yield break;
            }

            // Ajouter les altitudes à List_Graph
            for (int i = 0; i < parcours.altitude.Length; i++)
            {
                // The int cast drops any fraction before storing, so an altitude of 345.7 is
                // plotted as 345.
                List_Graph.Add((float)(int)parcours.altitude[i]);
            }

            // Ajuster les altitudes si nécessaire
            if (List_Graph.Min() > 0f)
            {
                // Both branches shift the profile so its lowest point sits at 0. For example, 120,
                // 340, 200 becomes 0, 220, 80, and -15, 40 becomes 0, 55. A profile whose minimum
                // is already 0 is left unchanged.
                float offset = Mathf.Abs(List_Graph.Min());
                for (int i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] -= offset;
                }
            }
            else if (List_Graph.Min() < 0)
            {
                float offset = Mathf.Abs(List_Graph.Min());
                for (int i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] += offset;
                }
            }

            // ShowGraph receives the shifted values, and List_Graph keeps them until the next call
            // clears it.
            ShowGraph(List_Graph);
            Debug.Log($"Informations affichées pour ID_PARCOURS={game.IdParcours}: {game.RaceName}, Étape {game.NumEtape}/{game.NbStep}");
        }
        else
        {
            // In this fallback branch the route is chosen by the static ID_PARCOURS rather than a
            // saved record, using the same cache, then file, then download order as above.
            string parcoursDir = Path.Combine(Application.dataPath, "Parcours");
            if (!Directory.Exists(parcoursDir))
            {
                Directory.CreateDirectory(parcoursDir);
            }
            LoadAndSave ls = new LoadAndSave();
            string xmlPath = Path.Combine(parcoursDir, $"{ID_PARCOURS}.xml");

            Serialize_Parcours parcours = Ser_Parcours.Find(x => x.ID_Race == ID_PARCOURS);

            if (parcours == null)
            {
                if (System.IO.File.Exists(xmlPath))
                {
                    var list = ls.Charger_Parcours(xmlPath);
                    if (list != null && list.Count > 0)
                    {
                        parcours = list[0];
                        Ser_Parcours.Add(parcours);
                        Debug.Log($"XML chargé pour ID_PARCOURS={ID_PARCOURS}");
                    }
                }
            }

            if (parcours == null)
            {
                Debug.Log($"XML non trouvé pour ID_PARCOURS={ID_PARCOURS}, lancement du téléchargement");
                Fenetre_Download.SetActive(true);
                yield return StartCoroutine(Download_Race_XML());
                Fenetre_Download.SetActive(false);
                if (System.IO.File.Exists(xmlPath))
                {
                    var list = ls.Charger_Parcours(xmlPath);
                    if (list != null && list.Count > 0)
                    {
                        parcours = list[0];
                        Ser_Parcours.Add(parcours);
                    }
                }
            }

            if (parcours == null)
            {
                Debug.LogError($"Échec du chargement du XML pour ID_PARCOURS={ID_PARCOURS}");
                choix_LoadGame_parcours_career.text = "Erreur : Parcours non disponible";
                yield break;
            }

            // Unlike the saved-record branch, labels are filled only after the route is found, and
            // distance, elevation and both grades come from the route file itself.
            if (newgameorloadgame == 1) // UI pour new_race_prt_follower
            {
                name_race_career.text = NAME_RACE;
                name_race_stage.text = NAME_ETAPE;
                name_race_step1.text = Num_Etape.ToString();
                name_race_step2.text = NB_STEP.ToString();
                name_race_elevation.text = parcours.D_Plus.ToString() + " m";
                name_race_distance.text = (parcours.Distance_Off / 1000f).ToString("F1") + " km";
                name_race_slope.text = ((float)((float)parcours.D_Plus / (float)parcours.Distance_Off) * 100f).ToString("F1") + " %";
                name_race_max_slope.text = parcours.Pourcent.Max().ToString("F1") + " %";
                // TYPE_ETAPE is updated only for types 2 to 4. Any other type shows "Unknown" and
                // leaves TYPE_ETAPE at its previous value.
                switch (parcours.Type_Etape)
                {
                    case 2: name_race_type.text = "Flat road"; TYPE_ETAPE = 2; break;
                    case 3: name_race_type.text = "Hilly road"; TYPE_ETAPE = 3; break;
                    case 4: name_race_type.text = "Mountain road"; TYPE_ETAPE = 4; break;
                    default: name_race_type.text = "Unknown"; break;
                }
            }

            if (newgameorloadgame == 2)
            {
                name_race_load_career.text = NAME_RACE;
                name_race_load_stage.text = NAME_ETAPE;
                name_race_load_step1.text = Num_Etape.ToString();
                name_race_load_step2.text = NB_STEP.ToString();
                name_race_load_elevation.text = parcours.D_Plus.ToString() + " m";
                name_race_load_distance.text = (parcours.Distance_Off / 1000f).ToString("F1") + " km";
                name_race_load_slope.text = ((float)((float)parcours.D_Plus / (float)parcours.Distance_Off) * 100f).ToString("F1") + " %";
                name_race_load_max_slope.text = parcours.Pourcent.Max().ToString("F1") + " %";
                switch (parcours.Type_Etape)
                {
                    case 2: name_race_load_type.text = "Flat road"; TYPE_ETAPE = 2; break;
                    case 3: name_race_load_type.text = "Hilly road"; TYPE_ETAPE = 3; break;
                    case 4: name_race_load_type.text = "Mountain road"; TYPE_ETAPE = 4; break;
                    default: name_race_load_type.text = "Unknown"; break;
                }
            }

            // Ajouter les altitudes à List_Graph
            for (int i = 0; i < parcours.altitude.Length; i++)
            {
                List_Graph.Add((float)(int)parcours.altitude[i]);
            }

            // Ajuster les altitudes si nécessaire
            if (List_Graph.Min() > 0f)
            {
                float offset = Mathf.Abs(List_Graph.Min());
                for (int i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] -= offset;
                }
            }
            else if (List_Graph.Min() < 0)
            {
                float offset = Mathf.Abs(List_Graph.Min());
                for (int i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] += offset;
                }
            }

            ShowGraph(List_Graph);
            Debug.Log($"Informations affichées pour ID_PARCOURS={ID_PARCOURS}: {NAME_RACE}, Étape {Num_Etape}/{NB_STEP}");
        }
    }
   
}

/// <summary>
/// A MonoBehaviour whose single public method switches to the scene named "Menu" through
/// SceneManager.LoadScene.
/// </summary>
public class Menu_Resultats : MonoBehaviour
{
    public void Menu_General()
    {
        SceneManager.LoadScene("Menu");
    }
}
