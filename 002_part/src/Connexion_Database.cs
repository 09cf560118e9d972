using System.Collections.Generic;

/// <summary>
/// The races the menus work from: the courses found in the Parcours folder (filled by
/// Chargement_races) and the race records the server lists (filled by the race checks of the
/// menus). One list each, shared by every scene.
/// </summary>
public static class Connexion_Database
{
    public static List<Serialize_Parcours> listeRacesChargees = new List<Serialize_Parcours>();
    public static List<Serialize_Data_Races> Ser_Data_Races = new List<Serialize_Data_Races>();

    /// <summary>
    /// 1 once a course file has been read into listeRacesChargees, else 0.
    /// </summary>
    public static int statut_dossier;

    /// <summary>
    /// 1 once Chargement_races has read every file of the folder.
    /// </summary>
    public static int chargement_races_statut;
}
