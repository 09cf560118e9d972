/*
 * Builds the course scene for one training ride when it starts. It copies the route's waypoint
 * arrays from Detail_Training_MT.Parcours, turns them into Bezier curves and samples them at fixed
 * spacing into hidden trigger spheres and point lists. It then loads every 1000×1000 terrain tile
 * within about 500 units of the start point from a .raw heightmap, and grows trees and grass near
 * the route on each tile. Last, it builds EasyRoads3D road segments and places the start and
 * finish markers and the riders. Order matters throughout. Placement_Waypoints must fill
 * Detail_Training_MT.points_Vect3 before the tile search reads the start point. GenerateGrass must
 * allocate the shared detail arrays before RemoveGrass edits them. Placement_Waypoints_Create_Road
 * must fill NewlistWaypoint before GenerateRoads splits it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathCreation;
using Debug=UnityEngine.Debug;
using System.Linq;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.IO;
using TMPro;
using EasyRoads3Dv3;
using System.Diagnostics;

/// <summary>
/// Most fields are scene objects or prefabs set in the Inspector; the waypoint arrays and
/// resolutions are filled at run time by Lancer_Chargement.
/// </summary>
public class Generate_Terrain_Training_MT : MonoBehaviour
{	
	
	//Objects
    public GameObject ter;
    TerrainData tData;

    //Objects Railway
    public GameObject Ballon_Depart;
    /// <summary>
    /// Ballon_Arrivee is only shown for one-way circuits, and Ballon_FR is only moved when
    /// Distance_Off exceeds 2000.
    /// </summary>
    public GameObject Ballon_Arrivee;
    public GameObject Ballon_FR;
    public GameObject Cube_Arrivee;
    public GameObject Cube_Depart;
    public GameObject Cyclistes;

    //Objects Waypoints
    public GameObject Waypoints_Strava;
    /// <summary>
    /// Parent of the single checkpoint sphere made by Placement_Waypoints; its children are copied
    /// into Detail_Training_MT.points.
    /// </summary>
    public GameObject Waypoints;

    // Objects Création Route Splines
    public GameObject Waypoints_Create_Road;
    /// <summary>
    /// LoadTerrain gives this object one empty child named T_n per loaded tile, and GenerateTrees
    /// parents each spawned tree under the child for its tile.
    /// </summary>
    public GameObject Trees;

    //Object Create road Paint
    public GameObject Waypoints_Road_Paint;

    //DeathTrees
    public GameObject Arbres_1;
    /// <summary>
    /// Arbres_1, Arbres_2 and Arbres_3 are picked by GenerateTrees in a 40/40/20 percent split.
    /// </summary>
    public GameObject Arbres_2;
    public GameObject Arbres_3;

    //People
    public GameObject People_1;
    public GameObject People_2;
    public GameObject People_3;
    public GameObject People_4;
    public GameObject People_5;
    public GameObject People_6;

    //Rocks
    public GameObject Rocks_1;
    public GameObject Rocks_2;
    public GameObject Rocks_3;
    public GameObject Rocks_4;
    public GameObject Rocks_5;
    public GameObject Rocks_6;

    //Layer
    public TerrainLayer t1;
    public TerrainLayer t2;
    public TerrainLayer t3;
    public TerrainLayer t4;
    public TerrainLayer t5;
    public TerrainLayer t6;
    public TerrainLayer t7;

    //Terrains
    public Terrain Copy_T1;
    /// <summary>
    /// Copy_T1 to Copy_T12 supply the TerrainData for up to twelve loaded tiles; LoadTerrain takes
    /// slot i when Detail_Training_MT.Copy_Terrain[i] is still "".
    /// </summary>
    public Terrain Copy_T2;
    public Terrain Copy_T3;
    public Terrain Copy_T4;
    public Terrain Copy_T5;
    public Terrain Copy_T6;
    public Terrain Copy_T7;
    public Terrain Copy_T8;
    public Terrain Copy_T9;
    public Terrain Copy_T10;
    public Terrain Copy_T11;
    public Terrain Copy_T12;

    //Spline
    public List<EasyRoads3Dv3.ERRoadNetwork> L_ERR_N = new List<EasyRoads3Dv3.ERRoadNetwork>();
    /// <summary>
    /// GenerateRoads appends each road segment it creates here, in route order.
    /// </summary>
    public List<EasyRoads3Dv3.ERRoad> L_ERR = new List<EasyRoads3Dv3.ERRoad>();
    /// <summary>
    /// Raw route points with no height offset; both the paint path and the road-creation path are
    /// built from this same list.
    /// </summary>
    List<Vector3> list = new List<Vector3>();
    public EndOfPathInstruction end;
    /// <summary>
    /// Shared distance cursor for every sampling loop. Generate_Waypoints_Roads_Paint relies on its
    /// default of 0, and the later builders reset it before use.
    /// </summary>
    float dstTravelled;

    /// <summary>
    /// Each builder overwrites bezierpath and path with its own curve, so they only hold the most
    /// recent one.
    /// </summary>
    BezierPath bezierpath;
    VertexPath path;

    //Transform
    public static Transform[] waypointArray;
    /// <summary>
    /// Transform handed to every VertexPath that is built.
    /// </summary>
    public Transform T;

    //Texture Array Data
    int[,] details0 = null;
    /// <summary>
    /// Detail (grass) density grids shared by GenerateGrass, which allocates and fills them for one
    /// tile, and RemoveGrass, which clears cells near the route on that same tile.
    /// </summary>
    int[,] details1 = null;
    int[,] details2 = null;
    int[,] details3 = null;

    //Paint Road
    public static List<GameObject> Point;
    /// <summary>
    /// Road-building spheres spaced every 10 units; GenerateRoads destroys them once their
    /// positions are in NewlistWaypoint.
    /// </summary>
    public static List<GameObject> Point_Road;
    /// <summary>
    /// Holds the checkpoint sphere made by Placement_Waypoints.
    /// </summary>
    List<GameObject> Waypoint_CPT;

    //données
    double[] waypoint_x = new double[0];
    double[] waypoint_z = new double[0];
    double[] waypoint_y = new double[0];

    double[] waypoint_STRAVA_x = new double[0];
    double[] waypoint_STRAVA_z = new double[0];
    double[] waypoint_STRAVA_y = new double[0];

    double[] waypoint_CG_x = new double[0];
    double[] waypoint_CG_z = new double[0];
    double[] waypoint_CG_y = new double[0];

    public double[] waypoint_WPT_x = new double[0];
    public double[] waypoint_WPT_z = new double[0];
    public double[] waypoint_WPT_y = new double[0];

    //res
    int xRes;
    int zRes;
    int yRes;
    /// <summary>
    /// Heightmap resolution used for every tile; Start sets it to 513, so each .raw file is read as
    /// a 513×513 grid.
    /// </summary>
    int HMR;

    /// <summary>
    /// These lists are static, so they outlive one instance and can be read by other scripts
    /// without a reference; Start and the builders clear them before refilling.
    /// </summary>
    public static List<Vector3> list_CG = new List<Vector3>();
    public static List<Vector3> list_WPT = new List<Vector3>();
    public static List<Vector3> list_WPT_Follow = new List<Vector3>();
    public static List<Vector3> list_STRAVA = new List<Vector3>();
    /// <summary>
    /// Positions of the road-building spheres, in route order; GenerateRoads cuts this list into
    /// road segments.
    /// </summary>
    public static List<Vector3> NewlistWaypoint = new List<Vector3>();
   


    /// <summary>
    /// Runs once when the scene starts: load data, build the point sets, load nearby tiles, then
    /// build roads and place markers.
    /// </summary>
    void Start()
    {
    	HMR = 513;
        Serialize_Data_Races foundPlayer = Connexion_Database.Ser_Data_Races.Find(x => x.ID_RACE == Menu_Connexion_MT_Career.parcours_training);
        // Static lists keep their contents across scene loads, so they are emptied before
        // refilling; list_WPT and list_STRAVA are cleared inside their own builders instead.
        NewlistWaypoint.Clear();
        list_WPT_Follow.Clear();
        list_CG.Clear();
    // Must run first, because every builder below reads the arrays it copies.
    Lancer_Chargement(); 
    string pathname = Application.dataPath;

    // New lists each run, so indexes such as Point[j] in the builders start from 0.
    Point = new List<GameObject>();
    Point_Road = new List<GameObject>();
    Waypoint_CPT = new List<GameObject>();

        //Création des points pour créer le chemin de dessin paint
           Generate_Waypoints_Roads_Paint();
        //Création des waypoints pour détail parcours
        Placement_Waypoints_CG();

        // Fills Detail_Training_MT.points_Vect3, which the tile search below reads for the start
        // point.
        Placement_Waypoints();

        //Création des points pour création des routes
        Placement_Waypoints_Create_Road();

        //Création des waypoints pour strava
        Placement_Waypoints_Strava();

    // Entry k becomes k once tile k is loaded. The -1 start value keeps tile 0 from looking
    // loaded, and the check stops a tile from loading twice when several offset tests hit it.
    int[] compare_terrain = new int[Detail_Training_MT.Parcours.NB_Terrains];
    for (int i =0;i< compare_terrain.Length; i++)
    {
        compare_terrain[i] = -1;
    }


    // For each tile, the start point points_Vect3[debut_km_parcours-1] is tested at offsets of
    // -500, 0 and +500 on x and on z (nine tests). Bounds are inclusive: [T_x, T_x+1000] and [T_z,
    // T_z+1000]. For example, a start at x=1250, z=300 with tiles on 1000-unit origins samples x
    // 750, 1250 and 1750 and z -200, 300 and 800. That loads the tiles with x origin 0 and 1000
    // and z origin 0.
    for (int k = 0; k < Detail_Training_MT.Parcours.NB_Terrains; k++)
    {
        //COIN HAUT DROITE
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x <= Detail_Training_MT.Parcours.T_x[k] + 1000)
        {
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z  <= Detail_Training_MT.Parcours.T_z[k] + 1000)
            {
                // Linear scan of compare_terrain; verif becomes 1 when tile k is already loaded.
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    // Tile files are named T_1.raw, T_2.raw and so on, one-based, under
                    // Parcours/<ID_Race> in the data folder; number k+1 also names the tile
                    // object.
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);   
                    compare_terrain[k] = k;
                }            
            }
        }

        //HAUT
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x <= Detail_Training_MT.Parcours.T_x[k] + 1000)
        {
            // Same test with the start point shifted +500 on z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z+500 >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z +500 <= Detail_Training_MT.Parcours.T_z[k] + 1000)
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);
                    compare_terrain[k] = k;
                }
            }
        }

        //COIN HAUT GAUCHE
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x <= Detail_Training_MT.Parcours.T_x[k] + 1000)
        {
            // Same test with the start point shifted -500 on z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z - 500 <= Detail_Training_MT.Parcours.T_z[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z-500 >= Detail_Training_MT.Parcours.T_z[k])
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);
                    compare_terrain[k] = k;
                }
            }
        }

        //HAUT ET DROITE
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z <= Detail_Training_MT.Parcours.T_z[k] + 1000)
        {
            // Same test with the start point shifted +500 on x.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x + 500 >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x+500 <= Detail_Training_MT.Parcours.T_x[k] + 1000)
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1); 
                    compare_terrain[k] = k;
                }
            }
        }

        //COIN DROITE
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z <= Detail_Training_MT.Parcours.T_z[k] + 1000)
        {
            // Same test with the start point shifted -500 on x.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x - 500 <= Detail_Training_MT.Parcours.T_x[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x-500 >= Detail_Training_MT.Parcours.T_x[k])
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);  
                    compare_terrain[k] = k;
                } 
            }
        }

        //COIN DROITE BAS
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x + 500 >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x +500 <= Detail_Training_MT.Parcours.T_x[k] + 1000)
        {
            // Same test with the start point shifted +500 on x and -500 on z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z - 500 <= Detail_Training_MT.Parcours.T_z[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z - 500 >= Detail_Training_MT.Parcours.T_z[k])
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);    
                    compare_terrain[k] = k;
                }     
            }
        }

        //COIN DROITE HAUT
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x + 500 >= Detail_Training_MT.Parcours.T_x[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x + 500 <= Detail_Training_MT.Parcours.T_x[k] + 1000)
        {
            // Same test with the start point shifted +500 on both x and z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z + 500 >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z + 500 <= Detail_Training_MT.Parcours.T_z[k] + 1000)
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1);    
                    compare_terrain[k] = k;
                }     
            }
        }

        //BAS
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x - 500 <= Detail_Training_MT.Parcours.T_x[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x - 500 >= Detail_Training_MT.Parcours.T_x[k])
        {
            // Same test with the start point shifted -500 on both x and z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z - 500 <= Detail_Training_MT.Parcours.T_z[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z - 500 >= Detail_Training_MT.Parcours.T_z[k])
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1); 
                    compare_terrain[k] = k;
                }   
            }
        }

        //COIN GAUCHE
        if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].x - 500 <= Detail_Training_MT.Parcours.T_x[k] + 1000 && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x - 500 >= Detail_Training_MT.Parcours.T_x[k])
        {
            // Same test with the start point shifted -500 on x and +500 on z.
            if (Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours - 1].z + 500 >= Detail_Training_MT.Parcours.T_z[k] && Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z + 500 <= Detail_Training_MT.Parcours.T_z[k] + 1000)
            {
                int verif = 0;
                for(int t=0; t<compare_terrain.Length; t++)
                {
                    if(compare_terrain[t]==k)
                    {
                        verif=1;
                    }
                }
                if(verif==0)
                {                
                    LoadTerrain(pathname + "\\Parcours\\" + Detail_Training_MT.Parcours.ID_Race.ToString() + "\\T_" + (k + 1) + ".raw", k + 1); 
                    compare_terrain[k] = k;
                }   
            }
        }
    }

    // Runs after all tiles exist. It uses NewlistWaypoint, filled earlier by
    // Placement_Waypoints_Create_Road.
    GenerateRoads();

        PlacementBallons();

        PlacementCubes();

        PlacementCyclistes();

    }

    /// <summary>
    /// Copies the array references and resolutions of the current course from
    /// Detail_Training_MT.Parcours into this instance, replacing the empty field defaults.
    /// </summary>
    void Lancer_Chargement()
    {        
        waypoint_x = Detail_Training_MT.Parcours.waypoint_x;
        waypoint_z = Detail_Training_MT.Parcours.waypoint_z;
        waypoint_y = Detail_Training_MT.Parcours.waypoint_y;

        waypoint_STRAVA_x = Detail_Training_MT.Parcours.waypoint_STRAVA_x;
        waypoint_STRAVA_z = Detail_Training_MT.Parcours.waypoint_STRAVA_z;
        waypoint_STRAVA_y = Detail_Training_MT.Parcours.waypoint_STRAVA_y;

        waypoint_CG_x = Detail_Training_MT.Parcours.waypoint_CG_x;
        waypoint_CG_z = Detail_Training_MT.Parcours.waypoint_CG_z;
        waypoint_CG_y = Detail_Training_MT.Parcours.waypoint_CG_y;

        waypoint_WPT_x = Detail_Training_MT.Parcours.waypoint_WPT_x;
        waypoint_WPT_z = Detail_Training_MT.Parcours.waypoint_WPT_z;
        waypoint_WPT_y = Detail_Training_MT.Parcours.waypoint_WPT_y;

        xRes = Detail_Training_MT.Parcours.xRes;
        zRes = Detail_Training_MT.Parcours.zRes;
        yRes = Detail_Training_MT.Parcours.yRes;
    }
    /// <summary>
    /// Builds the paint path: one hidden trigger sphere every 15 units along a Bezier curve through
    /// the raw waypoints. GenerateGrass and RemoveGrass later use these spheres to find where the
    /// route crosses each tile.
    /// </summary>
    void Generate_Waypoints_Roads_Paint()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        // Added to the primitive's default scale of 1, so each sphere becomes 41×1×1.
        Vector3 scaleChange = new Vector3(40, 0, 0);
        for (int i=0;i<waypoint_x.Length;i++){
            // Appends to the field list, which Placement_Waypoints_Create_Road later reuses for
            // the same curve.
            list.Add(new Vector3((float)waypoint_x[i],(float)waypoint_y[i],(float)waypoint_z[i]));
        }

        bezierpath = new BezierPath(list, false, PathSpace.xyz);
        path = new VertexPath(bezierpath, T, 0.3f, 0);
     
      int j = 0;

        // For a path 100 units long, spheres go at distances 0, 15, 30 and so on up to 90, which
        // makes 7 spheres.
        while(dstTravelled<path.length)
        {
            Point.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
            Point[j].transform.position=path.GetPointAtDistance(dstTravelled,end);
            Point[j].transform.localScale += scaleChange;
            // Tagged Check_Object, invisible and a trigger, so other objects can detect it by
            // overlap only.
            Point[j].tag="Check_Object";
            Point[j].GetComponent<MeshRenderer>().enabled = false;
            Point[j].GetComponent<SphereCollider>().isTrigger=true;
            Point[j].transform.SetParent(Waypoints_Road_Paint.transform);
           
            dstTravelled+= 15;
            j++;
        }
        stopwatch.Stop();
        Debug.Log("Durée d'exécution Generate_Waypoints_Roads_Paint: " + stopwatch.Elapsed.TotalSeconds);
    }

    /// <summary>
    /// Builds the riders' curve from the waypoints raised 0.02 on y. It samples that curve every 1
    /// unit into Detail_Training_MT.points_Vect3 and places a single checkpoint sphere near the
    /// start.
    /// </summary>
    void Placement_Waypoints()
    {
    Vector3 scaleChange = new Vector3(5, 0, 0);


    dstTravelled = 0f;
    int j = 0;
    int nb = 1;
    Waypoint_CPT.Clear();
    list_WPT.Clear();
        //Ajout de tous les waypoints dans un tableau
        for (int i=0;i<waypoint_x.Length;i++){
            list_WPT.Add(new Vector3((float)waypoint_x[i],(float)waypoint_y[i]+0.02f,(float)waypoint_z[i]));
        }

        bezierpath = new BezierPath(list_WPT, false, PathSpace.xyz);
        path = new VertexPath(bezierpath, T, 0.3f, 0);
        // The riders follow this curve: it is the path of the scene's "Path" object.
        GameObject.Find("Path").GetComponent<PathCreator>().bezierPath = bezierpath;

        // Collects one point per unit of distance along the curve.
        List<Vector3> a = new List<Vector3>();

        while(dstTravelled<path.length)
        {
            // The first sample is at distance 4, so points_Vect3[i] lies about i+4 units along the
            // curve. The last sample is the last whole-unit distance before length-1.
            if(dstTravelled>3 && dstTravelled<path.length-1)
            {
                Vector3 tmp;
                tmp=path.GetPointAtDistance(dstTravelled,end);
                a.Add(tmp);
            }
            dstTravelled++;
        }

        dstTravelled = 0;

        // Creates only one checkpoint, at distance 5, named "1", then leaves the loop. A curve 5
        // units long or shorter gets none.
        while(dstTravelled<path.length)
        {
            if(dstTravelled==5)
            {
                Waypoint_CPT.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
                Waypoint_CPT[j].transform.position=path.GetPointAtDistance(dstTravelled,end);
                Waypoint_CPT[j].transform.localScale += scaleChange;
                Waypoint_CPT[j].tag="Waypoint";
                Waypoint_CPT[j].GetComponent<MeshRenderer>().enabled = false;
                Waypoint_CPT[j].transform.SetParent(Waypoints.transform);
                // A kinematic Rigidbody without gravity lets the trigger report overlaps without
                // the sphere moving.
                Waypoint_CPT[j].AddComponent<Rigidbody>();
                Waypoint_CPT[j].GetComponent<Rigidbody>().isKinematic=true;
                Waypoint_CPT[j].GetComponent<Rigidbody>().useGravity=false;
                Waypoint_CPT[j].GetComponent<SphereCollider>().isTrigger=true;
                Waypoint_CPT[j].gameObject.name = nb+"";
                j++;
                nb++;
                break;
            }

            dstTravelled++;
        }

        // Sized by the sample count, but only the first Waypoints.childCount entries are filled;
        // the rest stay null.
        Detail_Training_MT.points=new Transform[a.Count];
        for (int i = 0; i < Waypoints.transform.childCount; i++)
        {
            Detail_Training_MT.points[i]= Waypoints.transform.GetChild(i);
        }

        // Copies every 1-unit sample; the markers and riders below are placed by index into this
        // array.
        Detail_Training_MT.points_Vect3=new Vector3[a.Count];
        for (int i = 0; i < Detail_Training_MT.points_Vect3.Length;i++)
        { 
            Detail_Training_MT.points_Vect3[i]=a[i];
        }

    }

    /// <summary>
    /// Builds the road path: hidden trigger spheres every 10 units along the same curve as the
    /// paint path, with their positions kept in NewlistWaypoint for GenerateRoads.
    /// </summary>
    void Placement_Waypoints_Create_Road()
    {
        Vector3 scaleChange = new Vector3(7, 0, 0);

    dstTravelled = 0f;
    int j = 0;
        // Reuses list, so this curve matches the paint curve rather than the 0.02-raised rider
        // curve.
        bezierpath = new BezierPath(list, false, PathSpace.xyz);
        path = new VertexPath(bezierpath, T, 0.3f, 0);

        while(dstTravelled<path.length)
        {
            Point_Road.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
            Point_Road[j].transform.position=path.GetPointAtDistance(dstTravelled,end);
            Point_Road[j].transform.localScale += scaleChange;
            Point_Road[j].gameObject.name = "toto";
            Point_Road[j].GetComponent<MeshRenderer>().enabled = false;
            Point_Road[j].transform.SetParent(Waypoints_Create_Road.transform);
            Point_Road[j].GetComponent<SphereCollider>().isTrigger=true;
            // The spheres are destroyed after the roads are built, so this copy of each position
            // is what GenerateRoads keeps using.
            NewlistWaypoint.Add(Point_Road[j].transform.position);
            dstTravelled+= 10;
            j++;
        }
    }

    /// <summary>
    /// Converts the course's CG waypoints into list_CG, raised 0.04 on y. It only appends, so it
    /// relies on Start having cleared list_CG; GenerateTrees scatters trees around these points.
    /// </summary>
    void Placement_Waypoints_CG()
    {
         System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
        //Ajout de tous les waypoints_centres_gravité dans un tableau
        for (int i=0;i<waypoint_CG_x.Length;i++){
            list_CG.Add(new Vector3((float)waypoint_CG_x[i],(float)waypoint_CG_y[i]+0.04f,(float)waypoint_CG_z[i]));
        }

        stopwatch.Stop();
        Debug.Log("Durée d'exécution Waypoints CG: " + stopwatch.Elapsed.TotalSeconds);
    }
    /// <summary>
    /// Places one hidden trigger sphere exactly on each Strava waypoint, with no resampling, raised
    /// 0.04 on y. They are named "1", "2" and so on in list order and tagged Waypoint_Strava.
    /// </summary>
    void Placement_Waypoints_Strava()
    {
        list_STRAVA.Clear();
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        Vector3 scaleChange = new Vector3(7, 0, 0);
        int nb = 1;
        //Ajout de tous les waypoints strava dans un tableau
        for (int i=0;i<waypoint_STRAVA_x.Length;i++){
            list_STRAVA.Add(new Vector3((float)waypoint_STRAVA_x[i],(float)waypoint_STRAVA_y[i]+0.04f,(float)waypoint_STRAVA_z[i]));
        }

        // A kinematic Rigidbody without gravity lets each trigger report overlaps without moving.
        for(int i = 0; i < list_STRAVA.Count(); i++)
        {
            GameObject wpt = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            Vector3 vtorg = list_STRAVA[i];
            wpt.transform.position = vtorg;
            wpt.transform.localScale += scaleChange;
            wpt.transform.SetParent(Waypoints_Strava.transform);
            wpt.tag = "Waypoint_Strava";
            wpt.GetComponent<MeshRenderer>().enabled = false;
            wpt.AddComponent<Rigidbody>();
            wpt.GetComponent<Rigidbody>().isKinematic=true;
            wpt.GetComponent<Rigidbody>().useGravity=false;
            wpt.GetComponent<SphereCollider>().isTrigger=true;
            wpt.gameObject.name = nb+"";

            nb++;

        }

        stopwatch.Stop();
        Debug.Log("Durée d'exécution Waypoints Strava: " + stopwatch.Elapsed.TotalSeconds);
    }
/// <summary>
/// Coroutine that scatters trees on tile T_k. It makes up to five random tries around each list_CG
/// point. For each try it drops a trigger probe, waits one physics step and places a random tree
/// only where the probe's Check_Collider did not report check_collision equal to 1.
/// </summary>
IEnumerator GenerateTrees(int k)
{
    float minscale = 0.8f;
    float maxscale = 1.2f;

    for (int i = 0; i < list_CG.Count; i++)
    {
        for (int j = 0; j < 5; j++)
        {
            // Random offset of up to 180 units each way on x and z, cut to a whole number; tries
            // outside the tile are skipped without waiting.
            float randomX = (int)UnityEngine.Random.Range(list_CG[i].x - 180f, list_CG[i].x + 180f);
            float randomZ = (int)UnityEngine.Random.Range(list_CG[i].z - 180f, list_CG[i].z + 180f);

            // Strict bounds against the tile's position under ter, 1000 units each way, so a point
            // exactly on an edge is skipped.
            if (randomX > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x && 
                randomX < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x + 1000 && 
                randomZ > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z && 
                randomZ < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z + 1000)
            {
                // Ground height at the chosen x and z, so the probe and the tree sit on the
                // terrain surface.
                float randomY = ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().SampleHeight(new Vector3(randomX, 0, randomZ));
                GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);

                sphere.transform.position = new Vector3(0f, 0f, 0f);
                sphere.GetComponent<Collider>().isTrigger = true;
                sphere.AddComponent<Rigidbody>().useGravity = false;
                sphere.AddComponent<Check_Collider>();
                sphere.name = "GenerateTrees";
                sphere.transform.position = new Vector3(randomX, randomY, randomZ);
            
                // Waits for a physics step so the probe's trigger overlaps can be reported before
                // check_collision is read. Each try inside the tile therefore costs one fixed
                // update.
                yield return new WaitForFixedUpdate();
            
                if (sphere.GetComponent<Check_Collider>().check_collision == 1)
                {
                    if (sphere)
                        Destroy(sphere);
                }
                else
                {
                    // The integer Random.Range gives 0 to 99: 0–39 picks Arbres_1, 40–79 picks
                    // Arbres_2 and 80–99 picks Arbres_3.
                    int trees_or_others = (int)UnityEngine.Random.Range(0, 100);
                    float randomScale = UnityEngine.Random.Range(minscale, maxscale);
                    // Added to the prefab's own scale, so a prefab at scale 1 ends up between 1.8
                    // and 2.2.
                    Vector3 scaleChange = new Vector3(randomScale, randomScale, randomScale);
                
                    if (trees_or_others >= 0 && trees_or_others < 40)
                    {               
                        GameObject arbre = Instantiate(Arbres_1, new Vector3(randomX, randomY, randomZ), Quaternion.identity);
                        arbre.transform.localScale += scaleChange;
                        // Parents under the Trees/T_k child that LoadTerrain created before
                        // starting this coroutine.
                        arbre.transform.SetParent(Trees.transform.Find("T_" + k.ToString()));
                    }
                    if (trees_or_others >= 40 && trees_or_others < 80)
                    {           
                        GameObject arbre = Instantiate(Arbres_2, new Vector3(randomX, randomY, randomZ), Quaternion.identity);
                        arbre.transform.localScale += scaleChange;
                        arbre.transform.SetParent(Trees.transform.Find("T_" + k.ToString()));
                    }
                    if (trees_or_others >= 80 && trees_or_others <= 100)
                    {
                        GameObject arbre = Instantiate(Arbres_3, new Vector3(randomX, randomY, randomZ), Quaternion.identity);
                        arbre.transform.localScale += scaleChange;
                        arbre.transform.SetParent(Trees.transform.Find("T_" + k.ToString()));
                    }

                    if (sphere)
                        Destroy(sphere);
                }
            }
        }
    }
}






    /// <summary>
    /// Creates tile number from a raw heightmap file. It takes the first free TerrainData slot,
    /// applies the heights, places the tile at (T_x, 0, T_z) of entry number-1, then starts tree
    /// growth and adds and trims grass.
    /// </summary>
    internal void LoadTerrain(string aFileName,int number)
    {
        // Records the tile's name and its tree and grass flags in
        // Detail_Training_MT.List_Gen_Terrain.
        Gen_Terrain Gen_Terrain = new Gen_Terrain();
       
    
        TerrainData td = new TerrainData();



    // The first slot whose Copy_Terrain entry is "" is claimed and labelled T_number. When all
    // twelve are taken, td stays the new empty TerrainData made above.
    for(int i = 0; i < 12; i++)
    {
        if(Detail_Training_MT.Copy_Terrain[i] == "")
        {  
            // cas du premier terrain
            if (i == 0)
            {
                td = Copy_T1.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 1)
            {
                td = Copy_T2.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 2)
            {
                td = Copy_T3.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 3)
            {
                td = Copy_T4.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 4)
            {
                td = Copy_T5.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 5)
            {
                td = Copy_T6.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 6)
            {
                td = Copy_T7.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 7)
            {
                td = Copy_T8.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 8)
            {
                td = Copy_T9.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 9)
            {
                td = Copy_T10.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 10)
            {
                td = Copy_T11.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
            if (i == 11)
            {
                td = Copy_T12.terrainData;
                Detail_Training_MT.Copy_Terrain[i] = "T_" + number;
                break;
            }
        }
    }
       
        // Heightmap 513×513 over a 1000×1000 area with height range yRes. Detail grids are 512×512
        // with 32 cells per patch, which the 512/1000 ratios in GenerateGrass and RemoveGrass
        // match.
        td.heightmapResolution = HMR;
        td.size = new Vector3(1000, yRes, 1000);
        td.SetDetailResolution(512, 32);

        // The file must hold at least 513×513 16-bit values (526,338 bytes); BinaryReader throws
        // at end of stream otherwise.
        float[,] data = new float[HMR, HMR];

        using (BinaryReader reader = new BinaryReader(File.OpenRead(aFileName)))
        {
            for (int y = 0; y < HMR; y++)
                for (int x = 0; x < HMR; x++)
            {
        // ReadUInt16 reads little-endian. Dividing by 65535 maps to 0..1, so a raw 32768 gives
        // about 0.5, that is about half of yRes in height.
        float temp = (float)reader.ReadUInt16()/65535.0f;
              data[y, x] = temp;
            }
        }

        td.SetHeights(0,0,data);

        GameObject gameObject = Terrain.CreateTerrainGameObject(td);
        gameObject.name = "T_"+number;
        // The tile origin comes from entry number-1, matching the one-based tile number.
        gameObject.transform.position=new Vector3(Detail_Training_MT.Parcours.T_x[number-1],0,Detail_Training_MT.Parcours.T_z[number-1]);
        gameObject.transform.SetParent(ter.transform);

        gameObject.AddComponent<Paint_Terrain_Career_Step5>();



        // Empty parent for this tile's trees, named like the tile so GenerateTrees can find it
        // with Trees.transform.Find.
        GameObject Tree_gameObject = new GameObject();
        Tree_gameObject.name="T_"+number;
        Tree_gameObject.transform.SetParent(Trees.transform);

        Gen_Terrain.Name=Tree_gameObject.name;
        Gen_Terrain.Trees=1;
        Gen_Terrain.Grass=1;

        Detail_Training_MT.List_Gen_Terrain.Add(Gen_Terrain);

    // The coroutine runs up to its first physics wait now and carries on over later fixed updates;
    // the two grass calls below finish in this frame.
    StartCoroutine(GenerateTrees(number));

        // GenerateGrass allocates and fills details0..3 for this tile, and RemoveGrass then edits
        // those same arrays, so this order is needed.
        GenerateGrass(number);

        RemoveGrass(number);
    }

    /// <summary>
    /// Linear remap from [sMin, sMax] to [mMin, mMax]; map(5, 0, 10, 0, 100) returns 50. Equal sMin
    /// and sMax divide by zero.
    /// </summary>
    public float map(float value, float sMin, float sMax, float mMin, float mMax) {
        return ((value - sMin) * (mMax - mMin) / (sMax - sMin)) + mMin;
    }




    /// <summary>
    /// Splits NewlistWaypoint into chunks and builds one EasyRoads3D road per chunk. Every chunk
    /// after the first starts two points back so consecutive roads share points.
    /// </summary>
    void GenerateRoads() {

    // With 2500 points, road_0 gets indexes 0–999 and road_1 gets 998–1999 (1002 points). The
    // remaining 500 give road_2 with 1998–2499 (502 points).
    var listOfArrays = new List<Vector3[]>();
    int count = 0;
    int x = 0;
        for (int i = 0; i < NewlistWaypoint.Count; i++)
        {
      count++;
      // A chunk is cut each time 1000 new points have been counted.
      if (count == 1000)
      {
        if (x == 0)
        {
          Vector3[] array = new Vector3[1000];
          for (int j = (0 + (x * 1000)); j < 1000 + (x * 1000); j++)
          {

            array[j] = NewlistWaypoint[j];
          }
          listOfArrays.Add(array);
          x++;
          count = 0;
        }
        else
        {

          // Later full chunks hold 1002 points: the last two of the previous chunk plus 1000 new
          // ones.
          Vector3[] array = new Vector3[1002];
          for (int j = (-2 + (x * 1000)); j < 1000 + (x * 1000); j++)
          {
            array[j + 2 - (x * 1000)] = NewlistWaypoint[j];
          }
          listOfArrays.Add(array);
          x++;
          count = 0;
        }
      }
        }
        // Leftover points under 1000. With no full chunk the whole list is one road; otherwise the
        // leftover gets the same two-point overlap. A count that is an exact multiple of 1000
        // leaves nothing here, and an empty list builds no roads.
        if (count > 0)
        {
      if (x == 0)
      {
        Vector3[] array = new Vector3[NewlistWaypoint.Count];

        for (int j = (0 + (x * 1000)); j < NewlistWaypoint.Count; j++)
        {
          array[j] = NewlistWaypoint[j];
        }
        listOfArrays.Add(array);
      }
      else
      {
        Vector3[] array = new Vector3[count + 2];
        for (int j = (-2); j < count; j++)
        {
          array[j + 2] = NewlistWaypoint[j + (x * 1000)];
        }
        listOfArrays.Add(array);
      }

        }
              
        ERRoadNetwork roadNetwork = new ERRoadNetwork();// access the road network class
        ERRoadType roadType = new ERRoadType();//create new road type

        // Every segment shares this road type: width 6, material loaded from Resources, layer 1,
        // untagged.
        roadType.roadWidth = 6;//set the settings in the road setting class then send to the point manager

        roadType.roadMaterial = Resources.Load("Materials/roads/road material") as Material;
        roadType.layer = 1;

        roadType.tag = "Untagged";

        for (int i = 0; i < listOfArrays.Count; i++)
        {

        ERRoad road1 = roadNetwork.CreateRoad("road_" + i, roadType, listOfArrays[i]);
        L_ERR.Add(road1);
        }
        // The raise offset is set before BuildRoadNetwork so the built roads use it.
        roadNetwork.SetRaiseOffset(.03f);
        roadNetwork.BuildRoadNetwork();

        // The road-building spheres are no longer needed once the network is built; their
        // positions stay in NewlistWaypoint.
        for(int i = 0; i < Point_Road.Count; i++)
        {
            Destroy(Point_Road[i]);
        }
        Destroy(Waypoints_Create_Road);
  }

  /// <summary>
  /// Puts the rider group on sample debut_km_parcours-1 and turns it to face the next sample, so it
  /// points forward along the route.
  /// </summary>
  void PlacementCyclistes()
  {
    Cyclistes.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].x,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].y,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours-1].z);

        // Samples are about 1 unit apart, so this short vector gives the local direction of
        // travel.
        Vector3 relativePos = Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours]- Cyclistes.transform.position;
       
        Cyclistes.transform.Rotate(0, 0, 0);
        Cyclistes.transform.rotation = Quaternion.LookRotation(relativePos);
    }

  /// <summary>
  /// Places the start and finish cubes by index into points_Vect3; the array must hold at least 45
  /// samples and more than debut_km_parcours+5.
  /// </summary>
  void PlacementCubes()
  {
        //Cube Depart
        Cube_Depart.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours+5].x,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours+5].y,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours+5].z);
        // Points back toward the previous sample, so the start cube faces against the direction of
        // travel.
        Vector3 relativePosDepart = Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours+4]- Cube_Depart.transform.position;
        Cube_Depart.transform.Rotate(0,0,0);
        Cube_Depart.transform.rotation = Quaternion.LookRotation(relativePosDepart);


    // cube arrivée
    if(Detail_Training_MT.Circuit == 0){ // circuit aller simple
        // One-way course: the finish cube sits 45 samples before the end, which is about 45 units,
        // and faces forward.
        Cube_Arrivee.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-45].x,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-45].y,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-45].z);
        Cube_Arrivee.transform.Rotate(0,0,0);
        Vector3 relativePosFinal  = Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-44]- Cube_Arrivee.transform.position;
            Cube_Arrivee.transform.Rotate(0,0,0);
            Cube_Arrivee.transform.rotation = Quaternion.LookRotation(relativePosFinal);

        }
        else // aller-retour
        {
            // Out-and-back course: the finish cube sits at sample 6 near the start, facing back
            // toward sample 5.
            Cube_Arrivee.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[6].x,(float)Detail_Training_MT.points_Vect3[6].y,(float)Detail_Training_MT.points_Vect3[6].z);
        Cube_Arrivee.transform.Rotate(0,0,0);
        Vector3 relativePosFinal  = Detail_Training_MT.points_Vect3[5]- Cube_Arrivee.transform.position;
        Cube_Arrivee.transform.Rotate(0,0,0); 
        Cube_Arrivee.transform.rotation = Quaternion.LookRotation(relativePosFinal);

        }
  }

    /// <summary>
    /// Places the start balloon at debut_km_parcours facing forward. The finish balloon goes 50
    /// samples before the end, or is hidden for out-and-back courses. The fast-return balloon is
    /// moved only for long courses.
    /// </summary>
    void PlacementBallons()
    {
        // Ballon Depart
        Ballon_Depart.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours].x,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours].y,(float)Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours].z);
        Vector3 relativePosDepart = Detail_Training_MT.points_Vect3[Menu_Connexion_MT_Career.debut_km_parcours+1]- Ballon_Depart.transform.position;
        Ballon_Depart.transform.Rotate(0,0,0);
        Ballon_Depart.transform.rotation = Quaternion.LookRotation(relativePosDepart);

      // Ballon Arrivée           
      if(Detail_Training_MT.Circuit == 0)
      { // circuit aller simple
        // About 50 units before the end, facing forward; needs at least 50 samples.
        Ballon_Arrivee.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-50].x,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-50].y,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-50].z);
      var relativePosFinal  = Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-49]- Ballon_Arrivee.transform.position;
      Ballon_Arrivee.transform.Rotate(0,0,0);
      Ballon_Arrivee.transform.rotation = Quaternion.LookRotation(relativePosFinal);

      }
      else // aller-retour
      {
        Ballon_Arrivee.SetActive(false);
      }
      
      // Ballon Fast Return
        if(Detail_Training_MT.Distance_Off > 2000)
        {
        // 1050 samples from the end, about 1050 units, facing forward; needs at least 1050
        // samples.
        Ballon_FR.transform.position=new Vector3((float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-1050].x,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-1050].y,(float)Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-1050].z);
        Vector3 relativePosFR = Detail_Training_MT.points_Vect3[Detail_Training_MT.points_Vect3.Length-1049]- Ballon_FR.transform.position;
        Ballon_FR.transform.Rotate(0,0,0);
        Ballon_FR.transform.rotation = Quaternion.LookRotation(relativePosFR);

        }
  }


    /// <summary>
    /// Clears grass in a small square around every paint sphere on tile T_k, and on tile 1 also a
    /// large square around the first sphere. It then writes all four detail layers back. It must
    /// run after GenerateGrass(k), which allocates details0..3 for this tile.
    /// </summary>
    void RemoveGrass(int k){


      float radiusX = 0;// taille pousse herbe
      float radiusZ = 0;// taille pousse herbe

      // 3.84 detail cells, about 7.5 units at 512 cells per 1000 units, so a strip about 15 units
      // wide along the route is cleared.
      radiusX = 3.84f;
      radiusZ = 3.84f;

      // Points are not checked against the tile here; cells outside it are dropped by the index
      // bounds below.
      for (int c = 0; c < Point.Count; c++)
      {

      var backX = new Vector3();
      var diffX = Point[c].transform.position.x - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.x;
      var diffZ = Point[c].transform.position.z - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.z;
      // World offset to detail cells with a fixed 512/1000 ratio, matching the resolution and size
      // LoadTerrain sets.
      backX.x = (float)((diffX) * 512.0f / 1000.0f);
      backX.z = (float)((diffZ) * 512.0f / 1000.0f);

      // For a point 250 units into the tile: 250×0.512 = 128, so a runs from (int)124.16 = 124
      // while below 131.84, which clears cells 124–131.
      int ScaledX = (int)((backX.x) - radiusX);
      float ScaleHX = (backX.x) + radiusX;
      int ScaledZ = (int)((backX.z) - radiusZ);
      float ScaleHZ = (backX.z) + radiusZ;

      for (int a = ScaledX; a < ScaleHX; a++)
      {
        for (int b = ScaledZ; b < ScaleHZ; b++)
        {
                    // Keeps only cells 1 to 511 on each axis.
                    if (a > 0 && a < 512 && b > 0 && b < 512)
                    {
                    details0[b, a] = 0;

                    details1[b, a] = 0;

                    details2[b, a] = 0;

                    details3[b, a] = 0;

                    }
        }
      }

      }
      //Pour cacher la première texture du terrain1
      if(k == 1)
      {
      // On tile 1 only, a 25-cell square (about 49 units each way) around the first paint sphere
      // is also cleared.
      var backX = new Vector3();
      var diffX = Point[0].transform.position.x - ter.transform.Find("T_" + 1).gameObject.GetComponent<Terrain>().transform.position.x;
      var diffZ = Point[0].transform.position.z - ter.transform.Find("T_" + 1).gameObject.GetComponent<Terrain>().transform.position.z;
      backX.x = (float)((diffX) * 512.0f / 1000.0f);
      backX.z = (float)((diffZ) * 512.0f / 1000.0f);

      int ScaledX = (int)((backX.x) - 25);
      float ScaleHX = (backX.x) + 25;
      int ScaledZ = (int)((backX.z) - 25);
      float ScaleHZ = (backX.z) + 25;

       for (int a = ScaledX; a < ScaleHX; a++)
            {
                for (int b = ScaledZ; b < ScaleHZ; b++)
                {
                    if (a > 0 && a < 512 && b > 0 && b < 512)
                    {
                        details0[b, a] = 0;

                        details1[b, a] = 0;

                        details2[b, a] = 0;

                        details3[b, a] = 0;
                    }

                }
            }
      }
            
      // Writes the edited grids back as detail layers 0–3.
      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, details0);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, details1);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, details2);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, details3);
    }
    /// <summary>
    /// Allocates fresh detail grids for tile T_k. For each paint sphere inside the tile it fills a
    /// square of random grass density in all four layers, then writes the layers to the terrain.
    /// </summary>
    void GenerateGrass(int k)
    {
      float radiusX = 0;// taille pousse herbe
      float radiusZ = 0;// taille pousse herbe

      // Arrays take the terrain's detail size, 512×512 as set by LoadTerrain, and are indexed [z,
      // x] as SetDetailLayer expects.
      details0 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth,ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
      details1 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth,ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
      details2 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth,ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
      details3 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth,ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];   
      
      // 30 units in detail cells: 30×512/1000 = 15.36 cells, so each square spans about 31 cells
      // per side.
      radiusX = 30 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.x;
      radiusZ = 30 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.z;


      for (int c = 0; c < Point.Count; c++)
      {
        // Only spheres strictly inside the 1000×1000 tile add grass.
        if(Point[c].transform.position.x > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x && 
        Point[c].transform.position.x < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x + 1000 && 
        Point[c].transform.position.z > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z && 
        Point[c].transform.position.z  < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z + 1000)
        {

            var backX = new Vector3();
            var diffX = Point[c].transform.position.x - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.x;
            var diffZ = Point[c].transform.position.z - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.z;
            // Same world-to-cell conversion as RemoveGrass, read from the terrain's actual detail
            // size and area.
            backX.x = (float)((diffX)*(ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth)) / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.x; 
            backX.z = (float)((diffZ)*(ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight)) / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.z;

            int ScaledX = (int)((backX.x) - radiusX);
            float ScaleHX = (backX.x) + radiusX;
            int ScaledZ = (int)((backX.z) - radiusZ);
            float ScaleHZ = (backX.z) + radiusZ;

            for (int a = ScaledX; a < ScaleHX; a++)
            {
                for (int b = ScaledZ; b < ScaleHZ; b++)
                {
                    // Integer Random.Range with max 12 gives densities 0–11 per cell and per
                    // layer.
                    float test = 12;
                    if (a > 0 && a < 512 && b > 0 && b < 512)
                    {
                        details0[b, a] =  UnityEngine.Random.Range(0, (int)test);

                        details1[b, a] =  UnityEngine.Random.Range(0, (int)test);

                        details2[b, a] =  UnityEngine.Random.Range(0, (int)test);

                        details3[b, a] =  UnityEngine.Random.Range(0, (int)test);
                    }

                }
            }

            
        }
      }
     
      // Writes the filled grids as detail layers 0–3; RemoveGrass then overwrites them with the
      // route cleared.
      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, details0);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, details1);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, details2);

      ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, details3);
    }

    #region normalize
    /// <summary>
    /// Divides every entry by the total so they sum to 1: [1, 3] becomes [0.25, 0.75]. A total of 0
    /// gives NaN or infinite values.
    /// </summary>
    void normalize( float[] v)
    {

        float sum = 0f;
        for (int i = 0; i < v.Length; i++)
        {
            sum += v[i];
        }
        for (int i = 0; i < v.Length; i++)
        {
            v[i] /= sum;
        }
    }
    #endregion

    /// <summary>
    /// Destroys every paint sphere and logs the time taken; the Point list keeps its entries
    /// afterwards.
    /// </summary>
    void DestroyWaypoint_Roads_paint()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        for (int i = 0; i < Point.Count(); i++)
        {
            Destroy(Point[i]);
        }
        stopwatch.Stop();
        Debug.Log("Durée d'exécution DestroyWaypoint_Roads_paint: " + stopwatch.Elapsed.TotalSeconds);
    }

}
