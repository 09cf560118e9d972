/*
 * Sets the speed and effort target of each bot in the peloton. Gestion_Peloton sets the bot's
 * effort zone Z_Bots, and the shared Peloton_Z, from the stage type, the distance ridden and a
 * random bonus per bump. Placement_Peloton keeps a bot at its slot behind the relay bot
 * num_bot_relai by copying that bot's speed with a small offset, or drops it and hands it to
 * Ajustement_Vitesse_Peloton. Ajustement_Vitesse_Peloton moves speed in steps chosen by power
 * bands until the power Power.Calcul_Puissance gives at the current speed meets the Z_Bots share
 * of FTP. Ajustement_Vitesse_Peloton_HT paces the relay bot against waypoinIndex_Cyclist, and
 * Calculer_Vitesse_Naturelle_Descentes returns a descent speed in km/h; every method changes the
 * bot at index i of List_Data_Bots_Peloton in place, with speed multiplied by 3.6 when a km/h
 * value is needed.
 */
using System.Linq;
using System.Security.Policy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Sets speed, placement_graphique and Est_DS_Peloton for bot i relative to the relay bot. The
    /// blocks run in sequence and a later block overwrites fields an earlier one set, so the order
    /// of the range checks decides the result.
    /// </summary>
    void Placement_Peloton(int i)
    {
        // The target gap grows by the relay group size only when the group holds two or more
        // entries; a null list or a single entry adds nothing.
        var compte_relai = 0;
        if (List_Group_Relai_Peloton != null)
        {
            if (List_Group_Relai_Peloton.Count > 1)
            {
                compte_relai = List_Group_Relai_Peloton.Count;
            }
        }

        float compare = 0f; 

        // A positive compare means bot i is that many waypoints behind the relay bot; the target
        // gap is placement_peloton + compte_relai. Example: relay at 500, bot at 492, placement 5,
        // group of 3 gives compare 8 and target 8, so only the right-place window below matches.
        compare = (List_Data_Bots_Peloton[num_bot_relai].waypoinIndex - List_Data_Bots_Peloton[i].waypoinIndex);

        // Normal following applies only to a bot that is not the relay bot, is past waypoint 2, is
        // not due to take a relay, is not sprinting, and has Niveau_Lactique of at least 10; below
        // 10 the next block takes over.
        if (i != num_bot_relai && List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Dothesprint == 0 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 10)
        {
            // Ahead of its slot, the bot rides 0.2 slower than the relay bot so the gap opens.
            if (compare < (List_Data_Bots_Peloton[i].placement_peloton + compte_relai))
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed - 0.2f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot devant";
                List_Data_Bots_Peloton[i].Est_DS_Peloton = 1;
            }

            if (compare > (List_Data_Bots_Peloton[i].placement_peloton + compte_relai))
            {
                // A bot 20 or more waypoints beyond its target gap with Niveau_Lactique of 20 or
                // less leaves the peloton and frees its slot through libere_Place_Peloton. This
                // comes first so the following check already sees Est_DS_Peloton at 0 in the same
                // call.
                if (compare >= (List_Data_Bots_Peloton[i].placement_peloton + compte_relai + 20) && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1 && List_Data_Bots_Peloton[i].Niveau_Lactique <= 20)
                {
                    List_Data_Bots_Peloton[i].Est_DS_Peloton = 0;
                    libere_Place_Peloton(i);
                }

                // Still counted in the peloton, the bot chases at the relay speed plus 0.2.
                if (List_Data_Bots_Peloton[i].Est_DS_Peloton == 1f)
                {
                    //on accelère on derrière faut revenir

                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed + 0.2f;
                    List_Data_Bots_Peloton[i].placement_graphique = "Bot derrière";
                }
                else
                //faut d'abord recréer la place que le bot a quitter
                {
                    // A dropped bot stops copying the relay speed; it gets its own zone and
                    // Ajustement_Vitesse_Peloton derives its speed from power.
                    List_Data_Bots_Peloton[i].placement_graphique = "Bot lâché";

                    if (List_Data_Bots_Peloton[i].Statut == 1)
                    {
                        List_Data_Bots_Peloton[i].Statut = 0;
                    }

                    // With Niveau_Lactique of 70 or more the bot rides 10 zone points above the
                    // relay bot, capped at 100 (relay at 95 gives 100, relay at 80 gives 90);
                    // otherwise it settles at 70.
                    if (List_Data_Bots_Peloton[i].Niveau_Lactique >= 70)
                    {
                        if (List_Data_Bots_Peloton[num_bot_relai].Z_Bots + 10 <= 100)
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = List_Data_Bots_Peloton[num_bot_relai].Z_Bots + 10;
                        }
                        else
                        {
                            List_Data_Bots_Peloton[i].Z_Bots = 100;
                        }

                        Ajustement_Vitesse_Peloton(i);
                    }
                    else
                    {
                        List_Data_Bots_Peloton[i].Z_Bots = 70;
                        Ajustement_Vitesse_Peloton(i);
                    }
                }
            }

            // The window runs from the target gap up to 1.2 times it. It comes after the branches
            // above and overwrites their speed, label and Est_DS_Peloton, so a bot just behind its
            // slot (target 10, compare 11) counts as in place even if Est_DS_Peloton was 0. When
            // the target is 0 the window is empty.
            if (compare >= (List_Data_Bots_Peloton[i].placement_peloton + compte_relai) && compare < (List_Data_Bots_Peloton[i].placement_peloton + compte_relai) * 1.2)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot à la bonne place";
                List_Data_Bots_Peloton[i].Est_DS_Peloton = 1;
            }

            // A bot outside the peloton rejoins once it is under 40 waypoints behind the relay
            // bot: Recupere_Place_Peloton gives it a slot back and it is marked as in the peloton
            // again.
            if (List_Data_Bots_Peloton[i].Est_DS_Peloton == 0)
            {
                if ((List_Data_Bots_Peloton[num_bot_relai].waypoinIndex - List_Data_Bots_Peloton[i].waypoinIndex) < 40)
                {
                    Recupere_Place_Peloton(i);
                    List_Data_Bots_Peloton[i].Est_DS_Peloton = 1;
                }
            }
        }

        // Same conditions as the first block but with Niveau_Lactique under 10: the bot is
        // labelled as struggling, its zone is forced to 70 and power decides its speed.
        // Est_DS_Peloton is left as it was.
        if (i != num_bot_relai && List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Dothesprint == 0 && List_Data_Bots_Peloton[i].Niveau_Lactique < 10)
        {
            List_Data_Bots_Peloton[i].placement_graphique = "Bot en perdition";

            if (compare < List_Data_Bots_Peloton[i].placement_peloton + compte_relai)
            {
                List_Data_Bots_Peloton[i].placement_graphique = "Bot en perdition devant";
            }

            List_Data_Bots_Peloton[i].Z_Bots = 70;
            Ajustement_Vitesse_Peloton(i);
        }

        // Sprint targets depend on Dothesprint (1 or 2) and Type_Etape (2, 3 or 4, labelled flat,
        // punch and mountain). Level 1 uses 130, 130 and 120, level 2 uses 300, 180 and 150, and a
        // spent bot falls to 70. Level 1 keeps its target at Niveau_Lactique exactly 10, while
        // level 2 needs more than 10. These blocks only set Z_Bots; the speed follows at the end
        // of the method.
        if (List_Data_Bots_Peloton[i].Dothesprint == 1 && Detail_Career_Step5.Type_Etape == 2)
        {
            //PLAT

            if (List_Data_Bots_Peloton[i].Niveau_Lactique >= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 130;
            }
            else
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }

        if (List_Data_Bots_Peloton[i].Dothesprint == 1 && Detail_Career_Step5.Type_Etape == 3)
        {
            //PUNCH

            if (List_Data_Bots_Peloton[i].Niveau_Lactique >= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 130;
            }
            else
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }

        if (List_Data_Bots_Peloton[i].Dothesprint == 1 && Detail_Career_Step5.Type_Etape == 4)
        {
            //MONTAGNE

            if (List_Data_Bots_Peloton[i].Niveau_Lactique >= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 120;
            }
            else
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }

        // Z_Bots of 300 is also the value that makes Ajustement_Vitesse_Peloton use the bot's
        // sprint coefficient instead of the terrain one.
        if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Detail_Career_Step5.Type_Etape == 2)
        {
            //PLAT

            if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 300;
            }

            if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }

        if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Detail_Career_Step5.Type_Etape == 3)
        {
            //PUNCH

            if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 180;
            }

            if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }

        if (List_Data_Bots_Peloton[i].Dothesprint == 2 && Detail_Career_Step5.Type_Etape == 4)
        {
            //MONTAGNE

            if (List_Data_Bots_Peloton[i].Niveau_Lactique > 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 150;
            }

            if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 10)
            {
                List_Data_Bots_Peloton[i].Z_Bots = 70;
            }
        }
        // VERIFICATION RELAIS 

        if (List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && i != num_bot_relai && List_Data_Bots_Peloton[i].Dothesprint == 0)
        {
            // A bot due to take a relay tracks the group entry whose ID_RELAI is one below its
            // own: wayp and id_bo are that entry's waypoint and bot. The code expects both entries
            // to be present in List_Group_Relai_Peloton. Both branches below compute the same
            // value, the predecessor's waypoint minus the bot's own.
            int id_r = List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).ID_RELAI - 1;
            int wayp = List_Group_Relai_Peloton.Find(x => x.ID_RELAI == id_r).WAYPOINT_INDEX;
            int id_bo = List_Group_Relai_Peloton.Find(x => x.ID_RELAI == id_r).ID_BOT;
            int compare_bot_to_taker = 0;

            if (List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).WAYPOINT_INDEX >= wayp)
            {
                compare_bot_to_taker = wayp - List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).WAYPOINT_INDEX;
            }

            if (List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).WAYPOINT_INDEX < wayp)
            {
                compare_bot_to_taker = wayp - List_Group_Relai_Peloton.Find(x => x.ID_BOT == i).WAYPOINT_INDEX;
            }

            // The aim is to sit exactly 2 waypoints behind the predecessor. Under 2, including
            // when the bot is ahead, it rides 0.1 below the predecessor's speed; above 2 it rides
            // 0.1 over it. compare_bot_to_taker is an int, so the 2 to 2.4 window matches only 2,
            // which no other branch matches.
            if (compare_bot_to_taker < 2)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[id_bo].speed - 0.1f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot devant";
            }

            if (compare_bot_to_taker > 2)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[id_bo].speed + 0.1f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot derrière";
            }

            if (compare_bot_to_taker >= 2 && compare_bot_to_taker < 2.4)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[id_bo].speed;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot à la bonne place";

                // At the right place, a newoffset of exactly 0.4 is cleared to 0.
                if (List_Data_Bots_Peloton[i].newoffset == 0.4f)
                {
                    List_Data_Bots_Peloton[i].newoffset = 0;
                }
            }
        }

        // Every sprinting bot, at either level, gets its speed from power using the zone set
        // above. Non-sprinting bots reach Ajustement_Vitesse_Peloton in this method only through
        // the dropped or struggling branches.
        if (List_Data_Bots_Peloton[i].Dothesprint != 0)
        {
            Ajustement_Vitesse_Peloton(i);
        }
    }
    /// <summary>
    /// Paces only the relay bot (i equal to num_bot_relai) when it is past waypoint 2, not
    /// sprinting and has Niveau_Lactique above 1. Both branches compute the same difference: how
    /// far waypoinIndex_Cyclist is ahead of the bot.
    /// </summary>
    private void Ajustement_Vitesse_Peloton_HT(int i)
    {
        float compare = 0f;

        if (i == num_bot_relai && List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].Dothesprint == 0 && List_Data_Bots_Peloton[i].Niveau_Lactique > 1)
        {
            if (List_Data_Bots_Peloton[i].waypoinIndex >= Detail_Career_Step5.waypoinIndex_Cyclist)
            {
                compare = (Detail_Career_Step5.waypoinIndex_Cyclist - List_Data_Bots_Peloton[i].waypoinIndex);
            }
            if (List_Data_Bots_Peloton[i].waypoinIndex < Detail_Career_Step5.waypoinIndex_Cyclist)
            {
                compare = (Detail_Career_Step5.waypoinIndex_Cyclist - List_Data_Bots_Peloton[i].waypoinIndex);
            }

            // Within 2 waypoints, or ahead, the bot slows by 0.2; more than 2 behind, it gains
            // 0.3. At exactly 2 this branch subtracts 0.2, then the window below overwrites speed
            // with Vitesse_Cyclist / 3.6 (km/h to m/s). Changes are relative to the bot's own
            // speed, so repeated calls add up.
            if (compare <= 2)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.2f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot devant";
            }

            if (compare > 2)
            {
                List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.3f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot derrière";
            }

            if (compare >= 2 && compare < 2.2)
            {
                List_Data_Bots_Peloton[i].speed = Detail_Career_Step5.Vitesse_Cyclist / 3.6f;
                List_Data_Bots_Peloton[i].placement_graphique = "Bot à la bonne place";
            }

        }
    }
    /// <summary>
    /// Moves bot i's speed toward the power its zone allows: Z_Bots percent of FTP scaled by
    /// coefpourcentage percent. Example: FTP 300, coefficient 100 and Z_Bots 70 give 210 W. Speed
    /// changes in fixed steps chosen by the size of the watt gap, so reaching the target takes
    /// several calls. When arret_creation_route is not 0, the bot is stopped instead.
    /// </summary>
    private void Ajustement_Vitesse_Peloton(int i)
    {
        if (arret_creation_route == 0)
        {
            double coefpourcentage = 1;

            // The terrain coefficient follows the type of the bot's current segment: 1 to 4 map to
            // plaine, vallons, montagne and descente, and any other type leaves 1.
            switch (type_segment[List_Data_Bots_Peloton[i].num_segment])
            {
                case 1:
                    coefpourcentage = List_Data_Bots_Peloton[i].plaine;
                    break;
                case 2:
                    coefpourcentage = List_Data_Bots_Peloton[i].vallons;
                    break;
                case 3:
                    coefpourcentage = List_Data_Bots_Peloton[i].montagne;
                    break;
                case 4:
                    coefpourcentage = List_Data_Bots_Peloton[i].descente;
                    break;
            }

            // A Z_Bots of 300, set for the strongest sprint, swaps in the sprint coefficient
            // whatever the terrain.
            if (List_Data_Bots_Peloton[i].Z_Bots == 300)
            {
                coefpourcentage = List_Data_Bots_Peloton[i].sprint;
            }

            // On slopes above -1 percent, only a surplus of target power over the power
            // Calcul_Puissance gives for the slope and current km/h raises speed. Bigger gaps give
            // bigger steps: 630 W or more adds 0.61, under 106 W adds 0.01. Example: a 210 W
            // target against 80 W needed is a 130 W surplus, which adds 0.02.
            if (pourcent[List_Data_Bots_Peloton[i].num_segment] > -1)
            {
                if (Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6) <= List_Data_Bots_Peloton[i].Z_Bots * (List_Data_Bots_Peloton[i].FTP * coefpourcentage / 100f) / 100f)
                {
                    double watt2 = List_Data_Bots_Peloton[i].Z_Bots * (List_Data_Bots_Peloton[i].FTP * coefpourcentage / 100f) / 100f - Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6);
                    if (watt2 >= 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.61f; }
                    if (watt2 >= 450 && watt2 < 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.16f; }
                    if (watt2 >= 345 && watt2 < 450) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.11f; }
                    if (watt2 >= 261 && watt2 < 345) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.06f; }
                    if (watt2 >= 195 && watt2 < 261) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.04f; }
                    if (watt2 >= 143 && watt2 < 195) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.03f; }
                    if (watt2 >= 106 && watt2 < 143) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.02f; }
                    if (watt2 < 106) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.01f; }
                }
            }
            else
            {
                //Descente
                float aero = 1.962f / (float)((Compte.MCompte.Poids_Velo + Compte.MCompte.Poids_Cycliste) * 10f);
                float Vt = 100f;
                float pente = 9.81f * (float)(pourcent[List_Data_Bots_Peloton[i].num_segment] / 100d + 0.001f) / aero;
                float vrr = Mathf.Sqrt(Vt - pente);

                // On steeper descents the surplus is measured against 35 percent of the scaled FTP
                // instead of the Z_Bots target, with steps of at most 0.1. A negative surplus also
                // falls in the last band, so speed still rises by 0.005.
                double watt2 = (35f * (List_Data_Bots_Peloton[i].FTP * coefpourcentage / 100f) / 100f) - Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6);
                if (watt2 >= 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.1f; }
                if (watt2 >= 450 && watt2 < 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.08f; }
                if (watt2 >= 345 && watt2 < 450) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.05f; }
                if (watt2 >= 261 && watt2 < 345) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.03f; }
                if (watt2 >= 195 && watt2 < 261) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.02f; }
                if (watt2 >= 143 && watt2 < 195) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.015f; }
                if (watt2 >= 106 && watt2 < 143) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.01f; }
                if (watt2 < 106) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed + 0.005f; }
            }

            // Runs after either branch and uses the speed they may have just changed, so one call
            // can raise speed and then lower it. It always compares against the Z_Bots target, on
            // descents too. The braking bands mirror the rises: 630 W or more over removes 0.6,
            // under 106 W removes 0.005. Example: 260 W needed against a 210 W target is 50 W
            // over, giving -0.005.
            if (Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6) > List_Data_Bots_Peloton[i].Z_Bots * (List_Data_Bots_Peloton[i].FTP * coefpourcentage / 100f) / 100f)
            {
                double watt2 = Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6) - List_Data_Bots_Peloton[i].Z_Bots * (List_Data_Bots_Peloton[i].FTP * coefpourcentage / 100f) / 100f;

                if (watt2 >= 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.6f; }
                if (watt2 >= 450 && watt2 < 630) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.15f; }
                if (watt2 >= 345 && watt2 < 450) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.1f; }
                if (watt2 >= 261 && watt2 < 345) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.05f; }
                if (watt2 >= 195 && watt2 < 261) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.03f; }
                if (watt2 >= 143 && watt2 < 195) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.02f; }
                if (watt2 >= 106 && watt2 < 143) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.01f; }
                if (watt2 < 106) { List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[i].speed - 0.005f; }
            }
        }
        else
        {
            List_Data_Bots_Peloton[i].speed = 0;
        }
    }
    /// <summary>
    /// Returns a descent speed in km/h, the larger of a slope-driven speed and the speed
    /// Power.Estimer_Vitesse_Puissance gives for 35 percent of the descente-scaled FTP.
    /// </summary>
    private float Calculer_Vitesse_Naturelle_Descentes(int i)
    {
        float pente = (float)pourcent[List_Data_Bots_Peloton[i].num_segment];
        float ftp = (float)List_Data_Bots_Peloton[i].FTP;
        float coefpourcent = (float)List_Data_Bots_Peloton[i].descente; // Pourcentage de FTP pour la descente
        float weight = (float)Compte.MCompte.Poids_Velo + Compte.MCompte.Poids_Cycliste; // Poids du vélo et du cycliste (en kg)
        // Paramètres fixes
        float aero = 1.962f / (weight * 10f);
        float Vt = 100f; // Vitesse de référence
        // Example with 80 kg in total: aero = 1.962 / 800 ≈ 0.00245. At -5 percent, pent = 9.81 ×
        // (-0.049) / 0.00245 ≈ -196, so slopeSpeed = √296 ≈ 17.2 m/s, about 62 km/h. Steeper
        // descents give a larger value.
        float pent = 9.81f * (pente / 100f + 0.001f) / aero;
        float slopeSpeed = Mathf.Sqrt(Vt - pent); // Vitesse induite par la pente (en m/s)

        // Calcul du FTP ajusté pour la descente
        float adjustedFtp = 35f * (ftp * coefpourcent / 100f) / 100f;

        // Estimer la vitesse maximale atteignable avec cette puissance ajustée
        float maxPowerSpeed = Power.Estimer_Vitesse_Puissance(pente, adjustedFtp, weight);

        // La vitesse naturelle est la plus forte entre la vitesse induite par la pente et celle liée au FTP descente
        return Math.Max(slopeSpeed, maxPowerSpeed / 3.6f) * 3.6f; // Conversion en km/h
    }
    /// <summary>
    /// Sets the effort zone Z_Bots of bot i and the shared Peloton_Z, only for a bot with
    /// placement_peloton 1. Bots 90 to 93 follow a separate, simpler rule at the end; the others
    /// also need Distance_Parcourue_Preums to be non-zero.
    /// </summary>
    void Gestion_Peloton(int i)
    {
        if (i != 90 && i != 91 && i != 92 && i != 93 && List_Data_Bots_Peloton[i].placement_peloton == 1)
        {
            int Km_Number_N = 0;

            if (Distance_Parcourue_Preums != 0)
            {
                // If the last List_Data_Race_Complement entry is marked en_fin and has longueur of
                // at least 3, a bot past its debut_km rides at zone 100. Km_Number_N then blocks
                // the distance-based zone below.
                if (List_Data_Race_Complement.Count != 0 && List_Data_Race_Complement.Last().en_fin == 1 && List_Data_Race_Complement.Last().longueur >= 3)
                {
                    if (List_Data_Bots_Peloton[i].distance / 1000f >= List_Data_Race_Complement.Last().debut_km)
                    {
                        Peloton_Z = 100;
                        List_Data_Bots_Peloton[i].Z_Bots = 100;
                        Km_Number_N = 1;
                    }
                }

                // When NB_STEP is 1, the _classic additions and the wider bump ranges are used;
                // otherwise the _stage additions and narrower ranges.
                if (Menu_Connexion_MT_Career.NB_STEP == 1)
                {

                    if (Km_Number_N == 0)
                    {
                        // Finds the first entry whose debut_km to fin_km range, multiplied by
                        // 1000, contains the bot's waypoinIndex; the result is null when none
                        // does.
                        Data_Race_Complement bump_current = List_Data_Race_Complement.FirstOrDefault(d => List_Data_Bots_Peloton[i].waypoinIndex >= (d.debut_km * 1000) && List_Data_Bots_Peloton[i].waypoinIndex <= (d.fin_km * 1000));


                        // current_bump and bump_ajout are fields, so the random bonus is drawn
                        // once when the bot enters a new entry and kept while it stays there;
                        // leaving every entry resets it to 0. UnityEngine.Random.Range with ints
                        // excludes the upper bound, so the bonus is 1 to 14 for type 2, 1 to 12
                        // for type 3 and 1 to 4 for type 4.
                        if (bump_current != current_bump)
                        {
                            current_bump = bump_current;

                            if (bump_current != null)
                            {
                                if (Detail_Career_Step5.Type_Etape == 2)
                                {
                                    bump_ajout = UnityEngine.Random.Range(1, 15); // Change interval selon difficulté et longueur etape
                                }
                                if (Detail_Career_Step5.Type_Etape == 3)
                                {
                                    bump_ajout = UnityEngine.Random.Range(1, 13); // Change interval selon difficulté et longueur etape
                                }
                                if (Detail_Career_Step5.Type_Etape == 4)
                                {
                                    bump_ajout = UnityEngine.Random.Range(1, 5); // Change interval selon difficulté et longueur etape
                                }
                            }
                            else
                            {
                                bump_ajout = 0;
                            }
                        }

                        int coef_bump = bump_ajout;
                        // vari grows with whole kilometres ridden and reaches 20 points one
                        // kilometre before Distance_Off. Example: Distance_Off 150000 gives 20 /
                        // 149 ≈ 0.134 per km; at 75.6 km, (int) gives 75 and vari ≈ 10.1.
                        float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);

                        if (Detail_Career_Step5.Type_Etape == 2)
                        {
                            // Peloton_Z takes vari cut to an int while Z_Bots keeps the fraction,
                            // so a vari of 10.1 adds 10 to Peloton_Z and 10.1 to Z_Bots.
                            Peloton_Z = Detail_Career_Step5.diff_plat + (int)vari + Detail_Career_Step5.ajout_plat_classic + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_plat + vari + Detail_Career_Step5.ajout_plat_classic + coef_bump;
                        }

                        if (Detail_Career_Step5.Type_Etape == 3)
                        {
                            Peloton_Z = Detail_Career_Step5.diff_punch + (int)vari + Detail_Career_Step5.ajout_punch_classic + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_punch + vari + Detail_Career_Step5.ajout_punch_classic + coef_bump;
                        }
                        if (Detail_Career_Step5.Type_Etape == 4)
                        {
                            Peloton_Z = Detail_Career_Step5.diff_montagne + (int)vari + Detail_Career_Step5.ajout_mountain_classic + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_montagne + vari + Detail_Career_Step5.ajout_mountain_classic + coef_bump;
                        }
                    }
                }
                else
                {
                    // Unlike the NB_STEP 1 path, the bump is looked up and re-rolled even while
                    // the final-climb rule holds, but its bonus is only applied when Km_Number_N
                    // is 0. The ranges here give 1 to 12, 1 to 9 and 1 to 2.
                    Data_Race_Complement bump_current = List_Data_Race_Complement.FirstOrDefault(d => List_Data_Bots_Peloton[i].waypoinIndex >= (d.debut_km * 1000) && List_Data_Bots_Peloton[i].waypoinIndex <= (d.fin_km * 1000));

                    if (bump_current != current_bump)
                    {
                        current_bump = bump_current;

                        if (bump_current != null)
                        {
                            if (Detail_Career_Step5.Type_Etape == 2)
                            {
                                bump_ajout = UnityEngine.Random.Range(1, 13); // Change interval selon difficulté et longueur etape
                            }
                            if (Detail_Career_Step5.Type_Etape == 3)
                            {
                                bump_ajout = UnityEngine.Random.Range(1, 10); // Change interval selon difficulté et longueur etape
                            }
                            if (Detail_Career_Step5.Type_Etape == 4)
                            {
                                bump_ajout = UnityEngine.Random.Range(1, 3); // Change interval selon difficulté et longueur etape
                            }
                        }
                        else
                        {
                            bump_ajout = 0;
                        }
                    }





                    int coef_bump = bump_ajout;
                    if (Km_Number_N == 0)
                    {
                        if (Detail_Career_Step5.Type_Etape == 2)
                        {
                            float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                            Peloton_Z = Detail_Career_Step5.diff_plat + (int)vari + Detail_Career_Step5.ajout_plat_stage + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_plat + vari + Detail_Career_Step5.ajout_plat_stage + coef_bump;
                        }



                        if (Detail_Career_Step5.Type_Etape == 3)
                        {
                            float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                            Peloton_Z = Detail_Career_Step5.diff_punch + (int)vari + Detail_Career_Step5.ajout_punch_stage + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_punch + vari + Detail_Career_Step5.ajout_punch_stage + coef_bump;
                        }

                        if (Detail_Career_Step5.Type_Etape == 4)
                        {
                            float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                            Peloton_Z = Detail_Career_Step5.diff_montagne + (int)vari + Detail_Career_Step5.ajout_mountain_stage + coef_bump;
                            List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_montagne + vari + Detail_Career_Step5.ajout_mountain_stage + coef_bump;
                        }
                    }
                }
            }
        }


        // Bots 90 to 93 with placement_peloton 1 get only the base zone plus vari, with no stage
        // addition or bump. This applies only when Niveau_Lactique is 25 or less or
        // consigne_team_ht is -1; otherwise this method leaves their zone as it is. These branches
        // do not check Distance_Parcourue_Preums.
        if ((i == 90 || i == 91 || i == 92 || i == 93) && List_Data_Bots_Peloton[i].placement_peloton == 1)
        {
            if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 25 || consigne_team_ht == -1)
            {
                if (Detail_Career_Step5.Type_Etape == 2)
                {
                    float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                    Peloton_Z = Detail_Career_Step5.diff_plat + (int)vari;
                    List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_plat + vari;
                }

                if (Detail_Career_Step5.Type_Etape == 3)
                {
                    float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                    Peloton_Z = Detail_Career_Step5.diff_punch + (int)vari;
                    List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_punch + vari;
                }

                if (Detail_Career_Step5.Type_Etape == 4)
                {
                    float vari = (float)(20d / (Detail_Career_Step5.Distance_Off / 1000d - 1d)) * (int)(List_Data_Bots_Peloton[i].distance / 1000f);
                    Peloton_Z = Detail_Career_Step5.diff_montagne + (int)vari;
                    List_Data_Bots_Peloton[i].Z_Bots = Detail_Career_Step5.diff_montagne + vari;
                }

            }
        }
    }
}
