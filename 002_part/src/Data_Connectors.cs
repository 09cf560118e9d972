/*
 * Stores export-connector records in one local file. Adding a record loads the whole list through
 * LoadAndSave, appends one record and writes the whole list back. The other two helpers return
 * that list or overwrite it with a caller's list. Every path is built the same way, from
 * Application.dataPath, the Data folder and Data_Obvatro.name_data_connectors.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using TMPro;

/// <summary>
/// Static helpers for the export-connector records file, which lives in the Data folder under
/// Application.dataPath with the file name Data_Obvatro.name_data_connectors.
/// </summary>
public class Data_Connectors
{
    /// <summary>
    /// Nothing is checked for duplicates, so two calls with the same values store two records.
    /// </summary>
    public static void Add_Data_Connectors(string name_fichier,string name_course,string activity_name,string description, string data_type,string activity_type, int commute)
    {
        LoadAndSave LAS = new LoadAndSave();
        List<Serialize_Data_Connectors> Ser_Data_Connectors = new List<Serialize_Data_Connectors>();
        Ser_Data_Connectors = LAS.Charger_Data_Connectors(Application.dataPath + "\\Data\\" + Data_Obvatro.name_data_connectors);
        
        var dataconnectors = new Serialize_Data_Connectors { NAME_FICHIER = name_fichier, NAME_RACE =name_course, ACTIVITY_NAME = activity_name, DESCRIPTION = description, DATA_TYPE = data_type, ACTIVITY_TYPE = activity_type, COMMUTE = commute };
        Ser_Data_Connectors.Add(dataconnectors);

        // Both branches save to the same path; the else branch first creates the Data folder so
        // the write has a folder to go into.
        if (Directory.Exists(Application.dataPath + "\\Data\\"))
        {
            LAS.Enregistrer_Data_Connectors(Ser_Data_Connectors, Application.dataPath + "\\Data\\" + Data_Obvatro.name_data_connectors);
        }
        else
        {
            Directory.CreateDirectory(Application.dataPath + "\\Data\\");
            LAS.Enregistrer_Data_Connectors(Ser_Data_Connectors, Application.dataPath + "\\Data\\" + Data_Obvatro.name_data_connectors);
        }

    }
    public static List<Serialize_Data_Connectors> Read_Data_Connectors()
    {
        LoadAndSave LAS = new LoadAndSave();
        return LAS.Charger_Data_Connectors(Application.dataPath + "\\Data\\" + Data_Obvatro.name_data_connectors);
    }
    public static void Enregistrer_Data_Connectors(List<Serialize_Data_Connectors> Ser_Data_Connectors)
    {
        LoadAndSave LAS = new LoadAndSave();
        LAS.Enregistrer_Data_Connectors(Ser_Data_Connectors, Application.dataPath + "\\Data\\" + Data_Obvatro.name_data_connectors);
    }
}
