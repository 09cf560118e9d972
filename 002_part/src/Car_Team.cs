/*
 * Moves a team car along the shared waypoint array in Detail_Career_Step5, steering toward its
 * current target each frame once CountDownStart.start_game is 1. Until it crosses the start line
 * it copies the speed of the peloton bot selected by num_bot_relai. After that it paces itself to
 * stay a set number of waypoints behind that bot. Waypoint triggers store the car's position in
 * List_WPT_CARS and advance its target, wrapping to the first point after the last.
 */
using UnityEngine;


public class Car_Team : MonoBehaviour
{
    private Transform target;

    private int ligne_depart_passee;
    public int waypoinIndex;
    public float Vitesse;
    private int name_go;
    private int nb_switch;

    void Start()
    {
        // Starts on the first point and aims at the second, so points needs at least two entries.
        transform.position = new Vector3((float)Detail_Career_Step5.points[0].position.x, (float)Detail_Career_Step5.points[0].position.y, (float)Detail_Career_Step5.points[0].position.z);
        target = Detail_Career_Step5.points[1];
        Vitesse = 0;
        ligne_depart_passee = 0;

        // The GameObject name must parse as an integer. It picks the gap below and the
        // List_WPT_CARS slot, which is the name minus one.
        name_go = int.Parse(gameObject.name);
        // Each car number keeps a gap ten waypoints larger than the one before: car 1 keeps 43 and
        // car 5 keeps 83. Any other number falls back to 43.
        switch (name_go)
        {
            case 1: nb_switch = 43; break;
            case 2: nb_switch = 53; break;
            case 3: nb_switch = 63; break;
            case 4: nb_switch = 73; break;
            case 5: nb_switch = 83; break;
            case 6: nb_switch = 93; break;
            case 7: nb_switch = 103; break;
            case 8: nb_switch = 113; break;
            case 9: nb_switch = 123; break;
            case 10: nb_switch = 133; break;
            case 11: nb_switch = 143; break;
            case 12: nb_switch = 153; break;
            case 13: nb_switch = 163; break;
            case 14: nb_switch = 173; break;
            case 15: nb_switch = 183; break;
            case 16: nb_switch = 193; break;
            case 17: nb_switch = 203; break;
            case 18: nb_switch = 213; break;
            default: nb_switch = 43; break;
        }


    }

    void Update()
    {           
        if (CountDownStart.start_game == 1)
        {
            if (target == null) return;

            Vector3 dir = target.position - transform.position;

            if(ligne_depart_passee==0)
            {
                // Before the start line the car matches the lead bot exactly, so the convoy leaves
                // together.
                Vitesse = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed;
            }

            transform.Translate(dir.normalized * Vitesse * Time.deltaTime, Space.World);

            Quaternion lookRot = Quaternion.LookRotation(dir);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Vitesse * Time.deltaTime);

            if (ligne_depart_passee == 1)
            {
                float diff = 0f;
                int taille_group = 0;
                if (Detail_Career_Step5.List_Group_Relai_Peloton != null )
                {
                    if (Detail_Career_Step5.List_Group_Relai_Peloton.Count > 1)
                    {
                        taille_group = Detail_Career_Step5.List_Group_Relai_Peloton.Count;
                    }
                }

                // Gap in waypoints between the lead bot and this car. A bot that has wrapped past
                // the end gives a large negative value, which is corrected: with 400 points, bot
                // at 10 and car at 380 gives -370, below -200, so it becomes 30.
                diff = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].waypoinIndex - waypoinIndex;
                if (diff < -Detail_Career_Step5.points.Length / 2) diff += Detail_Career_Step5.points.Length;
     
                // The target gap is nb_switch plus the relay group size when that group has more
                // than one member. Speed moves 0.2 per frame toward the target gap. Inside
                // [target, 1.1×target) it snaps back to the bot's speed, which overrides the
                // increase made just above.
                if (diff < (nb_switch + taille_group))
                    {                       
                        Vitesse -= 0.2f;
                    }
                    if (diff > (nb_switch + taille_group))
                    {                        
                        Vitesse += 0.2f;
                    }
                    if ((diff >= (nb_switch + taille_group)) && (diff < (nb_switch + taille_group) * 1.1))
                    {
                        Vitesse = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].speed;
                    }

                // Braking may never make the car move backwards.
                if (Vitesse < 0) Vitesse = 0;
            }

        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Waypoint")
        {
            Detail_Career_Step5.List_WPT_CARS[name_go - 1] = int.Parse(other.gameObject.name);
            GetNextWaypoint();
        }

        if (other.gameObject.tag == "Depart")
        {
            ligne_depart_passee = 1;
        }

    }

    void GetNextWaypoint()
    {
        // Setting -1 lets the increment below land on index 0 after the last point.
        if (waypoinIndex >= Detail_Career_Step5.points.Length-1)
        {
            waypoinIndex = -1;
        }

        waypoinIndex++;
        target = Detail_Career_Step5.points[waypoinIndex];
    }

}
