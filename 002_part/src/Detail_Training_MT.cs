using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PathCreation;
using TMPro;
using UnityEngine;

/// <summary>
/// Training ride controller, the training twin of Detail_Career_Step5: it holds the chosen route and
/// the rider's state in statics. Each pass of its loop turns the trainer's speed into the rider's speed
/// and sends the slope under the rider to the trainer, and sets the bots' speeds; each ride second it
/// records the GPX sample, the power for the watts graph, the average and the account's records, feeds
/// the interval detector, and loads the terrain tiles around the rider.
/// </summary>
public class Detail_Training_MT : MonoBehaviour
{
    public static Detail_Training_MT Instance;

    public static Serialize_Parcours Parcours;
    public static Transform[] points;
    public static Vector3[] points_Vect3;
    public static string[] Copy_Terrain = new string[12];
    public static List<Gen_Terrain> List_Gen_Terrain = new List<Gen_Terrain>();
    public static List<Data_Bots> List_Data_Bots = new List<Data_Bots>();

    // Slot 0 is the rider.
    public static float[] Classement_Etape = new float[1];
    public static string[] Nom_Coureurs = new string[1];

    public static List<Strava_Upload> strava = new List<Strava_Upload>();
    public static List<int> Pmoy = new List<int>();
    public static List<float> List_Graph = new List<float>();

    public static EndOfPathInstruction endOfPathInstruction;
    public static float distanceTravelled_Cyclist, Vitesse_Cyclist;
    public static double Distance_Parcourue_Cyclist, Distance_Off;
    public static int waypoinIndex_Cyclist, num_segment_Cyclist, Compteur_waypoints_Strava;
    public static int Ligne_D_Passee_Climb_Cyclist, Ligne_F_Passee_Climb_Cyclist;
    public static int Circuit, ID_Course;
    public static string Nom_Climb;

    // Time spent in FTP zones 1 to 7, shown at the end of the ride.
    public TextMeshProUGUI zone1_time, zone2_time, zone3_time, zone4_time, zone5_time, zone6_time, zone7_time;

    // The bots (children named 0..n-1), hidden until they are loaded; the ghost; the rider's interval
    // detector; the terrain builder.
    public GameObject Bots;
    public GhostReplayer Ghost;
    public IntervalDetector Detecteur;
    public Generate_Terrain_Training_MT Generateur;

    private float Old_Timer_game;
    private DateTime debut;
    private double E0, N0;

    /// <summary>
    /// Copies the chosen route into the statics the ride scene reads.
    /// </summary>
    public static void Charger_Training(Serialize_Parcours parcours)
    {
        Parcours = parcours;
        Distance_Off = parcours.Distance_Off;
        Circuit = parcours.Circuit;
        Nom_Climb = parcours.Nom_Etape;
        ID_Course = parcours.ID_Race;
        // A circuit has its path loop back to the start; any other route stops at its end.
        endOfPathInstruction = Circuit == 1 ? EndOfPathInstruction.Loop : EndOfPathInstruction.Stop;
    }

    void Awake()
    {
        Instance = this;
        // The statics carry over from the previous ride: reset before the other scripts of the scene start.
        Vitesse_Cyclist = 0;
        Distance_Parcourue_Cyclist = 0;
        // The rider starts at the chosen metre of the route (1 stands for the start).
        distanceTravelled_Cyclist = Menu_Connexion_MT_Career.debut_km_parcours == 1 ? 0 : Menu_Connexion_MT_Career.debut_km_parcours;
        waypoinIndex_Cyclist = 0;
        num_segment_Cyclist = 0;
        Compteur_waypoints_Strava = 0;
        Ligne_D_Passee_Climb_Cyclist = 0;
        Ligne_F_Passee_Climb_Cyclist = 0;
        for (int i = 0; i < Copy_Terrain.Length; i++)
        {
            Copy_Terrain[i] = "";
        }
        List_Gen_Terrain.Clear();
        List_Data_Bots.Clear();
        strava.Clear();
        Pmoy.Clear();
        List_Graph.Clear();
        Classement_Etape[0] = 0;
        Nom_Coureurs[0] = Compte.MCompte.Pseudo;
    }

    void Start()
    {
        debut = DateTime.UtcNow;
        LatLon_vers_UTM(Parcours.LAT, Parcours.LON, Parcours.UTM_Zone, out E0, out N0);
        // The trainer needs the rider's weight; 70 kg when the account has none.
        ANTConnectionManager.Instance.fec.SetTrainerUserConfiguration(8f, Compte.MCompte.Poids_Cycliste != 0 ? Compte.MCompte.Poids_Cycliste : 70f);
        ANTConnectionManager.Instance.fec.SetTrainerSlope(Parcours.Pourcent[num_segment_Cyclist]);
        if (Menu_Connexion_MT_Career.statut_bots)
        {
            StartCoroutine(Chargement_Bots());
        }
        StartCoroutine(Depart_Arrivee());
        StartCoroutine(Boucle_Course(.1f));
    }

    /// <summary>
    /// The bots the career loads, one for each child of Bots, from the rider's start and at the
    /// account's FTP (the career's bots ride at the game's).
    /// </summary>
    private IEnumerator Chargement_Bots()
    {
        yield return StartCoroutine(Detail_Career_Step5.ChargementDataBots());
        for (int i = 0; i < Bots.transform.childCount; i++)
        {
            Data_Bots bot = Detail_Career_Step5.List_Data_Bots_Peloton[i];
            bot.distance = distanceTravelled_Cyclist;
            bot.FTP = Compte.MCompte.FTP;
            List_Data_Bots.Add(bot);
        }
        Bots.SetActive(true);
    }

    /// <summary>
    /// At the start (the countdown's end) the ghost sets off, as the recorder starts then; at the
    /// finish the intervals the detector found go to the log.
    /// </summary>
    private IEnumerator Depart_Arrivee()
    {
        yield return new WaitUntil(() => CountDownStart.start_game == 1);
        if (Ghost.gameObject.activeSelf)
        {
            Ghost.StartReplay();
        }
        yield return new WaitUntil(() => Ligne_F_Passee_Climb_Cyclist == 1);
        foreach (Interval interval in Detecteur.GetIntervals())
        {
            Debug.Log("Interval: " + interval.AveragePower.ToString("F0") + " W, " + interval.Duration + " s");
        }
    }

    private IEnumerator Boucle_Course(float timeToWait)
    {
        while (true)
        {
            if (CountDownStart.start_game != 0)
            {
                if (Ligne_F_Passee_Climb_Cyclist == 1)
                {
                    // After the finish the trainer is no longer read: the rider rolls to a stop.
                    Vitesse_Cyclist = Mathf.Max(0f, Vitesse_Cyclist - 0.5f);
                }
                else
                {
                    Vitesse_Cyclist = Mathf.Max(0f, ANTConnectionManager.Instance.fec.speed);
                    // Gradients sent to the trainer are capped at 16 percent, as in the career.
                    ANTConnectionManager.Instance.fec.SetTrainerSlope(Math.Min(Parcours.Pourcent[num_segment_Cyclist], 16.0));
                }
                foreach (Data_Bots bot in List_Data_Bots)
                {
                    // In m/s, from the bot's power (Z_Bots percent of its FTP) on the slope under it; after
                    // the finish it brakes, as the career's bots do.
                    bot.speed = bot.Ligne_F_Passee == 1 ? Mathf.Max(0f, bot.speed - 0.5f)
                        : Power.Estimer_Vitesse_Puissance((float)Parcours.Pourcent[bot.num_segment], bot.Z_Bots * bot.FTP / 100f, (float)Power.Masse()) / 3.6f;
                }

                // Once per ride second.
                if ((int)Timer_Game.timer_game > (int)Old_Timer_game)
                {
                    Old_Timer_game = Timer_Game.timer_game;
                    int power = (int)ANTConnectionManager.Instance.fec.instantaneousPower;
                    List_Graph.Add(power);
                    if (Ligne_F_Passee_Climb_Cyclist == 0)
                    {
                        Pmoy.Add(power);
                        Detail_Career_Step5.Records_CP(Pmoy);
                        Ajout_Point_Strava(Cyclist_Training_MT.Position_HT, power);
                        if (Menu_Connexion_MT_Career.statut_interval_detector)
                        {
                            Detecteur.UpdatePower(power, Compte.MCompte.FTP);
                        }
                    }
                    Detail_Career_Step5.Chargement_Cartes_Terrain(Cyclist_Training_MT.Position_HT, Generateur.ter, Generateur.Trees, Parcours, List_Gen_Terrain, Copy_Terrain,
                        k => Generateur.LoadTerrain(Application.dataPath + "\\Parcours\\" + Parcours.ID_Race + "\\T_" + (k + 1) + ".raw", k + 1));
                }
            }
            yield return new WaitForSeconds(timeToWait);
        }
    }

    /// <summary>
    /// One GPX sample. The world is in metres, x east and z north, and the route's first waypoint lies
    /// at LAT/LON in UTM zone UTM_Zone at altitude ALTI.
    /// </summary>
    private void Ajout_Point_Strava(Vector3 position, int power)
    {
        UTM_vers_LatLon(E0 + position.x - Parcours.waypoint_x[0], N0 + position.z - Parcours.waypoint_z[0], Parcours.UTM_Zone, out double lat, out double lon);
        strava.Add(new Strava_Upload
        {
            lattitude = lat,
            longitude = lon,
            altitude = Parcours.ALTI + position.y - Parcours.waypoint_y[0],
            time = debut.AddSeconds(Timer_Game.timer_game).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
            power = power,
            hr = (int)ANTConnectionManager.Instance.hr.heartRate,
            cad = ANTConnectionManager.Instance.cad.cadence
        });
    }

    /// <summary>
    /// Writes the time spent in each FTP zone (bounds of WorkoutCalculator) from the ride's samples,
    /// one a second.
    /// </summary>
    public void DisplayZoneTimes()
    {
        int ftp = Compte.MCompte.FTP;
        if (ftp == 0)
        {
            Debug.LogWarning("Impossible de calculer les zones : FTP non valide.");
            return;
        }
        WorkoutCalculator calculator = new WorkoutCalculator(Compte.MCompte.WPRIME);
        int[] secondes = new int[7];
        foreach (Strava_Upload point in strava)
        {
            int zone = 1;
            while (zone < 7 && point.power > calculator.Max_Zone_Calculator(ftp, zone))
            {
                zone++;
            }
            secondes[zone - 1]++;
        }
        TextMeshProUGUI[] textes = { zone1_time, zone2_time, zone3_time, zone4_time, zone5_time, zone6_time, zone7_time };
        for (int i = 0; i < 7; i++)
        {
            textes[i].text = $"{secondes[i] / 3600:D2}:{secondes[i] % 3600 / 60:D2}:{secondes[i] % 60:D2}";
        }
    }

    // Transverse Mercator on WGS84 (UTM, k0 = 0.9996), series of Snyder; northings without the false
    // northing of the southern hemisphere, which cancels between the two ways. The career race's GPX uses them too.
    const double a = 6378137.0, e2 = 0.00669437999014, ep2 = e2 / (1 - e2), k0 = 0.9996;

    private static double Meridien_Central(int zone)
    {
        return ((zone - 1) * 6 - 177) * Math.PI / 180;
    }

    internal static void LatLon_vers_UTM(double latitude, double longitude, int zone, out double est, out double nord)
    {
        double phi = latitude * Math.PI / 180;
        double n = a / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
        double t = Math.Tan(phi) * Math.Tan(phi), c = ep2 * Math.Cos(phi) * Math.Cos(phi);
        double A = Math.Cos(phi) * (longitude * Math.PI / 180 - Meridien_Central(zone));
        double m = a * ((1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256) * phi
            - (3 * e2 / 8 + 3 * e2 * e2 / 32 + 45 * e2 * e2 * e2 / 1024) * Math.Sin(2 * phi)
            + (15 * e2 * e2 / 256 + 45 * e2 * e2 * e2 / 1024) * Math.Sin(4 * phi)
            - 35 * e2 * e2 * e2 / 3072 * Math.Sin(6 * phi));
        est = 500000 + k0 * n * (A + (1 - t + c) * Math.Pow(A, 3) / 6 + (5 - 18 * t + t * t + 72 * c - 58 * ep2) * Math.Pow(A, 5) / 120);
        nord = k0 * (m + n * Math.Tan(phi) * (A * A / 2 + (5 - t + 9 * c + 4 * c * c) * Math.Pow(A, 4) / 24
            + (61 - 58 * t + t * t + 600 * c - 330 * ep2) * Math.Pow(A, 6) / 720));
    }

    internal static void UTM_vers_LatLon(double est, double nord, int zone, out double latitude, out double longitude)
    {
        double mu = nord / k0 / (a * (1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256));
        double e1 = (1 - Math.Sqrt(1 - e2)) / (1 + Math.Sqrt(1 - e2));
        double phi1 = mu + (3 * e1 / 2 - 27 * Math.Pow(e1, 3) / 32) * Math.Sin(2 * mu) + (21 * e1 * e1 / 16 - 55 * Math.Pow(e1, 4) / 32) * Math.Sin(4 * mu)
            + 151 * Math.Pow(e1, 3) / 96 * Math.Sin(6 * mu) + 1097 * Math.Pow(e1, 4) / 512 * Math.Sin(8 * mu);
        double s = Math.Sin(phi1) * Math.Sin(phi1);
        double n1 = a / Math.Sqrt(1 - e2 * s), r1 = a * (1 - e2) / Math.Pow(1 - e2 * s, 1.5);
        double t1 = Math.Tan(phi1) * Math.Tan(phi1), c1 = ep2 * Math.Cos(phi1) * Math.Cos(phi1);
        double d = (est - 500000) / (n1 * k0);
        latitude = (phi1 - n1 * Math.Tan(phi1) / r1 * (d * d / 2 - (5 + 3 * t1 + 10 * c1 - 4 * c1 * c1 - 9 * ep2) * Math.Pow(d, 4) / 24
            + (61 + 90 * t1 + 298 * c1 + 45 * t1 * t1 - 252 * ep2 - 3 * c1 * c1) * Math.Pow(d, 6) / 720)) * 180 / Math.PI;
        longitude = (Meridien_Central(zone) + (d - (1 + 2 * t1 + c1) * Math.Pow(d, 3) / 6
            + (5 - 2 * c1 + 28 * t1 - 3 * c1 * c1 + 8 * ep2 + 24 * t1 * t1) * Math.Pow(d, 5) / 120) / Math.Cos(phi1)) * 180 / Math.PI;
    }
}
