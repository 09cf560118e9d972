/*
 * Replays a stored ghost for the current stage and login by moving this object along the recorded
 * positions. Start hides the object unless ghosts are enabled. It then loads frames through
 * LoadFromFile from the index file and the matching file in Data/Ghosts, and places the object at
 * the first frame. Playback begins only when StartReplay is called. Update then runs ReplayGhost
 * each frame, which interpolates between the two frames around the elapsed time and picks pedaling
 * or idle animations. The Get methods report elapsed time, total duration and distance from the
 * frames.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using System.Xml.Serialization;

public class GhostReplayer : MonoBehaviour
{
    /// <summary>
    /// Same index file name as GhostRecorder, so both components use one index.
    /// </summary>
    public string fileName = Data_Obvatro.fileName_ghosts;
    /// <summary>
    /// Stays null until LoadFromFile finds and parses a ghost file.
    /// </summary>
    private List<GhostFrame> frames;
    /// <summary>
    /// Index of the frame at or before the elapsed replay time; during a replay it only moves
    /// forward.
    /// </summary>
    private int currentIndex = 0;
    private float startTime;
    private bool isReplaying = false;

    public Animator anim_Cyclist;
    public Animator anim_Bike;

    void Start()
    {
        // Visibility follows the ghost option; when the option is off the object is disabled and
        // nothing is loaded.
        gameObject.SetActive(Menu_Connexion_MT_Career.statut_ghost);
        if (!Menu_Connexion_MT_Career.statut_ghost) { return; }

        LoadFromFile(Menu_Connexion_MT_Career.Nom_Etape);
        if (frames != null && frames.Count > 0)
        {
            // Initialise needs at least two frames; with exactly one, the object keeps its scene
            // placement.
            Initialise();
        }
        else
        {
            Debug.LogWarning("Aucun ghost chargé ou frames vides.");
            gameObject.SetActive(false); // Désactive le dummy si pas de ghost à rejouer
        }
    }

    void Update()
    {

        if (isReplaying && frames != null && frames.Count > 0)
        {
            ReplayGhost();

        }
    }

    public void StartReplay()
    {
        // A call made while replaying is refused, so the clock and index are not reset mid-run.
        if (frames != null && frames.Count > 0 && !isReplaying)
        {
            Debug.Log("Replay lancé !");
            startTime = Time.time;
            currentIndex = 0;
            isReplaying = true;
            // A kinematic Rigidbody with gravity off keeps physics from moving the object while
            // its position is set directly.
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            // Puts the object back on the first frame, facing its initial direction, before the
            // first interpolated step.
            Initialise();
        }
        else
        {
            Debug.LogWarning("Échec StartReplay : frames null ou vides, ou déjà en cours");
        }
    }

    void ReplayGhost()
    {
        // Once currentIndex reaches the last frame, the object snaps to the last recorded
        // position, switches to idle and stops, which HasFinished then reports.
        if (currentIndex >= frames.Count - 1)
        {
            isReplaying = false;
            transform.position = new Vector3(frames[frames.Count - 1].X, frames[frames.Count - 1].Y, frames[frames.Count - 1].Z);
            anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
            anim_Bike.Play("ANIM_Racing_Bike_Idle");
            Debug.Log("Ghost a terminé la course.");
            return;
        }

        float currentTime = Time.time - startTime;
        // Skips every frame whose time has passed, so a slow frame rate jumps several samples in
        // one Update instead of lagging behind.
        while (currentIndex < frames.Count - 1 && frames[currentIndex + 1].Time <= currentTime)
        {
            currentIndex++;
        }

        GhostFrame prevFrame = frames[currentIndex];
        GhostFrame nextFrame = frames[Mathf.Min(currentIndex + 1, frames.Count - 1)];

        // Fraction of the way from prevFrame to nextFrame; frames at 2.00 s and 2.02 s with 2.005
        // s elapsed give t = 0.25.
        float t = (currentTime - prevFrame.Time) / (nextFrame.Time - prevFrame.Time);
        // Two frames with the same time divide by zero; t then becomes 0 and the object sits on
        // prevFrame.
        if (float.IsNaN(t) || float.IsInfinity(t)) t = 0f;

        // Interpolation simple pour une lecture fluide
        Vector3 lerpedPosition = Vector3.Lerp(
            new Vector3(prevFrame.X, prevFrame.Y, prevFrame.Z),
            new Vector3(nextFrame.X, nextFrame.Y, nextFrame.Z),
            t
        );
        transform.position = lerpedPosition;

        // Calcul direct de la direction entre frames
        Vector3 direction = (new Vector3(nextFrame.X, nextFrame.Y, nextFrame.Z) -
                            new Vector3(prevFrame.X, prevFrame.Y, prevFrame.Z)).normalized;
        // Identical consecutive positions give a zero direction, so the rotation is left as it
        // was.
        if (direction != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }

        // Animation follows the earlier frame's recorded speed: any positive value plays pedaling,
        // zero or less plays idle.
        if (prevFrame.speed > 0)
        {
            anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
            anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");
        }
        else
        {
            anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
            anim_Bike.Play("ANIM_Racing_Bike_Idle");
        }
    }

    void Initialise()
    {
        if (frames == null || frames.Count < 2) { return; }

        currentIndex = 0;
        GhostFrame initialFrame = frames[currentIndex];
        transform.position = new Vector3(initialFrame.X, initialFrame.Y, initialFrame.Z);

        // Direction vers la prochaine frame avec déplacement significatif
        Vector3 initialDirection = Vector3.zero;
        float minMovement = 0.1f;
        // Scans forward for the first frame more than 0.1 units from the start. If none is that
        // far, the direction toward the last frame is kept. If every frame sits on the start, it
        // falls back to world forward.
        for (int i = currentIndex + 1; i < frames.Count; i++)
        {
            Vector3 potentialTarget = new Vector3(frames[i].X, frames[i].Y, frames[i].Z);
            Vector3 initialPosition = new Vector3(initialFrame.X, initialFrame.Y, initialFrame.Z);
            initialDirection = (potentialTarget - initialPosition).normalized;
            if (Vector3.Distance(potentialTarget, initialPosition) > minMovement) break;
        }

        if (initialDirection != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(initialDirection);
        }
        else
        {
            transform.rotation = Quaternion.LookRotation(Vector3.forward);
        }
    }

        public bool IsReplaying()
    {
        return isReplaying;
    }

    /// <summary>
    /// True only after ReplayGhost reached the last frame; before StartReplay currentIndex is 0, so
    /// with two or more frames this is false.
    /// </summary>
    public bool HasFinished()
    {
        return !isReplaying && currentIndex >= frames.Count - 1;
    }

    public float GetGhostTime()
    {
        if (frames == null || frames.Count == 0)
        {
            Debug.LogWarning("GetGhostTime : frames null ou vides");
            return 0f;
        }
        // While running, time counts from StartReplay; once finished it freezes at the last
        // frame's time.
        return HasFinished() ? frames[frames.Count - 1].Time : Time.time - startTime;
    }

    public float GetGhostDuration()
    {
        // Run length comes from the last frame's timestamp, not from GhostData.Duration.
        return (frames == null || frames.Count == 0) ? 0 : frames[frames.Count - 1].Time;
    }

    public float GetGhostDistance()
    {
        if (frames == null || frames.Count == 0) { return 0; }
        // Returns the cumulative distance at the current frame, so it advances one sample at a
        // time rather than following the interpolated position.
        return HasFinished() ? frames[frames.Count - 1].Distance : frames[currentIndex].Distance;
    }

    public void LoadFromFile(string ghostName)
    {
        string xmlFilePath = Path.Combine(Application.dataPath, "Data", fileName);
        string ghostsDir = Path.Combine(Application.dataPath, "Data", "Ghosts");

        try
        {
            if (File.Exists(xmlFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GhostInfoCollection));
                using (StreamReader reader = new StreamReader(xmlFilePath))
                {
                    GhostInfoCollection collection = (GhostInfoCollection)serializer.Deserialize(reader);
                    // Same key as the recorder: the exact stage name and the current Compte.login.
                    GhostInfo ghostInfo = collection.Ghosts.Find(g => g.Name == ghostName && g.Login == Compte.login);
                    if (ghostInfo != null)
                    {
                        string ghostFilePath = Path.Combine(ghostsDir, ghostInfo.FilePath);
                        if (File.Exists(ghostFilePath))
                        {
                            XmlSerializer ghostSerializer = new XmlSerializer(typeof(GhostData));
                            using (FileStream stream = new FileStream(ghostFilePath, FileMode.Open))
                            {
                                GhostData data = (GhostData)ghostSerializer.Deserialize(stream);
                                // Only Frames is kept; the name, date and duration stored in the
                                // ghost file are not used.
                                frames = data.Frames;
                                Debug.Log($"Ghost chargé : {ghostFilePath}, {frames.Count} frames");
                            }
                        }
                        else
                        {
                            Debug.LogWarning("Fichier ghost introuvable : " + ghostFilePath);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Aucun ghost trouvé pour " + ghostName + " et " + Compte.login);
                    }
                }
            }
            else
            {
                Debug.LogWarning("Fichier XML introuvable : " + xmlFilePath);
            }
        }
        catch (Exception ex)
        {
            // A read or parse error is only logged and frames keeps its previous value, so Start
            // disables the object when nothing was loaded.
            Debug.LogError("Erreur lors du chargement du ghost : " + ex.Message + "\nStackTrace: " + ex.StackTrace);
        }
    }
}
