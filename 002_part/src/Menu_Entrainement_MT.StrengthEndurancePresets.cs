/*
 * Builds the interval plan for training from text fields in several menus. Each Button_X opener
 * swaps the choice panel for its own panel and, while the first block field still reads "0", fills
 * default rows scaled from the account's FTP. Each Button_OK_X scores every field and skips rows
 * left entirely at "0". It then clears the shared static arrays time_intervals and
 * watts_intervals, writes valid rows into them in order, and either reports the failing rows or
 * marks the plan active with a menu-specific Type_intervals. Because the arrays and
 * intervals_Statut are static and reset at the start of every OK call, only the plan from the most
 * recent confirmation remains. The Button_back_X methods only swap panels and leave fields and
 * arrays as they are.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class Menu_Entrainement_MT : MonoBehaviour
{
    /// <summary>
    /// Opens the strength menu. It fills the kg target and, on first opening, the default rows.
    /// </summary>
    public void Button_Strength()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Strength.SetActive(true);

        // A stored 15-second maximum of 0 is treated as unset, and the fallback is 20.
        if(Compte.MCompte.KG15S_Max != 0)
        {
            // The kg target is rewritten from KG15S_Max every time the menu opens, so a target the
            // rider typed earlier is lost on reopening, unlike the row fields below, which are
            // gated.
            textInput_Target.text = Compte.MCompte.KG15S_Max.ToString();
        }
        else
        {
            textInput_Target.text = "20";
        }

        // The defaults are written only while the first warm-up field still reads "0", so values
        // the rider edited are kept when the menu is reopened.
        if (textInputB1_WP.text == "0")
        {
            // B1 is the block count and R1 the repetitions per block; the T and W fields pair a
            // step length with its power for the three kinds of step a block holds.
            textInputB1_WP.text = "1";
            textInputR1_WP.text = "3";
            textInputT1_WP.text = "300";
            // Power defaults are percentages of FTP, computed as pct*FTP/100. For example, an FTP
            // of 250 gives 62*250/100 = 155 W.
            textInputW1_WP.text = (62*Compte.MCompte.FTP/100).ToString();
            // Validation later accepts only whole-number text in these power fields, so a default
            // passes only if the computed product prints without a decimal part.
            textInputT2_WP.text = "300";
            textInputW2_WP.text = (75*Compte.MCompte.FTP/100).ToString();
            textInputT3_WP.text = "60";
            textInputW3_WP.text = (56*Compte.MCompte.FTP/100).ToString();

            // No W1 default is set for the exercise row, because its first step is written with 0
            // W and textInput_Target takes W1's place in validation. Four blocks of the 9-step
            // pattern give 36 steps.
            textInputB1_Exo.text = "4";
            textInputR1_Exo.text = "4";
            textInputT1_Exo.text = "18";
            textInputT2_Exo.text = "15";
            textInputW2_Exo.text = (30*Compte.MCompte.FTP/100).ToString();
            textInputT3_Exo.text = "240";
            textInputW3_Exo.text = (30*Compte.MCompte.FTP/100).ToString();

            // The recovery row defaults to one block of two repetitions, which is 5 steps, so the
            // whole default strength plan is 7 + 36 + 5 = 48 steps.
            textInputB1_Recov.text = "1";
            textInputR1_Recov.text = "2";
            textInputT1_Recov.text = "300";
            textInputW1_Recov.text = (45*Compte.MCompte.FTP/100).ToString();
            textInputT2_Recov.text = "300";
            textInputW2_Recov.text = (55*Compte.MCompte.FTP/100).ToString();
            textInputT3_Recov.text = "60";
            textInputW3_Recov.text = (45*Compte.MCompte.FTP/100).ToString();
        }
        
    }

    /// <summary>
    /// Validates the three strength rows (warm-up, exercise, recovery), expands valid rows into
    /// time_intervals and watts_intervals, and either activates the plan or shows the failing row
    /// numbers.
    /// </summary>
    public void Button_OK_Strength()
    {
        // The choice panel is hidden even when validation fails. On failure the strength panel
        // stays open with the error text; on success it is closed as well.
        menu_intervals_Choix.SetActive(false);
        // The status starts at 0, becomes 1 once any row is expanded, and becomes negative if any
        // row has an invalid field.
        intervals_Statut = 0;
        // Failing row numbers are appended to this prefix, so failures in rows 1 and 3 give "Error
        // line : - 1 - 3 ".
        string Error_line="Error line : ";

        // Each *_TF variable holds one field's score: 1 when valid, 10 when invalid, or 0 when its
        // whole row is switched off.
        int B1_WP_TF, R1_WP_TF, T1_WP_TF, W1_WP_TF;
        int T2_WP_TF, W2_WP_TF, T3_WP_TF, W3_WP_TF;
        int B1_Exo_TF, R1_Exo_TF, T1_Exo_TF, Target_Exo_TF;
        int T2_Exo_TF, W2_Exo_TF, T3_Exo_TF, W3_Exo_TF;
        int B1_Recov_TF, R1_Recov_TF, T1_Recov_TF, W1_Recov_TF;
        int T2_Recov_TF, W2_Recov_TF, T3_Recov_TF, W3_Recov_TF;

        // Every score is overwritten below, so -1 is never seen by the sum checks.
        B1_WP_TF = -1;
        R1_WP_TF = -1;
        T1_WP_TF = -1;
        W1_WP_TF = -1;
        T2_WP_TF = -1;
        W2_WP_TF = -1;
        T3_WP_TF = -1;
        W3_WP_TF = -1;
        B1_Exo_TF = -1;
        R1_Exo_TF = -1;
        T1_Exo_TF = -1;
        Target_Exo_TF = -1;
        T2_Exo_TF = -1;
        W2_Exo_TF = -1;
        T3_Exo_TF = -1;
        W3_Exo_TF = -1;
        B1_Recov_TF = -1;
        R1_Recov_TF = -1;
        T1_Recov_TF = -1;
        W1_Recov_TF = -1;
        T2_Recov_TF = -1;
        W2_Recov_TF = -1;
        T3_Recov_TF = -1;
        W3_Recov_TF = -1;

        // scratch only receives the TryParse output. The value is read again with int.Parse, which
        // cannot throw once TryParse has succeeded on the same text.
        int scratch;

        // Each field scores 1 when it parses as an integer greater than 0, and 10 otherwise,
        // including when it is empty, "0", negative or not a number. The scores are summed per row
        // further down.
        if (textInputB1_WP.text != "0" && textInputB1_WP.text != "" && int.TryParse(textInputB1_WP.text, out scratch) && int.Parse(textInputB1_WP.text) > 0)
        {
            B1_WP_TF = 1;
        }
        else
        {
            B1_WP_TF = 10;
        }
        // int.TryParse with default styles allows surrounding spaces and a leading sign, so " 3"
        // or "+3" scores 1, while a value beyond the int range fails and scores 10.
        if (textInputR1_WP.text != "0" && textInputR1_WP.text != "" && int.TryParse(textInputR1_WP.text, out scratch) && int.Parse(textInputR1_WP.text) > 0)
        {
            R1_WP_TF = 1;
        }
        else
        {
            R1_WP_TF = 10;
        }
        // T1 is the first step length of each repetition. Fractional text such as "30.5" fails
        // int.TryParse and marks the row as invalid.
        if (textInputT1_WP.text != "0" && textInputT1_WP.text != "" && int.TryParse(textInputT1_WP.text, out scratch) && int.Parse(textInputT1_WP.text) > 0)
        {
            T1_WP_TF = 1;
        }
        else
        {
            T1_WP_TF = 10;
        }
        if (textInputW1_WP.text != "0" && textInputW1_WP.text != "" && int.TryParse(textInputW1_WP.text, out scratch) && int.Parse(textInputW1_WP.text) > 0)
        {
            W1_WP_TF = 1;
        }
        else
        {
            W1_WP_TF = 10;
        }
        // T2 and W2 describe the second step of each repetition pair, which follows T1/W1
        // directly.
        if (textInputT2_WP.text != "0" && textInputT2_WP.text != "" && int.TryParse(textInputT2_WP.text, out scratch) && int.Parse(textInputT2_WP.text) > 0)
        {
            T2_WP_TF = 1;
        }
        else
        {
            T2_WP_TF = 10;
        }
        if (textInputW2_WP.text != "0" && textInputW2_WP.text != "" && int.TryParse(textInputW2_WP.text, out scratch) && int.Parse(textInputW2_WP.text) > 0)
        {
            W2_WP_TF = 1;
        }
        else
        {
            W2_WP_TF = 10;
        }
        if (textInputT3_WP.text != "0" && textInputT3_WP.text != "" && int.TryParse(textInputT3_WP.text, out scratch) && int.Parse(textInputT3_WP.text) > 0)
        {
            T3_WP_TF = 1;
        }
        else
        {
           T3_WP_TF = 10;
        }
        if (textInputW3_WP.text != "0" && textInputW3_WP.text != "" && int.TryParse(textInputW3_WP.text, out scratch) && int.Parse(textInputW3_WP.text) > 0)
        {
            W3_WP_TF = 1;
        }
        else
        {
            W3_WP_TF = 10;
        }
        // The exercise fields are scored the same way, except that the kg target replaces W1 in
        // this row.
        if (textInputB1_Exo.text != "0" && textInputB1_Exo.text != "" && int.TryParse(textInputB1_Exo.text, out scratch) && int.Parse(textInputB1_Exo.text) > 0)
        {
            B1_Exo_TF = 1;
        }
        else
        {
            B1_Exo_TF = 10;
        }
        if (textInputR1_Exo.text != "0" && textInputR1_Exo.text != "" && int.TryParse(textInputR1_Exo.text, out scratch) && int.Parse(textInputR1_Exo.text) > 0)
        {
            R1_Exo_TF = 1;
        }
        else
        {
            R1_Exo_TF = 10;
        }
        if (textInputT1_Exo.text != "0" && textInputT1_Exo.text != "" && int.TryParse(textInputT1_Exo.text, out scratch) && int.Parse(textInputT1_Exo.text) > 0)
        {
            T1_Exo_TF = 1;
        }
        else
        {
            T1_Exo_TF = 10;
        }
        // scratch2 only receives the float parse result. float.TryParse follows the current
        // culture, so whether "20.5" or "20,5" counts as valid depends on the system's decimal
        // separator.
        float scratch2;
        // The target is the only field parsed as a float, so a decimal kg value passes here while
        // every other field must be an integer.
        if (textInput_Target.text != "0" && textInput_Target.text != "" && float.TryParse(textInput_Target.text, out scratch2) && float.Parse(textInput_Target.text) > 0)
        {
            Target_Exo_TF = 1;
        }
        else
        {
            Target_Exo_TF = 10;
        }
        if (textInputT2_Exo.text != "0" && textInputT2_Exo.text != "" && int.TryParse(textInputT2_Exo.text, out scratch) && int.Parse(textInputT2_Exo.text) > 0)
        {
            T2_Exo_TF = 1;
        }
        else
        {
            T2_Exo_TF = 10;
        }
        if (textInputW2_Exo.text != "0" && textInputW2_Exo.text != "" && int.TryParse(textInputW2_Exo.text, out scratch) && int.Parse(textInputW2_Exo.text) > 0)
        {
            W2_Exo_TF = 1;
        }
        else
        {
            W2_Exo_TF = 10;
        }
        if (textInputT3_Exo.text != "0" && textInputT3_Exo.text != "" && int.TryParse(textInputT3_Exo.text, out scratch) && int.Parse(textInputT3_Exo.text) > 0)
        {
            T3_Exo_TF = 1;
        }
        else
        {
            T3_Exo_TF = 10;
        }
        if (textInputW3_Exo.text != "0" && textInputW3_Exo.text != "" && int.TryParse(textInputW3_Exo.text, out scratch) && int.Parse(textInputW3_Exo.text) > 0)
        {
            W3_Exo_TF = 1;
        }
        else
        {
            W3_Exo_TF = 10;
        }
        // The recovery fields feed a third set of scores that is summed separately, so their
        // errors are reported as row 3.
        if (textInputB1_Recov.text != "0" && textInputB1_Recov.text != "" && int.TryParse(textInputB1_Recov.text, out scratch) && int.Parse(textInputB1_Recov.text) > 0)
        {
            B1_Recov_TF = 1;
        }
        else
        {
            B1_Recov_TF = 10;
        }
        if (textInputR1_Recov.text != "0" && textInputR1_Recov.text != "" && int.TryParse(textInputR1_Recov.text, out scratch) && int.Parse(textInputR1_Recov.text) > 0)
        {
            R1_Recov_TF = 1;
        }
        else
        {
            R1_Recov_TF = 10;
        }
        if (textInputT1_Recov.text != "0" && textInputT1_Recov.text != "" && int.TryParse(textInputT1_Recov.text, out scratch) && int.Parse(textInputT1_Recov.text) > 0)
        {
            T1_Recov_TF = 1;
        }
        else
        {
            T1_Recov_TF = 10;
        }
        if (textInputW1_Recov.text != "0" && textInputW1_Recov.text != "" && int.TryParse(textInputW1_Recov.text, out scratch) && int.Parse(textInputW1_Recov.text) > 0)
        {
            W1_Recov_TF = 1;
        }
        else
        {
            W1_Recov_TF = 10;
        }
        if (textInputT2_Recov.text != "0" && textInputT2_Recov.text != "" && int.TryParse(textInputT2_Recov.text, out scratch) && int.Parse(textInputT2_Recov.text) > 0)
        {
            T2_Recov_TF = 1;
        }
        else
        {
            T2_Recov_TF = 10;
        }
        if (textInputW2_Recov.text != "0" && textInputW2_Recov.text != "" && int.TryParse(textInputW2_Recov.text, out scratch) && int.Parse(textInputW2_Recov.text) > 0)
        {
            W2_Recov_TF = 1;
        }
        else
        {
            W2_Recov_TF = 10;
        }
        if (textInputT3_Recov.text != "0" && textInputT3_Recov.text != "" && int.TryParse(textInputT3_Recov.text, out scratch) && int.Parse(textInputT3_Recov.text) > 0)
        {
            T3_Recov_TF = 1;
        }
        else
        {
            T3_Recov_TF = 10;
        }
        if (textInputW3_Recov.text != "0" && textInputW3_Recov.text != "" && int.TryParse(textInputW3_Recov.text, out scratch) && int.Parse(textInputW3_Recov.text) > 0)
        {
            W3_Recov_TF = 1;
        }
        else
        {
            W3_Recov_TF = 10;
        }


        // A row whose fields are all exactly "0" is treated as switched off. Its scores are reset
        // to 0 so it neither produces steps nor counts as an error. Text such as "00" does not
        // match and is scored as invalid.
        if (textInputB1_WP.text == "0" && textInputR1_WP.text == "0" && textInputT1_WP.text == "0" && textInputW1_WP.text == "0" && textInputT2_WP.text == "0" && textInputW2_WP.text == "0" && textInputT3_WP.text == "0" && textInputW3_WP.text == "0")
        {
            B1_WP_TF = 0;
            R1_WP_TF = 0;
            T1_WP_TF = 0;
            W1_WP_TF = 0;
            T2_WP_TF = 0;
            W2_WP_TF = 0;
            T3_WP_TF = 0;
            W3_WP_TF = 0;
        }
        // The exercise row compares the target field where the other rows compare W1.
        if (textInputB1_Exo.text == "0" && textInputR1_Exo.text == "0" && textInputT1_Exo.text == "0" && textInput_Target.text == "0" && textInputT2_Exo.text == "0" && textInputW2_Exo.text == "0" && textInputT3_Exo.text == "0" && textInputW3_Exo.text == "0")
        {
            B1_Exo_TF = 0;
            R1_Exo_TF = 0;
            T1_Exo_TF = 0;
            // Resetting Target_Exo_TF is what lets an all-"0" exercise row pass. A lone "0" target
            // in an otherwise filled row still scores 10.
            Target_Exo_TF = 0;
            T2_Exo_TF = 0;
            W2_Exo_TF = 0;
            T3_Exo_TF = 0;
            W3_Exo_TF = 0;
        }
        if (textInputB1_Recov.text == "0" && textInputR1_Recov.text == "0" && textInputT1_Recov.text == "0" && textInputW1_Recov.text == "0" && textInputT2_Recov.text == "0" && textInputW2_Recov.text == "0" && textInputT3_Recov.text == "0" && textInputW3_Recov.text == "0")
        {
            // When all three rows are switched off, every sum is 0, no steps are written, and
            // intervals_Statut stays at 0.
            B1_Recov_TF = 0;
            R1_Recov_TF = 0;
            T1_Recov_TF = 0;
            W1_Recov_TF = 0;
            T2_Recov_TF = 0;
            W2_Recov_TF = 0;
            T3_Recov_TF = 0;
            W3_Recov_TF = 0;
        }


        // `id` is the next free step index, shared by all three rows. Both arrays are cleared over
        // 1000 slots first, so steps from an earlier plan never remain after a shorter new one.
        int id = 0;
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }


        // A row is only expanded when all eight of its fields scored 1. Rows run in the order
        // warm-up, exercise, recovery, and `id` is not reset between them, so each row's steps
        // follow straight on from the previous row's.
        if (B1_WP_TF == 1 && R1_WP_TF == 1 && T1_WP_TF == 1 && W1_WP_TF == 1 && T2_WP_TF == 1 && W2_WP_TF == 1 && T3_WP_TF == 1 && W3_WP_TF == 1)
        {
            intervals_Statut = 1;
            // Each block writes R pairs of (T1, W1), (T2, W2), then one closing (T3, W3). That is
            // 2*R+1 steps per block. With the defaults B1=1 and R1=3, this row fills indices 0 to
            // 6.
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_WP.text); ib1++)
            {
                // The bound is checked once per block, before its inner repetitions, and the
                // repetitions stop short of it.
                if (id < 1000)
                {
                    // The repetition count is reparsed on every pass. With id at 997, the pair
                    // fills 997 and 998, the loop stops because id is now 999, and the closing
                    // step lands on 999, the last slot.
                    for (int ir = 0; ir < int.Parse(textInputR1_WP.text) && id < 998; ir++)
                    {
                        // int.Parse cannot fail here, because a row score of 1 proves that each of
                        // its fields parsed as a positive integer.
                        time_intervals[id] = int.Parse(textInputT1_WP.text);
                        watts_intervals[id] = int.Parse(textInputW1_WP.text);
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_WP.text);
                        watts_intervals[id] = int.Parse(textInputW2_WP.text);
                        id++;
                    }
                    // The closing step is written even when the inner loop was cut short by the
                    // bound, so every block that starts ends with its T3 step.
                    time_intervals[id] = int.Parse(textInputT3_WP.text);
                    watts_intervals[id] = int.Parse(textInputW3_WP.text);
                }
                // The closing step's slot is consumed here, after the if. So the next block or row
                // starts just past that step.
                id++;
            }
        }

        // This is the exercise row. It has a kg target instead of a W1 power, so its first step is
        // written with 0 watts.
        if (B1_Exo_TF == 1 && R1_Exo_TF == 1 && T1_Exo_TF == 1 && Target_Exo_TF == 1 && T2_Exo_TF == 1 && W2_Exo_TF == 1 && T3_Exo_TF == 1 && W3_Exo_TF == 1)
        {
            // The exercise row runs even when the warm-up row was invalid, starting at whatever id
            // the warm-up left, which is 0 if the warm-up wrote nothing.
            intervals_Statut = 1;
            // The exercise row's first step length (T1) defaults to 18 and its recovery step (T2)
            // to 15, so each exercise block holds 4 repetitions plus one 240 s step, giving 9
            // steps.
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_Exo.text); ib1++)
            {
                // Once id reaches 1000, further blocks skip all writes but still advance id, so
                // steps beyond the 1000-slot arrays are dropped without any error.
                if (id < 1000)
                {
                    // R1_Exo counts the efforts per block; each effort step is followed by its
                    // T2/W2 step.
                    for (int ir = 0; ir < int.Parse(textInputR1_Exo.text) && id < 998; ir++)
                    {
                        time_intervals[id] = int.Parse(textInputT1_Exo.text);
                        // A 0 W step can be told apart from a cleared slot only by its nonzero
                        // time in time_intervals.
                        watts_intervals[id] = 0;
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_Exo.text);
                        watts_intervals[id] = int.Parse(textInputW2_Exo.text);
                        id++;
                    }
                    time_intervals[id] = int.Parse(textInputT3_Exo.text);
                    watts_intervals[id] = int.Parse(textInputW3_Exo.text);
                }
                id++;
            }
        }

        // With the strength defaults, the recovery row starts at id 43, after 7 warm-up and 36
        // exercise steps, and fills indices 43 to 47.
        if (B1_Recov_TF == 1 && R1_Recov_TF == 1 && T1_Recov_TF == 1 && W1_Recov_TF == 1 && T2_Recov_TF == 1 && W2_Recov_TF == 1 && T3_Recov_TF == 1 && W3_Recov_TF == 1)
        {
            intervals_Statut = 1;
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_Recov.text); ib1++)
            {
                if (id < 1000)
                {
                    for (int ir = 0; ir < int.Parse(textInputR1_Recov.text) && id < 998; ir++)
                    {
                        time_intervals[id] = int.Parse(textInputT1_Recov.text);
                        watts_intervals[id] = int.Parse(textInputW1_Recov.text);
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_Recov.text);
                        watts_intervals[id] = int.Parse(textInputW2_Recov.text);
                        id++;
                    }
                    time_intervals[id] = int.Parse(textInputT3_Recov.text);
                    watts_intervals[id] = int.Parse(textInputW3_Recov.text);
                }
                id++;
            }
        }


        // Any invalid field adds 10, so a row sums to at least 10 exactly when one of its fields
        // failed. A fully valid row sums to 8, and a row of all "0" sums to 0.
        if (B1_WP_TF + R1_WP_TF + T1_WP_TF + W1_WP_TF + T2_WP_TF + W2_WP_TF + T3_WP_TF + W3_WP_TF >= 10)
        {
            // Debug.Log only writes to the Unity console; the rider sees the row number through
            // Error_line.
            Debug.Log("Erreur ligne 1");
            // These checks run after filling, so an error overrides the 1 set above. When several
            // rows fail, the last failing row decides the negative code, but every failing row
            // number is appended to Error_line.
            intervals_Statut = -1;
            Error_line = Error_line + "- 1 ";
        }
        // The exercise sum includes Target_Exo_TF, so an invalid kg target is reported as row 2.
        if (B1_Exo_TF + R1_Exo_TF + T1_Exo_TF + Target_Exo_TF + T2_Exo_TF + W2_Exo_TF + T3_Exo_TF + W3_Exo_TF >= 10)
        {
            Debug.Log("Erreur ligne 2");
            intervals_Statut = -2;
            Error_line = Error_line + "- 2 ";
        }
        if (B1_Recov_TF + R1_Recov_TF + T1_Recov_TF + W1_Recov_TF + T2_Recov_TF + W2_Recov_TF + T3_Recov_TF + W3_Recov_TF >= 10)
        {
            Debug.Log("Erreur ligne 3");
            intervals_Statut = -3;
            Error_line = Error_line + "- 3 ";
        }

        // A status of 0 means every row was all "0". That case is still accepted, with all steps
        // left at zero.
        if (intervals_Statut >= 0)
        {
            // Clearing the label removes any message left over from an earlier failed
            // confirmation.
            Intervals_Error_Strength.text = "";
            // Waitingtimebeforestart is reset to zero on every accepted plan, whichever menu
            // confirmed it.
            Waitingtimebeforestart = 0;
            // Each menu tags the plan with its own type: 2 for strength, 3 for Z2B, 4 for Z2H and
            // 5 for Z1.
            Type_intervals = 2;
            statut_intervals = true;
            // Setting isOn raises the toggle's onValueChanged event when the value actually
            // changes, so any listener on it runs at this point.
            Toggle_Interval.isOn = true;
            // The kg target is passed on as the raw text the rider typed. It was only checked to
            // parse as a positive float.
            Target_kgs = textInput_Target.text;
            // After a successful confirmation, both the strength panel and the choice panel are
            // hidden.
            menu_intervals_Strength.SetActive(false);
        }
        if (intervals_Statut < 0)
        {
            // On failure, the arrays still hold any valid rows written above, while
            // Type_intervals, statut_intervals and the toggle keep their previous values.
            Intervals_Error_Strength.text = Error_line;
            Debug.Log("Des erreurs sur des lignes");
        }
    }











    /// <summary>
    /// Going back only swaps panels. The fields keep their edits and the arrays keep the last
    /// confirmed plan.
    /// </summary>
    public void Button_back_Z2B()
    {
        menu_intervals_Z2B.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    public void Button_Z2B()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Z2B.SetActive(true);

        // Defaults are only written while B1 still reads "0". The defaults give 6 repetitions of
        // 300 s at 56% and 62% of FTP, then 60 s at 50%, which is 13 steps.
        if (textInputB1_Z2B.text == "0")
        {
            // For an FTP of 250, these defaults give 140, 155 and 125 W.
            textInputB1_Z2B.text = "1";
            textInputR1_Z2B.text = "6";
            textInputT1_Z2B.text = "300";
            textInputW1_Z2B.text = (56 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_Z2B.text = "300";
            textInputW2_Z2B.text = (62 * Compte.MCompte.FTP / 100).ToString();
            textInputT3_Z2B.text = "60";
            textInputW3_Z2B.text = (50 * Compte.MCompte.FTP / 100).ToString();
        }

    }

    /// <summary>
    /// Same scheme as the strength menu, with a single row.
    /// </summary>
    public void Button_OK_Z2B()
    {
        // The choice panel is hidden even if validation fails; in that case the Z2B panel stays
        // open to show the error.
        menu_intervals_Choix.SetActive(false);
        intervals_Statut = 0;
        string Error_line = "Error line : ";

        int B1_WP_TF, R1_WP_TF, T1_WP_TF, W1_WP_TF;
        int T2_WP_TF, W2_WP_TF, T3_WP_TF, W3_WP_TF;

        B1_WP_TF = -1;
        R1_WP_TF = -1;
        T1_WP_TF = -1;
        W1_WP_TF = -1;
        T2_WP_TF = -1;
        W2_WP_TF = -1;
        T3_WP_TF = -1;
        W3_WP_TF = -1;

        int scratch;

        // Text such as "-5" passes TryParse but fails the greater-than-zero test, so it scores 10
        // like empty or non-numeric text.
        if (textInputB1_Z2B.text != "0" && textInputB1_Z2B.text != "" && int.TryParse(textInputB1_Z2B.text, out scratch) && int.Parse(textInputB1_Z2B.text) > 0)
        {
            B1_WP_TF = 1;
        }
        else
        {
            B1_WP_TF = 10;
        }
        if (textInputR1_Z2B.text != "0" && textInputR1_Z2B.text != "" && int.TryParse(textInputR1_Z2B.text, out scratch) && int.Parse(textInputR1_Z2B.text) > 0)
        {
            R1_WP_TF = 1;
        }
        else
        {
            R1_WP_TF = 10;
        }
        if (textInputT1_Z2B.text != "0" && textInputT1_Z2B.text != "" && int.TryParse(textInputT1_Z2B.text, out scratch) && int.Parse(textInputT1_Z2B.text) > 0)
        {
            T1_WP_TF = 1;
        }
        else
        {
            T1_WP_TF = 10;
        }
        if (textInputW1_Z2B.text != "0" && textInputW1_Z2B.text != "" && int.TryParse(textInputW1_Z2B.text, out scratch) && int.Parse(textInputW1_Z2B.text) > 0)
        {
            W1_WP_TF = 1;
        }
        else
        {
            W1_WP_TF = 10;
        }
        if (textInputT2_Z2B.text != "0" && textInputT2_Z2B.text != "" && int.TryParse(textInputT2_Z2B.text, out scratch) && int.Parse(textInputT2_Z2B.text) > 0)
        {
            T2_WP_TF = 1;
        }
        else
        {
            T2_WP_TF = 10;
        }
        if (textInputW2_Z2B.text != "0" && textInputW2_Z2B.text != "" && int.TryParse(textInputW2_Z2B.text, out scratch) && int.Parse(textInputW2_Z2B.text) > 0)
        {
            W2_WP_TF = 1;
        }
        else
        {
            W2_WP_TF = 10;
        }
        if (textInputT3_Z2B.text != "0" && textInputT3_Z2B.text != "" && int.TryParse(textInputT3_Z2B.text, out scratch) && int.Parse(textInputT3_Z2B.text) > 0)
        {
            T3_WP_TF = 1;
        }
        else
        {
            T3_WP_TF = 10;
        }
        if (textInputW3_Z2B.text != "0" && textInputW3_Z2B.text != "" && int.TryParse(textInputW3_Z2B.text, out scratch) && int.Parse(textInputW3_Z2B.text) > 0)
        {
            W3_WP_TF = 1;
        }
        else
        {
            W3_WP_TF = 10;
        }

        // A row of eight "0" fields is the only way to confirm this menu without writing any step;
        // the plan is then accepted with status 0.
        if (textInputB1_Z2B.text == "0" && textInputR1_Z2B.text == "0" && textInputT1_Z2B.text == "0" && textInputW1_Z2B.text == "0" && textInputT2_Z2B.text == "0" && textInputW2_Z2B.text == "0" && textInputT3_Z2B.text == "0" && textInputW3_Z2B.text == "0")
        {
            B1_WP_TF = 0;
            R1_WP_TF = 0;
            T1_WP_TF = 0;
            W1_WP_TF = 0;
            T2_WP_TF = 0;
            W2_WP_TF = 0;
            T3_WP_TF = 0;
            W3_WP_TF = 0;
        }


        // Clearing all 1000 slots here also wipes out any plan another menu confirmed earlier.
        int id = 0;
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }


        // With the defaults, one block of six repetitions writes indices 0 to 11 as alternating
        // T1/T2 steps and puts the closing T3 step at index 12.
        if (B1_WP_TF == 1 && R1_WP_TF == 1 && T1_WP_TF == 1 && W1_WP_TF == 1 && T2_WP_TF == 1 && W2_WP_TF == 1 && T3_WP_TF == 1 && W3_WP_TF == 1)
        {
            intervals_Statut = 1;
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_Z2B.text); ib1++)
            {
                if (id < 1000)
                {
                    // The 998 bound matters only for huge counts. For example, R1=600 in one block
                    // stops after 499 pairs at id 998, and the closing step lands on 998.
                    for (int ir = 0; ir < int.Parse(textInputR1_Z2B.text) && id < 998; ir++)
                    {
                        time_intervals[id] = int.Parse(textInputT1_Z2B.text);
                        watts_intervals[id] = int.Parse(textInputW1_Z2B.text);
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_Z2B.text);
                        watts_intervals[id] = int.Parse(textInputW2_Z2B.text);
                        id++;
                    }
                    time_intervals[id] = int.Parse(textInputT3_Z2B.text);
                    watts_intervals[id] = int.Parse(textInputW3_Z2B.text);
                }
                id++;
            }
        }


        // The arrays were cleared before this check, so when this single row is invalid, a failed
        // confirmation leaves every step at zero.
        if (B1_WP_TF + R1_WP_TF + T1_WP_TF + W1_WP_TF + T2_WP_TF + W2_WP_TF + T3_WP_TF + W3_WP_TF >= 10)
        {
            Debug.Log("Erreur ligne 1");
            intervals_Statut = -1;
            Error_line = Error_line + "- 1 ";
        }

        // With one row, the status is 0 (row all "0"), 1 (row expanded) or -1 (error).
        if (intervals_Statut >= 0)
        {
            Intervals_Error_Z2B.text = "";
            Waitingtimebeforestart = 0;
            Type_intervals = 3;
            statut_intervals = true;
            Toggle_Interval.isOn = true;
            menu_intervals_Z2B.SetActive(false);
        }
        if (intervals_Statut < 0)
        {
            // statut_intervals and Type_intervals are left untouched on failure, so they still
            // describe the previously accepted plan while the arrays are now zeroed.
            Intervals_Error_Z2B.text = Error_line;
            Debug.Log("Des erreurs sur des lignes");
        }
    }


    /// <summary>
    /// Returns to the choice panel without validating or clearing anything.
    /// </summary>
    public void Button_back_Z2H()
    {
        menu_intervals_Z2H.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    public void Button_Z2H()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Z2H.SetActive(true);

        // Defaults are only written while B1 still reads "0". For an FTP of 200, the three powers
        // are 126, 150 and 126 W.
        if (textInputB1_Z2H.text == "0")
        {
            // One block of six repetitions gives the same 13-step layout as the Z2B defaults; only
            // the powers differ.
            textInputB1_Z2H.text = "1";
            textInputR1_Z2H.text = "6";
            textInputT1_Z2H.text = "300";
            textInputW1_Z2H.text = (63 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_Z2H.text = "300";
            textInputW2_Z2H.text = (75 * Compte.MCompte.FTP / 100).ToString();
            textInputT3_Z2H.text = "60";
            textInputW3_Z2H.text = (63 * Compte.MCompte.FTP / 100).ToString();
        }

    }

    /// <summary>
    /// Same single-row scheme as Button_OK_Z2B, tagged as type 4.
    /// </summary>
    public void Button_OK_Z2H()
    {
        menu_intervals_Choix.SetActive(false);
        intervals_Statut = 0;
        string Error_line = "Error line : ";

        int B1_WP_TF, R1_WP_TF, T1_WP_TF, W1_WP_TF;
        int T2_WP_TF, W2_WP_TF, T3_WP_TF, W3_WP_TF;

        B1_WP_TF = -1;
        R1_WP_TF = -1;
        T1_WP_TF = -1;
        W1_WP_TF = -1;
        T2_WP_TF = -1;
        W2_WP_TF = -1;
        T3_WP_TF = -1;
        W3_WP_TF = -1;

        int scratch;

        // Each Z2H field is scored on its own, but several bad fields in the row still produce a
        // single "- 1" entry.
        if (textInputB1_Z2H.text != "0" && textInputB1_Z2H.text != "" && int.TryParse(textInputB1_Z2H.text, out scratch) && int.Parse(textInputB1_Z2H.text) > 0)
        {
            B1_WP_TF = 1;
        }
        else
        {
            B1_WP_TF = 10;
        }
        // An R1 of 1 is the smallest valid count and gives a block of three steps: T1, T2 and T3.
        if (textInputR1_Z2H.text != "0" && textInputR1_Z2H.text != "" && int.TryParse(textInputR1_Z2H.text, out scratch) && int.Parse(textInputR1_Z2H.text) > 0)
        {
            R1_WP_TF = 1;
        }
        else
        {
            R1_WP_TF = 10;
        }
        if (textInputT1_Z2H.text != "0" && textInputT1_Z2H.text != "" && int.TryParse(textInputT1_Z2H.text, out scratch) && int.Parse(textInputT1_Z2H.text) > 0)
        {
            T1_WP_TF = 1;
        }
        else
        {
            T1_WP_TF = 10;
        }
        if (textInputW1_Z2H.text != "0" && textInputW1_Z2H.text != "" && int.TryParse(textInputW1_Z2H.text, out scratch) && int.Parse(textInputW1_Z2H.text) > 0)
        {
            W1_WP_TF = 1;
        }
        else
        {
            W1_WP_TF = 10;
        }
        if (textInputT2_Z2H.text != "0" && textInputT2_Z2H.text != "" && int.TryParse(textInputT2_Z2H.text, out scratch) && int.Parse(textInputT2_Z2H.text) > 0)
        {
            T2_WP_TF = 1;
        }
        else
        {
            T2_WP_TF = 10;
        }
        if (textInputW2_Z2H.text != "0" && textInputW2_Z2H.text != "" && int.TryParse(textInputW2_Z2H.text, out scratch) && int.Parse(textInputW2_Z2H.text) > 0)
        {
            W2_WP_TF = 1;
        }
        else
        {
            W2_WP_TF = 10;
        }
        if (textInputT3_Z2H.text != "0" && textInputT3_Z2H.text != "" && int.TryParse(textInputT3_Z2H.text, out scratch) && int.Parse(textInputT3_Z2H.text) > 0)
        {
            T3_WP_TF = 1;
        }
        else
        {
            T3_WP_TF = 10;
        }
        if (textInputW3_Z2H.text != "0" && textInputW3_Z2H.text != "" && int.TryParse(textInputW3_Z2H.text, out scratch) && int.Parse(textInputW3_Z2H.text) > 0)
        {
            W3_WP_TF = 1;
        }
        else
        {
            W3_WP_TF = 10;
        }

        // Switching a row off needs every field to be exactly "0". Text such as "0 " with a
        // trailing space is not equal to "0", parses to 0, and is scored as invalid.
        if (textInputB1_Z2H.text == "0" && textInputR1_Z2H.text == "0" && textInputT1_Z2H.text == "0" && textInputW1_Z2H.text == "0" && textInputT2_Z2H.text == "0" && textInputW2_Z2H.text == "0" && textInputT3_Z2H.text == "0" && textInputW3_Z2H.text == "0")
        {
            B1_WP_TF = 0;
            R1_WP_TF = 0;
            T1_WP_TF = 0;
            W1_WP_TF = 0;
            T2_WP_TF = 0;
            W2_WP_TF = 0;
            T3_WP_TF = 0;
            W3_WP_TF = 0;
        }


        // Clearing happens whatever the outcome, so even a rejected Z2H confirmation wipes the
        // previous plan's steps.
        int id = 0;
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }


        if (B1_WP_TF == 1 && R1_WP_TF == 1 && T1_WP_TF == 1 && W1_WP_TF == 1 && T2_WP_TF == 1 && W2_WP_TF == 1 && T3_WP_TF == 1 && W3_WP_TF == 1)
        {
            intervals_Statut = 1;
            // B1 is reparsed on each outer check. With B1=2 and R1=6, the second block starts at
            // id 13 and ends at 25.
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_Z2H.text); ib1++)
            {
                if (id < 1000)
                {
                    for (int ir = 0; ir < int.Parse(textInputR1_Z2H.text) && id < 998; ir++)
                    {
                        time_intervals[id] = int.Parse(textInputT1_Z2H.text);
                        watts_intervals[id] = int.Parse(textInputW1_Z2H.text);
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_Z2H.text);
                        watts_intervals[id] = int.Parse(textInputW2_Z2H.text);
                        id++;
                    }
                    time_intervals[id] = int.Parse(textInputT3_Z2H.text);
                    watts_intervals[id] = int.Parse(textInputW3_Z2H.text);
                }
                id++;
            }
        }


        if (B1_WP_TF + R1_WP_TF + T1_WP_TF + W1_WP_TF + T2_WP_TF + W2_WP_TF + T3_WP_TF + W3_WP_TF >= 10)
        {
            Debug.Log("Erreur ligne 1");
            intervals_Statut = -1;
            Error_line = Error_line + "- 1 ";
        }

        if (intervals_Statut >= 0)
        {
            Intervals_Error_Z2H.text = "";
            Waitingtimebeforestart = 0;
            // Type 4 is set only on success; a failed Z2H confirmation leaves whatever type an
            // earlier menu set.
            Type_intervals = 4;
            statut_intervals = true;
            Toggle_Interval.isOn = true;
            menu_intervals_Z2H.SetActive(false);
        }
        if (intervals_Statut < 0)
        {
            Intervals_Error_Z2H.text = Error_line;
            Debug.Log("Des erreurs sur des lignes");
        }
    }












    public void Button_back_Z1()
    {
        menu_intervals_Z1.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    public void Button_Z1()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Z1.SetActive(true);

        // Defaults are only written while B1 still reads "0". For an FTP of 200, the three powers
        // are 90, 110 and 90 W.
        if (textInputB1_Z1.text == "0")
        {
            textInputB1_Z1.text = "1";
            // One block of six repetitions again gives 13 steps: six pairs of 300 s steps at W1
            // and W2, then a closing 60 s step.
            textInputR1_Z1.text = "6";
            textInputT1_Z1.text = "300";
            textInputW1_Z1.text = (45 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_Z1.text = "300";
            textInputW2_Z1.text = (55 * Compte.MCompte.FTP / 100).ToString();
            textInputT3_Z1.text = "60";
            textInputW3_Z1.text = (45 * Compte.MCompte.FTP / 100).ToString();
        }

    }

    /// <summary>
    /// Same single-row scheme as Button_OK_Z2B, tagged as type 5.
    /// </summary>
    public void Button_OK_Z1()
    {
        menu_intervals_Choix.SetActive(false);
        intervals_Statut = 0;
        string Error_line = "Error line : ";

        int B1_WP_TF, R1_WP_TF, T1_WP_TF, W1_WP_TF;
        int T2_WP_TF, W2_WP_TF, T3_WP_TF, W3_WP_TF;

        B1_WP_TF = -1;
        R1_WP_TF = -1;
        T1_WP_TF = -1;
        W1_WP_TF = -1;
        T2_WP_TF = -1;
        W2_WP_TF = -1;
        T3_WP_TF = -1;
        W3_WP_TF = -1;

        int scratch;

        // Text such as "1e3" fails int.TryParse, because exponents are not accepted in integer
        // parsing, and scores 10.
        if (textInputB1_Z1.text != "0" && textInputB1_Z1.text != "" && int.TryParse(textInputB1_Z1.text, out scratch) && int.Parse(textInputB1_Z1.text) > 0)
        {
            B1_WP_TF = 1;
        }
        else
        {
            B1_WP_TF = 10;
        }
        if (textInputR1_Z1.text != "0" && textInputR1_Z1.text != "" && int.TryParse(textInputR1_Z1.text, out scratch) && int.Parse(textInputR1_Z1.text) > 0)
        {
            R1_WP_TF = 1;
        }
        else
        {
            R1_WP_TF = 10;
        }
        if (textInputT1_Z1.text != "0" && textInputT1_Z1.text != "" && int.TryParse(textInputT1_Z1.text, out scratch) && int.Parse(textInputT1_Z1.text) > 0)
        {
            T1_WP_TF = 1;
        }
        else
        {
            T1_WP_TF = 10;
        }
        if (textInputW1_Z1.text != "0" && textInputW1_Z1.text != "" && int.TryParse(textInputW1_Z1.text, out scratch) && int.Parse(textInputW1_Z1.text) > 0)
        {
            W1_WP_TF = 1;
        }
        else
        {
            W1_WP_TF = 10;
        }
        if (textInputT2_Z1.text != "0" && textInputT2_Z1.text != "" && int.TryParse(textInputT2_Z1.text, out scratch) && int.Parse(textInputT2_Z1.text) > 0)
        {
            T2_WP_TF = 1;
        }
        else
        {
            T2_WP_TF = 10;
        }
        if (textInputW2_Z1.text != "0" && textInputW2_Z1.text != "" && int.TryParse(textInputW2_Z1.text, out scratch) && int.Parse(textInputW2_Z1.text) > 0)
        {
            W2_WP_TF = 1;
        }
        else
        {
            W2_WP_TF = 10;
        }
        if (textInputT3_Z1.text != "0" && textInputT3_Z1.text != "" && int.TryParse(textInputT3_Z1.text, out scratch) && int.Parse(textInputT3_Z1.text) > 0)
        {
            T3_WP_TF = 1;
        }
        else
        {
            T3_WP_TF = 10;
        }
        if (textInputW3_Z1.text != "0" && textInputW3_Z1.text != "" && int.TryParse(textInputW3_Z1.text, out scratch) && int.Parse(textInputW3_Z1.text) > 0)
        {
            W3_WP_TF = 1;
        }
        else
        {
            W3_WP_TF = 10;
        }

        if (textInputB1_Z1.text == "0" && textInputR1_Z1.text == "0" && textInputT1_Z1.text == "0" && textInputW1_Z1.text == "0" && textInputT2_Z1.text == "0" && textInputW2_Z1.text == "0" && textInputT3_Z1.text == "0" && textInputW3_Z1.text == "0")
        {
            B1_WP_TF = 0;
            R1_WP_TF = 0;
            T1_WP_TF = 0;
            W1_WP_TF = 0;
            T2_WP_TF = 0;
            W2_WP_TF = 0;
            T3_WP_TF = 0;
            W3_WP_TF = 0;
        }


        // id restarts at 0 on each confirmation, so a Z1 plan always begins at index 0.
        int id = 0;
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }


        if (B1_WP_TF == 1 && R1_WP_TF == 1 && T1_WP_TF == 1 && W1_WP_TF == 1 && T2_WP_TF == 1 && W2_WP_TF == 1 && T3_WP_TF == 1 && W3_WP_TF == 1)
        {
            intervals_Statut = 1;
            for (int ib1 = 0; ib1 < int.Parse(textInputB1_Z1.text); ib1++)
            {
                if (id < 1000)
                {
                    for (int ir = 0; ir < int.Parse(textInputR1_Z1.text) && id < 998; ir++)
                    {
                        time_intervals[id] = int.Parse(textInputT1_Z1.text);
                        watts_intervals[id] = int.Parse(textInputW1_Z1.text);
                        id++;

                        time_intervals[id] = int.Parse(textInputT2_Z1.text);
                        watts_intervals[id] = int.Parse(textInputW2_Z1.text);
                        id++;
                    }
                    time_intervals[id] = int.Parse(textInputT3_Z1.text);
                    watts_intervals[id] = int.Parse(textInputW3_Z1.text);
                }
                id++;
            }
        }


        if (B1_WP_TF + R1_WP_TF + T1_WP_TF + W1_WP_TF + T2_WP_TF + W2_WP_TF + T3_WP_TF + W3_WP_TF >= 10)
        {
            Debug.Log("Erreur ligne 1");
            intervals_Statut = -1;
            Error_line = Error_line + "- 1 ";
        }

        if (intervals_Statut >= 0)
        {
            Intervals_Error_Z1.text = "";
            Waitingtimebeforestart = 0;
            Type_intervals = 5;
            statut_intervals = true;
            Toggle_Interval.isOn = true;
            // On success the Z1 panel closes, and the choice panel, hidden at the start, stays
            // hidden.
            menu_intervals_Z1.SetActive(false);
        }
        if (intervals_Statut < 0)
        {
            Intervals_Error_Z1.text = Error_line;
            Debug.Log("Des erreurs sur des lignes");
        }
    }


    /// <summary>
    /// Going back keeps the SST fields as typed, so Button_SST will not refill them while the first
    /// warm-up field is nonzero.
    /// </summary>
    public void Button_back_SST()
    {
        menu_intervals_SST.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }

    public void Button_SST()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_SST.SetActive(true);

        // The three SST rows are filled together, gated only on the first warm-up field reading
        // "0".
        if (textInputB1_WP_SST.text == "0")
        {
            // The SST warm-up and recovery defaults match the strength menu's values; only the
            // exercise row differs.
            textInputB1_WP_SST.text = "1";
            textInputR1_WP_SST.text = "3";
            textInputT1_WP_SST.text = "300";
            textInputW1_WP_SST.text = (62 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_WP_SST.text = "300";
            textInputW2_WP_SST.text = (75 * Compte.MCompte.FTP / 100).ToString();
            textInputT3_WP_SST.text = "60";
            textInputW3_WP_SST.text = (56 * Compte.MCompte.FTP / 100).ToString();

            // One block of four repetitions gives 9 exercise steps, lasting 4*(900+180)+60 = 4380
            // s in total.
            textInputB1_Exo_SST.text = "1";
            textInputR1_Exo_SST.text = "4";
            // The exercise row defaults to 4 repetitions of 900 s at 85% of FTP and 180 s at 56%.
            // For an FTP of 200, that is 170 W and 112 W.
            textInputT1_Exo_SST.text = "900";
            textInputW1_Exo_SST.text = (85 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_Exo_SST.text = "180";
            textInputW2_Exo_SST.text = (56 * Compte.MCompte.FTP / 100).ToString();
            // The closing step reuses 56% of FTP, the same power as the T2 recovery steps.
            textInputT3_Exo_SST.text = "60";
            textInputW3_Exo_SST.text = (56 * Compte.MCompte.FTP / 100).ToString();

            // These recovery fields are separate from the strength menu's, so editing one menu
            // leaves the other's values unchanged.
            textInputB1_Recov_SST.text = "1";
            textInputR1_Recov_SST.text = "2";
            textInputT1_Recov_SST.text = "300";
            textInputW1_Recov_SST.text = (45 * Compte.MCompte.FTP / 100).ToString();
            textInputT2_Recov_SST.text = "300";
            textInputW2_Recov_SST.text = (55 * Compte.MCompte.FTP / 100).ToString();
            textInputT3_Recov_SST.text = "60";
            textInputW3_Recov_SST.text = (45 * Compte.MCompte.FTP / 100).ToString();
        }

    }

}
