/*
 * Turns a three-row interval form into a flat list of timed power steps, and opens and prefills a
 * ramp-test form. Button_OK_GIMENEZ checks the eight fields of each row. It writes the steps of
 * every valid row, one after another, into the shared time_intervals and watts_intervals arrays.
 * If all rows pass, it turns interval mode on; if not, it shows which rows failed. Button_RAMPTEST
 * and Button_back_RAMPTEST swap between the choice menu and the ramp-test menu. Button_RAMPTEST
 * fills six lines of that form from the account FTP, but only while the form still holds "0".
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Menu_Entrainement_MT : MonoBehaviour
{

    /// <summary>
    /// Reads the WP, Exo and Recov rows. Each row has a block count B1, a repeat count R1 and three
    /// time/watt pairs (T1/W1, T2/W2, T3/W3). The rows are expanded in that order into
    /// time_intervals and watts_intervals. intervals_Statut ends as 1 if at least one row produced
    /// steps, 0 if every row was all zeros, or negative if any row was invalid.
    /// </summary>
    public void Button_OK_GIMENEZ()
    {
        menu_intervals_Choix.SetActive(false);
        // Reset on each press so a status left over from an earlier press cannot decide the checks
        // below.
        intervals_Statut = 0;

        //intervalles
        string Erreur = "Error line : ";
        // Per-field flags: 1 means the text is a positive integer, 10 means it is not. A row is
        // later set to all 0 only when all eight of its texts are exactly "0". The starting -1 is
        // always overwritten by the checks below.
        int B1_WP = -1;
        int R1_WP = -1;
        int T1_WP = -1;
        int W1_WP = -1;
        int T2_WP = -1;
        int W2_WP = -1;
        int T3_WP = -1;
        int W3_WP = -1;

        int B1_Exo = -1;
        int R1_Exo = -1;
        int T1_Exo = -1;
        int W1_Exo = -1;
        int T2_Exo = -1;
        int W2_Exo = -1;
        int T3_Exo = -1;
        int W3_Exo = -1;

        int B1_Recov = -1;
        int R1_Recov = -1;
        int T1_Recov = -1;
        int W1_Recov = -1;
        int T2_Recov = -1;
        int W2_Recov = -1;
        int T3_Recov = -1;
        int W3_Recov = -1;


        //WP


        if (textInputB1_WP_GIMENEZ.text != "0" && textInputB1_WP_GIMENEZ.text != "" && int.TryParse(textInputB1_WP_GIMENEZ.text, out int value) && int.Parse(textInputB1_WP_GIMENEZ.text) > 0)
        {
            // Reached only when the text is not "0", not empty, parses as an int and is greater
            // than zero. Negative numbers, "00" and non-numeric text all fall to the else branch.
            B1_WP = 1;
        }
        else
        {
            // Any field that is not a positive integer flags 10. This pushes the row sum to at
            // least 10, so the error check further down sees it.
            B1_WP = 10;
        }

        if (textInputR1_WP_GIMENEZ.text != "0" && textInputR1_WP_GIMENEZ.text != "" && int.TryParse(textInputR1_WP_GIMENEZ.text, out value) && int.Parse(textInputR1_WP_GIMENEZ.text) > 0)
        {
            R1_WP = 1;
        }
        else
        {
            R1_WP = 10;
        }

        if (textInputT1_WP_GIMENEZ.text != "0" && textInputT1_WP_GIMENEZ.text != "" && int.TryParse(textInputT1_WP_GIMENEZ.text, out value) && int.Parse(textInputT1_WP_GIMENEZ.text) > 0)
        {
            T1_WP = 1;
        }
        else
        {
            T1_WP = 10;
        }

        if (textInputW1_WP_GIMENEZ.text != "0" && textInputW1_WP_GIMENEZ.text != "" && int.TryParse(textInputW1_WP_GIMENEZ.text, out value) && int.Parse(textInputW1_WP_GIMENEZ.text) > 0)
        {
            W1_WP = 1;
        }
        else
        {
            W1_WP = 10;
        }

        if (textInputT2_WP_GIMENEZ.text != "0" && textInputT2_WP_GIMENEZ.text != "" && int.TryParse(textInputT2_WP_GIMENEZ.text, out value) && int.Parse(textInputT2_WP_GIMENEZ.text) > 0)
        {
            T2_WP = 1;
        }
        else
        {
            T2_WP = 10;
        }

        if (textInputW2_WP_GIMENEZ.text != "0" && textInputW2_WP_GIMENEZ.text != "" && int.TryParse(textInputW2_WP_GIMENEZ.text, out value) && int.Parse(textInputW2_WP_GIMENEZ.text) > 0)
        {
            W2_WP = 1;
        }
        else
        {
            W2_WP = 10;
        }

        if (textInputT3_WP_GIMENEZ.text != "0" && textInputT3_WP_GIMENEZ.text != "" && int.TryParse(textInputT3_WP_GIMENEZ.text, out value) && int.Parse(textInputT3_WP_GIMENEZ.text) > 0)
        {
            T3_WP = 1;
        }
        else
        {
            T3_WP = 10;
        }

        if (textInputW3_WP_GIMENEZ.text != "0" && textInputW3_WP_GIMENEZ.text != "" && int.TryParse(textInputW3_WP_GIMENEZ.text, out value) && int.Parse(textInputW3_WP_GIMENEZ.text) > 0)
        {
            W3_WP = 1;
        }
        else
        {
            W3_WP = 10;
        }

        //Exo

        if (textInputB1_Exo_GIMENEZ.text != "0" && textInputB1_Exo_GIMENEZ.text != "" && int.TryParse(textInputB1_Exo_GIMENEZ.text, out value) && int.Parse(textInputB1_Exo_GIMENEZ.text) > 0)
        {
            B1_Exo = 1;
        }
        else
        {
            B1_Exo = 10;
        }

        if (textInputR1_Exo_GIMENEZ.text != "0" && textInputR1_Exo_GIMENEZ.text != "" && int.TryParse(textInputR1_Exo_GIMENEZ.text, out value) && int.Parse(textInputR1_Exo_GIMENEZ.text) > 0)
        {
            R1_Exo = 1;
        }
        else
        {
            R1_Exo = 10;
        }

        if (textInputT1_Exo_GIMENEZ.text != "0" && textInputT1_Exo_GIMENEZ.text != "" && int.TryParse(textInputT1_Exo_GIMENEZ.text, out value) && int.Parse(textInputT1_Exo_GIMENEZ.text) > 0)
        {
            T1_Exo = 1;
        }
        else
        {
            T1_Exo = 10;
        }

        if (textInputW1_Exo_GIMENEZ.text != "0" && textInputW1_Exo_GIMENEZ.text != "" && int.TryParse(textInputW1_Exo_GIMENEZ.text, out value) && int.Parse(textInputW1_Exo_GIMENEZ.text) > 0)
        {
            W1_Exo = 1;
        }
        else
        {
            W1_Exo = 10;
        }

        if (textInputT2_Exo_GIMENEZ.text != "0" && textInputT2_Exo_GIMENEZ.text != "" && int.TryParse(textInputT2_Exo_GIMENEZ.text, out value) && int.Parse(textInputT2_Exo_GIMENEZ.text) > 0)
        {
            T2_Exo = 1;
        }
        else
        {
            T2_Exo = 10;
        }

        if (textInputW2_Exo_GIMENEZ.text != "0" && textInputW2_Exo_GIMENEZ.text != "" && int.TryParse(textInputW2_Exo_GIMENEZ.text, out value) && int.Parse(textInputW2_Exo_GIMENEZ.text) > 0)
        {
            W2_Exo = 1;
        }
        else
        {
            W2_Exo = 10;
        }

        if (textInputT3_Exo_GIMENEZ.text != "0" && textInputT3_Exo_GIMENEZ.text != "" && int.TryParse(textInputT3_Exo_GIMENEZ.text, out value) && int.Parse(textInputT3_Exo_GIMENEZ.text) > 0)
        {
            T3_Exo = 1;
        }
        else
        {
            T3_Exo = 10;
        }

        if (textInputW3_Exo_GIMENEZ.text != "0" && textInputW3_Exo_GIMENEZ.text != "" && int.TryParse(textInputW3_Exo_GIMENEZ.text, out value) && int.Parse(textInputW3_Exo_GIMENEZ.text) > 0)
        {
            W3_Exo = 1;
        }
        else
        {
            W3_Exo = 10;
        }

        //Recov
        if (textInputB1_Recov_GIMENEZ.text != "0" && textInputB1_Recov_GIMENEZ.text != "" && int.TryParse(textInputB1_Recov_GIMENEZ.text, out value) && int.Parse(textInputB1_Recov_GIMENEZ.text) > 0)
        {
            B1_Recov = 1;
        }
        else
        {
            B1_Recov = 10;
        }

        if (textInputR1_Recov_GIMENEZ.text != "0" && textInputR1_Recov_GIMENEZ.text != "" && int.TryParse(textInputR1_Recov_GIMENEZ.text, out value) && int.Parse(textInputR1_Recov_GIMENEZ.text) > 0)
        {
            R1_Recov = 1;
        }
        else
        {
            R1_Recov = 10;
        }

        if (textInputT1_Recov_GIMENEZ.text != "0" && textInputT1_Recov_GIMENEZ.text != "" && int.TryParse(textInputT1_Recov_GIMENEZ.text, out value) && int.Parse(textInputT1_Recov_GIMENEZ.text) > 0)
        {
            T1_Recov = 1;
        }
        else
        {
            T1_Recov = 10;
        }

        if (textInputW1_Recov_GIMENEZ.text != "0" && textInputW1_Recov_GIMENEZ.text != "" && int.TryParse(textInputW1_Recov_GIMENEZ.text, out value) && int.Parse(textInputW1_Recov_GIMENEZ.text) > 0)
        {
            W1_Recov = 1;
        }
        else
        {
            W1_Recov = 10;
        }

        if (textInputT2_Recov_GIMENEZ.text != "0" && textInputT2_Recov_GIMENEZ.text != "" && int.TryParse(textInputT2_Recov_GIMENEZ.text, out value) && int.Parse(textInputT2_Recov_GIMENEZ.text) > 0)
        {
            T2_Recov = 1;
        }
        else
        {
            T2_Recov = 10;
        }

        if (textInputW2_Recov_GIMENEZ.text != "0" && textInputW2_Recov_GIMENEZ.text != "" && int.TryParse(textInputW2_Recov_GIMENEZ.text, out value) && int.Parse(textInputW2_Recov_GIMENEZ.text) > 0)
        {
            W2_Recov = 1;
        }
        else
        {
            W2_Recov = 10;
        }

        if (textInputT3_Recov_GIMENEZ.text != "0" && textInputT3_Recov_GIMENEZ.text != "" && int.TryParse(textInputT3_Recov_GIMENEZ.text, out value) && int.Parse(textInputT3_Recov_GIMENEZ.text) > 0)
        {
            T3_Recov = 1;
        }
        else
        {
            T3_Recov = 10;
        }

        if (textInputW3_Recov_GIMENEZ.text != "0" && textInputW3_Recov_GIMENEZ.text != "" && int.TryParse(textInputW3_Recov_GIMENEZ.text, out value) && int.Parse(textInputW3_Recov_GIMENEZ.text) > 0)
        {
            W3_Recov = 1;
        }
        else
        {
            W3_Recov = 10;
        }

        // A row where all eight texts are exactly "0" counts as unused. Its flags drop to 0, so it
        // writes no steps and raises no error. A row mixing "0" with positive values still keeps a
        // 10 for each "0" and fails.
        if (textInputB1_WP_GIMENEZ.text == "0" && textInputR1_WP_GIMENEZ.text == "0" && textInputT1_WP_GIMENEZ.text == "0"
           && textInputW1_WP_GIMENEZ.text == "0" && textInputT2_WP_GIMENEZ.text == "0" && textInputW2_WP_GIMENEZ.text == "0" && textInputT3_WP_GIMENEZ.text == "0" &&
           textInputW3_WP_GIMENEZ.text == "0")
        {

            B1_WP = 0;
            R1_WP = 0;
            T1_WP = 0;
            W1_WP = 0;
            T2_WP = 0;
            W2_WP = 0;
            T3_WP = 0;
            W3_WP = 0;
        }

        if (textInputB1_Exo_GIMENEZ.text == "0" && textInputR1_Exo_GIMENEZ.text == "0" && textInputT1_Exo_GIMENEZ.text == "0"
           && textInputW1_Exo_GIMENEZ.text == "0" && textInputT2_Exo_GIMENEZ.text == "0" && textInputW2_Exo_GIMENEZ.text == "0" && textInputT3_Exo_GIMENEZ.text == "0" &&
           textInputW3_Exo_GIMENEZ.text == "0")
        {

            B1_Exo = 0;
            R1_Exo = 0;
            T1_Exo = 0;
            W1_Exo = 0;
            T2_Exo = 0;
            W2_Exo = 0;
            T3_Exo = 0;
            W3_Exo = 0;
        }

        if (textInputB1_Recov_GIMENEZ.text == "0" && textInputR1_Recov_GIMENEZ.text == "0" && textInputT1_Recov_GIMENEZ.text == "0"
           && textInputW1_Recov_GIMENEZ.text == "0" && textInputT2_Recov_GIMENEZ.text == "0" && textInputW2_Recov_GIMENEZ.text == "0" && textInputT3_Recov_GIMENEZ.text == "0" &&
           textInputW3_Recov_GIMENEZ.text == "0")
        {

            B1_Recov = 0;
            R1_Recov = 0;
            T1_Recov = 0;
            W1_Recov = 0;
            T2_Recov = 0;
            W2_Recov = 0;
            T3_Recov = 0;
            W3_Recov = 0;
        }

        // A single write cursor is shared by all three rows, so Exo steps follow the WP steps and
        // Recov steps follow both.
        int ID = 0;

        // Zeroes the first 1000 slots so shorter programs leave no steps from an earlier press
        // behind.
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }




        // A row is built only when all eight flags are 1. Example: B1=2, R1=3 gives 2 blocks of (3
        // × [T1/W1, T2/W2] + one T3/W3). That is 7 steps per block and 14 in total, taking IDs
        // 0–13.
        if (B1_WP == 1 && R1_WP == 1 && T1_WP == 1 && W1_WP == 1 && T2_WP == 1 && W2_WP == 1 && T3_WP == 1 && W3_WP == 1)
        {
            intervals_Statut = 1;
            // The block count is re-parsed on every pass. In this row the 1000 limit is checked
            // inside the loop body, not in the loop condition.
            for (int B = 0; B < int.Parse(textInputB1_WP_GIMENEZ.text); B++)
            {
                if (ID < 1000)
                {
                    // Stops at 998 because each pass writes two slots, ID and ID+1. Example: at ID
                    // 997 the pass writes 997 and 998 and leaves ID at 999.
                    for (int R = 0; R < int.Parse(textInputR1_WP_GIMENEZ.text) && ID < 998; R++)
                    {

                        time_intervals[ID] = int.Parse(textInputT1_WP_GIMENEZ.text);
                        watts_intervals[ID] = int.Parse(textInputW1_WP_GIMENEZ.text);
                        ID++;

                        time_intervals[ID] = int.Parse(textInputT2_WP_GIMENEZ.text);
                        watts_intervals[ID] = int.Parse(textInputW2_WP_GIMENEZ.text);
                        ID++;
                    }

                    // The T3/W3 step closes each block after its repeats. It is written at the
                    // current ID and uses no further space check.
                    time_intervals[ID] = int.Parse(textInputT3_WP_GIMENEZ.text);
                    watts_intervals[ID] = int.Parse(textInputW3_WP_GIMENEZ.text);

                }
                // Advances the cursor after the closing step. This sits outside the ID < 1000
                // check, so the cursor keeps growing while the remaining blocks are skipped.
                ID++;

            }
        }

        // Here the 1000 limit sits in the block loop's condition, so once ID reaches 1000 no
        // further Exo blocks run.
        if (B1_Exo == 1 && R1_Exo == 1 && T1_Exo == 1 && W1_Exo == 1 && T2_Exo == 1 && W2_Exo == 1 && T3_Exo == 1 && W3_Exo == 1)
        {
            intervals_Statut = 1;
            for (int B = 0; B < int.Parse(textInputB1_Exo_GIMENEZ.text) && ID < 1000; B++)
            {
                for (int R = 0; R < int.Parse(textInputR1_Exo_GIMENEZ.text) && ID < 998; R++)
                {

                    time_intervals[ID] = int.Parse(textInputT1_Exo_GIMENEZ.text);
                    watts_intervals[ID] = int.Parse(textInputW1_Exo_GIMENEZ.text);
                    ID++;

                    time_intervals[ID] = int.Parse(textInputT2_Exo_GIMENEZ.text);
                    watts_intervals[ID] = int.Parse(textInputW2_Exo_GIMENEZ.text);
                    ID++;
                }

                time_intervals[ID] = int.Parse(textInputT3_Exo_GIMENEZ.text);
                watts_intervals[ID] = int.Parse(textInputW3_Exo_GIMENEZ.text);
                // Unlike the WP and Recov rows, the cursor advance here is part of the block body.
                ID++;
            }
        }


        // The Recov row uses the same layout and limits as the WP row.
        if (B1_Recov == 1 && R1_Recov == 1 && T1_Recov == 1 && W1_Recov == 1 && T2_Recov == 1 && W2_Recov == 1 && T3_Recov == 1 && W3_Recov == 1)
        {
            intervals_Statut = 1;
            for (int B = 0; B < int.Parse(textInputB1_Recov_GIMENEZ.text); B++)
            {
                if (ID < 1000)
                {
                    for (int R = 0; R < int.Parse(textInputR1_Recov_GIMENEZ.text) && ID < 998; R++)
                    {

                        time_intervals[ID] = int.Parse(textInputT1_Recov_GIMENEZ.text);
                        watts_intervals[ID] = int.Parse(textInputW1_Recov_GIMENEZ.text);
                        ID++;

                        time_intervals[ID] = int.Parse(textInputT2_Recov_GIMENEZ.text);
                        watts_intervals[ID] = int.Parse(textInputW2_Recov_GIMENEZ.text);
                        ID++;
                    }

                    time_intervals[ID] = int.Parse(textInputT3_Recov_GIMENEZ.text);
                    watts_intervals[ID] = int.Parse(textInputW3_Recov_GIMENEZ.text);
                }
                ID++;

            }
        }

        // Valid flags add up to at most 8 (eight 1s) or 0 (an all-zero row). A sum of 10 or more
        // therefore means at least one field was flagged invalid. These checks run after the
        // arrays are filled, so a failing press still leaves the steps of the rows that passed.
        if ((B1_WP + R1_WP + T1_WP + W1_WP + T2_WP + W2_WP + T3_WP + W3_WP) >= 10)
        {
            Debug.Log("Erreur ligne 1");
            intervals_Statut = -1;
            Erreur += "- 1 ";
        }

        if ((B1_Exo + R1_Exo + T1_Exo + W1_Exo + T2_Exo + W2_Exo + T3_Exo + W3_Exo) >= 10)
        {
            Debug.Log("Erreur ligne 2");
            // Each failing row overwrites intervals_Statut, so the last failing row decides the
            // value. With WP and Recov both invalid it ends at -3.
            intervals_Statut = -2;
            Erreur += "- 2 ";
        }

        if ((B1_Recov + R1_Recov + T1_Recov + W1_Recov + T2_Recov + W2_Recov + T3_Recov + W3_Recov) >= 10)
        {
            Debug.Log("Erreur ligne 3");
            intervals_Statut = -3;
            Erreur += "- 3 ";
        }

        // A status of 0 or 1 counts as success. That includes the case where every row is all
        // zeros: nothing is written, yet interval mode is still turned on with Type_intervals 9
        // and no start delay.
        if (intervals_Statut >= 0)
        {
            Intervals_Error_GIMENEZ.text = "";
            Waitingtimebeforestart = 0;
            Type_intervals = 9;
            statut_intervals = true;
            Toggle_Interval.isOn = true;
            menu_intervals_GIMENEZ.SetActive(false);
        }
        // The ride state is left unchanged and this menu stays open, showing which rows failed.
        if (intervals_Statut < 0)
        {
            Intervals_Error_GIMENEZ.text = Erreur;
            Debug.Log("Des erreurs sur des lignes");

        }
    }

    /// <summary>
    /// Returns from the ramp-test menu to the choice menu.
    /// </summary>
    public void Button_back_RAMPTEST()
    {
        menu_intervals_RAMPTEST.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    public void Button_RAMPTEST()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_RAMPTEST.SetActive(true);

        if (textInputB1_1_RAMPTEST.text == "0")
        {
            int Test = 35 * Compte.MCompte.FTP / 100;
            textInputB1_1_RAMPTEST.text = "1";
            textInputR1_1_RAMPTEST.text = "1";
            textInputT1_1_RAMPTEST.text = "600";
            textInputW1_1_RAMPTEST.text = (50 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_1_RAMPTEST.text = "120";
            textInputW2_1_RAMPTEST.text = Test.ToString();
            // From here each watt field is 30 W above the one before it.
            Test = Test + 30;
            textInputT3_1_RAMPTEST.text = "120";
            textInputW3_1_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

            textInputB1_2_RAMPTEST.text = "1";
            textInputR1_2_RAMPTEST.text = "1";
            textInputT1_2_RAMPTEST.text = "120";
            textInputW1_2_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT2_2_RAMPTEST.text = "120";
            textInputW2_2_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT3_2_RAMPTEST.text = "120";
            textInputW3_2_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

            textInputB1_3_RAMPTEST.text = "1";
            textInputR1_3_RAMPTEST.text = "1";
            textInputT1_3_RAMPTEST.text = "120";
            textInputW1_3_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT2_3_RAMPTEST.text = "120";
            textInputW2_3_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT3_3_RAMPTEST.text = "120";
            textInputW3_3_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

            textInputB1_4_RAMPTEST.text = "1";
            textInputR1_4_RAMPTEST.text = "1";
            textInputT1_4_RAMPTEST.text = "120";
            textInputW1_4_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT2_4_RAMPTEST.text = "120";
            textInputW2_4_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT3_4_RAMPTEST.text = "120";
            textInputW3_4_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

            textInputB1_5_RAMPTEST.text = "1";
            textInputR1_5_RAMPTEST.text = "1";
            textInputT1_5_RAMPTEST.text = "120";
            textInputW1_5_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT2_5_RAMPTEST.text = "120";
            textInputW2_5_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT3_5_RAMPTEST.text = "120";
            textInputW3_5_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

            // The last line ends the ramp 16 increments above the start: with FTP 200 it reads
            // 490, 520 and 550 W. The value Test holds after the final add is not used.
            textInputB1_6_RAMPTEST.text = "1";
            textInputR1_6_RAMPTEST.text = "1";
            textInputT1_6_RAMPTEST.text = "120";
            textInputW1_6_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT2_6_RAMPTEST.text = "120";
            textInputW2_6_RAMPTEST.text = Test.ToString();
            Test = Test + 30;
            textInputT3_6_RAMPTEST.text = "120";
            textInputW3_6_RAMPTEST.text = Test.ToString();
            Test = Test + 30;

        }
    }



}
