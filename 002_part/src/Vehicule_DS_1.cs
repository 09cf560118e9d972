/*
 * Moves a vehicle along the shared Detail_Career_Step5 waypoint array once the countdown flag
 * equals 1, turning smoothly toward its current target. Until it crosses the start line it copies
 * the relay bot's speed each frame. After that it changes speed by 0.2 per frame to stay about 33
 * waypoints, plus the relay group size, behind that bot. Waypoint triggers advance a static index
 * that every instance shares, wrapping at the end of the array.
 */
using UnityEngine;

public class Vehicule_DS_1 : MonoBehaviour
{
    Transform target;

    int ligne_depart_passee ;

    /// <summary>
    /// Static, so all instances share and advance one waypoint index.
    /// </summary>
    public static int waypoinIndex;

    public float Vitesse;

    public Animator anim;

    void Start()
    {
        // Starts on the first waypoint and heads for the second, so the points array needs at
        // least two entries.
        this.transform.position = new Vector3 ( (float)Detail_Career_Step5.points[0].position.x,(float)Detail_Career_Step5.points[0].position.y, (float)Detail_Career_Step5.points[0].position.z) ;
        target = Detail_Career_Step5.points[1];
        Vitesse = 0;
        ligne_depart_passee = 0;
    }

    void Update()
    {
        if (CountDownStart.start_game == 1)

        {
            if (target != null)

            {
                if (transform != null)

                {



                    Vector3 dir = target.position - transform.position;

                    // Modifer vitesse au départ

                    if (ligne_depart_passee == 0)

                    {
                        // Before the start line, speed mirrors the relay bot every frame.
                        Vitesse = (float)Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed;

                        
                    }

                    transform.Translate(dir.normalized * (Vitesse * Time.deltaTime), Space.World);


                    // Oriente le véhicule en douceur vers la direction
                    Quaternion targetRotation = Quaternion.LookRotation(dir);
                    // The Slerp factor is speed times frame time, so faster vehicles turn faster;
                    // Slerp clamps factors above 1, snapping straight to the target rotation.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Vitesse * Time.deltaTime);





                    // Modifier vitesse en fonction de l'écart entre waypoint du joueur et du bot

                    if (ligne_depart_passee == 1)

                    {

                        // The gap is the relay bot's waypoint index minus this vehicle's; a gap
                        // below minus half the course is the bot's lap wrapping, counted forward.
                        float ecart = 0;

                        int decallage = 0;

                        if (Detail_Career_Step5.List_Group_Relai_Peloton != null && Detail_Career_Step5.List_Group_Relai_Peloton.Count > 1)

                        {
                            // A relay group of two or more pushes the target gap back by its size,
                            // e.g. 4 bots make the target 37.
                            decallage = Detail_Career_Step5.List_Group_Relai_Peloton.Count;
                        }    
                        
                      

                        if (waypoinIndex >= Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex)
                        {
                            ecart = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex - waypoinIndex;

                        }

                         if (waypoinIndex < Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex)
                        {
                            ecart = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex - waypoinIndex;

                        }
                        // Example with 200 points: the bot at index 5 and this vehicle at 190 give
                        // -185, which is below -100, so the gap becomes 15.
                        if (ecart < -Detail_Career_Step5.points.Length / 2) ecart += Detail_Career_Step5.points.Length;

                        // A positive gap means the bot is ahead; below the target this vehicle is
                        // too close, so it slows by 0.2, and above the target it speeds up by 0.2.
                        if (ecart < 33 + decallage)

                        {
                            Vitesse = Vitesse - 0.2f;

                        }

                        if (ecart > 33 + decallage)

                        {
                              Vitesse = Vitesse + 0.2f;


                        }
                        
                        // Between the target and 1.2 times it (33 to 39.6 with no group), speed
                        // resets to the bot's, replacing the +0.2 applied just before.
                        if (ecart >= 33 + decallage && ecart < (33 + decallage)*1.2)
                        
                        {
                              Vitesse = (float)Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed ;

                        }


                         // Repeated slowing could drive speed negative, which would move the
                         // vehicle backwards, so it is held at zero.
                         if (Vitesse < 0)
                        {
                            Vitesse = 0;
                        }

                                               
                        

                    }             
                    
                    

                        
                    

                }
            }
        }    
        
           
    }

    void OnTriggerEnter(Collider other)
    {
        // Détection point de passage
        if (other.gameObject.tag == "Waypoint")
        {
            GetNextWaypoint();

        }

        // détection pour la ligne de départ
        if (other.gameObject.tag == "Depart")
        {
            // Only Start resets this to 0, so gap-based speed control stays on for the rest of the
            // run.
            ligne_depart_passee = 1 ;

        }
    }

    void GetNextWaypoint()
    {
        // At the last index it wraps to -1 so the increment lands on 0, e.g. with 50 points index
        // 49 becomes 0.
        if (waypoinIndex >= Detail_Career_Step5.points.Length - 1)
        {
            waypoinIndex = -1;
        }

        waypoinIndex++;
        target = Detail_Career_Step5.points[waypoinIndex];
    }


}
