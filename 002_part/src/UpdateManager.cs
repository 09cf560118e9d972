using UnityEngine;
using System.Diagnostics;

public class UpdateManager : MonoBehaviour
{
    private string updaterPath = "Updater.exe"; // Le chemin vers l'Updater.exe
    private string updateZipPath = Data_Obvatro.updatePath; // Chemin du fichier ZIP téléchargé
    private string executablePath = Process.GetCurrentProcess().MainModule.FileName; // Chemin du jeu

    /// <summary>
    /// Each path is quoted so that folders with spaces reach the batch file as single arguments.
    /// The game quits right afterwards so its files can be replaced, and Application.Quit does
    /// nothing in the editor.
    /// </summary>
    public void ApplyUpdate()
    {
        // Extraire le répertoire du jeu
        string gameDirectory = System.IO.Path.GetDirectoryName(executablePath); // Répertoire du jeu

        // Le chemin du script updater.bat dans le dossier de données du jeu
        string updaterBatPath = Application.dataPath + "\\updater.bat";

        // Chemin de l'exécutable du jeu à relancer
        string gameExecutablePath = gameDirectory + "\\Obvatro Cycling.exe";

        // Appeler le fichier batch Updater.bat pour appliquer la mise à jour, tout en passant le chemin du répertoire du jeu
        Process.Start(updaterBatPath, "\"" + updateZipPath + "\" \"" + gameDirectory + "\" \"" + gameExecutablePath + "\"");

        // Fermer l'application après l'appel à l'Updater.bat
        Application.Quit();
    }
}
