/*
 * Refreshes the shared course list in Connexion_Database from the XML files in the Parcours folder
 * under Application.dataPath, creating that folder if it is missing, then sets
 * chargement_races_statut to 1 so other code can tell that loading has ended.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Chargement_races : MonoBehaviour
{
    /// <summary>
    /// Loads every saved course into the shared list, emptied first; statut_dossier becomes 1 only
    /// if at least one file gives a course.
    /// </summary>
    public IEnumerator Charger_Parcours()
    {
        Connexion_Database.statut_dossier = 0;
        Connexion_Database.listeRacesChargees.Clear();
        string path = Application.dataPath;
        LoadAndSave loadAndSave = new LoadAndSave();

        if (Directory.Exists(Application.dataPath + "\\Parcours"))
        {
            path += "\\Parcours";
        }
        else
        {
            Directory.CreateDirectory(Application.dataPath + "\\Parcours");
            path += "\\Parcours";
        }

        // Only the top folder is searched, and from each file only the first course in its list is
        // kept.
        foreach (string file in Directory.GetFiles(path, "*.xml"))
        {
            try
            {
                List<Serialize_Parcours> parcours = loadAndSave.Charger_Parcours(file);
                if (parcours != null && parcours.Count > 0)
                {
                    Connexion_Database.listeRacesChargees.Add(parcours[0]);
                    Connexion_Database.statut_dossier = 1;
                }
                else
                {
                    Debug.LogWarning("Le fichier " + file + " est vide ou corrompu.");
                }
            }
            catch (IOException ex)
            {
                // Only IOException is caught here; any other exception ends the coroutine before
                // chargement_races_statut is set.
                Debug.LogError("Erreur lors du chargement du fichier " + file + ": " + ex.Message);
            }
        }

        Connexion_Database.chargement_races_statut = 1;
        // All the work runs before this single yield, so StartCoroutine finishes the loading in
        // the frame that calls it.
        yield return null;
    }
}
