using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;
using static CareerModeStrategy;

using UnityEngine.UI;
using PathCreation;

#if UNITY_EDITOR
using UnityEditor;
#endif



public partial class Menu_Connexion_MT_Career : MonoBehaviour
{




    #region Memory

    

    private static int ElevationRequestCounter = 0;  // Compteur pour espacer les requêtes à l'API


    private static char[] MemoireFile;



    public static string pseudo;
    public static int avatar;
    public static int avatar_color;
    public static Dictionary<string, string> Table_Rider = new Dictionary<string, string>();  // Store Name Rider + flag info + ID_CPA

    public static Dictionary<string, string> Table_Sprint= new Dictionary<string, string>();  // Store Name Rider + flag info + ID_CPA

    public static Dictionary<string, string> Table_Sprint_Points = new Dictionary<string, string>();  // Store Name Rider + flag info + ID_CPA

    public static Dictionary<string, string> Table_Melange = new Dictionary<string, string>();  // Store Name Rider + flag info + ID_CPA

    public static Dictionary<string, string> Table_Flag = new Dictionary<string, string>();  // Store Name Flag => Chemin image drapeau

    public static Dictionary<string, string> Table_Maillot = new Dictionary<string, string>();  // Store  Maillot => Chemin image maillot


    public static Dictionary<string, path_file> Table_File_Stage = new Dictionary<string, path_file>(); // Store File Path to Parcours

    public static Dictionary<string, float> Table_Weight = new Dictionary<string, float>();  // Store Name Rider + Weight

    public static Dictionary<string, float> Table_Height = new Dictionary<string, float>();  // Store Name Rider + Height


    #endregion




    public GameObject Connexion_Panel;


    string jsonResult;




    #region Coroutine Parcours & Bots


    public IEnumerator LoadRaceInfoForSelection(int idCrace)
    {

        Debug.Log($"Début de LoadRaceInfoForSelection pour ID_CRACE={idCrace}");
        WWWForm form = new WWWForm();
        form.AddField("ID_CRACE", idCrace);
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCareerRace, form))
        {

            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur : ChargementCareerRace - Résultat: {www.result}, Message: {www.error}");
                yield break;
            }

            Debug.Log("ChargementCareerRace complete!");
            string[] raceInfo = www.downloadHandler.text.Split('\t');
            try
            {
                ID_CRACE = int.Parse(raceInfo[0]);
                ID_PARCOURS = int.Parse(raceInfo[1]);
                Num_Course = int.Parse(raceInfo[2]);
                Num_Etape = int.Parse(raceInfo[3]);
                NAME_RACE = raceInfo[4];
                NAME_ETAPE = raceInfo[5];
                course_admin = int.Parse(raceInfo[6]);
                need_abo = int.Parse(raceInfo[7]);
                NIVEAU = int.Parse(raceInfo[8]);
                DIFFICULTE = int.Parse(raceInfo[9]);
                Debug.Log($"Données de course chargées: ID_CRACE={ID_CRACE}, ID_PARCOURS={ID_PARCOURS}, Race={NAME_RACE}, Étape={NAME_ETAPE}, Num_Etape={Num_Etape}, Num_Course={Num_Course}, Niveau={NIVEAU}, Difficulte={DIFFICULTE}");
            }
            catch (Exception ex)
            {
                Debug.LogError($"Erreur lors du parsing des données CareerRace: {ex.Message}");
                yield break;
            }

            Debug.Log($"Chargement des difficultés pour DIFFICULTE={DIFFICULTE}");
            WWWForm diffilcteForm = new WWWForm();
            diffilcteForm.AddField("DIFFICULTE", DIFFICULTE);
            using (UnityWebRequest diffResult = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementDifficulte, diffilcteForm))
            {

                diffResult.timeout = 10;
                yield return diffResult.SendWebRequest();
                if (diffResult.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError($"Erreur : ChargementDifficulte - Résultat: {diffResult.result}, Message: {diffResult.error}");
                    Detail_Career_Step5.diff_plat = 83;
                    Detail_Career_Step5.diff_punch = 80;
                    Detail_Career_Step5.diff_montagne = 75;
                    Detail_Career_Step5.ajout_plat_classic = 20;
                    Detail_Career_Step5.ajout_punch_classic = 10;
                    Detail_Career_Step5.ajout_mountain_classic = 5;
                    Detail_Career_Step5.ajout_plat_stage = 20;
                    Detail_Career_Step5.ajout_punch_stage = 10;
                    Detail_Career_Step5.ajout_mountain_stage = 5;
                    Debug.LogWarning("Valeurs par défaut utilisées : diff_plat=83, diff_punch=80, diff_montagne=75");
                }
                else
                {
                    try
                    {
                        string[] diffInfo = diffResult.downloadHandler.text.Split('\t');
                        Detail_Career_Step5.diff_plat = int.Parse(diffInfo[0]);
                        Detail_Career_Step5.diff_punch = int.Parse(diffInfo[1]);
                        Detail_Career_Step5.diff_montagne = int.Parse(diffInfo[2]);

                        // Choisir un nombre aléatoire entre 0 et la valeur de ajout_*
                        Detail_Career_Step5.ajout_plat_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[3]) + 1);
                        Detail_Career_Step5.ajout_punch_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[4]) + 1);
                        Detail_Career_Step5.ajout_mountain_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[5]) + 1);

                        Detail_Career_Step5.ajout_plat_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[6]) + 1);
                        Detail_Career_Step5.ajout_punch_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[7]) + 1);
                        Detail_Career_Step5.ajout_mountain_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[8]) + 1);

                        Debug.Log($"Difficultés chargées : diff_plat={Detail_Career_Step5.diff_plat}, diff_punch={Detail_Career_Step5.diff_punch}, diff_montagne={Detail_Career_Step5.diff_montagne}, " +
                                  $"plat_classic={Detail_Career_Step5.ajout_plat_classic}, punch_classic={Detail_Career_Step5.ajout_punch_classic}, mountain_classic={Detail_Career_Step5.ajout_mountain_classic}, " +
                                  $"plat_stage={Detail_Career_Step5.ajout_plat_stage}, punch_stage={Detail_Career_Step5.ajout_punch_stage}, mountain_stage={Detail_Career_Step5.ajout_mountain_stage}");
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError($"Erreur lors du parsing des données de difficulté : {ex.Message}");
                        Detail_Career_Step5.diff_plat = 83;
                        Detail_Career_Step5.diff_punch = 80;
                        Detail_Career_Step5.diff_montagne = 75;
                        Detail_Career_Step5.ajout_plat_classic = 20;
                        Detail_Career_Step5.ajout_punch_classic = 10;
                        Detail_Career_Step5.ajout_mountain_classic = 5;
                        Detail_Career_Step5.ajout_plat_stage = 20;
                        Detail_Career_Step5.ajout_punch_stage = 10;
                        Detail_Career_Step5.ajout_mountain_stage = 5;
                        Debug.LogWarning("Valeurs par défaut utilisées : diff_plat=83, diff_punch=80, diff_montagne=75");
                    }
                }
                diffResult.Dispose();


                WWWForm countForm = new WWWForm();
                countForm.AddField("num_course", Num_Course);
                using (UnityWebRequest countResult = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCountStep, countForm))
                {
                    countResult.timeout = 10;
                    yield return countResult.SendWebRequest();
                    if (countResult.result != UnityWebRequest.Result.Success)
                    {
                        Debug.LogError($"Erreur : ChargementCountStep - Résultat: {countResult.result}, Message: {countResult.error}");
                        yield break;
                    }
                    else
                    {
                        try
                        {
                            NB_STEP = int.Parse(countResult.downloadHandler.text.Split('\t')[0]);
                            Debug.Log($"Nombre d'étapes chargé: NB_STEP={NB_STEP}");
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError($"Erreur lors du parsing des données CountStep: {ex.Message}");
                            yield break;
                        }
                    }
                    countResult.Dispose();
                }
                yield return StartCoroutine(Charger_Informations_Parcours_Career(1));

            }

        }


    }












    public IEnumerator LoadRaceInfo(int idCrace)
    {

        Debug.Log($"Début de LoadRaceInfo pour ID_CRACE={idCrace}");
        WWWForm form = new WWWForm();
        form.AddField("ID_CRACE", idCrace);
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCareerRace, form))
        {

            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur : ChargementCareerRace - Résultat: {www.result}, Message: {www.error}");
                yield break;
            }

            Debug.Log("ChargementCareerRace complete!");
            string[] raceInfo = www.downloadHandler.text.Split('\t');
            try
            {
                ID_CRACE = int.Parse(raceInfo[0]);
                ID_PARCOURS = int.Parse(raceInfo[1]);
                Num_Course = int.Parse(raceInfo[2]);
                Num_Etape = int.Parse(raceInfo[3]);
                NAME_RACE = raceInfo[4];
                NAME_ETAPE = raceInfo[5];
                course_admin = int.Parse(raceInfo[6]);
                need_abo = int.Parse(raceInfo[7]);
                NIVEAU = int.Parse(raceInfo[8]);
                DIFFICULTE = int.Parse(raceInfo[9]);
                Debug.Log($"Données de course chargées: ID_CRACE={ID_CRACE}, ID_PARCOURS={ID_PARCOURS}, Race={NAME_RACE}, Étape={NAME_ETAPE}, Niveau={NIVEAU}, Difficulte={DIFFICULTE}");
            }
            catch (Exception ex)
            {
                Debug.LogError($"Erreur lors du parsing des données CareerRace: {ex.Message}");
                yield break;
            }

            Debug.Log($"Chargement des difficultés pour DIFFICULTE={DIFFICULTE}");
            WWWForm diffilcteForm = new WWWForm();
            diffilcteForm.AddField("DIFFICULTE", DIFFICULTE);
            using (UnityWebRequest diffResult = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementDifficulte, diffilcteForm))
            {

                diffResult.timeout = 10;
                yield return diffResult.SendWebRequest();
                if (diffResult.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError($"Erreur : ChargementDifficulte - Résultat: {diffResult.result}, Message: {diffResult.error}");
                    Detail_Career_Step5.diff_plat = 83;
                    Detail_Career_Step5.diff_punch = 80;
                    Detail_Career_Step5.diff_montagne = 75;
                    Detail_Career_Step5.ajout_plat_classic = 20;
                    Detail_Career_Step5.ajout_punch_classic = 10;
                    Detail_Career_Step5.ajout_mountain_classic = 5;
                    Detail_Career_Step5.ajout_plat_stage = 20;
                    Detail_Career_Step5.ajout_punch_stage = 10;
                    Detail_Career_Step5.ajout_mountain_stage = 5;
                    Debug.LogWarning("Valeurs par défaut utilisées : diff_plat=83, diff_punch=80, diff_montagne=75");
                }
                else
                {
                    try
                    {
                        string[] diffInfo = diffResult.downloadHandler.text.Split('\t');
                        Detail_Career_Step5.diff_plat = int.Parse(diffInfo[0]);
                        Detail_Career_Step5.diff_punch = int.Parse(diffInfo[1]);
                        Detail_Career_Step5.diff_montagne = int.Parse(diffInfo[2]);
                        Detail_Career_Step5.ajout_plat_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[3]) + 1);
                        Detail_Career_Step5.ajout_punch_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[4]) + 1);
                        Detail_Career_Step5.ajout_mountain_classic = UnityEngine.Random.Range(0, int.Parse(diffInfo[5]) + 1);
                        Detail_Career_Step5.ajout_plat_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[6]) + 1);
                        Detail_Career_Step5.ajout_punch_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[7]) + 1);
                        Detail_Career_Step5.ajout_mountain_stage = UnityEngine.Random.Range(0, int.Parse(diffInfo[8]) + 1);

                        Debug.Log($"Difficultés chargées : diff_plat={Detail_Career_Step5.diff_plat}, diff_punch={Detail_Career_Step5.diff_punch}, diff_montagne={Detail_Career_Step5.diff_montagne}, " +
                                  $"plat_classic={Detail_Career_Step5.ajout_plat_classic}, punch_classic={Detail_Career_Step5.ajout_punch_classic}, mountain_classic={Detail_Career_Step5.ajout_mountain_classic}, " +
                                  $"plat_stage={Detail_Career_Step5.ajout_plat_stage}, punch_stage={Detail_Career_Step5.ajout_punch_stage}, mountain_stage={Detail_Career_Step5.ajout_mountain_stage}");

                    }
                    catch (Exception ex)
                    {
                        Debug.LogError($"Erreur lors du parsing des données de difficulté : {ex.Message}");
                        Detail_Career_Step5.diff_plat = 83;
                        Detail_Career_Step5.diff_punch = 80;
                        Detail_Career_Step5.diff_montagne = 75;
                        Detail_Career_Step5.ajout_plat_classic = 20;
                        Detail_Career_Step5.ajout_punch_classic = 10;
                        Detail_Career_Step5.ajout_mountain_classic = 5;
                        Detail_Career_Step5.ajout_plat_stage = 20;
                        Detail_Career_Step5.ajout_punch_stage = 10;
                        Detail_Career_Step5.ajout_mountain_stage = 5;
                        Debug.LogWarning("Valeurs par défaut utilisées : diff_plat=83, diff_punch=80, diff_montagne=75");
                    }
                }
                diffResult.Dispose();



                WWWForm countForm = new WWWForm();
                countForm.AddField("num_course", Num_Course);
                using (UnityWebRequest ParcoursResult = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCountStep, countForm))
                {

                    ParcoursResult.timeout = 10;
                    yield return ParcoursResult.SendWebRequest();
                    if (ParcoursResult.result != UnityWebRequest.Result.Success)
                    {
                        Debug.LogError($"Erreur : ChargementCountStep - Résultat: {ParcoursResult.result}, Message: {ParcoursResult.error}");
                        yield break;
                    }
                    else
                    {
                        try
                        {
                            NB_STEP = int.Parse(ParcoursResult.downloadHandler.text.Split('\t')[0]);
                            Debug.Log($"Nombre d'étapes chargé: NB_STEP={NB_STEP}");
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError($"Erreur lors du parsing des données CountStep: {ex.Message}");
                            yield break;
                        }
                    }

                    Detail_Career_Step5.List_Data_Bots_Peloton.Clear();
                    Debug.Log($"List_Data_Bots_Peloton vidé avant ChargementDataBots");
                    Debug.Log($"Appel de ChargementDataBots");
                    yield return StartCoroutine(Detail_Career_Step5.ChargementDataBots());
                    Debug.Log($"ChargementDataBots terminé, appel de Charger_Parcours_Career");
                    ParcoursResult.Dispose();

                }

            }

        }

        
    }




    #endregion








    public void LoadMenuConnexionMT()
    {

       
        // start StopLoadingScreen coroutine
        StartCoroutine(StopLoadingScreen());

        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        cam.clearFlags = CameraClearFlags.Skybox;

        Connexion_Panel.SetActive(true);
    }


    IEnumerator StopLoadingScreen()
    {
        yield return new WaitForSeconds(1f);
        
        LoadingScreenManager.ShutDownLoadingScreen();
    }
}

public class File_Parcours
{
    public int ID_STEP;
    public int ID_PARCOURS;
    public int Num_Course;
    public string Path_File_Parcours;
    public string Path_JSON_Parcours;
    public string Path_JSON_Parcours_04;
    public string Path_JSON_Parcours_05;
    public string Data_Parsed;
    public int distanceTotal;
    public int typepov;
}
