using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Classe pour la gestion des logs dans le projet.
/// Permet de sauvegarder les messages de log dans un fichier.
/// </summary>
[System.Serializable]
public class Logger
{
    /// <summary>
    /// Chemin du fichier de log où les messages seront sauvegardés.
    /// </summary>
    private string filePath;

    /// <summary>
    /// Constructeur pour initialiser la classe Logger avec un chemin de fichier spécifique pour les logs.
    /// </summary>
    /// <param name="filePath">Chemin du fichier de log.</param>
    public Logger(string filePath = "debug.log")
    {
        // A relative path resolves against the process working directory.
        this.filePath = filePath;
    }

    /// <summary>
    /// Enregistre une liste de messages de log dans le fichier spécifié.
    /// </summary>
    /// <param name="logs">Liste des messages à enregistrer.</param>
    /// <param name="filterZeroLines">Filtre permettant de ne pas enregistrer les lignes commençant par '0x0000'.</param>
    public void SaveLogsToFile(List<string> logs, bool filterZeroLines = true)
    {
        try
        {
            // Appends, so logs from earlier runs are kept. The file is opened and closed on each
            // call.
            using (var writer = new StreamWriter(filePath, append: true))
            {
                foreach (string log in logs)
                {
                    if (filterZeroLines)
                    {
                        // Ne pas enregistrer les lignes commençant par 0x0000
                        if (!log.Trim().StartsWith("0x0000"))
                        {
                            // The timestamp is the local time at write, not when the message was
                            // produced.
                            writer.WriteLine($"{DateTime.Now}: {log}");
                        }
                    }
                    else
                    {
                        writer.WriteLine($"{DateTime.Now}: {log}");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Erreur lors de l'enregistrement des logs : " + e.Message);
        }
    }
}
