/*
 * Keeps career-mode saves as XML on disk. A central index, career_central.xml in Data, holds one
 * CareerGame record per game, and each game also has its own file in Data/Career with general,
 * mountain and sprint classifications for 95 riders. The player is always rider id 95.
 * CreateNewGame asks the server for race info and the stage count, reads the course XML from
 * Parcours, writes the per-game file, then appends the record to the index. UpdateGame, SkipStage
 * and DeleteGame each reload the index, change it and write it back. LoadCentralFile sets the
 * centralLoadFailed flag, and SaveCentralFile checks it, so every save follows a fresh load in the
 * same method.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using UnityEngine.Networking;
using System.Linq;
using System.Threading.Tasks;

public class CareerModeStrategy : MonoBehaviour
{
    /// <summary>
    /// Per-game files go in Data/Career, while the central index sits one level up in Data, as
    /// centralFilePath shows.
    /// </summary>
    private static readonly string dataPath = Application.dataPath + "/Data/Career/";
    private static readonly string centralFileName = "career_central.xml";
    private static readonly string centralFilePath = Application.dataPath + "/Data/" + centralFileName;
    /// <summary>
    /// Reset by every LoadCentralFile call and set only when an existing index fails to parse.
    /// While it is true, SaveCentralFile refuses to write, so an unreadable index is never replaced
    /// by an empty list.
    /// </summary>
    private bool centralLoadFailed;

    [XmlRoot("CareerCentral")]
    public class CareerCentral
    {
        private List<CareerGame> games;
        [XmlArray("Games")]
        [XmlArrayItem("Game")]
        public List<CareerGame> Games
        {
            // The getter creates the list on first access, so Games never returns null and callers
            // can Add to it directly.
            get { return games ?? (games = new List<CareerGame>()); }
            set { games = value; }
        }
    }

    [System.Serializable]
    public class CareerGame
    {
        /// <summary>
        /// Id holds a GUID string from CreateNewGame; DeleteGame, UpdateGame and SkipStage find
        /// records by it.
        /// </summary>
        [XmlElement("Id")] public string Id { get; set; }
        [XmlElement("Login")] public string Login { get; set; }
        [XmlElement("CreationDate")] public string CreationDate { get; set; }
        [XmlElement("RaceName")] public string RaceName { get; set; }
        [XmlElement("StageName")] public string StageName { get; set; }
        [XmlElement("PlayerFTP")] public int PlayerFTP { get; set; }
        [XmlElement("IsCompleted")] public bool IsCompleted { get; set; }
        [XmlElement("GeneralClassificationRank")] public int GeneralClassificationRank { get; set; }
        /// <summary>
        /// Set by UpdateClassifications to the player's time minus the leader's time, so it is 0
        /// when the player leads.
        /// </summary>
        [XmlElement("GeneralClassificationTimeGap")] public float GeneralClassificationTimeGap { get; set; }
        [XmlElement("MountainClassificationRank")] public int MountainClassificationRank { get; set; }
        /// <summary>
        /// Leader's mountain points minus the player's, so it is 0 or positive.
        /// SprintClassificationPointsGap below follows the same rule.
        /// </summary>
        [XmlElement("MountainClassificationPointsGap")] public int MountainClassificationPointsGap { get; set; }
        [XmlElement("SprintClassificationRank")] public int SprintClassificationRank { get; set; }
        [XmlElement("SprintClassificationPointsGap")] public int SprintClassificationPointsGap { get; set; }
        [XmlElement("GameFileName")] public string GameFileName { get; set; }
        [XmlElement("IdCrace")] public int IdCrace { get; set; }
        [XmlElement("NumCourse")] public int NumCourse { get; set; }
        [XmlElement("IdParcours")] public int IdParcours { get; set; }
        /// <summary>
        /// Current stage number. The game counts as finished once it exceeds NbStep, for example
        /// NumEtape 4 with NbStep 3.
        /// </summary>
        [XmlElement("NumEtape")] public int NumEtape { get; set; }
        [XmlElement("NbStep")] public int NbStep { get; set; }
        [XmlElement("TypeEtape")] public int TypeEtape { get; set; }
        [XmlElement("Distance")] public float Distance { get; set; }
        [XmlElement("Elevation")] public float Elevation { get; set; }
        [XmlElement("Slope")] public float Slope { get; set; }
        [XmlElement("MaxSlope")] public float MaxSlope { get; set; }
    }

    [XmlRoot("CareerGameData")]
    public class CareerGameData
    {
        /// <summary>
        /// Each list starts with one entry per rider id 1 to 95, in id order. Id 95 is the player,
        /// at index 94.
        /// </summary>
        [XmlArray("GeneralClassification"), XmlArrayItem("Rider")]
        public List<RiderTime> GeneralClassification { get; set; } = new List<RiderTime>();
        [XmlArray("MountainClassification"), XmlArrayItem("Rider")]
        public List<RiderPoints> MountainClassification { get; set; } = new List<RiderPoints>();
        [XmlArray("SprintClassification"), XmlArrayItem("Rider")]
        public List<RiderPoints> SprintClassification { get; set; } = new List<RiderPoints>();
    }

    public class RiderTime
    {
        [XmlAttribute("id")] public int Id { get; set; }
        /// <summary>
        /// Accumulated time; the lowest value ranks first in UpdateClassifications.
        /// </summary>
        public float Time { get; set; }
    }

    public class RiderPoints
    {
        [XmlAttribute("id")] public int Id { get; set; }
        /// <summary>
        /// Accumulated points; the highest value ranks first, and skipped stages can make it
        /// negative.
        /// </summary>
        public int Points { get; set; }
    }

    /// <summary>
    /// Filled from the eight tab-separated fields of the ChargementCareerRace response, in the
    /// order of its properties.
    /// </summary>
    public class RaceInfo
    {
        public int IdCrace { get; set; }
        public int IdParcours { get; set; }
        public int NumCourse { get; set; }
        public int NumEtape { get; set; }
        public string RaceName { get; set; }
        public string StageName { get; set; }
        public int Admin { get; set; }
        public int NeedAbo { get; set; }
    }

    // Awake pour initialiser directories
    void Awake()
    {
        // Creating Data/Career here lets the FileMode.Create streams used later for per-game files
        // open without a missing-directory error.
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
    }

    // Lire depuis career_central.xml
    public CareerCentral LoadCentralFile()
    {
        // A missing or unreadable central file gives an empty list; an unreadable file is not
        // overwritten by the next save.
        centralLoadFailed = false;
        // A missing index leaves centralLoadFailed false, so the first save simply creates the
        // file.
        if (File.Exists(centralFilePath))
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CareerCentral));
                using (FileStream stream = new FileStream(centralFilePath, FileMode.Open))
                {
                    CareerCentral central = (CareerCentral)serializer.Deserialize(stream);
                    if (central.Games == null)
                    {
                        central.Games = new List<CareerGame>();
                    }
                    return central;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Erreur lors du chargement de " + centralFilePath + ": " + e.Message);
                // Marks this load as failed so that the caller's next SaveCentralFile throws
                // instead of overwriting the file.
                centralLoadFailed = true;
                return new CareerCentral { Games = new List<CareerGame>() };
            }
        }
        return new CareerCentral { Games = new List<CareerGame>() };
    }

    // Écrire dans career_central.xml
    private void SaveCentralFile(CareerCentral central)
    {
        // The IOException is not caught in this class, so it goes up to whoever called
        // CreateNewGame, DeleteGame or UpdateGame.
        if (centralLoadFailed)
        {
            throw new IOException("Chargement de " + centralFilePath + " échoué, sauvegarde annulée.");
        }
        XmlSerializer serializer = new XmlSerializer(typeof(CareerCentral));
        // FileMode.Create truncates any existing file, so the whole list is rewritten on every
        // save.
        using (FileStream stream = new FileStream(centralFilePath, FileMode.Create))
        {
            serializer.Serialize(stream, central);
        }
    }

    // Récupérer NbStep depuis le serveur
    private async Task<int> GetNbStepFromServer(int numCourse)
    {
        WWWForm form = new WWWForm();
        form.AddField("num_course", numCourse);
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCountStep, form))
        {
            www.timeout = 10; // Timeout de 10 secondes
            // Execution resumes here only after the request has finished or the 10 s timeout has
            // passed.
            await www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur : ChargementCountStep - Résultat: {www.result}, Message: {www.error}");
                return -1;
            }

            // Only the first tab-separated field is read, so a response of "5\t…" gives 5. Both
            // failure paths return -1, which CreateNewGame checks.
            string[] result = www.downloadHandler.text.Split('\t');
            try
            {
                int nbStep = int.Parse(result[0]);
                return nbStep; // Retourne directement COUNT(NUM_ETAPE)
            }
            catch (Exception e)
            {
                Debug.LogError("Erreur lors du parsing des données CountStep: " + e.Message);
                return -1;
            }
        }
    }

    // Créer une nouvelle partie
    public async Task<CareerGame> CreateNewGame(string login, int idCrace)
    {
        // Récupérer les données de la course depuis le serveur
        RaceInfo raceInfo = await GetRaceInfoFromServer(idCrace);
        if (raceInfo == null)
        {
            Debug.LogError("Impossible de créer une nouvelle partie : informations de course non trouvées.");
            return null;
        }
        // Récupérer le nombre d'étapes via ChargementCountStep
        int nbStep = await GetNbStepFromServer(raceInfo.NumCourse);
        // -1 is the failure value from GetNbStepFromServer; 0 and positive counts are accepted.
        if (nbStep == -1)
        {
            Debug.LogError("Impossible de récupérer le nombre d'étapes.");
            return null;
        }

        // Charger les données de l'étape via XML
        string xmlDirectory = Application.dataPath + "/Parcours";
        if (!Directory.Exists(xmlDirectory))
        {
            Directory.CreateDirectory(xmlDirectory);
        }
        // The course file is named after IdParcours, so IdParcours 12 reads Parcours/12.xml.
        string xmlPath = Path.Combine(xmlDirectory, $"{raceInfo.IdParcours}.xml");
        LoadAndSave loadAndSave = new LoadAndSave();
        Serialize_Parcours stageData = null;

        // Nothing is downloaded here. A missing file, or one that yields no entries, leaves
        // stageData null, and creation stops below. Only the first entry of the file is used.
        if (File.Exists(xmlPath))
        {
            List<Serialize_Parcours> parcours = loadAndSave.Charger_Parcours(xmlPath);
            if (parcours != null && parcours.Count > 0)
            {
                stageData = parcours[0];
            }
        }
        else
        {
            Debug.Log($"XML non trouvé pour ID_PARCOURS={raceInfo.IdParcours}, téléchargement requis");
        }

        if (stageData == null)
        {
            Debug.LogError($"Échec du chargement du parcours pour ID_PARCOURS={raceInfo.IdParcours}");
            return null;
        }

        // Names follow the pattern login_RaceName_yyyyMMddHHmmss.xml, so two games of the same
        // race by one login differ only by the second they were created.
        string gameFileName = $"{login}_{raceInfo.RaceName}_{DateTime.Now:yyyyMMddHHmmss}.xml";
        string gameFilePath = Path.Combine(dataPath, gameFileName);

        CareerGameData gameData = new CareerGameData();
        // All 95 riders start at zero. SkipStage and UpdateClassifications depend on rider 95
        // existing, and SkipStage also depends on it being at index 94.
        for (int i = 1; i <= 95; i++)
        {
            gameData.GeneralClassification.Add(new RiderTime { Id = i, Time = 0f });
            gameData.MountainClassification.Add(new RiderPoints { Id = i, Points = 0 });
            gameData.SprintClassification.Add(new RiderPoints { Id = i, Points = 0 });
        }
        // The per-game file is written before the index is updated, so a failed index save leaves
        // this file on disk with no record.
        XmlSerializer serializerData = new XmlSerializer(typeof(CareerGameData));
        using (FileStream stream = new FileStream(gameFilePath, FileMode.Create))
        {
            serializerData.Serialize(stream, gameData);
        }

        // Ranks 1 and gaps 0 describe the all-zero start. Slope is D_Plus / Distance_Off × 100, so
        // D_Plus 400 and Distance_Off 20000 give 2. A Distance_Off of 0 gives Infinity or NaN, and
        // an empty Pourcent makes Max throw.
        CareerGame newGame = new CareerGame
        {
            Id = Guid.NewGuid().ToString(),
            Login = login,
            CreationDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            RaceName = raceInfo.RaceName,
            StageName = raceInfo.StageName,
            PlayerFTP = Compte.MCompte.FTP,
            IsCompleted = false,
            GeneralClassificationRank = 1,
            GeneralClassificationTimeGap = 0f,
            MountainClassificationRank = 1,
            MountainClassificationPointsGap = 0,
            SprintClassificationRank = 1,
            SprintClassificationPointsGap = 0,
            GameFileName = gameFileName,
            IdCrace = raceInfo.IdCrace,
            NumCourse = raceInfo.NumCourse,
            IdParcours = raceInfo.IdParcours,
            NumEtape = raceInfo.NumEtape,
            NbStep = nbStep,
            TypeEtape = stageData.Type_Etape,
            Distance = stageData.Distance_Off,
            Elevation = stageData.D_Plus,
            Slope = (float)stageData.D_Plus / stageData.Distance_Off * 100f,
            MaxSlope = (float)stageData.Pourcent.Max(),
        };

        // The index is reloaded just before the append, so records written since the last load are
        // kept.
        CareerCentral central = LoadCentralFile();
        central.Games.Add(newGame);
        SaveCentralFile(central);

        Debug.Log($"Nouvelle partie enregistrée dans career_central.xml: {raceInfo.RaceName} (NbStep={nbStep})");
        return newGame;
    }

    // Charger les données d'une partie via GameFileName
    public CareerGameData LoadGame(string gameFileName)
    {
        // Returns null when the file is missing. SkipStage treats that as "no game in progress".
        string filePath = Path.Combine(dataPath, gameFileName);
        if (File.Exists(filePath))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CareerGameData));
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                return (CareerGameData)serializer.Deserialize(stream);
            }
        }
        return null;
    }

    // Supprimer une partie
    public void DeleteGame(string gameId)
    {
        // The per-game file is deleted before the record is removed. An unknown gameId changes
        // nothing and saves nothing.
        CareerCentral central = LoadCentralFile();
        var game = central.Games.FirstOrDefault(g => g.Id == gameId);
        if (game != null)
        {
            string filePath = Path.Combine(dataPath, game.GameFileName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            // Removes the same object that FirstOrDefault found, by reference.
            central.Games.Remove(game);
            SaveCentralFile(central);
        }
    }

    // Mettre à jour une partie
    public void UpdateGame(string gameId, CareerGame updatedGame, CareerGameData updatedData, bool isCompleted, string gameFileName = null)
    {
        CareerCentral central = LoadCentralFile();
        var game = central.Games.FirstOrDefault(g => g.Id == gameId);
        if (game != null)
        {
            // The record is replaced at its old index, so the order of the index file is kept.
            int index = central.Games.IndexOf(game);
            central.Games[index] = updatedGame;

            // The file name comes from updatedGame, not from the optional gameFileName parameter,
            // which is used only in the no-record branch.
            string filePath = Path.Combine(dataPath, updatedGame.GameFileName);
            XmlSerializer serializerData = new XmlSerializer(typeof(CareerGameData));
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                serializerData.Serialize(stream, updatedData);
            }

            // updatedGame is now the object stored in central.Games, so the completion flag and
            // the ranks set from here on are included in the save below.
            updatedGame.IsCompleted = isCompleted;
            // Ranks and gaps are computed from the data just written, always taking rider id 95 as
            // the player.
            UpdateClassifications(updatedGame, updatedData);

            // Vérifier si la course est terminée
            if (isCompleted || updatedGame.NumEtape > updatedGame.NbStep)
            {
                // Also reached when the caller passes false, for example NbStep 3 after NumEtape
                // has been raised to 4.
                updatedGame.IsCompleted = true;
                Debug.Log($"Course {updatedGame.RaceName} terminée (NumEtape={updatedGame.NumEtape}, NbStep={updatedGame.NbStep})");
            }
            else
            {
                Debug.Log($"État de la course : {updatedGame.RaceName}, NumEtape={updatedGame.NumEtape}/{updatedGame.NbStep}, StageName={updatedGame.StageName}, Elevation={updatedGame.Elevation}, Slope={updatedGame.Slope}");
            }

            // Saves the index last, after the per-game file has been written and the record's
            // fields have been updated.
            SaveCentralFile(central);

            Debug.Log($"Sauvegarde de CareerGame : IdCrace={updatedGame.IdCrace}, IdParcours={updatedGame.IdParcours}, RaceName={updatedGame.RaceName}, StageName={updatedGame.StageName}, TypeEtape={updatedGame.TypeEtape}, Distance={updatedGame.Distance}, Elevation={updatedGame.Elevation}, Slope={updatedGame.Slope}, MaxSlope={updatedGame.MaxSlope}");
        }
        else if (isCompleted && gameFileName != null)
        {
            // With no matching record, a finished game's per-game file is deleted and nothing is
            // added to the index.
            string filePath = Path.Combine(dataPath, gameFileName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                Debug.Log($"Course unique non enregistrée, fichier de partie supprimé : {filePath}");
            }
        }
    }

    // Sauter l'étape de la partie en cours (currentGameId) du joueur
    public bool SkipStage(string userId)
    {
        // A game is found only when both the login and Menu_Connexion_MT_Career.currentGameId
        // match.
        CareerGame game = LoadCentralFile().Games.FirstOrDefault(g => g.Login == userId && g.Id == Menu_Connexion_MT_Career.currentGameId);
        CareerGameData gameData = game != null ? LoadGame(game.GameFileName) : null;
        // A null here covers both a missing record and a missing per-game file.
        if (gameData == null)
        {
            Debug.LogError($"Aucune partie en cours trouvée pour {userId}");
            return false;
        }
        // A skipped stage costs the player (index 94, id 95) 180 s and 30 sprint and mountain
        // points, in the save and in the menu's tables; the race is over once NumEtape passes NbStep.
        gameData.GeneralClassification[94].Time += 180f;
        gameData.SprintClassification[94].Points -= 30;
        gameData.MountainClassification[94].Points -= 30;
        // These mirror the save changes in the menu's static arrays, so that screen shows them
        // without reloading the file.
        Menu_Connexion_MT_Career.T_Coureur[94] += 180f;
        Menu_Connexion_MT_Career.G_Coureur[94] -= 30;
        Menu_Connexion_MT_Career.PD_Coureur[94] -= 30;
        // The stage is advanced before the completion test, so NbStep 5 with NumEtape 5 becomes 6
        // and is passed as completed.
        game.NumEtape += 1;
        UpdateGame(game.Id, game, gameData, game.NumEtape > game.NbStep, game.GameFileName);
        return true;
    }

    // Mettre à jour les classements
    private void UpdateClassifications(CareerGame game, CareerGameData gameData)
    {
        // Times are sorted ascending, and OrderBy keeps list order among ties. When every time is
        // 0, rider 95 stays last and gets rank 95. FindIndex plus one turns the 0-based position
        // into a rank.
        var generalSorted = gameData.GeneralClassification.OrderBy(r => r.Time).ToList();
        int generalRank = generalSorted.FindIndex(r => r.Id == 95) + 1;
        // Assumes the list is non-empty and contains id 95; otherwise First throws.
        float bestTime = generalSorted.First().Time;
        float playerTime = generalSorted.First(r => r.Id == 95).Time;
        game.GeneralClassificationRank = generalRank;
        game.GeneralClassificationTimeGap = playerTime - bestTime;

        // Points are sorted descending, so the highest total leads. Ties keep their original order
        // here too.
        var mountainSorted = gameData.MountainClassification.OrderByDescending(r => r.Points).ToList();
        int mountainRank = mountainSorted.FindIndex(r => r.Id == 95) + 1;
        int bestMountainPoints = mountainSorted.First().Points;
        int playerMountainPoints = mountainSorted.First(r => r.Id == 95).Points;
        game.MountainClassificationRank = mountainRank;
        game.MountainClassificationPointsGap = bestMountainPoints - playerMountainPoints;

        // Same method as the mountain ranking. For example, with a leader on 40 and the player on
        // 10, the gap is 30.
        var sprintSorted = gameData.SprintClassification.OrderByDescending(r => r.Points).ToList();
        int sprintRank = sprintSorted.FindIndex(r => r.Id == 95) + 1;
        int bestSprintPoints = sprintSorted.First().Points;
        int playerSprintPoints = sprintSorted.First(r => r.Id == 95).Points;
        game.SprintClassificationRank = sprintRank;
        game.SprintClassificationPointsGap = bestSprintPoints - playerSprintPoints;
    }

    // Charger les informations de la course depuis le serveur
    private async Task<RaceInfo> GetRaceInfoFromServer(int idCrace)
    {
        WWWForm form = new WWWForm();
        // The race id is sent as the form field ID_CRACE.
        form.AddField("ID_CRACE", idCrace);
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCareerRace, form))
        {
            await www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Erreur : ChargementCareerRace");
                return null;
            }
            // Expects at least eight tab-separated fields with numbers in positions 0–3, 6 and 7.
            // Fewer fields or non-numeric text throws here, because this method has no catch,
            // unlike GetNbStepFromServer.
            string[] result = www.downloadHandler.text.Split('\t');
            return new RaceInfo
            {
                IdCrace = int.Parse(result[0]),
                IdParcours = int.Parse(result[1]),
                NumCourse = int.Parse(result[2]),
                NumEtape = int.Parse(result[3]),
                RaceName = result[4],
                StageName = result[5],
                Admin = int.Parse(result[6]),
                NeedAbo = int.Parse(result[7]),
            };
        }
    }

    // Lister les parties disponibles pour un joueur
    public List<CareerGame> GetAvailableGames(string login)
    {
        CareerCentral central = LoadCentralFile();
        // Only unfinished games belonging to this login are returned, in index order.
        return central.Games.Where(g => g.Login == login && !g.IsCompleted).ToList();
    }
}
