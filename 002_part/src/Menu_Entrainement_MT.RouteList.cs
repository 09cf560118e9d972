using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using System.IO;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class Menu_Entrainement_MT : MonoBehaviour
{
    /// <summary>
    /// Holds the selected course's altitudes, truncated to whole metres, then shifted so the lowest
    /// point sits at zero before ShowGraph draws the profile.
    /// </summary>
    private List<float> List_Graph = new List<float>();
    private List<GameObject> List_Circle = new List<GameObject>();
    private List<GameObject> List_Connection = new List<GameObject>();
    private List<string> names = new List<string>();
    /// <summary>
    /// Courses that passed the unlock, type and circuit filters; Dropdown_IndexChanged finds
    /// entries here by name, so names and this list must stay filled together.
    /// </summary>
    private List<Serialize_Parcours> Ser_Parcours = new List<Serialize_Parcours>();

    public static int[] time_intervals = new int[1000];
    public static float[] watts_intervals = new float[1000];
    public static int intervals_Statut = 0;
    public static List<Serialize_Data_Races> Ser_Data_Races => Connexion_Database.Ser_Data_Races;

    /// <summary>
    /// The index refers to the sorted names list that fed the dropdown, not to the order of
    /// Ser_Parcours, which is why the course is looked up by name.
    /// </summary>
    public void Dropdown_IndexChanged(int index)
    {
        btn_Start.SetActive(false);
        //Récupération Nom du parcours
        choix = names[index];
        //Récupération des info du parcours stocké en variable
        var first = Ser_Parcours.Find(x => x.Nom_Etape == choix);
        //D+
        d_plus.text = first.D_Plus.ToString("F1");
        //Distance 
        Distance.text = first.Distance_Off.ToString("F1");
        //Pente
        slope_average = ((float)first.D_Plus / (float)first.Distance_Off) * 100;
        // Average slope in percent is climb over distance times 100, e.g. 450 over 30000 gives
        // 1.5; a zero Distance_Off yields infinity or NaN rather than an exception.
        slope.text = (((float)first.D_Plus / (float)first.Distance_Off) * 100).ToString("F1");
        //Pente Max
        Max_Slope.text = first.Pourcent.Max().ToString("F1");
        //Nom Parcours
        Nom_Etape = first.Nom_Etape;
        //Suppression des cercles du Profil
        Destroy();
        //Nettoyage List Graph
        List_Graph.Clear();
        //Insertion dans List_Graph des altitudes issues du fichier xml
        for (int i = 0; i < first.altitude.Length; i++)
        {
            // The cast drops decimals, so 812.7 m is plotted as 812.
            List_Graph.Add((int)first.altitude[i]);
        }
        //Si altitude minimale est supérieure à zéro 
        if (List_Graph.Min() > 0)
        {
            //transformation en valeur absolue de l'altitude la plus petite
            var Abs_Min = Mathf.Abs(List_Graph.Min());
            //Lecture de notre liste transformation de la valeur vers le bas de 
            //l'altitude minimale en absolu
            for (var j = 0; j < List_Graph.Count; j++)
            {
                // After this shift the minimum is zero, so the negative branch below cannot also
                // run; together they always rebase the profile to start at zero, e.g. 300..420
                // becomes 0..120.
                List_Graph[j] = List_Graph[j] - Abs_Min;
            }
        }
        // Si altitude minimale est inférieure à zéro (négatif)
        if (List_Graph.Min() < 0)
        {
            //transformation en valeur absolue de l'altitude la plus petite
            var Abs_Min = Mathf.Abs(List_Graph.Min());
            //Lecture de notre liste transformation de la valeur vers le haut de 
            //l'altitude minimale en absolu
            for (var j = 0; j < List_Graph.Count; j++)
            {
                List_Graph[j] = List_Graph[j] + Abs_Min;
            }
        }
        //Génération des points des altitudes dans le profil basée sur "List_Graph"
        ShowGraph(List_Graph);

        // The start button stays hidden while the profile is rebuilt, so a start cannot pick up a
        // half-drawn course.
        btn_Start.SetActive(true);
    }
    //Charger Parcours
    private void Charger_Parcours()
    {
        btn_Start.SetActive(false);
        dropdown.ClearOptions();
        names.Clear();
        //Nettoyage des cercles du Profil
        Destroy();
        //Nettoyage des data du Graph
        List_Graph.Clear();
        //Nettoyage des données sérialisées des parcours
        Ser_Parcours.Clear();
        //Chemin répertoire des Parcours
        var xmlFolder = Application.dataPath;
        //Class Load
        LoadAndSave lsp = new LoadAndSave();
        //Stockage temporaire des parcours chargées
        List<Serialize_Parcours> Ser_Race_temp = new List<Serialize_Parcours>();
        //Récupération du chemin des parcours
        if (Directory.Exists(Application.dataPath + "\\Parcours"))
        {
            xmlFolder += "\\Parcours";
        }
        else
        {
            Directory.CreateDirectory(Application.dataPath + "\\Parcours");
            xmlFolder += "\\Parcours";
        }
        //List d'ID_Race
        List<int> ID_RACE = new List<int>();
        //List des noms de chaque étape
        List<string> names_temp = new List<string>();
        //Load Parcours
        foreach (var file in Directory.GetFiles(xmlFolder, "*.xml"))
        {
            // Only the first entry of each file is used; a file that loads as an empty list throws
            // here.
            Ser_Race_temp = lsp.Charger_Parcours(file);
            ID_RACE.Add(Ser_Race_temp[0].ID_Race);
            names_temp.Add(Ser_Race_temp[0].Nom_Etape);

            // A course is listed only if the race table has its ID and the rider's training points
            // reach its required points.
            var va = Connexion_Database.Ser_Data_Races.Find(x => x.ID_RACE == Ser_Race_temp[0].ID_Race && x.POINTS <= Compte.MCompte.Points_Training);

            if (va != null)
            {
                if (statut_circuit == false)
                {
                    // Type 0 lists every stage type; types 1 to 3 map to Type_Etape 2 to 4.
                    if(type == 0)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (type == 1 && Ser_Race_temp[0].Type_Etape == 2)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (type == 2 && Ser_Race_temp[0].Type_Etape == 3)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (type == 3 && Ser_Race_temp[0].Type_Etape == 4)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                }
                else
                {
                    // In circuit mode the same type rules apply, but only to courses with Circuit
                    // equal to 1.
                    if(Ser_Race_temp[0].Circuit == 1 && type == 0)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (Ser_Race_temp[0].Circuit == 1 && type == 1 && Ser_Race_temp[0].Type_Etape == 2)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (Ser_Race_temp[0].Circuit == 1 && type == 2 && Ser_Race_temp[0].Type_Etape == 3)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                    if (Ser_Race_temp[0].Circuit == 1 && type == 3 && Ser_Race_temp[0].Type_Etape == 4)
                    {
                        Ser_Parcours.Add(Ser_Race_temp[0]);
                        names.Add(Ser_Race_temp[0].Nom_Etape);
                    }
                }
            }
        }

        // With no unlocked course, the texts keep their old values and no profile is drawn.
        if (names.Any())
        {
            // Sorting makes the dropdown order and the first course shown alphabetical; dropdown
            // indices then match names.
            names.Sort();
            //Récupération du premier parcours de la liste Ser_Parcours
            var first = Ser_Parcours.Find(x => x.Nom_Etape == names[0]);

            //D+ de l'étape
            d_plus.text = first.D_Plus.ToString("F1");
            //Distance Kms Off (On distance)
            Distance.text = first.Distance_Off.ToString("F1");
            //Pente Moyenne Affichage en UI
            slope_average = ((float)first.D_Plus / (float)first.Distance_Off) * 100;
            slope.text = (((float)first.D_Plus / (float)first.Distance_Off) * 100).ToString("F1");
            //Pente Maximale de l'étape Affiché en UI
            Max_Slope.text = first.Pourcent.Max().ToString("F1");
            //Nom de l'étape
            Nom_Etape = first.Nom_Etape;
            choix = names[0];
            dropdown.AddOptions(names);
            for (int i = 0; i < first.altitude.Length; i++)
            {
                List_Graph.Add((int)first.altitude[i]);
            }
            if (List_Graph.Min() > 0)
            {
                //transformation en valeur absolue de l'altitude la plus petite
                var Abs_Min = Mathf.Abs(List_Graph.Min());
                //Lecture de notre liste transformation de la valeur vers le bas de 
                //l'altitude minimale en absolu
                for (var i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] = List_Graph[i] - Abs_Min;
                }
            }
            if (List_Graph.Min() < 0)
            {
                var Abs_Min = Mathf.Abs(List_Graph.Min());

                for (var i = 0; i < List_Graph.Count; i++)
                {
                    List_Graph[i] = List_Graph[i] + Abs_Min;
                }
            }

            ShowGraph(List_Graph);
        }
        btn_Start.SetActive(true);
    }
    //Destroy
    private void Destroy()
    {
        //Circle
        for (int i = 0; i < List_Circle.Count(); i++)
        {
            // Unity's Destroy removes the objects at frame end; the lists themselves are not
            // cleared here and keep growing with destroyed references.
            Destroy(List_Circle[i]);
        }

        //Connection
        for (int i = 0; i < List_Connection.Count(); i++)
        {
            Destroy(List_Connection[i]);
        }

    }
    //Profil dans graphContainer : un cercle par altitude, reliés entre eux
    private void ShowGraph(List<float> valueList)
    {
        Graphe_Profil.Profil(graphContainer, circleSprite, valueList, List_Circle, List_Connection);
    }

}
