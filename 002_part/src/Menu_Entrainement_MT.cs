/*
 * Runs the training menu of this partial class. On Start it clears the shared race, course and
 * graph lists, hides every interval sub-menu, zeroes the interval inputs and arrays, and fetches
 * the live races from the server; Charger_Parcours then lists the courses. The type slider and the
 * circuit toggle clear the search box and list the courses again, while the watts-graph, bots and
 * intervals toggles only set static flags. Starting a ride copies the chosen course and those
 * flags into Menu_Connexion_MT_Career's statics. If the course's folder is missing, its archive is
 * downloaded and extracted first; then the ride is reported to the server and the Gen_Training_MT
 * scene loads behind a progress bar.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Assets.SimpleZip;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using TMPro;

public partial class Menu_Entrainement_MT : MonoBehaviour
{
    public Dropdown dropdown;
    public GameObject loadingScreen;
    public Slider slider;
    public GameObject menu_intervals_Personal, menu_intervals_Strength, menu_intervals_Z2B, menu_intervals_Z2H, menu_intervals_Z1, menu_intervals_SST ;
    public GameObject menu_intervals_THRESHOLD, menu_intervals_LACTATE, menu_intervals_HIIT, menu_intervals_GIMENEZ, menu_intervals_RAMPTEST, menu_intervals_VO2, menu_intervals_Choix;
    public GameObject Fenetre_Download;
    /// <summary>
    /// Name of the chosen course, matched against Nom_Etape in Ser_Parcours when the ride starts;
    /// while it is null or empty the start button does nothing.
    /// </summary>
    public string choix;
    public static int parcours_training;
    [SerializeField] private Sprite circleSprite;
    public RectTransform graphContainer;
    public Text d_plus, Difficulte, Distance, Max_Slope, slope;
    public TMP_InputField textInput;
    public static float slope_average;
    public Slider slider_type;
    public Text text_type;
    /// <summary>
    /// Course filter set by Changer_Type, always a whole number from the slider's value, kept as a
    /// float; Start resets it to 0, which is labelled "All".
    /// </summary>
    public static float type;

    /// <summary>
    /// Static so its value outlives this menu; Lancer_Partie_Training copies it and statut_bots
    /// into Menu_Connexion_MT_Career. Start resets them to false and true.
    /// </summary>
    public static bool statut_watts_graph;
    public static bool statut_bots;
    /// <summary>
    /// Set by the intervals toggle; turning it off also resets intervals_Statut to 0.
    /// </summary>
    public static bool statut_intervals;

    public Text Intervals_Error, Intervals_Error_VO2, Intervals_Error_RAMPTEST, Intervals_Error_GIMENEZ, Intervals_Error_Strength, Intervals_Error_Z2B, Intervals_Error_Z2H , Intervals_Error_Z1;
    public Text Intervals_Error_SST, Intervals_Error_THRESHOLD, Intervals_Error_LACTATE, Intervals_Error_HIIT;
    public static string Nom_Etape;
    public static int Type_intervals;
    public static string Target_kgs;
    public Toggle Toggle_Interval;

    public Text downloadDataProgress;
    public GameObject btn_Start;

    /// <summary>
    /// Six blocks of eight inputs, each a B and an R field followed by three T/W pairs (T1–T18,
    /// W1–W18). Button_Reset_Intervals sets all 48 of these to "0".
    /// </summary>
    public TMP_InputField textInputB1, textInputR1, textInputT1, textInputW1, textInputT2, textInputW2, textInputT3, textInputW3;
    public TMP_InputField textInputB2, textInputR2, textInputT4, textInputW4, textInputT5, textInputW5, textInputT6, textInputW6;
    public TMP_InputField textInputB3, textInputR3, textInputT7, textInputW7, textInputT8, textInputW8, textInputT9, textInputW9;
    public TMP_InputField textInputB4, textInputR4, textInputT10, textInputW10, textInputT11, textInputW11, textInputT12, textInputW12;
    public TMP_InputField textInputB5, textInputR5, textInputT13, textInputW13, textInputT14, textInputW14, textInputT15, textInputW15;
    public TMP_InputField textInputB6, textInputR6, textInputT16, textInputW16, textInputT17, textInputW17, textInputT18, textInputW18;
    public TMP_InputField textInputWTBS, textInput_Target;

    public TMP_InputField textInputB1_WP, textInputR1_WP, textInputT1_WP, textInputW1_WP, textInputT2_WP, textInputW2_WP, textInputT3_WP, textInputW3_WP;
    public TMP_InputField textInputB1_Exo, textInputR1_Exo, textInputT1_Exo, textInputT2_Exo, textInputW2_Exo, textInputT3_Exo, textInputW3_Exo;
    public TMP_InputField textInputB1_Recov, textInputR1_Recov, textInputT1_Recov, textInputW1_Recov, textInputT2_Recov, textInputW2_Recov, textInputT3_Recov, textInputW3_Recov;

    public TMP_InputField textInputB1_Z2B, textInputR1_Z2B, textInputT1_Z2B, textInputW1_Z2B, textInputT2_Z2B, textInputW2_Z2B, textInputT3_Z2B, textInputW3_Z2B;
    public TMP_InputField textInputB1_Z2H, textInputR1_Z2H, textInputT1_Z2H, textInputW1_Z2H, textInputT2_Z2H, textInputW2_Z2H, textInputT3_Z2H, textInputW3_Z2H;
    public TMP_InputField textInputB1_Z1, textInputR1_Z1, textInputT1_Z1, textInputW1_Z1, textInputT2_Z1, textInputW2_Z1, textInputT3_Z1, textInputW3_Z1;

    public TMP_InputField textInputB1_WP_SST, textInputR1_WP_SST, textInputT1_WP_SST, textInputW1_WP_SST, textInputT2_WP_SST, textInputW2_WP_SST, textInputT3_WP_SST, textInputW3_WP_SST;
    public TMP_InputField textInputB1_Exo_SST, textInputR1_Exo_SST, textInputT1_Exo_SST, textInputW1_Exo_SST, textInputT2_Exo_SST, textInputW2_Exo_SST, textInputT3_Exo_SST, textInputW3_Exo_SST;
    public TMP_InputField textInputB1_Recov_SST, textInputR1_Recov_SST, textInputT1_Recov_SST, textInputW1_Recov_SST, textInputT2_Recov_SST, textInputW2_Recov_SST, textInputT3_Recov_SST, textInputW3_Recov_SST;

    public TMP_InputField textInputB1_WP_THRESHOLD, textInputR1_WP_THRESHOLD, textInputT1_WP_THRESHOLD, textInputW1_WP_THRESHOLD, textInputT2_WP_THRESHOLD, textInputW2_WP_THRESHOLD, textInputT3_WP_THRESHOLD, textInputW3_WP_THRESHOLD;
    public TMP_InputField textInputB1_Exo_THRESHOLD, textInputR1_Exo_THRESHOLD, textInputT1_Exo_THRESHOLD, textInputW1_Exo_THRESHOLD, textInputT2_Exo_THRESHOLD, textInputW2_Exo_THRESHOLD, textInputT3_Exo_THRESHOLD, textInputW3_Exo_THRESHOLD;
    public TMP_InputField textInputB1_Recov_THRESHOLD, textInputR1_Recov_THRESHOLD, textInputT1_Recov_THRESHOLD, textInputW1_Recov_THRESHOLD, textInputT2_Recov_THRESHOLD, textInputW2_Recov_THRESHOLD, textInputT3_Recov_THRESHOLD, textInputW3_Recov_THRESHOLD;
    
    public TMP_InputField textInputB1_WP_LACTATE, textInputR1_WP_LACTATE, textInputT1_WP_LACTATE, textInputW1_WP_LACTATE, textInputT2_WP_LACTATE, textInputW2_WP_LACTATE, textInputT3_WP_LACTATE, textInputW3_WP_LACTATE;
    public TMP_InputField textInputB1_Exo_LACTATE, textInputR1_Exo_LACTATE, textInputT1_Exo_LACTATE, textInputW1_Exo_LACTATE, textInputT2_Exo_LACTATE, textInputW2_Exo_LACTATE, textInputT3_Exo_LACTATE, textInputW3_Exo_LACTATE;
    public TMP_InputField textInputB1_Recov_LACTATE, textInputR1_Recov_LACTATE, textInputT1_Recov_LACTATE, textInputW1_Recov_LACTATE, textInputT2_Recov_LACTATE, textInputW2_Recov_LACTATE, textInputT3_Recov_LACTATE, textInputW3_Recov_LACTATE;
    
    public TMP_InputField textInputB1_WP_HIIT, textInputR1_WP_HIIT, textInputT1_WP_HIIT, textInputW1_WP_HIIT, textInputT2_WP_HIIT, textInputW2_WP_HIIT, textInputT3_WP_HIIT, textInputW3_WP_HIIT;
    public TMP_InputField textInputB1_Exo_HIIT, textInputR1_Exo_HIIT, textInputT1_Exo_HIIT, textInputW1_Exo_HIIT, textInputT2_Exo_HIIT, textInputW2_Exo_HIIT, textInputT3_Exo_HIIT, textInputW3_Exo_HIIT;
    public TMP_InputField textInputB1_Recov_HIIT, textInputR1_Recov_HIIT, textInputT1_Recov_HIIT, textInputW1_Recov_HIIT, textInputT2_Recov_HIIT, textInputW2_Recov_HIIT, textInputT3_Recov_HIIT, textInputW3_Recov_HIIT;

    public TMP_InputField textInputB1_WP_GIMENEZ, textInputR1_WP_GIMENEZ, textInputT1_WP_GIMENEZ, textInputW1_WP_GIMENEZ, textInputT2_WP_GIMENEZ, textInputW2_WP_GIMENEZ, textInputT3_WP_GIMENEZ, textInputW3_WP_GIMENEZ;
    public TMP_InputField textInputB1_Exo_GIMENEZ, textInputR1_Exo_GIMENEZ, textInputT1_Exo_GIMENEZ, textInputW1_Exo_GIMENEZ, textInputT2_Exo_GIMENEZ, textInputW2_Exo_GIMENEZ, textInputT3_Exo_GIMENEZ, textInputW3_Exo_GIMENEZ;
    public TMP_InputField textInputB1_Recov_GIMENEZ, textInputR1_Recov_GIMENEZ, textInputT1_Recov_GIMENEZ, textInputW1_Recov_GIMENEZ, textInputT2_Recov_GIMENEZ, textInputW2_Recov_GIMENEZ, textInputT3_Recov_GIMENEZ, textInputW3_Recov_GIMENEZ;

    public TMP_InputField textInputB1_1_RAMPTEST, textInputR1_1_RAMPTEST, textInputT1_1_RAMPTEST, textInputW1_1_RAMPTEST, textInputT2_1_RAMPTEST, textInputW2_1_RAMPTEST, textInputT3_1_RAMPTEST, textInputW3_1_RAMPTEST;
    public TMP_InputField textInputB1_2_RAMPTEST, textInputR1_2_RAMPTEST, textInputT1_2_RAMPTEST, textInputW1_2_RAMPTEST, textInputT2_2_RAMPTEST, textInputW2_2_RAMPTEST, textInputT3_2_RAMPTEST, textInputW3_2_RAMPTEST;
    public TMP_InputField textInputB1_3_RAMPTEST, textInputR1_3_RAMPTEST, textInputT1_3_RAMPTEST, textInputW1_3_RAMPTEST, textInputT2_3_RAMPTEST, textInputW2_3_RAMPTEST, textInputT3_3_RAMPTEST, textInputW3_3_RAMPTEST;
    public TMP_InputField textInputB1_4_RAMPTEST, textInputR1_4_RAMPTEST, textInputT1_4_RAMPTEST, textInputW1_4_RAMPTEST, textInputT2_4_RAMPTEST, textInputW2_4_RAMPTEST, textInputT3_4_RAMPTEST, textInputW3_4_RAMPTEST;
    public TMP_InputField textInputB1_5_RAMPTEST, textInputR1_5_RAMPTEST, textInputT1_5_RAMPTEST, textInputW1_5_RAMPTEST, textInputT2_5_RAMPTEST, textInputW2_5_RAMPTEST, textInputT3_5_RAMPTEST, textInputW3_5_RAMPTEST;
    public TMP_InputField textInputB1_6_RAMPTEST, textInputR1_6_RAMPTEST, textInputT1_6_RAMPTEST, textInputW1_6_RAMPTEST, textInputT2_6_RAMPTEST, textInputW2_6_RAMPTEST, textInputT3_6_RAMPTEST, textInputW3_6_RAMPTEST;

    public TMP_InputField textInputB1_1_VO2, textInputR1_1_VO2, textInputT1_1_VO2, textInputW1_1_VO2, textInputT2_1_VO2, textInputW2_1_VO2, textInputT3_1_VO2, textInputW3_1_VO2;
    public TMP_InputField textInputB1_2_VO2, textInputR1_2_VO2, textInputT1_2_VO2, textInputW1_2_VO2, textInputT2_2_VO2, textInputW2_2_VO2, textInputT3_2_VO2, textInputW3_2_VO2;
    public TMP_InputField textInputB1_3_VO2, textInputR1_3_VO2, textInputT1_3_VO2, textInputW1_3_VO2, textInputT2_3_VO2, textInputW2_3_VO2, textInputT3_3_VO2, textInputW3_3_VO2;
    public TMP_InputField textInputB1_4_VO2, textInputR1_4_VO2, textInputT1_4_VO2, textInputW1_4_VO2, textInputT2_4_VO2, textInputW2_4_VO2, textInputT3_4_VO2, textInputW3_4_VO2;
    public TMP_InputField textInputB1_5_VO2, textInputR1_5_VO2, textInputT1_5_VO2, textInputW1_5_VO2, textInputT2_5_VO2, textInputW2_5_VO2, textInputT3_5_VO2, textInputW3_5_VO2;
    public TMP_InputField textInputB1_6_VO2, textInputR1_6_VO2, textInputT1_6_VO2, textInputW1_6_VO2, textInputT2_6_VO2, textInputW2_6_VO2, textInputT3_6_VO2, textInputW3_6_VO2;

    public static int Waitingtimebeforestart;
    int Choix_Parcours;

    /// <summary>
    /// Set by the circuit toggle, which also clears the search box and lists the courses again.
    /// </summary>
    public static bool statut_circuit;
    void Start()
    {
        // These lists are shared with the class's other methods, so they are emptied before
        // anything refills them; otherwise entries from an earlier visit to the menu would stay.
        Ser_Data_Races.Clear();
        Ser_Parcours.Clear();
        List_Graph.Clear();
        List_Circle.Clear();
        List_Connection.Clear();
        type = 0;
        // Stays hidden here; nothing in this method shows it again.
        btn_Start.SetActive(false);
        // Runs asynchronously, so the rest of Start finishes before any race data arrives.
        StartCoroutine(CheckRaces_MT());
        Button_Reset_Intervals();

        statut_watts_graph = false;
        // Bots default to on and the watts graph to off, each time this menu starts.
        statut_bots = true;

        menu_intervals_Personal.SetActive(false);
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Strength.SetActive(false);
        menu_intervals_Z2B.SetActive(false);
        menu_intervals_Z2H.SetActive(false);
        menu_intervals_Z1.SetActive(false);
        menu_intervals_SST.SetActive(false);
        menu_intervals_THRESHOLD.SetActive(false);
        menu_intervals_LACTATE.SetActive(false);
        menu_intervals_HIIT.SetActive(false);
        menu_intervals_GIMENEZ.SetActive(false);
        menu_intervals_RAMPTEST.SetActive(false);
        menu_intervals_VO2.SetActive(false);
        Fenetre_Download.SetActive(false);

        statut_intervals = false;
        intervals_Statut = 0;

        Intervals_Error.text = "";
        Intervals_Error_Strength.text ="";
        Intervals_Error_Z2B.text = "";
        Intervals_Error_Z2H.text = "";
        Intervals_Error_Z1.text = "";
        Intervals_Error_SST.text = "";
        Intervals_Error_THRESHOLD.text = "";
        Intervals_Error_LACTATE.text = "";
        Intervals_Error_HIIT.text = "";
        Intervals_Error_GIMENEZ.text = "";
        Intervals_Error_RAMPTEST.text = "";
        Intervals_Error_VO2.text = "";
        Type_intervals = 0;
        // Indexes 0 to 999, so both arrays must hold at least 1000 elements or this loop throws.
        for (int i = 0; i < 1000; i++)
        {
           time_intervals[i] = 0;
           watts_intervals[i] = 0;
        }
    }

    IEnumerator LoadAsync()
    {
        loadingScreen.SetActive(true);
        // Loads the scene in single mode by default, which replaces this menu.
        AsyncOperation operation = SceneManager.LoadSceneAsync("Gen_Training_MT");
        while (!operation.isDone)
        {
            // Unity reports 0.9 once loading ends and only activation remains, so progress is
            // scaled by 1/0.9 and clamped; for example 0.45 shows as 0.5 and 0.9 fills the bar.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            slider.value = progress;
            yield return null;
        }
    }

    /// <summary>
    /// Fetches the list of live races and fills Ser_Data_Races, then lists the courses. Failures are
    /// only logged, which leaves the list as it was.
    /// </summary>
    IEnumerator CheckRaces_MT()
    {      
        // An empty form; the request sends no fields.
        WWWForm form = new WWWForm();

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + "CheckRaces_MT.php", form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Chargement_Races. Error");
            }
            else
            {
                Debug.Log("CheckRaces complete!");
                // Records are separated by tabs, and each record holds id, version and production
                // flag on separate lines. The loop stops before the last piece, the text after the
                // final tab.
                var results = www.downloadHandler.text.Split('\t');
                for (int i = 0; i < results.Length - 1; i++)
                {
                    Serialize_Data_Races data_like = new Serialize_Data_Races();                 
                    // int.Parse throws on a malformed field; that exception ends the coroutine
                    // before Charger_Parcours is reached.
                    data_like.ID_RACE = int.Parse(results[i].Split('\n')[0]);
                    data_like.VERSION = int.Parse(results[i].Split('\n')[1]);
                    data_like.EN_PROD = int.Parse(results[i].Split('\n')[2]);
                    // Only records whose flag is exactly 1 are kept; the others are parsed and
                    // then dropped.
                    if (data_like.EN_PROD == 1)
                    {
                        Ser_Data_Races.Add(data_like);
                    }                 
                }
            }
        }
        // The courses listed are those of the races just fetched.
        Charger_Parcours();
    }
    void Update()
    {

    }

    IEnumerator MAJRACE_Training()
    {
        WWWForm form = new WWWForm();
        // Detail_Training_MT.ID_Course is read when the coroutine first runs, which is inside the
        // StartCoroutine call.
        form.AddField("id_race", Detail_Training_MT.ID_Course);
        // The reply is only logged; nothing waits on this request, and it runs alongside the scene
        // load.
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
    /// <summary>
    /// The start button, as the main menu's: the chosen course and this menu's options go to the ride
    /// (from its start, this menu choosing no other); a course not yet on disk is downloaded first;
    /// then the ride is counted and its scene loads. Nothing happens while no course is chosen.
    /// </summary>
    public void Lancer_Partie_Training()
    {
        // These reset before the empty-choice check, so even a click with no course chosen zeroes
        // the countdown and the game timer.
        CountDownStart.start_game = 0;
        Timer_Game.timer_game = 0.0f;
        if (string.IsNullOrEmpty(choix))
        {
            return;
        }
        // choix must name a course in Ser_Parcours: Find returns null when no Nom_Etape matches.
        Serialize_Parcours parcours = Ser_Parcours.Find(x => x.Nom_Etape == choix);
        Detail_Training_MT.Charger_Training(parcours);
        // These statics are the ones the ride scene reads, so the training flags go through the
        // same path as a career start.
        Menu_Connexion_MT_Career.parcours_training = parcours.ID_Race;
        Menu_Connexion_MT_Career.debut_km_parcours = 1;
        Menu_Connexion_MT_Career.Nom_Etape = Nom_Etape;
        Menu_Connexion_MT_Career.statut_bots = statut_bots;
        Menu_Connexion_MT_Career.statut_watts_graph = statut_watts_graph;
        // A course counts as downloaded when its folder exists under Application.dataPath; the
        // folder's contents are not checked.
        if (Directory.Exists(Application.dataPath + "\\Parcours\\" + parcours.ID_Race.ToString()))
        {
            StartCoroutine(MAJRACE_Training());
            StartCoroutine(LoadAsync());
        }
        else
        {
            Fenetre_Download.SetActive(true);
            // The download coroutine ends by starting the same two coroutines as the branch above.
            StartCoroutine(Download_Race_ZIP(parcours.ID_Race));
        }
    }

    /// <summary>
    /// Downloads the course's zip into Parcours, showing its progress, and extracts it once the main
    /// menu's check has found every entry inside Parcours; then the ride is counted and loads.
    /// </summary>
    IEnumerator Download_Race_ZIP(int id_race)
    {
        using (var uwr = UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + id_race.ToString() + ".zip"))
        {
            UnityWebRequestAsyncOperation operation = uwr.SendWebRequest();
            while (!operation.isDone)
            {
                // Shows the percentage with one decimal; a downloadProgress of 0.4567 displays as
                // "45.7".
                downloadDataProgress.text = ((uwr.downloadProgress) * 100).ToString("F1");
                yield return null;
            }
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Téléchargement du parcours impossible : " + uwr.error);
                Fenetre_Download.SetActive(false);
                yield break;
            }
            string a = Application.dataPath;
            // The archive bytes are checked in memory, before anything is written to disk; a
            // failed check hides the window and writes nothing.
            if (!Menu_Connexion_MT_Career.EntreesDansDossier(uwr.downloadHandler.data, a + "\\Parcours\\"))
            {
                Debug.LogError("Archive du parcours invalide : une entrée sort du dossier Parcours.");
                Fenetre_Download.SetActive(false);
                yield break;
            }
            // The zip is written into Parcours, extracted there, then deleted, which leaves only
            // the extracted course folder behind.
            File.WriteAllBytes(a + "\\Parcours\\" + id_race.ToString() + ".zip", uwr.downloadHandler.data);
            Zip.DecompressArchive(a + "\\Parcours\\" + id_race.ToString() + ".zip", a + "\\Parcours\\", true);
            File.Delete(a + "\\Parcours\\" + id_race.ToString() + ".zip");
            // The reporting request and the scene load start only after extraction, so the scene
            // opens with the course already on disk.
            StartCoroutine(MAJRACE_Training());
            StartCoroutine(LoadAsync());
        }
    }
    /// <summary>
    /// Slider callback. The value is cast to int and compared against 0 to 3 to choose the label;
    /// for example 2 sets type to 2 and shows "Climbs". Any other value changes type but leaves the
    /// label as it was.
    /// </summary>
    public void Changer_Type(float value)
    {
        type = (int)value;
        if(value==0)
        {
            text_type.text="All";
        }
        if(value==1)
        {
            text_type.text="Flat";
        }
        if(value==2)
        {
            text_type.text="Climbs";
        }
        if(value==3)
        {
            text_type.text="Mountains";
        }
        // The search text is cleared before the list is rebuilt, so the new list is not narrowed
        // by an earlier search.
        textInput.text="";
        Charger_Parcours();
    }
    public void changeToggleState(bool state)
    {       
        statut_circuit = state;
        textInput.text="";
        Charger_Parcours();       
    }

    public void changeToggleState_wattsgraph(bool state)
    {
        // Only stores the flag; Lancer_Partie_Training passes it on when a ride starts.
        statut_watts_graph = state;
    }

    public void changeToggleState_bots(bool state)
    {
        statut_bots = state;
    }

    public void changeToggleState_Intervals(bool state)
    {
        statut_intervals = state;
        // Turning intervals off also resets intervals_Statut to 0; turning them on leaves it
        // unchanged.
        if(statut_intervals==false)
        {
            intervals_Statut =0;
        }
    }

    public void Button_Set_Intervals()
    {
        // Opens the interval-type chooser over the menu; Button_back_Choix_Intervals closes it.
        menu_intervals_Choix.SetActive(true);
    }
    public void Button_back_Choix_Intervals()
    {
        menu_intervals_Choix.SetActive(false);
    }
      
    /// <summary>
    /// Also called from Start. It zeroes only the six numbered blocks; the WP, Exo, Recov and
    /// per-type input sets keep their text.
    /// </summary>
    public void Button_Reset_Intervals()
    {
        textInputB1.text = "0";
        textInputR1.text = "0";
        textInputT1.text = "0";
        textInputW1.text = "0";
        textInputT2.text = "0";
        textInputW2.text = "0";
        textInputT3.text = "0";
        textInputW3.text = "0";
        textInputB2.text = "0";
        textInputR2.text = "0";
        textInputT4.text = "0";
        textInputW4.text = "0";
        textInputT5.text = "0";
        textInputW5.text = "0";
        textInputT6.text = "0";
        textInputW6.text = "0";
        textInputB3.text = "0";
        textInputR3.text = "0";
        textInputT7.text = "0";
        textInputW7.text = "0";
        textInputT8.text = "0";
        textInputW8.text = "0";
        textInputT9.text = "0";
        textInputW9.text = "0";
        textInputB4.text = "0";
        textInputR4.text = "0";
        textInputT10.text = "0";
        textInputW10.text = "0";
        textInputT11.text = "0";
        textInputW11.text = "0";
        textInputT12.text = "0";
        textInputW12.text = "0";
        textInputB5.text = "0";
        textInputR5.text = "0";
        textInputT13.text = "0";
        textInputW13.text = "0";
        textInputT14.text = "0";
        textInputW14.text = "0";
        textInputT15.text = "0";
        textInputW15.text = "0";
        textInputB6.text = "0";
        textInputR6.text = "0";
        textInputT16.text = "0";
        textInputW16.text = "0";
        textInputT17.text = "0";
        textInputW17.text = "0";
        textInputT18.text = "0";
        textInputW18.text = "0";
        
    }

    public void Button_back_Strength()
    {
        // Closes the strength editor and returns to the interval-type chooser.
        menu_intervals_Strength.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }
}
