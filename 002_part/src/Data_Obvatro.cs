/*
 * Shared configuration is held in public static fields of a MonoBehaviour. It covers the game
 * version label, server PHP script names, base and download URLs for the game server and the
 * Strava API, local update and data file locations, and runtime values such as the logged-in
 * credentials and a data-loaded flag. Other classes read these fields directly: IntervalsManager
 * posts to Serveur + PHP_ChargementToken_Intervals, and Data_Connectors builds its file path from
 * name_data_connectors. No field is readonly or const, so any code can reassign one and every
 * later reader sees the new value.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Data_Obvatro : MonoBehaviour
{
    /// <summary>
    /// Null until other code assigns it; being static, it is shared by every instance and survives
    /// scene changes.
    /// </summary>
    public static Menu_Connexion_MT_Career.XmlCredentials credentials ;

    public static string Version_du_jeu = "V1.3.1";
    /// <summary>
    /// Each PHP_ name is a path relative to Serveur, not a full URL; request URLs are formed by
    /// plain concatenation, so Serveur must keep its trailing slash.
    /// </summary>
    public static string PHP_Connexion = "Connexion_v1.3.0.php";
    public static string PHP_CheckVersion = "CheckVersion_v1.3.0.php";
    public static string PHP_CheckVersionUpdater = "CheckVersionUpdater_v1.3.0.php";
    public static string PHP_MAJco = "MAJCO_v1.3.0.php";
    public static string PHP_MAJVersion = "MAJVERSION_v1.3.0.php";
    public static string PHP_ChargementCompte = "ChargementCompte_v1.3.0.php";
    public static string PHP_ChargementDataCompte = "ChargementDataCompte_v1.3.0.php";
    public static string PHP_CheckRaces_MT = "CheckRaces_MT_V1.3.0.php";
    public static string PHP_MAJRACE_TRAINING = "MAJRACETRAINING_v1.3.0.php";
    public static string PHP_ChargementTeamsBots = "ChargementTeamsBots_v1.3.0.php";
    public static string PHP_MAJOptions_v130 = "MAJOptions_v1.3.0.php";
    public static string PHP_ChargementCareerBots = "ChargementCareerBots_v1.3.0.php";
    public static string PHP_ChargementData_Race = "ChargementData_Race_v1.3.0.php";
    public static string PHP_ChargementToken_Intervals = "ChargementToken_Intervals_v1.3.0.php";
    public static string PHP_ChargementCareerGreen = "ChargementCareerGreen_v1.3.0.php";
    public static string PHP_ChargementCareerPD = "ChargementCareerPD_v1.3.0.php";
    public static string PHP_ChargementCountStep = "ChargementCountStep_v1.3.0.php";
    public static string PHP_ChargementCareerRace = "ChargementCareerRace_v1.3.0.php";
    public static string PHP_ChargementCareer = "ChargementCareer_v1.3.0.php";
    public static string PHP_ChargementCareerStage = "ChargementInfoRace_v1.3.0.php";
    public static string PHP_ChargementDifficulte = "ChargementDifficulte_v1.3.0.php";
    public static string PHP_ChargementAllRaces = "ChargementAllRaces_1.3.0.php";
    public static string PHP_MAJCP = "MAJCP_v1.3.0.php";
    public static string PHP_MAJKG = "MAJKG_v1.3.0.php";
    public static string PHP_MAJCareerPD = "MAJCareerPD_v1.3.0.php";
    public static string PHP_MAJCareerGreen = "MAJCareerGreen_v1.3.0.php";
    public static string PHP_MAJCareer = "MAJCareer_v1.3.0.php";
    public static string PHP_MAJRACE_END_TRAINING = "MAJRACE_END_TRAINING_v1.3.0.php";
    public static string PHP_MAJPoints = "MAJPoints_v1.3.0.php";
    public static string PHP_GET_TOKENS = "get_tokens.php";
    public static string PHP_UPDATE_TOKENS = "update_tokens.php";
    public static string PHP_CHARGEMENT_DATA_RACE_BALLONS = "ChargementData_Race_Ballons_v1.3.0.php";
    public static string PHP_MAJRACE_CAREER = "MAJRACE_CAREER_v1.3.0.php";

    public static string Serveur = "https://game-server.example/php/";
    /// <summary>
    /// Folder URL ending in a slash; a file name has to be appended to it.
    /// </summary>
    public static string parcours = "https://game-server.example/php/Download/Races_MT/";
    /// <summary>
    /// Base URL of the Strava API for the uploads sent through HttpClient.
    /// </summary>
    public static string StravaApi = "https://www.strava.com/api/v3/";

    public static string url_register = "https://game-server.example/register";
    public static string url_account = "https://game-server.example/login";
    public static string url_abonnement = "https://game-server.example/login";
    public static string url_instagram = "https://www.instagram.com/example_game/";

    /// <summary>
    /// News content comes in five numbered slots per kind: images, body texts, title texts and a
    /// second image set. Each URL points at one fixed file, so new news reaches the client by
    /// replacing those files on the server, not by changing these strings.
    /// </summary>
    public static string url_news1 = "https://game-server.example/php/Download/News/News1.png";
    public static string url_news2 = "https://game-server.example/php/Download/News/News2.png";
    public static string url_news3 = "https://game-server.example/php/Download/News/News3.png";
    public static string url_news4 = "https://game-server.example/php/Download/News/News4.png";
    public static string url_news5 = "https://game-server.example/php/Download/News/News5.png";

    public static string url_textnews1 = "https://game-server.example/php/Download/News/Text1.txt";
    public static string url_textnews2 = "https://game-server.example/php/Download/News/Text2.txt";
    public static string url_textnews3 = "https://game-server.example/php/Download/News/Text3.txt";
    public static string url_textnews4 = "https://game-server.example/php/Download/News/Text4.txt";
    public static string url_textnews5 = "https://game-server.example/php/Download/News/Text5.txt";
    public static string url_titretextnews1 = "https://game-server.example/php/Download/News/TitreText1.txt";
    public static string url_titretextnews2 = "https://game-server.example/php/Download/News/TitreText2.txt";
    public static string url_titretextnews3 = "https://game-server.example/php/Download/News/TitreText3.txt";
    public static string url_titretextnews4 = "https://game-server.example/php/Download/News/TitreText4.txt";
    public static string url_titretextnews5 = "https://game-server.example/php/Download/News/TitreText5.txt";

    public static string url_nouv1 = "https://game-server.example/php/Download/News/Nouv1.png";
    public static string url_nouv2 = "https://game-server.example/php/Download/News/Nouv2.png";
    public static string url_nouv3 = "https://game-server.example/php/Download/News/Nouv3.png";
    public static string url_nouv4 = "https://game-server.example/php/Download/News/Nouv4.png";
    public static string url_nouv5 = "https://game-server.example/php/Download/News/Nouv5.png";

    public static string url_patchnotes = "https://game-server.example/php/Download/News/PatchNotes.txt";

    /// <summary>
    /// Folder URL; a career image file name has to be appended before anything can be downloaded.
    /// </summary>
    public static string url_imgcareeer = "https://game-server.example/php/Download/Career/";

    public static string url_connecttostrava = "https://game-server.example/index.php/option-page/";

    public static string url_messagemaintenance = "https://game-server.example/php/Download/Messages/Maintenance.txt";
    public static string url_messageinformations = "https://game-server.example/php/Download/Messages/Informations.txt";

    /// <summary>
    /// Each archive has a checksum file at a sibling URL, and its local target sits in an Updater
    /// folder under Application.dataPath.
    /// </summary>
    public static string updateUrl = "https://game-server.example/php/Download/Update/Update.zip";
    public static string checksumUrl = "https://game-server.example/php/Download/Update/checksum.txt";
    /// <summary>
    /// updatePath and updaterPath are computed once, when the class's static fields are
    /// initialised, so they capture Application.dataPath at that moment, joined with a backslash
    /// separator.
    /// </summary>
    public static string updatePath = Application.dataPath + @"\Updater\Update.zip";

    public static string updaterUrl = "https://game-server.example/php/Download/Update/Updater.zip";
    public static string checksumUrlupdater = "https://game-server.example/php/Download/Update/checksumupdater.txt";
    public static string updaterPath = Application.dataPath + @"\Updater\Updater.zip";

    /// <summary>
    /// Data_Connectors uses this as the bare file name inside the Data folder; changing it points
    /// every read and write at a different file and leaves the old file unread.
    /// </summary>
    public static string name_data_connectors = "_dc";
    public static string fileName_ghosts = "ghosts.xml";

    /// <summary>
    /// Points at a script on the game server, not at StravaApi.
    /// </summary>
    public static string clients_strava = "https://game-server.example/php/Recup_ID.php";
    public static string IDCLIENT = "";
    public static string IDSECRET = "";

    /// <summary>
    /// credentialsUrl names a JSON file and uploadUrlErrors a PHP script, both in the LogErrors
    /// folder of the game server.
    /// </summary>
    public static string credentialsUrl = "https://game-server.example/php/LogErrors/xmlCredentials.json";
    public static string uploadUrlErrors = "https://game-server.example/php/LogErrors/Send_logs_Errors.php";

    public static string XML_IDSECRET = "";

    /// <summary>
    /// Starts false on each launch; being static, it keeps its value across scene loads until code
    /// sets it.
    /// </summary>
    public static bool DataIsLoaded = false;
}
