/*
 * Describes the XML layout of .zwo workout files, reads, writes and deletes such files, and keeps
 * a persistent manager that keeps asking three ANT+ links to scan. WorkoutFile holds the header
 * fields and an ordered list of steps, each a WorkoutStep subclass chosen by its element name.
 * ZwoFileManager turns a file into a WorkoutFile and back with XmlSerializer, logging errors
 * instead of throwing them. ANTConnectionManager is a singleton that survives scene loads; its
 * coroutine checks the three links at a fixed interval and starts a scan on each one not
 * connected.
 */
using System.Collections;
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
using UnityEngine.Networking;

#region

[XmlRoot("workout_file")]
public class WorkoutFile
{
    [XmlElement("author")]
    public string Author { get; set; }

    [XmlElement("name")]
    public string Name { get; set; }

    [XmlElement("description")]
    public string Description { get; set; }

    [XmlElement("sportType")]
    public string SportType { get; set; }

    [XmlArray("tags")]
    [XmlArrayItem("tag")]
    public List<string> Tags { get; set; }

    /// <summary>
    /// Each XmlArrayItem maps an element name to a subclass, so &lt;Ramp .../&gt; inside
    /// &lt;workout&gt; becomes a Ramp and a Ramp is written back as &lt;Ramp&gt;; a step of any
    /// other subclass makes serialization throw, which SaveWorkoutToFile logs.
    /// </summary>
    [XmlArray("workout")]
    [XmlArrayItem("Warmup", typeof(Warmup))]
    [XmlArrayItem("Ramp", typeof(Ramp))]
    [XmlArrayItem("FreeRide", typeof(FreeRide))]
    [XmlArrayItem("SteadyState", typeof(SteadyState))]
    [XmlArrayItem("Cooldown", typeof(Cooldown))]
    [XmlArrayItem("IntervalsT", typeof(IntervalsT))]

    public List<WorkoutStep> WorkoutSteps { get; set; }

    public ProcessWorkout.Step[] Steps { get; set; }
    /// <summary>
    /// Starting with empty lists lets callers add tags or steps to a new workout without null
    /// checks.
    /// </summary>
    public WorkoutFile()
    {
        Tags = new List<string>();
        WorkoutSteps = new List<WorkoutStep>();
    }
    /// <summary>
    /// The null check is needed because the public setter can replace the list with null.
    /// </summary>
    public void AddWorkoutStep(WorkoutStep step)
    {
        if (WorkoutSteps == null)
        {
            WorkoutSteps = new List<WorkoutStep>();
        }

        WorkoutSteps.Add(step);
    }
}
/// <summary>
/// Has no members of its own; a new kind of step needs a subclass plus a matching XmlArrayItem on
/// WorkoutSteps to be read or written.
/// </summary>
public abstract class WorkoutStep
{
    // Classe abstraite pour les différentes étapes (Warmup, Ramp, etc.)
}
public class Tag
{
    [XmlArray("tags")]
    [XmlArrayItem("tag")]
    public List<string> Tags { get; set; }
    public Tag() { }

}
public class Warmup : WorkoutStep
{

    [XmlAttribute("Duration")]
    public int Duration { get; set; }

    [XmlAttribute("PowerHigh")]
    public float PowerHigh { get; set; }

    [XmlAttribute("PowerLow")]
    public float PowerLow { get; set; }

    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }
}
/// <summary>
/// An attribute missing from the file leaves its property at 0, or null for Type, so a step written
/// with Power alone has PowerLow and PowerHigh at 0.
/// </summary>
public class SteadyState : WorkoutStep
{
    [XmlAttribute("Duration")]
    public int Duration { get; set; }

    [XmlAttribute("Power")]
    public float Power { get; set; }

    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }
    [XmlAttribute("PowerLow")]
    public float PowerLow { get; set; }

    [XmlAttribute("PowerHigh")]
    public float PowerHigh { get; set; }

    [XmlAttribute("Type")]
    public string Type { get; set; }
}
public class Cooldown : WorkoutStep
{

    [XmlAttribute("Duration")]
    public int Duration { get; set; }

    [XmlAttribute("PowerHigh")]
    public float PowerHigh { get; set; }

    [XmlAttribute("PowerLow")]
    public float PowerLow { get; set; }

    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }
}

public class Ramp : WorkoutStep
{
    [XmlAttribute("Duration")]
    public int Duration { get; set; }

    [XmlAttribute("PowerLow")]
    public float PowerLow { get; set; }

    [XmlAttribute("PowerHigh")]
    public float PowerHigh { get; set; }

    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }

    [XmlAttribute("Type")]
    public string Type { get; set; }

}
public class FreeRide : WorkoutStep
{
    [XmlAttribute("Duration")]
    public int Duration { get; set; }
    [XmlAttribute("PowerLow")]
    public float PowerLow { get; set; }
    [XmlAttribute("PowerHigh")]
    public float PowerHigh { get; set; }
    [XmlAttribute("FlatRoad")]
    public int FlatRoad { get; set; }
    /// <summary>
    /// Read from a child &lt;textevent message="..."/&gt; element, not an attribute; stays null
    /// when the step has none.
    /// </summary>
    [XmlElement("textevent")]
    public TextEvent TextEvent { get; set; }
    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }
}
[Serializable]
public class TextEvent
{
    [XmlAttribute("message")]
    public string Message { get; set; }
}
public class IntervalsT : WorkoutStep
{
    [XmlAttribute("Repeat")]
    public int Repeat { get; set; }
    [XmlAttribute("OnDuration")]
    public int OnDuration { get; set; }
    [XmlAttribute("OffDuration")]
    public int OffDuration { get; set; }
    [XmlAttribute("OnPower")]
    public float OnPower { get; set; }
    [XmlAttribute("OffPower")]
    public float OffPower { get; set; }
    [XmlAttribute("Cadence")]
    public int Cadence { get; set; }
}

#endregion


public class ZwoFileManager
{
    /// <summary>
    /// Remplissage de la classe ZWO à partir du fichier à partir du chemin fourni en entree.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public WorkoutFile ReadZWOFile(string path)
    {
        // Returns null both when the file is missing and when deserialization fails, after logging
        // the cause, so callers must check for null.
        if (File.Exists(path))
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(WorkoutFile));

                // The using block closes the reader even though the result is returned from inside
                // it.
                using (StreamReader reader = new StreamReader(path))
                {
                    WorkoutFile currentWorkout = (WorkoutFile)serializer.Deserialize(reader);
                    Debug.Log("Nom de l'entraînement : " + currentWorkout.Name);


                    return currentWorkout; // Renvoie le résultat
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Erreur lors de la lecture du fichier : " + ex.Message);
            }
        }
        else
        {
            Debug.LogError("Fichier introuvable : " + path);
        }
        return null; // Si le fichier n'existe pas ou qu'une erreur survient
    }

    /// <summary>
    /// Errors such as a bad path or a locked file are logged, not rethrown; File.Delete raises
    /// nothing for a file that does not exist, so that case also logs success.
    /// </summary>
    public void DeleteZwoFiles(string filePath)
    {
        try
        {
            File.Delete(filePath);

            Debug.Log("Fichier .zwo supprimé");
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de la suppression du fichier .zwo : " + ex.Message);
        }
    }

    /// <summary>
    /// Enregistrement d'un fichier workout à partir des données de la classes ZWO
    /// </summary> 
    public void SaveWorkoutToFile(string filePath, WorkoutFile currentWorkout)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(WorkoutFile));

            // StreamWriter replaces any existing file at filePath and writes UTF-8.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, currentWorkout);
                Debug.Log("Workout XML serialized and saved successfully.");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Error during XML serialization: " + ex.Message);
        }
    }
}


public class ANTConnectionManager : MonoBehaviour
{
    public static ANTConnectionManager Instance { get; private set; }

    public ConnexionANT fec { get; private set; }
    public Connexion_ANT_HR hr { get; private set; }
    public Connexion_ANT_CAD cad { get; private set; }

    [SerializeField] private TMP_Text statusText;
    [SerializeField] private float reconnectInterval = 0.5f; // Intervalle de reconnexion en secondes

    private bool isKeyPresent = false;
    public bool IsKeyPresent => isKeyPresent;

    private bool isScanning = false;

    void Awake()
    {
        // A second copy, for example one from reloading the scene, destroys itself and returns
        // before building connection objects, so the first instance keeps its fec, hr and cad.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        fec = new ConnexionANT();
        hr = new Connexion_ANT_HR();
        cad = new Connexion_ANT_CAD();

        // Automatic scanning is turned off on all three; scans are requested from
        // MonitorConnections.
        fec.autoStartScan = false;
        hr.autoStartScan = false;
        cad.autoStartScan = false;
    }

    void Start()
    {
        StartConnectionProcess();
    }

    public void StartConnectionProcess()
    {
        // The flag is set and cleared inside TryInitialConnection before its first yield, so it is
        // false again once StartCoroutine returns; each call to this method therefore starts
        // another MonitorConnections loop.
        if (!isScanning)
        {
            StartCoroutine(TryInitialConnection());
        }
    }

    private IEnumerator TryInitialConnection()
    {
        isScanning = true;

        try
        {
            isKeyPresent = true;
        }
        catch (Exception)
        {
            isKeyPresent = false;
        }

        // Démarrer la surveillance des connexions
        StartCoroutine(MonitorConnections());

        isScanning = false;
        yield return null; // Attendre la fin de la première image
    }

    private IEnumerator MonitorConnections()
    {
        // Runs for the life of the object, one pass every reconnectInterval seconds, 0.5 by
        // default.
        while (true)
        {
            // With no key, all three links are marked disconnected and the status message is
            // shown; isKeyPresent is then set back to true, so the next pass, 0.5 s later by
            // default, starts scans again.
            if (!isKeyPresent)
            {
                UpdateStatusText("No ANT+ device detected");
                fec.connected = false;
                hr.connected = false;
                cad.connected = false;

                try
                {
                    isKeyPresent = true;
                }
                catch (Exception ex)
                {
                    Debug.Log($"Pas de clé détectée pendant la surveillance : {ex.Message}");
                }
            }
            else
            {
                if (!fec.connected)
                {
                    fec.StartScan();
                }

                if (!hr.connected && isKeyPresent)
                {
                    // The status text is cleared only on passes where the hr link is not yet
                    // connected.
                    UpdateStatusText("");
                    hr.StartScan();
                }

                if (!cad.connected && isKeyPresent)
                {
                    cad.StartScan();
                }
            }

            // Attendre un certain temps avant de vérifier à nouveau
            yield return new WaitForSeconds(reconnectInterval);
        }
    }

    /// <summary>
    /// Setting false from outside makes the next pass of MonitorConnections mark every link
    /// disconnected.
    /// </summary>
    public void SetKeyPresent(bool value)
    {
        isKeyPresent = value;
    }

    private void UpdateStatusText(string message)
    {
        if (statusText != null)
        {
            statusText.text = message;
        }
    }

    /// <summary>
    /// True only when the key flag is set and all three links report connected.
    /// </summary>
    public bool IsFullyConnected()
    {
        return isKeyPresent && fec.connected && hr.connected && cad.connected;
    }
}
