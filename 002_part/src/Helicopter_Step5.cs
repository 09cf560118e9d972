/*
 * Flies a helicopter along the shared course points of Detail_Career_Step5 at a fixed height
 * offset once the countdown has started. The object's name, parsed as 1 or 2, picks the height and
 * the pacing rule. Helicopter 1 keeps a set number of waypoints behind the current relay bot of
 * the peloton, and helicopter 2 keeps a set gap to max_waypoint. Waypoint triggers move the target
 * on and loop the course, and a start-line trigger ends the per-frame speed copy from the relay
 * bot.
 */
using UnityEngine;

public class Helicopter_Step5 : MonoBehaviour
{
    public GameObject helico1;
    public GameObject helico2;
    Transform target;

    /// <summary>
    /// Set to 1 by the Depart trigger; while it is 0, Update copies the relay bot's speed every
    /// frame.
    /// </summary>
    int ligne_depart_passee;
    public int waypoinIndex = 0;
    public float Vitesse;
    int hauteur;
    int name_go;
    /// <summary>
    /// Base gap, in waypoints, that the pacing logic tries to hold.
    /// </summary>
    int nb_switch;
    Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        Vitesse = 0;
        // The object's name must parse as an integer or Start throws; names other than 1 and 2
        // leave hauteur at 0.
        name_go = int.Parse(gameObject.name);
        nb_switch = 10;

        switch (name_go)
        {
            case 1:
                hauteur = 50;
                break;
            case 2:
                hauteur = 75;
                break;

        }


        // Starts hauteur units above the first course point and heads for the second.
        transform.position = new Vector3((float)Detail_Career_Step5.points[0].position.x, (float)Detail_Career_Step5.points[0].position.y + hauteur, (float)Detail_Career_Step5.points[0].position.z);
        target = Detail_Career_Step5.points[1];

    }

    // Update is called once per frame
    void Update()
    {
        if (CountDownStart.start_game == 1)
        {
          

            if (target != null)
            {

                if (transform != null)
                {
                    Vector3 dir = target.position - this.transform.position;

                    if (ligne_depart_passee == 0)
                    {
                        Vitesse = (float)Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed;
                    }

                    // Raising the direction by hauteur aims at a point that far above the target,
                    // so the helicopter holds its height over the course.
                    dir.y = dir.y + hauteur;
                    transform.Translate(dir.normalized * (float)(Vitesse * Time.deltaTime), Space.World);
                    Quaternion targetRotation = Quaternion.LookRotation(dir);
                    // Slerp clamps its factor to 1, so at high speed the rotation snaps straight
                    // to the new heading.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, (float)Vitesse * Time.deltaTime);





                    float distance = 0;
                    int total_bots = 0;
                    // Helicopter 1 paces against the relay bot; the target gap is nb_switch plus
                    // the group size when the relay group has more than one bot, for example 10 +
                    // 3 = 13 for a group of three.
                    if (name_go == 1)
                    {
                        if (Detail_Career_Step5.List_Group_Relai_Peloton != null)
                        {
                            if (Detail_Career_Step5.List_Group_Relai_Peloton.Count > 1)
                            {
                                total_bots = Detail_Career_Step5.List_Group_Relai_Peloton.Count;
                            }
                        }
                        if (waypoinIndex >= Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex)
                        {
                            // Both branches compute the bot's index minus the helicopter's, so the
                            // gap is positive when the bot is ahead.
                            distance = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex - waypoinIndex;
                        }
                        if (waypoinIndex < Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex)
                        {
                            distance = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex - waypoinIndex;
                        }
                        // Corrects for lap wrap-around: with 100 points, the bot at 2 and the
                        // helicopter at 95, the raw gap of -93 is below -50 and becomes 7.
                        if (distance < -Detail_Career_Step5.points.Length / 2) distance += Detail_Career_Step5.points.Length;


                        // Speed moves by 0.2 per frame toward the target gap. With a target of 13,
                        // a gap of 20 speeds up and a gap of 5 slows down. Any gap from 13 up to
                        // below 14.3 resets the speed to the bot's, overriding the step just
                        // applied.
                        if (distance < (nb_switch + total_bots))
                        {
                            Vitesse -= 0.2f;
                        }

                        if (distance > (nb_switch + total_bots))
                        {
                            Vitesse += 0.2f;
                        }

                        if (distance >= (nb_switch + total_bots) && distance < ((nb_switch + total_bots) * 1.1))
                        {
                            Vitesse = (float)Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed;
                        }
                    }
                    else
                    {
                        // Helicopter 2 paces against max_waypoint with a fixed target gap of 10
                        // and no wrap-around correction.
                        if (waypoinIndex >= Detail_Career_Step5.max_waypoint)
                        {

                            distance = Detail_Career_Step5.max_waypoint - waypoinIndex;

                        }
                        if (waypoinIndex < Detail_Career_Step5.max_waypoint)
                        {
                            distance = Detail_Career_Step5.max_waypoint - waypoinIndex;

                        }


                        if (distance < (nb_switch))
                        {
                            Vitesse -= 0.2f;
                        }

                        if (distance > (nb_switch))
                        {
                            Vitesse += 0.2f;
                        }

                        if (distance >= (nb_switch) && distance < ((nb_switch) * 1.1))
                        {
                            Vitesse = (float)Detail_Career_Step5.speed_bot_max_waypoint;
                        }
                    }
                }

                // Stops repeated decrements from leaving the speed below zero.
                if (Vitesse < 0)
                {
                    Vitesse = 0;
                }








            }

            // With no target left, the matching helicopter object is hidden.
            if (target == null && name_go == 1)
            {
                helico1.SetActive(false);
            }

            if (target == null && name_go == 2)
            {
                helico2.SetActive(false);
            }

            if (transform == null && name_go == 1)
            {
                helico1.SetActive(false);
            }
            if (transform == null && name_go == 2)
            {
                helico2.SetActive(false);
            }
        }

    }

    private void OnTriggerEnter(Collider other)
                {
 
                    // Each Waypoint collider moves the target on by one point.
                    if (other.gameObject.tag == "Waypoint")
                    {
                        GetNextWaypoint();
                    }

                    if (other.gameObject.tag == "Depart")
                    {
                        ligne_depart_passee = 1;
                    }
                }
    void GetNextWaypoint()
    {
        // After the last point the index wraps so the course loops: with 100 points, index 99
        // becomes -1 and then 0.
        if (waypoinIndex >= Detail_Career_Step5.points.Length - 1)
        {
            waypoinIndex = -1;
        }
        waypoinIndex++;
        target = Detail_Career_Step5.points[waypoinIndex];
    }

}
