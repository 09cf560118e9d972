using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class Menu_Connexion_MT_Career : MonoBehaviour
{
    /// <summary>
    /// Returns 1 when the parsed date is today or later, otherwise 0. Text that will not parse also
    /// gives 0.
    /// </summary>
    private int TesterAbonnement(string dateAbonnement)
    {
        if (DateTime.TryParse(dateAbonnement, out DateTime dateAbo))
        {
            if (dateAbo >= DateTime.Now.Date)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0; // Donnée invalide
        }
    }

    private void Charger_Parcours()
    {
        btn_Start.SetActive(false);
        dropdown_list_races.ClearOptions();
        names.Clear();
        Destroy();
        List_Graph.Clear();
        Ser_Parcours.Clear();

        // Filtrer les races chargées depuis la base
        foreach (Serialize_Parcours raceList in Connexion_Database.listeRacesChargees)
        {
            // Distance_Off is compared in metres against the chosen kilometres plus 1 km of slack.
            // For example, choix_distance 20 accepts up to 21000.
            if (raceList.Distance_Off <= choix_distance * 1000 + 1000 && raceList.D_Plus <= choix_dplus)
            {
                // type_parcours 0 means all types. Otherwise the stored Type_Etape is one above
                // the menu value, so Climb (2) matches Type_Etape 3.
                if (((type_parcours == 0) || (raceList.Type_Etape == type_parcours + 1)))
                {
                    Ser_Parcours.Add(raceList);
                    names.Add(raceList.Nom_Etape); // Ajouter le nom de la race à la liste des noms.
                }
            }
        }

        if (names.Any())
        {
            names.Sort();
            Slider_debut_parcours.value = 0f;

            // The first name after sorting is found by name, so duplicate names resolve to the
            // first match in Ser_Parcours.
            Serialize_Parcours selectedRace = Ser_Parcours.Find(x => x.Nom_Etape == names[0]);

            dropdown_list_races.AddOptions(names);
            MettreAJourInfosCourse(selectedRace); // Remplir les champs avec les données du premier parcours
            // Afficher les informations du fantôme en surbrillance immédiatement
            if (dropdown_list_races != null && dropdown_list_races.options.Count > 0)
            {
                string highlightedText = dropdown_list_races.options[dropdown_list_races.value].text;
                DisplayGhostInfo(highlightedText, Compte.login); // Utilisez la surbrillance ici
            }

            Creation_Waypoints_Graphe(1); // Ajout des waypoints pour le premier parcours
        }
        else
        {
            d_plus.text = "0"; // Réinitialiser les champs si aucun parcours n'est trouvé
            Distance.text = "0";
            slope.text = "0";
            Max_Slope.text = "0";

            if (List_Circle_Detail.Any())
            {
                Destroy_List_Circle_Detail();
            }
        }
    }

    // Méthode pour gérer la sélection dans le Dropdown
    public void Dropdown_IndexChanged(int index)
    {
        btn_Start.SetActive(false);
        if (names.Count > 0)
        {
            // index points into names, which must stay in the same order as the dropdown options.
            // Both are filled from the same sorted list.
            choix_race = names[index];
            Serialize_Parcours selectedRace = Ser_Parcours.Find(x => x.Nom_Etape == choix_race);
            MettreAJourInfosCourse(selectedRace); // Met à jour les informations avec le parcours choisi
            // Afficher les informations du fantôme en surbrillance immédiatement
            if (dropdown_list_races != null && dropdown_list_races.options.Count > 0)
            {
                string highlightedText = dropdown_list_races.options[dropdown_list_races.value].text;
                DisplayGhostInfo(highlightedText, Compte.login); // Utilisez la surbrillance ici
            }
            Reset_debut_parcours();
            Creation_Waypoints_Graphe(1); // Met à jour les waypoints selon le parcours
        }
    }

    // Appelé à chaque modification du champ de saisie
    // Ajoute un délai avant la mise à jour pour éviter le rechargement à chaque caractère.
    public void Charger_Combo_Input()
    {
        // Each keystroke restarts the wait, so the list reloads only once typing has paused for
        // `delay` seconds.
        if (debounceCoroutine != null)
        {
            StopCoroutine(debounceCoroutine);
        }
        debounceCoroutine = StartCoroutine(DebounceInput());
    }

    private IEnumerator DebounceInput()
    {
        yield return new WaitForSeconds(delay);
        UpdateDropdown();
    }

    // Met à jour le Dropdown en fonction des saisies dans l'InputField
    // Met à jour le Dropdown en fonction des saisies dans l'InputField et réinitialise le slider et le texte du début du parcours.
    private void UpdateDropdown()
    {
        dropdown_list_races.ClearOptions();
        names.Clear();
        // Searches only within Ser_Parcours, so the distance, climbing and type filters still
        // apply to the search.
        foreach (Serialize_Parcours s in Ser_Parcours)
        {
            if (s.Nom_Etape.ToLower().Contains(textInput.text.ToLower()))
            {
                names.Add(s.Nom_Etape);
            }
        }

        // When nothing matches, the dropdown stays empty and the last course's info and graph stay
        // shown.
        if (names.Any())
        {
            names.Sort();
            Slider_debut_parcours.value = 0;
            Serialize_Parcours selectedRace = Ser_Parcours.Find(x => x.Nom_Etape == names[0]);
            MettreAJourInfosCourse(selectedRace); // Met à jour les informations avec le parcours choisi
            dropdown_list_races.AddOptions(names);
            // Afficher les informations du fantôme en surbrillance immédiatement
            if (dropdown_list_races != null && dropdown_list_races.options.Count > 0)
            {
                string highlightedText = dropdown_list_races.options[0].text;
                DisplayGhostInfo(highlightedText, Compte.login); // Utilisez la surbrillance ici
            }
            debut_km_parcours = 0;
            text_max_debut_parcours.text = debut_km_parcours.ToString();
            Slider_debut_parcours.value = 0;
            Reset_debut_parcours();
            Creation_Waypoints_Graphe(1);
        }
    }

    // Fonction pour réinitialiser le slider et le texte à 0.
    private void Reset_debut_parcours()
    {
        debut_km_parcours = 0;
        text_max_debut_parcours.text = debut_km_parcours.ToString();
        Slider_debut_parcours.value = 0;

        int point_detail = 0;
        ReplacerPointSurGraphe(point_detail);
    }

    // Déplace le point sur le graphe en fonction de la nouvelle valeur du slider
    private void ReplacerPointSurGraphe(int point_detail)
    {
        // An index outside List_Graph is ignored. This covers an empty graph before any course is
        // loaded.
        if (point_detail >= 0 && point_detail < List_Graph.Count)
        {
            // Obtenir l'altitude à cette position dans la liste List_Graph
            float altitude = List_Graph[point_detail];
            // Appeler la méthode ShowPoint en passant la nouvelle altitude
            ShowPoint(List_Graph, altitude, point_detail);
        }
    }

    // Méthode pour sélectionner un parcours de type montagne
    public void Choix_Moutain()
    {
        type_parcours = 3;
        text_type.text = "Mountain";
        textInput.text = "";
        // Réinitialiser la position du slider avant de changer le parcours
        Reset_debut_parcours();
        Charger_Parcours();
    }

    // Méthode pour sélectionner un parcours de type montée
    public void Choix_Climb()
    {
        type_parcours = 2;
        text_type.text = "Climb";
        textInput.text = "";
        // Réinitialiser la position du slider avant de changer le parcours
        Reset_debut_parcours();
        Charger_Parcours();
    }

    // Méthode pour sélectionner un parcours de type plat
    public void Choix_Flat()
    {
        type_parcours = 1;
        text_type.text = "Flat";
        textInput.text = "";
        // Réinitialiser la position du slider avant de changer le parcours
        Reset_debut_parcours();
        Charger_Parcours();
    }

    // Méthode pour sélectionner tous les types de parcours
    public void Choix_ALLROADS()
    {
        type_parcours = 0;
        text_type.text = "All";
        textInput.text = "";
        // Réinitialiser la position du slider avant de changer le parcours
        Reset_debut_parcours();
        Charger_Parcours();
    }

    void Charger_Zones_FTP()
    {
        if (Compte.MCompte.FTP != 0)
        {
            // Indices 0-6 are zones 1-7 and index 7 is the sweet-spot band. The same order is used
            // for the zone times.
            string[] ZonesFTP = calculator.CalculerZonesFTP(Compte.MCompte.FTP, Compte.MCompte.Poids_Cycliste);

            // Affichage des résultats
            zone1_FTP.text = ZonesFTP[0];
            zone2_FTP.text = ZonesFTP[1];
            zone3_FTP.text = ZonesFTP[2];
            zone4_FTP.text = ZonesFTP[3];
            zone5_FTP.text = ZonesFTP[4];
            zone6_FTP.text = ZonesFTP[5];
            zone7_FTP.text = ZonesFTP[6];
            zone_SST_FTP.text = ZonesFTP[7];
        }
    }

    public void Afficher_panel_Create_Workout()
    {
        panel_Create_Workouts.SetActive(true);
    }

    private void Charger_Data_Choix_Workout()
    {
        if (Compte.MCompte.FTP != 0)
        {
            FTP.text = Compte.MCompte.FTP.ToString();
            NP_text.text = NP.ToString("F0");
            TSS.text = tss.ToString("F0");
            IF.text = _if.ToString("F2");
            Wattsavg.text = wattsavg.ToString("F1");
            kcal.text = kcalBurned.ToString("F0");
        }

        if (Compte.MCompte.CP != 0)
        {
            CP.text = Compte.MCompte.CP.ToString();
        }
        if (Compte.MCompte.WPRIME != 0)
        {
            wprime.text = Compte.MCompte.WPRIME.ToString();
        }

        totaltime.text = ConvertSecondsToHMS(totalWorkoutTime);

        // Each label band's lower edge is inclusive: 100 gives "Medium" and 400 gives "Nightmare".
        if (tss < 100)
        {
            volume.text = "Easy";
            volume.color = Color.green;
        }
        if (tss >= 100 && tss < 200)
        {
            volume.text = "Medium";
            volume.color = Color.yellow;
        }
        if (tss >= 200 && tss < 300)
        {
            volume.text = "Hard";
            volume.color = Color.magenta;
        }
        if (tss >= 300 && tss < 400)
        {
            volume.text = "Very Hard";
            volume.color = Color.red;
        }
        if (tss >= 400)
        {
            volume.text = "Nightmare";
            volume.color = Color.black;
        }
    }

    public string ConvertSecondsToHMS(float totalTimeInSeconds)
    {
        // Calcul des heures, minutes et secondes arrondis à l'entier
        int hours = Mathf.FloorToInt(totalTimeInSeconds / 3600);                // Heures arrondies
        // For example, 3725 s gives 1 h, 125 s left gives 2 min, and 5 s, shown as 01:02:05.
        int minutes = Mathf.FloorToInt((totalTimeInSeconds % 3600) / 60);      // Minutes
        int seconds = Mathf.FloorToInt(totalTimeInSeconds % 60);              // Secondes

        // Retourne le format hh:mm:ss
        return $"{hours:D2}:{minutes:D2}:{seconds:D2}";
    }

    // Méthode pour charger tous les fichiers ZWO
    public void ChargerZwoFiles()
    {
        // Chemin du dossier pour rechercher les fichiers .zwo
        string zwoFilesPath = Application.dataPath + "\\Workouts";

        // Vérifier si le dossier existe, sinon le créer
        if (!Directory.Exists(zwoFilesPath))
        {
            Directory.CreateDirectory(zwoFilesPath); // Crée le dossier s'il n'existe pas
        }

        // Réinitialiser la ComboBox
        dropdown_list_zwo.ClearOptions();

        // Récupérer tous les fichiers .zwo dans le répertoire spécifié
        string[] zwoFiles = Directory.GetFiles(zwoFilesPath, "*.zwo");

        // With no files, the dropdown is left empty and OnComboBoxSelectionChanged is not called,
        // so the previous workout stays loaded.
        if (zwoFiles.Length == 0)
        {
            UnityEngine.Debug.LogWarning("Aucun fichier .zwo trouvé dans le répertoire spécifié.");
            return;
        }

        // Ajouter les noms des fichiers (sans le chemin) à la ComboBox
        allZwoFiles = zwoFiles.Select(Path.GetFileNameWithoutExtension).ToList();
        allZwoFiles.Sort();
        dropdown_list_zwo.AddOptions(allZwoFiles);

        // Log pour vérifier le nombre de fichiers chargés
        UnityEngine.Debug.Log($"{allZwoFiles.Count} fichiers .zwo chargés et ajoutés à la ComboBox.");

        // Selects the first file so the details match the dropdown's default entry after a reload.
        OnComboBoxSelectionChanged(0);
    }

    // Méthode pour filtrer les fichiers affichés dans le dropdown
    public void FiltrerZwoFiles()
    {
        // Si l'InputField est vide, restaurer la liste originale
        if (string.IsNullOrEmpty(textInput_zwo.ToString()))
        {
            dropdown_list_zwo.ClearOptions();
            dropdown_list_zwo.AddOptions(allZwoFiles);
            UnityEngine.Debug.Log("Champ de recherche vide : réinitialisation de la ComboBox.");
            return;
        }

        // Filtrer les fichiers qui contiennent le texte saisi
        List<string> filteredFiles = allZwoFiles
            .Where(file => file.ToLower().Contains(textInput_zwo.text.ToLower()))
            .ToList();

        // Mettre à jour le dropdown avec les fichiers filtrés
        dropdown_list_zwo.ClearOptions();
        dropdown_list_zwo.AddOptions(filteredFiles);
    }

    public void Ouvrir_Window_Intervalles()
    {
        panel_workout.SetActive(true);
        panel_create_import_delete.SetActive(true);
        ChargerZwoFiles();
        Charger_Zones_FTP();
    }

    public void Ouvrir_Window_Intervalles_calendar_intervalsicu()
    {
        // Runs only when currentWorkout_calendar_icu is 1. The import/delete panel is hidden
        // because the list comes from the calendar rather than the folder.
        if (currentWorkout_calendar_icu == 1)
        {
            panel_create_import_delete.SetActive(false);
            panel_workout.SetActive(true);
            dropdown_list_zwo.ClearOptions();
            Charger_Zones_FTP();
            Charger_workout_calendar();
        }
    }

    public void Fermer_Window_Intervalles()
    {
        panel_workout.SetActive(false);
    }

    public void ImportFile()
    {
        // Définit les filtres pour restreindre les types de fichiers
        var extensions = new[] { new SFB.ExtensionFilter("Workouts Files", "zwo", "fit") };

        // Ouvre la boîte de dialogue de sélection de fichier
        string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel("Sélectionnez un fichier", "", extensions, false);

        // Vérifie si un fichier a été sélectionné
        if (paths.Length > 0 && !string.IsNullOrEmpty(paths[0]))
        {
            string filePath = paths[0];

            // Vérifie que le fichier est bien un .zwo
            if (Path.GetExtension(filePath).ToLower() == ".zwo")
            {
                // Définit le répertoire de destination
                string destinationDirectory = Path.Combine(Application.dataPath, "Workouts");
                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory); // Crée le dossier si inexistant
                }

                // Définit le chemin complet du fichier dans le dossier destination
                string destinationPath = Path.Combine(destinationDirectory, Path.GetFileName(filePath));

                // Copie le fichier dans le dossier destination
                File.Copy(filePath, destinationPath, true); // Le paramètre `true` permet d'écraser un fichier existant

                UnityEngine.Debug.Log("Fichier importé avec succès : " + destinationPath);
                ChargerZwoFiles();
            }
            else
            {
                UnityEngine.Debug.LogError("Le fichier sélectionné n'est ni un .zwo ni un .fit.");
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Aucun fichier sélectionné.");
        }
    }

    // Méthode déclenchée lors de la sélection dans la ComboBox
    public void OnComboBoxSelectionChanged(int selectedIndex)
    {
        // Throws if selectedIndex is outside the current options, for example when the list is
        // empty.
        string zwoFilePath = Application.dataPath + "\\Workouts\\" + dropdown_list_zwo.options[selectedIndex].text + ".zwo";

        UnityEngine.Debug.Log("Lecture du fichier : " + zwoFilePath);

        // Charge le fichier ZWO à partir du chemin sélectionné
        WorkoutFile zwoFile = zwofilemanager.ReadZWOFile(zwoFilePath); // Méthode qui charge le fichier

        // Set before the null check, so a failed load also clears the previous workout.
        currentWorkout = zwoFile; // Enregistre le fichier chargé dans la variable globale

        // Vérifie si le fichier a bien été chargé
        if (zwoFile != null)
        {
            // Resets the delete confirmation so a pending "Are you sure" does not carry over to
            // another file.
            btn_suppr_no.SetActive(false);
            btn_suppr_yes.SetActive(false);
            btn_suppr.SetActive(true);
            Suppresion_zwo.text = "";
            // Récupérer les informations du workout
            workoutName = currentWorkout.Name;
            workoutAuthor = currentWorkout.Author;
            workoutStepsCount = currentWorkout.WorkoutSteps.Count; // Nombre d'étapes du workout
            Auteur.text = workoutAuthor;

            Description.text = currentWorkout.Description;

            // Logger pour vérifier les informations
            UnityEngine.Debug.Log("Nom de l'entraînement : " + workoutName);
            UnityEngine.Debug.Log("Auteur : " + workoutAuthor);
            UnityEngine.Debug.Log($"Nombre d'étapes : {workoutStepsCount}");


            // Population des données ou autres traitements
            PopulateData(zwoFile);
        }
        else
        {
            UnityEngine.Debug.LogError("Impossible de charger le fichier ZWO.");
        }
    }

    private void Charger_workout_calendar()
    {
        if (currentWorkout_calendar_icu == 1)
        {
            // Appeler CheckWorkouts pour recharger les workouts
            UnityEngine.Debug.Log("Rechargement des workouts...");
            // Swaps the handler so the calendar result also refreshes this panel. The -= first
            // keeps a second open from adding the handler twice.
            intervalsManager.OnWorkoutsRetrieved -= HandleWorkoutsRetrieved;
            intervalsManager.OnWorkoutsRetrieved += HandleWorkoutsRetrievedAndUpdate;
            intervalsManager.CheckWorkouts();
        }
    }

    /// <summary>
    /// Rebuilds the step list, the chart points and the workout totals for one file. data_graph_wkt
    /// holds two (time, power) points per segment so the chart draws flat or sloped blocks.
    /// data_char_wkt holds one (duration, power) pair per segment for the calculator.
    /// </summary>
    private void PopulateData(WorkoutFile workoutFile)
    {
        // Champs pour construire data_graph_wkt
        List<Vector2> data_graph_wkt = new List<Vector2>(); // Liste des coordonnées XY pour le graphe
        List<Vector2> data_char_wkt = new List<Vector2>();

        // Variables pour stocker les valeurs calculées
        this.Contenu = "";
        float total_time = 0f;

        Reinitialiser_WPrime();

        // Detruire les prefabs précédents

        foreach (Transform child in scrollview_Workouts.transform)
        {
            Destroy(child.gameObject); // Détruire chaque prefab précédent
        }

        // Parcourir chaque étape du workout
        foreach (var step in workoutFile.WorkoutSteps)
        {
            Calculer_Etape(step, data_graph_wkt, data_char_wkt, ref total_time, out float wprimeeffort);
            // Instancie une nouvelle prefab
            GameObject new_panel = Instantiate(panel_Workouts);
            new_panel.GetComponent<Workouts_prefab>().Setup(Contenu, wprimeeffort);
            new_panel.transform.SetParent(scrollview_Workouts.transform, false);

            // Contenu is cleared so a step the switch skips gets an empty row instead of the
            // previous step's text.
            Contenu = "";
        }

        // Calcul du temps total
        if (data_char_wkt.Count > 0)
        {
            totalWorkoutTime = calculator.CalculateTotalWorkoutTime(data_char_wkt); // in seconds

            if (Compte.MCompte.FTP != 0)
            {
                NP = calculator.CalculateNP(data_char_wkt, Compte.MCompte.FTP);
                tss = calculator.CalculateTSS(data_char_wkt, Compte.MCompte.FTP);
                _if = calculator.CalculateIF(data_char_wkt, Compte.MCompte.FTP);
                kcalBurned = calculator.CalculateCalories(data_char_wkt, Compte.MCompte.Poids_Cycliste, Compte.MCompte.FTP);
                wattsavg = calculator.CalculateAveragePower(data_char_wkt, Compte.MCompte.FTP);
            }

            Charger_Data_Choix_Workout();

            // This reads currentWorkout, which the caller set to the same file before calling
            // here.
            CalculerTempsParZone(currentWorkout, Compte.MCompte.FTP);
            ShowGraph_w(data_graph_wkt);
        }
    }

    /// <summary>
    /// W' is reset before a step walk so each workout starts from a full reserve. Without the
    /// reset, the previous workout's depletion would carry over.
    /// </summary>
    public void Reinitialiser_WPrime()
    {
        if (Compte.MCompte.WPRIME != calculator.CurrentWPrime)
        {
            calculator.UpdateInitialWPrime(Compte.MCompte.WPRIME);
        }
        calculator.ResetWPrime();
    }

    /// <summary>
    /// One step of a workout: its chart points, its calculator entries, its row text (returned) and
    /// the W' left after it in % (wprimeeffort). The workouts list and the workout editor
    /// (Create_Workouts) show their rows with it.
    /// </summary>
    public string Calculer_Etape(WorkoutStep step, List<Vector2> data_graph_wkt, List<Vector2> data_char_wkt, ref float total_time, out float wprimeeffort)
    {
        // This default of 100% is what shows when FTP, CP or W' is zero and the reserve is not
        // simulated.
        wprimeeffort = 100;

        switch (step)
        {
            case Warmup warmup:
                data_graph_wkt.Add(new Vector2(total_time, warmup.PowerLow));
                total_time += warmup.Duration;
                data_graph_wkt.Add(new Vector2(total_time, warmup.PowerHigh));
                float avg_power_warmup = (warmup.PowerLow + warmup.PowerHigh) / 2f;
                data_char_wkt.Add(new Vector2((float)warmup.Duration, avg_power_warmup));
                // UpdateWPrime takes watts, so ZWO ratios are multiplied by FTP first. Every
                // one of FTP, CP and W' must be non-zero, and the last one is also the divisor
                // on the next line.
                if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                {
                    calculator.UpdateWPrime(Compte.MCompte.FTP * avg_power_warmup, warmup.Duration, Compte.MCompte.CP);
                    wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                }
                Contenu = $"Ramp (Start) : {Compte.MCompte.FTP * warmup.PowerLow:F1}w - Ramp (End) : {Compte.MCompte.FTP * warmup.PowerHigh:F1}w - {warmup.Duration:F1} sec - w\' = {wprimeeffort:F1}%";
                break;

            case Ramp ramp:
                // "icu" ramps carry watts, while ZWO ramps carry FTP ratios. The chart shows
                // ratios in both cases, so only the icu values are converted.
                if (ramp.Type == "icu") // Vérifie si c'est un fichier ICU
                {
                    data_graph_wkt.Add(new Vector2(total_time, ProcessWorkout.ConvertWattsToFtpRatio(ramp.PowerLow, Compte.MCompte.FTP)));
                    total_time += ramp.Duration;
                    data_graph_wkt.Add(new Vector2(total_time, ProcessWorkout.ConvertWattsToFtpRatio(ramp.PowerHigh, Compte.MCompte.FTP)));
                    // This divides by FTP outside the zero check below. Zero FTP would give an
                    // infinite or NaN chart value.
                    float avg_power_ramp = (ramp.PowerLow + ramp.PowerHigh) / 2f / Compte.MCompte.FTP;
                    data_char_wkt.Add(new Vector2((float)ramp.Duration, avg_power_ramp));
                    if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                    {
                        calculator.UpdateWPrime((ramp.PowerLow + ramp.PowerHigh) / 2f, ramp.Duration, Compte.MCompte.CP);
                        wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                    }
                    Contenu = $"Ramp (Start) : {ramp.PowerLow:F1}w - Ramp (End) : {ramp.PowerHigh:F1}w - {ramp.Duration:F1} sec - w\' = {wprimeeffort:F1}%";
                }
                else // Sinon, c'est un fichier .zwo
                {
                    data_graph_wkt.Add(new Vector2(total_time, ramp.PowerLow));
                    total_time += ramp.Duration;
                    data_graph_wkt.Add(new Vector2(total_time, ramp.PowerHigh));
                    float avg_power_ramp = (ramp.PowerLow + ramp.PowerHigh) / 2f;
                    data_char_wkt.Add(new Vector2((float)ramp.Duration, avg_power_ramp));
                    if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                    {
                        calculator.UpdateWPrime(Compte.MCompte.FTP * avg_power_ramp, ramp.Duration, Compte.MCompte.CP);
                        wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                    }
                    Contenu = $"Ramp (Start) : {Compte.MCompte.FTP * ramp.PowerLow:F1}w - Ramp (End) : {Compte.MCompte.FTP * ramp.PowerHigh:F1}w - {ramp.Duration:F1} sec - w\' = {wprimeeffort:F1}%";
                }
                break;

            case SteadyState steady:
                // A zero Power means the step is a range, so the midpoint of PowerLow and
                // PowerHigh stands in for it. For example, 0.8 and 1.0 give 0.9.
                float rawPower = steady.Power != 0 ? steady.Power : (steady.PowerLow + steady.PowerHigh) / 2f;
                float normalizedPower = steady.Type == "icu"
                    ? ProcessWorkout.ConvertWattsToFtpRatio(rawPower, Compte.MCompte.FTP)
                    : rawPower;

                data_graph_wkt.Add(new Vector2(total_time, normalizedPower));
                total_time += steady.Duration;
                data_graph_wkt.Add(new Vector2(total_time, normalizedPower));
                data_char_wkt.Add(new Vector2(steady.Duration, steady.Type == "icu" ? rawPower / Compte.MCompte.FTP : rawPower));
                if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                {
                    float power = steady.Type == "icu" ? rawPower : Compte.MCompte.FTP * rawPower;
                    calculator.UpdateWPrime(power, steady.Duration, Compte.MCompte.CP);
                    wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                }

                // The range text shows PowerLow and PowerHigh without FTP scaling, while the
                // single-power text scales non-icu values.
                Contenu = steady.Power != 0
        ? $"Work : {(steady.Type == "icu" ? steady.Power : Compte.MCompte.FTP * steady.Power):F1}w - {steady.Duration:F1} sec - w\' = {wprimeeffort:F1}%"
        : $"Work : {steady.PowerLow:F1}-{steady.PowerHigh:F1}w - {steady.Duration:F1} sec - w\' = {wprimeeffort:F1}%";
                break;


            case Cooldown cooldown:
                // Moyenne entre PowerLow et PowerHigh
                float avg_power_cooldown = ((cooldown.PowerHigh + cooldown.PowerLow) / 2);

                data_graph_wkt.Add(new Vector2(total_time, avg_power_cooldown));
                total_time += cooldown.Duration;
                data_graph_wkt.Add(new Vector2(total_time, avg_power_cooldown));
                data_char_wkt.Add(new Vector2((float)cooldown.Duration, avg_power_cooldown));
                if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                {
                    calculator.UpdateWPrime(Compte.MCompte.FTP * avg_power_cooldown, cooldown.Duration, Compte.MCompte.CP);
                    wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                }
                Contenu = $"Rec (H) : {Compte.MCompte.FTP * cooldown.PowerHigh:F1}w - Rec (L) : {Compte.MCompte.FTP * cooldown.PowerLow:F1}w - {cooldown.Duration:F1} sec - w\' = {wprimeeffort:F1}%";
                break;

            case FreeRide freeRide: // Ajout de FreeRide
                // Free ride has no target, so 0.1 only keeps a visible bar on the chart. The
                // same 0.1 goes into data_char_wkt and so into the totals.
                data_graph_wkt.Add(new Vector2(total_time, 0.1f));
                total_time += freeRide.Duration;
                data_graph_wkt.Add(new Vector2(total_time, 0.1f));
                data_char_wkt.Add(new Vector2((float)freeRide.Duration, 0.1f));
                Contenu = $"Free Ride for : {freeRide.Duration:F1} sec";
                break;

            case IntervalsT interval: // Ajout pour IntervalsT
                // Each repeat adds one on segment and one off segment. Repeat 3 adds 6 chart
                // pairs and 6 calculator entries, and W' is updated after each segment.
                for (int rep = 0; rep < interval.Repeat; rep++)
                {
                    // Effort
                    data_graph_wkt.Add(new Vector2(total_time, interval.OnPower));
                    total_time += interval.OnDuration;
                    data_graph_wkt.Add(new Vector2(total_time, interval.OnPower));
                    data_char_wkt.Add(new Vector2((float)interval.OnDuration, interval.OnPower));
                    if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                    {
                        calculator.UpdateWPrime(Compte.MCompte.FTP * interval.OnPower, interval.OnDuration, Compte.MCompte.CP);
                        wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                    }
                    // Récupération
                    data_graph_wkt.Add(new Vector2(total_time, interval.OffPower));
                    total_time += interval.OffDuration;
                    data_graph_wkt.Add(new Vector2(total_time, interval.OffPower));
                    data_char_wkt.Add(new Vector2((float)interval.OffDuration, interval.OffPower));
                    if (Compte.MCompte.FTP != 0 && Compte.MCompte.CP != 0 && Compte.MCompte.WPRIME != 0)
                    {
                        calculator.UpdateWPrime(Compte.MCompte.FTP * interval.OffPower, interval.OffDuration, Compte.MCompte.CP);
                        wprimeeffort = (calculator.CurrentWPrime / Compte.MCompte.WPRIME) * 100;
                    }
                }
                // Only one row is shown for all repeats, with the W' left after the last off
                // segment.
                Contenu = $"{Compte.MCompte.FTP * interval.OnPower:F1}w - Off : {Compte.MCompte.FTP * interval.OffPower:F1}w - (On) : {interval.OnDuration:F1} sec, (Off) : {interval.OffDuration:F1} sec - w\' = {wprimeeffort:F1}%";
                break;

            default:
                break;
        }
        return Contenu;
    }

    private void AfficherTempsParZone(float[] tempsParZone)
    {
        // Méthode pour convertir le temps (en secondes) en heures:minutes:secondes (arrondi à l'entier)
        string ConvertirEnHeure(float secondes)
        {
            // Casting to int truncates toward zero, the same as FloorToInt for non-negative times.
            int heures = (int)(secondes / 3600);  // Calcul des heures
            int minutes = (int)((secondes % 3600) / 60);  // Calcul des minutes
            int secs = (int)(secondes % 60);  // Calcul des secondes
            return $"{heures:D2}:{minutes:D2}:{secs:D2}";  // Retourne au format hh:mm:ss
        }

        // Vérification de la validité du tableau
        if (tempsParZone == null || tempsParZone.Length < 8)
        {
            UnityEngine.Debug.LogError("Données des temps par zone invalides !");
            return;
        }

        // Affichage des résultats en heures, minutes et secondes (arrondi à l'entier)
        zone1_time.text = ConvertirEnHeure(tempsParZone[0]);
        zone2_time.text = ConvertirEnHeure(tempsParZone[1]);
        zone3_time.text = ConvertirEnHeure(tempsParZone[2]);
        zone4_time.text = ConvertirEnHeure(tempsParZone[3]);
        zone5_time.text = ConvertirEnHeure(tempsParZone[4]);
        zone6_time.text = ConvertirEnHeure(tempsParZone[5]);
        zone7_time.text = ConvertirEnHeure(tempsParZone[6]);
        zone_SST_time.text = ConvertirEnHeure(tempsParZone[7]);
    }

    /// <summary>
    /// Adds each step's duration to zones 0-6 and to index 7, the sweet-spot band of 84-97% FTP.
    /// With FTP 250 the bands are 0-137, 137-187, 140-225, 190-262, 227-300, 265-375, 377+ and
    /// 210-242 W, using integer division.
    /// </summary>
    public void CalculerTempsParZone(WorkoutFile workoutFile, int ftp)
    {
        // Zero FTP would put every band bound at 0, so nothing is computed and the zone labels
        // keep their previous values.
        if (ftp == 0 || workoutFile == null || workoutFile.WorkoutSteps == null)
        {
            UnityEngine.Debug.LogWarning("Impossible de calculer les zones : FTP ou Workout non valide.");
            return;
        }

        // Zones définies en pourcentage du FTP
        int[] zonesMin = {
        0,
        ftp * 55 / 100,
        ftp * 56 / 100,
        ftp * 76 / 100,
        ftp * 91 / 100,
        ftp * 106 / 100,
        ftp * 121 / 100,
        ftp * 151 / 100,
        ftp * 84 / 100,
    };

        int[] zonesMax = {
        ftp * 55 / 100,
        ftp * 75 / 100,
        ftp * 90 / 100,
        ftp * 105 / 100,
        ftp * 120 / 100,
        ftp * 150 / 100,
        int.MaxValue,
        ftp * 97 / 100,
    };

        // Temps passé dans chaque zone
        float[] tempsParZone = new float[zonesMin.Length];

        // Analyser chaque étape du workout
        foreach (var step in workoutFile.WorkoutSteps)
        {
            float stepDuration = 0f;
            float avgPower = 0f;

            switch (step)
            {
                case Warmup warmup:
                    stepDuration = warmup.Duration;
                    // Warmup and ramp powers are passed as FTP ratios and scaled inside
                    // CalculateTimeInZones; "icu" ramps carry watts, so they are turned into ratios first.
                    CalculateTimeInZones(warmup.PowerLow, warmup.PowerHigh, stepDuration, zonesMin, zonesMax, tempsParZone, ftp);
                    break;

                case Ramp ramp:
                    stepDuration = ramp.Duration;
                    if (ramp.Type == "icu") //icu
                    {
                        CalculateTimeInZones(ProcessWorkout.ConvertWattsToFtpRatio(ramp.PowerLow, ftp), ProcessWorkout.ConvertWattsToFtpRatio(ramp.PowerHigh, ftp), stepDuration, zonesMin, zonesMax, tempsParZone, ftp);
                    }
                    else
                    {
                        CalculateTimeInZones(ramp.PowerLow, ramp.PowerHigh, stepDuration, zonesMin, zonesMax, tempsParZone, ftp);
                    }
                    break;

                case SteadyState steady:
                    stepDuration = steady.Duration;

                    // A non-zero Power is read as watts for "icu" steps and as an FTP ratio
                    // otherwise. The PowerLow/PowerHigh average follows the same rule.
                    if (steady.Power != 0) //zwo
                    {
                        if (steady.Type == "icu") //icu
                        {
                            avgPower = steady.Power;
                        }
                        else
                        {
                            avgPower = steady.Power * ftp;
                        }
                    }
                    else
                    {
                        avgPower = (steady.PowerHigh + steady.PowerLow) / 2 * (steady.Type == "icu" ? 1 : ftp); //zwo 
                    }

                    // Takes the first band whose closed range holds the power. Bands 1 and 2
                    // overlap, so a value in both goes to band 1, and the sweet-spot band is
                    // reached only when no earlier band matches.
                    for (int i = 0; i < zonesMin.Length; i++)
                    {
                        if (avgPower >= zonesMin[i] && avgPower <= zonesMax[i])
                        {
                            tempsParZone[i] += stepDuration;
                            break;
                        }
                    }
                    break;

                case Cooldown cooldown:
                    stepDuration = cooldown.Duration;
                    // Cooldown powers are FTP ratios, so the average is scaled to watts before the
                    // band lookup.
                    avgPower = ((cooldown.PowerLow + cooldown.PowerHigh) / 2) * ftp;
                    for (int i = 0; i < zonesMin.Length; i++)
                    {
                        if (avgPower >= zonesMin[i] && avgPower <= zonesMax[i])
                        {
                            tempsParZone[i] += stepDuration;
                            break;
                        }
                    }
                    break;

                case FreeRide freeRide:
                    // Free ride adds no time to any band, so the band totals can sum to less than
                    // the workout time.
                    UnityEngine.Debug.Log($"FreeRide: Temps par zone non calculable.");
                    break;

                case IntervalsT interval:
                    // The band is looked up once for each of on and off power, then credited with
                    // duration times repeat count. A ratio of 1.0 at FTP 250 gives 250 W, which
                    // falls in band 3.
                    int indexOnPower = GetZoneIndex(interval.OnPower * ftp, zonesMin, zonesMax);
                    tempsParZone[indexOnPower] += interval.OnDuration * interval.Repeat;

                    int indexOffPower = GetZoneIndex(interval.OffPower * ftp, zonesMin, zonesMax);
                    tempsParZone[indexOffPower] += interval.OffDuration * interval.Repeat;
                    break;
            }
        }

        // Afficher les résultats
        AfficherTempsParZone(tempsParZone);
    }

    /// <summary>
    /// Slices the linear ramp from powerLow to powerHigh into 100 equal parts of time, and credits
    /// each part to its band. A part inside 84-97% FTP is also added to index 7, so that time
    /// counts twice.
    /// </summary>
    public void CalculateTimeInZones(float powerLow, float powerHigh, float stepDuration, int[] zonesMin, int[] zonesMax, float[] tempsParZone, int ftp)
    {
        // Inputs are FTP ratios, and zone bounds are in watts.
        powerLow *= ftp;
        powerHigh *= ftp;
        // S'assurer que PowerLow est toujours la plus petite valeur
        if (powerLow > powerHigh)
        {
            float temp = powerLow;
            powerLow = powerHigh;
            powerHigh = temp;
        }

        // Définir la zone SST pour comparaison
        int sstMin = ftp * 84 / 100;
        int sstMax = ftp * 97 / 100;

        // Diviser la durée totale en plusieurs petits intervalles pour calculer uniformément
        int segments = 100; // Par exemple, 100 segments
        float powerStep = (powerHigh - powerLow) / segments;

        for (int i = 0; i < segments; i++)
        {
            // The last part starts at powerLow + 99·powerStep, so powerHigh itself is never
            // sampled. For example, 100→200 W reaches 199 W.
            float currentPower = powerLow + (i * powerStep);

            // Déterminer dans quelle zone de puissance cette tranche tombe
            int zoneIndex = GetZoneIndex(currentPower, zonesMin, zonesMax);

            // Ajouter la durée proportionnelle
            tempsParZone[zoneIndex] += stepDuration / segments;

            // Vérifier si la puissance est dans la zone SST
            if (currentPower >= sstMin && currentPower <= sstMax)
            {
                tempsParZone[7] += stepDuration / segments; // Ajouter le temps pour la zone SST
            }
        }
    }

    /// <summary>
    /// Bounds here are half-open [min, max), unlike the closed test used for steady and cooldown
    /// steps. A power in no band, such as one that is negative, falls to the last index, the
    /// sweet-spot band.
    /// </summary>
    private int GetZoneIndex(float power, int[] zonesMin, int[] zonesMax)
    {
        for (int i = 0; i < zonesMin.Length; i++)
        {
            // Bands 0-6 cover every non-negative power, so index 7 is never returned from inside
            // the loop.
            if (power >= zonesMin[i] && power < zonesMax[i])
            {
                return i;
            }
        }
        return zonesMin.Length - 1; // Par défaut, retourne la dernière zone
    }

    public void Afficher_boutons_confirmation_suppressions_zwo()
    {
        Suppresion_zwo.text = "Are you sure ?";
        btn_suppr.SetActive(false);
        btn_suppr_no.SetActive(true);
        btn_suppr_yes.SetActive(true);
    }

    public void Boutons_No_confirmation_suppressions_zwo()
    {
        btn_suppr_no.SetActive(false);
        btn_suppr_yes.SetActive(false);
        btn_suppr.SetActive(true);
        Suppresion_zwo.text = "";
    }

    public void Suppression_Fichier_zwo()
    {
        if (dropdown_list_zwo.options.Count > 0)
        {
            btn_suppr_no.SetActive(false);
            btn_suppr_yes.SetActive(false);
            btn_suppr.SetActive(true);
            Suppresion_zwo.text = "";
            // Clamping keeps the index valid if the stored value runs past a shortened option
            // list.
            int selected = Mathf.Clamp(dropdown_list_zwo.value, 0, dropdown_list_zwo.options.Count - 1);
            string zwoFilePath = Application.dataPath + "\\Workouts\\" + dropdown_list_zwo.options[selected].text + ".zwo";
            zwofilemanager.DeleteZwoFiles(zwoFilePath);
            // Reloading rebuilds the list and selects the first file, since the deleted one is
            // gone.
            ChargerZwoFiles();
        }
    }
}
