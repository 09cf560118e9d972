/*
 * Handles the buttons of the interval-setup panels. Each open button switches from the choice
 * panel to its own panel and, when its first field still reads "0", fills all 24 fields with
 * defaults scaled from MCompte.FTP; each back button returns to the choice panel. Each OK button
 * checks three rows of eight text fields, then expands every valid row into the shared
 * time_intervals and watts_intervals arrays through one write cursor, so row order decides entry
 * order. A row whose fields all read "0" is skipped, and any other bad field marks its row as an
 * error. Only when no row fails does an OK button commit the plan and close its panel.
 */
using static Compte;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Newtonsoft.Json.Formatting;


public partial class Menu_Entrainement_MT : MonoBehaviour
{
    /// <summary>
    /// Validates the three SST rows and turns the valid ones into a flat list of (time, watts)
    /// entries. Within a row, B1 counts blocks and R1 counts repeats per block. Each repeat writes
    /// a T1/W1 entry and then a T2/W2 entry, and each block ends with one T3/W3 entry. Filling
    /// happens before the error check, so valid rows are already written even when another row
    /// fails.
    /// </summary>
    public void Button_OK_SST()
    {
        // Only the choice panel is hidden here; the SST panel stays open until the success branch
        // closes it, so the user can fix errors in place.
        menu_intervals_Choix.SetActive(false);

        // 0 means no row has been expanded and none has failed. If all three rows are skipped it
        // stays 0, and the success branch below still runs, with both arrays left at zero.
        intervals_Statut = 0;

        // Prefix of the error text shown to the user; each failing row appends its number to it.
        string statu = "Error line : ";

        // Status codes per field: 1 valid, 10 invalid, 0 when the whole row is all "0". The -1
        // start value never survives, because every field is assigned just below. Using 10 for a
        // failure lets one sum per row detect any bad field: eight valid fields sum to 8, while a
        // single bad one pushes the sum to at least 17.
        int statut1 = -1;
        int statut2 = -1;
        int statut3 = -1;
        int statut4 = -1;
        int statut5 = -1;
        int statut6 = -1;
        int statut7 = -1;
        int statut8 = -1;
        int statut9 = -1;
        int statut10 = -1;
        int statut11 = -1;
        int statut12 = -1;
        int statut13 = -1;
        int statut14 = -1;
        int statut15 = -1;
        int statut16 = -1;
        int statut17 = -1;
        int statut18 = -1;
        int statut19 = -1;
        int statut20 = -1;
        int statut21 = -1;
        int statut22 = -1;
        int statut23 = -1;
        int statut24 = -1;

        // Only the success of TryParse matters here; the parsed value in intResult is not used.
        int intResult;
        // A field is valid only if it parses as an int greater than zero. "", "0", non-numbers,
        // values too large for int, and negatives all get 10. For example, "00" passes the text
        // test against "0" but parses to 0, so it fails the > 0 test.
        if (textInputB1_WP_SST.text != "0" && textInputB1_WP_SST.text != "" && int.TryParse(textInputB1_WP_SST.text, out intResult) == true && int.Parse(textInputB1_WP_SST.text) > 0) { statut1 = 1; } else { statut1 = 10; }
        if (textInputR1_WP_SST.text != "0" && textInputR1_WP_SST.text != "" && int.TryParse(textInputR1_WP_SST.text, out intResult) == true && int.Parse(textInputR1_WP_SST.text) > 0) { statut2 = 1; } else { statut2 = 10; }
        if (textInputT1_WP_SST.text != "0" && textInputT1_WP_SST.text != "" && int.TryParse(textInputT1_WP_SST.text, out intResult) == true && int.Parse(textInputT1_WP_SST.text) > 0) { statut3 = 1; } else { statut3 = 10; }
        if (textInputW1_WP_SST.text != "0" && textInputW1_WP_SST.text != "" && int.TryParse(textInputW1_WP_SST.text, out intResult) == true && int.Parse(textInputW1_WP_SST.text) > 0) { statut4 = 1; } else { statut4 = 10; }
        if (textInputT2_WP_SST.text != "0" && textInputT2_WP_SST.text != "" && int.TryParse(textInputT2_WP_SST.text, out intResult) == true && int.Parse(textInputT2_WP_SST.text) > 0) { statut5 = 1; } else { statut5 = 10; }
        if (textInputW2_WP_SST.text != "0" && textInputW2_WP_SST.text != "" && int.TryParse(textInputW2_WP_SST.text, out intResult) == true && int.Parse(textInputW2_WP_SST.text) > 0) { statut6 = 1; } else { statut6 = 10; }
        if (textInputT3_WP_SST.text != "0" && textInputT3_WP_SST.text != "" && int.TryParse(textInputT3_WP_SST.text, out intResult) == true && int.Parse(textInputT3_WP_SST.text) > 0) { statut7 = 1; } else { statut7 = 10; }
        if (textInputW3_WP_SST.text != "0" && textInputW3_WP_SST.text != "" && int.TryParse(textInputW3_WP_SST.text, out intResult) == true && int.Parse(textInputW3_WP_SST.text) > 0) { statut8 = 1; } else { statut8 = 10; }

        // Second row, statuses 9 to 16, checked with the same rule as the first.
        if (textInputB1_Exo_SST.text != "0" && textInputB1_Exo_SST.text != "" && int.TryParse(textInputB1_Exo_SST.text, out intResult) == true && int.Parse(textInputB1_Exo_SST.text) > 0) { statut9 = 1; } else { statut9 = 10; }
        if (textInputR1_Exo_SST.text != "0" && textInputR1_Exo_SST.text != "" && int.TryParse(textInputR1_Exo_SST.text, out intResult) == true && int.Parse(textInputR1_Exo_SST.text) > 0) { statut10 = 1; } else { statut10 = 10; }
        if (textInputT1_Exo_SST.text != "0" && textInputT1_Exo_SST.text != "" && int.TryParse(textInputT1_Exo_SST.text, out intResult) == true && int.Parse(textInputT1_Exo_SST.text) > 0) { statut11 = 1; } else { statut11 = 10; }
        if (textInputW1_Exo_SST.text != "0" && textInputW1_Exo_SST.text != "" && int.TryParse(textInputW1_Exo_SST.text, out intResult) == true && int.Parse(textInputW1_Exo_SST.text) > 0) { statut12 = 1; } else { statut12 = 10; }
        if (textInputT2_Exo_SST.text != "0" && textInputT2_Exo_SST.text != "" && int.TryParse(textInputT2_Exo_SST.text, out intResult) == true && int.Parse(textInputT2_Exo_SST.text) > 0) { statut13 = 1; } else { statut13 = 10; }
        if (textInputW2_Exo_SST.text != "0" && textInputW2_Exo_SST.text != "" && int.TryParse(textInputW2_Exo_SST.text, out intResult) == true && int.Parse(textInputW2_Exo_SST.text) > 0) { statut14 = 1; } else { statut14 = 10; }
        if (textInputT3_Exo_SST.text != "0" && textInputT3_Exo_SST.text != "" && int.TryParse(textInputT3_Exo_SST.text, out intResult) == true && int.Parse(textInputT3_Exo_SST.text) > 0) { statut15 = 1; } else { statut15 = 10; }
        if (textInputW3_Exo_SST.text != "0" && textInputW3_Exo_SST.text != "" && int.TryParse(textInputW3_Exo_SST.text, out intResult) == true && int.Parse(textInputW3_Exo_SST.text) > 0) { statut16 = 1; } else { statut16 = 10; }

        // Third row, statuses 17 to 24, checked with the same rule.
        if (textInputB1_Recov_SST.text != "0" && textInputB1_Recov_SST.text != "" && int.TryParse(textInputB1_Recov_SST.text, out intResult) == true && int.Parse(textInputB1_Recov_SST.text) > 0) { statut17 = 1; } else { statut17 = 10; }
        if (textInputR1_Recov_SST.text != "0" && textInputR1_Recov_SST.text != "" && int.TryParse(textInputR1_Recov_SST.text, out intResult) == true && int.Parse(textInputR1_Recov_SST.text) > 0) { statut18 = 1; } else { statut18 = 10; }
        if (textInputT1_Recov_SST.text != "0" && textInputT1_Recov_SST.text != "" && int.TryParse(textInputT1_Recov_SST.text, out intResult) == true && int.Parse(textInputT1_Recov_SST.text) > 0) { statut19 = 1; } else { statut19 = 10; }
        if (textInputW1_Recov_SST.text != "0" && textInputW1_Recov_SST.text != "" && int.TryParse(textInputW1_Recov_SST.text, out intResult) == true && int.Parse(textInputW1_Recov_SST.text) > 0) { statut20 = 1; } else { statut20 = 10; }
        if (textInputT2_Recov_SST.text != "0" && textInputT2_Recov_SST.text != "" && int.TryParse(textInputT2_Recov_SST.text, out intResult) == true && int.Parse(textInputT2_Recov_SST.text) > 0) { statut21 = 1; } else { statut21 = 10; }
        if (textInputW2_Recov_SST.text != "0" && textInputW2_Recov_SST.text != "" && int.TryParse(textInputW2_Recov_SST.text, out intResult) == true && int.Parse(textInputW2_Recov_SST.text) > 0) { statut22 = 1; } else { statut22 = 10; }
        if (textInputT3_Recov_SST.text != "0" && textInputT3_Recov_SST.text != "" && int.TryParse(textInputT3_Recov_SST.text, out intResult) == true && int.Parse(textInputT3_Recov_SST.text) > 0) { statut23 = 1; } else { statut23 = 10; }
        if (textInputW3_Recov_SST.text != "0" && textInputW3_Recov_SST.text != "" && int.TryParse(textInputW3_Recov_SST.text, out intResult) == true && int.Parse(textInputW3_Recov_SST.text) > 0) { statut24 = 1; } else { statut24 = 10; }

        // A row whose eight fields are all exactly the text "0" is treated as unused: its 10s
        // become 0, so it is neither expanded nor reported. A row that mixes zeros and positive
        // numbers stays an error. For example, B1 = "0" with the other seven fields valid gives a
        // sum of 17.
        if (textInputB1_WP_SST.text == "0" && textInputR1_WP_SST.text == "0" && textInputT1_WP_SST.text == "0" && textInputW1_WP_SST.text == "0" && textInputT2_WP_SST.text == "0" && textInputW2_WP_SST.text == "0" && textInputT3_WP_SST.text == "0" && textInputW3_WP_SST.text == "0") { statut1 = 0; statut2 = 0; statut3 = 0; statut4 = 0; statut5 = 0; statut6 = 0; statut7 = 0; statut8 = 0; }
        if (textInputB1_Exo_SST.text == "0" && textInputR1_Exo_SST.text == "0" && textInputT1_Exo_SST.text == "0" && textInputW1_Exo_SST.text == "0" && textInputT2_Exo_SST.text == "0" && textInputW2_Exo_SST.text == "0" && textInputT3_Exo_SST.text == "0" && textInputW3_Exo_SST.text == "0") { statut9 = 0; statut10 = 0; statut11 = 0; statut12 = 0; statut13 = 0; statut14 = 0; statut15 = 0; statut16 = 0; }
        if (textInputB1_Recov_SST.text == "0" && textInputR1_Recov_SST.text == "0" && textInputT1_Recov_SST.text == "0" && textInputW1_Recov_SST.text == "0" && textInputT2_Recov_SST.text == "0" && textInputW2_Recov_SST.text == "0" && textInputT3_Recov_SST.text == "0" && textInputW3_Recov_SST.text == "0") { statut17 = 0; statut18 = 0; statut19 = 0; statut20 = 0; statut21 = 0; statut22 = 0; statut23 = 0; statut24 = 0; }

        // Shared write cursor: every row continues where the previous row stopped, so the rows end
        // up one after another in the arrays.
        int nbreligne = 0;
        // Clears all 1000 slots so that a shorter plan than the previous one ends in zeros rather
        // than old entries. Both arrays must hold at least 1000 elements.
        for (int i = 0; i < 1000; i++) { time_intervals[i] = 0; watts_intervals[i] = 0; }


        // The row is expanded only when all eight of its fields are valid; skipped or failing rows
        // leave the cursor where it is.
        if (statut1 == 1 && statut2 == 1 && statut3 == 1 && statut4 == 1 && statut5 == 1 && statut6 == 1 && statut7 == 1 &&  statut8 == 1)
        {
            // Marks that at least one row was expanded. A later row failure can still overwrite
            // this with a negative value.
            intervals_Statut = 1;

            // Each block takes 2 × R1 + 1 slots. For example, with B1 = 1 and R1 = 3, the pairs
            // fill indices 0 to 5, the T3 entry fills index 6, and the cursor ends at 7.
            for (int a = 0; a < int.Parse(textInputB1_WP_SST.text); a++)
            {
                // This check runs once per block, before its pairs are written. The pairs
                // themselves stop short of the 1000 slots.
                if (nbreligne <1000)
                {
                    // Stopping at 998 means a pair starts at 997 at most and writes 997 and 998.
                    // The T3/W3 entry written after this loop therefore lands at index 999 at
                    // most.
                    for (int r = 0; r < int.Parse(textInputR1_WP_SST.text) && nbreligne < 998; r++)
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_WP_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_WP_SST.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_WP_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_WP_SST.text);
                        nbreligne++;
                    }

                    // The block's closing entry is written at the cursor without advancing it; the
                    // advance happens after the if, for every block.
                    time_intervals[nbreligne] = int.Parse(textInputT3_WP_SST.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_WP_SST.text);
                }
                // The cursor advances even for blocks skipped because it reached 1000. It can
                // therefore climb past 1000, but nothing is written there.
                nbreligne++;
            }
        }

        // The second row starts at whatever index the first row left, or at 0 if the first row was
        // not expanded.
        if (statut9 == 1 && statut10 == 1 && statut11 == 1 && statut12 == 1 && statut13 == 1 && statut14 == 1 && statut15 == 1 && statut16 == 1)
        {
            intervals_Statut = 1;

            // Same block expansion as the first row, reading the Exo fields.
            for (int a = 0; a < int.Parse(textInputB1_Exo_SST.text); a++)
            {
                if (nbreligne < 1000)
                {
                    // The same 998 guard keeps the pair writes and the closing entry within index
                    // 999.
                    for (int r = 0; r < int.Parse(textInputR1_Exo_SST.text) && nbreligne < 998; r++)
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_Exo_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_Exo_SST.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_Exo_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_Exo_SST.text);
                        nbreligne++;
                    }

                    // The Exo row's closing entry, written at the cursor.
                    time_intervals[nbreligne] = int.Parse(textInputT3_Exo_SST.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_Exo_SST.text);
                }
                // Advances past the closing entry, or past a skipped block once the cursor has
                // reached 1000.
                nbreligne++;
            }

        }

        // The third row is appended last, after whatever the first two rows wrote.
        if (statut17 == 1 && statut18 == 1 && statut19 == 1 && statut20 == 1 && statut21 == 1 && statut22 == 1 && statut23 == 1 && statut24 == 1)
        {
            intervals_Statut = 1;

            // Block count taken from B1 of the Recov row.
            for (int a = 0; a < int.Parse(textInputB1_Recov_SST.text); a++)
            {
                if (nbreligne < 1000)
                {
                    for (int r = 0; r < int.Parse(textInputR1_Recov_SST.text) && nbreligne < 998; r++)
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_Recov_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_Recov_SST.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_Recov_SST.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_Recov_SST.text);
                        nbreligne++;
                    }

                    // The Recov row's closing entry, written at the cursor.
                    time_intervals[nbreligne] = int.Parse(textInputT3_Recov_SST.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_Recov_SST.text);
                }
                nbreligne++;
            }

        }


        // The row sum tells apart the three cases: 8 means valid, 0 means skipped, and 10 or more
        // means at least one bad field.
        if (statut1 + statut2 + statut3 + statut4 + statut5 + statut6 + statut7 + statut8 >= 10)
        {
            Debug.Log("Erreur ligne 1");
            // Failing rows overwrite this value in order, so the last failing row decides it: -3
            // wins over -2, and -2 wins over -1.
            intervals_Statut = -1;


            // Row numbers accumulate. If rows 1 and 3 fail, the text becomes "Error line : - 1 - 3
            // ".
            statu = statu + "- 1 ";
        }

        // Same test for the second row.
        if (statut9 + statut10 + statut11 + statut12 + statut13 + statut14 + statut15 + statut16 >= 10)
        {
            Debug.Log("Erreur ligne 2" );
            intervals_Statut = -2;


            statu = statu + "- 2 ";
        }
        // Same test for the third row.
        if (statut17 + statut18 + statut19 + statut20 + statut21 + statut22 + statut23 + statut24 >= 10)
        {
            Debug.Log("Erreur ligne 3");
            intervals_Statut = -3;


            statu = statu + "- 3 ";
        }



        // Commits the plan when no row failed. This covers 1 (at least one row expanded) and 0
        // (every row skipped).
        if (intervals_Statut >= 0)
        {
            // Clears any error left from an earlier failed attempt.
            Intervals_Error_SST.text = "";
            Waitingtimebeforestart = 0;
            // This OK handler sets 6; the THRESHOLD handler sets 7 for the same arrays.
            Type_intervals = 6;
            statut_intervals = true;
            // Setting isOn on a Unity Toggle calls its onValueChanged listeners when the value
            // actually changes.
            Toggle_Interval.isOn = true;
            // The panel closes only on success; on error it stays open with the message below.
            menu_intervals_SST.SetActive(false);

        }

        // Any negative value means at least one row failed. The arrays keep whatever the valid
        // rows wrote, but the commit steps above are not run.
        if (intervals_Statut < 0)
        {
            Intervals_Error_SST.text = statu;
            Debug.Log("Des erreurs sur des lignes");
        }
    }


    /// <summary>
    /// Leaves the THRESHOLD panel without validating, so field contents are kept for the next
    /// visit.
    /// </summary>
    public void Button_back_THRESHOLD()
    {
        menu_intervals_THRESHOLD.SetActive(false);
        menu_intervals_Choix.SetActive(true);

    }   

    /// <summary>
    /// Opens the THRESHOLD panel. On the first visit it loads a default plan of 21 entries: indices
    /// 0 to 6 from the WP row, 7 to 15 from the Exo row, and 16 to 20 from the Recov row.
    /// </summary>
    public void Button_THRESHOLD()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_THRESHOLD.SetActive(true);

        // Only the first field of the WP row is tested. Defaults load only while it reads "0", and
        // then they overwrite all 24 fields. Any other value keeps the user's earlier entries.
        if (textInputB1_WP_THRESHOLD.text == "0")
        {
            textInputB1_WP_THRESHOLD.text = "1";
            textInputR1_WP_THRESHOLD.text = "3";
            // Each W value is a percentage of MCompte.FTP, multiplied before dividing. With FTP =
            // 200, 62 × 200 / 100 = 124.
            textInputT1_WP_THRESHOLD.text = "300"; textInputW1_WP_THRESHOLD.text = (62 * MCompte.FTP / 100).ToString();
            // With FTP = 200 this gives 150. The WP row makes 3 pairs plus one closing entry, 7
            // entries in total.
            textInputT2_WP_THRESHOLD.text = "300"; textInputW2_WP_THRESHOLD.text = (75 * MCompte.FTP / 100).ToString();
            textInputT3_WP_THRESHOLD.text = "60"; textInputW3_WP_THRESHOLD.text = (56 * MCompte.FTP / 100).ToString();

            // Exo row: 1 block of 4 repeats plus a closing entry, giving 9 entries.
            textInputB1_Exo_THRESHOLD.text = "1";
            textInputR1_Exo_THRESHOLD.text = "4";
            // With FTP = 200, 98% gives 196.
            textInputT1_Exo_THRESHOLD.text = "480"; textInputW1_Exo_THRESHOLD.text = (98 * MCompte.FTP / 100).ToString();
            textInputT2_Exo_THRESHOLD.text = "300"; textInputW2_Exo_THRESHOLD.text = (56 * MCompte.FTP / 100).ToString();
            textInputT3_Exo_THRESHOLD.text = "60"; textInputW3_Exo_THRESHOLD.text = (56 * MCompte.FTP / 100).ToString();

            // Recov row: 1 block of 2 repeats plus a closing entry, giving 5 entries.
            textInputB1_Recov_THRESHOLD.text = "1";
            textInputR1_Recov_THRESHOLD.text = "2";
            // With FTP = 200, 45% gives 90, and the 55% on the next line gives 110.
            textInputT1_Recov_THRESHOLD.text = "300"; textInputW1_Recov_THRESHOLD.text = (45 * MCompte.FTP / 100).ToString();
            textInputT2_Recov_THRESHOLD.text = "300"; textInputW2_Recov_THRESHOLD.text = (55 * MCompte.FTP / 100).ToString();
            textInputT3_Recov_THRESHOLD.text = "60"; textInputW3_Recov_THRESHOLD.text = (45 * MCompte.FTP / 100).ToString();
        }

    }

    /// <summary>
    /// Same validation and expansion as Button_OK_SST, but it reads the THRESHOLD fields, reports
    /// into Intervals_Error_THRESHOLD, and commits with Type_intervals = 7.
    /// </summary>
    public void Button_OK_THRESHOLD()
    {
        // As in the SST handler, the choice panel is hidden here and the THRESHOLD panel stays
        // open until success.
        menu_intervals_Choix.SetActive(false);

        // Reset to 0, meaning nothing expanded and nothing failed yet.
        intervals_Statut = 0;

        // Row numbers of failing rows are appended to this prefix.
        string statu = "Error line : ";

        // Same codes as before: 1 valid, 10 invalid, 0 for an all-"0" row.
        int statut1 = -1;
        int statut2 = -1;
        int statut3 = -1;
        int statut4 = -1;
        int statut5 = -1;
        int statut6 = -1;
        int statut7 = -1;
        int statut8 = -1;
        int statut9 = -1;
        int statut10 = -1;
        int statut11 = -1;
        int statut12 = -1;
        int statut13 = -1;
        int statut14 = -1;
        int statut15 = -1;
        int statut16 = -1;
        int statut17 = -1;
        int statut18 = -1;
        int statut19 = -1;
        int statut20 = -1;
        int statut21 = -1;
        int statut22 = -1;
        int statut23 = -1;
        int statut24 = -1;

        int intResult;
        // A field is valid only if it parses as an int above zero; anything else gets 10.
        if (textInputB1_WP_THRESHOLD.text != "0" && textInputB1_WP_THRESHOLD.text != "" && int.TryParse(textInputB1_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputB1_WP_THRESHOLD.text) > 0) { statut1 = 1; } else { statut1 = 10; }
        if (textInputR1_WP_THRESHOLD.text != "0" && textInputR1_WP_THRESHOLD.text != "" && int.TryParse(textInputR1_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputR1_WP_THRESHOLD.text) > 0) { statut2 = 1; } else { statut2 = 10; }
        if (textInputT1_WP_THRESHOLD.text != "0" && textInputT1_WP_THRESHOLD.text != "" && int.TryParse(textInputT1_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputT1_WP_THRESHOLD.text) > 0) { statut3 = 1; } else { statut3 = 10; }
        if (textInputW1_WP_THRESHOLD.text != "0" && textInputW1_WP_THRESHOLD.text != "" && int.TryParse(textInputW1_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputW1_WP_THRESHOLD.text) > 0) { statut4 = 1; } else { statut4 = 10; }
        if (textInputT2_WP_THRESHOLD.text != "0" && textInputT2_WP_THRESHOLD.text != "" && int.TryParse(textInputT2_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputT2_WP_THRESHOLD.text) > 0) { statut5 = 1; } else { statut5 = 10; }
        if (textInputW2_WP_THRESHOLD.text != "0" && textInputW2_WP_THRESHOLD.text != "" && int.TryParse(textInputW2_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputW2_WP_THRESHOLD.text) > 0) { statut6 = 1; } else { statut6 = 10; }
        if (textInputT3_WP_THRESHOLD.text != "0" && textInputT3_WP_THRESHOLD.text != "" && int.TryParse(textInputT3_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputT3_WP_THRESHOLD.text) > 0) { statut7 = 1; } else { statut7 = 10; }
        if (textInputW3_WP_THRESHOLD.text != "0" && textInputW3_WP_THRESHOLD.text != "" && int.TryParse(textInputW3_WP_THRESHOLD.text, out intResult) == true && int.Parse(textInputW3_WP_THRESHOLD.text) > 0) { statut8 = 1; } else { statut8 = 10; }

        // Second row, statuses 9 to 16.
        if (textInputB1_Exo_THRESHOLD.text != "0" && textInputB1_Exo_THRESHOLD.text != "" && int.TryParse(textInputB1_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputB1_Exo_THRESHOLD.text) > 0) { statut9 = 1; } else { statut9 = 10; }
        if (textInputR1_Exo_THRESHOLD.text != "0" && textInputR1_Exo_THRESHOLD.text != "" && int.TryParse(textInputR1_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputR1_Exo_THRESHOLD.text) > 0) { statut10 = 1; } else { statut10 = 10; }
        if (textInputT1_Exo_THRESHOLD.text != "0" && textInputT1_Exo_THRESHOLD.text != "" && int.TryParse(textInputT1_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputT1_Exo_THRESHOLD.text) > 0) { statut11 = 1; } else { statut11 = 10; }
        if (textInputW1_Exo_THRESHOLD.text != "0" && textInputW1_Exo_THRESHOLD.text != "" && int.TryParse(textInputW1_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputW1_Exo_THRESHOLD.text) > 0) { statut12 = 1; } else { statut12 = 10; }
        if (textInputT2_Exo_THRESHOLD.text != "0" && textInputT2_Exo_THRESHOLD.text != "" && int.TryParse(textInputT2_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputT2_Exo_THRESHOLD.text) > 0) { statut13 = 1; } else { statut13 = 10; }
        if (textInputW2_Exo_THRESHOLD.text != "0" && textInputW2_Exo_THRESHOLD.text != "" && int.TryParse(textInputW2_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputW2_Exo_THRESHOLD.text) > 0) { statut14 = 1; } else { statut14 = 10; }
        if (textInputT3_Exo_THRESHOLD.text != "0" && textInputT3_Exo_THRESHOLD.text != "" && int.TryParse(textInputT3_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputT3_Exo_THRESHOLD.text) > 0) { statut15 = 1; } else { statut15 = 10; }
        if (textInputW3_Exo_THRESHOLD.text != "0" && textInputW3_Exo_THRESHOLD.text != "" && int.TryParse(textInputW3_Exo_THRESHOLD.text, out intResult) == true && int.Parse(textInputW3_Exo_THRESHOLD.text) > 0) { statut16 = 1; } else { statut16 = 10; }

        // Third row, statuses 17 to 24.
        if (textInputB1_Recov_THRESHOLD.text != "0" && textInputB1_Recov_THRESHOLD.text != "" && int.TryParse(textInputB1_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputB1_Recov_THRESHOLD.text) > 0) { statut17 = 1; } else { statut17 = 10; }
        if (textInputR1_Recov_THRESHOLD.text != "0" && textInputR1_Recov_THRESHOLD.text != "" && int.TryParse(textInputR1_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputR1_Recov_THRESHOLD.text) > 0) { statut18 = 1; } else { statut18 = 10; }
        if (textInputT1_Recov_THRESHOLD.text != "0" && textInputT1_Recov_THRESHOLD.text != "" && int.TryParse(textInputT1_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputT1_Recov_THRESHOLD.text) > 0) { statut19 = 1; } else { statut19 = 10; }
        if (textInputW1_Recov_THRESHOLD.text != "0" && textInputW1_Recov_THRESHOLD.text != "" && int.TryParse(textInputW1_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputW1_Recov_THRESHOLD.text) > 0) { statut20 = 1; } else { statut20 = 10; }
        if (textInputT2_Recov_THRESHOLD.text != "0" && textInputT2_Recov_THRESHOLD.text != "" && int.TryParse(textInputT2_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputT2_Recov_THRESHOLD.text) > 0) { statut21 = 1; } else { statut21 = 10; }
        if (textInputW2_Recov_THRESHOLD.text != "0" && textInputW2_Recov_THRESHOLD.text != "" && int.TryParse(textInputW2_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputW2_Recov_THRESHOLD.text) > 0) { statut22 = 1; } else { statut22 = 10; }
        if (textInputT3_Recov_THRESHOLD.text != "0" && textInputT3_Recov_THRESHOLD.text != "" && int.TryParse(textInputT3_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputT3_Recov_THRESHOLD.text) > 0) { statut23 = 1; } else { statut23 = 10; }
        if (textInputW3_Recov_THRESHOLD.text != "0" && textInputW3_Recov_THRESHOLD.text != "" && int.TryParse(textInputW3_Recov_THRESHOLD.text, out intResult) == true && int.Parse(textInputW3_Recov_THRESHOLD.text) > 0) { statut24 = 1; } else { statut24 = 10; }

        // An exactly all-"0" row is skipped rather than reported; partial zeros remain errors.
        if (textInputB1_WP_THRESHOLD.text == "0" && textInputR1_WP_THRESHOLD.text == "0" && textInputT1_WP_THRESHOLD.text == "0" && textInputW1_WP_THRESHOLD.text == "0" && textInputT2_WP_THRESHOLD.text == "0" && textInputW2_WP_THRESHOLD.text == "0" && textInputT3_WP_THRESHOLD.text == "0" && textInputW3_WP_THRESHOLD.text == "0") { statut1 = 0; statut2 = 0; statut3 = 0; statut4 = 0; statut5 = 0; statut6 = 0; statut7 = 0; statut8 = 0; }
        if (textInputB1_Exo_THRESHOLD.text == "0" && textInputR1_Exo_THRESHOLD.text == "0" && textInputT1_Exo_THRESHOLD.text == "0" && textInputW1_Exo_THRESHOLD.text == "0" && textInputT2_Exo_THRESHOLD.text == "0" && textInputW2_Exo_THRESHOLD.text == "0" && textInputT3_Exo_THRESHOLD.text == "0" && textInputW3_Exo_THRESHOLD.text == "0") { statut9 = 0; statut10 = 0; statut11 = 0; statut12 = 0; statut13 = 0; statut14 = 0; statut15 = 0; statut16 = 0; }
        if (textInputB1_Recov_THRESHOLD.text == "0" && textInputR1_Recov_THRESHOLD.text == "0" && textInputT1_Recov_THRESHOLD.text == "0" && textInputW1_Recov_THRESHOLD.text == "0" && textInputT2_Recov_THRESHOLD.text == "0" && textInputW2_Recov_THRESHOLD.text == "0" && textInputT3_Recov_THRESHOLD.text == "0" && textInputW3_Recov_THRESHOLD.text == "0") { statut17 = 0; statut18 = 0; statut19 = 0; statut20 = 0; statut21 = 0; statut22 = 0; statut23 = 0; statut24 = 0; }

        // Write cursor shared by all three rows.
        int nbreligne = 0;
        // Clears the 1000 slots that each row's expansion may fill.
        for (int i = 0; i < 1000; i++) { time_intervals[i] = 0; watts_intervals[i] = 0; }



        // Expanded only if all eight WP fields are valid.
        if (statut1 == 1 && statut2 == 1 && statut3 == 1 && statut4 == 1 && statut5 == 1 && statut6 == 1 && statut7 == 1 && statut8 == 1)
        {
            intervals_Statut = 1;

            // With the defaults (B1 = 1, R1 = 3), this writes indices 0 to 6 and leaves the cursor
            // at 7.
            for (int a = 0; a < int.Parse(textInputB1_WP_THRESHOLD.text); a++) //boucle 1
            {
                if (nbreligne < 1000)
                {
                    // The pair guard at 998 keeps the closing entry at index 999 or below.
                    for (int r = 0; r < int.Parse(textInputR1_WP_THRESHOLD.text) && nbreligne < 998; r++) //boucle 2
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_WP_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_WP_THRESHOLD.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_WP_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_WP_THRESHOLD.text);
                        nbreligne++;
                    }

                    // The closing entry of the block, at the cursor.
                    time_intervals[nbreligne] = int.Parse(textInputT3_WP_THRESHOLD.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_WP_THRESHOLD.text);
                }
                // Advances for every block, including those skipped once the cursor reaches 1000.
                nbreligne++;
            }
        }

        // With the defaults, the Exo row starts at 7 and ends with the cursor at 16.
        if (statut9 == 1 && statut10 == 1 && statut11 == 1 && statut12 == 1 && statut13 == 1 && statut14 == 1 && statut15 == 1 && statut16 == 1)
        {
            intervals_Statut = 1;

            for (int a = 0; a < int.Parse(textInputB1_Exo_THRESHOLD.text); a++)
            {
                // Blocks beyond slot 999 write nothing.
                if (nbreligne < 1000){
                    // Each repeat writes two consecutive entries.
                    for (int r = 0; r < int.Parse(textInputR1_Exo_THRESHOLD.text) && nbreligne < 998; r++)
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_Exo_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_Exo_THRESHOLD.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_Exo_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_Exo_THRESHOLD.text);
                        nbreligne++;
                    }

                    // The Exo row's closing entry.
                    time_intervals[nbreligne] = int.Parse(textInputT3_Exo_THRESHOLD.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_Exo_THRESHOLD.text);
                }
                nbreligne++;
            }

        }

        // With the defaults, the Recov row starts at 16 and ends with the cursor at 21.
        if (statut17 == 1 && statut18 == 1 && statut19 == 1 && statut20 == 1 && statut21 == 1 && statut22 == 1 && statut23 == 1 && statut24 == 1)
        {
            intervals_Statut = 1;

            // Block count taken from B1 of the Recov row.
            for (int a = 0; a < int.Parse(textInputB1_Recov_THRESHOLD.text); a++)
            {
                if (nbreligne < 1000)
                {
                    for (int r = 0; r < int.Parse(textInputR1_Recov_THRESHOLD.text) && nbreligne < 998; r++)
                    {
                        time_intervals[nbreligne] = int.Parse(textInputT1_Recov_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW1_Recov_THRESHOLD.text);
                        nbreligne++;
                        time_intervals[nbreligne] = int.Parse(textInputT2_Recov_THRESHOLD.text);
                        watts_intervals[nbreligne] = int.Parse(textInputW2_Recov_THRESHOLD.text);
                        nbreligne++;
                    }

                    // The Recov row's closing entry.
                    time_intervals[nbreligne] = int.Parse(textInputT3_Recov_THRESHOLD.text);
                    watts_intervals[nbreligne] = int.Parse(textInputW3_Recov_THRESHOLD.text);
                }
                // Moves the cursor past the closing entry.
                nbreligne++;
            }

        }


        // A row sum of 10 or more means at least one bad field in that row.
        if (statut1 + statut2 + statut3 + statut4 + statut5 + statut6 + statut7 + statut8 >= 10)
        {
            Debug.Log("Erreur ligne 1");
            // The last failing row decides the negative value.
            intervals_Statut = -1;


            statu = statu + "- 1 ";
        }

        // Second-row error test.
        if (statut9 + statut10 + statut11 + statut12 + statut13 + statut14 + statut15 + statut16 >= 10)
        {
            Debug.Log("Erreur ligne 2");
            intervals_Statut = -2;


            statu = statu + "- 2 ";
        }
        // Third-row error test.
        if (statut17 + statut18 + statut19 + statut20 + statut21 + statut22 + statut23 + statut24 >= 10)
        {
            Debug.Log("Erreur ligne 3");
            intervals_Statut = -3;


            statu = statu + "- 3 ";
        }



        // Commits when no row failed, including the case where every row was skipped and the
        // arrays stay all zero.
        if (intervals_Statut >= 0)
        {
            Intervals_Error_THRESHOLD.text = "";
            Waitingtimebeforestart = 0;
            // 7 marks a plan built from the THRESHOLD panel; the SST path uses 6.
            Type_intervals = 7;
            statut_intervals = true;
            // May call the toggle's onValueChanged listeners if it was off.
            Toggle_Interval.isOn = true;
            // Closed only on success; on error the panel stays up with the message.
            menu_intervals_THRESHOLD.SetActive(false);

        }

        // On error, the message lists the failing rows and the panel stays open.
        if (intervals_Statut < 0)
        {
            // Shows the accumulated row list, such as "Error line : - 2 ".
            Intervals_Error_THRESHOLD.text = statu;
            Debug.Log("Des erreurs sur des lignes");
        }
    }


    /// <summary>
    /// Returns to the choice panel without touching the LACTATE fields.
    /// </summary>
    public void Button_back_LACTATE()
    {
        menu_intervals_LACTATE.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    /// <summary>
    /// Opens the LACTATE panel. On the first visit it loads a default plan of 46 entries: 7 from
    /// the WP row, 34 from the Exo row, and 5 from the Recov row.
    /// </summary>
    public void Button_LACTATE()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_LACTATE.SetActive(true);
        // The same sentinel as the THRESHOLD panel: defaults load only while the WP row's B1 field
        // reads "0".
        if (textInputB1_WP_LACTATE.text == "0")
        {
            textInputB1_WP_LACTATE.text = "1";
            textInputR1_WP_LACTATE.text = "3";
            // WP defaults match the THRESHOLD ones. With FTP = 200 the watts are 124, 150 and 112.
            textInputT1_WP_LACTATE.text = "300"; textInputW1_WP_LACTATE.text = (62 * MCompte.FTP / 100).ToString();
            textInputT2_WP_LACTATE.text = "300"; textInputW2_WP_LACTATE.text = (75 * MCompte.FTP / 100).ToString();
            textInputT3_WP_LACTATE.text = "60"; textInputW3_WP_LACTATE.text = (56 * MCompte.FTP / 100).ToString();

            // Exo row: 2 blocks of 8 repeats plus a closing entry, so 2 × (2 × 8 + 1) = 34
            // entries. With the WP row first, they fill indices 7 to 40.
            textInputB1_Exo_LACTATE.text = "2";
            textInputR1_Exo_LACTATE.text = "8";
            // With FTP = 200, 130% gives 260, above FTP itself.
            textInputT1_Exo_LACTATE.text = "30"; textInputW1_Exo_LACTATE.text = (130 * MCompte.FTP / 100).ToString();
            // With FTP = 200, 80% gives 160, and the 50% on the next line gives 100.
            textInputT2_Exo_LACTATE.text = "240"; textInputW2_Exo_LACTATE.text = (80 * MCompte.FTP / 100).ToString();
            textInputT3_Exo_LACTATE.text = "1200"; textInputW3_Exo_LACTATE.text = (50 * MCompte.FTP / 100).ToString();

            // Recov defaults match the THRESHOLD ones and, after the Exo row, would fill indices
            // 41 to 45.
            textInputB1_Recov_LACTATE.text = "1";
            textInputR1_Recov_LACTATE.text = "2";
            textInputT1_Recov_LACTATE.text = "300"; textInputW1_Recov_LACTATE.text = (45 * MCompte.FTP / 100).ToString();
            textInputT2_Recov_LACTATE.text = "300"; textInputW2_Recov_LACTATE.text = (55 * MCompte.FTP / 100).ToString();
            textInputT3_Recov_LACTATE.text = "60"; textInputW3_Recov_LACTATE.text = (45 * MCompte.FTP / 100).ToString();
        }

    }


}
