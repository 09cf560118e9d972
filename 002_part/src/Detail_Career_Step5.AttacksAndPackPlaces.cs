/*
 * Runs the road behaviour of one bot, picked by index i, according to its Statut: closing on the
 * front (1), holding power after an aborted move (2), attacking and riding in the breakaway (3),
 * dropping back (4) and two post-relaunch modes (6, 7). A successful attack creates a one-bot
 * Group_Echap entry, raises the team's breakaway count and pushes the bot's peloton slot into the
 * free-slot pool List_PDP; a caught attack renumbers its group, removes its entry and takes a slot
 * back from that pool. Most gaps are measured in waypoints against num_bot_relai, which
 * Gestion_Timing_Relai_Peloton sets by rotating the peloton's front relay every 31 timer ticks.
 * Helpers ease lateral offsets, track the leading rider, estimate finish times and turn waypoint
 * gaps into seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

//script utilisé pour les bots sur la route
public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// The status checks are separate ifs, not else-ifs, so a bot moved from 1 to 2 or from 2 to 3
    /// also runs the next block in the same call. Z_Bots is a power target in percent of the bot's
    /// FTP_CALC, as the test further down shows (Z_Bots * FTP_CALC / 100). Each block except status
    /// 1 ends by calling Ajustement_Vitesse_Peloton or its _HT variant.
    /// </summary>
    void Attaque_des_bots(int i)   //gestion des différents états des bots
    {
        if (List_Data_Bots_Peloton[i].Statut == 1)  //prérequis pour attaquer => le bot doit se trouver à 3 waypoints du num 1 donc attaquer
        {                                           //on agi sur la vitesse pour que le bot parte s'isoler dans l'echappée
            // Holds while the bot is more than 3 waypoints behind the front relay bot; once it is
            // within 3, the attack counts as not launched.
            if (List_Data_Bots_Peloton[num_bot_relai].waypoinIndex - List_Data_Bots_Peloton[i].waypoinIndex > 3)
            {
                // The speed climbs 0.2 per call toward the front bot's speed + 2. The second test
                // sees the raised value, so near the cap it hovers: front at 10, bot at 11.9 goes
                // to 12.1, then back to 12.0.
                if (List_Data_Bots_Peloton[i].speed < List_Data_Bots_Peloton[num_bot_relai].speed + 2)
                {
                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.2f;
                }
                if(List_Data_Bots_Peloton[i].speed >= List_Data_Bots_Peloton[num_bot_relai].speed + 2)
                {
                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.1f;
                }
            }
            else
            {
                List_Data_Bots_Peloton[i].Statut = 2; //si il n'a pas attaqué alors qu'il est devant, alors statut attaque avortée
            }
            // Déterminer si le num1 dépasse le bot en question alors statut 2
            if (List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex > 0)
            {
                List_Data_Bots_Peloton[i].Statut = 2;
            }
        }
        
        if (List_Data_Bots_Peloton[i].Statut == 2) //statut attaque avortée. Le bot pédale à puissance constante et redevient CM si assez fatigué
        {
            // Marks the bot as out of the peloton and sets a 150 % FTP effort until
            // Niveau_Lactique falls under 65.
            List_Data_Bots_Peloton[i].Est_DS_Peloton = 0;
            List_Data_Bots_Peloton[i].Z_Bots = 150;
            if (List_Data_Bots_Peloton[i].Niveau_Lactique < 65)
            {
                List_Data_Bots_Peloton[i].Statut = 3;
            }
            Ajustement_Vitesse_Peloton(i);
        }

        if (List_Data_Bots_Peloton[i].Statut == 3) //on gère l'attaque réussie pour le bot
        {
            // The attack succeeds once the bot is more than 20 waypoints clear of the front relay
            // bot. The Attaque_Reussie flag makes sure the group is created only once.
            if (List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex > 20 && List_Data_Bots_Peloton[i].Attaque_Reussie == 0)
            {
                //generation des groupes d'échappés. Chaque group dispose d'un ID group l'identifiant + ID relai, permet une gestion simple des relai dans l'échappée.
                List_Data_Bots_Peloton[i].Attaque_Reussie = 1;
                Listing_hors_grp.Add(i);
                // Each success opens a new group that holds only this bot. It takes the next
                // NB_GROUP number, and the bot is relay 1 with its timer at 0.
                Group_Echap g = new Group_Echap();
                g.ID_BOT = i;
                g.ID_GROUP = NB_GROUP;
                g.ID_RELAI = 1;
                g.TIMING_RELAI = 0;
                g.NB_BOTS = 1;
                g.PREND_RELAI = 1;
                g.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                List_Group_Echapes.Add(g);
                NB_GROUP++;
                // STATUT_ECHAPPE counts the team's riders in the breakaway, and Gestion_Infos
                // copies it to each bot. The team of ID_TEAM must be in List_Data_TEAMS, or Find
                // returns null and the access throws.
                List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STATUT_ECHAPPE = List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STATUT_ECHAPPE + 1;
                // The bot's slot goes back to the pool so another bot can take it, and its target
                // lateral offset is reset to 0.
                libere_Place_Peloton(i);
                List_Data_Bots_Peloton[i].newoffset = 0;
            }
            //Gestion exception
            //Si le bot a stopper son attaque et revient dans le peloton
            if (List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex < 5)
            {
                List_Data_Bots_Peloton[i].Attaque_Reussie = 0;
                List_Data_Bots_Peloton[i].Est_DS_Peloton = 1;
                List_Data_Bots_Peloton[i].Statut = 4;
                List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 0;
                List_Data_Bots_Peloton[i].Z_Bots = Peloton_Z;
            }
            //Si le bot a stopper son attaque alors qu'il était en échappée, il faut le sortir de l'échappée et soustraire cette équipe de la liste des équipes en échappé
            if (List_Data_Bots_Peloton[num_bot_relai].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex < 20 && List_Data_Bots_Peloton[i].Attaque_Reussie == 1)
            {
                List_Data_Bots_Peloton[i].Attaque_Reussie = 0;
                List_Data_Bots_Peloton[i].Est_DS_Peloton = 1;
                List_Data_Bots_Peloton[i].Statut = 4;
                List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 0;
                List_Data_Bots_Peloton[i].Z_Bots = Peloton_Z;
                List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STATUT_ECHAPPE = List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STATUT_ECHAPPE - 1;
                Debug.Log("Attaque foirée 2");
                int ccpt = 1;
                // The other members of the caught bot's group are renumbered 1, 2, 3… in list
                // order, not by their old relay order, and their relay timers are cleared. For
                // example, with list order A, i, B, A becomes relay 1 and B relay 2.
                foreach (var item in List_Group_Echapes)
                {
                    if (item.ID_GROUP == List_Group_Echapes.Find(x => x.ID_BOT == i).ID_GROUP && item.ID_BOT != i)
                    {
                            Debug.Log("item.ID_BOT" + item.ID_BOT);
                            int ajt = List_Group_Echapes.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI;
                            Debug.Log("ajt- " + ajt);
                            ajt = ajt - 1;
                            Debug.Log("ajt+ " + ajt);
                            List_Group_Echapes.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI = ccpt;
                            ccpt++;
                            List_Group_Echapes.Find(x => x.ID_BOT == item.ID_BOT).TIMING_RELAI = 0;
                    }
                }
                int _com = 0;
                // The entry is found by position and removed with RemoveAt. The break right after
                // is needed, because going on with the foreach after changing the list would
                // throw.
                foreach (var item in List_Group_Echapes)
                {
                    if (item.ID_BOT == i)
                    {
                        List_Group_Echapes.RemoveAt(_com);
                        Debug.Log("item.ID_BOT " + item.ID_BOT + " count " + _com);
                        break;
                    }
                    _com++;
                }
                // The bot takes the oldest free slot if there is one. Then the group snapshots of
                // waypoint positions are refreshed.
                Recupere_Place_Peloton(i);
                MAJ_WPT_INDEX_GRP();
            }

            //Ici on gère le comportement en echappé des bots suivant leur place dans le classement ds l'echappé
            if (List_Data_Bots_Peloton[i].Attaque_Reussie == 1 && List_Data_Bots_Peloton[i].Dothesprint != 2)
            {
                //ici un nageur solitaire en utilisera moins que les groupes nombreux qui peuvent tourner plus léger
                //Le passage de bot doit plus osciller entre le Z3 ou le Z4 (85 à 95% ftp)
                if (List_Group_Echapes.Find(x => x.ID_BOT == i).NB_BOTS == 1)
                {
                    if (Type_Etape == 2)
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 85;
                        if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 70;
                        }
                    }
                    else
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 80;
                        if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 70;
                        }
                    }
                    // If any rider of another group is at least 10 waypoints ahead (by its stored
                    // WAYPOINT_INDEX snapshot against this bot's live index), the lone rider steps
                    // up to 85 %, or stays at 70 % when exhausted.
                    foreach (var item in List_Group_Echapes)
                    {
                        if (item.WAYPOINT_INDEX - List_Data_Bots_Peloton[i].waypoinIndex >= 10 && item.ID_BOT != i)
                        {
                            if (item.ID_GROUP != List_Group_Echapes.Find(x => x.ID_BOT == i).ID_GROUP)
                            {
                                List_Data_Bots_Peloton[i].Z_Bots = 85;
                                if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                                {
                                    List_Data_Bots_Peloton[i].Z_Bots = 70;
                                }
                            }
                        }
                    }
                }
                //En cas de grp en echappées, il ne faut pas déstabiliser le grp, le relai l'équilibre et la dynamique est moins marquée
                else if (List_Group_Echapes.Find(x => x.ID_BOT == i).ID_RELAI == 1)
                {
                    if (Type_Etape == 2)
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 95;
                        if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 70;
                        }
                    }
                    if (Type_Etape == 3)
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 92;
                        if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 70;
                        }
                    }
                    if (Type_Etape == 4)
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 87;
                        if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 70;
                        }
                    }
                    // A group leader that sees another group 10 or more waypoints ahead raises the
                    // target to 97, 95 or 90 % by stage type, with the same 70 % floor when
                    // exhausted.
                    foreach (var item in List_Group_Echapes)
                    {
                        if (item.WAYPOINT_INDEX - List_Data_Bots_Peloton[i].waypoinIndex >= 10 && item.ID_BOT != i)
                        {
                            if (item.ID_GROUP != List_Group_Echapes.Find(x => x.ID_BOT == i).ID_GROUP)
                            {
                                if (Type_Etape == 2)
                                {
                                    List_Data_Bots_Peloton[i].Z_Bots = 97;
                                    if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                                    {
                                        List_Data_Bots_Peloton[i].Z_Bots = 70;
                                    }
                                }
                                if (Type_Etape == 3)
                                {
                                    List_Data_Bots_Peloton[i].Z_Bots = 95;
                                    if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                                    {
                                        List_Data_Bots_Peloton[i].Z_Bots = 70;
                                    }
                                }
                                if (Type_Etape == 4)
                                {
                                    List_Data_Bots_Peloton[i].Z_Bots = 90;
                                    if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                                    {
                                        List_Data_Bots_Peloton[i].Z_Bots = 70;
                                    }
                                }
                            }
                        }
                    }
                }
                //for the others, 0.2f more or 0.2f less ... easy
                else if (List_Group_Echapes.Find(x => x.ID_BOT == i) != null)
                {
                    // Followers pace off the bot whose relay number is one lower, which is the
                    // rider just ahead of them in the rotation. If no such entry exists in the
                    // group, nothing is changed.
                    int ID_RELAI = List_Group_Echapes.Find(x => x.ID_BOT == i).ID_RELAI - 1;
                    int ID_GROUP = List_Group_Echapes.Find(x => x.ID_BOT == i).ID_GROUP;

                    if (List_Group_Echapes.Find(x => x.ID_RELAI == ID_RELAI && x.ID_GROUP == ID_GROUP) != null)
                    {
                        int wpt_index_relai;
                        int ID_Relai;
                        int wpt_index_this;
                        wpt_index_relai = List_Group_Echapes.Find(x => x.ID_RELAI == ID_RELAI && x.ID_GROUP == ID_GROUP).WAYPOINT_INDEX;
                        ID_Relai = List_Group_Echapes.Find(x => x.ID_RELAI == ID_RELAI && x.ID_GROUP == ID_GROUP).ID_BOT;
                        wpt_index_this = 0;
                        // Both branches compute the same signed gap: waypoints from this bot to
                        // the reference bot, positive when the reference bot is ahead.
                        if(List_Group_Echapes.Find(x => x.ID_BOT == i).WAYPOINT_INDEX >= wpt_index_relai)
                        {
                            wpt_index_this = wpt_index_relai - List_Group_Echapes.Find(x => x.ID_BOT == i).WAYPOINT_INDEX;
                        }
                        if(List_Group_Echapes.Find(x => x.ID_BOT == i).WAYPOINT_INDEX < wpt_index_relai)
                        {
                            wpt_index_this = wpt_index_relai - List_Group_Echapes.Find(x => x.ID_BOT == i).WAYPOINT_INDEX;
                        }

                        // A gap under 2, including zero or negative when level or ahead, means 0.2
                        // slower than the reference bot. A gap over 2 means 0.2 faster. Since the
                        // gap is an int, the "2 to 2.4" band is exactly 2. For example, reference
                        // at 502 and this bot at 500 gives 2, so it matches speed.
                        if(wpt_index_this < 2)
                        {
                            List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[ID_Relai].speed - 0.2f;
                            List_Data_Bots_Peloton[i].placement_graphique = "Bot devant";
                        }
                        if (wpt_index_this > 2)
                        {
                            List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[ID_Relai].speed + 0.2f;
                            List_Data_Bots_Peloton[i].placement_graphique = "Bot derrière";
                        }
                        if (wpt_index_this >= 2 && wpt_index_this < 2.4)
                        {
                            List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[ID_Relai].speed;
                            List_Data_Bots_Peloton[i].placement_graphique = "Bot à la bonne place";
                            // An offset of exactly 0.4f is the value Gestion_Timing_Relai_Peloton
                            // gives a bot it moves off the front. Once the bot is in place, that
                            // offset is cleared back to 0.
                            if(List_Data_Bots_Peloton[i].newoffset == 0.4f)
                            {
                                List_Data_Bots_Peloton[i].newoffset = 0;
                            }
                        }
                    }
                }
            }
            // These finish-distance and sprint rules come after the breakaway pacing, so they
            // override any Z_Bots set above in the same call. For Type_Etape 2, a bot not yet
            // sprinting goes to 115 % in the last 2000 of Distance_Restante.
            if(List_Data_Bots_Peloton[i].Distance_Restante < 2000f && Type_Etape == 2 && List_Data_Bots_Peloton[i].Dothesprint == 0)
            {
                Debug.Log("R(0) " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name + " passe son z à 115");
                List_Data_Bots_Peloton[i].Z_Bots = 115;
                if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 1)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 70;
                }
            }
            // For Type_Etape 4 the effort steps up in three bands: 100 % from 3000 to 2000, 110 %
            // to 1000, and 120 % down to 1. There is no lactic floor in these bands.
            if (List_Data_Bots_Peloton[i].Distance_Restante < 3000f && List_Data_Bots_Peloton[i].Distance_Restante >= 2000f && Type_Etape == 4)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 100;
            }
            if (List_Data_Bots_Peloton[i].Distance_Restante < 2000f && List_Data_Bots_Peloton[i].Distance_Restante >= 1000f && Type_Etape == 4)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 110;
            }
            if (List_Data_Bots_Peloton[i].Distance_Restante < 1000f && List_Data_Bots_Peloton[i].Distance_Restante >= 1f && Type_Etape == 4)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 120;
            }
            // Once sprinting (Dothesprint 2), the bot goes all out: 300, 180 or 150 % for stage
            // type 2, 3 or 4, as long as Niveau_Lactique is above 10. Below that it falls to 70 %.
            if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Type_Etape == 2)
            {
                if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 300;
                }
                if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 70;
                }
            }
            if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Type_Etape == 3)
            {
                if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 180;
                }
                if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 70;
                }
            }
            if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Type_Etape == 4)
            {
                if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 150;
                }
                if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
                {
                    List_Data_Bots_Peloton[i].Z_Bots = 70;
                }
            }
            //Limiter le jeu d'aspi ds le peloton avec les bots et le cyclist
            if(List_Data_Bots_Peloton[i].Dothesprint == 0)
            {
                int ecart = 0;
	            if(Statut_Cyclist_HT == 3)
	            {
		            ecart = 10;
	            }
	            else
	            {
		            ecart = 17;
	            }
	            if (waypoinIndex_Cyclist >= List_Data_Bots_Peloton[i].waypoinIndex)
                {
                    // The rider must be level with or ahead of the bot, within that gap, and
                    // producing less than 130 % of ftp_partie on the ANT+ trainer. Otherwise the
                    // normal adjustment runs.
                    if(ANTConnectionManager.Instance.fec.instantaneousPower < 130 * ftp_partie / 100 && waypoinIndex_Cyclist - List_Data_Bots_Peloton[i].waypoinIndex <= ecart)
                    {
                        if (pourcent[List_Data_Bots_Peloton[i].num_segment] >= 0)
                        {
                            // On a flat or rising segment, Power.Calcul_Puissance gives the power
                            // needed for the rider's speed on that gradient. If that is within the
                            // bot's own target it keeps normal pacing, otherwise the _HT variant
                            // runs. For example, Z_Bots 85 with FTP_CALC 300 gives a 255 W limit.
                            float _puissance_suivie = Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], Vitesse_Cyclist);
                            if (_puissance_suivie <= List_Data_Bots_Peloton[i].Z_Bots * List_Data_Bots_Peloton[i].FTP_CALC / 100)
                            {
                                Ajustement_Vitesse_Peloton(i);
                            }
                            else
                            {
                                Ajustement_Vitesse_Peloton_HT(i);
                            }
                        }
                        else
                        {
                            // On descents the comparison is by speed instead. speed * 3.6 converts
                            // the bot's m/s to km/h, so it can be compared with Vitesse_Cyclist
                            // and the natural descent speed.
                            float _vitesse_suivie = Calculer_Vitesse_Naturelle_Descentes(i);
                            float _vitesse_peloton = List_Data_Bots_Peloton[i].speed * 3.6f;
                            if (Vitesse_Cyclist >= _vitesse_suivie || Vitesse_Cyclist > _vitesse_peloton)
                            {
                                Ajustement_Vitesse_Peloton_HT(i);
                            }
                            else
                            {
                                Ajustement_Vitesse_Peloton(i);
                            }
                        }
                    }
                    else
                    {
                        Ajustement_Vitesse_Peloton(i);
                    }
                }
                else
                {
                    Ajustement_Vitesse_Peloton(i);
                }
            }
            else
            {
                Ajustement_Vitesse_Peloton(i);
            }
        }

        //Statut 4 - Le bot doit retourner dans le peloton
        if(List_Data_Bots_Peloton[i].Statut == 4)
        {
            // A returning bot eases to 50 % to drift back. Once it is behind the front relay bot,
            // it becomes status 0.
            List_Data_Bots_Peloton[i].Z_Bots = 50;
            Ajustement_Vitesse_Peloton(i);
            if (List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex < 0)
            {
                Debug.Log(List_Data_Bots_Peloton[i].Name + " retourne dans le peloton");
                List_Data_Bots_Peloton[i].Statut = 0;
            }

        }

        //Statut 6 - Le bot sort de la relance vers le peloton et doit attendre un peu
        if (List_Data_Bots_Peloton[i].Statut == 6)
        {
            // Status 6 is a hard 300 % effort while Niveau_Lactique is above 45, then 70 %. Status
            // 7 uses the same rule with 150 %.
            if (List_Data_Bots_Peloton[i].Niveau_Lactique > 45)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 300;
            }
            else
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
            Ajustement_Vitesse_Peloton(i);
        }

        //Statut 7 - Le bot sort de la relance vers le peloton, il doit faire l'étape de plus il ne doit plus attendre
        if (List_Data_Bots_Peloton[i].Statut == 7)
        {
            if (List_Data_Bots_Peloton[i].Niveau_Lactique > 45)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 150;
            }
            else
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
            Ajustement_Vitesse_Peloton(i);
        }
    }

    /// <summary>
    /// Takes the first free slot in list order whose placement number is lower than the bot's own,
    /// not the lowest one. For example, with the bot at 5 and free slots 7, 3, 1, it takes 3. The
    /// bot's current slot is freed first and appended to the end, so index ccpt still points at the
    /// chosen entry. The return right after RemoveAt stops the foreach before it can step over the
    /// changed list.
    /// </summary>
    void Meilleure_Place_Peloton(int i)
    {
        int ccpt = 0;
        foreach (var item in List_PDP)
        {
            if(item.placement_peloton < List_Data_Bots_Peloton[i].placement_peloton)
            {
                libere_Place_Peloton(i);
                // newoffset is only a target; Ajustement_Offset moves offset_placement toward it
                // in small steps.
                List_Data_Bots_Peloton[i].newoffset = item.saveoffset;
                List_Data_Bots_Peloton[i].placement_peloton = item.placement_peloton;
                List_Data_Bots_Peloton[i].droitegauche = item.droitegauche;
                List_Data_Bots_Peloton[i].save_offset = item.saveoffset;
                List_PDP.RemoveAt(ccpt);
                return;
            }
            ccpt++;
        }
    }

    /// <summary>
    /// Pushes the bot's current slot into the pool and sets its slot fields to -1, meaning no slot
    /// held.
    /// </summary>
    void libere_Place_Peloton(int i)
    {
        Place_Dispo_Peloton p = new Place_Dispo_Peloton();
        // The live offset_placement is stored only for the debug listing; slot takers use
        // saveoffset.
        p.offset = List_Data_Bots_Peloton[i].offset_placement;
        p.placement_peloton = List_Data_Bots_Peloton[i].placement_peloton;
        p.droitegauche = List_Data_Bots_Peloton[i].droitegauche;
        p.saveoffset = List_Data_Bots_Peloton[i].save_offset;
        List_PDP.Add(p);
        List_Data_Bots_Peloton[i].placement_peloton = -1;
        List_Data_Bots_Peloton[i].droitegauche = -1;
        List_Data_Bots_Peloton[i].save_offset = -1;
    }

    /// <summary>
    /// Slots are handed back first in, first out (index 0). When the pool is empty the bot keeps
    /// its -1 slot fields.
    /// </summary>
    void Recupere_Place_Peloton(int i)
    {
        if(List_PDP.Count > 0)
        {
            List_Data_Bots_Peloton[i].newoffset = List_PDP[0].saveoffset;
            List_Data_Bots_Peloton[i].placement_peloton = List_PDP[0].placement_peloton;
            List_Data_Bots_Peloton[i].droitegauche = List_PDP[0].droitegauche;
            List_Data_Bots_Peloton[i].save_offset = List_PDP[0].saveoffset;
            List_PDP.RemoveAt(0);
        }
    }

    void Place_Peloton_Dispo()
    {
        foreach (var item in List_PDP)
        {
            Debug.Log("Place dispo : " + item.placement_peloton + " Offset : " + item.offset);
        }
    }
    /// <summary>
    /// Copies the team's breakaway count and the bot's peloton relay timer into its data; a bot
    /// outside the relay group gets 0.
    /// </summary>
    void Gestion_Infos(int i) //Mise à jour info Bots Peloton de la class data_bot
    {
        List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM = List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STATUT_ECHAPPE;
        if(List_Group_Relai_Peloton.Find(x => x.ID_BOT == i) != null)
        {
            List_Data_Bots_Peloton[i].Timing_relai_Peloton = List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).TIMING_RELAI;
        }
        else
        {
            List_Data_Bots_Peloton[i].Timing_relai_Peloton = 0;
        }
    }

    /// <summary>
    /// Moves the offset 0.01 per call toward newoffset. Both tests can fire in one call, so it
    /// settles within about 0.01 of the target rather than on it. For example, 0.395 toward 0.4
    /// goes to 0.405 and back to 0.395.
    /// </summary>
    void Ajustement_Offset(int i)
    {
        if (List_Data_Bots_Peloton[i].offset_placement <= List_Data_Bots_Peloton[i].newoffset)
        {
            List_Data_Bots_Peloton[i].offset_placement = List_Data_Bots_Peloton[i].offset_placement + 0.01f;
        }
        if (List_Data_Bots_Peloton[i].offset_placement >= List_Data_Bots_Peloton[i].newoffset)
        {
            List_Data_Bots_Peloton[i].offset_placement = List_Data_Bots_Peloton[i].offset_placement - 0.01f;
        }
    }
    //Mise à jour des waypoints index dans les différentes listes
    void MAJ_WPT_INDEX_GRP()
    {
        // Copies each bot's live waypoint index into its group entry, which the breakaway pacing
        // and the group-ahead checks read. The peloton relay entries also get NB_BOTS set to the
        // current group size.
        foreach (var item in List_Group_Echapes)
        {
            List_Group_Echapes.Find(x => x.ID_BOT == item.ID_BOT).WAYPOINT_INDEX = List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex;

        }
        foreach (var item in List_Group_Relai_Peloton)
        {
            List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).WAYPOINT_INDEX = List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex;
            List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).NB_BOTS = List_Group_Relai_Peloton.Count;
        }
    }
    /// <summary>
    /// Keeps the furthest waypoint reached so far and who holds it. The value only grows here, and
    /// the cyclist's check runs second, so the cyclist takes over only when strictly further;
    /// Preums is then set to 94.
    /// </summary>
    void Get_Distance_Parcourue_Preums(int i)
    {
        if(List_Data_Bots_Peloton[i].waypoinIndex > Distance_Parcourue_Preums)
        {
            Distance_Parcourue_Preums = List_Data_Bots_Peloton[i].waypoinIndex;
            Preums = i;
        }
        if(waypoinIndex_Cyclist > Distance_Parcourue_Preums)
        {
            Distance_Parcourue_Preums = waypoinIndex_Cyclist;
            Preums = 94;
        }
    }

    /// <summary>
    /// Estimates the finish time as elapsed time plus remaining distance over average speed so far.
    /// For example, timer 1000, distance 8000 and remaining 2000 give an average of 8 and a result
    /// of 1250. Both timer_game and distance must be non-zero.
    /// </summary>
    public static void Finish_bots(int i)
    {
        Classement_Etape[i] = (Timer_Game.timer_game + (List_Data_Bots_Peloton[i].Distance_Restante) / (List_Data_Bots_Peloton[i].distance / Timer_Game.timer_game));
    }

    /// <summary>
    /// The group snapshot is refreshed first, so NB_BOTS is current when a bot wraps to the back.
    /// </summary>
    void Gestion_Timing_Relai_Peloton(int i)
    {
        MAJ_WPT_INDEX_GRP();
        // Only the relay-1 bot advances the shared timer. After 31 calls every bot's relay number
        // drops by one, and relay 1 wraps to NB_BOTS. For example, relays 1, 2, 3 become 3, 1, 2.
        if(List_Group_Relai_Peloton.Find(x => x.ID_BOT == i) != null && List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).ID_RELAI == 1)
        {
	        List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).TIMING_RELAI++;
            if (List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).TIMING_RELAI > 30)
            {
                List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).TIMING_RELAI = 0;
                foreach (var item in List_Group_Relai_Peloton)
                {
                    int c = List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI;
                    c = c - 1;
                    if (c <= 0)
                    {
                        List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI = List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).NB_BOTS;
                        // Only bot i, the one whose timer ran out, held relay 1: it moves aside
                        // to the second place.
                        List_Data_Bots_Peloton[i].newoffset = 0.4f;
                        List_Data_Bots_Peloton[i].placement_peloton = 2;
                    }
                    else
                    {
                        List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI = List_Group_Relai_Peloton.Find(x => x.ID_BOT == item.ID_BOT).ID_RELAI - 1;
                    }
                    // The bot that was second takes the front.
                    if (c == 1)
                    {
                        List_Data_Bots_Peloton[item.ID_BOT].placement_peloton = 1;
                    }
                }
            }
            // This runs on every call by the relay-1 bot, not only at rotation, so num_bot_relai
            // always follows the current front bot. It needs a relay-1 entry to exist.
            num_bot_relai = List_Group_Relai_Peloton.Find(x => x.ID_RELAI == 1).ID_BOT;
        }
    }

    /// <summary>
    /// Seconds by which bot k is ahead of bot leader on the road (negative when behind).
    /// </summary>
    float Comparaison_Timing_Entre_2_Cyclistes(int k, int leader)
    {
        return Ecart_Temps(List_Data_Bots_Peloton[k].waypoinIndex, List_Data_Bots_Peloton[leader].waypoinIndex, List_Data_Bots_Peloton[leader].speed);
    }

    /// <summary>
    /// Seconds by which the rider is ahead of bot leader on the road (negative when behind).
    /// </summary>
    float Comparaison_Timing_Entre_Bot_HT(int leader)
    {
        // The rider's own speed is not used; the gap is always timed with the bot's speed, even
        // when the rider is behind.
        return Ecart_Temps(waypoinIndex_Cyclist, List_Data_Bots_Peloton[leader].waypoinIndex, List_Data_Bots_Peloton[leader].speed);
    }

    /// <summary>
    /// Time gap between two riders: the waypoints (metres) between them over the speed (m/s) of the
    /// one behind, i.e. the time it needs to reach the other's spot. Below 1 m/s (start, finish) the
    /// speed counts as 1 m/s. For example, 150 waypoints at 10 m/s give 15 s.
    /// </summary>
    static float Ecart_Temps(int waypoint_devant, int waypoint_derriere, float vitesse_derriere)
    {
        // The speed floor also applies to negative gaps. For example, 30 waypoints behind at 0.5
        // m/s counts as 1 m/s and gives -30 s.
        return (waypoint_devant - waypoint_derriere) / Mathf.Max(vitesse_derriere, 1f);
    }
}
