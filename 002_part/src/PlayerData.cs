/*
 * Holds one player's profile as a serializable set of public fields: identity and settings, career
 * progress, bot and race settings, and _Max/_Day pairs for the CP and KG series over many
 * durations. LoadData fills a subset of these fields from an ordered string array, where each
 * value's position alone decides which field receives it. The array order differs from the field
 * declaration order, since Abonnement, Admin and Sexe come first.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class PlayerData
{
    /// <summary>
    /// Of this group, LoadData sets Pseudo (index 6), Poids_Cycliste (7), FTP (8), CP (9), WPRIME
    /// (10), Points (3), Points_Training (4) and Quality (11). Team_level, Count_Race, Poids_Velo
    /// and Niveau are never touched by it and keep whatever they held.
    /// </summary>
    public string Pseudo;
    public int Poids_Cycliste;
    public int FTP;
    public int CP;
    public float WPRIME;
    public int Points;
    public int Points_Training;
    public int Quality;
    public int Team_level;
    public int Count_Race;
    public string Abonnement;
    public int Admin;
    public double Poids_Velo;
    public int Niveau;
    public int Sexe;

    /// <summary>
    /// No career field is set by LoadData; these keep their existing values through a load.
    /// </summary>
    public string Time_Career;
    public string Class_G_Career;
    public string Class_M_Career;
    public string Class_S_Career;
    public int Num_GT_Career;
    public int Num_Stage_Career;
    public int Semaine;
    public int Level;

    /// <summary>
    /// Of the bot and race settings, only Tps_attente_depart is loaded, from index 5; the others
    /// keep their existing values.
    /// </summary>
    public int Compteur_Course;
    public int Puiss_Att;
    public int Puiss_Spr;
    public float Acc_Bot;
    public float Dec_Bot;
    public int Tps_attente_depart;
    public int Niveau_Form_Bot;
    public int Niveau_Crevaison;
    public int Niveau_Chute;

    /// <summary>
    /// Loaded from indexes 12 to 32 in declaration order, Max before Day: CP1S_Max is 12, CP5_Day
    /// 25, CP5_Test 26, CP10_Max 27 and CP60_Day 32.
    /// </summary>
    public int CP1S_Max;
    public int CP1S_Day;
    public int CP5S_Max;
    public int CP5S_Day;
    public int CP15S_Max;
    public int CP15S_Day;
    public int CP30S_Max;
    public int CP30S_Day;
    public int CP1_Max;
    public int CP1_Day;
    public int CP2_Max;
    public int CP2_Day;
    public int CP5_Max;
    public int CP5_Day;
    public int CP5_Test;
    public int CP10_Max;
    public int CP10_Day;
    public int CP30_Max;
    public int CP30_Day;
    public int CP60_Max;
    public int CP60_Day;

    /// <summary>
    /// The 28 pairs are loaded from indexes 33 to 88 in declaration order: KG1S_Max is 33, KG1S_Day
    /// 34 and KG60_Day 88.
    /// </summary>
    public float KG1S_Max;
    public float KG1S_Day;
    public float KG2S_Max;
    public float KG2S_Day;
    public float KG3S_Max;
    public float KG3S_Day;
    public float KG4S_Max;
    public float KG4S_Day;
    public float KG5S_Max;
    public float KG5S_Day;
    public float KG10S_Max;
    public float KG10S_Day;
    public float KG15S_Max;
    public float KG15S_Day;
    public float KG20S_Max;
    public float KG20S_Day;
    public float KG30S_Max;
    public float KG30S_Day;
    public float KG40S_Max;
    public float KG40S_Day;
    public float KG50S_Max;
    public float KG50S_Day;
    public float KG1_Max;
    public float KG1_Day;
    public float KG110_Max;
    public float KG110_Day;
    public float KG120_Max;
    public float KG120_Day;
    public float KG130_Max;
    public float KG130_Day;
    public float KG2_Max;
    public float KG2_Day;
    public float KG230_Max;
    public float KG230_Day;
    public float KG3_Max;
    public float KG3_Day;
    public float KG4_Max;
    public float KG4_Day;
    public float KG5_Max;
    public float KG5_Day;
    public float KG6_Max;
    public float KG6_Day;
    public float KG7_Max;
    public float KG7_Day;
    public float KG8_Max;
    public float KG8_Day;
    public float KG9_Max;
    public float KG9_Day;
    public float KG10_Max;
    public float KG10_Day;
    public float KG20_Max;
    public float KG20_Day;
    public float KG30_Max;
    public float KG30_Day;
    public float KG60_Max;
    public float KG60_Day;

    // Méthode pour charger les données depuis un tableau de chaînes
    public void LoadData(string[] data)
    {
        // A shorter array returns without assigning anything, so the object keeps its previous
        // values and the caller gets no signal that nothing was loaded.
        if (data.Length < 89)  // Vérifie qu'il y a suffisamment de données
        {
            return;
        }

        // Assigner les valeurs du tableau aux propriétés de l'objet Player
        int index = 0;
        // Stored as raw text with no parsing, as Pseudo is at index 6.
        Abonnement = data[index++];
        // int.Parse and float.Parse throw on empty or non-numeric text; the server writes decimals
        // with a point, whatever the device's culture. A failure partway through leaves the earlier
        // fields already assigned.
        Admin = int.Parse(data[index++]);
        Sexe = int.Parse(data[index++]);
        Points = int.Parse(data[index++]);
        Points_Training = int.Parse(data[index++]);
        Tps_attente_depart = int.Parse(data[index++]);
        Pseudo = data[index++];
        Poids_Cycliste = int.Parse(data[index++]);
        FTP = int.Parse(data[index++]);
        CP = int.Parse(data[index++]);
        // WPRIME is the only float among the first twelve values, so a decimal such as "22.5" here
        // parses to 22.5.
        WPRIME = float.Parse(data[index++], CultureInfo.InvariantCulture);
        Quality = int.Parse(data[index++]);
        CP1S_Max = int.Parse(data[index++]);
        CP1S_Day = int.Parse(data[index++]);
        CP5S_Max = int.Parse(data[index++]);
        CP5S_Day = int.Parse(data[index++]);
        CP15S_Max = int.Parse(data[index++]);
        CP15S_Day = int.Parse(data[index++]);
        CP30S_Max = int.Parse(data[index++]);
        CP30S_Day = int.Parse(data[index++]);
        CP1_Max = int.Parse(data[index++]);
        CP1_Day = int.Parse(data[index++]);
        CP2_Max = int.Parse(data[index++]);
        CP2_Day = int.Parse(data[index++]);
        CP5_Max = int.Parse(data[index++]);
        CP5_Day = int.Parse(data[index++]);
        CP5_Test = int.Parse(data[index++]);
        CP10_Max = int.Parse(data[index++]);
        CP10_Day = int.Parse(data[index++]);
        CP30_Max = int.Parse(data[index++]);
        CP30_Day = int.Parse(data[index++]);
        CP60_Max = int.Parse(data[index++]);
        CP60_Day = int.Parse(data[index++]);
        KG1S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG1S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG2S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG2S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG3S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG3S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG4S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG4S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG5S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG5S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG10S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG10S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG15S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG15S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG20S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG20S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG30S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG30S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG40S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG40S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG50S_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG50S_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG1_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG1_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG110_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG110_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG120_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG120_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG130_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG130_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG2_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG2_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG230_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG230_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG3_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG3_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG4_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG4_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG5_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG5_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG6_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG6_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG7_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG7_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG8_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG8_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG9_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG9_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG10_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG10_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG20_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG20_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG30_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG30_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
        KG60_Max = float.Parse(data[index++], CultureInfo.InvariantCulture);
        // This last assignment reads data[88], which matches the 89 in the length check; adding a
        // loaded field means raising that bound too.
        KG60_Day = float.Parse(data[index++], CultureInfo.InvariantCulture);
    }
}
