/*
 * Drives an options screen: it fills the player-profile inputs and gender and level dropdowns from
 * the account in Compte.MCompte, and it syncs local climb and race files with a server. Each
 * download button starts a coroutine that first POSTs to a listing script and parses the reply
 * into ID and version records. It then scans the matching local folder for XML files, loads each
 * one to learn its ID and version, and downloads only the entries that are missing or whose
 * version differs. If the folder holds no XML at all, every listed entry is downloaded. The static
 * record lists are cleared at the start of each run, so they hold only the latest server listing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using TMPro;


public class Options_menu : MonoBehaviour
{
	/// <summary>
	/// Server listing of climbs for the latest DownloadClimb run; it is static, so every instance
	/// and any other class reading it see the same list.
	/// </summary>
	public static List<Serialize_Data_Climbs> Ser_Data_Climbs =  new List<Serialize_Data_Climbs>();
	/// <summary>
	/// Reads through to Connexion_Database.Ser_Data_Races on each access, so Clear and Add in this
	/// class act on the list that expression returns and not on a copy held here.
	/// </summary>
	public static List<Serialize_Data_Races> Ser_Data_Races => Connexion_Database.Ser_Data_Races;
	/// <summary>
	/// Text inputs that Start fills from the account profile; this class only writes them.
	/// </summary>
	public InputField input_pseudo;
	public InputField input_poids;
	public InputField input_ftp;
	public InputField input_cp;
	public InputField input_wprime;
	public Text Erreur_Choix_Niveau;
	public Text Puiss_Attaq;
	public Text Puiss_Sprint;
	public Text Accel_Bot;
	public Text Decel_Bot;
	public Text TPS_Attente_D;
	public Text Forme_Bot;
	public Text Crevaison;
	public Text Chute;
	public Text Wait_OK;
	public Text Wait_Races_OK;
	public TMP_Dropdown Quality;
	public Dropdown Difficulte_Game;
	public Dropdown Sexe_Game;
	public Slider Puissance_Attaq_Bot;
	public Slider Puissance_Spri_Bot;
	public Slider Accel_Bot_Slider;
	public Slider Decel_Bot_Slider;
	public Slider TPS_Attente_D_Slider;
	public Slider Forme_Bot_Slider;
	public Slider Crevaison_Slider;
	public Slider Chute_Slider;
	/// <summary>
	/// Static selection state shared with any code that reads it; choix_sexe must hold exactly
	/// "Female" or "Male" for the level list to load.
	/// </summary>
	public static string choix_niveau;
	public static string choix_sexe;
	/// <summary>
	/// Index 0 is a placeholder, and entries 1 to 11 are tiers in the same order as Niveaux_Femmes,
	/// so one dropdown index picks the same tier for either gender.
	/// </summary>
	private List<string> Niveaux_Hommes = new List<string>()
	{
		"Selectionnez un niveau",
		"Amateur | 2.18 - 2.72 w/kg",
		"Cat 5 | 2.72 - 3.26 w/kg",
		"Cat 4 | 3.26 - 3.81 w/kg",
		"Cat 3 | 3.81 - 4.35 w/kg",
		"Cat 2 | 4.35 - 4.89 w/kg",
		"Cat 1 | 4.89 - 5.43 w/kg",
		"UCI Div 3 | 5.43 - 5.97 w/kg",
		"UCI Div 2 | 5.97 - 6.52 w/kg",
		"UCI Div 1 | 6.52 - 7.06 w/kg",
		"World Class | 7.06 - 7.60 w/kg",
		"Legend | 7.60 - 8.14 w/kg"
	};
	private List<string> Niveaux_Femmes = new List<string>() 
	{
		"Selectionnez un niveau",
		"Amateur | 1.85 - 2.31 w/kg",
		"Cat 5 | 2.31 - 2.77 w/kg",
		"Cat 4 | 2.77 - 3.24 w/kg",
		"Cat 3 | 3.24 - 3.70 w/kg",
		"Cat 2 | 3.70 - 4.16 w/kg",
		"Cat 1 | 4.16 - 4.62 w/kg",
		"UCI Div 3 | 4.62 - 5.07 w/kg",
		"UCI Div 2 | 5.07 - 5.54 w/kg",
		"UCI Div 1 | 5.54 - 6.00 w/kg",
		"World Class | 6.00 - 6.46 w/kg",
		"Legend | 6.46 - 6.92 w/kg"
	};
	/// <summary>
	/// Index 0 is a prompt, 1 is "Female" and 2 is "Male", matching the Sexe values 1 and 2 that
	/// Start reads from the account.
	/// </summary>
	private List<string> Sexes = new List<string>() 
	{
		"Select your gender...",
		"Female",
		"Male"
	};

	/// <summary>
	/// Local climbs loaded from disk during a sync; only the first entry of each file is kept and
	/// then matched by ID against the server listing.
	/// </summary>
	private List<Serialize_Climbs> Ser_Climbs = new List<Serialize_Climbs>();
	/// <summary>
	/// Local races loaded during a sync; both race routines refill it, so it reflects whichever ran
	/// last.
	/// </summary>
	private List<Serialize_Parcours> Ser_Races = new List<Serialize_Parcours>();


	// Use this for initialization
	void Start () {
		// Both lists are emptied so data from an earlier visit to the menu never takes part in a
		// later comparison.
		Ser_Data_Climbs.Clear();
		Ser_Climbs.Clear(); 

		Ser_Data_Races.Clear();
		Ser_Races.Clear(); 


		Wait_OK.text = "";
		Wait_Races_OK.text = ""; 

		Erreur_Choix_Niveau.text = "";
		Charger_list_Sexe ();
		input_pseudo.text = Compte.MCompte.Pseudo;
		input_poids.text = Compte.MCompte.Poids_Cycliste.ToString ();
		input_ftp.text =  Compte.MCompte.FTP.ToString ();
		input_cp.text =  Compte.MCompte.CP.ToString ();
		input_wprime.text =  Compte.MCompte.WPRIME.ToString ();



        // Account quality values 0 to 5 map one-to-one onto dropdown indices; any other value
        // leaves the dropdown at its current index.
        switch (Compte.MCompte.Quality)
        {
		case 0:
			Quality.value = 0;
			break;
		case 1:
			Quality.value = 1;
			break;
		case 2:
			Quality.value = 2;
			break;
		case 3:
			Quality.value = 3;
			break;
		case 4:
			Quality.value = 4;
			break;
		case 5:
			Quality.value = 5;
			break;
		}



		// The gender options must already be loaded before its value is set, and the level list is
		// rebuilt before Difficulte_Game.value is assigned, so the stored Niveau index points into
		// the matching gender's list. For example, Sexe 1 with Niveau 3 selects "Cat 4 | 2.77 -
		// 3.24 w/kg".
		if (Compte.MCompte.Sexe == 1) 
		{
			choix_sexe = "Female";
			Charger_list_Categorie ();
			Sexe_Game.value = 1;
		}
		if (Compte.MCompte.Sexe == 2)
		{
			choix_sexe = "Male";	
			Charger_list_Categorie ();
			Sexe_Game.value = 2;
		}

		// If Sexe is neither 1 nor 2, no level options are loaded here before this index is
		// applied.
		Difficulte_Game.value = Compte.MCompte.Niveau;

	}

	/// <summary>
	/// Appends rather than replaces, so each call adds the three entries again; Start calls it
	/// once.
	/// </summary>
	private void Charger_list_Sexe()
	{
		Sexe_Game.AddOptions (Sexes);
	}

	/// <summary>
	/// Always clears first, so an unrecognised choix_sexe, such as the "Select your gender..."
	/// prompt, leaves the level dropdown empty.
	/// </summary>
	private void Charger_list_Categorie()
	{
		Difficulte_Game.ClearOptions ();

		if (choix_sexe == "Female") 
		{
			Difficulte_Game.AddOptions (Niveaux_Femmes);
		}
		if (choix_sexe == "Male") 
		{
			Difficulte_Game.AddOptions (Niveaux_Hommes);
		}
	}

	/// <summary>
	/// Picking index 0 stores the prompt text, which matches neither gender, so the level list ends
	/// up empty until a real gender is chosen.
	/// </summary>
	public void Dropdown_Sexe_IndexChanged(int index)
	{

		choix_sexe = Sexes [index];
		Charger_list_Categorie ();
	}

	/// <summary>
	/// Uses the gender chosen at the time of the call; if it is neither "Female" nor "Male",
	/// choix_niveau keeps its previous value. Index 0 stores the "Selectionnez un niveau"
	/// placeholder.
	/// </summary>
	public void Dropdown_Niveau_IndexChanged(int index)
	{


		if (choix_sexe == "Female") 
		{
			choix_niveau = Niveaux_Femmes [index];
		}
		if (choix_sexe == "Male") 
		{
			choix_niveau = Niveaux_Hommes [index];
		}
	}


	public void Donwload_Climb()
	{

		StartCoroutine (DownloadClimb ());
	} 

	/// <summary>
	/// The POST, the local scan and the per-climb GETs run in that order; each yield waits for one
	/// request to finish before the next starts, so downloads are sequential.
	/// </summary>
	IEnumerator DownloadClimb()
	{

		Ser_Data_Climbs.Clear();
		Ser_Climbs.Clear(); 


		Wait_OK.text = "Wait...";
		WWWForm form = new WWWForm ();
        using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Post(Data_Obvatro.Serveur+ "ChargementClimbs.php", form))
		{

            yield return www1.SendWebRequest();
            // On failure the listing stays empty, so the later loops fetch nothing, yet the
            // routine still ends by showing the completion text.
            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
            {

				Debug.Log("Chargement_Climbs. Error");
			}
			else 
			{
				Debug.Log("ChargementClimbs complete!");

				string[] S0;
                string[] S1;
				Serialize_Data_Climbs data_climbs;

				// The reply is a tab-separated list of records, each holding the ID and the
				// version on separate lines. The last tab piece is skipped, so "12\n3\t15\n1\t"
				// splits into three pieces and gives two records, ID 12 at version 3 and ID 15 at
				// version 1. A piece missing its second line or holding non-numeric text throws
				// and stops the coroutine, leaving "Wait..." on screen.
				S0 = www1.downloadHandler.text.Split('\t');

				for (int i = 0; i < S0.Length-1;i++)
				{
					S1 =  S0[i].Split('\n');
					data_climbs = new Serialize_Data_Climbs ();


					data_climbs.ID_RACE =  int.Parse(S1[0]);
					data_climbs.VERSION = int.Parse(S1[1]);

					Ser_Data_Climbs.Add (data_climbs);
				}

			}
		}

		string Path = Application.dataPath;
		// Climbs live in a Climbs subfolder under Parcours; the race scans use TopDirectoryOnly,
		// so they never pick up these XML files.
		Path = Application.dataPath + "\\Parcours\\Climbs\\";


		// Set to 1 once any local XML is loaded; it chooses between comparing by ID and version
		// and downloading every listed climb.
		int test = 0;


		LoadAndSave LS = new LoadAndSave();
		List<Serialize_Climbs> Climbs =  new List<Serialize_Climbs>();



		// Creating the folder first lets GetFiles run on a first launch without throwing for a
		// missing directory.
		Directory.CreateDirectory(Path);
		foreach (string file in Directory.GetFiles(Path, "*.xml", SearchOption.TopDirectoryOnly))
		{
			Debug.Log (" Files :"+file);

			if (file != null)
			{

				// Only the first climb returned for each file is kept, and an empty result would
				// throw when indexed.
				Climbs = LS.Charger_Climbs (file);
				Ser_Climbs.Add(Climbs [0]);
				test = 1;
				Debug.Log (" Parcours trouvé :"+Climbs[0].Nom_Climbs);
			}

		}


		if (test != 0) 
		{
			// Local climbs whose ID is absent from the server listing are left on disk unchanged.
			foreach( Serialize_Data_Climbs SDC in Ser_Data_Climbs)
			{

				// Matches on ID alone; if two local files share an ID, Find returns the first one
				// loaded.
				Serialize_Climbs Res = Ser_Climbs.Find(x => x.ID_Race == SDC.ID_RACE);

				if (Res == null) 
				{
					Debug.Log (" Parcours non trouvé :"+SDC.ID_RACE);

					// The .raw file is requested before the .xml; if one request fails, the other
					// still runs and only the failure is logged.
					using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".raw"))
					{

                        yield return www1.SendWebRequest();
                        if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                        {

							Debug.Log(www1.error);
						}
						else
						{
							Debug.Log("Data :"+ www1.downloadHandler.data);

							// The else branch recreates the folder if it was removed after the
							// scan, then writes the same file.
							if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
							{
								File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
							}
							else
							{
								Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
								File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

							}
						}
					}

					using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".xml"))
					{

                        yield return www1.SendWebRequest();
                        if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                        {
							Debug.Log(www1.error);
						}
						else
						{
							if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
							{
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
							}
							else
							{
								Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

							}
						}

					}
				}
				else
				{
					// Any version difference, higher or lower, causes a fresh download. Both files
					// are deleted first, so a failed download leaves that climb absent locally
					// instead of stale.
					if (Res.version != SDC.VERSION) 
					{
						

						Debug.Log ("Suppression de "+SDC.ID_RACE + ".raw");
						File.Delete (Path + SDC.ID_RACE + ".raw");
						Debug.Log ("Suppression de "+SDC.ID_RACE + ".xml");
						File.Delete (Path + SDC.ID_RACE + ".xml");
						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".raw"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{

								Debug.Log("Data :"+ www1.downloadHandler.data);

								if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

								}
							}
						}
						Debug.Log("Download XML");

						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".xml"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{
								if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

								}
							}

						}

					}
				}
			}
		}
		else
		{
			Debug.Log("Il n'y a pas de fichiers dans le répertoire");

			// With no local XML every listed climb is fetched; files already present with other
			// extensions are overwritten by WriteAllBytes.
			foreach( Serialize_Data_Climbs SDC in Ser_Data_Climbs)
			{

				using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".raw"))
				{

                    yield return www1.SendWebRequest();
                    if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                    {

						Debug.Log(www1.error);
					}
					else
					{

						Debug.Log("Data :"+ www1.downloadHandler.data);

						if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
						{

							File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
						}
						else
						{
							Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
							File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

						}
					}
				}
				Debug.Log("Download XML");

				using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Climbs/" + SDC.ID_RACE + ".xml"))
				{

                    yield return www1.SendWebRequest();
                    if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                    {
						Debug.Log(www1.error);
					}
					else
					{
						if (Directory.Exists(Application.dataPath + "\\Parcours\\Climbs"))
						{
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
						}
						else
						{
							Directory.CreateDirectory(Application.dataPath + "\\Parcours\\Climbs");
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

						}
					}

				}


			}


		}



		// Shown whatever the outcome of individual requests, since each failure is only logged.
		Wait_OK.text = "All climbs checked !"; 

	}


	public void Donwload_Races()
	{

		StartCoroutine (DownloadRaces ());
	} 


	/// <summary>
	/// Same flow as DownloadClimb, but against the race listing script, the Races download folder
	/// and the top level of Parcours.
	/// </summary>
	IEnumerator DownloadRaces()
	{

		// Clearing here also empties the list reached through Connexion_Database.Ser_Data_Races,
		// since both names lead to the same list.
		Ser_Data_Races.Clear();
		Ser_Races.Clear(); 


		Wait_Races_OK.text = "Wait...";
		WWWForm form = new WWWForm ();
        using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Post(Data_Obvatro.Serveur + "CheckRaces.php", form))
        {

            yield return www1.SendWebRequest();
            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
            {

                Debug.Log("Chargement_Races. Error");
            }
            else
            {
                Debug.Log("CheckRaces complete!");

                string[] S0;
                string[] S1;
                Serialize_Data_Races data_races;

                // Same record format as the climb listing: tab-separated records with the ID and
                // the version on separate lines, the last tab piece ignored.
                S0 = www1.downloadHandler.text.Split('\t');

                for (int i = 0; i < S0.Length - 1; i++)
                {
                    S1 = S0[i].Split('\n');
                    data_races = new Serialize_Data_Races();


                    data_races.ID_RACE = int.Parse(S1[0]);
                    data_races.VERSION = int.Parse(S1[1]);

                    Ser_Data_Races.Add(data_races);
                }

            }
        }

        string Path = Application.dataPath + "\\Parcours\\";

        int test = 0;

        LoadAndSave LS = new LoadAndSave();
        List<Serialize_Parcours> Races = new List<Serialize_Parcours>();



        // Every top-level XML in Parcours counts as a local race, including files written by
        // DownloadRaces_MT, which uses the same folder.
        Directory.CreateDirectory(Path);
        foreach (string file in Directory.GetFiles(Path, "*.xml", SearchOption.TopDirectoryOnly))
		{
			Debug.Log (" Files :"+file);

			if (file != null)
			{
				// Only the first parcours in each file is kept and matched by its ID_Race.
				Races = LS.Charger_Parcours (file);
				Ser_Races.Add(Races [0]);
				test = 1;
				Debug.Log (" Parcours trouvé :"+Races[0].Nom_Etape);
			}

		}


		if (test != 0)
		{
			// Local races missing from the listing are kept; only listed IDs are downloaded or
			// replaced.
			foreach( Serialize_Data_Races SDC in Ser_Data_Races)
			{

				Serialize_Parcours Res = Ser_Races.Find(x => x.ID_Race == SDC.ID_RACE);

				if (Res == null) 
				{
					Debug.Log (" Parcours non trouvé :"+SDC.ID_RACE);

					// A missing race is fetched as a .raw followed by an .xml, written next to the
					// existing race files.
					using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".raw"))
					{

                        yield return www1.SendWebRequest();
                        if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                        {

							Debug.Log(www1.error);
						}
						else
						{
							Debug.Log("Data :"+ www1.downloadHandler.data);

							if (Directory.Exists(Application.dataPath + "\\Parcours"))
							{
								File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
							}
							else
							{
								Directory.CreateDirectory(Application.dataPath + "\\Parcours");
								File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

							}
						}
					}

					using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".xml"))
					{

                        yield return www1.SendWebRequest();
                        if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                        {
							Debug.Log(www1.error);
						}
						else
						{
							if (Directory.Exists(Application.dataPath + "\\Parcours"))
							{
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
							}
							else
							{
								Directory.CreateDirectory(Application.dataPath + "\\Parcours");
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

							}
						}

					}
				}
				else
				{
					// A version mismatch removes both files before the downloads; if a request
					// then fails, that race has no file of that kind until the next sync.
					if (Res.Version != SDC.VERSION) 
					{


						Debug.Log ("Suppression de "+SDC.ID_RACE + ".raw");
						File.Delete (Path + SDC.ID_RACE + ".raw");
						Debug.Log ("Suppression de "+SDC.ID_RACE + ".xml");
						File.Delete (Path + SDC.ID_RACE + ".xml");
						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".raw"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{

								Debug.Log("Data :"+ www1.downloadHandler.data);

								if (Directory.Exists(Application.dataPath + "\\Parcours"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

								}
							}
						}
						Debug.Log("Download XML");

						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".xml"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{
								if (Directory.Exists(Application.dataPath + "\\Parcours"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

								}
							}

						}

					}
				}
			}
		}
		else
		{
			Debug.Log("Il n'y a pas de fichiers dans le répertoire");

			// Empty local folder: every listed race gets both files, one request at a time.
			foreach( Serialize_Data_Races SDC in Ser_Data_Races)
			{

				using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".raw"))
				{

                    yield return www1.SendWebRequest();
                    if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                    {

						Debug.Log(www1.error);
					}
					else
					{

						Debug.Log("Data :"+ www1.downloadHandler.data);

						if (Directory.Exists(Application.dataPath + "\\Parcours"))
						{

							File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);
						}
						else
						{
							Directory.CreateDirectory(Application.dataPath + "\\Parcours");
							File.WriteAllBytes (Path + SDC.ID_RACE + ".raw", www1.downloadHandler.data);

						}
					}
				}
				Debug.Log("Download XML");

				using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races/" + SDC.ID_RACE + ".xml"))
				{

                    yield return www1.SendWebRequest();
                    if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                    {
						Debug.Log(www1.error);
					}
					else
					{
						if (Directory.Exists(Application.dataPath + "\\Parcours"))
						{
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
						}
						else
						{
							Directory.CreateDirectory(Application.dataPath + "\\Parcours");
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

						}
					}

				}


			}


		}



		// Set after all requests are processed, even if the POST or any GET failed.
		Wait_Races_OK.text = "All races checked !"; 

	}



	public void Donwload_Races_MT()
	{

		StartCoroutine (DownloadRaces_MT ());
	}

	/// <summary>
	/// Variant for another race listing whose records carry a third line; only records whose third
	/// value is exactly 1 are kept, and a record missing that line throws during parsing.
	/// </summary>
	IEnumerator DownloadRaces_MT()
	{

		Ser_Data_Races.Clear();
		Ser_Races.Clear(); 


		Wait_Races_OK.text = "Wait...";
		WWWForm form = new WWWForm ();
        using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Post(Data_Obvatro.Serveur + "CheckRaces_MT.php", form))
        {

            yield return www1.SendWebRequest();
            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
            {

                Debug.Log("Chargement_Races. Error");
            }
            else
            {
                Debug.Log("CheckRaces complete!");

                string[] S0;
                string[] S1;
                Serialize_Data_Races data_races;

                S0 = www1.downloadHandler.text.Split('\t');

                for (int i = 0; i < S0.Length - 1; i++)
                {
                    S1 = S0[i].Split('\n');
                    data_races = new Serialize_Data_Races();


                    data_races.ID_RACE = int.Parse(S1[0]);
                    data_races.VERSION = int.Parse(S1[1]);
                    // For example "40\n2\n1\t41\n5\n0\t" keeps race 40 at version 2 and drops race
                    // 41.
                    data_races.EN_PROD = int.Parse(S1[2]);

                    if (data_races.EN_PROD == 1)
                    {
                        Ser_Data_Races.Add(data_races);
                    }
                }

            }
        }

        string Path = Application.dataPath + "\\Parcours\\";

        int test = 0;

        LoadAndSave LS = new LoadAndSave();
        List<Serialize_Parcours> Races = new List<Serialize_Parcours>();

        Directory.CreateDirectory(Path);
        // Reads the same Parcours folder as DownloadRaces, so races from either listing are
        // matched here by ID.
        string[] files = Directory.GetFiles(Path, "*.xml", SearchOption.TopDirectoryOnly);

		foreach( string file in files)
		{

			// Unlike the other two routines, loaded names are not logged here.
			if (file != null)
			{
				Races = LS.Charger_Parcours (file);
				Ser_Races.Add(Races [0]);
				test = 1;
			}

		}


		if (test != 0) 
		{
			foreach( Serialize_Data_Races SDC in Ser_Data_Races)
			{

				Serialize_Parcours Res = Ser_Races.Find(x => x.ID_Race == SDC.ID_RACE);

				// A race absent locally receives only its .xml here; the zip is fetched only when
				// a local copy has a different version.
				if (Res == null) 
				{
					Debug.Log (" Parcours non trouvé :"+SDC.ID_RACE);

					using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + SDC.ID_RACE + ".xml"))
					{

                        yield return www1.SendWebRequest();
                        if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                        {
							Debug.Log(www1.error);
						}
						else
						{

							if (Directory.Exists(Application.dataPath + "\\Parcours"))
							{
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
							}
							else
							{
								Directory.CreateDirectory(Application.dataPath + "\\Parcours");
								File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

							}
						}

					}
				}
				else
				{
					// On a version change, the subfolder named after the race ID is deleted with
					// its contents, then the .xml, before the new archive is fetched.
					if (Res.Version != SDC.VERSION)
					{

						Debug.Log (Path+SDC.ID_RACE);

						if (Directory.Exists(Path+SDC.ID_RACE))
						{
							Directory.Delete(Path+SDC.ID_RACE,true);

						}
						File.Delete (Path + SDC.ID_RACE + ".xml");

						// The archive is saved as ID.zip in Parcours, extracted into Parcours
						// itself, and then deleted, so only the extracted content remains. If the
						// request fails, nothing is written and the deleted folder stays absent.
						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + SDC.ID_RACE + ".zip"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{

								if (Directory.Exists(Application.dataPath + "\\Parcours"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".zip", www1.downloadHandler.data);
									Assets.SimpleZip.Zip.DecompressArchive(Path + SDC.ID_RACE + ".zip", Path, true);

									File.Delete (Path + SDC.ID_RACE + ".zip");
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".zip", www1.downloadHandler.data);
									Assets.SimpleZip.Zip.DecompressArchive(Path + SDC.ID_RACE + ".zip", Path, true);
									File.Delete (Path + SDC.ID_RACE + ".zip");

								}

							}
						}

						Debug.Log("Download XML");

						// The .xml is fetched after the archive; a failure here leaves the
						// extracted content with no matching .xml, so the next sync sees that race
						// as missing and fetches only the .xml.
						using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + SDC.ID_RACE + ".xml"))
						{

                            yield return www1.SendWebRequest();
                            if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                            {

								Debug.Log(www1.error);
							}
							else
							{

								if (Directory.Exists(Application.dataPath + "\\Parcours"))
								{
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
								}
								else
								{
									Directory.CreateDirectory(Application.dataPath + "\\Parcours");
									File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

								}
							}

						}

					}
				}
			}
		}
		else
		{
			Debug.Log("Il n'y a pas de fichiers dans le répertoire");

			// With no local XML, only the .xml of each listed race is downloaded, and no archive
			// is fetched.
			foreach( Serialize_Data_Races SDC in Ser_Data_Races)
			{
				Debug.Log("Download XML");

				using (UnityEngine.Networking.UnityWebRequest www1 = UnityEngine.Networking.UnityWebRequest.Get("http://downloads.example/DC_PHP/Download/Races_MT/" + SDC.ID_RACE + ".xml"))
				{

                    yield return www1.SendWebRequest();
                    if (www1.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
                    {
						Debug.Log(www1.error);
					}
					else
					{

						if (Directory.Exists(Application.dataPath + "\\Parcours"))
						{
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);
						}
						else
						{
							Directory.CreateDirectory(Application.dataPath + "\\Parcours");
							File.WriteAllBytes (Path + SDC.ID_RACE + ".xml", www1.downloadHandler.data);

						}
					}

				}
			}
		}



		// Uses the same label as DownloadRaces, so the screen does not show which listing was
		// checked.
		Wait_Races_OK.text = "All races checked !"; 

	}
}
