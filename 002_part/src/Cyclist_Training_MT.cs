/*
 * Moves a rider along a PathCreator path each frame from speed and distance kept in static fields
 * of Detail_Training_MT, turning it toward a point a few metres ahead. Pedaling animation speed
 * follows the cadence read from ANTConnectionManager, or a fixed rate when none is reported.
 * Trigger hits flag the start and finish lines, stamp the finish time and advance an ordered
 * waypoint counter. Other scripts can read the rider's position through Position_HT.
 */
using PathCreation;
using UnityEngine;

public class Cyclist_Training_MT : MonoBehaviour
{
    public GameObject affichage_fermeture;
    public GameObject affichage_bidon;

    Transform target;

    public static Vector3 Position_HT;

    public PathCreator pathCreator;

    public GameObject Cyclist;

    bool isCollideFinish;

    public static int NB_tour;
    public int nbtour;

    public int numsegment;
    public static int wpt;
    public float distance;

    public Animator anim_Cyclist;
    public Animator anim_Bike;

    private void Start()
    {
        affichage_fermeture.SetActive(true);
        affichage_bidon.SetActive(false);

        // The first point object becomes the look-ahead marker, so Update repositions that shared
        // transform every frame.
        target = Detail_Training_MT.points[0];
        Position_HT = transform.position;

        distance = Detail_Training_MT.distanceTravelled_Cyclist;

        isCollideFinish = false;
        // Update copies NB_tour into nbtour each frame so the value shows on the component.
        NB_tour = -1;
    }

    void Update()
    {

        nbtour = NB_tour;
        wpt = Detail_Training_MT.waypoinIndex_Cyclist;

        numsegment = Detail_Training_MT.num_segment_Cyclist;

        distance = Detail_Training_MT.distanceTravelled_Cyclist;

        // The marker sits 5 m ahead unless that would land inside the last 10 m, where it wraps to
        // 5 m from the start; with a 1000 m path and 990 m travelled, 995 is not below 990, so the
        // marker goes to 5 m.
        if (Detail_Training_MT.distanceTravelled_Cyclist + 5 < pathCreator.path.length - 10)
        {
            target.position = pathCreator.path.GetPointAtDistance(Detail_Training_MT.distanceTravelled_Cyclist + 5,
                                                                  Detail_Training_MT.endOfPathInstruction);
        }
        else
        {
            target.position = pathCreator.path.GetPointAtDistance(5, Detail_Training_MT.endOfPathInstruction);
        }

        // The direction is taken before the rider moves this frame, so the turn aims from the
        // previous position.
        Vector3 _direction = target.position - transform.position; // Dirige vers la cible

        Position_HT = transform.position;

        if (Detail_Training_MT.Vitesse_Cyclist > 0)
        {

            Cyclist.GetComponent<Rigidbody>().isKinematic = false;

            // Speed is in km/h, so dividing by 3.6 gives m/s: 36 km/h is 10 m/s, or 0.2 m over a
            // 0.02 s frame.
            Detail_Training_MT.distanceTravelled_Cyclist += (float)(Detail_Training_MT.Vitesse_Cyclist / 3.6) * Time.deltaTime;
            // When debut_km_parcours is 1 the rider is drawn 4 m ahead of the tracked distance.
            if (Menu_Connexion_MT_Career.debut_km_parcours != 1)
            {
                transform.position = pathCreator.path.GetPointAtDistance(Detail_Training_MT.distanceTravelled_Cyclist,
                                                                             Detail_Training_MT.endOfPathInstruction);
            }
            else
            {
                transform.position = pathCreator.path.GetPointAtDistance(Detail_Training_MT.distanceTravelled_Cyclist + 4,
                                                                         Detail_Training_MT.endOfPathInstruction);
            }
            Quaternion rot = Quaternion.LookRotation(_direction);
            // The turn factor is the metres covered this frame, so a faster rider turns sooner;
            // Slerp clamps it to 1.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, (float)(Detail_Training_MT.Vitesse_Cyclist / 3.6) * Time.deltaTime);

            // Distance_Parcourue_Cyclist grows only once start_game is 1, while
            // distanceTravelled_Cyclist grows from the first moving frame.
            if (CountDownStart.start_game == 1)
            {
                Detail_Training_MT.Distance_Parcourue_Cyclist += (float)(Detail_Training_MT.Vitesse_Cyclist / 3.6) * Time.deltaTime;
            }


            Ajuster_cadence_pedalage();



            anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
            anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");

        }
        else
        {
            anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
            anim_Bike.Play("ANIM_Racing_Bike_Idle");
        }
    }

    void Ajuster_cadence_pedalage()
    {
        // Cadence in rpm divided by 60 gives revolutions per second as the animation speed, so 90
        // rpm plays at 1.5; with no reading it plays at 4/3, the rate for 80 rpm.
        if (ANTConnectionManager.Instance.cad.cadence <= 0)
        {
            anim_Cyclist.speed = (4f / 3f);
            anim_Bike.speed = (4f / 3f);
        }
        else
        {
            anim_Cyclist.speed = (float)(ANTConnectionManager.Instance.cad.cadence / 60.0f);
            anim_Bike.speed = (float)(ANTConnectionManager.Instance.cad.cadence / 60.0f);
        }
    }

    private void OnTriggerEnter(Collider other) // Lorsque le coureur passe une ligne de départ
    {
        if (other.gameObject.tag == "Depart")
        {
            Detail_Training_MT.Ligne_D_Passee_Climb_Cyclist = 1;
        }

        if (other.gameObject.tag == "Arrivee")
        {
            Detail_Training_MT.Ligne_F_Passee_Climb_Cyclist = 1;
            // The finish time is kept as the line is crossed, before the ranking and the upload read it.
            Detail_Training_MT.Classement_Etape[0] = Timer_Game.timer_game;

            // Making the body kinematic without gravity holds it in place once the finish is
            // crossed.
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
        }

        if (other.gameObject.tag == "Waypoint_Strava" && Detail_Training_MT.Ligne_F_Passee_Climb_Cyclist == 0)
        {
            // Waypoint names are parsed as integers, and only the next one in order counts: with
            // the counter at 3, "4" advances it, while "6" is ignored.
            if (int.Parse(other.gameObject.name) == Detail_Training_MT.Compteur_waypoints_Strava + 1) // Si tt les waypoints précédents on passés
            {
                Detail_Training_MT.num_segment_Cyclist = int.Parse(other.gameObject.name);
                Detail_Training_MT.Compteur_waypoints_Strava++;
            }

            // A rider not starting at debut_km_parcours 1 adopts the first waypoint it meets as
            // both segment and counter.
            if (Menu_Connexion_MT_Career.debut_km_parcours != 1 && Detail_Training_MT.num_segment_Cyclist == 0)
            {
                Detail_Training_MT.num_segment_Cyclist = int.Parse(other.gameObject.name);
                Detail_Training_MT.Compteur_waypoints_Strava = Detail_Training_MT.num_segment_Cyclist;
            }
        }
    }
}
