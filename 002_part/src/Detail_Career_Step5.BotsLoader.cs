/*
 * Loads a race's teams, bots and course segments from the server through three chained POST
 * requests, then sets Chargement_data to 1. Each response is split into records on tab and into
 * fields on newline. Teams are stored first so that each bot can then be matched to the team that
 * lists its ID in one of five bot slots. Each bot also gets fixed starting race values and power
 * figures taken from the player's account and from ftp_partie. A failed teams or bots request, or
 * a parse error in any response, ends the coroutine before the flag is set. Data_Race_Ballons
 * holds balloon positions and point values for one course.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using System.Globalization;
using UnityEngine.SceneManagement;
using TMPro;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    // Chargement des équipes, des bots et des segments de la course
    public static IEnumerator ChargementDataBots()
    {
        Debug.Log("Début de ChargementDataBots");
        // Both lists are emptied so that running the coroutine again does not add to old results.
        // The segment list is only cleared later, once the race request has returned.
        List_Data_TEAMS.Clear();
        List_Data_Bots_Peloton.Clear();

        WWWForm form = new WWWForm();
        // This same form, with level set to 1, is sent again for the bots request further down.
        form.AddField("level", 1);

        using (UnityWebRequest wwwTeams = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementTeamsBots, form))
        {
            // Timeout is in seconds; a request that times out does not report Success, so it takes
            // the error branch below.
            wwwTeams.timeout = 10;
            yield return wwwTeams.SendWebRequest();

            if (wwwTeams.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(string.Format("Erreur : ChargementTeamsBots - Résultat: {0}, Message: {1}", wwwTeams.result, wwwTeams.error));
                yield break;
            }

            Debug.Log("ChargementTeamsBots complete!");
            // The loop stops at Length - 1, so the last piece after the final tab is never parsed.
            // For example, "a\tb\t" splits into ["a", "b", ""] and only two records are read.
            string[] lignes = wwwTeams.downloadHandler.text.Split('\t');

            // A field that int.Parse cannot read throws, and the catch ends the whole coroutine.
            // Teams added before that record stay in the list.
            try
            {
                for (int i = 0; i < lignes.Length - 1; i++)
                {
                    string[] champs = lignes[i].Split('\n');
                    // A record with fewer than 10 fields is logged and skipped. Any fields past
                    // the tenth are ignored.
                    if (champs.Length < 10)
                    {
                        Debug.LogError(string.Format("Données d'équipe incomplètes à l'index {0}: {1}", i, lignes[i]));
                        continue;
                    }

                    Data_Teams team = new Data_Teams
                    {
                        ID = int.Parse(champs[0]),
                        Name = champs[1],
                        ID_BOT1 = int.Parse(champs[2]),
                        ID_BOT2 = int.Parse(champs[3]),
                        ID_BOT3 = int.Parse(champs[4]),
                        ID_BOT4 = int.Parse(champs[5]),
                        ID_BOT5 = int.Parse(champs[6]),
                        A_SPRINTEUR = int.Parse(champs[7]),
                        A_PUNCHEUR = int.Parse(champs[8]),
                        A_GRIMPEUR = int.Parse(champs[9]),
                        STATUT_ECHAPPE = 0,
                        STRATEGIE = 0,
                        JERSEY = 0
                    };
                    List_Data_TEAMS.Add(team);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Erreur lors du traitement des données TeamsBots: " + e.Message);
                yield break;
            }

            Debug.Log("Début de la requête ChargementCareerBots");
            using (UnityWebRequest wwwBots = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementCareerBots, form))
            {
                wwwBots.timeout = 10;
                yield return wwwBots.SendWebRequest();

                if (wwwBots.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError(string.Format("Erreur : ChargementCareerBots - Résultat: {0}, Message: {1}", wwwBots.result, wwwBots.error));
                    yield break;
                }

                Debug.Log("ChargementCareerBots complete!");
                // The lignes array is reused for the bots response, which has the same tab and
                // newline layout.
                lignes = wwwBots.downloadHandler.text.Split('\t');
                // The logged count assumes the response ends with a tab, matching how the loop
                // below skips the last piece.
                Debug.Log(string.Format("Nombre de bots reçus: {0}", lignes.Length - 1));

                try
                {
                    for (int j = 0; j < lignes.Length - 1; j++)
                    {
                        string[] champs = lignes[j].Split('\n');
                        if (champs.Length < 14)
                        {
                            Debug.LogError(string.Format("Données de bot incomplètes à l'index {0}: {1}", j, lignes[j]));
                            continue;
                        }

                        Data_Bots data_bot = new Data_Bots
                        {
                            Name = champs[0],
                            plaine = int.Parse(champs[1]),
                            descente = int.Parse(champs[2]),
                            vallons = int.Parse(champs[3]),
                            montagne = int.Parse(champs[4]),
                            endurance = int.Parse(champs[5]),
                            sprint = int.Parse(champs[6]),
                            pave = int.Parse(champs[7]),
                            prologue = int.Parse(champs[8]),
                            clm = int.Parse(champs[9]),
                            recuperation = int.Parse(champs[10]),
                            profil = int.Parse(champs[11]),
                            role = int.Parse(champs[12]),
                            ID = int.Parse(champs[13])
                        };

                        // j counts every record, including skipped ones. After a skipped record,
                        // slot j of Nom_Coureurs no longer matches the bot's position in
                        // List_Data_Bots_Peloton. An index past the array's end throws and lands
                        // in the catch below.
                        Nom_Coureurs[j] = data_bot.Name;
                        // Every bot gets the same PMA, read from the logged-in account's CP5_Max.
                        // The _Save copies keep the starting PMA and FTP values.
                        data_bot.PMA = Compte.MCompte.CP5_Max;
                        data_bot.PMA_Save = data_bot.PMA;
                        // The multiplication runs before the division, so the 5 percent is not
                        // lost even with integer math. For example, ftp_partie = 200 gives 200 +
                        // 1000 / 100 = 210.
                        data_bot.FTP = ftp_partie + ftp_partie * 5 / 100;
                        data_bot.FTP_Save = data_bot.FTP;
                        // The int overload of Random.Range excludes its upper bound, so the value
                        // is between 360 and 400 inclusive.
                        data_bot.Forme_Jour = UnityEngine.Random.Range(360, 401);
                        // WPRIME and wp start at the same value.
                        data_bot.WPRIME = 23000f;
                        data_bot.wp = 23000f;
                        data_bot.Dothesprint = 0;
                        data_bot.distance = 0f;
                        data_bot.new_placement_peloton = 1f;
                        data_bot.Z_Bots = 70f;
                        data_bot.speed = 0f;
                        data_bot.num_segment = 0;
                        data_bot.Ligne_D_Passee = 0;
                        data_bot.Ligne_F_Passee = 0;
                        data_bot.waypoinIndex = 0;
                        data_bot.nb_tour = -1;
                        data_bot.estfollow = 0;
                        data_bot.offset_placement = 0.4f;
                        data_bot.Niveau_Lactique = 100f;
                        data_bot.Est_DS_Peloton = 1;
                        data_bot.Aspiration = 0;
                        data_bot.Attaque_Reussie = 0;
                        // Every bot starts with the full Distance_Off remaining, converted to
                        // float.
                        data_bot.Distance_Restante = (float)Distance_Off;
                        data_bot.Statut = 0;
                        data_bot.NB_ECHAPPE_TEAM = 0;
                        data_bot.Timing_relai_Peloton = 0;
                        data_bot.Doit_Prendre_Relais_Peloton = 0;
                        data_bot.ClassementG = 0;
                        data_bot.PTS_ClassementV = 0;
                        data_bot.PTS_ClassementPD = 0;
                        data_bot.Timer_G = 0f;

                        // Find returns the first team, in server order, that lists this bot's ID
                        // in any of its five slots. This only works because the teams request has
                        // already filled List_Data_TEAMS.
                        Data_Teams team = List_Data_TEAMS.Find(x =>
                            x.ID_BOT1 == data_bot.ID ||
                            x.ID_BOT2 == data_bot.ID ||
                            x.ID_BOT3 == data_bot.ID ||
                            x.ID_BOT4 == data_bot.ID ||
                            x.ID_BOT5 == data_bot.ID);

                        // When no team matches, Team_Name and ID_TEAM keep their default values,
                        // but the bot is still added to the peloton.
                        if (team != null)
                        {
                            data_bot.Team_Name = team.Name;
                            data_bot.ID_TEAM = team.ID;
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("Aucune équipe trouvée pour le bot ID={0}", data_bot.ID));
                        }

                        List_Data_Bots_Peloton.Add(data_bot);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Erreur lors du traitement des données CareerBots: " + e.Message);
                    yield break;
                }

                Debug.Log(string.Format("Début de la requête ChargementData_Race pour ID_PARCOURS={0}", Menu_Connexion_MT_Career.ID_PARCOURS));
                WWWForm formRace = new WWWForm();
                // The race request uses its own form, keyed by the course ID from
                // Menu_Connexion_MT_Career, instead of the level form.
                formRace.AddField("race", Menu_Connexion_MT_Career.ID_PARCOURS);

                using (UnityWebRequest wwwRace = UnityWebRequest.Post(Data_Obvatro.Serveur + Data_Obvatro.PHP_ChargementData_Race, formRace))
                {
                    wwwRace.timeout = 10;
                    yield return wwwRace.SendWebRequest();

                    // This default segment is added before the result is checked. So
                    // List_Data_Race_Complement always holds at least this entry at index 0, and
                    // any server segments come after it.
                    Data_Race_Complement segment = new Data_Race_Complement
                    {
                        ordre = 0,
                        pourcent = 0f,
                        longueur = 1f,
                        en_fin = 0,
                        debut_km = 1f,
                        fin_km = 2f
                    };
                    List_Data_Race_Complement.Clear();
                    List_Data_Race_Complement.Add(segment);

                    // Unlike the first two requests, a failure here only logs. Execution still
                    // reaches the end and sets Chargement_data with only the default segment.
                    if (wwwRace.result != UnityWebRequest.Result.Success)
                    {
                        Debug.LogError(string.Format("Erreur : ChargementData_Race - Résultat: {0}, Message: {1}", wwwRace.result, wwwRace.error));
                    }
                    else
                    {
                        Debug.Log("Chargement DATA RACE complete!");
                        lignes = wwwRace.downloadHandler.text.Split('\t');
                        Debug.Log(string.Format("Nombre de segments de course reçus: {0}", lignes.Length - 1));

                        try
                        {
                            // As with the other responses, the piece after the last tab is
                            // skipped.
                            for (int k = 0; k < lignes.Length - 1; k++)
                            {
                                string[] champs = lignes[k].Split('\n');
                                if (champs.Length < 6)
                                {
                                    Debug.LogError(string.Format("Données de course incomplètes à l'index {0}: {1}", k, lignes[k]));
                                    continue;
                                }

                                segment = new Data_Race_Complement
                                {
                                    ordre = int.Parse(champs[0]),
                                    pourcent = float.Parse(champs[1], CultureInfo.InvariantCulture),
                                    longueur = float.Parse(champs[2], CultureInfo.InvariantCulture),
                                    en_fin = int.Parse(champs[3]),
                                    debut_km = float.Parse(champs[4], CultureInfo.InvariantCulture),
                                    fin_km = float.Parse(champs[5], CultureInfo.InvariantCulture)
                                };
                                List_Data_Race_Complement.Add(segment);
                                Debug.Log(string.Format("Segment de course ajouté: ordre={0}, pourcent={1}", segment.ordre, segment.pourcent));
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("Erreur lors du traitement des données Data_Race: " + e.Message);
                            // A parse error here returns before Chargement_data is set. Segments
                            // added before the bad record stay in the list.
                            yield break;
                        }
                    }
                }

                Debug.Log("ChargementDataBots terminé, appel de Chargement_data = 1");
                // This is the only place the flag is set. By then the teams and bots lists are
                // filled and the segment list holds at least the default entry.
                Chargement_data = 1;
            }
        }
    }
}

// Structure pour les données de course
public class Data_Race_Ballons
{
    public int id_parcours; // ID du parcours
    public float G1_km;     // Position du ballon Groupe 1 en km
    public float G2_km;     // Position du ballon Groupe 2 en km
    public float G3_km;     // Position du ballon Groupe 3 en km
    public float PD1_km;    // Position du ballon points Deniveles 1 en km
    public float PD2_km;    // Position du ballon points Deniveles 2 en km
    public float PD3_km;    // Position du ballon points Deniveles 3 en km
    public int pts_G1;      // Points Groupe 1
    public int pts_G2;      // Points Groupe 2
    public int pts_G3;      // Points Groupe 3
    public int pts_PD1;     // Points Deniveles 1
    public int pts_PD2;     // Points Deniveles 2
    public int pts_PD3;     // Points Deniveles 3
}

// Composant pour faire apparaître des images d'encouragements
public class EncouragementSpawner : MonoBehaviour
{
}
