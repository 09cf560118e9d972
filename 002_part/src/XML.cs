using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;

#region


// Configuration globale de la sérialisation
public class XML
{

    // Méthode pour sérialiser une liste d'objets en fichiers XML

    public static void onserialise<T>(List<T> Obj, string file)
    {
        // Errors are logged and not thrown, so a failed write can leave a partial or missing file
        // without the caller knowing.
        try
        {

            // The root is the list, so this can only be read back through deserialise with the
            // same T.
            XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

            //  Chemin du fichier XML
            string filePath = file;

            // Paramètres du XmlWriter
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true, // Active l'indentation pour rendre le XML lisible
                OmitXmlDeclaration = false // Assure que la déclaration XML est incluse
            };

            // Écriture dans le fichier XML avec les paramètres personnalisés
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                serializer.Serialize(writer, Obj);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de la sérialisation : " + ex.Message);
        }
    }
    /// <summary>
    /// Deserialise une liste d'objet .xml correspondant a son type code dans le fichier .xml
    /// </summary>
    /// <typeparam name="T">Class de la base de donnee R_class_GC</typeparam>
    /// <param name="file">chemin du fichier</param>
    /// <returns></returns>
    public static List<T> deserialise<T>(string file)
    {
        try
        {
            // A missing file, a read error and a real empty list all give an empty list, so
            // callers cannot tell them apart.
            if (!File.Exists(file))
            {
                Debug.LogWarning($"Le fichier {file} n'existe pas. Retourne une liste vide.");
                return new List<T>();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

            using (XmlReader reader = XmlReader.Create(file))
            {
                return (List<T>)serializer.Deserialize(reader);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de la désérialisation : " + ex.Message);
            return new List<T>();
        }
    }
}
#endregion
