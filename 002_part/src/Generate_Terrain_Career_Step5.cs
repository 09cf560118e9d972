/*
 * Sets up a career race scene once, in Start: course data from Detail_Career_Step5.Parcours is
 * turned into Bezier curves whose samples become invisible trigger spheres, the terrain tiles
 * around the course start are loaded, and the placement routines then fill the scene. The
 * generators share one distance cursor (dstTravelled) and one bezierpath/path pair, so each one
 * resets the cursor before it samples. Order matters: Lancer_Chargement fills the coordinate
 * fields that every generator reads, and Generate_Waypoints_Roads_Paint must create Point[0]
 * before the tile search. Chargement_Data_Done_Step5 goes from 0 to 1 only as the last step of
 * Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PathCreation;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Networking;
using TMPro;
using EasyRoads3Dv3;
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using System.Net.Http;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
	[Header("TERRAIN ")]
	public GameObject ter;
	// Terrain used as example to generate collider and heightmap
	public Terrain ExampleTerrain;
	private TerrainData tData;
	[Header("BALLONS ")]
	public GameObject Ballon_Depart;
	public GameObject Ballon_Arrivee;
	public GameObject Ballon_FR;
	public GameObject Ballon_Green_1;
	public GameObject Ballon_Green_2;
	public GameObject Ballon_Green_3;
	public GameObject Ballon_PD_1;
	public GameObject Ballon_PD_2;
	public GameObject Ballon_PD_3;
	[Header("Tag_Cube ")]
	public GameObject Cube_Arrivee;
	public GameObject Cube_Depart;
	public GameObject Cube_FM;
	public GameObject Cube_Sprint;
	public GameObject Cube_G1;
	public GameObject Cube_G2;
	public GameObject Cube_G3;
	public GameObject Cube_G1_Start;
	public GameObject Cube_G2_Start;
	public GameObject Cube_G3_Start;
	public GameObject Cube_PD1;
	public GameObject Cube_PD2;
	public GameObject Cube_PD3;
	public GameObject Cube_PD1_Start;
	public GameObject Cube_PD2_Start;
	public GameObject Cube_PD3_Start;	
	[Header("Cyclistes ")]
	public GameObject Cyclistes;
	public GameObject Bot1;
	public GameObject Bot2;
	public GameObject Bot3;
	public GameObject Bot4;
	public GameObject Bot5;
	public GameObject Bot6;
	public GameObject Bot7;
	public GameObject Bot8;
	public GameObject Bot9;
	public GameObject Bot10;
	public GameObject Bot11;
	public GameObject Bot12;
	public GameObject Bot13;
	public GameObject Bot14;
	public GameObject Bot15;
	public GameObject Bot16;
	public GameObject Bot17;
	public GameObject Bot18;
	public GameObject Bot19;
	public GameObject Bot20;
	public GameObject Bot21;
	public GameObject Bot22;
	public GameObject Bot23;
	public GameObject Bot24;
	public GameObject Bot25;
	public GameObject Bot26;
	public GameObject Bot27;
	public GameObject Bot28;
	public GameObject Bot29;
	public GameObject Bot30;
	public GameObject Bot31;
	public GameObject Bot32;
	public GameObject Bot33;
	public GameObject Bot34;
	public GameObject Bot35;
	public GameObject Bot36;
	public GameObject Bot37;
	public GameObject Bot38;
	public GameObject Bot39;
	public GameObject Bot40;
	public GameObject Bot41;
	public GameObject Bot42;
	public GameObject Bot43;
	public GameObject Bot44;
	public GameObject Bot45;
	public GameObject Bot46;
	public GameObject Bot47;
	public GameObject Bot48;
	public GameObject Bot49;
	public GameObject Bot50;
	public GameObject Bot51;
	public GameObject Bot52;
	public GameObject Bot53;
	public GameObject Bot54;
	public GameObject Bot55;
	public GameObject Bot56;
	public GameObject Bot57;
	public GameObject Bot58;
	public GameObject Bot59;
	public GameObject Bot60;
	public GameObject Bot61;
	public GameObject Bot62;
	public GameObject Bot63;
	public GameObject Bot64;
	public GameObject Bot65;
	public GameObject Bot66;
	public GameObject Bot67;
	public GameObject Bot68;
	public GameObject Bot69;
	public GameObject Bot70;
	public GameObject Bot71;
	public GameObject Bot72;
	public GameObject Bot73;
	public GameObject Bot74;
	public GameObject Bot75;
	public GameObject Bot76;
	public GameObject Bot77;
	public GameObject Bot78;
	public GameObject Bot79;
	public GameObject Bot80;
	public GameObject Bot81;
	public GameObject Bot82;
	public GameObject Bot83;
	public GameObject Bot84;
	public GameObject Bot85;
	public GameObject Bot86;
	public GameObject Bot87;
	public GameObject Bot88;
	public GameObject Bot89;
	public GameObject Bot90;
	public GameObject Bot91;
	public GameObject Bot92;
	public GameObject Bot93;
	public GameObject Bot94;

	[Header("Material ")]
	public Material Material_Team1;
	public Material Material_Team2;
	public Material Material_Team3;
	public Material Material_Team4;
	public Material Material_Team5;
	public Material Material_Team6;
	public Material Material_Team7;
	public Material Material_Team8;
	public Material Material_Team9;
	public Material Material_Team10;
	public Material Material_Team11;
	public Material Material_Team12;
	public Material Material_Team13;
	public Material Material_Team14;
	public Material Material_Team15;
	public Material Material_Team16;
	public Material Material_Team17;
	public Material Material_Team18;
	public Material Cuissard_Black;
	public Material Cuissard_White;
	[Header("Waypoint_Strava ")]
	public GameObject Waypoints_Strava;
	[Header("Waypoint_Generate/Paint ")]
	public GameObject Waypoints;
	public GameObject Waypoints_Road_Paint;
	[Header("Arbres ")]
	public GameObject Trees;
	public GameObject Arbres_1;
	public GameObject Arbres_2;
	public GameObject Arbres_3;
	[Header("Herbes ")]
	public GameObject Grass_1;
	public GameObject Grass_2;
	public GameObject Grass_3;
	[Header("Supporters ")]
	public GameObject People_1;
	public GameObject People_2;
	public GameObject People_3;
	public GameObject People_4;
	public GameObject People_5;
	public GameObject People_6;
	public Transform GO_supporters;
	public GameObject go_supporters;
	public GameObject go_supporters_depart;

	[Header("Voitures ")]
	public Transform GO_voitures_supporters;
	public GameObject go_voitures;

	[Header("Bushes ")]
	public Transform GO_bushes;
	public GameObject go_bushes;

	[Header("Panneaux ")]
	public Transform GO_panneaux;
	public Transform GO_panneauxS;

	[Header("Rocks ")]
	public GameObject Rocks_1;
	public GameObject Rocks_2;
	public GameObject Rocks_3;
	public GameObject Rocks_4;
	public GameObject Rocks_5;
	public GameObject Rocks_6;

	[Header("Camions ")]
	public GameObject Truck1;
	public GameObject Truck2;
	[Header("TV ")]
	public GameObject TV1;
	public GameObject TV2;
	public GameObject TV3;
	[Header("Beton ")]
	public GameObject B1;
	public GameObject B2;
	public GameObject B3;
	public GameObject B4;
	public GameObject B5;
	public GameObject B6;
	public GameObject B7;
	public GameObject B8;
	public GameObject B9;
	public GameObject B10;
	public GameObject B11;
	public GameObject B12;
	public GameObject B13;
	public GameObject B14;
	public GameObject B15;
	public GameObject B16;
	public GameObject B17;
	public GameObject B18;
	public GameObject B19;
	public GameObject B20;
	public GameObject B21;
	public GameObject B22;
	public GameObject B23;
	public GameObject B24;
	public GameObject B25;
	public GameObject B26;
	public GameObject B27;
	public GameObject B28;
	public GameObject B29;
	public GameObject B30;
	[Header("Barrieres ")]
	public GameObject Barrieres_G1;
	public GameObject Barrieres_G2;
	public GameObject Barrieres_G3;
	public GameObject Barrieres_PD1;
	public GameObject Barrieres_PD2;
	public GameObject Barrieres_PD3;
	public GameObject people;
	public TerrainLayer t1;
	public TerrainLayer t2;
	public TerrainLayer t3;
	public TerrainLayer t4;
	public TerrainLayer t5;
	public TerrainLayer t6;
	public TerrainLayer t7;
	public Terrain Copy_T1;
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
	/// <summary>
	/// Passed to every GetPointAtDistance call here; it sets how a distance outside the path's
	/// length is handled.
	/// </summary>
	public PathCreation.EndOfPathInstruction end;
	/// <summary>
	/// Shared sampling cursor, as a distance along the current path in world units. Each generator
	/// sets it to 0 before its loop and advances it by its own step (1, 10 or 15), so a generator
	/// run without that reset would begin where the previous one stopped.
	/// </summary>
	float dstTravelled = 0;
	/// <summary>
	/// Each generator overwrites this pair with the curve it samples. After Start they hold the
	/// curve from Placement_Waypoints_Create_Road, the last generator to build one.
	/// </summary>
	BezierPath bezierpath;
	VertexPath path;
	public static Transform[] waypointArray;
	public Transform T;
	private int[,] details0;
	private int[,] details1;
	private int[,] details2;
	private int[,] details3;

	/// <summary>
	/// These lists are static, so they outlive this component. Start assigns fresh lists before the
	/// generators fill them, so each run begins from empty lists.
	/// </summary>
	public static List<GameObject> Point = new List<GameObject>();
	public static List<GameObject> Point_Bots = new List<GameObject>();
	public static List<GameObject> Point_Road = new List<GameObject>();
	private List<GameObject> Waypoint_CPT = new List<GameObject>();
	/// <summary>
	/// Set by Lancer_Chargement from the course data.
	/// </summary>
	private int xRes;
	private int zRes;
	private int yRes;
	/// <summary>
	/// HMAP
	/// </summary>
	int HMR;

	/// <summary>
	/// Set to 0 at the start of Start and to 1 only after the last placement call in Start has
	/// returned.
	/// </summary>
	public static int Chargement_Data_Done_Step5;

	void Start()
	{
		// Reset first, so a 1 left from an earlier run is not seen while this run loads.
		Chargement_Data_Done_Step5 = 0;
		Serialize_Data_Races race_detail = Connexion_Database.Ser_Data_Races.Find(x => x.ID_RACE == Menu_Connexion_MT_Career.parcours);
		HMR = 513;
		// Empties the shared lists before anything appends to them. NewlistWaypoint and list_CG
		// are filled by generators called below, so without this the previous course's points
		// would mix with this one.
		NewlistWaypoint.Clear();
		list_WPT_Follow.Clear();
		List_Data_Race_Ballons.Clear();
		list_Points_Bot.Clear();
		Detail_Career_Step5.List_Gen_Terrain.Clear();
		Detail_Career_Step5.supporterPositions.Clear();
		Detail_Career_Step5.bushesPositions.Clear();
		Detail_Career_Step5.voituresSPositions.Clear();
		Detail_Career_Step5.panneauxPositions.Clear();
		Detail_Career_Step5.panneauxSPositions.Clear();
		list_CG.Clear();
		encouragementPositions.Clear();
		// Must run before the generators, because they read the waypoint arrays and resolutions it
		// assigns.
		Lancer_Chargement();
		// Root folder for the .raw tile paths built in the tile search below.
		string path = Application.dataPath;

		Point = new List<GameObject>();
		Point_Bots = new List<GameObject>();
		Point_Road = new List<GameObject>();
		Waypoint_CPT = new List<GameObject>();
		// Generate_Waypoints_Roads_Paint fills `list`, and Placement_Waypoints_Create_Road later
		// samples that same list, so these two calls must keep this order. It also creates
		// Point[0], the course start used by the tile search.
		Generate_Waypoints_Roads_Paint();
		Placement_Waypoints_CG();
		Placement_Waypoints();
		Placement_Waypoints_Create_Road();
		Placement_Waypoints_Strava();
		// Collects the existing children of each group Transform into one list per group, before
		// the placement calls at the end of Start run.
		foreach (Transform child in GO_supporters)
		{
			supporters.Add(child);
		}
		foreach (Transform child in GO_voitures_supporters)
		{
			voitures_supporters.Add(child);
		}
		foreach (Transform child in GO_bushes)
		{
			bushes.Add(child);
		}
		foreach (Transform child in GO_panneaux)
		{
			panneaux.Add(child);
		}
		foreach (Transform child in GO_panneauxS)
		{
			panneauxS.Add(child);
		}
		// One slot per tile, starting at -1. A slot holding its own index j marks tile j as
		// loaded, so a tile matched by several probes is loaded only once.
		int[] InList = new int[Detail_Career_Step5.Parcours.NB_Terrains];
		for (int i = 0; i < InList.Length; i++)
		{
			InList[i] = -1; // valeur=> not a terrain
		}
		// Each tile is a 1000 by 1000 square starting at (T_x[j], T_z[j]), and the bounds are
		// inclusive, so a probe on a shared edge matches both tiles. Nine probes are tested:
		// Point[0] itself and points 500 units away along x, along z and on the four diagonals.
		// Example: a start at (1200, 300) loads the tile at origin (1000, 0) through the centre
		// probe, and the tile at origin (0, 0) through the x - 500 probe at 700.
		for (int j = 0; j < Detail_Career_Step5.Parcours.NB_Terrains; j++) 
		{
			// Probe at Point[0] itself.
			if (Point[0].transform.position.x >= Detail_Career_Step5.Parcours.T_x[j] && Point[0].transform.position.x <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && Point[0].transform.position.z >= Detail_Career_Step5.Parcours.T_z[j] && Point[0].transform.position.z <= (Detail_Career_Step5.Parcours.T_z[j]+1000)) 
			{				
				// Scans every slot for j. Only slot j is ever set to j, so this amounts to
				// checking InList[j].
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++)
				{
					if (InList[t] == j) 
					{
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) 
				{				
					// The file is dataPath\Parcours\<ID_Race>\T_<j+1>.raw, so tiles are numbered
					// from 1, and the second argument passes the same 1-based number.
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Probe 500 units toward +z.
			if (Point[0].transform.position.x >= Detail_Career_Step5.Parcours.T_x[j] && Point[0].transform.position.x <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point[0].transform.position.z + 500) >= Detail_Career_Step5.Parcours.T_z[j] && (Point[0].transform.position.z + 500) <= (Detail_Career_Step5.Parcours.T_z[j]+1000)) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList [t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Probe 500 units toward -z.
			if (Point[0].transform.position.x >= Detail_Career_Step5.Parcours.T_x[j] && Point[0].transform.position.x <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point[0].transform.position.z - 500) <= (Detail_Career_Step5.Parcours.T_z[j]+1000) && (Point[0].transform.position.z - 500) >= Detail_Career_Step5.Parcours.T_z[j]) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList [t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Probe 500 units toward +x.
			if (Point[0].transform.position.z >= Detail_Career_Step5.Parcours.T_z[j] && Point[0].transform.position.z <= (Detail_Career_Step5.Parcours.T_z[j]+1000) && (Point[0].transform.position.x + 500 ) >= Detail_Career_Step5.Parcours.T_x[j] && (Point[0].transform.position.x + 500) <= (Detail_Career_Step5.Parcours.T_x[j]+1000)) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++)
				{
					if (InList [t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Probe 500 units toward -x.
			if (Point[0].transform.position.z >= Detail_Career_Step5.Parcours.T_z[j] && Point[0].transform.position.z <= (Detail_Career_Step5.Parcours.T_z[j]+1000) && (Point[0].transform.position.x - 500 ) <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point[0].transform.position.x - 500) >= Detail_Career_Step5.Parcours.T_x[j]) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList[t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Diagonal probe at x + 500, z - 500.
			if ((Point[0].transform.position.x + 500) >= Detail_Career_Step5.Parcours.T_x[j] && (Point [0].transform.position.x + 500) <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point[0].transform.position.z - 500 ) <= (Detail_Career_Step5.Parcours.T_z[j]+1000) && (Point[0].transform.position.z - 500) >= Detail_Career_Step5.Parcours.T_z[j]) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList[t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Diagonal probe at x + 500, z + 500.
			if ((Point[0].transform.position.x + 500) >= Detail_Career_Step5.Parcours.T_x[j] && (Point [0].transform.position.x + 500) <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point[0].transform.position.z + 500 ) >= Detail_Career_Step5.Parcours.T_z[j] && (Point[0].transform.position.z + 500) <= (Detail_Career_Step5.Parcours.T_z[j]+1000)) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) {
					if (InList[t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Diagonal probe at x - 500, z - 500.
			if ((Point[0].transform.position.x - 500) <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point [0].transform.position.x - 500) >= Detail_Career_Step5.Parcours.T_x[j] && (Point[0].transform.position.z - 500 ) <= (Detail_Career_Step5.Parcours.T_z[j]+1000) && (Point[0].transform.position.z - 500) >= Detail_Career_Step5.Parcours.T_z[j]) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList[t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
			// Diagonal probe at x - 500, z + 500.
			if ((Point[0].transform.position.x - 500) <= (Detail_Career_Step5.Parcours.T_x[j]+1000) && (Point [0].transform.position.x - 500) >= Detail_Career_Step5.Parcours.T_x[j] && (Point[0].transform.position.z + 500 ) >= Detail_Career_Step5.Parcours.T_z[j] && (Point[0].transform.position.z + 500) <= (Detail_Career_Step5.Parcours.T_z[j]+1000)) 
			{
				int InTerrain = 0;
				for (int t = 0; t < InList.Length; t++) 
				{
					if (InList [t] == j) {
						InTerrain = 1; // already a terrain	
					}
				}
				if (InTerrain == 0) {
					LoadTerrain(path + @"\Parcours" + @"\" + Detail_Career_Step5.Parcours.ID_Race + @"\T_" + (j + 1) + @".raw" , (j+1));
					InList [j] = j;
				}
			}
		}
		// Called only once the tiles and every waypoint list above are in place.
		GenerateRoads();
		PlacementBallons();
		// Runs as a coroutine, so it may still be running after Start returns and the done flag is
		// set to 1.
		StartCoroutine(Chargement_Ballons());
		PlacementCubes();
		PlacementCyclistes();
		PlacementCamions();
		PlacementBeton();
		PlacementBarrieres();
		PlacementPublic_a_deplacer();
		// Below quality 3 the supporter, car and bush groups are hidden. The placement calls after
		// this block still run in both cases.
		if (Compte.MCompte.Quality < 3) 
		{
			go_supporters_depart.SetActive (false);
			go_supporters.SetActive (false);
			go_voitures.SetActive (false);
			go_bushes.SetActive (false);			
		} 
		else 
		{
			go_supporters_depart.SetActive (true);
			go_supporters.SetActive (true);
			go_voitures.SetActive (true);
			go_bushes.SetActive (true);
		}
		PlacementBuissons ();
		PlacementPanneaux ();
		PlacementPanneauxS ();
		Chargement_Data_Done_Step5 = 1;
	}

	/// <summary>
	/// Takes four coordinate sets (course, Strava, CG and WPT) and three resolutions from
	/// Detail_Career_Step5.Parcours. The generators index the y and z arrays with the x array's
	/// indices, so each triple must have equal lengths.
	/// </summary>
	private void Lancer_Chargement ()
	{
		waypoint_x = Detail_Career_Step5.Parcours.waypoint_x;
		waypoint_z = Detail_Career_Step5.Parcours.waypoint_z;
		waypoint_y = Detail_Career_Step5.Parcours.waypoint_y;

		waypoint_STRAVA_x = Detail_Career_Step5.Parcours.waypoint_STRAVA_x;
		waypoint_STRAVA_z = Detail_Career_Step5.Parcours.waypoint_STRAVA_z;
		waypoint_STRAVA_y = Detail_Career_Step5.Parcours.waypoint_STRAVA_y;

		waypoint_CG_x = Detail_Career_Step5.Parcours.waypoint_CG_x;
		waypoint_CG_z = Detail_Career_Step5.Parcours.waypoint_CG_z;
		waypoint_CG_y = Detail_Career_Step5.Parcours.waypoint_CG_y;

		waypoint_WPT_x = Detail_Career_Step5.Parcours.waypoint_WPT_x;
		waypoint_WPT_z = Detail_Career_Step5.Parcours.waypoint_WPT_z;
		waypoint_WPT_y = Detail_Career_Step5.Parcours.waypoint_WPT_y;

		xRes = Detail_Career_Step5.Parcours.xRes;
		zRes = Detail_Career_Step5.Parcours.zRes;
		yRes = Detail_Career_Step5.Parcours.yRes;
	}
	/// <summary>
	/// Appends the raw course waypoints to `list`, builds an open curve through them and drops a
	/// hidden trigger sphere tagged Check_Object every 15 units. Example: a 50 unit path gets
	/// spheres at 0, 15, 30 and 45. Adding 40 to x only turns each unit sphere into a 41 by 1 by 1
	/// shape, long along its x axis.
	/// </summary>
	private void Generate_Waypoints_Roads_Paint ()
	{ 
		Vector3 newSize = new Vector3(40f, 0f, 0f);
		dstTravelled = 0;

		for (int y = 0; y < waypoint_x.Length; y++) 
		{			
			list.Add(new Vector3((float)waypoint_x[y], (float)waypoint_y[y] , (float)waypoint_z[y]));			
		} 
		// false makes the curve open, and PathSpace.xyz keeps each waypoint's height.
		bezierpath = new BezierPath(list, false, PathSpace.xyz);
		// In the PathCreation library the last two arguments are the maximum angle error and the
		// minimum vertex spacing. The spacing is 0 here because dstTravelled was just reset.
		path = new VertexPath(bezierpath, T, 0.3f, dstTravelled);
		int i = 0;
		while (dstTravelled < path.length) 
		{
			Point.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
			Point[i].transform.position = path.GetPointAtDistance(dstTravelled, end);
			Point[i].transform.localScale += newSize;
			Point[i].tag = "Check_Object";
			// The renderer is off but the collider stays as a trigger, so these points register
			// contacts without being seen or blocking anything.
			Point[i].GetComponent<MeshRenderer>().enabled = false;
			Point[i].GetComponent<SphereCollider>().isTrigger = true;
			Point[i].transform.SetParent(Waypoints_Road_Paint.transform);
			dstTravelled += 15f;
			i++;
		}
	}

	/// <summary>
	/// Samples one course curve three ways: every unit between 10 and length - 1 into points_Vect3,
	/// numbered trigger spheres every unit between 10 and 1000 under Waypoints, and bot spheres
	/// every unit below 30. The curve uses the course waypoints raised by 0.02 and is also handed
	/// to the scene's Path object.
	/// </summary>
	private void Placement_Waypoints ()
	{ 
		Vector3 newSize = new Vector3(5f, 0f, 0f);
		dstTravelled = 0;
		int md = 0;
		int md_2 = 1;
		Waypoint_CPT.Clear ();
		list_WPT.Clear(); 
		for (int y = 0; y < waypoint_x.Length; y++) 
		{			
			// The 0.02 lift places this curve slightly above the one built from `list`.
			list_WPT.Add(new Vector3((float)waypoint_x[y], (float)waypoint_y[y] + 0.02f, (float)waypoint_z[y]));
		} 
		bezierpath = new BezierPath(list_WPT, false, PathSpace.xyz);
		path = new VertexPath(bezierpath, T, 0.3f, dstTravelled);
		// The riders follow this curve: it is the path of the scene's "Path" object.
		GameObject.Find("Path").GetComponent<PathCreator>().bezierPath = bezierpath;

		List<Vector3> list_points = new List<Vector3> ();
		// Example: a 25.4 unit path keeps distances 11 to 24, which is 14 points. Distance 10 and
		// the last stretch past length - 1 are skipped.
		while (dstTravelled < path.length) 
		{			
			if (dstTravelled > 10 && dstTravelled < path.length - 1) {
				Vector3 p_Gen_Scene = new Vector3 ();
				p_Gen_Scene = path.GetPointAtDistance (dstTravelled, end);
				list_points.Add (p_Gen_Scene);
			}
			dstTravelled ++;
		}
		dstTravelled = 0;
		// Spheres are named 1, 2, 3 and so on in path order through md_2. On a path of 1000 units
		// or more, distances 11 to 999 give 989 spheres.
		while (dstTravelled < path.length) {
			if (dstTravelled > 10 && dstTravelled < 1000)	{
				Waypoint_CPT.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
				Waypoint_CPT[md].transform.position = path.GetPointAtDistance(dstTravelled, end);
				Waypoint_CPT[md].transform.localScale += newSize;
				Waypoint_CPT[md].tag = "Waypoint";
				Waypoint_CPT[md].GetComponent<MeshRenderer>().enabled = false;
				Waypoint_CPT[md].transform.SetParent(Waypoints.transform);
				// A kinematic body without gravity stays in place. Unity raises trigger contacts
				// only when at least one of the two objects has a Rigidbody, and this supplies it.
				Waypoint_CPT[md].AddComponent<Rigidbody>();
				Waypoint_CPT[md].GetComponent<Rigidbody>().isKinematic = true;
				Waypoint_CPT[md].GetComponent<Rigidbody>().useGravity = false;
				Waypoint_CPT[md].GetComponent<SphereCollider>().isTrigger = true;
				Waypoint_CPT[md].gameObject.name = md_2.ToString ();
				md ++;
				md_2++;
			}
			dstTravelled ++;
		}


		dstTravelled = 0;
		md = 0;
		// Distances 0 to 29 give 30 spheres when the path is longer than 30. They share the
		// Check_Object tag and parent with the road paint points. The loop keeps running up to
		// path.length but adds nothing more.
		while (dstTravelled < path.length) 
		{
			if (dstTravelled < 30) 
			{
				Point_Bots.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
				Point_Bots[md].transform.position = path.GetPointAtDistance(dstTravelled, end);
				Point_Bots[md].transform.localScale += newSize;
				Point_Bots[md].tag = "Check_Object";
				Point_Bots[md].GetComponent<MeshRenderer>().enabled = false;
				Point_Bots[md].GetComponent<SphereCollider>().isTrigger = true;
				Point_Bots[md].transform.SetParent(Waypoints_Road_Paint.transform);
				md ++;
			}
			dstTravelled ++;
		}

		// The array is sized to hold both the 1 unit samples and the children of Waypoints, and it
		// is filled from the children of Waypoints.
		Detail_Career_Step5.points = new Transform[Math.Max(list_points.Count, Waypoints.transform.childCount)];
		// When list_points is longer than the child count, the slots after the last child stay
		// null.
		for (int mt = 0; mt < Waypoints.transform.childCount; mt++) 
		{
			// The children are the Waypoint spheres just created, in creation order, plus anything
			// already under Waypoints.
			Detail_Career_Step5.points [mt] = Waypoints.transform.GetChild (mt);
		}
		// Copied point by point, so points_Vect3 matches list_points in length and order.
		Detail_Career_Step5.points_Vect3 = new Vector3[list_points.Count];
		for (int mt_2 = 0; mt_2 < Detail_Career_Step5.points_Vect3.Length; mt_2++) 
		{
			Detail_Career_Step5.points_Vect3 [mt_2] = list_points [mt_2];
		}
	}

	/// <summary>
	/// Resamples the same `list` as the road paint points, every 10 units, and appends each
	/// position to NewlistWaypoint. These spheres are named toto and get no parent. Example: a 35
	/// unit path gives points at 0, 10, 20 and 30.
	/// </summary>
	private void Placement_Waypoints_Create_Road ()
	{ 
		Vector3 newSize = new Vector3(7f, 0f, 0f);
		dstTravelled = 0;
		int md = 0;

		// Relies on `list` already holding the course waypoints from
		// Generate_Waypoints_Roads_Paint.
		bezierpath = new BezierPath(list, false, PathSpace.xyz);
		path = new VertexPath(bezierpath, T, 0.3f, dstTravelled);
		while (dstTravelled < path.length) 
		{
			Point_Road.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
			Point_Road[md].transform.position = path.GetPointAtDistance(dstTravelled, end);
			Point_Road[md].transform.localScale += newSize;
			Point_Road[md].gameObject.name = "toto";
			Point_Road[md].GetComponent<MeshRenderer>().enabled = false;
			Point_Road[md].GetComponent<SphereCollider>().isTrigger = true;
			NewlistWaypoint.Add(Point_Road[md].transform.position);

			dstTravelled += 10f;
			md++;
		}
	}
	/// <summary>
	/// Only stores the CG waypoints, lifted by 0.04, in list_CG. It creates no objects and no
	/// curve, and Start clears list_CG before calling it.
	/// </summary>
	private void Placement_Waypoints_CG ()
	{
		for (int y = 0; y < waypoint_CG_x.Length; y++) 
		{			
			list_CG.Add(new Vector3((float)waypoint_CG_x[y], (float)waypoint_CG_y[y] + 0.04f, (float)waypoint_CG_z[y]));
		} 
	}

	/// <summary>
	/// Places one hidden trigger sphere at each Strava waypoint, with no curve between them, lifted
	/// by 0.04 and named 1 to n in input order. list_STRAVA is cleared first, so repeated calls do
	/// not duplicate its entries.
	/// </summary>
	private void Placement_Waypoints_Strava() 
	{
		list_STRAVA.Clear ();
		Vector3 newSize = new Vector3(7f, 0f, 0f);
		int md_2 = 1;
		for (int y = 0; y < waypoint_STRAVA_x.Length; y++) 
		{			
			list_STRAVA.Add(new Vector3((float)waypoint_STRAVA_x[y], (float)waypoint_STRAVA_y[y] + 0.04f, (float)waypoint_STRAVA_z[y]));
		} 
		for (int i = 0; i < list_STRAVA.Count(); i++) {
			GameObject go_S = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			Vector3 list_S = list_STRAVA[i];
			go_S.transform.position = list_S;
			go_S.transform.localScale += newSize;
			go_S.transform.SetParent(Waypoints_Strava.transform);
			go_S.tag = "Waypoint_Strava";
			go_S.GetComponent<MeshRenderer>().enabled = false;
			// A kinematic body, as on the numbered course waypoints, so trigger contacts fire
			// without physics moving the sphere.
			go_S.AddComponent<Rigidbody>();
			go_S.GetComponent<Rigidbody>().isKinematic = true;
			go_S.GetComponent<Rigidbody>().useGravity = false;
			go_S.GetComponent<SphereCollider>().isTrigger = true;
			go_S.gameObject.name = md_2.ToString ();
			md_2 ++;
		}
	}
}
