/*
 * Drives one bot rider in a race scene. Once the terrain generator flags its data as loaded, the
 * component finds its own slot in the shared Detail_Career_Step5.List_Data_Bots_Peloton list by
 * parsing its GameObject name. Each frame it then copies that slot into public fields, moves the
 * rider toward the current waypoint at the slot's speed, and picks matching cyclist and bike
 * animations. Distance travelled and distance remaining are written back into the shared slot.
 * Trigger colliders along the route, told apart by tag, advance waypoint and segment indices,
 * count laps, set the start and finish flags, switch the sprint state, and fill the shared
 * intermediate sprint and climb rankings with announcements. Besides the mirrored copies, the
 * component keeps its target waypoint, its slot index, a lap cooldown flag and display helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathCreation;
using UnityEngine.UI;
using System;

using UnityEngine.Networking;
using System.IO;

using EasyRoads3Dv3;

using Random = UnityEngine.Random;

using System.IO.Compression;

using TMPro;

using Newtonsoft.Json;
using static Detail_Career_Step5;
using Debug = UnityEngine.Debug;

public class Bots_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Waypoint transform the rider steers toward. It starts at points[1] and is replaced by
    /// GetNextWaypoint; while it is null, Update neither moves nor animates the rider.
    /// </summary>
    private Transform target;
    /// <summary>
    /// Taken from the PathCreator component on the object named Path during setup.
    /// </summary>
    private PathCreator pathCreator;
    /// <summary>
    /// Lap cooldown flag, true for 10 seconds after a counted finish-line crossing in circuit mode,
    /// so further Arrivee entries in that window add no lap.
    /// </summary>
    private bool isCollideFinish;
    /// <summary>
    /// Index of this rider's record in List_Data_Bots_Peloton, parsed from the GameObject name, so
    /// an object named 12 reads and writes slot 12; a non-numeric name makes int.Parse throw during
    /// setup.
    /// </summary>
    private int ID_BOT;
    /// <summary>
    /// 0 until setup has found the Path object; Update retries setup every frame until this becomes
    /// 1.
    /// </summary>
    private int Chargement_done;

    /// <summary>
    /// Every public value field from here through Do_The_Sprint is a copy of the shared record,
    /// overwritten at the top of each loaded Update; editing these fields has no effect on the
    /// race, changes must go to the record.
    /// </summary>
    public float Timer_G;
    public float distance;
    public float Forme_Jour;
    public float Distance_Restante;
    public float Niveau_Lactique;
    public float Aspiration;

    public float speed;
    public float Z_Bots;
    public float offset_placement;
    public float newoffset;
    public float saveoffset;
    public float placement_peloton;
    public float droitegauche;
    public float pourcent;
    public int ID_TEAM;
    public int ClassementG;
    public int PTS_ClassementPD;
    public int PTS_ClassementV;
    public int Doit_Prendre_Relais_Peloton;
    public int NB_ECHAPPE_TEAM;
    public int Timing_relai_Peloton;
    public int statut;
    public int Role;
    public int Profil;
    public int Strategie;
    public int Est_DS_Peloton;
    public int Attaque_Reussie;
    public int waypoinIndex;
    public int Ligne_D_Passee;
    public int Ligne_F_Passee;
    public int num_segment;
    public int get_gain_aspi;
    public int power_moy;
    public int power_inst;
    public int power_inst_calc;
    public int FTP_CALC;
    public int prct_FTP_CALC;
    public int zone_FTP_CALC;
    public int FTP;
    public int prct_FTP;
    public int Zone_FTP;
    public int PMA_Save;
    public int PMA;
    public int prct_PMA;
    public int plaine;
    public int vallons;
    public int montagne;
    public int descente;


    public int nb_tour;
    public int estfollow;

    public string placement_graphique;
    public string nom;
    public string NAME_TEAM;

    public TextMeshProUGUI name_text;
    /// <summary>
    /// Label built this frame, kept so it can be put back after being blanked for a rider with
    /// Est_DS_Peloton set.
    /// </summary>
    private string name_text_save;

    public int timing_relai;
    public int Do_The_Sprint;


    /// <summary>
    /// Both animators always receive the same clip name, so cyclist and bike clips stay paired.
    /// </summary>
    public Animator anim_Cyclist;
    public Animator anim_Bike;
    /// <summary>
    /// Playback speed between 1 and 1.5 picked once per rider at setup, giving riders different
    /// cadences; only the medium branch for statuts 0, 1, 3, 4 and 5 applies it, and the value then
    /// persists on the animators for later clips.
    /// </summary>
    private float speed_pedaling;

    void Start()
    {
        
        // Setup waits on the generator's load flag, so Start only marks it as pending.
        Chargement_done = 0;

    }

    /// <summary>
    /// Performs setup once Chargement_Data_Done_Step5 is 1 and a GameObject named Path exists; if
    /// either is missing it does nothing and Update calls it again next frame.
    /// </summary>
    private void Chargement()
    {

        if (Generate_Terrain_Career_Step5.Chargement_Data_Done_Step5 == 1)
        {
            if (Chargement_done == 0)
            {
                //création du path en suivant le tracé de la route
                GameObject path;
                path = GameObject.Find("Path");
                if (path != null)
                {
                    // Must be set before any list access, since every later read and write indexes
                    // the shared list with this value.
                    ID_BOT = int.Parse(this.gameObject.name.ToString());

                    // Starts at index 1, so the rider first heads for the second point.
                    target = Detail_Career_Step5.points[1];
                    pathCreator = new PathCreator();
                    pathCreator = path.GetComponent<PathCreator>();

                    isCollideFinish = false;

                    // Set only on success, so a missing Path object leaves setup pending.
                    Chargement_done = 1;

                    speed_pedaling = Random.Range(1f, 1.5f);
                }
            }
        }

    }

    void Update()
    {
        // The frame that completes setup still returns here, so mirroring and movement start on
        // the following frame.
        if (Generate_Terrain_Career_Step5.Chargement_Data_Done_Step5 == 0 || Chargement_done == 0)
        {
            Chargement();
            return;
        }

        // These copies are taken before this frame's movement updates distance in the record
        // below, so the mirrored distance and Distance_Restante lag the record by one frame.
        this.speed = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed;
        // Value from the shared pourcent array for the segment the record says the rider is in,
        // converted to float.
        this.pourcent = (float)Detail_Career_Step5.pourcent[Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment];
        this.distance = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].distance;
        this.Z_Bots = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Z_Bots;

        this.waypoinIndex = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex;
        this.Ligne_D_Passee = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_D_Passee;
        this.Ligne_F_Passee = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee;
        this.num_segment = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment;

        this.get_gain_aspi = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].gain_Aspiration;
        this.power_moy = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].power_moy;
        this.power_inst = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].power_Inst;
        this.power_inst_calc = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].power_Inst_Calc;

        this.prct_PMA = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].prct_PMA;
        this.FTP_CALC = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].FTP_CALC;
        this.prct_FTP_CALC = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].prct_FTP_CALC;
        this.zone_FTP_CALC = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].zone_FTP_CALC;
        this.FTP = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].FTP;
        this.prct_FTP = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].prct_FTP;
        this.Zone_FTP = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].zone_FTP;
        this.PMA = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].PMA;
        this.PMA_Save = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].PMA_Save;
        this.plaine = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].plaine;
        this.vallons = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].vallons;
        this.montagne = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].montagne;
        this.descente = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].descente;

        this.ID_TEAM = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID_TEAM;
        this.NAME_TEAM = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name;
        this.NB_ECHAPPE_TEAM = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].NB_ECHAPPE_TEAM;
        this.Timing_relai_Peloton = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Timing_relai_Peloton;
        this.nb_tour = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].nb_tour;
        this.estfollow = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].estfollow;
        this.placement_graphique = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].placement_graphique;

        this.offset_placement = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].offset_placement;
        this.newoffset = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].newoffset;
        this.saveoffset = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].save_offset;
        this.droitegauche = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].droitegauche;
        this.timing_relai = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].timing_relai;
        this.placement_peloton = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].placement_peloton;

        this.Do_The_Sprint = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Dothesprint;


        // Label format is <team> - name, for example team Alpha and rider Bob give "<Alpha> -
        // Bob"; it is rebuilt every frame and saved for the label logic at the end of Update.
        this.name_text.text = "<" + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + "> - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name;
        name_text_save = this.name_text.text;
        nom = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name;
        this.Role = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].role;
        this.Profil = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].profil;
        this.statut = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut;
        this.Strategie = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie;
        this.Niveau_Lactique = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Niveau_Lactique;
        this.Forme_Jour = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Forme_Jour;
        this.Est_DS_Peloton = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton;
        this.Aspiration = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Aspiration;
        this.Attaque_Reussie = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Attaque_Reussie;

        this.Distance_Restante = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Distance_Restante;
        this.Doit_Prendre_Relais_Peloton = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton;

        this.ClassementG = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ClassementG;
        this.PTS_ClassementV = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].PTS_ClassementV;
        this.PTS_ClassementPD = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].PTS_ClassementPD;

        this.Timer_G = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Timer_G;

        // With no target the rider neither moves nor changes animation, but the label logic below
        // still runs.
        if (target != null)
        {

            // Both branches below replace this starting value.
            Vector3 vector = target.position;

            //Placement des bots sur la route des autres bots
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].droitegauche == 0)
            {
                vector = (target.position + Vector3.right * Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].offset_placement) - transform.position;
            }
            else
            {
                vector = (target.position + Vector3.left * Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].offset_placement) - transform.position;
            }

            // A speed of zero or below leaves distances and position unchanged and plays the idle
            // clips.
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed > 0)
            {
                // Distance covered is speed times frame time: speed 12 at deltaTime 0.02 adds 0.24
                // to distance and removes 0.24 from Distance_Restante, both written to the shared
                // record.
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].distance += (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed) * Time.deltaTime;
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Distance_Restante = Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Distance_Restante - (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed) * Time.deltaTime;
                // Moving along the normalized direction by the same speed times deltaTime keeps
                // world movement equal to the distance credited above.
                transform.Translate(vector.normalized * ((Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed) * Time.deltaTime), Space.World);
                Quaternion rotation = Quaternion.LookRotation(vector);
                // The Slerp factor is also speed times deltaTime, so faster riders turn toward the
                // aim point faster; Unity clamps the factor at 1, so at 1 or more the rider faces
                // the aim point at once.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].speed) * Time.deltaTime);


                // Non-sprint clips are chosen from statut when Do_The_Sprint is 0 or 1. Statut 2
                // gets no clip here and is handled by the sprint block below; statut values
                // outside the listed ones keep the clip already playing.
                if (Do_The_Sprint == 0 || Do_The_Sprint == 1)
                {
                    if (statut == 0 || statut == 1 || statut == 3 || statut == 4 || statut == 5)
                    {
                        anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
                        anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");
                        anim_Cyclist.speed = speed_pedaling;
                        anim_Bike.speed = speed_pedaling;
                    }

                    // Statuts 6 and 7, set at the intermediate sprint and climb start triggers,
                    // use hard pedaling while Niveau_Lactique exceeds 20 and medium otherwise;
                    // animator speed is not changed here.
                    if (statut == 6 || statut == 7)
                    {
                        if(Niveau_Lactique>20)
                        {
                            anim_Cyclist.Play("ANIM_Male_Cyclist_Hard_Pedaling");
                            anim_Bike.Play("ANIM_Racing_Bike_Hard_Pedaling");
                        }
                        else
                        {
                            anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
                            anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");
                        }    
                    }
                }

                // Sprint clips apply when Do_The_Sprint is 2 or statut is 2, checked independently
                // of the block above.
                if (Do_The_Sprint == 2 || statut == 2)
                {
                    if (Niveau_Lactique > 20)
                    {
                        // Victory is considered only for the rider stored in Preums, and only
                        // after its finish flag is set.
                        if (Detail_Career_Step5.Preums == ID_BOT && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee == 1)
                        {

                            // Scans entries 0 to 94 of Classement_Etape; any nonzero entry marks
                            // the stage ranking as filled, and the leading rider then keeps hard
                            // pedaling instead of the victory clip.
                            int Classement_Done = 0;
                            for (int i = 0; i <= 94; i++)
                            {
                                if (Detail_Career_Step5.Classement_Etape[i] != 0)
                                {
                                    Classement_Done = 1;
                                }
                            }

                            if (Classement_Done == 0)
                            {
                                anim_Cyclist.Play("ANIM_Male_Cyclist_Victory");
                                anim_Bike.Play("ANIM_Racing_Bike_Victory");

                            }
                            else
                            {
                                anim_Cyclist.Play("ANIM_Male_Cyclist_Hard_Pedaling");
                                anim_Bike.Play("ANIM_Racing_Bike_Hard_Pedaling");

                            }
                        }
                        else
                        {
                            anim_Cyclist.Play("ANIM_Male_Cyclist_Hard_Pedaling");
                            anim_Bike.Play("ANIM_Racing_Bike_Hard_Pedaling");
                        }

                    }
                    else
                    {
                        // With Niveau_Lactique at 20 or below, the leading finished rider gets the
                        // victory clip without the Classement_Etape check.
                        if (Detail_Career_Step5.Preums == ID_BOT && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee == 1)
                        {

                            anim_Cyclist.Play("ANIM_Male_Cyclist_Victory");
                            anim_Bike.Play("ANIM_Racing_Bike_Victory");
                        }
                        else
                        {

                            anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
                            anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");
                        }
                    }
                } 
            }
            else
            {
                // Stopped riders show the idle clips whatever their sprint state or statut.
                anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
                anim_Bike.Play("ANIM_Racing_Bike_Idle");
            }
        }




        // Riders with Est_DS_Peloton nonzero show an empty label, others get the saved text; the
        // label was rebuilt earlier this frame, so blanking lasts only while the flag stays set.
        if (Est_DS_Peloton == 0)
        {
            name_text.text = name_text_save;
        }
        else
        {
            name_text.text = "";
        }
    }


    /// <summary>
    /// Moves the steering target on when the rider enters a waypoint whose name parses to an index
    /// greater than the current one; equal or lower names are ignored, so re-entering a passed
    /// waypoint cannot send the rider back. A non-numeric name makes int.Parse throw.
    /// </summary>
    void GetNextWaypoint(string name_waypointIndex)
    {
        if (int.Parse(name_waypointIndex) > Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex)
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex = int.Parse(name_waypointIndex);

            // On a circuit, reaching any of the last five points wraps to 0: with 200 points,
            // index 196 is at least 195 and becomes 0, so the rider heads for the start of the
            // loop.
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex >= Detail_Career_Step5.points.Length - 5 && Detail_Career_Step5.Circuit == 1)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex = 0;
            }
            // Any index at or past the array end also wraps to 0, keeping the lookup below in
            // bounds.
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex >= Detail_Career_Step5.points.Length)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex = 0;
            }
            target = Detail_Career_Step5.points[Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].waypoinIndex];
        }
    }

    /// <summary>
    /// Clears the lap cooldown after 10 seconds; WaitForSeconds uses scaled time, so the wait
    /// lengthens if timeScale is lowered.
    /// </summary>
    IEnumerator Reset_Collider_Arrivee()
    {
        yield return new WaitForSeconds(10f);
        isCollideFinish = false;
    }

    /// <summary>
    /// Each tag test stands on its own, and a collider has one tag, so normally a single block
    /// applies; the Sprint tag, however, is tested twice below.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        // The first Sprint block records the first rider to arrive while Vainqueur_sprint is still
        // 0; the second Sprint block then sets Dothesprint to 2, so the rider leaves this trigger
        // with 2.
        if (other.gameObject.tag == "Sprint")
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Dothesprint = 0;
            if (Detail_Career_Step5.Vainqueur_sprint == 0)
            {
                Detail_Career_Step5.Vainqueur_sprint = ID_BOT;
                      
            }
        }

        // Debut_Sprint and Debut_Punch both put the rider in sprint mode 1.
        if (other.gameObject.tag == "Debut_Sprint")
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Dothesprint = 1;
         

        }
        if (other.gameObject.tag == "Debut_Punch")
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Dothesprint = 1;
  
        }
        if (other.gameObject.tag == "Sprint")
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Dothesprint = 2;
        }

        // The first 10 riders through take places 0 to 9 in Classement_G1, provided the race gives
        // pts_G1 above 0. The announced points are pts_G1 minus twice the place, so with pts_G1 =
        // 20 the third rider, index 2, is announced with 16; the index is read for the message
        // before it is incremented.
        if (other.gameObject.tag == "G1")
        {
            if (Detail_Career_Step5.index_g1 < 10)
            {
                if(Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 > 0)
                {
                    Detail_Career_Step5.Classement_G1[Detail_Career_Step5.index_g1] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 - (Detail_Career_Step5.index_g1 * 2)).ToString() + " points (sprint jersey) ! ");
                    Detail_Career_Step5.index_g1++;
                }
               
            }

            // A rider in statut 6 returns to 4 on crossing, even when all 10 places are already
            // taken.
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 6)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }
        // Same rules as G1, using pts_G2, Classement_G2 and index_g2.
        if (other.gameObject.tag == "G2")
        {
            if (Detail_Career_Step5.index_g2 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 > 0)
                {
                    Detail_Career_Step5.Classement_G2[Detail_Career_Step5.index_g2] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 - (Detail_Career_Step5.index_g2 * 2)).ToString() + " points (sprint jersey) ! ");

                    Detail_Career_Step5.index_g2++;
                }
             
            }

            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 6)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }

        // Same rules as G1, using pts_G3, Classement_G3 and index_g3.
        if (other.gameObject.tag == "G3")
        {
            if (Detail_Career_Step5.index_g3 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 > 0)
                {
                    Detail_Career_Step5.Classement_G3[Detail_Career_Step5.index_g3] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 - (Detail_Career_Step5.index_g3 * 2)).ToString() + " points (sprint jersey) ! ");

                    Detail_Career_Step5.index_g3++;
                }
              
            }

            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 6)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }


        // A rider switches to statut 6 at this start line only with Est_DS_Peloton 1, Strategie 5,
        // statut not already 6, Doit_Prendre_Relais_Peloton 0, and G1 places still open; the log
        // prints the record's ID minus 1.
        if (other.gameObject.tag == "G1_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 5 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_g1 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 6;

                    Debug.Log("(0) Sprint intermédiaire de " + (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }
        // Same conditions as the G1 start, gated by index_g2.
        if (other.gameObject.tag == "G2_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 5 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_g2 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 6;

                    Debug.Log("(1) Sprint intermédiaire de " + (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }
        // Same conditions as the G1 start, gated by index_g3.
        if (other.gameObject.tag == "G3_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 5 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_g3 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 6;

                    Debug.Log("(2) Sprint intermédiaire de " + (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }

        // Climb start triggers follow the sprint start rules but require Strategie 6, set statut
        // 7, and are gated by the PD place counters.
        if (other.gameObject.tag == "PD1_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 7 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_pd1 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 7;
                    Debug.Log("(0) Punch intermédiaire de " + ( Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }
        if (other.gameObject.tag == "PD2_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 7 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_pd2 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 7;
                    Debug.Log("(1) Punch intermédiaire de " + (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }
        if (other.gameObject.tag == "PD3_Start")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Strategie == 6 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut != 7 && Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Doit_Prendre_Relais_Peloton == 0)
            {
                if (Detail_Career_Step5.index_pd3 < 10)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 7;
                    Debug.Log("(2) Punch intermédiaire de " + (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].ID - 1).ToString() + " - " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name);
                }
            }
        }



        // Climb points follow the G1 scheme: up to 10 places in Classement_PD1, announced points
        // pts_PD1 minus twice the place, and statut 7 returns to 4 on crossing.
        if (other.gameObject.tag == "PD1")
        {
            if (Detail_Career_Step5.index_pd1 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 > 0)
                {
                    Detail_Career_Step5.Classement_PD1[Detail_Career_Step5.index_pd1] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 - (Detail_Career_Step5.index_pd1 * 2)).ToString() + " points (moutain jersey) ! ");

                    Detail_Career_Step5.index_pd1++;
                }  
            }

            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 7)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }
        // Same rules as PD1, using pts_PD2, Classement_PD2 and index_pd2.
        if (other.gameObject.tag == "PD2")
        {
            if (Detail_Career_Step5.index_pd2 < 10)
            {
                if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 > 0)
                {
                    Detail_Career_Step5.Classement_PD2[Detail_Career_Step5.index_pd2] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 - (Detail_Career_Step5.index_pd2 * 2)).ToString() + " points (moutain jersey) ! ");

                    Detail_Career_Step5.index_pd2++;
                }         
            }

            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 7)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }
        // Same rules as PD1, using pts_PD3, Classement_PD3 and index_pd3.
        if (other.gameObject.tag == "PD3")
        {
            if (Detail_Career_Step5.index_pd3 < 10)
            {
                
                if(Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 > 0)
                {
                    Detail_Career_Step5.Classement_PD3[Detail_Career_Step5.index_pd3] = ID_BOT;
                    Detail_Career_Step5.Add_Annonce(Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Name + " - Team: " + Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Team_Name + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 - (Detail_Career_Step5.index_pd3 * 2)).ToString() + " points (moutain jersey) ! ");

                    Detail_Career_Step5.index_pd3++;
                }
              
            }

            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut == 7)
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Statut = 4;
            }
        }



        // Marks the start line as passed in the shared record.
        if (other.gameObject.tag == "Depart")
        {
            Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_D_Passee = 1;
        }
        // In circuit mode a crossing counts one lap unless the cooldown is active, and the finish
        // flag is set when nb_tour equals Nb_tour, checked on every entry; with Nb_tour = 3 the
        // third counted crossing sets Ligne_F_Passee. Outside circuit mode the first crossing
        // finishes the rider.
        if (other.gameObject.tag == "Arrivee")
        {
            if (Detail_Career_Step5.Circuit == 1)
            {
                if (other.gameObject.tag == "Arrivee" && isCollideFinish == false)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].nb_tour++;
                    isCollideFinish = true;
                    StartCoroutine(Reset_Collider_Arrivee()); //début de la Coroutine pour Reset le fait d'avoir traversé le collider

                }

                if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].nb_tour == Detail_Career_Step5.Nb_tour)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee = 1;
                }
            }
            else
            {
                Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee = 1;

            }
        }
        // The waypoint's name carries its index, parsed by GetNextWaypoint.
        if (other.gameObject.tag == "Waypoint")
        {
            GetNextWaypoint(other.gameObject.name);
        }

        // Segment numbers come from the trigger's name and stop updating once the rider has
        // finished; Update uses num_segment to index pourcent.
        if (other.gameObject.tag == "Waypoint_Strava")
        {
            if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].Ligne_F_Passee == 0)
            {
                if (Detail_Career_Step5.Circuit == 0)
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment = int.Parse(other.gameObject.name);
                }
                else
                {
                    Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment = int.Parse(other.gameObject.name);

                    // On a circuit, a segment number at or beyond type_segment.Length wraps to 0.
                    if (Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment >= Detail_Career_Step5.type_segment.Length)
                    {
                        Detail_Career_Step5.List_Data_Bots_Peloton[ID_BOT].num_segment = 0;
                    }
                }
            }
         
        }


    }
}
