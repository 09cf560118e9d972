/*
 * Turns the VO2 preset form into the shared interval schedule. Six rows of eight text fields are
 * graded field by field, and a row whose eight fields all read exactly "0" is switched off. Every
 * fully valid row is then expanded, in order, into time_intervals and watts_intervals. Finally the
 * rows are checked for errors: success closes the VO2 menu and arms interval mode, while failure
 * writes the failing row numbers to Intervals_Error_VO2. The steps must run in this order, because
 * the fill and the error check both read the flags set by the grading passes; two small handlers
 * swap the choice menu and the personal menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public partial class Menu_Entrainement_MT : MonoBehaviour
{
    /// <summary>
    /// Runs when the VO2 form is confirmed. Each row holds a round count (B1), an inner repeat
    /// count (R1) and three time/watts pairs. A row expands to R1 repetitions of pair 1 then pair
    /// 2, closed by one pair 3 entry, and that whole round is repeated B1 times. intervals_Statut
    /// ends as 0 when every row is switched off, 1 when at least one row was added and none failed,
    /// or minus the highest-numbered failing row.
    /// </summary>
    public void Button_OK_VO2()
    {
        // The choice menu is hidden whatever the outcome; on error the VO2 menu is left open with
        // the message instead.
        menu_intervals_Choix.SetActive(false);

        // Reset so the fill below can raise it to 1 and the error checks can lower it; otherwise a
        // value left from an earlier press would decide whether the menu closes.
        intervals_Statut = 0;

        // Failing row numbers are appended to this prefix, so rows 1 and 3 failing give "Error
        // line : - 1 - 3 ".
        string txt_nb = "Error line : ";
        // One flag per field, named by field and row (suffix _1 to _6). Each ends as 1 for a
        // positive integer, 10 for anything else, or 0 when its whole row is switched off. These
        // values make a row's eight flags sum to 8 when valid, 0 when off, and at least 10 when
        // any field is bad.
        int nb_b1_1 = -1; int nb_R1_1 = -1; int nb_T1_1 = -1; int nb_W1_1 = -1; int nb_T2_1 = -1; int nb_W2_1 = -1; int nb_T3_1 = -1; int nb_W3_1 = -1;
        int nb_b1_2 = -1; int nb_R1_2 = -1; int nb_T1_2 = -1; int nb_W1_2 = -1; int nb_T2_2 = -1; int nb_W2_2 = -1; int nb_T3_2 = -1; int nb_W3_2 = -1;
        int nb_b1_3 = -1; int nb_R1_3 = -1; int nb_T1_3 = -1; int nb_W1_3 = -1; int nb_T2_3 = -1; int nb_W2_3 = -1; int nb_T3_3 = -1; int nb_W3_3 = -1;
        int nb_b1_4 = -1; int nb_R1_4 = -1; int nb_T1_4 = -1; int nb_W1_4 = -1; int nb_T2_4 = -1; int nb_W2_4 = -1; int nb_T3_4 = -1; int nb_W3_4 = -1;
        int nb_b1_5 = -1; int nb_R1_5 = -1; int nb_T1_5 = -1; int nb_W1_5 = -1; int nb_T2_5 = -1; int nb_W2_5 = -1; int nb_T3_5 = -1; int nb_W3_5 = -1;
        int nb_b1_6 = -1; int nb_R1_6 = -1; int nb_T1_6 = -1; int nb_W1_6 = -1; int nb_T2_6 = -1; int nb_W2_6 = -1; int nb_T3_6 = -1; int nb_W3_6 = -1;

        //Block 1
        if ((textInputB1_1_VO2.text != "0") && (textInputB1_1_VO2.text != "") && (int.TryParse(textInputB1_1_VO2.text, out _)) && (int.Parse(textInputB1_1_VO2.text) > 0))
        {
            // A field counts as valid only if it parses as an int above zero, so "", "0", "-3",
            // "abc" and values beyond int range all fall to 10. The && chain stops at a failed
            // TryParse, so the int.Parse on the same text cannot throw here.
            nb_b1_1 = 1;
        }
        else
        {
            // Bad or empty fields are only marked 10 here, not rejected, so the row's verdict
            // waits for the all-zero test and the sum check further down.
            nb_b1_1 = 10;
        }
        if ((textInputR1_1_VO2.text != "0") && (textInputR1_1_VO2.text != "") && (int.TryParse(textInputR1_1_VO2.text, out _)) && (int.Parse(textInputR1_1_VO2.text) > 0))
        {
            nb_R1_1 = 1;
        }
        else
        {
            nb_R1_1 = 10;
        }
        if ((textInputT1_1_VO2.text != "0") && (textInputT1_1_VO2.text != "") && (int.TryParse(textInputT1_1_VO2.text, out _)) && (int.Parse(textInputT1_1_VO2.text) > 0))
        {
            nb_T1_1 = 1;
        }
        else
        {
            nb_T1_1 = 10;
        }
        if ((textInputW1_1_VO2.text != "0") && (textInputW1_1_VO2.text != "") && (int.TryParse(textInputW1_1_VO2.text, out _)) && (int.Parse(textInputW1_1_VO2.text) > 0))
        {
            nb_W1_1 = 1;
        }
        else
        {
            nb_W1_1 = 10;
        }

        // The same test repeats for each of the eight fields of each of the six rows; only the
        // text box and the flag change.
        if ((textInputT2_1_VO2.text != "0") && (textInputT2_1_VO2.text != "") && (int.TryParse(textInputT2_1_VO2.text, out _)) && (int.Parse(textInputT2_1_VO2.text) > 0))
        {
            nb_T2_1 = 1;
        }
        else
        {
            nb_T2_1 = 10;
        }
        if ((textInputW2_1_VO2.text != "0") && (textInputW2_1_VO2.text != "") && (int.TryParse(textInputW2_1_VO2.text, out _)) && (int.Parse(textInputW2_1_VO2.text) > 0))
        {
            nb_W2_1 = 1;
        }
        else
        {
            nb_W2_1 = 10;
        }
        if ((textInputT3_1_VO2.text != "0") && (textInputT3_1_VO2.text != "") && (int.TryParse(textInputT3_1_VO2.text, out _)) && (int.Parse(textInputT3_1_VO2.text) > 0))
        {
            nb_T3_1 = 1;
        }
        else
        {
            nb_T3_1 = 10;
        }
        if ((textInputW3_1_VO2.text != "0") && (textInputW3_1_VO2.text != "") && (int.TryParse(textInputW3_1_VO2.text, out _)) && (int.Parse(textInputW3_1_VO2.text) > 0))
        {
            nb_W3_1 = 1;
        }
        else
        {
            nb_W3_1 = 10;
        }

        //Block 2
        if ((textInputB1_2_VO2.text != "0") && (textInputB1_2_VO2.text != "") && (int.TryParse(textInputB1_2_VO2.text, out _)) && (int.Parse(textInputB1_2_VO2.text) > 0))
        {
            nb_b1_2 = 1;
        }
        else
        {
            nb_b1_2 = 10;
        }
        if ((textInputR1_2_VO2.text != "0") && (textInputR1_2_VO2.text != "") && (int.TryParse(textInputR1_2_VO2.text, out _)) && (int.Parse(textInputR1_2_VO2.text) > 0))
        {
            nb_R1_2 = 1;
        }
        else
        {
            nb_R1_2 = 10;
        }
        if ((textInputT1_2_VO2.text != "0") && (textInputT1_2_VO2.text != "") && (int.TryParse(textInputT1_2_VO2.text, out _)) && (int.Parse(textInputT1_2_VO2.text) > 0))
        {
            nb_T1_2 = 1;
        }
        else
        {
            nb_T1_2 = 10;
        }
        if ((textInputW1_2_VO2.text != "0") && (textInputW1_2_VO2.text != "") && (int.TryParse(textInputW1_2_VO2.text, out _)) && (int.Parse(textInputW1_2_VO2.text) > 0))
        {
            nb_W1_2 = 1;
        }
        else
        {
            nb_W1_2 = 10;
        }

        if ((textInputT2_2_VO2.text != "0") && (textInputT2_2_VO2.text != "") && (int.TryParse(textInputT2_2_VO2.text, out _)) && (int.Parse(textInputT2_2_VO2.text) > 0))
        {
            nb_T2_2 = 1;
        }
        else
        {
            nb_T2_2 = 10;
        }
        if ((textInputW2_2_VO2.text != "0") && (textInputW2_2_VO2.text != "") && (int.TryParse(textInputW2_2_VO2.text, out _)) && (int.Parse(textInputW2_2_VO2.text) > 0))
        {
            nb_W2_2 = 1;
        }
        else
        {
            nb_W2_2 = 10;
        }
        if ((textInputT3_2_VO2.text != "0") && (textInputT3_2_VO2.text != "") && (int.TryParse(textInputT3_2_VO2.text, out _)) && (int.Parse(textInputT3_2_VO2.text) > 0))
        {
            nb_T3_2 = 1;
        }
        else
        {
            nb_T3_2 = 10;
        }
        if ((textInputW3_2_VO2.text != "0") && (textInputW3_2_VO2.text != "") && (int.TryParse(textInputW3_2_VO2.text, out _)) && (int.Parse(textInputW3_2_VO2.text) > 0))
        {
            nb_W3_2 = 1;
        }
        else
        {
            nb_W3_2 = 10;
        }

        //Block 3
        if ((textInputB1_3_VO2.text != "0") && (textInputB1_3_VO2.text != "") && (int.TryParse(textInputB1_3_VO2.text, out _)) && (int.Parse(textInputB1_3_VO2.text) > 0))
        {
            nb_b1_3 = 1;
        }
        else
        {
            nb_b1_3 = 10;
        }
        if ((textInputR1_3_VO2.text != "0") && (textInputR1_3_VO2.text != "") && (int.TryParse(textInputR1_3_VO2.text, out _)) && (int.Parse(textInputR1_3_VO2.text) > 0))
        {
            nb_R1_3 = 1;
        }
        else
        {
            nb_R1_3 = 10;
        }
        if ((textInputT1_3_VO2.text != "0") && (textInputT1_3_VO2.text != "") && (int.TryParse(textInputT1_3_VO2.text, out _)) && (int.Parse(textInputT1_3_VO2.text) > 0))
        {
            nb_T1_3 = 1;
        }
        else
        {
            nb_T1_3 = 10;
        }
        if ((textInputW1_3_VO2.text != "0") && (textInputW1_3_VO2.text != "") && (int.TryParse(textInputW1_3_VO2.text, out _)) && (int.Parse(textInputW1_3_VO2.text) > 0))
        {
            nb_W1_3 = 1;
        }
        else
        {
            nb_W1_3 = 10;
        }

        if ((textInputT2_3_VO2.text != "0") && (textInputT2_3_VO2.text != "") && (int.TryParse(textInputT2_3_VO2.text, out _)) && (int.Parse(textInputT2_3_VO2.text) > 0))
        {
            nb_T2_3 = 1;
        }
        else
        {
            nb_T2_3 = 10;
        }
        if ((textInputW2_3_VO2.text != "0") && (textInputW2_3_VO2.text != "") && (int.TryParse(textInputW2_3_VO2.text, out _)) && (int.Parse(textInputW2_3_VO2.text) > 0))
        {
            nb_W2_3 = 1;
        }
        else
        {
            nb_W2_3 = 10;
        }
        if ((textInputT3_3_VO2.text != "0") && (textInputT3_3_VO2.text != "") && (int.TryParse(textInputT3_3_VO2.text, out _)) && (int.Parse(textInputT3_3_VO2.text) > 0))
        {
            nb_T3_3 = 1;
        }
        else
        {
            nb_T3_3 = 10;
        }
        if ((textInputW3_3_VO2.text != "0") && (textInputW3_3_VO2.text != "") && (int.TryParse(textInputW3_3_VO2.text, out _)) && (int.Parse(textInputW3_3_VO2.text) > 0))
        {
            nb_W3_3 = 1;
        }
        else
        {
            nb_W3_3 = 10;
        }

        //Block 4
        if ((textInputB1_4_VO2.text != "0") && (textInputB1_4_VO2.text != "") && (int.TryParse(textInputB1_4_VO2.text, out _)) && (int.Parse(textInputB1_4_VO2.text) > 0))
        {
            nb_b1_4 = 1;
        }
        else
        {
            nb_b1_4 = 10;
        }
        if ((textInputR1_4_VO2.text != "0") && (textInputR1_4_VO2.text != "") && (int.TryParse(textInputR1_4_VO2.text, out _)) && (int.Parse(textInputR1_4_VO2.text) > 0))
        {
            nb_R1_4 = 1;
        }
        else
        {
            nb_R1_4 = 10;
        }
        if ((textInputT1_4_VO2.text != "0") && (textInputT1_4_VO2.text != "") && (int.TryParse(textInputT1_4_VO2.text, out _)) && (int.Parse(textInputT1_4_VO2.text) > 0))
        {
            nb_T1_4 = 1;
        }
        else
        {
            nb_T1_4 = 10;
        }
        if ((textInputW1_4_VO2.text != "0") && (textInputW1_4_VO2.text != "") && (int.TryParse(textInputW1_4_VO2.text, out _)) && (int.Parse(textInputW1_4_VO2.text) > 0))
        {
            nb_W1_4 = 1;
        }
        else
        {
            nb_W1_4 = 10;
        }

        if ((textInputT2_4_VO2.text != "0") && (textInputT2_4_VO2.text != "") && (int.TryParse(textInputT2_4_VO2.text, out _)) && (int.Parse(textInputT2_4_VO2.text) > 0))
        {
            nb_T2_4 = 1;
        }
        else
        {
            nb_T2_4 = 10;
        }
        if ((textInputW2_4_VO2.text != "0") && (textInputW2_4_VO2.text != "") && (int.TryParse(textInputW2_4_VO2.text, out _)) && (int.Parse(textInputW2_4_VO2.text) > 0))
        {
            nb_W2_4 = 1;
        }
        else
        {
            nb_W2_4 = 10;
        }
        if ((textInputT3_4_VO2.text != "0") && (textInputT3_4_VO2.text != "") && (int.TryParse(textInputT3_4_VO2.text, out _)) && (int.Parse(textInputT3_4_VO2.text) > 0))
        {
            nb_T3_4 = 1;
        }
        else
        {
            nb_T3_4 = 10;
        }
        if ((textInputW3_4_VO2.text != "0") && (textInputW3_4_VO2.text != "") && (int.TryParse(textInputW3_4_VO2.text, out _)) && (int.Parse(textInputW3_4_VO2.text) > 0))
        {
            nb_W3_4 = 1;
        }
        else
        {
            nb_W3_4 = 10;
        }

        //Block 5
        if ((textInputB1_5_VO2.text != "0") && (textInputB1_5_VO2.text != "") && (int.TryParse(textInputB1_5_VO2.text, out _)) && (int.Parse(textInputB1_5_VO2.text) > 0))
        {
            nb_b1_5 = 1;
        }
        else
        {
            nb_b1_5 = 10;
        }
        if ((textInputR1_5_VO2.text != "0") && (textInputR1_5_VO2.text != "") && (int.TryParse(textInputR1_5_VO2.text, out _)) && (int.Parse(textInputR1_5_VO2.text) > 0))
        {
            nb_R1_5 = 1;
        }
        else
        {
            nb_R1_5 = 10;
        }
        if ((textInputT1_5_VO2.text != "0") && (textInputT1_5_VO2.text != "") && (int.TryParse(textInputT1_5_VO2.text, out _)) && (int.Parse(textInputT1_5_VO2.text) > 0))
        {
            nb_T1_5 = 1;
        }
        else
        {
            nb_T1_5 = 10;
        }
        if ((textInputW1_5_VO2.text != "0") && (textInputW1_5_VO2.text != "") && (int.TryParse(textInputW1_5_VO2.text, out _)) && (int.Parse(textInputW1_5_VO2.text) > 0))
        {
            nb_W1_5 = 1;
        }
        else
        {
            nb_W1_5 = 10;
        }

        if ((textInputT2_5_VO2.text != "0") && (textInputT2_5_VO2.text != "") && (int.TryParse(textInputT2_5_VO2.text, out _)) && (int.Parse(textInputT2_5_VO2.text) > 0))
        {
            nb_T2_5 = 1;
        }
        else
        {
            nb_T2_5 = 10;
        }
        if ((textInputW2_5_VO2.text != "0") && (textInputW2_5_VO2.text != "") && (int.TryParse(textInputW2_5_VO2.text, out _)) && (int.Parse(textInputW2_5_VO2.text) > 0))
        {
            nb_W2_5 = 1;
        }
        else
        {
            nb_W2_5 = 10;
        }
        if ((textInputT3_5_VO2.text != "0") && (textInputT3_5_VO2.text != "") && (int.TryParse(textInputT3_5_VO2.text, out _)) && (int.Parse(textInputT3_5_VO2.text) > 0))
        {
            nb_T3_5 = 1;
        }
        else
        {
            nb_T3_5 = 10;
        }
        if ((textInputW3_5_VO2.text != "0") && (textInputW3_5_VO2.text != "") && (int.TryParse(textInputW3_5_VO2.text, out _)) && (int.Parse(textInputW3_5_VO2.text) > 0))
        {
            nb_W3_5 = 1;
        }
        else
        {
            nb_W3_5 = 10;
        }

        //Block 6
        if ((textInputB1_6_VO2.text != "0") && (textInputB1_6_VO2.text != "") && (int.TryParse(textInputB1_6_VO2.text, out _)) && (int.Parse(textInputB1_6_VO2.text) > 0))
        {
            nb_b1_6 = 1;
        }
        else
        {
            nb_b1_6 = 10;
        }
        if ((textInputR1_6_VO2.text != "0") && (textInputR1_6_VO2.text != "") && (int.TryParse(textInputR1_6_VO2.text, out _)) && (int.Parse(textInputR1_6_VO2.text) > 0))
        {
            nb_R1_6 = 1;
        }
        else
        {
            nb_R1_6 = 10;
        }
        if ((textInputT1_6_VO2.text != "0") && (textInputT1_6_VO2.text != "") && (int.TryParse(textInputT1_6_VO2.text, out _)) && (int.Parse(textInputT1_6_VO2.text) > 0))
        {
            nb_T1_6 = 1;
        }
        else
        {
            nb_T1_6 = 10;
        }
        if ((textInputW1_6_VO2.text != "0") && (textInputW1_6_VO2.text != "") && (int.TryParse(textInputW1_6_VO2.text, out _)) && (int.Parse(textInputW1_6_VO2.text) > 0))
        {
            nb_W1_6 = 1;
        }
        else
        {
            nb_W1_6 = 10;
        }

        if ((textInputT2_6_VO2.text != "0") && (textInputT2_6_VO2.text != "") && (int.TryParse(textInputT2_6_VO2.text, out _)) && (int.Parse(textInputT2_6_VO2.text) > 0))
        {
            nb_T2_6 = 1;
        }
        else
        {
            nb_T2_6 = 10;
        }
        if ((textInputW2_6_VO2.text != "0") && (textInputW2_6_VO2.text != "") && (int.TryParse(textInputW2_6_VO2.text, out _)) && (int.Parse(textInputW2_6_VO2.text) > 0))
        {
            nb_W2_6 = 1;
        }
        else
        {
            nb_W2_6 = 10;
        }
        if ((textInputT3_6_VO2.text != "0") && (textInputT3_6_VO2.text != "") && (int.TryParse(textInputT3_6_VO2.text, out _)) && (int.Parse(textInputT3_6_VO2.text) > 0))
        {
            nb_T3_6 = 1;
        }
        else
        {
            nb_T3_6 = 10;
        }
        if ((textInputW3_6_VO2.text != "0") && (textInputW3_6_VO2.text != "") && (int.TryParse(textInputW3_6_VO2.text, out _)) && (int.Parse(textInputW3_6_VO2.text) > 0))
        {
            nb_W3_6 = 1;
        }
        else
        {
            nb_W3_6 = 10;
        }

        // A row whose eight boxes all read exactly "0" is treated as unused: its flags drop from
        // 10 to 0, so the row is neither added nor reported. The match is on the literal text, so
        // a "00" or a blank box in that row keeps the 10 flags and makes the row an error.
        if ((textInputB1_1_VO2.text == "0") && (textInputR1_1_VO2.text == "0") && (textInputT1_1_VO2.text == "0") && (textInputW1_1_VO2.text == "0") && (textInputT2_1_VO2.text == "0") && (textInputW2_1_VO2.text == "0") && (textInputT3_1_VO2.text == "0") && (textInputW3_1_VO2.text == "0"))
        { nb_b1_1 = 0; nb_R1_1 = 0; nb_T1_1 = 0; nb_W1_1 = 0; nb_T2_1 = 0; nb_W2_1 = 0; nb_T3_1 = 0; nb_W3_1 = 0; }

        // Each row is tested on its own, so switching off one row leaves the others' flags
        // untouched.
        if ((textInputB1_2_VO2.text == "0") && (textInputR1_2_VO2.text == "0") && (textInputT1_2_VO2.text == "0") && (textInputW1_2_VO2.text == "0") && (textInputT2_2_VO2.text == "0") && (textInputW2_2_VO2.text == "0") && (textInputT3_2_VO2.text == "0") && (textInputW3_2_VO2.text == "0"))
        { nb_b1_2 = 0; nb_R1_2 = 0; nb_T1_2 = 0; nb_W1_2 = 0; nb_T2_2 = 0; nb_W2_2 = 0; nb_T3_2 = 0; nb_W3_2 = 0; }

        if ((textInputB1_3_VO2.text == "0") && (textInputR1_3_VO2.text == "0") && (textInputT1_3_VO2.text == "0") && (textInputW1_3_VO2.text == "0") && (textInputT2_3_VO2.text == "0") && (textInputW2_3_VO2.text == "0") && (textInputT3_3_VO2.text == "0") && (textInputW3_3_VO2.text == "0"))
        { nb_b1_3 = 0; nb_R1_3 = 0; nb_T1_3 = 0; nb_W1_3 = 0; nb_T2_3 = 0; nb_W2_3 = 0; nb_T3_3 = 0; nb_W3_3 = 0; }

        if ((textInputB1_4_VO2.text == "0") && (textInputR1_4_VO2.text == "0") && (textInputT1_4_VO2.text == "0") && (textInputW1_4_VO2.text == "0") && (textInputT2_4_VO2.text == "0") && (textInputW2_4_VO2.text == "0") && (textInputT3_4_VO2.text == "0") && (textInputW3_4_VO2.text == "0"))
        { nb_b1_4 = 0; nb_R1_4 = 0; nb_T1_4 = 0; nb_W1_4 = 0; nb_T2_4 = 0; nb_W2_4 = 0; nb_T3_4 = 0; nb_W3_4 = 0; }

        if ((textInputB1_5_VO2.text == "0") && (textInputR1_5_VO2.text == "0") && (textInputT1_5_VO2.text == "0") && (textInputW1_5_VO2.text == "0") && (textInputT2_5_VO2.text == "0") && (textInputW2_5_VO2.text == "0") && (textInputT3_5_VO2.text == "0") && (textInputW3_5_VO2.text == "0"))
        { nb_b1_5 = 0; nb_R1_5 = 0; nb_T1_5 = 0; nb_W1_5 = 0; nb_T2_5 = 0; nb_W2_5 = 0; nb_T3_5 = 0; nb_W3_5 = 0; }

        if ((textInputB1_6_VO2.text == "0") && (textInputR1_6_VO2.text == "0") && (textInputT1_6_VO2.text == "0") && (textInputW1_6_VO2.text == "0") && (textInputT2_6_VO2.text == "0") && (textInputW2_6_VO2.text == "0") && (textInputT3_6_VO2.text == "0") && (textInputW3_6_VO2.text == "0"))
        { nb_b1_6 = 0; nb_R1_6 = 0; nb_T1_6 = 0; nb_W1_6 = 0; nb_T2_6 = 0; nb_W2_6 = 0; nb_T3_6 = 0; nb_W3_6 = 0; }

        //Alim
        int nb_Alim = 0;
        // Both arrays are zeroed over indices 0 to 999, so entries from an earlier, longer
        // schedule cannot linger past the new one; each array must hold at least 1000 elements or
        // this loop throws. nb_Alim, declared just above, is the next free index shared by all six
        // rows, so rows are appended one after another.
        for (int i = 0; i < 1000; i++)
        {
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }


        //AJOUT valeurs intervals

        //Bloc 1
        if ((nb_b1_1 == 1) && (nb_R1_1 == 1) && (nb_T1_1 == 1) && (nb_W1_1 == 1) && (nb_T2_1 == 1) && (nb_W2_1 == 1) && (nb_T3_1 == 1) && (nb_W3_1 == 1))
        {
            // Set as soon as any row is fully valid; a later failing row still overwrites it with
            // a negative value.
            intervals_Statut = 1;
            // Runs B1 rounds, each writing 2 x R1 + 1 entries. With B1 = 2 and R1 = 3, round one
            // writes pairs 1 and 2 at indices 0 to 5 and pair 3 at 6, leaving nb_Alim at 7; round
            // two fills 7 to 13, so the row ends with nb_Alim = 14.
            for (int i = 0; i < int.Parse(textInputB1_1_VO2.text); i++)
            {
                // The 1000 limit is checked once per round, before its entries are written.
                // The writes inside the round also stop once nb_Alim reaches the limit.
                if (nb_Alim < 1000)
                {
                    // Stopping at 998 rather than 1000 leaves room for both writes of a step plus
                    // the closing pair 3 entry. Entering at 997 writes 997 and 998, the loop then
                    // stops at 999, and pair 3 lands at 999, the last cleared index.
                    for (int i2 = 0; i2 < int.Parse(textInputR1_1_VO2.text) && nb_Alim < 998; i2++)
                    {
                        // Every int.Parse here reads a field already flagged 1, so it succeeds;
                        // the texts are parsed again on each pass.
                        time_intervals[nb_Alim] = int.Parse(textInputT1_1_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_1_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_1_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_1_VO2.text); nb_Alim++;
                    }
                    // Pair 3 is written at the current index without advancing; the increment
                    // after the if block moves past it.
                    time_intervals[nb_Alim] = int.Parse(textInputT3_1_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_1_VO2.text);
                }
                // This runs even when the round was skipped for being past the limit, so nb_Alim
                // keeps growing through the remaining rounds while nothing more is stored, and
                // later rows then store nothing either.
                nb_Alim++;
            }
        }
        //Bloc 2
        if ((nb_b1_2 == 1) && (nb_R1_2 == 1) && (nb_T1_2 == 1) && (nb_W1_2 == 1) && (nb_T2_2 == 1) && (nb_W2_2 == 1) && (nb_T3_2 == 1) && (nb_W3_2 == 1))
        {
            // Rows 2 to 6 use the same expansion, continuing from wherever the previous row left
            // nb_Alim.
            intervals_Statut = 1;
            for (int i = 0; i < int.Parse(textInputB1_2_VO2.text); i++)
            {
                if (nb_Alim < 1000)
                {
                    for (int i2 = 0; i2 < int.Parse(textInputR1_2_VO2.text) && nb_Alim < 998; i2++)
                    {
                        time_intervals[nb_Alim] = int.Parse(textInputT1_2_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_2_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_2_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_2_VO2.text); nb_Alim++;
                    }
                    time_intervals[nb_Alim] = int.Parse(textInputT3_2_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_2_VO2.text);
                }
                nb_Alim++;
            }
        }
        //Bloc 3
        if ((nb_b1_3 == 1) && (nb_R1_3 == 1) && (nb_T1_3 == 1) && (nb_W1_3 == 1) && (nb_T2_3 == 1) && (nb_W2_3 == 1) && (nb_T3_3 == 1) && (nb_W3_3 == 1))
        {
            intervals_Statut = 1;
            for (int i = 0; i < int.Parse(textInputB1_3_VO2.text); i++)
            {
                if (nb_Alim < 1000)
                {
                    for (int i2 = 0; i2 < int.Parse(textInputR1_3_VO2.text) && nb_Alim < 998; i2++)
                    {
                        time_intervals[nb_Alim] = int.Parse(textInputT1_3_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_3_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_3_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_3_VO2.text); nb_Alim++;
                    }
                    time_intervals[nb_Alim] = int.Parse(textInputT3_3_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_3_VO2.text);
                }
                nb_Alim++;
            }
        }
        //Bloc 4
        if ((nb_b1_4 == 1) && (nb_R1_4 == 1) && (nb_T1_4 == 1) && (nb_W1_4 == 1) && (nb_T2_4 == 1) && (nb_W2_4 == 1) && (nb_T3_4 == 1) && (nb_W3_4 == 1))
        {
            intervals_Statut = 1;
            for (int i = 0; i < int.Parse(textInputB1_4_VO2.text); i++)
            {
                if (nb_Alim < 1000)
                {
                    for (int i2 = 0; i2 < int.Parse(textInputR1_4_VO2.text) && nb_Alim < 998; i2++)
                    {
                        time_intervals[nb_Alim] = int.Parse(textInputT1_4_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_4_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_4_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_4_VO2.text); nb_Alim++;
                    }
                    time_intervals[nb_Alim] = int.Parse(textInputT3_4_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_4_VO2.text);
                }
                nb_Alim++;
            }
        }
        //Bloc 5
        if ((nb_b1_5 == 1) && (nb_R1_5 == 1) && (nb_T1_5 == 1) && (nb_W1_5 == 1) && (nb_T2_5 == 1) && (nb_W2_5 == 1) && (nb_T3_5 == 1) && (nb_W3_5 == 1))
        {
            intervals_Statut = 1;
            for (int i = 0; i < int.Parse(textInputB1_5_VO2.text); i++)
            {
                if (nb_Alim < 1000)
                {
                    for (int i2 = 0; i2 < int.Parse(textInputR1_5_VO2.text) && nb_Alim < 998; i2++)
                    {
                        time_intervals[nb_Alim] = int.Parse(textInputT1_5_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_5_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_5_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_5_VO2.text); nb_Alim++;
                    }
                    time_intervals[nb_Alim] = int.Parse(textInputT3_5_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_5_VO2.text);
                }
                nb_Alim++;
            }
        }
        //Bloc 6
        if ((nb_b1_6 == 1) && (nb_R1_6 == 1) && (nb_T1_6 == 1) && (nb_W1_6 == 1) && (nb_T2_6 == 1) && (nb_W2_6 == 1) && (nb_T3_6 == 1) && (nb_W3_6 == 1))
        {
            // Row 6 is appended last, so it is the first to lose entries once the 1000-entry limit
            // is reached.
            intervals_Statut = 1;
            for (int i = 0; i < int.Parse(textInputB1_6_VO2.text); i++)
            {
                if (nb_Alim < 1000)
                {
                    for (int i2 = 0; i2 < int.Parse(textInputR1_6_VO2.text) && nb_Alim < 998; i2++)
                    {
                        time_intervals[nb_Alim] = int.Parse(textInputT1_6_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW1_6_VO2.text); nb_Alim++;
                        time_intervals[nb_Alim] = int.Parse(textInputT2_6_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW2_6_VO2.text); nb_Alim++;
                    }
                    time_intervals[nb_Alim] = int.Parse(textInputT3_6_VO2.text); watts_intervals[nb_Alim] = int.Parse(textInputW3_6_VO2.text);
                }
                nb_Alim++;
            }
        }
        //Errors
        if (nb_b1_1 + nb_R1_1 + nb_T1_1 + nb_W1_1 + nb_T2_1 + nb_W2_1 + nb_T3_1 + nb_W3_1 >= 10)//Error 1
        {
            // A row's flags sum to 8 when valid and 0 when switched off, so a sum of 10 or more
            // means at least one field kept its 10; one blank box among seven good ones gives 7 +
            // 10 = 17. The check runs after filling, so valid rows are already in the arrays even
            // when another row fails.
            Debug.Log("Erreur ligne 1"); intervals_Statut = -1; txt_nb += "- 1 ";
        }
        // Each failing row overwrites intervals_Statut, so with several bad rows the final value
        // is minus the highest-numbered one, while txt_nb lists them all.
        if (nb_b1_2 + nb_R1_2 + nb_T1_2 + nb_W1_2 + nb_T2_2 + nb_W2_2 + nb_T3_2 + nb_W3_2 >= 10)//Error 2
        {
            Debug.Log("Erreur ligne 2"); intervals_Statut = -2; txt_nb += "- 2 ";
        }
        if (nb_b1_3 + nb_R1_3 + nb_T1_3 + nb_W1_3 + nb_T2_3 + nb_W2_3 + nb_T3_3 + nb_W3_3 >= 10)//Error 3
        {
            Debug.Log("Erreur ligne 3"); intervals_Statut = -3; txt_nb += "- 3 ";
        }
        if (nb_b1_4 + nb_R1_4 + nb_T1_4 + nb_W1_4 + nb_T2_4 + nb_W2_4 + nb_T3_4 + nb_W3_4 >= 10)//Error 4
        {
            Debug.Log("Erreur ligne 4"); intervals_Statut = -4; txt_nb += "- 4 ";
        }
        if (nb_b1_5 + nb_R1_5 + nb_T1_5 + nb_W1_5 + nb_T2_5 + nb_W2_5 + nb_T3_5 + nb_W3_5 >= 10)//Error 5
        {
            Debug.Log("Erreur ligne 5"); intervals_Statut = -5; txt_nb += "- 5 ";
        }
        if (nb_b1_6 + nb_R1_6 + nb_T1_6 + nb_W1_6 + nb_T2_6 + nb_W2_6 + nb_T3_6 + nb_W3_6 >= 10)//Error 6
        {
            Debug.Log("Erreur ligne 6"); intervals_Statut = -6; txt_nb += "- 6 ";
        }



        // Success also covers intervals_Statut = 0, the case where all six rows were switched off;
        // interval mode is then armed with the zeroed arrays.
        if (intervals_Statut >= 0)//Fermerture menu
        {
            // Emptied so that a message from an earlier failed press disappears.
            Intervals_Error_VO2.text = "";
            Waitingtimebeforestart = 0;
            Type_intervals = 10;
            statut_intervals = true;
            // Switched on together with statut_intervals so the toggle and the flag agree.
            Toggle_Interval.isOn = true;

            // Only the VO2 menu needs closing here, because the choice menu was hidden at the top.
            menu_intervals_VO2.SetActive(false);
        }

        // A negative status means at least one row failed the sum check above.
        if (intervals_Statut < 0)//error
        {
            // Nothing is closed on failure, so the user can correct the listed rows and press OK
            // again, which resets the status and rebuilds the arrays from scratch.
            Intervals_Error_VO2.text = txt_nb;
            Debug.Log("Des erreurs sur des lignes");
        }




    }
    /// <summary>
    /// Returns from the personal menu to the choice menu by swapping which of the two is active;
    /// Button_Personnal does the reverse.
    /// </summary>
    public void Button_back_Personnal()
    {
        menu_intervals_Personal.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }
    /// <summary>
    /// Leaves the choice menu for the personal menu, mirroring Button_back_Personnal.
    /// </summary>
    public void Button_Personnal()
    {
        menu_intervals_Choix.SetActive(false);
        menu_intervals_Personal.SetActive(true);
    }
}
