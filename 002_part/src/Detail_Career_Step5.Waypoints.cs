/*
 * Builds invisible trigger spheres along the route a batch at a time from a precomputed point
 * array, finds the lowest and highest waypoint index reached by the cyclist, the peloton bots, the
 * cars and Vehicule_DS_1, destroys spheres far behind the rearmost of them, and places balloons
 * over steep sections. Detection_min_max_waypoints sets the max_waypoint that Creation_Waypoint
 * extends to and the min_waypoint that Detruire_waypoint trims from, so it must run before them.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class Detail_Career_Step5 : MonoBehaviour
{
    public static List<Data_Bots> List_Data_Bots_Peloton = new List<Data_Bots>();
    public static List<Analyse_Stage> List_Analyse_Stage = new List<Analyse_Stage>();
    /// <summary>
    /// One waypoint index per car; the detection loop reads exactly 18 entries, so the length must
    /// stay 18.
    /// </summary>
    public static int[] List_WPT_CARS = new int[18];

    void Creation_Waypoint() {
        Vector3 scaleChange = new Vector3(5, 0, 0);
        // Adds as many spheres as max_waypoint advanced since the last call, e.g. old 40 and max
        // 55 give up to 15. The counter is 1-based: sphere n sits at points_Vect3[n-1] and fills
        // points[n-1].
        for (int u = 0; u < max_waypoint - old_max_waypoint; u++)
        {
            if (compteur_waypoints < points_Vect3.Length)
            {

                GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                sphere.transform.position= points_Vect3[compteur_waypoints -1];
                // A unit sphere becomes (6,1,1), wide along x.
                sphere.transform.localScale += scaleChange;
                sphere.tag = "Waypoint";
                
                sphere.GetComponent<MeshRenderer>().enabled = false; // Transparent
                sphere.transform.SetParent(Waypoints.transform);
                // A kinematic, gravity-free body with a trigger collider lets the sphere report
                // contacts without being pushed.
                sphere.AddComponent<Rigidbody>();
                sphere.GetComponent<Rigidbody>().isKinematic = true;
                sphere.GetComponent<Rigidbody>().useGravity = false;
                sphere.GetComponent<SphereCollider>().isTrigger=true;
                // Named by its counter so Detruire_waypoint can find it by number.
                sphere.gameObject.name = compteur_waypoints.ToString();
                points[compteur_waypoints - 1] = sphere.transform;
                compteur_waypoints++;


            }
            if (compteur_waypoints >= points_Vect3.Length)
            {
                fin_creation_waypoints = 1;
                break;
            }
        }
        // Recorded so the next call only adds spheres beyond this index.
        old_max_waypoint = max_waypoint;

    }

    void Detection_min_max_waypoints() { 

        // Seeding both bounds with the cyclist's index keeps it in range even with no bots.
        int fin_detection_min = waypoinIndex_Cyclist;
        int fin_detection_max=waypoinIndex_Cyclist;
        
        for (int u = 0; u < nb_bots_peloton; u++)
        {
            if (List_Data_Bots_Peloton[u].waypoinIndex < fin_detection_min)
            {
                fin_detection_min = List_Data_Bots_Peloton[u].waypoinIndex;
            }
            if (List_Data_Bots_Peloton[u].waypoinIndex > fin_detection_max)
            {
                fin_detection_max = List_Data_Bots_Peloton[u].waypoinIndex;
                // Only a bot with a strictly higher index updates this speed; cars or the vehicle
                // can raise the max without changing it.
                speed_bot_max_waypoint = List_Data_Bots_Peloton[u].speed;
            }
            
        }

        for (int u = 0; u < 18; u++)
        {
            if (List_WPT_CARS[u] < fin_detection_min)
            {
                fin_detection_min = List_WPT_CARS[u];
            }
            if (List_WPT_CARS[u] > fin_detection_max)
            {
                fin_detection_max = List_WPT_CARS[u];
            }
        }

        if (Vehicule_DS_1.waypoinIndex < fin_detection_min)
        {
            fin_detection_min = Vehicule_DS_1.waypoinIndex;
        }
        if (Vehicule_DS_1.waypoinIndex > fin_detection_max)
        {
            fin_detection_max = Vehicule_DS_1.waypoinIndex;
        }
        

        min_waypoint = fin_detection_min;
        max_waypoint = fin_detection_max;
    }

    void Detruire_waypoint() { 
        // Keeps about 100 waypoints behind the rearmost; e.g. min 250 and destruction_waypoint 140
        // scan children 0 to 9. Destroy is deferred to the frame's end, so child indices do not
        // shift during the loop.
        for (int u=0; u<min_waypoint-100- destruction_waypoint;u++)
        {
            if (Waypoints.transform.GetChild(u).gameObject.name == destruction_waypoint.ToString())
            {
                Destroy(Waypoints.transform.GetChild(u).gameObject);
                destruction_waypoint++;
            }

        }
    }
    void Placement_Ballons() { 
        foreach(Analyse_Stage variableAnalyse in List_Analyse_Stage) { 
            Debug.Log("index: "+variableAnalyse.id.ToString() + " type_terrain: "+variableAnalyse.type_terrain.ToString() + " index: "+ variableAnalyse.index.ToString()+ " prc_moyen: "+ variableAnalyse.prc_moyen.ToString()+ " longueur: "+ variableAnalyse.longueur.ToString()+ " Dist_avt_fin: "+ variableAnalyse.Dist_avt_fin.ToString());
            // Score is prc_moyen² × longueur / 10, e.g. 6, 6 and 25 give 90, above 70, so a
            // balloon is placed.
            if (variableAnalyse.type_terrain == 2 && (variableAnalyse.prc_moyen* variableAnalyse.prc_moyen* variableAnalyse.longueur/10)>70)
            {
                Debug.Log("Points UCI :" + (variableAnalyse.prc_moyen * variableAnalyse.prc_moyen * variableAnalyse.longueur/10).ToString());
                Vector3 scaleChange = new Vector3(74, 74, 74);
                GameObject Ballon_instantiade = Instantiate(Ballon, new Vector3(Generate_Terrain_Career_Step5.list_STRAVA[variableAnalyse.index].x, Generate_Terrain_Career_Step5.list_STRAVA[variableAnalyse.index].y, Generate_Terrain_Career_Step5.list_STRAVA[variableAnalyse.index].z), Quaternion.identity);
                // Points at the next route point so the balloon faces along the route; this needs
                // index + 1 to exist.
                Vector3 targetPosition = (Generate_Terrain_Career_Step5.list_STRAVA[variableAnalyse.index + 1] - Ballon_instantiade.transform.position);
                Ballon_instantiade.transform.Rotate(0, 0, 0, Space.World);
                Ballon_instantiade.transform.rotation = Quaternion.LookRotation(targetPosition);
                Ballon_instantiade.transform.localScale += scaleChange;


            }
        
        }
    }
}
