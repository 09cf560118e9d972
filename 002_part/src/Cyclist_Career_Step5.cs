/*
 * Drives the player's cyclist along a PathCreator path using speed and distance state shared as
 * statics on Detail_Career_Step5. Each frame it converts Vitesse_Cyclist from km/h to m/s,
 * advances the travelled distance and places the rider on the path. It plays hard or medium
 * pedalling depending on whether live trainer power exceeds the account FTP, with animation speed
 * taken from ANT+ cadence. Trigger colliders along the course update the shared waypoint and
 * segment indexes, mark the start and finish lines, and add the player to the sprint and mountain
 * rankings. Pressing Space plays a victory animation.
 */
using PathCreation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static System.Net.Mime.MediaTypeNames;

public class Cyclist_Career_Step5 : MonoBehaviour
{
    public GameObject affichage_fermeture, affichage_bidon;

    private Transform target;
    /// <summary>
    /// Static copy of the rider position, refreshed every frame, so other scripts can read it
    /// without a reference.
    /// </summary>
    public static Vector3 Position_HT;
    public PathCreator pathCreator;
    public GameObject Cyclist;
    private bool isCollideFinish;

    /// <summary>
    /// Lap counter, reset to -1 in Start.
    /// </summary>
    public static int NB_tour;

    /// <summary>
    /// These three fields are overwritten each frame from the shared statics in Update, so they
    /// only mirror state.
    /// </summary>
    public int nbtour;
    public int wpt;
    public int numsegment;

    public Animator anim_Cyclist;
    public Animator anim_Bike;

    /// <summary>
    /// Set to 1 by Space in OnGUI and cleared when the victory coroutine finishes.
    /// </summary>
    private int victory;
    /// <summary>
    /// Per-rider guards so G3 and PD3 points go to the player at most once.
    /// </summary>
    private int g3_ht_check;
    private int pd3_ht_check;

    void Start()
    {
        affichage_fermeture.SetActive(true);
        affichage_bidon.SetActive(false);
        target = Detail_Career_Step5.points[1];
        Position_HT = transform.position;
        isCollideFinish = false;
        NB_tour = -1;
        g3_ht_check = 0;
        pd3_ht_check = 0;
    }
    void OnGUI()
    {
            if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Space.ToString())))
            {
                victory = 1;
            }
    }

    void Update()
    {
        nbtour = NB_tour;
        wpt = Detail_Career_Step5.waypoinIndex_Cyclist;
        numsegment= Detail_Career_Step5.num_segment_Cyclist;

        if (target != null && transform != null)
        {
            Vector3 dir = target.position - transform.position;

            Position_HT = transform.position;

            if (Detail_Career_Step5.Vitesse_Cyclist > 0)
            {
                // Dividing km/h by 3.6 gives m/s. At 36 km/h the rider advances 10 m per second,
                // about 0.167 m per frame at 60 fps.
                Detail_Career_Step5.distanceTravelled_Cyclist += (float)(Detail_Career_Step5.Vitesse_Cyclist / 3.6) * Time.deltaTime;
                // The rider is placed 4 m further along the path than the travelled distance.
                // endOfPathInstruction decides what happens past the path end.
                transform.position = pathCreator.path.GetPointAtDistance(Detail_Career_Step5.distanceTravelled_Cyclist+4, Detail_Career_Step5.endOfPathInstruction);
                // Heading comes from the direction to the waypoint target, not the path tangent.
                // The turn rate grows with speed.
                Quaternion lookRot = Quaternion.LookRotation(dir);
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, (float)(Detail_Career_Step5.Vitesse_Cyclist / 3.6) * Time.deltaTime);

                if (CountDownStart.start_game == 1)
                {
                    // Distance_Parcourue only counts after the countdown, while distanceTravelled
                    // moves the rider even before it.
                    Detail_Career_Step5.Distance_Parcourue_Cyclist += (float)(Detail_Career_Step5.Vitesse_Cyclist / 3.6) * Time.deltaTime;
                }

                Ajuster_cadence_pedalage();

                if (victory == 1)
                {
                    // This is started again every frame while victory is 1. The first coroutine to
                    // finish clears the flag.
                    StartCoroutine(Animation_Victory());
                }
                else
                {
                    // Hard pedalling plays only while instantaneous trainer power is above the
                    // account FTP.
                    if (ANTConnectionManager.Instance.fec.instantaneousPower > (Compte.MCompte.FTP * 100 / 100))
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
            else
            {
                if (victory == 1)
                {
                    StartCoroutine(Animation_Victory());
                }
                else
                {
                    anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
                    anim_Bike.Play("ANIM_Racing_Bike_Idle");
                }

            }

        }
    }

    void Ajuster_cadence_pedalage()
    {
        // With no cadence reading, the animation runs at 80 rpm (80/60 ≈ 1.33 cycles per second).
        // After the finish line it keeps whatever speed it last had.
        if (ANTConnectionManager.Instance.cad.cadence <= 0)
        {
            if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist ==0)
            {
                anim_Cyclist.speed = 80f / 60;
                anim_Bike.speed = 80f / 60;
            }
        }
        else
        {
            // Animator speed is cycles per second, so 90 rpm gives 1.5.
            anim_Cyclist.speed = (float)ANTConnectionManager.Instance.cad.cadence / 60; ;
            anim_Bike.speed = (float)ANTConnectionManager.Instance.cad.cadence / 60;
        }
    }

    IEnumerator Animation_Victory()
    {
        anim_Cyclist.Play("ANIM_Male_Cyclist_Victory");
        anim_Bike.Play("ANIM_Racing_Bike_Victory");

        float animationLength = anim_Cyclist.GetCurrentAnimatorStateInfo(0).length;
        // The wait uses real time, so Time.timeScale does not stretch it.
        yield return new WaitForSecondsRealtime(animationLength);
        victory=0;
    }


    void GetNextWaypoint(string name_waypointIndex)
    {
        // Only waypoints ahead of the stored index are accepted. Waypoint names must parse as
        // integers.
        if (int.Parse(name_waypointIndex) > Detail_Career_Step5.waypoinIndex_Cyclist)
        {
            Detail_Career_Step5.waypoinIndex_Cyclist = int.Parse(name_waypointIndex);
            // Reaching points.Length-5 or more resets the index to 0, so with 200 points index 195
            // becomes 0. The second test applies the same reset whatever Circuit is.
            if (Detail_Career_Step5.waypoinIndex_Cyclist >= Detail_Career_Step5.points.Length-5 && Detail_Career_Step5.Circuit==1)
            {
                Detail_Career_Step5.waypoinIndex_Cyclist = 0;
            }
            if (Detail_Career_Step5.waypoinIndex_Cyclist >= Detail_Career_Step5.points.Length - 5)
            {
                Detail_Career_Step5.waypoinIndex_Cyclist = 0;
            }
            target = Detail_Career_Step5.points[Detail_Career_Step5.waypoinIndex_Cyclist];
        }

        // On circuits, if the stored index is more than one ahead of the touched waypoint, it
        // falls back to the touched one.
        if( Detail_Career_Step5.Circuit==1)
        {
            if( Detail_Career_Step5.waypoinIndex_Cyclist - int.Parse(name_waypointIndex)>1) Detail_Career_Step5.waypoinIndex_Cyclist=int.Parse(name_waypointIndex);
        }

    }

    IEnumerator Reset_Collider_Arrivee()
    {
        // Uses scaled time, so pausing with timeScale 0 delays the reset.
        yield return new WaitForSeconds(10f); // <-- Durée fixe
        isCollideFinish = false;
    }

    void OnTriggerEnter(Collider other)
    { 


        if (other.gameObject.tag == "Sprint")
        {
            // A sprint line resets the balloon state and sets the winner to -1 unless one is
            // already recorded.
            Detail_Career_Step5.pop_ballon = 0;
            if(Detail_Career_Step5.Vainqueur_sprint==0) Detail_Career_Step5.Vainqueur_sprint = -1;
        }

        // Each ranking keeps ten places and only awards when the race defines points. The player
        // is written as 94 at the next index, and announced points fall by 2 per place: with
        // pts_G1 of 20, index 2 announces 16.
        if (other.gameObject.tag == "G1" && Detail_Career_Step5.index_g1<10 )
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 > 0)
            {
                Detail_Career_Step5.Classement_G1[Detail_Career_Step5.index_g1] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 - (Detail_Career_Step5.index_g1*2)).ToString() + " points (sprint jersey) ! ");
                Detail_Career_Step5.index_g1++;
            }
        }

        if (other.gameObject.tag == "G2" && Detail_Career_Step5.index_g2<10)
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 > 0) {
                Detail_Career_Step5.Classement_G2[Detail_Career_Step5.index_g2] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 - (Detail_Career_Step5.index_g2 * 2)).ToString() + " points (sprint jersey) ! ");
                Detail_Career_Step5.index_g2++;
            }
        }

        // G3 and PD3 also need the per-rider flag, so crossing them again awards nothing.
        if (other.gameObject.tag == "G3" && g3_ht_check==0 && Detail_Career_Step5.index_g3<10)
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 > 0) {

                Detail_Career_Step5.Classement_G3[Detail_Career_Step5.index_g3] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 - (Detail_Career_Step5.index_g3 * 2)).ToString() + " points (sprint jersey) ! ");
                Detail_Career_Step5.index_g3++;
                g3_ht_check = 1;
            }
        }
        if (other.gameObject.tag == "PD1" && Detail_Career_Step5.index_pd1<10)
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 > 0) {

                Detail_Career_Step5.Classement_PD1[Detail_Career_Step5.index_pd1] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 - (Detail_Career_Step5.index_pd1 * 2)).ToString() + " points (mountain jersey) ! ");
                Detail_Career_Step5.index_pd1++;
            }
        }
        if (other.gameObject.tag == "PD2" && Detail_Career_Step5.index_pd2<10)
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 > 0) {
                Detail_Career_Step5.Classement_PD2[Detail_Career_Step5.index_pd2] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 - (Detail_Career_Step5.index_pd2 * 2)).ToString() + " points (mountain jersey) ! ");
                Detail_Career_Step5.index_pd2++;
            }
        }
        if (other.gameObject.tag == "PD3" && pd3_ht_check==0 && Detail_Career_Step5.index_pd3<10)
        {
            if (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 > 0) {
                Detail_Career_Step5.Classement_PD3[Detail_Career_Step5.index_pd3] = 94;
                Detail_Career_Step5.Add_Annonce(Compte.MCompte.Pseudo + " won " + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 - (Detail_Career_Step5.index_pd3 * 2)).ToString() + " points (mountain jersey) ! ");
                Detail_Career_Step5.index_pd3++;
                pd3_ht_check = 1;
            }
        }
        if (other.gameObject.tag == "Depart")
        {
            Detail_Career_Step5.Ligne_D_Passee_Climb_Cyclist = 1;
        }

        if (other.gameObject.tag == "Arrivee")
        {
            // The finish flag also freezes the cadence fallback in Ajuster_cadence_pedalage and
            // stops segment updates below.
            Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist = 1;
            Rigidbody rb = GetComponent<Rigidbody>();
            // Physics is stopped here, but Update still places the rider by path distance.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
        }


        if (other.gameObject.tag == "Waypoint")
        {
            GetNextWaypoint(other.gameObject.name);
        }


        // Segment numbers come from the trigger name. On circuits, a number at or beyond
        // type_segment.Length wraps to 0.
        if (other.gameObject.tag == "Waypoint_Strava" && Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist==0)
        {
            if ( Detail_Career_Step5.Circuit==0)
            {
                Detail_Career_Step5.num_segment_Cyclist = int.Parse(other.gameObject.name);
            }
            if ( Detail_Career_Step5.Circuit==1)
            {
                Detail_Career_Step5.num_segment_Cyclist =int.Parse(other.gameObject.name);
                if(Detail_Career_Step5.num_segment_Cyclist >= Detail_Career_Step5.type_segment.Length)
                {
                    Debug.Log(" 2 :" + Detail_Career_Step5.num_segment_Cyclist.ToString());
                    Detail_Career_Step5.num_segment_Cyclist = 0;
                }
            }
        }
  

    }


}
