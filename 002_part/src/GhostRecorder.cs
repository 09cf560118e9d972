/*
 * Records the position of the object it is attached to during a climb, and keeps on disk only the
 * fastest recording for each stage name and account login. Update starts recording when the
 * countdown flag is 1 and the finish-line flag is still 0. It then samples a GhostFrame about
 * sixty times a second and stops when the finish-line flag becomes 1. Stopping calls SaveToFile,
 * which serializes a GhostData to a temporary file in Data/Ghosts. It then reads the
 * GhostInfoCollection index under Data and swaps in the new recording only if its duration beats
 * the stored one. GhostReplayer reads these same two files back.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// One entry of the index file; FilePath holds only the ghost file name, which readers combine with
/// the Data/Ghosts folder.
/// </summary>
[System.Serializable]
public class GhostInfo
{
    public string Name;
    public string Login;
    public string Date;
    public float Duration;
    public string FilePath;
}

/// <summary>
/// Root object of the index file, read and rewritten as a whole on each improving save.
/// </summary>
[System.Serializable]
public class GhostInfoCollection
{
    public List<GhostInfo> Ghosts = new List<GhostInfo>();
}

[System.Serializable]
public class GhostCollection
{
    public List<GhostInfo> Ghosts = new List<GhostInfo>();
}

/// <summary>
/// Full content of one ghost file, serialized with XmlSerializer; its header fields repeat the
/// matching GhostInfo entry.
/// </summary>
[System.Serializable]
public class GhostData
{
    public string Name;
    public string Login;
    public string Date;
    public float Duration;
    public List<GhostFrame> Frames = new List<GhostFrame>();
}

/// <summary>
/// One sample: Time is seconds since recording started, X/Y/Z the world position, Distance the
/// summed straight-line length between successive samples up to this one.
/// </summary>
[System.Serializable]
public class GhostFrame
{
    public float Time;
    public float X, Y, Z;
    public float speed;
    public float Distance;
}

public class GhostRecorder : MonoBehaviour
{
    public string fileName = Data_Obvatro.fileName_ghosts;
    private List<GhostFrame> frames = new List<GhostFrame>();
    private float startTime;
    private bool isRecording = false;
    /// <summary>
    /// Minimum gap between samples, about 16.7 ms; Update adds at most one sample per call, so
    /// frame rates below 60 Hz give fewer samples.
    /// </summary>
    private float recordInterval = 1f / 60f;
    private float lastRecordTime;
    private Vector3 lastPosition;
    private float totalDistance;

    void Start()
    {
        startTime = Time.time;
        lastPosition = transform.position;
    }

    void Update()
    {
        // Requiring the finish flag to be 0 stops a run that has already crossed the line from
        // being recorded again while the countdown flag stays 1.
        if (CountDownStart.start_game == 1 && !isRecording && Detail_Training_MT.Ligne_F_Passee_Climb_Cyclist == 0)
        {
            StartRecording();
            Debug.Log("Début enregistrement Ghost : " + Menu_Connexion_MT_Career.Nom_Etape);
        }
        if (Detail_Training_MT.Ligne_F_Passee_Climb_Cyclist == 1 && isRecording)
        {
            StopRecording(Menu_Connexion_MT_Career.Nom_Etape);
            Debug.Log("Fin enregistrement Ghost");
        }

        // Checked after the start test, so the Update that starts recording takes no sample,
        // because lastRecordTime was just set to now.
        if (isRecording && Time.time - lastRecordTime >= recordInterval)
        {
            RecordFrame();
            lastRecordTime = Time.time;
        }
    }

    public void StartRecording()
    {
        // Resetting every accumulator lets one component record several runs; lastPosition must be
        // the current position, or the first sample would add distance travelled before the start.
        frames.Clear();
        startTime = Time.time;
        lastRecordTime = Time.time;
        lastPosition = transform.position;
        totalDistance = 0f;
        isRecording = true;
    }

    public void StopRecording(string ghostName)
    {
        isRecording = false;
        SaveToFile(ghostName);
    }

    private void RecordFrame()
    {
        Vector3 currentPosition = transform.position;
        // Distance grows by the straight line between consecutive samples; moving from (0,0,0) to
        // (3,0,4) adds 5.
        totalDistance += Vector3.Distance(currentPosition, lastPosition);

        GhostFrame frame = new GhostFrame
        {
            Time = Time.time - startTime,
            X = currentPosition.x,
            Y = currentPosition.y,
            Z = currentPosition.z,
            speed = Detail_Training_MT.Vitesse_Cyclist,
            Distance = totalDistance
        };
        frames.Add(frame);
        lastPosition = currentPosition;
    }


    private void SaveToFile(string ghostName)
    {
        string dataDir = Path.Combine(Application.dataPath, "Data");
        string ghostsDir = Path.Combine(dataDir, "Ghosts");
        string filePath = Path.Combine(dataDir, fileName);
        // Characters other than ASCII letters, digits, underscore and hyphen are removed, so stage
        // "Stage 1!" and login "user.one" give "Stage1_userone.bin".
        string binarySafeName = Regex.Replace(ghostName, @"[^a-zA-Z0-9_-]", "");
        string binarySafeLogin = Regex.Replace(Compte.login, @"[^a-zA-Z0-9_-]", "");
        string binaryFileName = $"{binarySafeName}_{binarySafeLogin}.bin";
        string ghostFilePath = Path.Combine(ghostsDir, binaryFileName);
        // The new recording goes to a temporary file first, so the stored best ghost stays
        // untouched until the comparison decides to replace it.
        string tempFilePath = Path.Combine(ghostsDir, "temp_" + binaryFileName);

        try
        {
            if (!Directory.Exists(ghostsDir))
            {
                Directory.CreateDirectory(ghostsDir);
                Debug.Log("Dossier créé : " + ghostsDir);
            }

            // If the probe write fails, the method returns before any ghost data is written.
            if (!IsDirectoryWritable(ghostsDir))
            {
                Debug.LogError("Le dossier " + ghostsDir + " n'est pas accessible en écriture !");
                return;
            }

            // Frames refers to the same list that is being recorded; it is serialized right away,
            // before StartRecording can clear it.
            GhostData newGhost = new GhostData
            {
                Name = ghostName,
                Login = Compte.login,
                Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                Duration = Time.time - startTime,
                Frames = frames
            };

            XmlSerializer ghostSerializer = new XmlSerializer(typeof(GhostData));
            using (FileStream tempStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
            {
                ghostSerializer.Serialize(tempStream, newGhost);
            }
            Debug.Log("Fichier temporaire créé : " + tempFilePath);

            GhostInfoCollection ghostCollection;
            // Without an index file an empty collection is used, so the first save for any stage
            // counts as a new best.
            if (File.Exists(filePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GhostInfoCollection));
                using (StreamReader reader = new StreamReader(filePath))
                {
                    ghostCollection = (GhostInfoCollection)serializer.Deserialize(reader);
                }
            }
            else
            {
                ghostCollection = new GhostInfoCollection();
                Debug.Log("Nouveau fichier XML créé.");
            }

            // Entries are matched on the exact stage name and login, not on the cleaned file name.
            GhostInfo existingGhost = ghostCollection.Ghosts.Find(g => g.Name == ghostName && g.Login == Compte.login);

            GhostInfo newMetadata = new GhostInfo
            {
                Name = ghostName,
                Login = Compte.login,
                Date = newGhost.Date,
                Duration = newGhost.Duration,
                FilePath = binaryFileName
            };

            // A lower duration wins: against a stored 312.4 s, a 305.1 s run replaces it, while a
            // 320.0 s run is discarded; equal times keep the old one.
            if (existingGhost == null || newMetadata.Duration < existingGhost.Duration)
            {
                if (existingGhost != null)
                {
                    string oldFilePath = Path.Combine(ghostsDir, existingGhost.FilePath);
                    if (File.Exists(oldFilePath))
                    {
                        File.Delete(oldFilePath);
                        Debug.Log("Ancien fichier supprimé : " + oldFilePath);
                    }
                    ghostCollection.Ghosts.Remove(existingGhost);
                }

                // File.Move throws if the destination exists, so any file already at the target
                // name is deleted first.
                if (File.Exists(ghostFilePath))
                {
                    File.Delete(ghostFilePath);
                }
                File.Move(tempFilePath, ghostFilePath);
                Debug.Log("Fichier renommé : " + tempFilePath + " -> " + ghostFilePath);

                ghostCollection.Ghosts.Add(newMetadata);
                XmlSerializer metaSerializer = new XmlSerializer(typeof(GhostInfoCollection));
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    metaSerializer.Serialize(writer, ghostCollection);
                }
                Debug.Log("Fichier XML mis à jour : " + filePath);
            }
            else
            {
                // On a slower run only the temporary file is removed; the index and the stored
                // ghost stay as they were.
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                    Debug.Log("Fichier temporaire supprimé (record non amélioré) : " + tempFilePath);
                }
            }
        }
        catch (Exception ex)
        {
            // Any I/O or XML exception ends the save with a log entry; steps already done, such as
            // writing the temporary file, are not undone.
            Debug.LogError("Erreur lors de la sauvegarde du ghost : " + ex.Message + "\nStackTrace: " + ex.StackTrace);
        }
    }

    /// <summary>
    /// Returns true only if a small test file can be created and deleted in path; any exception
    /// gives false.
    /// </summary>
    private bool IsDirectoryWritable(string path)
    {
        try
        {
            string testFile = Path.Combine(path, "test_write.txt");
            File.WriteAllText(testFile, "test");
            File.Delete(testFile);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
