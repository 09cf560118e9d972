/*
 * Drives the main menu's training screen, with hooks into the career, options and workout panels,
 * as a single persistent instance. Start resets shared static state and panels, subscribes to
 * IntervalsManager workout events, then WaitForCompteData waits for account data before loading
 * races, slider ranges, the race list, options and credentials in sequence. Picking a race fills
 * the info texts and waypoint arrays, and starting a ride either loads the local race folder or
 * downloads, checks and unpacks its zip first. Static fields carry the chosen race, start
 * kilometre and toggle states, since static values outlive the scene change to Gen_Training_MT.
 */
using PathCreation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using System.IO.Compression;
using System.IO;
using Assets.SimpleZip;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Xml;
using System.Xml.Serialization;

public partial class Menu_Connexion_MT_Career : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later copy destroys its own GameObject, so this
    /// always points at the first menu created.
    /// </summary>
    public static Menu_Connexion_MT_Career Instance { get; private set; }

    /// <summary>
    /// Taken from this GameObject in Awake, or added there if absent, so it is never null once
    /// Awake has run.
    /// </summary>
    private CareerModeStrategy careerStrategy;

    [Header("UI Graphes")]
    [SerializeField] private Sprite circleSprite;
    [SerializeField] private Sprite circleSprite_Detail;
    public RectTransform graphContainer;

    [Header("UI Workouts")]
    public RectTransform graphContainer_w;

    /// <summary>
    /// Holds the distance slider value truncated to a whole number, although the field is a float.
    /// </summary>
    private float choix_distance;
    private float choix_dplus;

    public GameObject Fenetre_Download;
    public GameObject loadingScreen;
    public Text downloadDataProgress;

    public GameObject btn_Start;
    public GameObject btn_Start_career;
    public GameObject btn_training;
    public GameObject btn_options;
    public GameObject btn_career;

    // UI Training
    [Header("UI Training")]
    public Dropdown dropdown_list_races;
    /// <summary>
    /// Reset to 0 in Start each time the menu opens.
    /// </summary>
    public static float type_parcours;
    public string choix_race;
    public TMP_InputField textInput;
    public static string Nom_Etape;
    public TextMeshProUGUI d_plus;
    public TextMeshProUGUI Distance;
    public TextMeshProUGUI Max_Slope;
    public TextMeshProUGUI slope;
    public TextMeshProUGUI text_type;
    public TextMeshProUGUI text_max_distance;
    public TextMeshProUGUI text_max_dplus;
    public TextMeshProUGUI text_max_debut_parcours;
    public GameObject text_abonnement;
    public GameObject button_abonnement;
    public GameObject button_abonnement_career;
    public Slider Slider_distance_max;
    public Slider Slider_dplus_max;
    public Slider Slider_debut_parcours;
    public Slider slider_chargement;
    /// <summary>
    /// ID of the training race being launched; it names the local folder under Parcours and the zip
    /// file to download.
    /// </summary>
    public static int parcours_training;
    /// <summary>
    /// These static toggle states are reset in Start and set by the toggle handlers below; being
    /// static, they keep their values across the scene load.
    /// </summary>
    public static bool statut_watts_graph;
    public static bool statut_bots;
    public static bool statut_intervals;
    public static bool statut_ghost;
    public static bool statut_interval_detector;
    public static bool statut_interval_ERG;
    public TMP_Dropdown dropdown_list_zwo;
    public GameObject panel_workout;
    public GameObject panel_create_import_delete;
    public GameObject Image_croix;
    public Sprite sprite_croix_fond;
    public Sprite sprite_croix;
    public GameObject button_delete_choix;
    public TextMeshProUGUI text_choix_interval;
    public TextMeshProUGUI text_ghosts;
    public GameObject panel_ERG; // Panel d'affichage de l'option ERG
    public Toggle statutIntervalERG;
    private Coroutine debounceCoroutine;

    [Header("Panels")]
    public GameObject panel_training;
    public GameObject panel_career;
    public GameObject panel_options;
    public GameObject panel_graphe;

    // UI Career
    [Header("UI Career")]
    public TextMeshProUGUI name_race_career;
    public TextMeshProUGUI name_race_stage;
    public TextMeshProUGUI name_race_step1;
    public TextMeshProUGUI name_race_step2;
    public TextMeshProUGUI name_race_type;
    public TextMeshProUGUI name_race_distance;
    public TextMeshProUGUI name_race_slope;
    public TextMeshProUGUI name_race_max_slope;
    public TextMeshProUGUI name_race_elevation;
    public TextMeshProUGUI name_race_load_career;
    public TextMeshProUGUI name_race_load_stage;
    public TextMeshProUGUI name_race_load_step1;
    public TextMeshProUGUI name_race_load_step2;
    public TextMeshProUGUI name_race_load_type;
    public TextMeshProUGUI name_race_load_distance;
    public TextMeshProUGUI name_race_load_slope;
    public TextMeshProUGUI name_race_load_max_slope;
    public TextMeshProUGUI name_race_load_elevation;
    public TextMeshProUGUI text_need_abo;

    // GRanking
    public GameObject btn_GRanking;
    public GameObject btn_PDRanking;
    public GameObject btn_Green_Ranking;
    public GameObject scoreprefab;
    public Transform scoreParent;
    public Transform scoreParent_pd;
    public Transform scoreParent_g;
    public GameObject scoreboard;

    //UI_Career_Menu

    public GameObject panel_all;
    public GameObject panel_newgame;
    public GameObject panel_loadgame;
    public GameObject panel_deletegame;
    public TextMeshProUGUI choix_NewGame_parcours_career;
    public TextMeshProUGUI choix_LoadGame_parcours_career;
    public TextMeshProUGUI choix_DeleteGame_parcours_career;


    public GameObject ScrollviewDeleteGame;
    public GameObject btnDeleteGame;

    public GameObject ScrollviewLoadGame;
    public GameObject btnLoadGame;
    public GameObject panel_info_Load_Game;

    public GameObject btnNewGame;
    public GameObject btnNewGameback;
    public GameObject btnLoadback;

    public TextMeshProUGUI Rankinggeneral;
    public TextMeshProUGUI RankingSprintJersey;
    public TextMeshProUGUI RankingMoutainJersey;

    /// <summary>
    /// Static, so the selected game id stays readable after a scene change.
    /// </summary>
    public static string currentGameId;

    public GameObject prefabCarteParcours; // Prefab de la carte avec texte + image
    public Transform contentParentNewGame;    // Le Content de ta ScrollView
    public Transform contentParentLoadGame;    // Le Content de ta ScrollView
    public Transform contentParentDeleteGame;    // Le Content de ta ScrollView
    private bool isRacesLoaded;
    private int selectedIdCrace;
    private string selectedIdLoadCrace;
    private string selectedIdDeleteCrace;


    // UI Options
    [Header("UI Options")]
    public TMP_InputField input_pseudo;
    public TMP_InputField input_poids;
    public TMP_InputField input_ftp;
    public TMP_InputField input_cp;
    public TMP_InputField input_wprime;
    public Slider TPS_Attente_D_Slider;
    public TextMeshProUGUI tempsdattente;
    public TMP_Dropdown Quality;

    /// <summary>
    /// The static race and stage fields below hold the current selection across scenes; Start
    /// clears NAME_RACE, NAME_ETAPE and NB_STEP and sets DIFFICULTE to 1.
    /// </summary>
    public static int Num_Course;
    public static int Num_Etape;
    public static int Calendar_Race;
    public static int ID_PARCOURS;
    public static int NB_STEP;
    public static int ID_CRACE;
    public static int NIVEAU;
    public static int DIFFICULTE;
    public static int course_admin;
    public static int need_abo;
    public static string NAME_RACE;
    public static string NAME_ETAPE;
    public static int TYPE_ETAPE;
    public static int parcours;

    //Lecture des ZWO
    private ZwoFileManager zwofilemanager;
    private string workoutName;
    private string workoutAuthor;
    private int workoutStepsCount;

    // Reférences aux UI
    [Header("Lecture des ZWO")]
    public TextMeshProUGUI Auteur;
    public TextMeshProUGUI Description;
    public GameObject scrollview_Workouts;
    public GameObject panel_Workouts;
    public GameObject panel_Create_Workouts;
    public GameObject btn_suppr;
    public GameObject btn_suppr_no;
    public GameObject btn_suppr_yes;
    public TextMeshProUGUI Suppresion_zwo;
    public TMP_InputField textInput_zwo;
    public static string choix_name_interval; // nom du workout sélectionné via la scrollview
    public TextMeshProUGUI zone1_FTP;
    public TextMeshProUGUI zone2_FTP;
    public TextMeshProUGUI zone3_FTP;
    public TextMeshProUGUI zone4_FTP;
    public TextMeshProUGUI zone5_FTP;
    public TextMeshProUGUI zone6_FTP;
    public TextMeshProUGUI zone7_FTP;
    public TextMeshProUGUI zone_SST_FTP;
    public TextMeshProUGUI zone1_time;
    public TextMeshProUGUI zone2_time;
    public TextMeshProUGUI zone3_time;
    public TextMeshProUGUI zone4_time;
    public TextMeshProUGUI zone5_time;
    public TextMeshProUGUI zone6_time;
    public TextMeshProUGUI zone7_time;
    public TextMeshProUGUI zone_SST_time;
    public TextMeshProUGUI FTP;
    public TextMeshProUGUI CP;
    public TextMeshProUGUI wprime;
    public TextMeshProUGUI NP_text;         // Normalized Power
    public TextMeshProUGUI TSS;             // Training Stress Score
    public TextMeshProUGUI IF;              // Intensity Factor
    public TextMeshProUGUI Wattsavg;        // Watts Average
    public TextMeshProUGUI kcal;            // Kilocalories burned
    public TextMeshProUGUI totaltime;       // Total workout time
    public TextMeshProUGUI volume;

    // Variables internes
    private float NP, tss, kcalBurned, _if, wattsavg, totalWorkoutTime;
    private WorkoutCalculator calculator;
    private Create_Workouts createWorkouts;
    private string Contenu;
    public WorkoutFile currentWorkout;
    /// <summary>
    /// Set to 0 in Start and to 1 only after HandleWorkoutsRetrieved converts a workout without an
    /// exception.
    /// </summary>
    public int currentWorkout_calendar_icu;
    private IntervalsManager intervalsManager;
    public TextMeshProUGUI InfoText;
    private ProcessWorkout processWorkout;
    public TextMeshProUGUI text_msg_error;


    private bool dataLoaded = false;
    /// <summary>
    /// Start sets this to 1 and the slider sets it in whole kilometres; LoadAsync turns it into
    /// metres just before the scene loads.
    /// </summary>
    public static int debut_km_parcours;

    /// <summary>
    /// If btn_Start or the race dropdown is unassigned, Start returns at once, so nothing below
    /// runs, including the data loading coroutine.
    /// </summary>
    void Start()
    {
        if (btn_Start == null || dropdown_list_races == null)
        {
            Debug.LogError("UI elements are not assigned in the inspector.");
            return;
        }

        // Empties the race and graph collections before the loading coroutines refill them, so
        // entries from an earlier visit to the menu do not pile up.
        Ser_Data_Races.Clear();
        Ser_Parcours.Clear();
        List_Graph.Clear();
        List_Circle.Clear();
        List_Circle_Detail.Clear();
        List_Connection.Clear();
        List_Graph_w.Clear();
        List_Circle_w.Clear();

        type_parcours = 0;

        panel_training.SetActive(true);
        panel_career.SetActive(false);
        panel_options.SetActive(false);
        panel_graphe.SetActive(true);
        panel_ERG.SetActive(false);

        // Clears the career detail data so a new career load starts from an empty team and peloton
        // list.
        Detail_Career_Step5.Chargement_data = 0;
        Detail_Career_Step5.List_Data_TEAMS.Clear();
        Detail_Career_Step5.List_Data_Bots_Peloton.Clear();

        NAME_RACE = "";
        NAME_ETAPE = "";
        NB_STEP = 0;

        debut_km_parcours = 1;
        Fenetre_Download.SetActive(false);
        btn_Start.SetActive(false);

        panel_workout.SetActive(false);
        panel_create_import_delete.SetActive(true);
        button_delete_choix.SetActive(false);
        text_choix_interval.text = "";
        choix_name_interval = "";
        text_ghosts.text = "";
        text_msg_error.text = "";
        statut_bots = true;
        statut_watts_graph = false;
        statut_intervals = false;
        statut_ghost = false;
        statut_interval_detector = false;
        statut_interval_ERG = false;

        zwofilemanager = new ZwoFileManager();
        btn_suppr_no.SetActive(false);
        btn_suppr_yes.SetActive(false);

        panel_Create_Workouts.SetActive(false);
        Suppresion_zwo.text = "";

        btnNewGame.SetActive(false);
        btnNewGameback.SetActive(true);
        btnLoadback.SetActive(true);
        btnLoadGame.SetActive(false);

        currentWorkout_calendar_icu = 0;
        DIFFICULTE = 1;

        // A W' of 0 is replaced by 1 before WorkoutCalculator is built, so the calculator never
        // receives zero.
        if (Compte.MCompte.WPRIME == 0) {
                Compte.MCompte.WPRIME = 1;    
        }
        calculator = new WorkoutCalculator(Compte.MCompte.WPRIME);
        if (panel_Create_Workouts != null)
        {
            createWorkouts = panel_Create_Workouts.GetComponent<Create_Workouts>();
            if (createWorkouts != null)
            {
                createWorkouts.Initialize(this);
            }
        }

        // All three rider arrays are indexed with T_Coureur's length, so G_Coureur and PD_Coureur
        // must be at least as long as T_Coureur.
        for (int i = 0; i < T_Coureur.Length; i++)
        {
            T_Coureur[i] = 0;
            G_Coureur[i] = 0;
            PD_Coureur[i] = 0;
        }

        intervalsManager = FindObjectOfType<IntervalsManager>();
        // Without an IntervalsManager, Start returns here before the workout subscription and
        // before WaitForCompteData, so no races are loaded.
        if (intervalsManager == null)
        {
            Debug.LogError("IntervalsManager non trouvé dans la scène !");
            return;
        }

        processWorkout = gameObject.AddComponent<ProcessWorkout>();
        // The handler is subscribed before CheckWorkouts is called, so a response raised during
        // that call is not missed.
        intervalsManager.OnWorkoutsRetrieved += HandleWorkoutsRetrieved;
        intervalsManager.CheckWorkouts();

        // Attendre que les données de compte soient chargées avant de charger les parcours
        StartCoroutine(WaitForCompteData());
    }

    /// <summary>
    /// Escape clears the general and points ranking rows and hides all three ranking buttons; rows
    /// under scoreParent_g are left in place.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            foreach (Transform child in scoreParent)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in scoreParent_pd)
            {
                Destroy(child.gameObject);
            }
            btn_GRanking.SetActive(false);
            btn_PDRanking.SetActive(false);
            btn_Green_Ranking.SetActive(false);
        }
    }

    /// <summary>
    /// WaitUntil checks Data_Obvatro.DataIsLoaded once per frame; after that the steps run strictly
    /// in order, each yield finishing before the next.
    /// </summary>
    private IEnumerator WaitForCompteData()
    {
        // Attends jusqu'à ce que les données soient chargées
        yield return new WaitUntil(() => Data_Obvatro.DataIsLoaded);

        Debug.Log("Données chargées dans la classe compte. Chargement des données de course...");

        // Les parcours du dossier Parcours et les courses en ligne, puis les valeurs une fois les données disponibles
        yield return StartCoroutine(gameObject.AddComponent<Chargement_races>().Charger_Parcours());
        yield return StartCoroutine(CheckRaces_MT());
        // Slider ranges are set only after both loading coroutines have completed, then the race
        // list is built from those slider values.
        MAJ_Valeurs_Sliders();
        Charger_Parcours();
        Chargement_Options();
        // Both credential coroutines are started without waiting for them, so they run side by
        // side after the method ends.
        StartCoroutine(FetchCredentials());
        StartCoroutine(FetchCredentialsstrv());
    }

    /// <summary>
    /// Awake runs before Start, so careerStrategy and Instance are ready before any Start code uses
    /// them; a duplicate still gets a CareerModeStrategy before it is destroyed.
    /// </summary>
    void Awake()
    {
        careerStrategy = GetComponent<CareerModeStrategy>();
        if (careerStrategy == null)
        {
            careerStrategy = gameObject.AddComponent<CareerModeStrategy>();
        }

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
    /// Only the first workout from the JSON is used; on an empty or null result nothing changes.
    /// </summary>
    private void HandleWorkoutsRetrieved(string jsonResponse)
    {
        ProcessWorkout.WorkoutResponse[] workouts = ProcessWorkout.GetWorkoutResponsesFromJson(jsonResponse);

        if (workouts == null || workouts.Length == 0)
        {
            Debug.Log("Aucun workout trouvé.");
            return;
        }

        // On prend le premier workout
        ProcessWorkout.WorkoutResponse firstWorkout = workouts[0];

        // If the conversion throws, the error is logged, and currentWorkout and the calendar flag
        // keep their earlier values because the assignment never happens.
        try
        {
            // Transformer en WorkoutFile
            currentWorkout = new ProcessWorkout().ToWorkoutFile(firstWorkout);
            Debug.Log($"Workout transformé : {currentWorkout.Name}");
            currentWorkout_calendar_icu = 1;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Erreur lors de la transformation du workout : {ex.Message}");
        }
    }

    /// <summary>
    /// Looks for today's Ride workout and fills the workout panel from it; on success an absent
    /// message becomes an empty string, otherwise the result's message is shown as it is.
    /// </summary>
    private void HandleWorkoutsRetrievedAndUpdate(string jsonResponse)
    {
        DateTime today = DateTime.Today; // Pas besoin de forcer la date
        ProcessWorkout.WorkoutResult result = ProcessWorkout.GetTodayRideWorkout(jsonResponse, today);

        if (result.Workout != null)
        {
            // Mise à jour de l’objet WorkoutFile à partir du workout trouvé
            currentWorkout = processWorkout.ToWorkoutFile(result.Workout);
            if (currentWorkout != null)
            {
                workoutName = currentWorkout.Name;
                workoutAuthor = currentWorkout.Author;
                workoutStepsCount = currentWorkout.WorkoutSteps.Count;
                Auteur.text = "Intervals.icu";
                Description.text = currentWorkout.Description;
                InfoText.text = result.Message ?? "";
                PopulateData(currentWorkout);
                Debug.Log("Interface mise à jour avec le workout : " + currentWorkout.Name);
            }
            else
            {
                Debug.LogError("Le workout n'a pas pu être chargé correctement.");
                InfoText.text = "Erreur lors du chargement de l’activité.";
            }
        }
        else
        {
            Debug.LogError("Aucune activité 'Ride' valide trouvée pour aujourd'hui.");
            InfoText.text = result.Message;
        }
    }

    /// <summary>
    /// Both workout handlers are removed even though Start only adds one; removing a delegate that
    /// was never added does nothing in C#.
    /// </summary>
    void OnDestroy()
    {
        if (intervalsManager != null)
        {
            intervalsManager.OnWorkoutsRetrieved -= HandleWorkoutsRetrieved;
            intervalsManager.OnWorkoutsRetrieved -= HandleWorkoutsRetrievedAndUpdate;
        }

        // Each card in the three scroll views drops its click handler, so cards that outlive this
        // menu no longer call into it.
        foreach (Transform child in contentParentNewGame)
        {
            var carte = child.GetComponent<CarteParcoursUI>();
            if (carte != null)
            {
                carte.OnCarteClicked -= HandleCarteClick;
            }
        }

        foreach (Transform child in contentParentLoadGame)
        {
            var carte = child.GetComponent<CarteParcoursUI>();
            if (carte != null)
            {
                carte.OnCarteClicked -= HandleLoadClick;
            }
        }

        foreach (Transform child in contentParentDeleteGame)
        {
            var carte = child.GetComponent<CarteParcoursUI>();
            if (carte != null)
            {
                carte.OnCarteClicked -= HandleDeleteClick;
            }
        }
    }

    //LE CODE POUR LA PARTIE TRAINING DU MODE CARRIERE

    public void Lancer_Partie_Training()
    {
        // The start flag and game timer are reset before any check, even when no race is chosen.
        CountDownStart.start_game = 0;
        Timer_Game.timer_game = 0.0f;

        // Nothing happens when choix_race is empty; MettreAJourInfosCourse sets it from the same
        // Nom_Etape field that this Find matches on.
        if (choix_race != "")
        {
            // Chercher la course en fonction du nom sélectionné
            Serialize_Parcours selectedRace = Ser_Parcours.Find(x => x.Nom_Etape == (string)choix_race);

            Detail_Training_MT.Charger_Training(selectedRace);
            parcours_training = selectedRace.ID_Race;
            Detail_Training_MT.ID_Course = selectedRace.ID_Race;

            Debug.Log("Obvatro Cycling_Data\\Parcours\\" + parcours_training.ToString());

            // When the race folder is already present, the update post and the scene load are
            // started together; the load does not wait for the post to finish.
            if (Directory.Exists(Application.dataPath + "\\Parcours\\" + parcours_training.ToString()))
            {
                StartCoroutine(MAJRACE_Training());
                LoadLevel();
            }
            else
            {
                Debug.Log("Le parcours n'existe pas, on le telecharge.");
                Fenetre_Download.SetActive(true);
                StartCoroutine(Download_Race_ZIP());
            }
        }
    }

    IEnumerator Download_Race_ZIP()
    {
        // Downloads the race zip for parcours_training, checks that every entry stays inside
        // Parcours, unpacks it there, deletes the zip, then starts the same update and scene load
        // as the local path.
        using (var uwr = UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + parcours_training.ToString() + ".zip"))
        {
            UnityWebRequestAsyncOperation operation = uwr.SendWebRequest();

            // Boucle jusqu'à ce que la requête soit terminée
            while (!operation.isDone)
            {
                // Progress is shown as a percentage with one decimal, for example 0.25 gives
                // "25.0".
                downloadDataProgress.text = ((uwr.downloadProgress) * 100).ToString("F1");
                yield return null; // Attend la prochaine frame
            }
            // On a failed request the download window is hidden and no scene is loaded.
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Téléchargement du parcours impossible : " + uwr.error);
                Fenetre_Download.SetActive(false);
                yield break;
            }
            string a = Application.dataPath;
            // The archive is checked in memory before anything is written, so a rejected zip never
            // reaches the disk.
            if (!EntreesDansDossier(uwr.downloadHandler.data, a + "\\Parcours\\"))
            {
                Debug.LogError("Archive du parcours invalide : une entrée sort du dossier Parcours.");
                Fenetre_Download.SetActive(false);
                yield break;
            }
            File.WriteAllBytes(a + "\\Parcours\\" + parcours_training.ToString() + ".zip", uwr.downloadHandler.data);
            Zip.DecompressArchive(a + "\\Parcours\\" + parcours_training.ToString() + ".zip", a + "\\Parcours\\", true);

            // The zip is removed once unpacked, leaving only the extracted race folder.
            File.Delete(a + "\\Parcours\\" + parcours_training.ToString() + ".zip");

            StartCoroutine(MAJRACE_Training());

            LoadLevel();
        }

    }

    /// <summary>
    /// Returns true only if every entry in the zip resolves to a path inside dossier; an archive
    /// with no entries passes, and data that is not a zip makes the ZipArchive constructor throw.
    /// </summary>
    internal static bool EntreesDansDossier(byte[] data, string dossier)
    {
        string racine = Path.GetFullPath(dossier);
        // The trailing separator stops a sibling folder whose name starts with the same text, such
        // as ParcoursX next to Parcours, from passing the prefix test.
        if (!racine.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            racine += Path.DirectorySeparatorChar;
        }
        using (var archive = new System.IO.Compression.ZipArchive(new MemoryStream(data), System.IO.Compression.ZipArchiveMode.Read))
        {
            foreach (var entry in archive.Entries)
            {
                // GetFullPath resolves ".." segments, so an entry named "../x.txt" lands above the
                // root and fails; a rooted entry name makes Path.Combine return that name alone,
                // which also fails unless it lies under the root.
                string cible = Path.GetFullPath(Path.Combine(racine, entry.FullName));
                if (!cible.StartsWith(racine, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
        }
        return true;
    }

    IEnumerator LoadAsync()
    {
        Debug.Log("debut_km_parcours " + debut_km_parcours.ToString() + " Distance.text " + Distance.text);

        // A start value of "0" becomes 1; any other value is parsed, truncated to whole
        // kilometres, then multiplied by 1000, so "2.5" gives 2000.
        if (text_max_debut_parcours.text == "0")
        {
            debut_km_parcours = 1;
        }
        if ((text_max_debut_parcours.text != "0") && text_max_debut_parcours.ToString() != (Distance.text))
        {
            debut_km_parcours = (int)float.Parse(text_max_debut_parcours.text) * 1000;
        }

        // The menu buttons are hidden so no second launch can start while the scene loads.
        btn_training.SetActive(false);
        btn_options.SetActive(false);
        btn_career.SetActive(false);

        // Vérifier si un ghost est disponible
        if (text_ghosts.text == "No ghost")
        {
            statut_ghost = false; // Ignorer statut_ghost s'il n'y a pas de ghost
        }

        loadingScreen.SetActive(true);

        AsyncOperation operation = SceneManager.LoadSceneAsync("Gen_Training_MT");

        while (!operation.isDone)
        {
            // Unity's AsyncOperation.progress holds at 0.9 until the scene activates, so it is
            // divided by 0.9 to fill the bar; 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            slider_chargement.value = progress;
            yield return null;
        }
    }

    public void LoadLevel()
    {
        StartCoroutine(LoadAsync());
    }

    /// <summary>
    /// Posts the race id to the server; the outcome is only logged, and callers start the scene
    /// load without waiting for it.
    /// </summary>
    IEnumerator MAJRACE_Training()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_race", Detail_Training_MT.ID_Course);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_MAJRACE_TRAINING, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("MAJRACE_TRAINING. Error");
            }
            else
            {
                Debug.Log("Form upload complete!");
            }
        }
    }

    public void changeToggleState_wattsgraph(bool state)
    {
        statut_watts_graph = state;
    }

    public void changeToggleState_bots(bool state)
    {
        statut_bots = state;
    }

    /// <summary>
    /// Switching intervals on opens the workout panel and reloads the ZWO list; switching it off
    /// leaves the panel as it is.
    /// </summary>
    public void changeToggleState_intervals(bool state)
    {
        statut_intervals = state;
        if (statut_intervals)
        {
            panel_workout.SetActive(true);
            ChargerZwoFiles();
        }
    }
    public void changeToggleState_ghost(bool state)
    {
        statut_ghost = state;
    }

    public void changeToggleState_ERG(bool state)
    {
        statut_interval_ERG = state;
    }

    public void changeToogleState_Interval_Detector(bool state)
    {
        statut_interval_detector = state;
        Debug.Log("Lancement detector " + statut_interval_detector);
    }

    // LE CODE POUR L'INTERFACE TRAINING, CAREER ,OPTIONS

    void MAJ_Valeurs_Sliders()
    {
        // Vérifie si la liste des courses est déjà chargée
        if (Connexion_Database.listeRacesChargees.Count > 0)
        {
            // Calcul des valeurs maximales pour chaque paramètre
            Slider_distance_max.maxValue = (float)(Connexion_Database.listeRacesChargees.Max(x => x.Distance_Totale) / 1000);
            Slider_distance_max.value = Slider_distance_max.maxValue;
            text_max_distance.text = ((float)Slider_distance_max.value).ToString();

            Slider_dplus_max.maxValue = Connexion_Database.listeRacesChargees.Max(x => x.D_Plus);
            Slider_dplus_max.value = Slider_dplus_max.maxValue;
            text_max_dplus.text = ((float)Slider_dplus_max.value).ToString();
        }
    }

    /// <summary>
    /// Builds a Bezier path through the race waypoints, samples points along it, and passes their x
    /// and y values plus a start index to Ajout_datas_ListGraph; demande is passed through
    /// unchanged.
    /// </summary>
    void Creation_Waypoints_Graphe(int demande)
    {
        float distanceInterval = 0f;
        int pas;
        List<Vector3> points_series = new List<Vector3>();
        List<Vector3> waypoints = new List<Vector3>();

        for (int i = 0; i < waypoint_x.Length; i++)
        {
            waypoints.Add(new Vector3((float)waypoint_x[i], (float)waypoint_y[i], (float)waypoint_z[i]));
        }

        BezierPath path = new BezierPath(waypoints, false);
        // A new GameObject is created on each call to supply the transform that VertexPath needs.
        VertexPath vertexPath = new VertexPath(path, new GameObject().transform, 0.3f, 0.0f);

        // The sampling step grows with the route length: under 20000 it is 25, under 50000 it is
        // 50, otherwise 100, so a 30000 route is sampled every 50.
        if (vertexPath.length < 20000)
        {
            pas = 25;
        }
        else if (vertexPath.length < 50000)
        {
            pas = 50;
        }
        else
        {
            pas = 100;
        }

        while (distanceInterval < vertexPath.length)
        {
            // Samples closer than 3 to the start or within 1 of the end are skipped, so the
            // distance 0 sample is never kept.
            if (distanceInterval > 3 && distanceInterval < (vertexPath.length - 1))
            {
                points_series.Add(vertexPath.GetPointAtDistance(distanceInterval));
            }
            distanceInterval += pas;
        }
        double[] xx = points_series.Select(v => (double)v.x).ToArray();
        double[] yy = points_series.Select(v => (double)v.y).ToArray();


        // The start index uses integer arithmetic: with debut_km_parcours 5 and a step of 50, 5 *
        // 1000 / 50 gives 100.
        Ajout_datas_ListGraph(xx, yy, (debut_km_parcours * 1000 / pas), demande);
    }

    // Fonction de mise à jour du texte dans TextMeshPro
    public void Changer_Valeur_max_distance(float value)
    {
        // The value is truncated to a whole number and the race search text is cleared so that it
        // does not conflict with the slider filter.
        choix_distance = (int)value;
        text_max_distance.text = choix_distance.ToString();
        textInput.text = "";
    }

    // Fonction permettant de mettre à jour la liste déroulante uniquement quand le slider est relâché
    public void Changer_valeur_max_distance_bouton_relache()
    {
        // The list is rebuilt only when the slider is released, not on every value change.
        Charger_Parcours(); // Recharge la liste avec les nouvelles valeurs uniquement si la liste est déjà initialisée.
    }

    // Fonction de mise à jour du texte dans TextMeshPro
    public void Changer_Valeur_max_dplus(float value)
    {
        choix_dplus = (int)value;
        text_max_dplus.text = choix_dplus.ToString();
        textInput.text = "";
    }

    // Fonction permettant de mettre à jour la liste déroulante uniquement quand le slider est relâché
    public void Changer_Valeur_max_dplus_bouton_relache()
    {
        Charger_Parcours(); // Recharge la liste avec les nouvelles valeurs uniquement si la liste est déjà initialisée.
    }

    public void Changer_Valeur_debut_parcours(float value)
    {
        // Only updates the value and its label; the graph is redrawn on release.
        debut_km_parcours = (int)value;
        text_max_debut_parcours.text = debut_km_parcours.ToString();
    }

    public void Changer_Valeur_debut_parcours_bouton_relache()
    {
        // The graph is redrawn only when names holds at least one race; it is called with demande
        // 2.
        if (names.Any()) // Vérifie que `names` n'est pas vide
        {
            Creation_Waypoints_Graphe(2);
        }
    }

    public void Lancer_Abonnement()
    {
        Application.OpenURL(Data_Obvatro.url_abonnement);
    }

    /// <summary>
    /// Shows the saved ghost time for the given race and login, or "No ghost" when the file or a
    /// matching entry is missing.
    /// </summary>
    public void DisplayGhostInfo(string ghostName, string login)
    {
        string filePath = Application.dataPath + "\\Data\\" + Data_Obvatro.fileName_ghosts;

        if (File.Exists(filePath))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GhostInfoCollection));
            // DTD processing is prohibited and no resolver is set, so the reader neither processes
            // DTDs nor fetches external resources while reading the ghosts file.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

            using (StreamReader reader = new StreamReader(filePath))
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                GhostInfoCollection collection = (GhostInfoCollection)serializer.Deserialize(xmlReader);

                // Rechercher le fantôme correspondant
                GhostInfo selectedGhost = collection.Ghosts.Find(g => g.Name == ghostName && g.Login == login);

                if (selectedGhost != null)
                {
                    // Afficher les informations du fantôme
                    TimeSpan TS = TimeSpan.FromSeconds(selectedGhost.Duration);
                    text_ghosts.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", TS.Hours, TS.Minutes, TS.Seconds);
                }
                else
                {
                    text_ghosts.text = "No ghost";
                }
            }
        }
        else
        {
            text_ghosts.text = "No ghost";
        }
    }

    /// <summary>
    /// Fills the race info texts, stores the waypoints and chosen race name, shows the ghost time,
    /// and sets the subscription prompt or the start button for the given race.
    /// </summary>
    private void MettreAJourInfosCourse(Serialize_Parcours MRace)
    {
        if (MRace == null)
        {
            Debug.LogWarning("MRace est null\u202F! Les informations de la course ne peuvent pas être mises à jour.");
            return;
        }

        d_plus.text = MRace.D_Plus.ToString("F1");
        Distance.text = (MRace.Distance_Off / 1000f).ToString("F1");
        // The start slider's maximum is one less than the whole kilometres and is left unchanged
        // for routes under 1000; a Distance_Off of 42700 gives 41.
        if ((int)(MRace.Distance_Off / 1000) - 1 >= 0)
        {
            Slider_debut_parcours.maxValue = (int)((MRace.Distance_Off / 1000) - 1);
        }
        // The average slope is climb over distance as a percentage: 850 over 42700 gives "2.0".
        slope.text = (((float)MRace.D_Plus / (float)MRace.Distance_Off) * 100f).ToString("F1");
        Max_Slope.text = MRace.Pourcent.Max().ToString("F1");

        // These arrays are what Creation_Waypoints_Graphe reads when it builds the profile graph.
        waypoint_x = MRace.waypoint_x;
        waypoint_y = MRace.waypoint_y;
        waypoint_z = MRace.waypoint_z;

        Nom_Etape = MRace.Nom_Etape;
        choix_race = MRace.Nom_Etape;

        Serialize_Data_Races race_abo = Connexion_Database.Ser_Data_Races.Find(x => x.ID_RACE == MRace.ID_Race);

        int value_abo = TesterAbonnement(Compte.MCompte.Abonnement);

        if (dropdown_list_races != null && dropdown_list_races.options.Count > 0)
        {
            // The ghost lookup uses the dropdown's selected option text rather than MRace's own
            // name.
            string selectedRaceName = dropdown_list_races.options[dropdown_list_races.value].text; // Nom de la course sélectionnée
            DisplayGhostInfo(selectedRaceName, Compte.login); // Afficher les ghosts de cette course pour l'utilisateur actuel
        }

        // For a race that needs a subscription, a result of 0 from TesterAbonnement shows the
        // subscription prompt and hides Start; in every other case Start appears only if the race
        // list is not empty.
        if (race_abo.ABONNEMENT == 1)
        {
            if (value_abo == 0)
            {
                text_abonnement.SetActive(true);
                button_abonnement.SetActive(true);
                btn_Start.SetActive(false);
            }
            else
            {
                text_abonnement.SetActive(false);
                button_abonnement.SetActive(false);
                if (names.Count > 0)
                {
                    btn_Start.SetActive(true);
                }
            }
        }
        else
        {
            text_abonnement.SetActive(false);
            button_abonnement.SetActive(false);
            if (names.Count > 0)
            {
                btn_Start.SetActive(true);
            }
        }
    }
}
