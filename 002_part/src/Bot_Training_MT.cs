/*
 * Drives one bot cyclist along a shared path. Its state lives in
 * Detail_Training_MT.List_Data_Bots, at an index parsed from the GameObject name. Each frame it
 * copies that entry into public fields for display and advances the entry's distance by speed
 * times frame time. It then places the bot on the path at that distance plus 4 and turns it toward
 * a look-ahead target at distance plus 5. Trigger contacts set the start and finish flags and the
 * current segment number on the same entry.
 */
using PathCreation;
using UnityEngine;

public class Bot_Training_MT : MonoBehaviour
{
    private Transform target;
    /// <summary>
    /// Static, so it is shared by every instance and holds the position of whichever bot ran Update
    /// last in the frame.
    /// </summary>
    public static Vector3 Position_BOT;  // Nouvelle position du bot
    private PathCreator pathCreator;
    private bool isCollideFinish;
    private int ID_BOT;
    public float distance;
    public float speed;
    public float Z_Bots;
    public int waypoinIndex;
    public int Ligne_D_Passee;
    public int Ligne_F_Passee;
    public int num_segment;
    public int PMA;
    public int plaine;
    public int vallons;
    public int montagne;
    public int descente;
    public int nb_tour;
    public int estfollow;

    public Animator anim_Cyclist;
    public Animator anim_Bike;
    private void Start()
    {
        // The GameObject name must be a plain integer, since it is the index into
        // Detail_Training_MT.List_Data_Bots; int.Parse throws otherwise.
        ID_BOT = int.Parse(gameObject.name.ToString());
        anim_Cyclist = gameObject.transform.Find("SK_Male_Cyclist_A-Pose").GetComponent<Animator>();
        anim_Bike = gameObject.transform.Find("SK_Racing_Bike").GetComponent<Animator>();
        // target refers to the Detail_Training_MT.points[0] transform itself, so setting
        // target.position below moves that shared transform.
        target = Detail_Training_MT.points[0];
        Position_BOT = this.transform.position;
        pathCreator = new PathCreator();
        GameObject myGameObject = GameObject.Find("Path");
        pathCreator = myGameObject.GetComponent<PathCreator>();
        isCollideFinish = false;

    }

    private void Update()
    {
        // These copies are taken before distance is advanced further down, so the public distance
        // field shows the value from before this frame's step.
        speed = Detail_Training_MT.List_Data_Bots[ID_BOT].speed;
        distance = Detail_Training_MT.List_Data_Bots[ID_BOT].distance;
        Z_Bots = Detail_Training_MT.List_Data_Bots[ID_BOT].Z_Bots;
        waypoinIndex = Detail_Training_MT.List_Data_Bots[ID_BOT].waypoinIndex;
        Ligne_D_Passee = Detail_Training_MT.List_Data_Bots[ID_BOT].Ligne_D_Passee;
        Ligne_F_Passee = Detail_Training_MT.List_Data_Bots[ID_BOT].Ligne_F_Passee;
        num_segment = Detail_Training_MT.List_Data_Bots[ID_BOT].num_segment;
        PMA = Detail_Training_MT.List_Data_Bots[ID_BOT].PMA;
        plaine = Detail_Training_MT.List_Data_Bots[ID_BOT].plaine;
        vallons = Detail_Training_MT.List_Data_Bots[ID_BOT].vallons;
        montagne = Detail_Training_MT.List_Data_Bots[ID_BOT].montagne;
        descente = Detail_Training_MT.List_Data_Bots[ID_BOT].descente;
        nb_tour = Detail_Training_MT.List_Data_Bots[ID_BOT].nb_tour;
        estfollow = Detail_Training_MT.List_Data_Bots[ID_BOT].estfollow;

        // The look-ahead point sits 5 units ahead, but when that would come within 1 unit of
        // Distance_Off it falls back to distance 5 from the path start; e.g. Distance_Off 1000 and
        // distance 994 give 999 < 999, which is false, so the target goes to 5.
        if (Detail_Training_MT.List_Data_Bots[ID_BOT].distance + 5 < Detail_Training_MT.Distance_Off - 1d)
        {
            target.position = pathCreator.path.GetPointAtDistance(Detail_Training_MT.List_Data_Bots[ID_BOT].distance + 5, Detail_Training_MT.endOfPathInstruction);
        }
        else
        {
            target.position = pathCreator.path.GetPointAtDistance(5, Detail_Training_MT.endOfPathInstruction);
        }

        // direction is measured from the position before this frame's move.
        Vector3 direction = target.position - transform.position;
        Position_BOT = this.transform.position;  // Mettre à jour la position du bot

        if (Detail_Training_MT.List_Data_Bots[ID_BOT].speed > 0)
        {

            // Distance only grows while speed is positive; e.g. speed 10 at 0.02 s per frame adds
            // 0.2.
            Detail_Training_MT.List_Data_Bots[ID_BOT].distance += (float)Detail_Training_MT.List_Data_Bots[ID_BOT].speed * Time.deltaTime;

            // The body is placed 4 units past the stored distance, one unit behind the target
            // point, so direction points forward along the path.
            transform.position = pathCreator.path.GetPointAtDistance(Detail_Training_MT.List_Data_Bots[ID_BOT].distance + 4, Detail_Training_MT.endOfPathInstruction);
            Quaternion rotation = Quaternion.LookRotation(direction);
            // The Slerp factor is speed times frame time, so faster bots turn toward the target
            // faster, and a factor of 1 or more snaps fully to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, (float)Detail_Training_MT.List_Data_Bots[ID_BOT].speed * Time.deltaTime);

            anim_Cyclist.Play("ANIM_Male_Cyclist_Medium_Pedaling");
            anim_Bike.Play("ANIM_Racing_Bike_Medium_Pedaling");
        }
        else
        {
            anim_Cyclist.Play("ANIM_Male_Cyclist_Idle");
            anim_Bike.Play("ANIM_Racing_Bike_Idle");
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Depart")
        {
            Detail_Training_MT.List_Data_Bots[ID_BOT].Ligne_D_Passee = 1;
        }
        if (other.gameObject.tag == "Arrivee")
        {
            Detail_Training_MT.List_Data_Bots[ID_BOT].Ligne_F_Passee = 1;
        }
        if (other.gameObject.tag == "Waypoint_Strava")
        {
            // The segment number is parsed from the waypoint's name, which must be an integer, and
            // it stops changing once the finish line flag is set.
            if (Detail_Training_MT.List_Data_Bots[ID_BOT].Ligne_F_Passee == 0)
            {
                Detail_Training_MT.List_Data_Bots[ID_BOT].num_segment = int.Parse(other.gameObject.name);
            }
        }
    }
}
