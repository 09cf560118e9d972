/*
 * Checks a six-row ramp-test interval form, expands its valid rows into the shared time_intervals
 * and watts_intervals arrays, and switches between the interval choice menu and a VO2 form filled
 * with FTP-based presets. Button_OK_RAMPTEST works in a fixed order: it gives every field a code,
 * resets fully zero rows, clears the arrays, writes the steps for each valid row, then adds up the
 * codes per row to decide between starting interval mode and showing the failing rows. The arrays
 * are indexed up to 999, and intervals_Statut carries the outcome from the build step to the error
 * step. Button_VO2 and Button_back_VO2 only toggle panels, apart from the one-time preset fill.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class Menu_Entrainement_MT : MonoBehaviour
{
    /// <summary>
    /// Validates the six-row ramp-test form and builds the step list from its valid rows. It shows
    /// the failing row numbers if any row is invalid.
    /// </summary>
    public void Button_OK_RAMPTEST()
    {
        // The choice menu is closed even when validation fails. In that case the ramp-test form
        // stays open with the error text shown.
        menu_intervals_Choix.SetActive(false);
        // The status starts at 0 (no valid row yet). It is raised to 1 by each accepted row and
        // set negative by each failing one.
        intervals_Statut = 0;
        // Failing row numbers are appended to this text, for example "Error line : - 1 - 3 " when
        // rows 1 and 3 are invalid.
        string texteError = "Error line : ";
        // Every field gets a code in the checks below, so the -1 start value is always replaced.
        // Eight codes belong to each row, in the order B, R, T1, W1, T2, W2, T3, W3.
        int error1 = -1;
        int error2 = -1;
        int error3 = -1;
        int error4 = -1;
        int error5 = -1;
        int error6 = -1;
        int error7 = -1;
        int error8 = -1;
        int error9 = -1;
        // Codes error9 to error16 belong to row 2, and each later group of eight belongs to the
        // next row, so error41 to error48 cover row 6.
        int error10 = -1;
        int error11 = -1;
        int error12 = -1;
        int error13 = -1;
        int error14 = -1;
        int error15 = -1;
        int error16 = -1;
        int error17 = -1;
        int error18 = -1;
        int error19 = -1;
        int error20 = -1;
        int error21 = -1;
        int error22 = -1;
        int error23 = -1;
        int error24 = -1;
        int error25 = -1;
        int error26 = -1;
        int error27 = -1;
        int error28 = -1;
        int error29 = -1;
        int error30 = -1;
        int error31 = -1;
        int error32 = -1;
        int error33 = -1;
        int error34 = -1;
        int error35 = -1;
        int error36 = -1;
        int error37 = -1;
        int error38 = -1;
        int error39 = -1;
        int error40 = -1;
        int error41 = -1;
        int error42 = -1;
        int error43 = -1;
        int error44 = -1;
        int error45 = -1;
        int error46 = -1;
        int error47 = -1;
        int error48 = -1;

        int result;
        // Parse is only reached after TryParse succeeded, so it cannot throw here. Empty,
        // non-numeric, zero and negative values all get code 10. The same rule is repeated for all
        // 48 fields below.
        if (textInputB1_1_RAMPTEST.text != "0" && textInputB1_1_RAMPTEST.text != "" && int.TryParse(textInputB1_1_RAMPTEST.text, out result) && int.Parse(textInputB1_1_RAMPTEST.text) > 0)
        {
            // Code 1 marks a field holding a whole number of at least 1, such as "5" or "300".
            error1 = 1;
        } else
        {
            // Inputs such as "", "0", "-5", "abc", "3.5" or a number too large for an int all end
            // here, because TryParse fails or the value is not above 0.
            error1 = 10;
        }
        // R has to be at least 1 as well, so every block of a valid row holds at least one (T1,
        // W1), (T2, W2) pair before its T3 step, and a row adds at least B × 3 steps.
        if (textInputR1_1_RAMPTEST.text != "0" && textInputR1_1_RAMPTEST.text != "" && int.TryParse(textInputR1_1_RAMPTEST.text, out result) && int.Parse(textInputR1_1_RAMPTEST.text) > 0)
        {
            error2 = 1;
        }
        else
        {
            error2 = 10;
        }
        // Time fields follow the same positive-integer rule, so a zero-length step can never be
        // written for a row that passes.
        if (textInputT1_1_RAMPTEST.text != "0" && textInputT1_1_RAMPTEST.text != "" && int.TryParse(textInputT1_1_RAMPTEST.text, out result) && int.Parse(textInputT1_1_RAMPTEST.text) > 0)
        {
            error3 = 1;
        }
        else
        {
            error3 = 10;
        }
        // Power fields must also be positive whole numbers, so a valid row never writes a 0 watt
        // target.
        if (textInputW1_1_RAMPTEST.text != "0" && textInputW1_1_RAMPTEST.text != "" && int.TryParse(textInputW1_1_RAMPTEST.text, out result) && int.Parse(textInputW1_1_RAMPTEST.text) > 0)
        {
            error4 = 1;
        }
        else
        {
            error4 = 10;
        }
        if (textInputT2_1_RAMPTEST.text != "0" && textInputT2_1_RAMPTEST.text != "" && int.TryParse(textInputT2_1_RAMPTEST.text, out result) && int.Parse(textInputT2_1_RAMPTEST.text) > 0)
        {
            error5 = 1;
        }
        else
        {
            error5 = 10;
        }
        if (textInputW2_1_RAMPTEST.text != "0" && textInputW2_1_RAMPTEST.text != "" && int.TryParse(textInputW2_1_RAMPTEST.text, out result) && int.Parse(textInputW2_1_RAMPTEST.text) > 0)
        {
            error6 = 1;
        }
        else
        {
            error6 = 10;
        }
        if (textInputT3_1_RAMPTEST.text != "0" && textInputT3_1_RAMPTEST.text != "" && int.TryParse(textInputT3_1_RAMPTEST.text, out result) && int.Parse(textInputT3_1_RAMPTEST.text) > 0)
        {
            error7 = 1;
        }
        else
        {
            error7 = 10;
        }
        if (textInputW3_1_RAMPTEST.text != "0" && textInputW3_1_RAMPTEST.text != "" && int.TryParse(textInputW3_1_RAMPTEST.text, out result) && int.Parse(textInputW3_1_RAMPTEST.text) > 0)
        {
            error8 = 1;
        }
        else
        {
            error8 = 10;
        }

        // Row 2's eight checks repeat row 1's field by field, and the blocks for rows 3 to 6 below
        // do the same.
        if (textInputB1_2_RAMPTEST.text != "0" && textInputB1_2_RAMPTEST.text != "" && int.TryParse(textInputB1_2_RAMPTEST.text, out result) && int.Parse(textInputB1_2_RAMPTEST.text) > 0)
        {
            error9 = 1;
        }
        else
        {
            error9 = 10;
        }
        if (textInputR1_2_RAMPTEST.text != "0" && textInputR1_2_RAMPTEST.text != "" && int.TryParse(textInputR1_2_RAMPTEST.text, out result) && int.Parse(textInputR1_2_RAMPTEST.text) > 0)
        {
            error10 = 1;
        }
        else
        {
            error10 = 10;
        }
        if (textInputT1_2_RAMPTEST.text != "0" && textInputT1_2_RAMPTEST.text != "" && int.TryParse(textInputT1_2_RAMPTEST.text, out result) && int.Parse(textInputT1_2_RAMPTEST.text) > 0)
        {
            error11 = 1;
        }
        else
        {
            error11 = 10;
        }
        if (textInputW1_2_RAMPTEST.text != "0" && textInputW1_2_RAMPTEST.text != "" && int.TryParse(textInputW1_2_RAMPTEST.text, out result) && int.Parse(textInputW1_2_RAMPTEST.text) > 0)
        {
            error12 = 1;
        }
        else
        {
            error12 = 10;
        }
        if (textInputT2_2_RAMPTEST.text != "0" && textInputT2_2_RAMPTEST.text != "" && int.TryParse(textInputT2_2_RAMPTEST.text, out result) && int.Parse(textInputT2_2_RAMPTEST.text) > 0)
        {
            error13 = 1;
        }
        else
        {
            error13 = 10;
        }
        if (textInputW2_2_RAMPTEST.text != "0" && textInputW2_2_RAMPTEST.text != "" && int.TryParse(textInputW2_2_RAMPTEST.text, out result) && int.Parse(textInputW2_2_RAMPTEST.text) > 0)
        {
            error14 = 1;
        }
        else
        {
            error14 = 10;
        }
        if (textInputT3_2_RAMPTEST.text != "0" && textInputT3_2_RAMPTEST.text != "" && int.TryParse(textInputT3_2_RAMPTEST.text, out result) && int.Parse(textInputT3_2_RAMPTEST.text) > 0)
        {
            error15 = 1;
        }
        else
        {
            error15 = 10;
        }
        if (textInputW3_2_RAMPTEST.text != "0" && textInputW3_2_RAMPTEST.text != "" && int.TryParse(textInputW3_2_RAMPTEST.text, out result) && int.Parse(textInputW3_2_RAMPTEST.text) > 0)
        {
            error16 = 1;
        }
        else
        {
            error16 = 10;
        }

        // Row 3 fields, checked by the same rule and mapped to codes error17 to error24.
        if (textInputB1_3_RAMPTEST.text != "0" && textInputB1_3_RAMPTEST.text != "" && int.TryParse(textInputB1_3_RAMPTEST.text, out result) && int.Parse(textInputB1_3_RAMPTEST.text) > 0)
        {
            error17 = 1;
        }
        else
        {
            error17 = 10;
        }
        if (textInputR1_3_RAMPTEST.text != "0" && textInputR1_3_RAMPTEST.text != "" && int.TryParse(textInputR1_3_RAMPTEST.text, out result) && int.Parse(textInputR1_3_RAMPTEST.text) > 0)
        {
            error18 = 1;
        }
        else
        {
            error18 = 10;
        }
        if (textInputT1_3_RAMPTEST.text != "0" && textInputT1_3_RAMPTEST.text != "" && int.TryParse(textInputT1_3_RAMPTEST.text, out result) && int.Parse(textInputT1_3_RAMPTEST.text) > 0)
        {
            error19 = 1;
        }
        else
        {
            error19 = 10;
        }
        if (textInputW1_3_RAMPTEST.text != "0" && textInputW1_3_RAMPTEST.text != "" && int.TryParse(textInputW1_3_RAMPTEST.text, out result) && int.Parse(textInputW1_3_RAMPTEST.text) > 0)
        {
            error20 = 1;
        }
        else
        {
            error20 = 10;
        }
        if (textInputT2_3_RAMPTEST.text != "0" && textInputT2_3_RAMPTEST.text != "" && int.TryParse(textInputT2_3_RAMPTEST.text, out result) && int.Parse(textInputT2_3_RAMPTEST.text) > 0)
        {
            error21 = 1;
        }
        else
        {
            error21 = 10;
        }
        if (textInputW2_3_RAMPTEST.text != "0" && textInputW2_3_RAMPTEST.text != "" && int.TryParse(textInputW2_3_RAMPTEST.text, out result) && int.Parse(textInputW2_3_RAMPTEST.text) > 0)
        {
            error22 = 1;
        }
        else
        {
            error22 = 10;
        }
        if (textInputT3_3_RAMPTEST.text != "0" && textInputT3_3_RAMPTEST.text != "" && int.TryParse(textInputT3_3_RAMPTEST.text, out result) && int.Parse(textInputT3_3_RAMPTEST.text) > 0)
        {
            error23 = 1;
        }
        else
        {
            error23 = 10;
        }
        if (textInputW3_3_RAMPTEST.text != "0" && textInputW3_3_RAMPTEST.text != "" && int.TryParse(textInputW3_3_RAMPTEST.text, out result) && int.Parse(textInputW3_3_RAMPTEST.text) > 0)
        {
            error24 = 1;
        }
        else
        {
            error24 = 10;
        }

        if (textInputB1_4_RAMPTEST.text != "0" && textInputB1_4_RAMPTEST.text != "" && int.TryParse(textInputB1_4_RAMPTEST.text, out result) && int.Parse(textInputB1_4_RAMPTEST.text) > 0)
        {
            error25 = 1;
        }
        else
        {
            error25 = 10;
        }
        if (textInputR1_4_RAMPTEST.text != "0" && textInputR1_4_RAMPTEST.text != "" && int.TryParse(textInputR1_4_RAMPTEST.text, out result) && int.Parse(textInputR1_4_RAMPTEST.text) > 0)
        {
            error26 = 1;
        }
        else
        {
            error26 = 10;
        }
        if (textInputT1_4_RAMPTEST.text != "0" && textInputT1_4_RAMPTEST.text != "" && int.TryParse(textInputT1_4_RAMPTEST.text, out result) && int.Parse(textInputT1_4_RAMPTEST.text) > 0)
        {
            error27 = 1;
        }
        else
        {
            error27 = 10;
        }
        if (textInputW1_4_RAMPTEST.text != "0" && textInputW1_4_RAMPTEST.text != "" && int.TryParse(textInputW1_4_RAMPTEST.text, out result) && int.Parse(textInputW1_4_RAMPTEST.text) > 0)
        {
            error28 = 1;
        }
        else
        {
            error28 = 10;
        }
        if (textInputT2_4_RAMPTEST.text != "0" && textInputT2_4_RAMPTEST.text != "" && int.TryParse(textInputT2_4_RAMPTEST.text, out result) && int.Parse(textInputT2_4_RAMPTEST.text) > 0)
        {
            error29 = 1;
        }
        else
        {
            error29 = 10;
        }
        if (textInputW2_4_RAMPTEST.text != "0" && textInputW2_4_RAMPTEST.text != "" && int.TryParse(textInputW2_4_RAMPTEST.text, out result) && int.Parse(textInputW2_4_RAMPTEST.text) > 0)
        {
            error30 = 1;
        }
        else
        {
            error30 = 10;
        }
        if (textInputT3_4_RAMPTEST.text != "0" && textInputT3_4_RAMPTEST.text != "" && int.TryParse(textInputT3_4_RAMPTEST.text, out result) && int.Parse(textInputT3_4_RAMPTEST.text) > 0)
        {
            error31 = 1;
        }
        else
        {
            error31 = 10;
        }
        if (textInputW3_4_RAMPTEST.text != "0" && textInputW3_4_RAMPTEST.text != "" && int.TryParse(textInputW3_4_RAMPTEST.text, out result) && int.Parse(textInputW3_4_RAMPTEST.text) > 0)
        {
            error32 = 1;
        }
        else
        {
            error32 = 10;
        }

        // Row 5 fields, mapped to codes error33 to error40.
        if (textInputB1_5_RAMPTEST.text != "0" && textInputB1_5_RAMPTEST.text != "" && int.TryParse(textInputB1_5_RAMPTEST.text, out result) && int.Parse(textInputB1_5_RAMPTEST.text) > 0)
        {
            error33 = 1;
        }
        else
        {
            error33 = 10;
        }
        if (textInputR1_5_RAMPTEST.text != "0" && textInputR1_5_RAMPTEST.text != "" && int.TryParse(textInputR1_5_RAMPTEST.text, out result) && int.Parse(textInputR1_5_RAMPTEST.text) > 0)
        {
            error34 = 1;
        }
        else
        {
            error34 = 10;
        }
        if (textInputT1_5_RAMPTEST.text != "0" && textInputT1_5_RAMPTEST.text != "" && int.TryParse(textInputT1_5_RAMPTEST.text, out result) && int.Parse(textInputT1_5_RAMPTEST.text) > 0)
        {
            error35 = 1;
        }
        else
        {
            error35 = 10;
        }
        if (textInputW1_5_RAMPTEST.text != "0" && textInputW1_5_RAMPTEST.text != "" && int.TryParse(textInputW1_5_RAMPTEST.text, out result) && int.Parse(textInputW1_5_RAMPTEST.text) > 0)
        {
            error36 = 1;
        }
        else
        {
            error36 = 10;
        }
        if (textInputT2_5_RAMPTEST.text != "0" && textInputT2_5_RAMPTEST.text != "" && int.TryParse(textInputT2_5_RAMPTEST.text, out result) && int.Parse(textInputT2_5_RAMPTEST.text) > 0)
        {
            error37 = 1;
        }
        else
        {
            error37 = 10;
        }
        if (textInputW2_5_RAMPTEST.text != "0" && textInputW2_5_RAMPTEST.text != "" && int.TryParse(textInputW2_5_RAMPTEST.text, out result) && int.Parse(textInputW2_5_RAMPTEST.text) > 0)
        {
            error38 = 1;
        }
        else
        {
            error38 = 10;
        }
        if (textInputT3_5_RAMPTEST.text != "0" && textInputT3_5_RAMPTEST.text != "" && int.TryParse(textInputT3_5_RAMPTEST.text, out result) && int.Parse(textInputT3_5_RAMPTEST.text) > 0)
        {
            error39 = 1;
        }
        else
        {
            error39 = 10;
        }
        if (textInputW3_5_RAMPTEST.text != "0" && textInputW3_5_RAMPTEST.text != "" && int.TryParse(textInputW3_5_RAMPTEST.text, out result) && int.Parse(textInputW3_5_RAMPTEST.text) > 0)
        {
            error40 = 1;
        }
        else
        {
            error40 = 10;
        }

        // Row 6 fields, the last group, mapped to codes error41 to error48.
        if (textInputB1_6_RAMPTEST.text != "0" && textInputB1_6_RAMPTEST.text != "" && int.TryParse(textInputB1_6_RAMPTEST.text, out result) && int.Parse(textInputB1_6_RAMPTEST.text) > 0)
        {
            error41 = 1;
        }
        else
        {
            error41 = 10;
        }
        if (textInputR1_6_RAMPTEST.text != "0" && textInputR1_6_RAMPTEST.text != "" && int.TryParse(textInputR1_6_RAMPTEST.text, out result) && int.Parse(textInputR1_6_RAMPTEST.text) > 0)
        {
            error42 = 1;
        }
        else
        {
            error42 = 10;
        }
        if (textInputT1_6_RAMPTEST.text != "0" && textInputT1_6_RAMPTEST.text != "" && int.TryParse(textInputT1_6_RAMPTEST.text, out result) && int.Parse(textInputT1_6_RAMPTEST.text) > 0)
        {
            error43 = 1;
        }
        else
        {
            error43 = 10;
        }
        if (textInputW1_6_RAMPTEST.text != "0" && textInputW1_6_RAMPTEST.text != "" && int.TryParse(textInputW1_6_RAMPTEST.text, out result) && int.Parse(textInputW1_6_RAMPTEST.text) > 0)
        {
            error44 = 1;
        }
        else
        {
            error44 = 10;
        }
        if (textInputT2_6_RAMPTEST.text != "0" && textInputT2_6_RAMPTEST.text != "" && int.TryParse(textInputT2_6_RAMPTEST.text, out result) && int.Parse(textInputT2_6_RAMPTEST.text) > 0)
        {
            error45 = 1;
        }
        else
        {
            error45 = 10;
        }
        if (textInputW2_6_RAMPTEST.text != "0" && textInputW2_6_RAMPTEST.text != "" && int.TryParse(textInputW2_6_RAMPTEST.text, out result) && int.Parse(textInputW2_6_RAMPTEST.text) > 0)
        {
            error46 = 1;
        }
        else
        {
            error46 = 10;
        }
        if (textInputT3_6_RAMPTEST.text != "0" && textInputT3_6_RAMPTEST.text != "" && int.TryParse(textInputT3_6_RAMPTEST.text, out result) && int.Parse(textInputT3_6_RAMPTEST.text) > 0)
        {
            error47 = 1;
        }
        else
        {
            error47 = 10;
        }
        if (textInputW3_6_RAMPTEST.text != "0" && textInputW3_6_RAMPTEST.text != "" && int.TryParse(textInputW3_6_RAMPTEST.text, out result) && int.Parse(textInputW3_6_RAMPTEST.text) > 0)
        {
            error48 = 1;
        }
        else
        {
            error48 = 10;
        }

        //Si "0" dans toutes les cases d'une ligne alors on set TOUT à 0 pour ne pas ajouter d'erreur
        if (textInputB1_1_RAMPTEST.text == "0" && textInputR1_1_RAMPTEST.text == "0" && textInputT1_1_RAMPTEST.text == "0" && textInputW1_1_RAMPTEST.text == "0" && textInputT2_1_RAMPTEST.text == "0" && textInputW2_1_RAMPTEST.text == "0" && textInputT3_1_RAMPTEST.text == "0" && textInputW3_1_RAMPTEST.text == "0")
        {
            // Only a row where every field is exactly "0" gets reset. A row left fully empty keeps
            // code 10 in each field and is reported as an error.
            error1 = 0;
            error2 = 0;
            error3 = 0;
            error4 = 0;
            error5 = 0;
            error6 = 0;
            error7 = 0;
            error8 = 0;
        }
        // The comparison is with the literal text "0", so a field such as "00" stops the reset and
        // that row gets code 10 in that field.
        if (textInputB1_2_RAMPTEST.text == "0" && textInputR1_2_RAMPTEST.text == "0" && textInputT1_2_RAMPTEST.text == "0" && textInputW1_2_RAMPTEST.text == "0" && textInputT2_2_RAMPTEST.text == "0" && textInputW2_2_RAMPTEST.text == "0" && textInputT3_2_RAMPTEST.text == "0" && textInputW3_2_RAMPTEST.text == "0")
        {
            error9 = 0;
            error10 = 0;
            error11 = 0;
            error12 = 0;
            error13 = 0;
            error14 = 0;
            error15 = 0;
            error16 = 0;
        }
        if (textInputB1_3_RAMPTEST.text == "0" && textInputR1_3_RAMPTEST.text == "0" && textInputT1_3_RAMPTEST.text == "0" && textInputW1_3_RAMPTEST.text == "0" && textInputT2_3_RAMPTEST.text == "0" && textInputW2_3_RAMPTEST.text == "0" && textInputT3_3_RAMPTEST.text == "0" && textInputW3_3_RAMPTEST.text == "0")
        {
            error17 = 0;
            error18 = 0;
            error19 = 0;
            error20 = 0;
            error21 = 0;
            error22 = 0;
            error23 = 0;
            error24 = 0;
        }
        if (textInputB1_4_RAMPTEST.text == "0" && textInputR1_4_RAMPTEST.text == "0" && textInputT1_4_RAMPTEST.text == "0" && textInputW1_4_RAMPTEST.text == "0" && textInputT2_4_RAMPTEST.text == "0" && textInputW2_4_RAMPTEST.text == "0" && textInputT3_4_RAMPTEST.text == "0" && textInputW3_4_RAMPTEST.text == "0")
        {
            error25 = 0;
            error26 = 0;
            error27 = 0;
            error28 = 0;
            error29 = 0;
            error30 = 0;
            error31 = 0;
            error32 = 0;
        }
        if (textInputB1_5_RAMPTEST.text == "0" && textInputR1_5_RAMPTEST.text == "0" && textInputT1_5_RAMPTEST.text == "0" && textInputW1_5_RAMPTEST.text == "0" && textInputT2_5_RAMPTEST.text == "0" && textInputW2_5_RAMPTEST.text == "0" && textInputT3_5_RAMPTEST.text == "0" && textInputW3_5_RAMPTEST.text == "0")
        {
            error33 = 0;
            error34 = 0;
            error35 = 0;
            error36 = 0;
            error37 = 0;
            error38 = 0;
            error39 = 0;
            error40 = 0;
        }
        // Once these resets are done, each row has either all eight codes at 0 or a mix of 1 and
        // 10, and the later sum test relies on exactly that.
        if (textInputB1_6_RAMPTEST.text == "0" && textInputR1_6_RAMPTEST.text == "0" && textInputT1_6_RAMPTEST.text == "0" && textInputW1_6_RAMPTEST.text == "0" && textInputT2_6_RAMPTEST.text == "0" && textInputW2_6_RAMPTEST.text == "0" && textInputT3_6_RAMPTEST.text == "0" && textInputW3_6_RAMPTEST.text == "0")
        {
            error41 = 0;
            error42 = 0;
            error43 = 0;
            error44 = 0;
            error45 = 0;
            error46 = 0;
            error47 = 0;
            error48 = 0;
        }

        // k is the next free slot in time_intervals and watts_intervals. It is shared across all
        // six rows, so each row continues where the previous one stopped.
        int k = 0;
        // All 1000 slots are cleared so that no steps from an earlier, longer build remain past
        // the end of the new workout.
        for (int i = 0; i < 1000; i++)
        {
            // Clearing has to happen before any row is written, because rows are appended at k and
            // never overwrite slots past their own end.
            time_intervals[i] = 0;
            watts_intervals[i] = 0;
        }

        // Each block of a valid row writes one (T1, W1) and one (T2, W2) step per repeat, then one
        // (T3, W3) step, so a row adds B × (2R + 1) entries. For example, B = 2 and R = 3 gives 2
        // × 7 = 14 steps. Rows are appended in order 1 to 6 at the running index k.
        if (error1 == 1 && error2 == 1 && error3 == 1 && error4 == 1 && error5 == 1 && error6 == 1 && error7 == 1 && error8 == 1)
        {
            // The status is raised here, before the error sums are checked, so a failing row
            // further down can still replace it with a negative value.
            intervals_Statut = 1;
            // The block loop stops when k reaches 1000, which is one past the last index these
            // writes use.
            for (int j = 0; j < int.Parse(textInputB1_1_RAMPTEST.text) && k < 1000; j++)
            {
                // The inner bound is 998 because each repeat writes two slots. For example, with k
                // = 997 a repeat fills 997 and 998, the loop exits at k = 999, the T3 step goes
                // into 999 and k becomes 1000, which ends the block loop.
                for (int x = 0; x < int.Parse(textInputR1_1_RAMPTEST.text) && k < 998; x++)
                {
                    time_intervals[k] = int.Parse(textInputT1_1_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW1_1_RAMPTEST.text);
                    k++;
                    time_intervals[k] = int.Parse(textInputT2_1_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW2_1_RAMPTEST.text);
                    k++;
                }
                // The T3 step closes each block after all of its repeats, so it appears once per
                // block and not once per repeat.
                time_intervals[k] = int.Parse(textInputT3_1_RAMPTEST.text);
                watts_intervals[k] = int.Parse(textInputW3_1_RAMPTEST.text);
                k++;
            }
        }
        // A row that is skipped or failing writes nothing, so the next valid row starts where the
        // last written row stopped. For example, a 7-step row 1 followed by an all-zero row 2
        // makes row 3 start at index 7.
        if (error9 == 1 && error10 == 1 && error11 == 1 && error12 == 1 && error13 == 1 && error14 == 1 && error15 == 1 && error16 == 1)
        {
            intervals_Statut = 1;
            // This block loop has no bound on k and runs all B blocks. Once k passes 1000, the
            // loops of rows 3 to 6 do not run because each checks k < 1000.
            for (int j = 0; j < int.Parse(textInputB1_2_RAMPTEST.text); j++)
            {
                // This check only guards the writes for this row. k is still advanced for every
                // block even when nothing is written.
                if (k < 1000)
                {
                    // The repeat loop uses the same 998 bound as row 1, so the two writes per
                    // repeat stay within index 999.
                    for (int x = 0; x < int.Parse(textInputR1_2_RAMPTEST.text) && k < 998; x++)
                    {
                        time_intervals[k] = int.Parse(textInputT1_2_RAMPTEST.text);
                        watts_intervals[k] = int.Parse(textInputW1_2_RAMPTEST.text);
                        k++;
                        time_intervals[k] = int.Parse(textInputT2_2_RAMPTEST.text);
                        watts_intervals[k] = int.Parse(textInputW2_2_RAMPTEST.text);
                        k++;
                    }
                    // The T3 write sits inside the k < 1000 guard, so it is skipped together with
                    // the pairs when the arrays are already full.
                    time_intervals[k] = int.Parse(textInputT3_2_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW3_2_RAMPTEST.text);
                }
                k++;
            }
        }
        // Rows 3 to 6 are guarded the same way as row 1, with k bounded in both the block and
        // repeat loops.
        if (error17 == 1 && error18 == 1 && error19 == 1 && error20 == 1 && error21 == 1 && error22 == 1 && error23 == 1 && error24 == 1)
        {
            intervals_Statut = 1;
            // If earlier rows already pushed k to 1000 or beyond, this loop does not run and the
            // row adds no steps, even though the status was set to 1.
            for (int j = 0; j < int.Parse(textInputB1_3_RAMPTEST.text) && k < 1000; j++)
            {
                for (int x = 0; x < int.Parse(textInputR1_3_RAMPTEST.text) && k < 998; x++)
                {
                    time_intervals[k] = int.Parse(textInputT1_3_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW1_3_RAMPTEST.text);
                    k++;
                    time_intervals[k] = int.Parse(textInputT2_3_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW2_3_RAMPTEST.text);
                    k++;
                }
                time_intervals[k] = int.Parse(textInputT3_3_RAMPTEST.text);
                watts_intervals[k] = int.Parse(textInputW3_3_RAMPTEST.text);
                k++;
            }
        }
        if (error25 == 1 && error26 == 1 && error27 == 1 && error28 == 1 && error29 == 1 && error30 == 1 && error31 == 1 && error32 == 1)
        {
            intervals_Statut = 1;
            // Row 4 appends after rows 1 to 3, using its own B and R counts reparsed from the text
            // at each loop check.
            for (int j = 0; j < int.Parse(textInputB1_4_RAMPTEST.text) && k < 1000; j++)
            {
                for (int x = 0; x < int.Parse(textInputR1_4_RAMPTEST.text) && k < 998; x++)
                {
                    time_intervals[k] = int.Parse(textInputT1_4_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW1_4_RAMPTEST.text);
                    k++;
                    time_intervals[k] = int.Parse(textInputT2_4_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW2_4_RAMPTEST.text);
                    k++;
                }
                time_intervals[k] = int.Parse(textInputT3_4_RAMPTEST.text);
                watts_intervals[k] = int.Parse(textInputW3_4_RAMPTEST.text);
                k++;
            }
        }
        if (error33 == 1 && error34 == 1 && error35 == 1 && error36 == 1 && error37 == 1 && error38 == 1 && error39 == 1 && error40 == 1)
        {
            intervals_Statut = 1;
            for (int j = 0; j < int.Parse(textInputB1_5_RAMPTEST.text) && k < 1000; j++)
            {
                for (int x = 0; x < int.Parse(textInputR1_5_RAMPTEST.text) && k < 998; x++)
                {
                    time_intervals[k] = int.Parse(textInputT1_5_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW1_5_RAMPTEST.text);
                    k++;
                    time_intervals[k] = int.Parse(textInputT2_5_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW2_5_RAMPTEST.text);
                    k++;
                }
                time_intervals[k] = int.Parse(textInputT3_5_RAMPTEST.text);
                watts_intervals[k] = int.Parse(textInputW3_5_RAMPTEST.text);
                k++;
            }
        }
        if (error41 == 1 && error42 == 1 && error43 == 1 && error44 == 1 && error45 == 1 && error46 == 1 && error47 == 1 && error48 == 1)
        {
            // After row 6 the local k is dropped. Slots after the last step written keep the 0 set
            // by the clearing loop.
            intervals_Statut = 1;
            for (int j = 0; j < int.Parse(textInputB1_6_RAMPTEST.text) && k < 1000; j++)
            {
                for (int x = 0; x < int.Parse(textInputR1_6_RAMPTEST.text) && k < 998; x++)
                {
                    time_intervals[k] = int.Parse(textInputT1_6_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW1_6_RAMPTEST.text);
                    k++;
                    time_intervals[k] = int.Parse(textInputT2_6_RAMPTEST.text);
                    watts_intervals[k] = int.Parse(textInputW2_6_RAMPTEST.text);
                    k++;
                }
                time_intervals[k] = int.Parse(textInputT3_6_RAMPTEST.text);
                watts_intervals[k] = int.Parse(textInputW3_6_RAMPTEST.text);
                k++;
            }
        }
        // Per-field codes are 1 for valid, 10 for invalid and 0 for a fully zero row. A row's sum
        // is therefore 8 when every field is valid, 0 when the row is skipped, and 10 or more as
        // soon as any field is invalid. A row mixing "0" fields with positive ones counts as an
        // error.
        if (error1 + error2 + error3 + error4 + error5 + error6 + error7 + error8 >= 10)
        {
            // The log only names the row. What the user sees comes from texteError, which is shown
            // further down.
            Debug.Log("Erreur ligne 1");
            // Each failing row overwrites the status, so after these checks it holds minus the
            // highest failing row number. The full list of failing rows is kept only in
            // texteError.
            intervals_Statut = -1;
            // Rows are checked in ascending order, so the row numbers in the error text are always
            // sorted.
            texteError += "- 1 ";
        }
        if (error9 + error10 + error11 + error12 + error13 + error14 + error15 + error16 >= 10)
        {
            Debug.Log("Erreur ligne 2");
            // For example, if rows 2 and 5 fail, the status ends at -5 and the text reads "Error
            // line : - 2 - 5 ".
            intervals_Statut = -2;
            texteError += "- 2 ";
        }
        if (error17 + error18 + error19 + error20 + error21 + error22 + error23 + error24 >= 10)
        {
            Debug.Log("Erreur ligne 3");
            intervals_Statut = -3;
            texteError += "- 3 ";
        }
        if (error25 + error26 + error27 + error28 + error29 + error30 + error31 + error32 >= 10)
        {
            Debug.Log("Erreur ligne 4");
            intervals_Statut = -4;
            texteError += "- 4 ";
        }
        if (error33 + error34 + error35 + error36 + error37 + error38 + error39 + error40 >= 10)
        {
            Debug.Log("Erreur ligne 5");
            intervals_Statut = -5;
            texteError += "- 5 ";
        }
        if (error41 + error42 + error43 + error44 + error45 + error46 + error47 + error48 >= 10)
        {
            Debug.Log("Erreur ligne 6");
            // Row 6 is checked last, so when it fails the status is always -6, whatever other rows
            // failed.
            intervals_Statut = -6;
            texteError += "- 6 ";
        }
        // Valid rows were already written to the arrays above, but the workout only starts when no
        // row failed. intervals_Statut then stays 1 if at least one row was used, or 0 if every
        // row was skipped.
        if (intervals_Statut >= 0)
        {
            // Clearing the error text stops a message from an earlier failed attempt staying on
            // screen after a successful retry.
            Intervals_Error_RAMPTEST.text = "";
            // On success the ramp-test form is closed and interval mode is switched on, with no
            // waiting time before the start.
            Waitingtimebeforestart = 0;
            // These assignments happen only on success, so an invalid form leaves the previous
            // interval settings as they were.
            Type_intervals = 10;
            statut_intervals = true;
            // The toggle is set to match statut_intervals, so the control the user sees shows
            // interval mode as active.
            Toggle_Interval.isOn = true;
            // The choice menu was already closed at the start, so on success neither interval
            // panel stays open.
            menu_intervals_RAMPTEST.SetActive(false);
        }
        if (intervals_Statut < 0)
        {
            // On failure the arrays keep whatever valid rows were written, but the interval mode
            // is not switched on.
            Intervals_Error_RAMPTEST.text = texteError;
            // The form stays open with the failing rows listed, so the user can correct them and
            // press OK again.
            Debug.Log("Des erreurs sur des lignes");
        }
    }

    /// <summary>
    /// Returns from the VO2 form to the interval type choice without changing any field.
    /// </summary>
    public void Button_back_VO2()
    {
        // Fields are not reset here, so when the form is reopened Button_VO2 finds a non-"0" first
        // field and keeps what the user entered.
        menu_intervals_VO2.SetActive(false);
        menu_intervals_Choix.SetActive(true);
    }
    /// <summary>
    /// Opens the VO2 form and fills in the preset only when the first field still reads "0". Values
    /// the rider has already edited are therefore kept when the form is reopened.
    /// </summary>
    public void Button_VO2()
    {
        // The choice menu is hidden before the VO2 form is shown, so only one of the two panels is
        // active.
        menu_intervals_Choix.SetActive(false);
        menu_intervals_VO2.SetActive(true);
        // Only row 1's B field is tested. If the user sets just that field back to "0", reopening
        // the form overwrites all 48 fields with the preset again.
        if (textInputB1_1_VO2.text == "0")
        {
            // Row 1 preset: one block of 3 repeats of 300 at 63 % then 300 at 75 %, closed by 60
            // at 45 %. Under the ramp-test expansion rule that is 1 × (2 × 3 + 1) = 7 steps.
            textInputB1_1_VO2.text = "1";
            textInputR1_1_VO2.text = "3";
            textInputT1_1_VO2.text = "300";
            // Power targets are percentages of the account's FTP. For example, FTP 200 gives 126
            // here, 150 at 75 % and 220 at 110 %.
            textInputW1_1_VO2.text = (Compte.MCompte.FTP * 63 / 100).ToString();
            textInputT2_1_VO2.text = "300";
            textInputW2_1_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();
            textInputT3_1_VO2.text = "60";
            // The integer division truncates toward zero. For example, FTP 250 gives 250 × 45 /
            // 100 = 11250 / 100 = 112, and the .5 is lost.
            textInputW3_1_VO2.text = (Compte.MCompte.FTP * 45 / 100).ToString();

            // Row 2 preset: a single block with one repeat, giving 180 at 110 %, 120 at 75 % and
            // 120 at 110 %, so 3 steps.
            textInputB1_2_VO2.text = "1";
            textInputR1_2_VO2.text = "1";
            textInputT1_2_VO2.text = "180";
            textInputW1_2_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();
            textInputT2_2_VO2.text = "120";
            textInputW2_2_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();
            textInputT3_2_VO2.text = "120";
            textInputW3_2_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();

            // Row 3 preset: 80 at 75 %, 60 at 110 %, then 40 at 75 %, again one block and one
            // repeat, so 3 steps.
            textInputB1_3_VO2.text = "1";
            textInputR1_3_VO2.text = "1";
            textInputT1_3_VO2.text = "80";
            textInputW1_3_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();
            textInputT2_3_VO2.text = "60";
            textInputW2_3_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();
            textInputT3_3_VO2.text = "40";
            textInputW3_3_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();

            // Row 4 preset: 40 at 110 %, 27 at 75 %, then 30 at 110 %, giving 3 steps.
            textInputB1_4_VO2.text = "1";
            textInputR1_4_VO2.text = "1";
            textInputT1_4_VO2.text = "40";
            textInputW1_4_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();
            textInputT2_4_VO2.text = "27";
            textInputW2_4_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();
            textInputT3_4_VO2.text = "30";
            textInputW3_4_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();

            // Row 5 repeats its pair ten times within a single block. Under the expansion rule in
            // the ramp-test builder, that would give 1 × (2 × 10 + 1) = 21 steps.
            textInputB1_5_VO2.text = "1";
            textInputR1_5_VO2.text = "10";
            // Each of the ten repeats holds 20 at 75 % then 30 at 110 %, and the block ends with
            // 20 at 75 %.
            textInputT1_5_VO2.text = "20";
            textInputW1_5_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();
            textInputT2_5_VO2.text = "30";
            textInputW2_5_VO2.text = (Compte.MCompte.FTP * 110 / 100).ToString();
            textInputT3_5_VO2.text = "20";
            textInputW3_5_VO2.text = (Compte.MCompte.FTP * 75 / 100).ToString();

            // Row 6 preset: one block and one repeat of 300, 300 and 60, all at 56 %. That makes
            // 660 time units at one steady target. Across the six rows the preset adds up to 7 + 3
            // + 3 + 3 + 21 + 3 = 40 steps.
            textInputB1_6_VO2.text = "1";
            textInputR1_6_VO2.text = "1";
            textInputT1_6_VO2.text = "300";
            // Because all three targets of this row use the same 56 % factor, they always hold the
            // same value for any FTP. For example, FTP 200 gives 112 in each field.
            textInputW1_6_VO2.text = (Compte.MCompte.FTP * 56 / 100).ToString();
            textInputT2_6_VO2.text = "300";
            textInputW2_6_VO2.text = (Compte.MCompte.FTP * 56 / 100).ToString();
            textInputT3_6_VO2.text = "60";
            textInputW3_6_VO2.text = (Compte.MCompte.FTP * 56 / 100).ToString();
        }
    }
}
