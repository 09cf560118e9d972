/*
 * Simulates the effort of each peloton bot and the player's drafting. For each bot, the slope of
 * its segment and its speed give a power; drafting lowers it, and it drives W' balance
 * (Niveau_Lactique), form and percentages of FTP. Form lowers FTP, and FTP_CALC adjusts it for the
 * terrain. Bots 90 to 93 obey the consigne_team_ht order or ride in front of the breakaway player.
 * Other bots hold a slot behind the relay bot num_bot_relai. All methods share
 * List_Data_Bots_Peloton and the relay lists, and several read what others write: Set_Power_Inst
 * needs Aspiration and gain_Aspiration set first, and Ajustement_valeur_aspiration needs
 * Get_Vitesse_Aspiration_HT to have run.
 */
using UnityEngine;
using System.Linq;
using System;
using TMPro;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Applies the player's riding order to bots 90 to 93: each bot that qualifies becomes a relay
    /// rider, all four get an intensity Z_Bots, and the order is cancelled once their W' is spent.
    /// </summary>
    private void Appliquer_Consigne_HT()
    {
        // -1 means no order is active; any value from 0 upward is an order.
        if (consigne_team_ht > -1)
        {
            for (int j = 90; j < 94; j++)
            {
                // Only a bot not already on a relay, with form above 25, more than half its W'
                // left, and still in the peloton's slots can start riding.
                if (List_Data_Bots_Peloton[j].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[j].Forme_Jour > 25 && List_Data_Bots_Peloton[j].Niveau_Lactique > 50f && List_Data_Bots_Peloton[j].Est_DS_Peloton == 1)
                {
                    Relai_Peloton newrelai = new Relai_Peloton();
                    newrelai.ID_BOT = j;
                    // ID_RELAI and NB_BOTS both take the relay list's size plus one, so the first
                    // relay added gets 1 and the next 2.
                    newrelai.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                    newrelai.TIMING_RELAI = 0;
                    newrelai.WAYPOINT_INDEX = List_Data_Bots_Peloton[j].waypoinIndex;
                    newrelai.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                    List_Group_Relai_Peloton.Add(newrelai);
                    List_Data_Bots_Peloton[j].Doit_Prendre_Relais_Peloton = 1;
                    // The bot leaves its slot, so EstDsLePeloton no longer places it among the
                    // followers.
                    libere_Place_Peloton(j);
                    List_Data_Bots_Peloton[j].newoffset = 0;
                    Debug.Log("(10) " + (List_Data_Bots_Peloton[j].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[j].Name + " se met à rouler sur la demande " + Compte.MCompte.Pseudo);
                    Add_Annonce(List_Data_Bots_Peloton[j].Name + " starts riding (pack)" + " - Team: " + List_Data_Bots_Peloton[j].Team_Name);
                }
                // Z_Bots = 80 + 5 × order, e.g. order 4 gives 100 and order 11 gives 135. Values
                // above 11 leave Z_Bots unchanged. This runs for all four bots, whether or not
                // they just started a relay.
                switch (consigne_team_ht)
                {
                    case 0:
                        List_Data_Bots_Peloton[j].Z_Bots = 80f;
                        break;
                    case 1:
                        List_Data_Bots_Peloton[j].Z_Bots = 85f;
                        break;
                    case 2:
                        List_Data_Bots_Peloton[j].Z_Bots = 90f;
                        break;
                    case 3:
                        List_Data_Bots_Peloton[j].Z_Bots = 95f;
                        break;
                    case 4:
                        List_Data_Bots_Peloton[j].Z_Bots = 100f;
                        break;
                    case 5:
                        List_Data_Bots_Peloton[j].Z_Bots = 105f;
                        break;
                    case 6:
                        List_Data_Bots_Peloton[j].Z_Bots = 110f;
                        break;
                    case 7:
                        List_Data_Bots_Peloton[j].Z_Bots = 115f;
                        break;
                    case 8:
                        List_Data_Bots_Peloton[j].Z_Bots = 120f;
                        break;
                    case 9:
                        List_Data_Bots_Peloton[j].Z_Bots = 125f;
                        break;
                    case 10:
                        List_Data_Bots_Peloton[j].Z_Bots = 130f;
                        break;
                    case 11:
                        List_Data_Bots_Peloton[j].Z_Bots = 135f;
                        break;
                }
            }

            // Stays 0 only if every one of the four bots is at or below 25% W'.
            int fin_consigne = 0;
            for (int j = 90; j < 94; j++)
            {
                if (List_Data_Bots_Peloton[j].Niveau_Lactique > 25f)
                {
                    fin_consigne = 1;
                }
            }
            // Once all four are spent, they drop back to 70 and the order is cleared, so the next
            // call takes the else branch.
            if (fin_consigne == 0 && consigne_team_ht >= 0)
            {
                for (int j = 90; j < 94; j++)
                {
                    List_Data_Bots_Peloton[j].Z_Bots = 70f;
                }
                consigne_team_ht = -1;
            }
        }
        else
        {

            // With no order, the four bots ride at the base intensity of 70.
            for (int j = 90; j < 94; j++)
            {
                List_Data_Bots_Peloton[j].Z_Bots = 70f;
            }
        }
    }

    /// <summary>
    /// Sets bot j's Aspiration to 1 when another bot, or failing that the player, rides 1 to 5
    /// waypoints ahead of it; otherwise it is 0.
    /// </summary>
    private void Gestion_Aspiration(int j)
    {
        for (int i = 0; i < nb_bots_peloton; i++)
        {
            // The difference is positive only when bot i is ahead. Bot j itself gives 0 and never
            // counts. The loop stops at the first match, so a later bot cannot reset the flag.
            if (List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[j].waypoinIndex <= 5 &&
                List_Data_Bots_Peloton[i].waypoinIndex - List_Data_Bots_Peloton[j].waypoinIndex > 0)
                {

                    List_Data_Bots_Peloton[j].Aspiration = 1;
                    
                    break;
                }
            else
            {
                List_Data_Bots_Peloton[j].Aspiration = 0;
            }
        }
        //Ajout de l'aspiration du joueur le cas échéant

        if (List_Data_Bots_Peloton[j].Aspiration == 0 &&
            Detail_Career_Step5.waypoinIndex_Cyclist - List_Data_Bots_Peloton[j].waypoinIndex <= 5 &&
            Detail_Career_Step5.waypoinIndex_Cyclist - List_Data_Bots_Peloton[j].waypoinIndex > 0)
            {
                // The player gives a wheel only when no bot already did, with the same 1 to 5
                // waypoint window.
                List_Data_Bots_Peloton[j].Aspiration = 1;
            }
        
    }
    /// <summary>
    /// Updates the bot's W' balance from its corrected power and expresses it as Niveau_Lactique,
    /// the percentage of W' left.
    /// </summary>
    private void Gestion_Lactique(int i)
    {

        // The threshold is 106% of the terrain-adjusted FTP in integer maths, e.g. FTP_CALC 250
        // gives 265.
        int Wprime_Egal = 106 * List_Data_Bots_Peloton[i].FTP_CALC / 100;
        if (List_Data_Bots_Peloton[i].power_Inst_Calc > Wprime_Egal)
        {
            // Above the threshold, W' drops by the excess each call, e.g. 300 W against 265 costs
            // 35.
            List_Data_Bots_Peloton[i].WPRIME = List_Data_Bots_Peloton[i].WPRIME - (List_Data_Bots_Peloton[i].power_Inst_Calc - Wprime_Egal);
        }
        else
        {
            // At or below the threshold, the deficit wp − WPRIME is scaled by an exponential of
            // how far power sits under the threshold, so WPRIME moves back toward wp.
            List_Data_Bots_Peloton[i].WPRIME = List_Data_Bots_Peloton[i].wp - (List_Data_Bots_Peloton[i].wp - List_Data_Bots_Peloton[i].WPRIME) * (Mathf.Exp(-(Wprime_Egal - List_Data_Bots_Peloton[i].power_Inst_Calc) / List_Data_Bots_Peloton[i].wp));
        }
        // E.g. WPRIME 15000 of wp 20000 gives 75. The clamps keep the result in 0..100 even when
        // the drain overshoots.
        List_Data_Bots_Peloton[i].Niveau_Lactique = (List_Data_Bots_Peloton[i].WPRIME * 100f) / List_Data_Bots_Peloton[i].wp;
        if (List_Data_Bots_Peloton[i].Niveau_Lactique > 100) { List_Data_Bots_Peloton[i].Niveau_Lactique = 100; }
        if (List_Data_Bots_Peloton[i].Niveau_Lactique < 0) { List_Data_Bots_Peloton[i].Niveau_Lactique = 0; }

    }


    /// <summary>
    /// Sets FTP_CALC from FTP and the bot's coefficient for the current segment type (plaine,
    /// vallons, montagne, descente), read as a percentage.
    /// </summary>
    private void FTP_Calc(int i)
    {
        double v = 1d;
        switch (type_segment[List_Data_Bots_Peloton[i].num_segment])
        {
            case 1:
                v = List_Data_Bots_Peloton[i].plaine;

                break;
            case 2:
                v = List_Data_Bots_Peloton[i].vallons;

                break;
            case 3:
                v = List_Data_Bots_Peloton[i].montagne;

                break;
            case 4:
                v = List_Data_Bots_Peloton[i].descente;

                break;
        }
        // E.g. FTP 300 with coefficient 110 gives 330. The result is truncated to int.
        List_Data_Bots_Peloton[i].FTP_CALC = (int)(List_Data_Bots_Peloton[i].FTP * v / 100d);

    }
    /// <summary>
    /// Recomputes FTP_CALC as FTP_Calc does, then wears form down in proportion to the load
    /// relative to that FTP_CALC.
    /// </summary>
    private void Gestion_Forme(int i)
    {
        double v = 1d;
        switch (type_segment[List_Data_Bots_Peloton[i].num_segment])
        {
            case 1:
                v = List_Data_Bots_Peloton[i].plaine;

                break;
            case 2:
                v = List_Data_Bots_Peloton[i].vallons;

                break;
            case 3:
                v = List_Data_Bots_Peloton[i].montagne;

                break;
            case 4:
                v = List_Data_Bots_Peloton[i].descente;

                break;
        }
        List_Data_Bots_Peloton[i].FTP_CALC = (int)(List_Data_Bots_Peloton[i].FTP * v / 100d);

        if (List_Data_Bots_Peloton[i].power_Inst_Calc != 0)
        {
            // The factor is 1/36: riding exactly at FTP_CALC costs about 0.028 form per call, so
            // 36 calls cost 1 point. Negative power gives a negative ratio and is skipped, so form
            // never rises here.
            double rapport_charge_ftp = (0.027777778 * (double)List_Data_Bots_Peloton[i].power_Inst_Calc / (double)List_Data_Bots_Peloton[i].FTP_CALC);
            if (rapport_charge_ftp > 0)
            {
                List_Data_Bots_Peloton[i].Forme_Jour = List_Data_Bots_Peloton[i].Forme_Jour - (float)rapport_charge_ftp;
            }
        }


        // Form is floored at 1, so Gestion_FTP never sees it at zero or below.
        if (List_Data_Bots_Peloton[i].Forme_Jour < 1) { List_Data_Bots_Peloton[i].Forme_Jour = 1; }

    }
    /// <summary>
    /// Each form point below 400 removes 0.025% of FTP_Save. E.g. FTP_Save 300 at form 100: 300 ×
    /// 300 × 0.025 / 100 = 22.5, truncated to 22, gives FTP 278. At form 400, FTP equals FTP_Save.
    /// </summary>
    private void Gestion_FTP(int i)
    {
        List_Data_Bots_Peloton[i].FTP = List_Data_Bots_Peloton[i].FTP_Save - (int)((double)List_Data_Bots_Peloton[i].FTP_Save * (400f - List_Data_Bots_Peloton[i].Forme_Jour) * (0.025d) / 100d);
    }

    /// <summary>
    /// Computes the bot's raw power for its slope and speed, and the power it actually pays after
    /// the draft saving.
    /// </summary>
    private void Set_Power_Inst(int i)
    {

        // speed is multiplied by 3.6 before Power.Calcul_Puissance, turning metres per second into
        // km/h.
        List_Data_Bots_Peloton[i].power_Inst = (int)Power.Calcul_Puissance(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6D);
        if (List_Data_Bots_Peloton[i].Aspiration == 1)
        {
            // gain_Aspiration must be current for this speed and slope, so
            // Get_Gain_Aspiration(int) runs before this.
            List_Data_Bots_Peloton[i].power_Inst_Calc = List_Data_Bots_Peloton[i].power_Inst - List_Data_Bots_Peloton[i].gain_Aspiration;
        }
        else
        {
            List_Data_Bots_Peloton[i].power_Inst_Calc = List_Data_Bots_Peloton[i].power_Inst;
        }
    }

    /// <summary>
    /// Keeps the bot's average power over every raw value added to list_power_moy so far.
    /// </summary>
    private void Set_Power_Moy(int i)
    {


        // The raw power is stored, not the draft-corrected one, so the average ignores the draft
        // saving.
        List_Data_Bots_Peloton[i].list_power_moy.Add(List_Data_Bots_Peloton[i].power_Inst);

        if (List_Data_Bots_Peloton[i].list_power_moy.Count() != 0)
        {
            try
            {

                List_Data_Bots_Peloton[i].power_moy = (int)(List_Data_Bots_Peloton[i].list_power_moy.Average());

            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// Corrected power as a percentage of PMA_Save, e.g. 300 of 400 gives 75.
    /// </summary>
    private void Set_Prct_PMA(int i)
    {

        // With zero power or no PMA_Save the previous prct_PMA is kept, which also avoids dividing
        // by zero.
        if (List_Data_Bots_Peloton[i].power_Inst_Calc != 0 && List_Data_Bots_Peloton[i].PMA_Save != 0)
        {
            List_Data_Bots_Peloton[i].prct_PMA = (int)(((float)List_Data_Bots_Peloton[i].power_Inst_Calc / (float)List_Data_Bots_Peloton[i].PMA_Save) * 100f);

        }
    }

    /// <summary>
    /// Computes two percentages of corrected power: against the form-adjusted FTP and against the
    /// terrain-adjusted FTP_CALC.
    /// </summary>
    private void Set_Prct_FTP(int i)
    {

        if (List_Data_Bots_Peloton[i].power_Inst_Calc != 0 && List_Data_Bots_Peloton[i].FTP != 0)
        {
            List_Data_Bots_Peloton[i].prct_FTP = (int)(((float)List_Data_Bots_Peloton[i].power_Inst_Calc / (float)List_Data_Bots_Peloton[i].FTP) * 100f);
        }
        // Each percentage is skipped separately when its divisor or the power is 0, keeping its
        // last value.
        if (List_Data_Bots_Peloton[i].power_Inst_Calc != 0 && List_Data_Bots_Peloton[i].FTP_CALC != 0)
        {
            List_Data_Bots_Peloton[i].prct_FTP_CALC = (int)(((float)List_Data_Bots_Peloton[i].power_Inst_Calc / (float)List_Data_Bots_Peloton[i].FTP_CALC) * 100f);
        }
    }
    /// <summary>
    /// Maps each percentage to a zone 1 to 7: 0–55, 56–75, 76–90, 91–105, 106–120, 121–150, 151 and
    /// up. E.g. 100 gives zone 4. A negative percentage matches no band and keeps the old zone.
    /// </summary>
    private void Get_Zone_FTP(int i)
    {
        if (List_Data_Bots_Peloton[i].prct_FTP >= 0 && List_Data_Bots_Peloton[i].prct_FTP <= 55)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 1;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 56 && List_Data_Bots_Peloton[i].prct_FTP <= 75)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 2;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 76 && List_Data_Bots_Peloton[i].prct_FTP <= 90)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 3;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 91 && List_Data_Bots_Peloton[i].prct_FTP <= 105)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 4;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 106 && List_Data_Bots_Peloton[i].prct_FTP <= 120)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 5;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 121 && List_Data_Bots_Peloton[i].prct_FTP <= 150)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 6;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP >= 151)
        {
            List_Data_Bots_Peloton[i].zone_FTP = 7;
        }
        // Same bands for the terrain-adjusted percentage, written to zone_FTP_CALC.
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 0 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 55)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 1;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 56 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 75)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 2;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 76 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 90)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 3;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 91 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 105)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 4;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 106 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 120)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 5;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 121 && List_Data_Bots_Peloton[i].prct_FTP_CALC <= 150)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 6;
        }
        if (List_Data_Bots_Peloton[i].prct_FTP_CALC >= 151)
        {
            List_Data_Bots_Peloton[i].zone_FTP_CALC = 7;
        }
    }

    /// <summary>
    /// Stores the draft saving for the bot's slope and its speed in km/h, truncated to whole watts.
    /// </summary>
    private void Get_Gain_Aspiration(int i)
    {
        List_Data_Bots_Peloton[i].gain_Aspiration = (int)Get_Gain_Aspiration(pourcent[List_Data_Bots_Peloton[i].num_segment], List_Data_Bots_Peloton[i].speed * 3.6D);
    }

    /// <summary>
    /// Returns the watts saved by drafting: a share of Power.Get_Power_Aspiration that depends on
    /// the slope.
    /// </summary>
    private float Get_Gain_Aspiration(double pente, double vitesse)
    {
        // On the flat and uphill the saving is a flat 20%.
        if(pente >= 0d)
        {
            return Power.Get_Power_Aspiration(pente, vitesse) * 0.20f;
        }
        else
        {
            float pente_moyenne;
            // Downhill, the slope passed to Get_Power_Aspiration stops at −5, whatever the real
            // slope.
            if ((float)pente >= -5f)
            {
                pente_moyenne = (float)pente;
            }
            else
            {
                pente_moyenne = -5f;
            }
            float gain;
            // The share shrinks as the descent steepens: e.g. −2.5 gives 0.15 of the power at
            // −2.5, and −8 gives 0.015 of the power at −5.
            if (pente >= -1d)
            {
                gain = 0.35f;
            }
            else if (pente >= -2d)
            {
                gain = 0.25f;
            }
            else if (pente >= -3d)
            {
                gain = 0.15f;
            }
            else if (pente >= -4d)
            {
                gain = 0.1f;
            }
            else if (pente >= -5d)
            {
                gain = 0.05f;
            }
            else
            {
                gain = 0.015f;
            }
            return Power.Get_Power_Aspiration(pente_moyenne, vitesse) * gain;
        }
    }
    /// <summary>
    /// Keeps bot i in its slot behind the relay bot by giving it the relay bot's speed minus 0.2,
    /// plus 0.2, or equal, depending on its gap in waypoints.
    /// </summary>
    private void EstDsLePeloton(int i)
    {
        // Relay groups push each slot back only when there are at least two of them; a single
        // relay adds nothing.
        int nb_groupe_relai = 0;
        if (List_Group_Relai_Peloton != null)
        {
            if (List_Group_Relai_Peloton.Count > 1)
            {
                nb_groupe_relai = List_Group_Relai_Peloton.Count;
            }
        }
        float delta_km = 0f;
        // The relay bot sets the pace and is not placed.
        if (i != num_bot_relai)
        {
            // Bots near the start, on a relay, sprinting, or below 10% W' are not steered here and
            // keep their own speed.
            if (List_Data_Bots_Peloton[i].waypoinIndex >= 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Dothesprint == 0 && List_Data_Bots_Peloton[i].Niveau_Lactique >= 10f)
            {
                // Both branches give relay index minus own index, positive when the bot is behind
                // the relay bot.
                if (List_Data_Bots_Peloton[i].waypoinIndex >= List_Data_Bots_Peloton[num_bot_relai].waypoinIndex)
                {
                    delta_km = (float)(List_Data_Bots_Peloton[num_bot_relai].waypoinIndex - List_Data_Bots_Peloton[i].waypoinIndex);
                }
                if (List_Data_Bots_Peloton[i].waypoinIndex < List_Data_Bots_Peloton[num_bot_relai].waypoinIndex)
                {
                    delta_km = (float)(List_Data_Bots_Peloton[num_bot_relai].waypoinIndex - List_Data_Bots_Peloton[i].waypoinIndex);
                }
                // The target gap is the bot's placement plus the relay count; a smaller gap means
                // the bot is too far forward, so it eases.
                if (delta_km < List_Data_Bots_Peloton[i].placement_peloton + nb_groupe_relai)
                {
                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed - 0.2f;
                    List_Data_Bots_Peloton[i].placement_graphique = "Bot devant";
                }
                if (delta_km > List_Data_Bots_Peloton[i].placement_peloton + nb_groupe_relai)
                {
                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed + 0.2f;
                    List_Data_Bots_Peloton[i].placement_graphique = "Bot derrière";
                }
                // A gap from the target up to 1.2 times it is accepted and overrides the speed-up
                // above. E.g. target 13: gap 12 eases, 14 holds, 16 speeds up.
                if (delta_km >= List_Data_Bots_Peloton[i].placement_peloton + nb_groupe_relai && delta_km < (List_Data_Bots_Peloton[i].placement_peloton + nb_groupe_relai) * 1.2)
                {
                    //Le bot est à la bonne place
                    List_Data_Bots_Peloton[i].speed = List_Data_Bots_Peloton[num_bot_relai].speed;
                    List_Data_Bots_Peloton[i].placement_graphique = "Bot à la bonne place";
                }
            }
        }
    }

    /// <summary>
    /// The rider's status, read as the bots' Statut: 3 while he is more than 20 waypoints ahead of
    /// the peloton's relay rider (a breakaway, the threshold of Attaque_des_bots), else 0.
    /// </summary>
    private void Detection_HT_Statut()
    {
        // E.g. player at 150 and relay bot at 125: 25 > 20 gives 3. A gap of exactly 20 gives 0.
        Statut_Cyclist_HT = (waypoinIndex_Cyclist - List_Data_Bots_Peloton[num_bot_relai].waypoinIndex > 20) ? 3 : 0;
    }

    /// <summary>
    /// While the rider is in a breakaway (Statut_Cyclist_HT 3), a team-mate (bots 90 to 93) riding
    /// with him (within 5 waypoints) rides in front of him (Statut 5, Rouler_Devant_HT) for as long
    /// as its W' and form stay above 25, as for the relays. Then, or once the rider is caught, it
    /// goes back to the peloton (Statut 4). Team_Roule_Cyclist is 1 while one of them rides for the
    /// rider.
    /// </summary>
    private void Test_Team_Roule_Cyclist()
    {
        // Every team-mate's eligibility depends on the player being in a breakaway.
        bool seul = Statut_Cyclist_HT == 3;
        for (int j = 90; j < 94; j++)
        {
            Data_Bots bot = List_Data_Bots_Peloton[j];
            // Ligne_F_Passee must also be 0, so a bot with it set stops riding for the player.
            bool peut_rouler = seul && bot.Ligne_F_Passee == 0 && bot.Niveau_Lactique > 25f && bot.Forme_Jour > 25f;
            if (bot.Statut == 5 && !peut_rouler)
            {
                bot.Statut = 4;
                bot.Est_DS_Peloton = 1;
                // The loop index is copied so the RemoveAll predicate compares against a fixed bot
                // number.
                int id = j;
                List_Aide_Relai_HT.RemoveAll(x => x.ID_BOT == id);
                Recupere_Place_Peloton(j);
            }
            else if (bot.Statut == 0 && peut_rouler && bot.Doit_Prendre_Relais_Peloton == 0 && Math.Abs(bot.waypoinIndex - waypoinIndex_Cyclist) <= 5)
            {
                // A bot starts only from Statut 0 and not on a peloton relay, within 5 waypoints
                // of the player on either side. It gives up its peloton slot as it leaves.
                bot.Statut = 5;
                bot.Est_DS_Peloton = 0;
                List_Aide_Relai_HT.Add(new Aide_Relai_HT { ID_BOT = j });
                libere_Place_Peloton(j);
                Add_Annonce(bot.Name + " rides in front of " + Compte.MCompte.Pseudo + " - Team: " + bot.Team_Name);
            }
        }
        // Follows the helper list, so it stays 1 while any entry remains.
        Team_Roule_Cyclist = (List_Aide_Relai_HT.Count > 0) ? 1 : 0;
    }

    /// <summary>
    /// A team-mate riding for the rider keeps 2 to 3 waypoints in front of him at his speed, so the
    /// rider is in its wheel (Test_Aspiration): too close it speeds up by 0.3, too far it eases by
    /// 0.2.
    /// </summary>
    private void Rouler_Devant_HT(int j)
    {
        // Gap in waypoints, positive when the bot is ahead of the player. The ±0.3/0.2 steps add
        // up call after call until the gap is 2 or 3.
        int ecart = List_Data_Bots_Peloton[j].waypoinIndex - waypoinIndex_Cyclist;
        if (ecart < 2)
        {
            List_Data_Bots_Peloton[j].speed = List_Data_Bots_Peloton[j].speed + 0.3f;
        }
        if (ecart > 3)
        {
            List_Data_Bots_Peloton[j].speed = Math.Max(0f, List_Data_Bots_Peloton[j].speed - 0.2f);
        }
        if (ecart >= 2 && ecart <= 3)
        {
            // Vitesse_Cyclist is in km/h and is divided by 3.6 to match the bot speed's metres per
            // second.
            List_Data_Bots_Peloton[j].speed = Vitesse_Cyclist / 3.6f;
        }
    }

    /// <summary>
    /// The rider drafts when a bot rides 1 to 5 waypoints ahead of him, the window of
    /// Gestion_Aspiration; id_bot_aspi is that bot.
    /// </summary>
    private void Test_Aspiration()
    {
        Aspiration = 0;
        for (int i = 0; i < nb_bots_peloton; i++)
        {
            // The first bot in list order within the window is taken, not necessarily the nearest.
            // id_bot_aspi keeps its old value when none is found.
            int ecart = List_Data_Bots_Peloton[i].waypoinIndex - waypoinIndex_Cyclist;
            if (ecart > 0 && ecart <= 5)
            {
                Aspiration = 1;
                id_bot_aspi = i;
                break;
            }
        }
    }

    /// <summary>
    /// The speed the rider gains while drafting: the power the draft spares him at his trainer
    /// speed (the share of Get_Gain_Aspiration for the slope, of Power.Get_Power_Aspiration), added
    /// to the power that speed needs, turned back into km/h. 0 when he does not draft. Aspi_Text
    /// shows it.
    /// </summary>
    private void Get_Vitesse_Aspiration_HT()
    {
        // Reset each call, so leaving the wheel drops the target to 0 and clears the text.
        valeur_a_atteindre_aspiration = 0f;
        if (Aspiration == 1)
        {
            double pente = pourcent[num_segment_Cyclist];
            // The speed comes from the trainer connection, not from the game speed.
            float vitesse = ANTConnectionManager.Instance.fec.speed;
            float economie = Get_Gain_Aspiration(pente, vitesse);
            float watts = Power.Calcul_Puissance(pente, vitesse);
            float masse = (float)Power.Masse();
            // Two estimates at the same slope and mass, with and without the spared watts; their
            // difference is the extra speed.
            valeur_a_atteindre_aspiration = Power.Estimer_Vitesse_Puissance((float)pente, watts + economie, masse) - Power.Estimer_Vitesse_Puissance((float)pente, watts, masse);
        }
        // Shown with one decimal and a plus sign, e.g. "+1.2", and only when positive.
        Aspi_Text.text = (valeur_a_atteindre_aspiration > 0f) ? "+" + valeur_a_atteindre_aspiration.ToString("F1") : "";
    }

    /// <summary>
    /// Each pass the drafting help moves toward its target by at most 0.1 km/h, so the rider's speed
    /// does not jump when he enters or leaves a wheel.
    /// </summary>
    private void Ajustement_valeur_aspiration()
    {
        // E.g. a target of 0.35 from 0 gives 0.1, 0.2, 0.3, then 0.35 over four calls.
        aide_aspiration += Mathf.Clamp(valeur_a_atteindre_aspiration - aide_aspiration, -0.1f, 0.1f);
    }
}
