/*
 * Reads and writes lists of game records as XML files, with one Charger_/Enregistrer_ pair per
 * record type, handing the serialization itself to XML.deserialise and XML.onserialise. Each
 * loader checks File.Exists. If the file is there, it replaces the matching cached list field with
 * the file's contents; otherwise it calls its own saver, which writes the cached list to that
 * file. In both cases it returns the cached field. The fields live as long as the instance, so a
 * later load of a missing file writes and returns whatever list the previous load left there,
 * which is empty only on a fresh instance.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LoadAndSave
{
    List<Serialize_Coureurs> Ser_Coureurs = new List<Serialize_Coureurs>();
    List<Serialize_Equipes> Ser_Equipes = new List<Serialize_Equipes>();
    List<Serialize_Compte> Ser_Comptes = new List<Serialize_Compte>();
    List<Serialize_Graphe> Ser_Graphe = new List<Serialize_Graphe>();
    List<Serialize_Loot> Ser_Loots = new List<Serialize_Loot>();
    List<Serialize_Parcours> Ser_Parcours = new List<Serialize_Parcours>();
    List<Serialize_Climbs> Ser_Climbs = new List<Serialize_Climbs>();
    List<Serialize_Save_Career_5> Ser_Career5 = new List<Serialize_Save_Career_5>();
    List<Serialize_Data_Connectors> Ser_Data_Connectors = new List<Serialize_Data_Connectors>();

  

    public List<Serialize_Compte> Charger_Comptes()
    {

        // A bare file name like this resolves against the process's current working directory, not
        // against Application.dataPath.
        if (File.Exists("Comptes.xml"))
        {
            Ser_Comptes = XML.deserialise<Serialize_Compte>("Comptes.xml");

        }
        else
        {
            Enregistrer_Comptes(Ser_Comptes);
        }

        return (Ser_Comptes);
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this writes exactly the list passed in
    /// and leaves the cached field untouched.
    /// </summary>
    public void Enregistrer_Comptes(List<Serialize_Compte> Ser_Comptes)
    {

        XML.onserialise<Serialize_Compte>(Ser_Comptes, "Comptes.xml");

    }

    public List<Serialize_Coureurs> Charger_Coureurs(int niveau)
    {

        string path = "";
        string dataPath = Application.dataPath;

        // Levels 1 to 6 each pick one bot file under the Bots folder of Application.dataPath. Any
        // other value leaves path empty, File.Exists returns false for an empty string, and the
        // fallback branch runs.
        switch (niveau)
        {

            case 1:
                path = dataPath + "\\Bots\\Coureurs_departemental.xml";
                break;

            case 2:
                path = dataPath + "\\Bots\\Coureurs_regional.xml";
                break;

            case 3:
                path = dataPath + "\\Bots\\Coureurs_interregional.xml";
                break;

            case 4:
                path = dataPath + "\\Bots\\Coureurs_national.xml";
                break;

            case 5:
                path = dataPath + "\\Bots\\Coureurs_europeen.xml";
                break;

            case 6:
                path = dataPath + "\\Bots\\Coureurs_mondial.xml";
                break;
            

        }
        if (File.Exists(path))
        {
            Ser_Coureurs = XML.deserialise<Serialize_Coureurs>(path);

        }
        else
        {
            // The fallback writes to Coureurs.xml in the working directory, not to the level's
            // path under Bots, so the next call for the same level takes this branch again and
            // returns the cached list.
            Enregistrer_Coureurs(Ser_Coureurs);
        }

        return (Ser_Coureurs);
    }


    public void Enregistrer_Coureurs(List<Serialize_Coureurs> Ser_Coureurs)
    {

        XML.onserialise<Serialize_Coureurs>(Ser_Coureurs, "Coureurs.xml");

    }

    public List<Serialize_Equipes> Charger_Equipes()
    {

        if (File.Exists("Equipes.xml"))
        {
            Ser_Equipes = XML.deserialise<Serialize_Equipes>("Equipes.xml");

        }
        else
        {
            Enregistrer_Equipes(Ser_Equipes);
        }

        return (Ser_Equipes);
    }


    public void Enregistrer_Equipes(List<Serialize_Equipes> Ser_Equipes)
    {

        XML.onserialise<Serialize_Equipes>(Ser_Equipes, "Equipes.xml");

    }

    /// <summary>
    /// The caller chooses the file, and the same Path is used for reading and, when the file is
    /// absent, for writing.
    /// </summary>
    public List<Serialize_Save_Career_5> Charger_Save_Career_5(string Path)
    {

        if (File.Exists(Path))
        {
            Ser_Career5 = XML.deserialise<Serialize_Save_Career_5>(Path);

        }
        else
        {
            Enregistrer_Save_Career_5(Ser_Career5, Path);
        }

        return (Ser_Career5);
    }

    public void Enregistrer_Save_Career_5(List<Serialize_Save_Career_5> Ser_Career5, string Path)
    {

        XML.onserialise<Serialize_Save_Career_5>(Ser_Career5, Path);

    }

    public List<Serialize_Graphe> Charger_Graphe(string Path)
    {

        // Unlike the other loaders, a missing file is not created here; the cached list is
        // returned as it is.
        if (File.Exists(Path))
        {
            Ser_Graphe = XML.deserialise<Serialize_Graphe>(Path);

        }

        return (Ser_Graphe);
    }

    public void Enregistrer_Graphe(List<Serialize_Graphe> Ser_Graphe, string Path)
    {

        XML.onserialise<Serialize_Graphe>(Ser_Graphe, Path);

    }

    public List<Serialize_Loot> Charger_Loots()
    {

        if (File.Exists("Loots.xml"))
        {
            Ser_Loots = XML.deserialise<Serialize_Loot>("Loots.xml");

        }
        else
        {
            Enregistrer_Loots(Ser_Loots);
        }

        return (Ser_Loots);
    }


    public void Enregistrer_Loots(List<Serialize_Loot> Ser_Loots)
    {

        XML.onserialise<Serialize_Loot>(Ser_Loots, "Loots.xml");

    }

    public List<Serialize_Parcours> Charger_Parcours(string Path)
    {

        if (File.Exists(Path))
        {
            Ser_Parcours = XML.deserialise<Serialize_Parcours>(Path);

        }
        else
        {
            Enregistrer_Parcours(Ser_Parcours, Path);
        }

        return (Ser_Parcours);
    }

    public void Enregistrer_Parcours(List<Serialize_Parcours> Ser_Parcours, string Path)
    {

        XML.onserialise<Serialize_Parcours>(Ser_Parcours, Path);

    }

     public List<Serialize_Climbs> Charger_Climbs(string Path)
    {

        if (File.Exists(Path))
        {
            Ser_Climbs = XML.deserialise<Serialize_Climbs>(Path);

        }
        else
        {
            Enregistrer_Climbs(Ser_Climbs, Path);
        }

        return (Ser_Climbs);
    }

    public void Enregistrer_Climbs(List<Serialize_Climbs> Ser_Climbs, string Path)
    {

        XML.onserialise<Serialize_Climbs>(Ser_Climbs, Path);

    }

    public List<Serialize_Data_Connectors> Charger_Data_Connectors(string Path)
    {

        if (File.Exists(Path))
        {
            Ser_Data_Connectors = XML.deserialise<Serialize_Data_Connectors>(Path);

        }
        else
        {
            Enregistrer_Data_Connectors(Ser_Data_Connectors, Path);
        }

        return (Ser_Data_Connectors);
    }

    public void Enregistrer_Data_Connectors(List<Serialize_Data_Connectors> Ser_Data_Connectors, string Path)
    {

        XML.onserialise<Serialize_Data_Connectors>(Ser_Data_Connectors, Path);

    }
}
