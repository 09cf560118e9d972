/*
 * Runs the rider's side of a career race stage in Unity. Start resets the per-race state:
 * rankings, sprint and climb tables, terrain slots, sample lists and graphs. Many of these are
 * static, so they outlive the scene unless cleared here. Start then draws the altitude profile,
 * sets the trainer's rider weight and first slope through ANTConnectionManager, and runs the
 * peloton, bot, stage, leader, strategy and jersey setup in a fixed order. Update reads the keys:
 * the arrows set how hard the rider's team rides and announce it, and Tab shows the scoreboard.
 * OnGUI takes screenshots and toggles the FPS counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Xml.XPath;
using PathCreation;
using UnityEngine.Networking;


public partial class Detail_Career_Step5 : MonoBehaviour
{
	/// <summary>
	/// Sprite of the rider's marker on the profile (ShowPoint series 1).
	/// </summary>
	[SerializeField]
	private Sprite circleSprite;

	/// <summary>
	/// Sprite of the peloton's marker on the profile (any ShowPoint series other than 1).
	/// </summary>
	[SerializeField]
	private Sprite circleSprite_Peloton;

	[SerializeField]
	private Sprite circleSprite_Green;

	[SerializeField]
	private Sprite circleSprite_Pd;

	/// <summary>
	/// Panel in which ShowGraph and ShowPoint place their segments and circles through
	/// Graphe_Profil.
	/// </summary>
	public RectTransform graphContainer;
	private int position_graphe_race_HT;
	private int position_graphe_race_PELOTON;
	/// <summary>
	/// Amount taken from every profile altitude when the lowest one is above 0, e.g. altitudes 120,
	/// 180, 150 give min1 = 120 and a profile of 0, 60, 30. At most one of min1 and min2 is
	/// non-zero.
	/// </summary>
	private float min1;
	/// <summary>
	/// Amount added to every profile altitude when the lowest one is below 0, e.g. -20, 40 give
	/// min2 = 20 and a profile of 0, 60.
	/// </summary>
	private float min2;
	// The stage profile (altitudes shifted to start at 0), its drawn segments, and the rider's (HT)
	// and the peloton's points on it. List_Graph holds the rider's power, one value a second.
	List<float> List_Graph1 = new List<float>();
	List<GameObject> List_Connection = new List<GameObject>();
	List<GameObject> List_Circle_HT = new List<GameObject>();
	List<GameObject> List_Circle_PELOTON = new List<GameObject>();
	/// <summary>
	/// Start fills it with 180 zeros, three minutes at one value a second, so the power graph has
	/// its full width from the start.
	/// </summary>
	public static List<float> List_Graph = new List<float>();

	public GameObject Container_Annonce;
	public TextMeshProUGUI Annonce1;
	public TextMeshProUGUI Annonce2;
	public TextMeshProUGUI Annonce3;
	// Announcements waiting or on screen, and the seconds each has left once shown.
	static List<string> List_Annonces = new List<string>();
	static List<float> Timer_Annonces = new List<float>();

	public GameObject Container_Info_PD_Green_Jersey;
	public TextMeshProUGUI PD1_Info;
	public TextMeshProUGUI PD2_Info;
	public TextMeshProUGUI PD3_Info;
	public TextMeshProUGUI Green1_Info;
	public TextMeshProUGUI Green2_Info;
	public TextMeshProUGUI Green3_Info;

	public GameObject Container_Ecarts;
	public TextMeshProUGUI Ecart1;
	public TextMeshProUGUI Ecart2;
	public TextMeshProUGUI Ecart3;
	public TextMeshProUGUI Ecart4;
	public TextMeshProUGUI Ecart5;
	public TextMeshProUGUI Ecart6;
	public TextMeshProUGUI Ecart7;
	public TextMeshProUGUI Ecart8;
	public TextMeshProUGUI Ecart9;
	public TextMeshProUGUI Ecart10;

	public static Transform[] points;
	public static Vector3[] points_Vect3;

	private float Old_Timer_game = 0;
	private float Timer_save_Strava_file;
	// GPX samples of the rider, and the positions XYtoUTM converts each second.
	public static List<Strava_Upload> strava = new List<Strava_Upload>();
	List<Strava_Upload> cp_strava_Cyclist = new List<Strava_Upload>();
	/// <summary>
	/// Taken when the component is created, in UTC; Start does not reset it.
	/// </summary>
	DateTime debut_course = DateTime.UtcNow;
	// The rider's power, W/kg, heart rate and cadence, one sample a second.
	public static List<int> Pmoy = new List<int>();
	public static List<int> HRmoy = new List<int>();
	public static List<int> CADmoy = new List<int>();
	public static List<float> WKgmoy = new List<float>();

	public static Serialize_Parcours Parcours;

	public static float Vitesse_Cyclist, distanceTravelled_Cyclist;

	public static int Ligne_D_Passee_Climb_Cyclist, Ligne_F_Passee_Climb_Cyclist, num_segment_Cyclist, waypoinIndex_Cyclist;
	public static int num_segment_Strava_Cyclist, save_num_segment_Cyclist, Course_Terminee_Cyclist, Statut_Cyclist_HT, Team_Roule_Cyclist;
	private int cpt_cp5S, cpt_cp15S, cpt_cp30S, cpt_cp1, cpt_cp2, cpt_cp5, cpt_cp10, cpt_cp20, cpt_cp30, cpt_cp60;
	/// <summary>
	/// consigne_team_ht is the team instruction: -1 means none, and 0 to 11 ask for 80% to 135% FTP
	/// in 5% steps (80 + 5 × level). demande_rouler_team_ht is 1 while the team is asked to ride.
	/// </summary>
	private int CP1S_Day, consigne_team_ht, demande_rouler_team_ht;
	// The rider's last 2, 5, 10 and 20 minutes of power, one value a second (cpt_cp* count them).
	int[] CP2_Day = new int[120], CP5_Day = new int[300], CP10_Day = new int[600], CP20_Day = new int[1200];
	/// <summary>
	/// Only logged in Start.
	/// </summary>
	public static int ftp_partie;
	private int Timing_Fin;
	/// <summary>
	/// Applied to Time.timeScale in Start; 1 is normal speed.
	/// </summary>
	int TimeScale = 1;
	public static double Distance_Parcourue_Cyclist;
	public static EndOfPathInstruction endOfPathInstruction;
	public static int Points_gagnes;
	float aide_aspiration = 0;
	float valeur_a_atteindre_aspiration;
	int Aspiration = 0;
	int id_bot_aspi;

	int cacher_voiture;
	public static int diff_plat, diff_punch, diff_montagne;
	public static int ajout_plat_classic, ajout_punch_classic, ajout_mountain_classic, ajout_plat_stage, ajout_punch_stage, ajout_mountain_stage;
	private object current_bump;
	private int bump_ajout;
	public static int min_waypoint, max_waypoint, destruction_waypoint, old_max_waypoint;
	public static float speed_bot_max_waypoint;
	public static double[] pourcent, altitude, longitude, lattitude;
	public static int[] Fin_Der_Cote;
	public static int[] type_segment;
	public static int Type_Etape;
	public static double lat, lon, ALTI;
	public static string hemisphere;
	public static int utm_zone;
	public static double waypt_x, waypt_z;
	public static int nb_Segment, Difficulte, Nb_Points, Multiplicateur_Points, ID_Course;
	public static string Nom_Climb;
	public static int Circuit, Nb_tour;
	public static double Distance_Totale, D_Plus, Distance_Off;

	public static int index_g1, index_g2, index_g3, index_pd1, index_pd2, index_pd3;
	// Finish times (0 = not finished; 0..93 bots, 94 the rider) and the ten first riders over each
	// sprint (G) and climb (PD) line (-1 = empty place).
	public static float[] Classement_Etape = new float[95];
	public static int[] Classement_G1 = new int[10], Classement_G2 = new int[10], Classement_G3 = new int[10];
	public static int[] Classement_PD1 = new int[10], Classement_PD2 = new int[10], Classement_PD3 = new int[10];
	/// <summary>
	/// Reset to 0 in Start.
	/// </summary>
	int affichage_pd1, affichage_pd2, affichage_pd3, affichage_g1, affichage_g2, affichage_g3;

	public GameObject Ter;
	int HMR;
	public TerrainLayer t1;
	public TerrainLayer t2;
	public TerrainLayer t3;
	public TerrainLayer t4;
	public TerrainLayer t5;
	public TerrainLayer t6;
	public TerrainLayer t7;
	public GameObject Trees, Arbres_1, Arbres_2, Arbres_3;

	// Tile name held by each of the 12 terrain templates ("" = free), and the tiles built.
	public static string[] Copy_Terrain = new string[12];
	public static List<Gen_Terrain> List_Gen_Terrain = new List<Gen_Terrain>();
	public Terrain ExampleTerrain, Copy_T1, Copy_T2, Copy_T3, Copy_T4, Copy_T5, Copy_T6, Copy_T7, Copy_T8, Copy_T9, Copy_T10, Copy_T11, Copy_T12;

	/// <summary>
	/// Start sets these again to the same values.
	/// </summary>
	int compteur_route = 1, compteur_waypoints = 990, fin_creation_waypoints = 0, decompte_Timing_Arret_Pedalage_HT, arret_creation_route;

	public GameObject Waypoints;
	public Text Speed_text;
	public Text Distance_text;
	public Text Pente_text;
	public Text Next_Pente_text;
	public Text Longueur_Segment_Text;
	public Text Longueur_Segment_Next_Text;
	public Text Alerte_Text;
	public Text Alerte_DS_Text;
	public Text Timer_Text;
	string Heures_Text, Minutes_Text, Secondes_Text;
	public Text Aspi_Text;
	public Text Power_Text;
	public Text PowerMoy_Text;
	public Text WKgMoy_Text;
	public Text Tour_Text;
	public Text Crevaison_Text;
	public Text Wkg_Text;
	public Text Distance_Totale_Parcours;
	public Text Nom_HT;
	public GameObject Panneau_DS;
	public Text Hour_Text;
	public Text Vmoy_Text;
	public Text Hr_Text;
	public Text Hr_moy_Text;
	public Text Cad_moy_Text;
	public Text Cad_Text;
	public Text PointScore;
	public Text Points_Totaux;

	int Time_PointScore, points_temp;

	public GameObject img_ftp;
	public Text fpsText;
	/// <summary>
	/// Smoothed frame time behind the FPS display; it starts at 0 and changes only while the
	/// counter is shown.
	/// </summary>
	float deltaT = 0.0f;
	/// <summary>
	/// 1 while the FPS counter is shown; the F key in OnGUI toggles it.
	/// </summary>
	int state_key_fps = 0;

	public TextMeshProUGUI affichage_nom_race;
	[SerializeField]
	private GameObject scoreboard;
	/// <summary>
	/// Scoreboard view, 0 to 2, advanced each time Tab is released and wrapped back to 0 after 2.
	/// </summary>
	public static int type_scoreboard;

	public Slider slider_bot1_forme;
	public Slider slider_bot1_lactique;
	public Slider slider_bot2_forme;
	public Slider slider_bot2_lactique;
	public Slider slider_bot3_forme;
	public Slider slider_bot3_lactique;
	public Slider slider_bot4_forme;
	public Slider slider_bot4_lactique;

	public TextMeshProUGUI bot1_name;
	public TextMeshProUGUI bot2_name;
	public TextMeshProUGUI bot3_name;
	public TextMeshProUGUI bot4_name;

	[SerializeField]
	private Sprite attack_sprite;

	[SerializeField]
	private Sprite peloton_sprite;

	[SerializeField]
	private Sprite relaiht_sprite;

	[SerializeField]
	private GameObject img_bot1;
	[SerializeField]
	private GameObject img_bot2;
	[SerializeField]
	private GameObject img_bot3;
	[SerializeField]
	private GameObject img_bot4;
	public float Enlever_Relayeur_;
	public int Set_lactique_;

	List<GameObject> List_Ballon = new List<GameObject>();
	List<GameObject> List_Cubes = new List<GameObject>();
	int NB_GROUP = 0;
	/// <summary>
	/// When Chargement_data is 1, Start launches the WaitOneFrame coroutine.
	/// </summary>
	public static int Chargement_data, num_bot_relai, Nb_tour_Relayeur;
	/// <summary>
	/// Names by rider index: 0 to 93 are bots and 94 is the rider, whose account pseudo Start
	/// writes there.
	/// </summary>
	public static string[] Nom_Coureurs = new string[95];
	public static List<Data_Teams> List_Data_TEAMS = new List<Data_Teams>();
	// The peloton's relay riders, the breakaway groups, the bots out of the peloton, the free
	// places in the peloton and the team-mates riding in front of the rider.
	public static List<Relai_Peloton> List_Group_Relai_Peloton = new List<Relai_Peloton>();
	List<Group_Echap> List_Group_Echapes = new List<Group_Echap>();
	List<int> Listing_hors_grp = new List<int>();
	List<Place_Dispo_Peloton> List_PDP = new List<Place_Dispo_Peloton>();
	List<Aide_Relai_HT> List_Aide_Relai_HT = new List<Aide_Relai_HT>();
	int Peloton_Z;
	private float Distance_Parcourue_Preums;
	public static float Preums;

	/// <summary>
	/// Start sets this to 94, every bot in the peloton.
	/// </summary>
	int nb_bots_peloton;
	public static int Vainqueur_sprint;

	private int numeroLeader;
	// Sorted copies of the general times (ascending) and sprint and climb points (descending).
	float[] floatab = new float[95];
	int[] floatab_G = new int[95], floatab_PD = new int[95];
	public GameObject Bot0, Bot1, Bot2, Bot3, Bot4, Bot5, Bot6, Bot7, Bot8, Bot9, Bot10;
	public GameObject Bot11, Bot12, Bot13, Bot14, Bot15, Bot16, Bot17, Bot18, Bot19, Bot20;
	public GameObject Bot21, Bot22, Bot23, Bot24, Bot25, Bot26, Bot27, Bot28, Bot29, Bot30;
	public GameObject Bot31, Bot32, Bot33, Bot34, Bot35, Bot36, Bot37, Bot38, Bot39, Bot40;
	public GameObject Bot41, Bot42, Bot43, Bot44, Bot45, Bot46, Bot47, Bot48, Bot49, Bot50;
	public GameObject Bot51, Bot52, Bot53, Bot54, Bot55, Bot56, Bot57, Bot58, Bot59, Bot60;
	public GameObject Bot61, Bot62, Bot63, Bot64, Bot65, Bot66, Bot67, Bot68, Bot69, Bot70;
	public GameObject Bot71, Bot72, Bot73, Bot74, Bot75, Bot76, Bot77, Bot78, Bot79, Bot80;
	public GameObject Bot81, Bot82, Bot83, Bot84, Bot85, Bot86, Bot87, Bot88, Bot89;

	public Material Material_Yellow;
	public Material Material_Green;
	public Material Material_PD;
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
	public Material Cuissard_Black, Cuissard_White;

	public GameObject Ballon, Voiture_DS_1, Car_Team_1;
	public static int pop_ballon;
	public Text Dothesprint;
	public TextMeshPro[] messagePool;  // Tableau d'objets TextMeshPro
	private int prochainEncouragementIndex = 0;  // Index pour tracker l'objet TextMeshPro actuel
	// Waypoints ahead of a spot at which its encouragements are painted: the 40 messages span 120
	// points back from the spot, so they are laid out before the rider sees them.
	private float anticipation_encouragement = 300f;

	public Transform GO_supporters;
	private int init_supporters;
	public GameObject go_supporters;
	public Transform GO_bushes;
	private int init_bushes;
	public GameObject go_bushes;
	public Transform GO_voituresS;
	private int init_voituresS;
	public GameObject go_voituresS;
	public Transform GO_panneaux;
	private int init_panneaux;
	public GameObject go_panneaux;
	public Transform GO_panneauxS;
	private int init_panneauxS;
	public GameObject go_panneauxS;

	public Transform GO_panneaux_infos_sprint;
	public Transform GO_panneaux_infos_montagne;
	int Aff_voit = 0;
	public GameObject Car_Team_2;
	public GameObject Car_Team_3;
	public GameObject Car_Team_4;
	public GameObject Car_Team_5;
	public GameObject Car_Team_6;
	public GameObject Car_Team_7;
	public GameObject Car_Team_8;
	public GameObject Car_Team_9;
	public GameObject Car_Team_10;
	public GameObject Car_Team_11;
	public GameObject Car_Team_12;
	public GameObject Car_Team_13;
	public GameObject Car_Team_14;
	public GameObject Car_Team_15;
	public GameObject Car_Team_16;
	public GameObject Car_Team_17;
	public GameObject Car_Team_18;

	// Start is called before the first frame update
	void Start()
	{
		// Time.deltaTime, and so the FPS smoothing, follows this global scale.
		Time.timeScale = TimeScale;
		Vitesse_Cyclist = 0;
		Vmoy_Text.text = "-";
		consigne_team_ht = -1;
		demande_rouler_team_ht = 0;
		waypoinIndex_Cyclist = 0;
		Old_Timer_game = 0;
		Ligne_D_Passee_Climb_Cyclist = 0;
		Ligne_F_Passee_Climb_Cyclist = 0;
		Distance_Parcourue_Cyclist = 0;
		Course_Terminee_Cyclist = 0;
		distanceTravelled_Cyclist = 0;
		Statut_Cyclist_HT = 0;
		Team_Roule_Cyclist = 0;
		Timer_save_Strava_file = 0;
		Timing_Fin = 5;
		num_segment_Cyclist = 0;
		Points_gagnes = 0; Time_PointScore = 0; points_temp = 0;
		PointScore.text = "";
		Aspi_Text.text = "";
		aide_aspiration = 0;
		Aspiration = 0;
		Vainqueur_sprint = 0;
		Distance_Parcourue_Preums = 0;
		// -1 until Preums is set elsewhere.
		Preums = -1;
		HMR = 513;
		compteur_route = 1;
		compteur_waypoints = 990;
		fin_creation_waypoints = 0;
		old_max_waypoint = 0;
		Aff_voit = 0;

		min_waypoint = 0; max_waypoint = 0; decompte_Timing_Arret_Pedalage_HT = 0; arret_creation_route = 0;
		destruction_waypoint = 1;
		type_scoreboard = 0;

		// 0 means not finished, so every rider starts without a finish time.
		for (int i = 0; i < 95; i++)
		{
			Classement_Etape[i] = 0;
		}

		// -1 marks an empty place in each ranking of ten.
		for (int i = 0; i < 10; i++)
		{
			Classement_G1[i] = -1;
			Classement_G2[i] = -1;
			Classement_G3[i] = -1;
			Classement_PD1[i] = -1;
			Classement_PD2[i] = -1;
			Classement_PD3[i] = -1;
		}

		index_g1 = 0; index_g2 = 0; index_g3 = 0;
		index_pd1 = 0; index_pd2 = 0; index_pd3 = 0;

		affichage_pd1 = 0; affichage_pd2 = 0; affichage_pd3 = 0;
		affichage_g1 = 0; affichage_g2 = 0; affichage_g3 = 0;

		// An empty name marks a terrain template as free, so all 12 start free.
		for (int i = 0; i < 12; i++)
		{
			Copy_Terrain[i] = "";
		}

		UnityEngine.Debug.Log("FTP de la partie : " + ftp_partie);
		img_bot1.SetActive(false);
		img_bot2.SetActive(false);
		img_bot3.SetActive(false);
		img_bot4.SetActive(false);
		// Keeps the screen on during a ride with no touch input.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// These static sample lists would otherwise still hold the previous race's samples.
		Pmoy.Clear();
		HRmoy.Clear();
		CADmoy.Clear();
		WKgmoy.Clear();
		cp_strava_Cyclist.Clear();
		strava.Clear();

		init_CP();
		List_Graph.Clear();
		List_Graph1.Clear();
		List_Circle_HT.Clear();
		List_Circle_PELOTON.Clear();
		List_Connection.Clear();
		min1 = 0; min2 = 0;
		List_Annonces.Clear();
		Timer_Annonces.Clear();
		Nb_tour_Relayeur = 0;

		// All bots, indices 0 to 93, start in the peloton.
		nb_bots_peloton = 94;
		List_Group_Echapes.Clear();
		Listing_hors_grp.Clear();
		List_Group_Relai_Peloton.Clear();
		List_PDP.Clear();
		List_Aide_Relai_HT.Clear();
		NB_GROUP = 0;
		List_Analyse_Stage.Clear();

		// Both panels stay hidden until there is something to show.
		Container_Annonce.SetActive(false);
		Container_Ecarts.SetActive(false);

		// New lists, not cleared ones, so anything still holding the old lists keeps them
		// unchanged.
		List_Ballon = new List<GameObject>();
		List_Cubes = new List<GameObject>();

		pop_ballon = 0;
		Dothesprint.text = "";

		// Graph
		for (int i = 0; i < 180; i++)
		{
			// 180 zeros, three minutes at one value a second.
			List_Graph.Add(0);
		}

		for (int i = 0; i < 18; i++)
		{
			List_WPT_CARS[i] = 0;
		}

		// On rempli la liste avec les points d'altitude. Pour l'afficher
		for (int i = 0; i < altitude.Length; i++)
		{
			// The cast drops the decimals, e.g. 152.7 becomes 152. ShowPoint truncates the same
			// way, so its markers sit on the drawn line.
			List_Graph1.Add((int)altitude[i]);
		}

		// (on ajoute la valeur absolu du min dans la liste)

		// On récupère la valeur min
		if (List_Graph1.Min() > 0)
		{
			// The minimum is positive here, so Abs leaves it unchanged.
			min1 = Mathf.Abs(List_Graph1.Min());

			// POour chaque valeur de la liste
			for (int i = 0; i < List_Graph1.Count; i++)
			{
				List_Graph1[i] = List_Graph1[i] - min1;
			}
		}
		// Runs after any shift above, which leaves a minimum of 0. So this branch only fires when
		// the original minimum was negative.
		if (List_Graph1.Min() < 0)
		{
			min2 = Mathf.Abs(List_Graph1.Min());

			// POour chaque valeur de la liste
			for (int i = 0; i < List_Graph1.Count; i++)
			{
				List_Graph1[i] = List_Graph1[i] + min2;
			}
		}
		// Drawn once. Its segments are kept in List_Connection.
		ShowGraph(List_Graph1);

		// Index 94 is the rider in every 95-entry table.
		Nom_Coureurs[94] = Compte.MCompte.Pseudo;

		// Falls back to a weight of 70 when the account's weight is 0.
		if (Compte.MCompte.Poids_Cycliste != 0)
		{
			ANTConnectionManager.Instance.fec.SetTrainerUserConfiguration(8f, Compte.MCompte.Poids_Cycliste);
		}
		else
		{
			ANTConnectionManager.Instance.fec.SetTrainerUserConfiguration(8f, 70f);
		}
		// num_segment_Cyclist was just set to 0, so the trainer starts on the first segment's
		// slope. pourcent needs at least one entry.
		ANTConnectionManager.Instance.fec.SetTrainerSlope(pourcent[num_segment_Cyclist]);

		// The setup runs in this order: numeroLeader is read after the stage analysis and before
		// the team strategy loads, and the jerseys and the bot panel are refreshed last.
		Chargement_Placement_Peloton();
		Init_Data_Bots();
		Analyse_Data_Stage();
		numeroLeader = Quel_Num_Est_Leader();
		Chargement_Stratégie_Equipe();
		MAJ_des_maillots();
		MAJ_Info_Bots_HT();

		init_supporters = 0; init_bushes = 0; init_voituresS = 0; init_panneaux = 0; init_panneauxS = 0;

		// Each direct child of the two sign containers goes into its list, in hierarchy order.
		foreach (Transform child in GO_panneaux_infos_sprint)
		{
			panneaux_infos_sprint.Add(child);
		}
		foreach (Transform child in GO_panneaux_infos_montagne)
		{
			panneaux_infos_montagne.Add(child);
		}
		affichage_nom_race.text = Menu_Connexion_MT_Career.NAME_RACE + " - " + Menu_Connexion_MT_Career.NAME_ETAPE;

		// Only when a load is flagged does the short-delay coroutine run.
		if (Chargement_data == 1)
		{
			StartCoroutine(WaitOneFrame(.1f));
		}
	}

    // Update is called once per frame
    void Update()
    {
		// Moves deltaT 10% of the way toward each new frame time. E.g. deltaT 0.02 s and a 0.03 s
		// frame give 0.021 s, about 47.6 fps, shown as 48. The first frame starts from 0, so the
		// number starts high and then settles.
		if (state_key_fps == 1)
        {
			deltaT += (Time.deltaTime - deltaT) * 0.1f;
			float currentFPS = 1.0f / deltaT;
			fpsText.text = Mathf.Ceil(currentFPS).ToString();
		}

		// Up jumps straight to the top level, 11 (135% FTP), unless the team is already asked to
		// ride.
		if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (demande_rouler_team_ht != 1)
            {
				demande_rouler_team_ht = 1;
				consigne_team_ht = 11;
				Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 135% FTP ");
			}
		}

		// Down cancels any instruction. The announcement only comes when an instruction was
		// active.
		if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
		{
			if (consigne_team_ht != -1)
            {
				consigne_team_ht = -1;
				demande_rouler_team_ht = 0;
				Add_Annonce(Compte.MCompte.Pseudo + " asked his team to stop to run");
			}
		}

		// Left lowers the level by one. Going from 0 to -1 ends the request. Pressing again at -1
		// clamps back to -1 without an announcement, and the switch has no case for -1.
		if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
		{
			consigne_team_ht--;
			if (consigne_team_ht == -1 && demande_rouler_team_ht == 1)
            {
				demande_rouler_team_ht = 0;
				Add_Annonce(Compte.MCompte.Pseudo + " asked his team to stop to run");
			}
			if (consigne_team_ht < -1) { consigne_team_ht = -1; }
			else
            {
				switch (consigne_team_ht)
                {
					case 0:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 80% FTP ");
						break;
					case 1:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 85% FTP ");
						break;
					case 2:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 90% FTP ");
						break;
					case 3:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 95% FTP ");
						break;
					case 4:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 100% FTP ");
						break;
					case 5:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 105% FTP ");
						break;
					case 6:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 110% FTP ");
						break;
					case 7:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 115% FTP ");
						break;
					case 8:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 120% FTP ");
						break;
					case 9:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 125% FTP ");
						break;
					case 10:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 130% FTP ");
						break;
					case 11:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 135% FTP ");
						break;
				}
            }
		}

		// Right always marks the team as asked and raises the level by one, e.g. from -1 to 0 (80%
		// FTP). At 11 it stays at 11 with no repeated announcement.
		if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
		{
			demande_rouler_team_ht = 1;
			consigne_team_ht++;
			if (consigne_team_ht > 11) { consigne_team_ht = 11; }
			else
            {
				switch (consigne_team_ht)
                {
					case 0:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 80% FTP ");
						break;
					case 1:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 85% FTP ");
						break;
					case 2:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 90% FTP ");
						break;
					case 3:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 95% FTP ");
						break;
					case 4:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 100% FTP ");
						break;
					case 5:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 105% FTP ");
						break;
					case 6:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 110% FTP ");
						break;
					case 7:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 115% FTP ");
						break;
					case 8:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 120% FTP ");
						break;
					case 9:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 125% FTP ");
						break;
					case 10:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 130% FTP ");
						break;
					case 11:
						Add_Annonce(Compte.MCompte.Pseudo + " asked his team to run at 135% FTP ");
						break;
				}
            }
		}

		// The early return skips the key-up check in the frame Tab is pressed.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Tab))
        {
			scoreboard.SetActive(true);
			return;
        }

		// Releasing Tab hides the scoreboard and moves to the next view: 0, 1, 2, then 0.
		if (UnityEngine.Input.GetKeyUp(KeyCode.Tab))
        {
			scoreboard.SetActive(false);
			type_scoreboard++;
			if (type_scoreboard > 2) { type_scoreboard = 0; }
		}
    }

    private void OnGUI()
    {
		// Matches a key-down event for I.
		if (Event.current.Equals(Event.KeyboardEvent(KeyCode.I.ToString())))
		{
			// Screenshots go to the ScreenShot folder of the game's data folder, created if missing.
			if (!System.IO.Directory.Exists(Path.Combine(Application.dataPath, "ScreenShot")))
			{
				System.IO.Directory.CreateDirectory(Path.Combine(Application.dataPath, "ScreenShot"));
			}

			// The name is the local date and time to the second, so two shots taken in the same
			// second get the same name.
			ScreenCapture.CaptureScreenshot(System.IO.Path.Combine(Application.dataPath, "ScreenShot", System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("HHmmss") + ".png"));
		}

		// When turned off, the text is cleared, because Update stops writing it.
		if (Event.current.Equals(Event.KeyboardEvent(KeyCode.F.ToString())))
		{
			if (state_key_fps == 0)
            {
				state_key_fps = 1;
			}
			else
            {
				state_key_fps = 0;
				fpsText.text = "";
			}
		}
	}

	/// <summary>
	/// Draws the stage profile in graphContainer (Graphe_Profil's scale): one segment from each
	/// altitude to the next, the first at the left edge, the last at the right, the highest at the top.
	/// </summary>
	private void ShowGraph(List<float> valeurs)
	{
		// The highest value sets the top of the graph. LINQ's Max throws on an empty list, so the
		// profile needs at least one altitude.
		float max = valeurs.Max();
		// Starting at 1 draws Count - 1 segments: e.g. 3 altitudes give 2. A single altitude draws
		// nothing.
		for (int i = 1; i < valeurs.Count; i++)
		{
			// Count - 1 is the last index, so index 0 lands at the left edge and the last index at
			// the right.
			List_Connection.Add(Graphe_Profil.Liaison(graphContainer, Graphe_Profil.Position(graphContainer, i - 1, valeurs.Count - 1, valeurs[i - 1], max),
				Graphe_Profil.Position(graphContainer, i, valeurs.Count - 1, valeurs[i], max)));
		}
	}

	/// <summary>
	/// Marks segment segIndex of the profile at that altitude: series 1 is the rider, series 2 the
	/// peloton. The altitude is truncated and shifted as the profile was (min1, min2).
	/// </summary>
	private void ShowPoint(int segIndex, float altitude, int series)
	{
		// The altitude is truncated and shifted the same way as the profile. E.g. 180.4 with min1
		// = 120 lands at 60, against the profile's current Max.
		Vector2 position = Graphe_Profil.Position(graphContainer, segIndex, List_Graph1.Count - 1, (int)altitude - min1 + min2, List_Graph1.Max());
		(series == 1 ? List_Circle_HT : List_Circle_PELOTON).Add(Graphe_Profil.Cercle(graphContainer, series == 1 ? circleSprite : circleSprite_Peloton, position, 8f));
	}
}
