/*
 * Assigns each peloton bot a race strategy code and each team a jersey and strategy flag, starting
 * from the career's saved times (T_Coureur), G_Coureur and PD_Coureur, and then rolls random
 * attacks from those codes during the stage. Chargement_Stratégie_Equipe writes Strategie and team
 * STRATEGIE, and Strategie_Coureur reads both, so the first has to run before the second gives the
 * intended attacks. The remaining methods are helpers for the same scene. They split the route's
 * segment types into runs, load a route into static fields, shuffle arrays and place roadside
 * messages. They also keep the account's power records, the rider's sprint and climb points, and
 * GPX samples built from scene positions. Entry 94 of the career arrays and classements is the
 * rider, and bots use lower indices.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Strategie codes 1 to 6 are set by rules applied in sequence for each bot, so a later rule
    /// that matches overwrites an earlier one; team JERSEY and STRATEGIE are written as a side
    /// effect.
    /// </summary>
    private void Chargement_Stratégie_Equipe()
    {
        // Copies the first 95 entries so the career arrays can be sorted without reordering them;
        // all three arrays must hold at least 95 values.
        for (int i = 0; i < 95; i++)
        {
            floatab[i] = Menu_Connexion_MT_Career.T_Coureur[i];
            floatab_G[i] = Menu_Connexion_MT_Career.G_Coureur[i];
            floatab_PD[i] = Menu_Connexion_MT_Career.PD_Coureur[i];
        }
        // After these sorts floatab[0] is the lowest time and floatab_G[0] and floatab_PD[0] are
        // the highest values; the lowest time is 0 when any entry of T_Coureur is still 0.
        Array.Sort(floatab);
        floatab_G = floatab_G.OrderByDescending(x => x).ToArray();
        floatab_PD = floatab_PD.OrderByDescending(x => x).ToArray();
        for (int i = 0; i < nb_bots_peloton; i++)
        {
            // Default for role 2 bots with profil 2, 3 or 5; the gap rules below can replace it.
            if ((List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 2) || (List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 3) || (List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 5))
            {
                List_Data_Bots_Peloton[i].Strategie = 1;
            }

            // Stages left including the current one, so every threshold below shrinks as the
            // career goes on. Example: NB_STEP 5 and Num_Etape 3 give 3, a time gap limit of 45
            // and PD gaps of 315 and 393.
            var result33 = Menu_Connexion_MT_Career.NB_STEP - Menu_Connexion_MT_Career.Num_Etape + 1;

            // Applies only when bot i is more than 15 per remaining stage behind the lowest time
            // and the bot at numeroLeader has role 2.
            if (Menu_Connexion_MT_Career.T_Coureur[i] - floatab[0] > (result33) * 15 && List_Data_Bots_Peloton[numeroLeader].role == 2)
            {
                if (List_Data_Bots_Peloton[numeroLeader].profil == 2 || List_Data_Bots_Peloton[numeroLeader].profil == 3)
                {
                    if ((List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 2) || (List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 3))
                    {
                        // Far enough behind on PD, profil 2 gets 4 and profil 3 gets 3; otherwise
                        // the bot gets 6.
                        if (floatab_PD[0] - Menu_Connexion_MT_Career.PD_Coureur[i] > (result33) * 105)
                        {
                            if (List_Data_Bots_Peloton[i].profil == 2)
                            {
                                List_Data_Bots_Peloton[i].Strategie = 4;
                            }

                            if (List_Data_Bots_Peloton[i].profil == 3)
                            {
                                List_Data_Bots_Peloton[i].Strategie = 3;
                            }

                            if (List_Data_Bots_Peloton[i].profil == 5)
                            {
                                List_Data_Bots_Peloton[i].Strategie = 2;
                            }
                        }
                        else
                        {
                            // Strategie 6 makes the bot a candidate for the low-chance attack in
                            // Strategie_Coureur on stage types 3 and 4.
                            List_Data_Bots_Peloton[i].Strategie = 6;
                        }
                    }
                }


            }
            // Role 1 bots with profil 2 or 3 use a wider PD limit of 131 per remaining stage,
            // independent of their time gap.
            if ((List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 2) || (List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 3))
            {
                if (floatab_PD[0] - Menu_Connexion_MT_Career.PD_Coureur[i] > (result33) * 131)
                {
                    if (List_Data_Bots_Peloton[i].profil == 2)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 4;
                    }

                    if (List_Data_Bots_Peloton[i].profil == 3)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 3;
                    }

                    if (List_Data_Bots_Peloton[i].profil == 5)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 2;
                    }
                }
                else
                {
                    List_Data_Bots_Peloton[i].Strategie = 6;
                }
            }

            // Role 1 with profil 4 always ends this rule as 5, although the rules at the end of
            // the loop can still replace it.
            if ((List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 4))
            {
                List_Data_Bots_Peloton[i].Strategie = 5;
            }

            // Jerseys are team fields, so a later bot in the loop can overwrite a jersey set for
            // an earlier bot of the same team; nothing is set on the first stage. Every ID_TEAM
            // must match a team, because Find returns null otherwise.
            if (Menu_Connexion_MT_Career.G_Coureur[i] == floatab_G[0])
            {
                if (Menu_Connexion_MT_Career.Num_Etape > 1)
                {
                    List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY = 2;
                }
            }

            if (Menu_Connexion_MT_Career.PD_Coureur[i] == floatab_PD[0])
            {
                if (Menu_Connexion_MT_Career.Num_Etape > 1)
                {
                    List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY = 3;
                }
            }

            // Checked after G and PD, so a bot holding both the lowest time and a top G or PD
            // value leaves its team with 1.
            if (Menu_Connexion_MT_Career.T_Coureur[i] == floatab[0])
            {
                if (Menu_Connexion_MT_Career.Num_Etape > 1)
                {
                    List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY = 1;
                }
            }

            // In the second half of the career (integer division: NB_STEP 5 means stages 3
            // onward), role 1 bots within the time gap limit switch to 1, or to a profil-based
            // code when their time is still 0.
            if (List_Data_Bots_Peloton[i].role == 1 && Menu_Connexion_MT_Career.T_Coureur[i] - floatab[0] < (result33) * 15 && Menu_Connexion_MT_Career.Num_Etape > Menu_Connexion_MT_Career.NB_STEP / 2)
            {
                if (Menu_Connexion_MT_Career.T_Coureur[i] != 0)
                {
                    List_Data_Bots_Peloton[i].Strategie = 1;

                }
                else
                {
                    if (List_Data_Bots_Peloton[i].profil == 2)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 4;
                    }

                    if (List_Data_Bots_Peloton[i].profil == 3)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 3;
                    }

                    if (List_Data_Bots_Peloton[i].profil == 5)
                    {
                        List_Data_Bots_Peloton[i].Strategie = 2;
                    }
                }
            }

	        // From stage 2, a bot whose time equals the lowest one gets the same treatment
	        // whatever its role.
	        if(Menu_Connexion_MT_Career.Num_Etape > 1 && Menu_Connexion_MT_Career.T_Coureur[i] - floatab[0]  <= 0)
	        {
                // A time of 0 means no saved time, so such bots get the profil code instead of 1.
                if (Menu_Connexion_MT_Career.T_Coureur[i] != 0)
                {
	                List_Data_Bots_Peloton[i].Strategie = 1;

	            }
	            else
	            {
	                if (List_Data_Bots_Peloton[i].profil == 2)
	                {
	                    List_Data_Bots_Peloton[i].Strategie = 4;
	                }
	
	                if (List_Data_Bots_Peloton[i].profil == 3)
	                {
	                    List_Data_Bots_Peloton[i].Strategie = 3;
	                }
	
	                if (List_Data_Bots_Peloton[i].profil == 5)
	                {
	                    List_Data_Bots_Peloton[i].Strategie = 2;
	                }
	            }
	        }
        }


        // Entry 94 of the career arrays is compared with the sorted values, and the result goes to
        // the team of List_Data_Bots_Peloton[93]. G and PD jerseys do not replace a 1 already set
        // here.
        if (Menu_Connexion_MT_Career.G_Coureur[94] == floatab_G[0])
        {
            if (Menu_Connexion_MT_Career.Num_Etape > 1)
            {
                if (List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[93].ID_TEAM).JERSEY != 1)
                {
                    List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[93].ID_TEAM).JERSEY = 2;
                }
            }
        }

        if (Menu_Connexion_MT_Career.PD_Coureur[94] == floatab_PD[0])
        {
            if (Menu_Connexion_MT_Career.Num_Etape > 1)
            {
                if (List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[93].ID_TEAM).JERSEY != 1)
                {
                    List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[93].ID_TEAM).JERSEY = 3;
                }
            }
        }

        // The time jersey is written unconditionally and so replaces 2 or 3.
        if (Menu_Connexion_MT_Career.T_Coureur[94] == floatab[0])
        {
            if (Menu_Connexion_MT_Career.Num_Etape > 1)
            {
                List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[93].ID_TEAM).JERSEY = 1;
            }
        }

        // A team is flagged 1 as soon as one of its bots has Strategie 1. Strategie_Coureur then
        // blocks most attacks of that team's bots.
        for (int i = 0; i < nb_bots_peloton; i++)
        {
            if (List_Data_Bots_Peloton[i].Strategie == 1)
            {
                List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE = 1;
            }
        }
    }
    /// <summary>
    /// Called per bot tick: every rule requires Statut 0 and sets Statut 1 to start an attack, so a
    /// bot attacks at most once per call. Random.Range(1, 1000) returns 1 to 999, so each rule
    /// fires with a chance of 1 in 999 per call.
    /// </summary>
    private void Strategie_Coureur()
    {
        // A bot of a team with STRATEGIE other than 1 can start the solo attacks of stage types 2,
        // 3 and 4 (role 1, profil 1) only while no breakaway group exists.
        int i_echappee = 0;

        if (List_Group_Echapes.Count > 0)
        {
            i_echappee = 1;
        }
        for (int i = 0; i < nb_bots_peloton; i++)
        {

            // Every attack rule also needs Forme_Jour above 15 and Niveau_Lactique of at least 80,
            // except the follow rules near the end, which need 35.
            if (Type_Etape == 2 && i_echappee == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(0) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            // Same conditions as the type 2 rule, for Type_Etape 3.
            if (Type_Etape == 3 && i_echappee == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(1) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            //CAS D'ATTAQUES FIN DE CONTRE-LA-MONTRE
            if (Type_Etape == 3 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1
                && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Strategie == 3
                && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 0
                && List_Data_Bots_Peloton[i].distance / 1000 > List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].debut_km
                && List_Data_Bots_Peloton[i].distance / 1000 <= List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].fin_km && UnityEngine.Random.Range(1, 1000) == 1
                && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                // Type 3 rule for Strategie 3 bots: fires only while the last race complement has
                // en_fin 0 and distance divided by 1000 is above its debut_km and at most its
                // fin_km.
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(2) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            //ATTAQUES DES PROLOGUERS
            if (Type_Etape == 3 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0
                && (List_Data_Bots_Peloton[i].profil == 3 || (List_Data_Bots_Peloton[i].profil == 2
                && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)))
            {

                // Profil 3 bots, or profil 2 bots in the peloton, attack when the last race
                // complement has en_fin 1, they have role 2 and they are past debut_km; the team
                // STRATEGIE flag is not checked here.
                if (List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 1 && List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0
                && List_Data_Bots_Peloton[i].distance / 1000 > List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].debut_km && UnityEngine.Random.Range(1, 1000) == 1
                && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
                {
                    List_Data_Bots_Peloton[i].Statut = 1;
                    Debug.Log("(3) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                    Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
                }

            }
            // Same solo attack rule for Type_Etape 4.
            if (Type_Etape == 4 && i_echappee == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(4) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            // Type 4: role 1 profil 3 bots may attack on a segment whose type_segment is 3 while
            // more than two thirds of Distance_Off remains. Example: Distance_Off 90000 requires
            // Distance_Restante above 60000.
            if (Type_Etape == 4 && i_echappee == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].profil == 3 && List_Data_Bots_Peloton[i].Statut == 0 && type_segment[List_Data_Bots_Peloton[i].num_segment] == 3 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Distance_Restante > ((Distance_Off / 3) * 2) && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(5) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            // Type 4: Strategie 2 bots may attack on any segment whose type_segment is 3, with no
            // distance limit.
            if (Type_Etape == 4 && i_echappee == 0 && List_Data_TEAMS.Find(x => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE != 1 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Strategie == 2 && List_Data_Bots_Peloton[i].Statut == 0 && type_segment[List_Data_Bots_Peloton[i].num_segment] == 3 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(6) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            if (Type_Etape == 4 || Type_Etape == 3)
            {
                // Strategie 6 bots on stage types 3 and 4, with a chance of 1 in 1999 per call.
                if (List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Strategie == 6 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0)
                {
                    // Requires at least one of index_pd1, index_pd2 or index_pd3 to be below 10.
                    if (index_pd1 < 10 || index_pd2 < 10 || index_pd3 < 10)
                    {
                        if (UnityEngine.Random.Range(1, 2000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
                        {
                            List_Data_Bots_Peloton[i].Statut = 1;
                            Debug.Log("(7) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                            Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
                        }
                    }
                }
            }

            //FACILITATION D'ATTAQUES GRIMPEURS
            if (Type_Etape == 4 && List_Data_Bots_Peloton[i].Distance_Restante < 3000 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Strategie == 1 && List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].profil == 2 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && UnityEngine.Random.Range(1, 1000) == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 80)
            {
                // Type 4 in the last 3000 of Distance_Restante: role 2 profil 2 bots with
                // Strategie 1 may attack when the last race complement has en_fin 1.
                List_Data_Bots_Peloton[i].Statut = 1;
                Debug.Log("(2) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
            }

            if (Type_Etape == 4 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].Distance_Restante < 3000 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0)
            {
                // Follow rule: a Strategie 1 role 2 bot of profil 2 or 3 attacks at once, with no
                // random roll, when some attacking bot's time is less than 30 above its own (or
                // below it).
                for (int j = 0; j < nb_bots_peloton; j++)
                {
                    // Bot j equal to i cannot match here, because bot i still has Statut 0.
                    if (List_Data_Bots_Peloton[i].Strategie == 1 && List_Data_Bots_Peloton[j].Statut == 1 && List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && Menu_Connexion_MT_Career.T_Coureur[j] - Menu_Connexion_MT_Career.T_Coureur[i] < 30 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 35)
                    {
                        if (List_Data_Bots_Peloton[i].profil == 2 || List_Data_Bots_Peloton[i].profil == 3)
                        {
                            List_Data_Bots_Peloton[i].Statut = 1;
                            Debug.Log("(3) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                            Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
                            // Stops after the first matching attacker, so the announcement is made
                            // once.
                            break;
                        }
                    }
                }
            }

            // Same follow rule against the rider, entry 94, when Statut_Cyclist_HT is 3.
            if (Type_Etape == 4 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].Distance_Restante < 3000 && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Ligne_F_Passee == 0 && List_Data_Bots_Peloton[i].Strategie == 1 && Statut_Cyclist_HT == 3 && List_Data_Bots_Peloton[i].role == 2 && List_Data_Bots_Peloton[i].Forme_Jour > 15 && Menu_Connexion_MT_Career.T_Coureur[94] - Menu_Connexion_MT_Career.T_Coureur[i] < 30 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 35)
            {
                if (List_Data_Bots_Peloton[i].profil == 2 || List_Data_Bots_Peloton[i].profil == 3)
                {
                    List_Data_Bots_Peloton[i].Statut = 1;
                    Debug.Log("(3) Attaque de " + (List_Data_Bots_Peloton[i].ID - 1) + " - " + List_Data_Bots_Peloton[i].Name);
                    Add_Annonce("Attack of " + List_Data_Bots_Peloton[i].Name + " - Team: " + List_Data_Bots_Peloton[i].Team_Name + " - Rank: " + List_Data_Bots_Peloton[i].ClassementG + " -  '+" + Conversion_Time_String(List_Data_Bots_Peloton[i].Timer_G));
                    // Returns from the whole method, so bots after i get no rule on this call.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Splits type_segment into runs of equal values and appends one Analyse_Stage per run to
    /// List_Analyse_Stage, without clearing it first. Example: type_segment {1,1,3,3,3} with
    /// pourcent {2,4,6,8,10} gives id 1, type 1, mean 3, index 0, length 2, Dist_avt_fin 5, and id
    /// 2, type 3, mean 8, index 2, length 3, Dist_avt_fin 3.
    /// </summary>
    private void Analyse_Data_Stage()
    {
        // type_segment must not be empty, and pourcent must be at least as long.
        int current_terrain = type_segment[0];

        int terrain_count = 0;
        float sum_terrain = 0;

        int nb_stage = 0;
        int current_index = 0;

        Analyse_Stage temp;

        for (int i = 0; i < type_segment.Length; i++)
        {
            // A change of value closes the previous run, whose type is at i - 1 and whose sums do
            // not yet include index i.
            if (type_segment[i] != current_terrain)
            {
                nb_stage++;

                temp = new Analyse_Stage();
                temp.id = nb_stage;
                temp.type_terrain = type_segment[i - 1];
                temp.prc_moyen = sum_terrain / terrain_count;
                temp.index = current_index;
                temp.longueur = terrain_count;
                // Counted in entries of pourcent from the run's start to the route's end.
                temp.Dist_avt_fin = pourcent.Length - current_index;
                sum_terrain = 0;
                terrain_count = 0;
                current_terrain = type_segment[i];
                current_index = i;
                List_Analyse_Stage.Add(temp);
            }
            // Accumulates after the run check so index i starts the new run.
            terrain_count++;
            sum_terrain += (float)pourcent[i];
        }
        // The last run never meets a change inside the loop and is closed here; it starts at
        // Length minus its count.
        nb_stage++;

        temp = new Analyse_Stage();
        temp.id = nb_stage;
        temp.type_terrain = type_segment[(type_segment.Length - terrain_count)];
        temp.prc_moyen = sum_terrain / terrain_count;
        temp.index = type_segment.Length - terrain_count;
        temp.longueur = terrain_count;
        temp.Dist_avt_fin = pourcent.Length - (type_segment.Length - terrain_count);
        List_Analyse_Stage.Add(temp);
    }

    /// <summary>
    /// Copies a route into the static fields the scene reads. XYtoUTM later uses lat, lon,
    /// utm_zone, ALTI, the first waypoint and Parcours.
    /// </summary>
    public static void Charger_Training(Serialize_Parcours parcours)
    {
        pourcent = parcours.Pourcent;
        Fin_Der_Cote = parcours.Fin_Der_Cote;
        altitude = parcours.altitude;
        longitude = parcours.longitude;
        lattitude = parcours.lattitude;
        // Distance_Totale and Distance_Off both start from the route's Distance_Off.
        Distance_Totale = parcours.Distance_Off;
        Distance_Off = parcours.Distance_Off;
        nb_Segment = parcours.nb_Segment;
        D_Plus = parcours.D_Plus;
        Difficulte = parcours.Difficulte;
        Nb_Points = parcours.nb_Points;
        Multiplicateur_Points = parcours.Multiplicateur_Points;
        ID_Course = parcours.ID_Race;

        Nom_Climb = parcours.Nom_Etape;
        lat = parcours.LAT;
        lon = parcours.LON;
        ALTI = parcours.ALTI;

        utm_zone = parcours.UTM_Zone;
        hemisphere = parcours.Hemisphere;

        // Only the first waypoint is kept; XYtoUTM measures scene offsets from it.
        waypt_x = parcours.waypoint_x[0];
        waypt_z = parcours.waypoint_z[0];
        Circuit = parcours.Circuit;
        Nb_tour = parcours.Nb_tour;
        type_segment = parcours.type_segment;
        Type_Etape = parcours.Type_Etape;

        Parcours = parcours;

        // A circuit (Circuit 1) makes the path loop; any other value stops at its end.
        if (Circuit == 1)
        {
            endOfPathInstruction = PathCreation.EndOfPathInstruction.Loop;
        }
        else
        {
            endOfPathInstruction = PathCreation.EndOfPathInstruction.Stop;
        }

    }

    /// <summary>
    /// Shuffles the array in place. Position i swaps with a random position from i to the end, so
    /// each order is equally likely. Empty arrays are left as they are.
    /// </summary>
    void Melanger<T>(T[] array)
    {
        System.Random rand = new System.Random();
        int n = array.Length;
        for (int i = 0; i < n; i++)
        {

            // Next(i, n) returns i to n - 1, so an entry may stay in place.
            int r = rand.Next(i, n);

            T temp = array[i];

            array[i] = array[r];

            array[r] = temp;
        }
    }

    /// <summary>
    /// Zeroes fixed counts of entries, so each array must be at least that long: 120, 300, 600 and
    /// 1200.
    /// </summary>
    private void init_CP()
    {
        for (int i = 0; i < 120; i++)
        {
            CP2_Day[i] = 0;
        }
        for (int i = 0; i < 300; i++)
        {
            CP5_Day[i] = 0;
        }
        for (int i = 0; i < 600; i++)
        {
            CP10_Day[i] = 0;
        }

        for (int i = 0; i < 1200; i++)
        {
            CP20_Day[i] = 0;
        }
    }

    /// <summary>
    /// Places the 40 pooled messages behind point km of points_Vect3, going back 3 points each
    /// time. Message i sits between points km - 3i - 1 and km - 3i, so km must be at least 118 to
    /// keep the last index at 0 or above.
    /// </summary>
    private void PlacementEncouragements(int km)
    {
        // Example: km 200 puts the first message between points 199 and 200 and the last between
        // 82 and 83.
        int lkm = km;
        for (int i = 0; i < 40; i++)
        {
            // Définit les positions de passage
            Vector3 posB = points_Vect3[lkm - 1];
            // The midpoint of the two points is the default position when no road is hit.
            Vector3 posC = points_Vect3[lkm];
            // Calcule la direction pour le passage
            Vector3 targetDirection = (posC - posB).normalized;
            Vector3 advancedPosition = Vector3.Lerp(posB, posC, 0.5f);

            // Casts from 5 above down over 10, so a road up to 5 below the midpoint is found.
            RaycastHit[] hits = Physics.RaycastAll(advancedPosition + Vector3.up * 5, Vector3.down, 10);

            Vector3 position = advancedPosition;

            foreach (RaycastHit hit in hits)
            {
                // Only colliders tagged MyRoad count; the text is lifted 0.03 above the hit point.
                if (hit.collider.CompareTag("MyRoad"))
                {
                    position = hit.point + Vector3.up * 0.03f;
                    break;
                }
            }

            // Met à jour la position du passage
            TMPro.TextMeshPro tmp = messagePool[i];


            // Range with ints excludes the maximum, giving 0 to 10 for the texts and 0 to 93 for
            // the bot, so every case is covered. Cases 1 and 5 both give a bot name, making it
            // twice as likely, and case 0 leaves the message empty.
            int randomIndex_name_text = UnityEngine.Random.Range(0, 11);
            int randomIndex_name_bot = UnityEngine.Random.Range(0, 94);
            string str_temp = "";

            // Case 2 shows the account's Pseudo.
            switch (randomIndex_name_text)
            {
                case 0:
                    str_temp = "";
                    break;
                case 1:
                    str_temp = List_Data_Bots_Peloton[randomIndex_name_bot].Name;
                    break;
                case 2:
                    str_temp = Compte.MCompte.Pseudo;
                    break;
                case 3:
                    str_temp = "GO GO GO !";
                    break;
                case 4:
                    str_temp = "Focus";
                    break;
                case 5:
                    str_temp = List_Data_Bots_Peloton[randomIndex_name_bot].Name;
                    break;
                case 6:
                    str_temp = "! OBVATRO !";
                    break;
                case 7:
                    str_temp = "Push!";
                    break;
                case 8:
                    str_temp = "MORE POWER"; ;
                    break;

                case 9:
                    str_temp = "Breathe"; ;
                    break;

                case 10:
                    str_temp = "All out !!"; ;
                    break;
            }
            tmp.text = str_temp;

            tmp.transform.position = position;
            // Two cross products give a vector perpendicular to the direction of travel in its
            // vertical plane, used as the up axis of the look rotation.
            Vector3 tangent = Vector3.Cross(Vector3.Cross(Vector3.up, targetDirection), targetDirection).normalized;
            Quaternion rotation = Quaternion.LookRotation(targetDirection, tangent);




            // The fixed Euler turn is applied after aligning the text with the direction of
            // travel, so changing it turns every message the same way.
            tmp.transform.rotation = rotation * Quaternion.Euler(-90, -180, 0);

            // Mise à jour de la prochaine position du passage
            lkm -= 3;
        }
    }

    /// <summary>
    /// The bot leading the general classification: the lowest saved time above 0 among bots 0 to
    /// 93 (times of 0 are not ranked, as in Init_Data_Bots; the first bot on a tie, bot 0 when no
    /// time is saved yet).
    /// </summary>
    private int Quel_Num_Est_Leader()
    {
        int leader = 0;
        for (int i = 0; i < 94; i++)
        {
            float temps = Menu_Connexion_MT_Career.T_Coureur[i];
            // Example: times {0, 300, 250} keep bot 0 first, move to bot 1 because bot 0 has no
            // time, then to bot 2 because 250 is lower.
            if (temps > 0 && (Menu_Connexion_MT_Career.T_Coureur[leader] <= 0 || temps < Menu_Connexion_MT_Career.T_Coureur[leader]))
            {
                leader = i;
            }
        }
        return leader;
    }

    /// <summary>
    /// Each second before the finish: the rider's power goes into the averages (Pmoy, WKgmoy), and the
    /// account's records are raised from it (Records_CP).
    /// </summary>
    private void CP()
    {
        // The cast drops any fraction of the reading.
        int watts = (int)ANTConnectionManager.Instance.fec.instantaneousPower;
        Pmoy.Add(watts);
        // Power per kilogram; a Poids_Cycliste of 0 gives an infinite or undefined float rather
        // than an exception.
        WKgmoy.Add((float)watts / (float)Compte.MCompte.Poids_Cycliste);
        Records_CP(Pmoy);
    }

    /// <summary>
    /// The account's best powers of the day and of all time (1 s, 5 s, 15 s, 30 s, 1, 2, 5, 10, 30 and
    /// 60 min) are raised when the ride's latest average over that time beats them; pmoy holds the
    /// ride's power, one a second (the training ride's too).
    /// </summary>
    internal static void Records_CP(List<int> pmoy)
    {
        PlayerData compte = Compte.MCompte;
        // Each window in seconds is averaged from the end of pmoy, so this has to be called after
        // every second's value is added.
        Record_CP(ref compte.CP1S_Day, ref compte.CP1S_Max, Moyenne_Fin(pmoy, 1));
        Record_CP(ref compte.CP5S_Day, ref compte.CP5S_Max, Moyenne_Fin(pmoy, 5));
        Record_CP(ref compte.CP15S_Day, ref compte.CP15S_Max, Moyenne_Fin(pmoy, 15));
        Record_CP(ref compte.CP30S_Day, ref compte.CP30S_Max, Moyenne_Fin(pmoy, 30));
        Record_CP(ref compte.CP1_Day, ref compte.CP1_Max, Moyenne_Fin(pmoy, 60));
        Record_CP(ref compte.CP2_Day, ref compte.CP2_Max, Moyenne_Fin(pmoy, 120));
        Record_CP(ref compte.CP5_Day, ref compte.CP5_Max, Moyenne_Fin(pmoy, 300));
        Record_CP(ref compte.CP10_Day, ref compte.CP10_Max, Moyenne_Fin(pmoy, 600));
        Record_CP(ref compte.CP30_Day, ref compte.CP30_Max, Moyenne_Fin(pmoy, 1800));
        Record_CP(ref compte.CP60_Day, ref compte.CP60_Max, Moyenne_Fin(pmoy, 3600));
    }

    // Average of the last n seconds of power, 0 until the ride has lasted that long.
    private static int Moyenne_Fin(List<int> pmoy, int n)
    {
        // Example: {100, 200, 300} with n 2 skips one value and gives 250; the cast truncates, so
        // an average of 150.5 gives 150.
        return (pmoy.Count < n) ? 0 : (int)pmoy.Skip(pmoy.Count - n).Average();
    }

    private static void Record_CP(ref int jour, ref int max, int valeur)
    {
        // Day and all-time bests are raised independently. Example: day 250, best 400 and a value
        // of 300 give day 300 and best 400; a value of 0 never raises either.
        if (valeur > jour) { jour = valeur; }
        if (valeur > max) { max = valeur; }
    }

    /// <summary>
    /// The rider's sprint and climb points of the stage (place k of a line, from 0, is worth its
    /// points minus 2k, as announced): Points_gagnes, and "+N" in PointScore for 5 seconds after
    /// each gain.
    /// </summary>
    private void Addpoints()
    {
        Data_Race_Ballons lignes = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0];
        // Recomputed in full from every line's classement on each call rather than added up, so
        // points_temp only serves to show the change.
        int total = Points_Ligne(Classement_G1, lignes.pts_G1) + Points_Ligne(Classement_G2, lignes.pts_G2) + Points_Ligne(Classement_G3, lignes.pts_G3)
            + Points_Ligne(Classement_PD1, lignes.pts_PD1) + Points_Ligne(Classement_PD2, lignes.pts_PD2) + Points_Ligne(Classement_PD3, lignes.pts_PD3);
        // Any rise is shown as its difference and restarts the 5-call display.
        if (total > points_temp)
        {
            PointScore.text = "+" + (total - points_temp).ToString();
            Time_PointScore = 5;
        }
        else if (Time_PointScore > 0)
        {
            // Without a new gain, the text clears after 5 further calls.
            Time_PointScore--;
            if (Time_PointScore == 0)
            {
                PointScore.text = "";
            }
        }
        // Stored even when the total drops, so a later rise is measured from the new value.
        points_temp = total;
        Points_gagnes = total;
    }

    private static int Points_Ligne(int[] classement, int points)
    {
        // Example: 10 points and the rider third (index 2) give 6; absence gives 0. There is no
        // floor, so 5 points at index 4 give -3.
        int place = Array.IndexOf(classement, 94);
        return (place < 0) ? 0 : points - 2 * place;
    }

    /// <summary>
    /// Every 5 race seconds before the finish, the rider's last position (XYtoUTM) with his power,
    /// heart rate and cadence becomes a GPX sample in strava, which Send_Ranking_Career_Step5 writes.
    /// </summary>
    private void Save_Strava_File()
    {
        // Needs a position sample from XYtoUTM and stops once the rider has crossed the finish
        // line.
        if (Ligne_F_Passee_Climb_Cyclist == 0 && cp_strava_Cyclist.Count > 0)
        {
            Strava_Upload point = cp_strava_Cyclist[cp_strava_Cyclist.Count - 1];
            // Readings are taken from the trainer and sensors at the moment of sampling, not when
            // the position was taken.
            point.power = (int)ANTConnectionManager.Instance.fec.instantaneousPower;
            point.hr = (int)ANTConnectionManager.Instance.hr.heartRate;
            point.cad = ANTConnectionManager.Instance.cad.cadence;
            strava.Add(point);
        }
    }

    /// <summary>
    /// The rider's scene position as latitude, longitude and altitude, kept in cp_strava_Cyclist
    /// with its race time. The scene is in metres, x east and z north, and the route's first
    /// waypoint (waypt_x, waypt_z) lies at (lat, lon), in UTM zone utm_zone, at altitude ALTI: the
    /// position is moved in UTM from that point, then turned back to latitude and longitude.
    /// </summary>
    private void XYtoUTM(double x, double y, double z)
    {
        // The route's reference point is turned into UTM easting and northing in utm_zone.
        Detail_Training_MT.LatLon_vers_UTM(lat, lon, utm_zone, out double est, out double nord);
        // Example: with the waypoint at (100, 200), a rider at x 150, z 260 lands 50 east and 60
        // north of the reference point.
        Detail_Training_MT.UTM_vers_LatLon(est + x - waypt_x, nord + z - waypt_z, utm_zone, out double latitude, out double longitude);
        // Altitude is ALTI plus the height above the first waypoint. The time is the race start
        // plus the game timer, written with a literal Z and the invariant culture so the digits
        // and separators do not depend on the machine's locale.
        cp_strava_Cyclist.Add(new Strava_Upload
        {
            lattitude = latitude,
            longitude = longitude,
            altitude = ALTI + y - Parcours.waypoint_y[0],
            time = debut_course.AddSeconds(Timer_Game.timer_game).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture)
        });
    }
}
