/*
 * Decides, for one bot index at a time, whether that bot should be added to the pack relay queue,
 * by testing thirteen rules in order against Detail_Career_Step5's shared race state. Each
 * matching rule builds a Relai_Peloton for the bot and appends it to List_Group_Relai_Peloton. It
 * then sets the bot's Doit_Prendre_Relais_Peloton to 1, calls libere_Place_Peloton and zeroes
 * newoffset, and logs the rule number. The rules read Type_Etape, the last
 * List_Data_Race_Complement entry, the bot's team in List_Data_TEAMS, List_Group_Echapes, and the
 * gaps in Menu_Connexion_MT_Career.T_Coureur minus floatab[0]. Every rule also requires
 * Doit_Prendre_Relais_Peloton to be 0, so the flag set by a matching rule is what makes later
 * rules in the same call reject the bot.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Newtonsoft.Json;





public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// i indexes List_Data_Bots_Peloton and nothing is returned. The effect is the appended relay
    /// entry and the changed fields of bot i. Apart from the trigger bot k in rules 9 and 10, every
    /// rule reads only bot i, its team, numeroLeader and shared race state.
    /// </summary>
    void Chgt_strategie(int i)
    {
        // Indices 90, 91, 92 and 93 leave the method with no change at all.
        if (i != 90 && i != 91 && i != 92 && i != 93)
        {
            // pelotonEchap becomes 1 as soon as List_Group_Echapes holds any group, whatever it
            // contains. Rules 1, 3 and 7 require it.
            int pelotonEchap = 0;
            if (List_Group_Echapes.Count > 0)
            {
                pelotonEchap = 1;
            }

            // Rule 1, Type_Etape 2: needs NB_ECHAPPE_TEAM 0, pelotonEchap 1, Statut 0, and team
            // STRATEGIE and A_SPRINTEUR both 0. The distance test is the same as distance <=
            // Distance_Off / 2. With Distance_Off 150000 and distance 60000, 90000 >= 75000
            // passes; distance 80000 gives 70000 and fails.
            if (Type_Etape == 2 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && pelotonEchap == 1 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 0 && (Distance_Off - List_Data_Bots_Peloton[i].distance) >= Distance_Off / 2.0)
            {


                // Only profil 1 or 5 qualifies; rules 2 and 5 use the same pair.
                if (List_Data_Bots_Peloton[i].profil == 1 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    // Shared eligibility filter: ClassementG not 1, flag still 0, role 1, and
                    // Est_DS_Peloton 1. Forme_Jour must be above 25 and Niveau_Lactique above 50;
                    // both tests are strict, so exactly 25 or 50 is refused.
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        // ID_RELAI and NB_BOTS are both the list length plus one, read before Add.
                        // With two entries already queued, the new one gets 3 for both.
                        // TIMING_RELAI starts at 0 and WAYPOINT_INDEX copies the bot's current
                        // waypoinIndex.
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        // Every later rule in this call tests this flag for 0, so while it stays 1
                        // the bot cannot be queued a second time.
                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        // libere_Place_Peloton runs after the flag is set and before newoffset is
                        // reset to 0; every rule repeats this order.
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        // The prefix (1) to (13) names the rule that fired. The printed number is
                        // the bot's ID minus one.
                        Debug.Log("(1) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        // Add_Annonce receives the displayed line. Rule 3 is the only rule that
                        // logs without calling it.
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rule 2, Type_Etape 2: a team with JERSEY not 1 and A_SPRINTEUR 1, whose bot has
            // NB_ECHAPPE_TEAM 0 and Statut 0. Unlike rule 1 it does not need pelotonEchap, and it
            // needs the other side of the distance test. Because this side is strict, a bot at
            // exactly half of Distance_Off can match only rule 1's >= side.
            if (Type_Etape == 2 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY != 1 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 1 && (Distance_Off - List_Data_Bots_Peloton[i].distance) < Distance_Off / 2.0)
            {


                if (List_Data_Bots_Peloton[i].profil == 1 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    // Same filter as rule 1, with the tests in a different order.
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(2) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rule 3, Type_Etape 3: mirrors rule 1 but tests team A_PUNCHEUR 0 in place of
            // A_SPRINTEUR. It keeps the pelotonEchap and <= half-distance requirements.
            if (Type_Etape == 3 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && pelotonEchap == 1 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_PUNCHEUR == 0 && (Distance_Off - List_Data_Bots_Peloton[i].distance) >= Distance_Off / 2.0)
            {


                // Profil 2 is accepted here in addition to 1 and 5.
                if (List_Data_Bots_Peloton[i].profil == 1 || List_Data_Bots_Peloton[i].profil == 2 || List_Data_Bots_Peloton[i].profil == 5)
                {

                    // Here role must not be 1, the reverse of rules 1 and 2.
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        // No Add_Annonce follows, so this rule appears only in the debug log.
                        Debug.Log("(3) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                    }
                }
            }
            // Rule 4, Type_Etape 3 with the last List_Data_Race_Complement entry's en_fin 1: a
            // team with A_PUNCHEUR 1 on the > half-distance side. en_fin is tested first, so any
            // call with i outside 90 to 93 indexes Count - 1. That list must therefore hold at
            // least one entry, or the indexer throws.
            if (List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 1 && Type_Etape == 3 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_PUNCHEUR == 1 && (Distance_Off - List_Data_Bots_Peloton[i].distance) < Distance_Off / 2.0)
            {


                // Profil 2 or 5 only, and the following filter requires role not 1.
                if (List_Data_Bots_Peloton[i].profil == 2 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(4) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rule 5, Type_Etape 3 with en_fin 0: the rule 2 test for A_SPRINTEUR 1 teams with
            // JERSEY not 1. Since rule 4 needs en_fin 1, both rules never match on the same last
            // entry.
            if (List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 0 && Type_Etape == 3 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY != 1 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 1 && (Distance_Off - List_Data_Bots_Peloton[i].distance) < Distance_Off / 2.0)
            {


                if (List_Data_Bots_Peloton[i].profil == 1 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    // Profil 1 or 5 with role 1, as in rules 1 and 2.
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(5) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rule 6, Type_Etape 4: a team with A_SPRINTEUR 1 whose bot has NB_ECHAPPE_TEAM 0, on
            // the > half-distance side. JERSEY and STRATEGIE are not tested.
            if (Type_Etape == 4 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 1 && (Distance_Off - List_Data_Bots_Peloton[i].distance) < Distance_Off / 2.0)
            {


                // Profil 3 or 5 with role not 1.
                if (List_Data_Bots_Peloton[i].profil == 3 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    if (List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(6) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rule 7, Type_Etape 4, team JERSEY 1, pelotonEchap 1: a role-1 bot is queued only if
            // the bot at numeroLeader also has Est_DS_Peloton 1. There is no profil or distance
            // test; all checks sit in this one condition.
            if (List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY == 1 && List_Data_Bots_Peloton[numeroLeader].Est_DS_Peloton == 1 && Type_Etape == 4 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && pelotonEchap == 1 && List_Data_Bots_Peloton[i].Statut == 0 && List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
            {
                Relai_Peloton temp = new Relai_Peloton();
                temp.ID_BOT = i;
                temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                temp.TIMING_RELAI = 0;
                temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                List_Group_Relai_Peloton.Add(temp);

                List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                libere_Place_Peloton(i);
                List_Data_Bots_Peloton[i].newoffset = 0f;

                Debug.Log("(7) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
            }
            // Rule 8, Type_Etape 4, STRATEGIE 1, JERSEY not 1: the last List_Data_Race_Complement
            // entry needs en_fin 1 and longueur at least 3. distance is divided by 1000 before
            // comparing with debut_km. With debut_km 140, distance 141500 gives 141.5 and passes,
            // while 139000 gives 139 and fails.
            if (List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY != 1 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).STRATEGIE == 1 && Type_Etape == 4 && List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM == 0 && List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].en_fin == 1 && List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].longueur >= 3f && List_Data_Bots_Peloton[i].distance / 1000f >= List_Data_Race_Complement[List_Data_Race_Complement.Count - 1].debut_km && List_Data_Bots_Peloton[i].Statut == 0)
            {


                if (List_Data_Bots_Peloton[i].profil == 3 || List_Data_Bots_Peloton[i].profil == 5)
                {
                    // This filter has no ClassementG test, unlike rules 1 to 7.
                    if (List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].role == 1 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;
                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(8) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
            }
            // Rules 9 to 12 apply to JERSEY 1 teams while Distance_Restante is at least 3000.
            // Rules 9 and 10 scan every pack index k; rules 11 and 12 test the HT bot.
            if (List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY == 1 && List_Data_Bots_Peloton[i].Distance_Restante >= 3000.0)
            {
                // k only selects the trigger; every enqueue here still adds bot i. The flag set on
                // the first match makes every later k fail the flag test.
                for (int k = 0; k < nb_bots_peloton; k++)
                {
                    // Rule 9: bot k has Statut 1 and T_Coureur[k] minus floatab[0] is under 30.
                    // Bot i is checked only for role not 1 and the shared filter; its Statut,
                    // ClassementG and profil are not tested.
                    if (List_Data_Bots_Peloton[k].Statut == 1 && Menu_Connexion_MT_Career.T_Coureur[k] - floatab[0] < 30f && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {
                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;

                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(9) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler pour sauver le maillot jaune !");

                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                    // Rule 10: bot k has Attaque_Reussie 1 and
                    // Comparaison_Timing_Entre_2_Cyclistes(k, numeroLeader) exceeds 0.3 times bot
                    // k's gap. With a gap of 40 the threshold is 12, so a result of 15 matches and
                    // 10 does not. If rule 9 already matched on this k, the flag test rejects it.
                    if (List_Data_Bots_Peloton[k].Attaque_Reussie == 1 && Comparaison_Timing_Entre_2_Cyclistes(k, numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[k] - floatab[0]) * 0.3 && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                    {


                        Relai_Peloton temp = new Relai_Peloton();
                        temp.ID_BOT = i;
                        temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                        temp.TIMING_RELAI = 0;
                        temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                        temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                        List_Group_Relai_Peloton.Add(temp);

                        List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;

                        libere_Place_Peloton(i);
                        List_Data_Bots_Peloton[i].newoffset = 0f;

                        Debug.Log("(10) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler pour sauver le maillot jaune!");

                        Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                    }
                }
                // Rule 11: with Statut_Cyclist_HT 3, a gap under 30 for index 94 is enough. There
                // is no role or ClassementG test, so a role-1 bot can be queued here.
                if (Statut_Cyclist_HT == 3 && Menu_Connexion_MT_Career.T_Coureur[94] - floatab[0] < 30f && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                {
                    Relai_Peloton temp = new Relai_Peloton();
                    temp.ID_BOT = i;
                    temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                    temp.TIMING_RELAI = 0;
                    temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                    temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                    List_Group_Relai_Peloton.Add(temp);

                    List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;

                    libere_Place_Peloton(i);
                    List_Data_Bots_Peloton[i].newoffset = 0f;

                    Debug.Log("(11) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler après le HT pour sauver le maillot jaune !");

                    Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                }
                // Rule 12: Comparaison_Timing_Entre_Bot_HT(numeroLeader) must exceed 0.3 times
                // that same index-94 gap, and bot i must not be numeroLeader. With a gap of 20 the
                // threshold is 6.
                if (Statut_Cyclist_HT == 3 && Comparaison_Timing_Entre_Bot_HT(numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[94] - floatab[0]) * 0.3 && i != numeroLeader && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
                {
                    Relai_Peloton temp = new Relai_Peloton();
                    temp.ID_BOT = i;
                    temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                    temp.TIMING_RELAI = 0;
                    temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                    temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                    List_Group_Relai_Peloton.Add(temp);

                    List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;

                    libere_Place_Peloton(i);
                    List_Data_Bots_Peloton[i].newoffset = 0f;

                    Debug.Log("(12) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler après le HT pour sauver le maillot jaune !");

                    Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
                }
            }
            // Rule 13 adds a second relay entry. It fires when exactly one entry is queued and
            // that entry's bot has Forme_Jour below 25, and bot i's team is JERSEY 1 with
            // placement_peloton exactly 1.0f. It has no Type_Etape or pelotonEchap test. A queued
            // bot at exactly 25 neither counts as below 25 here nor passes the shared > 25 filter.
            if (List_Group_Relai_Peloton.Count == 1 && List_Data_Bots_Peloton[List_Group_Relai_Peloton[0].ID_BOT].Forme_Jour < 25f && List_Data_Bots_Peloton[i].placement_peloton == 1.0f && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY == 1 && List_Data_Bots_Peloton[i].ClassementG != 1 && List_Data_Bots_Peloton[i].role != 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 0 && List_Data_Bots_Peloton[i].Forme_Jour > 25f && List_Data_Bots_Peloton[i].Niveau_Lactique > 50f && List_Data_Bots_Peloton[i].Est_DS_Peloton == 1)
            {
                Relai_Peloton temp = new Relai_Peloton();
                temp.ID_BOT = i;
                temp.ID_RELAI = List_Group_Relai_Peloton.Count + 1;
                temp.TIMING_RELAI = 0;
                temp.WAYPOINT_INDEX = List_Data_Bots_Peloton[i].waypoinIndex;
                temp.NB_BOTS = List_Group_Relai_Peloton.Count + 1;
                List_Group_Relai_Peloton.Add(temp);

                List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 1;

                libere_Place_Peloton(i);
                List_Data_Bots_Peloton[i].newoffset = 0f;

                Debug.Log("(13) " + (List_Data_Bots_Peloton[i].ID - 1).ToString() + " - " + List_Data_Bots_Peloton[i].Name + " se met à rouler!");
                Add_Annonce(List_Data_Bots_Peloton[i].Name + " starts riding (pack) - Team: " + List_Data_Bots_Peloton[i].Team_Name);
            }
        }
    }
}
