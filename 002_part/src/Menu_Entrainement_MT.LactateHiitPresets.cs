/*
 * Turns the interval-training preset forms into one flat list of time and power steps for a
 * session, and opens or closes the preset menus. Each form has three rows (WP, Exo, Recov) of
 * eight text fields: B, R, T1/W1, T2/W2 and T3/W3. An OK handler checks every field, then writes
 * the steps into the shared time_intervals and watts_intervals arrays, running the rows in order
 * through one pointer. It sets Type_intervals and statut_intervals only when no row has an error.
 * The preset openers fill the forms with percentages of Compte.MCompte.FTP the first time a form
 * still shows "0".
 */
using System;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;
public partial class Menu_Entrainement_MT : MonoBehaviour
{
	/// <summary>
	/// Reads the LACTATE form, builds the step arrays from its valid rows and starts the interval
	/// mode with Type_intervals 7, or shows which rows are wrong and leaves the LACTATE menu open.
	/// </summary>
	public void Button_OK_LACTATE()
	{            menu_intervals_Choix.SetActive(false);
		// intervals_Statut starts at 0 and becomes 1 when a row is built, or negative when a row
		// has an error. The later checks read only its sign.
		intervals_Statut = 0;
		// Gets " - n " added for each faulty row, so one message can name several rows at once.
		string Debuerror = "Error line : ";
		// One flag per field, three rows of eight. Each ends as 1 (valid positive integer), 10
		// (invalid) or 0 (the whole row was left at "0"). The row sums further down test these
		// values.
		int b1 = -1; int r1 = -1; int t1 = -1; int w1 = -1; int t2 = -1; int w2 = -1; int t3 = -1; int w3 = -1; //1
		int b2 = -1; int r2 = -1; int t4 = -1; int w4 = -1; int t5 = -1; int w5 = -1; int t6 = -1; int w6 = -1; //2
		int b3 = -1; int r3 = -1; int t7 = -1; int w7 = -1; int t8 = -1; int w8 = -1; int t9 = -1; int w9 = -1; //3
		int St;
		// Flag checks for the WP row. The && chain stops early, so int.Parse runs only after
		// TryParse has succeeded and cannot throw here. "abc", "" and "-5" all give 10, and "12"
		// gives 1.
		if (textInputB1_WP_LACTATE.text != "0" && textInputB1_WP_LACTATE.text != "" && Int32.TryParse(textInputB1_WP_LACTATE.text, out St) && int.Parse(textInputB1_WP_LACTATE.text) > 0)
		{
			b1 = 1;
		}
		else { b1 = 10; }
		if (textInputR1_WP_LACTATE.text != "0" && textInputR1_WP_LACTATE.text != "" && Int32.TryParse(textInputR1_WP_LACTATE.text, out St) && int.Parse(textInputR1_WP_LACTATE.text) > 0)
		{
			r1 = 1;
		}
		else { r1 = 10; }
		if (textInputT1_WP_LACTATE.text != "0" && textInputT1_WP_LACTATE.text != "" && Int32.TryParse(textInputT1_WP_LACTATE.text, out St) && int.Parse(textInputT1_WP_LACTATE.text) > 0)
		{
			t1 = 1;
		}
		else { t1 = 10; }
		if (textInputW1_WP_LACTATE.text != "0" && textInputW1_WP_LACTATE.text != "" && Int32.TryParse(textInputW1_WP_LACTATE.text, out St) && int.Parse(textInputW1_WP_LACTATE.text) > 0)
		{
			w1 = 1;
		}
		else { w1 = 10; }
		if (textInputT2_WP_LACTATE.text != "0" && textInputT2_WP_LACTATE.text != "" && Int32.TryParse(textInputT2_WP_LACTATE.text, out St) && int.Parse(textInputT2_WP_LACTATE.text) > 0)
		{
			t2 = 1;
		}
		else { t2 = 10; }
		if (textInputW2_WP_LACTATE.text != "0" && textInputW2_WP_LACTATE.text != "" && Int32.TryParse(textInputW2_WP_LACTATE.text, out St) && int.Parse(textInputW2_WP_LACTATE.text) > 0)
		{
			w2 = 1;
		}
		else { w2 = 10; }
		if (textInputT3_WP_LACTATE.text != "0" && textInputT3_WP_LACTATE.text != "" && Int32.TryParse(textInputT3_WP_LACTATE.text, out St) && int.Parse(textInputT3_WP_LACTATE.text) > 0)
		{
			t3 = 1;
		}
		else { t3 = 10; }
		if (textInputW3_WP_LACTATE.text != "0" && textInputW3_WP_LACTATE.text != "" && Int32.TryParse(textInputW3_WP_LACTATE.text, out St) && int.Parse(textInputW3_WP_LACTATE.text) > 0)
		{
			w3 = 1;
		}
		else { w3 = 10; }

		// Same check for the Exo row, which feeds b2 to w6.
		if (textInputB1_Exo_LACTATE.text != "0" && textInputB1_Exo_LACTATE.text != "" && Int32.TryParse(textInputB1_Exo_LACTATE.text, out St) && int.Parse(textInputB1_Exo_LACTATE.text) > 0)
		{
			b2 = 1;
		}
		else { b2 = 10; }
		if (textInputR1_Exo_LACTATE.text != "0" && textInputR1_Exo_LACTATE.text != "" && Int32.TryParse(textInputR1_Exo_LACTATE.text, out St) && int.Parse(textInputR1_Exo_LACTATE.text) > 0)
		{
			r2 = 1;
		}
		else { r2 = 10; }
		if (textInputT1_Exo_LACTATE.text != "0" && textInputT1_Exo_LACTATE.text != "" && Int32.TryParse(textInputT1_Exo_LACTATE.text, out St) && int.Parse(textInputT1_Exo_LACTATE.text) > 0)
		{
			t4 = 1;
		}
		else { t4 = 10; }
		if (textInputW1_Exo_LACTATE.text != "0" && textInputW1_Exo_LACTATE.text != "" && Int32.TryParse(textInputW1_Exo_LACTATE.text, out St) && int.Parse(textInputW1_Exo_LACTATE.text) > 0)
		{
			w4 = 1;
		}
		else { w4 = 10; }
		if (textInputT2_Exo_LACTATE.text != "0" && textInputT2_Exo_LACTATE.text != "" && Int32.TryParse(textInputT2_Exo_LACTATE.text, out St) && int.Parse(textInputT2_Exo_LACTATE.text) > 0)
		{
			t5 = 1;
		}
		else { t5 = 10; }
		if (textInputW2_Exo_LACTATE.text != "0" && textInputW2_Exo_LACTATE.text != "" && Int32.TryParse(textInputW2_Exo_LACTATE.text, out St) && int.Parse(textInputW2_Exo_LACTATE.text) > 0)
		{
			w5 = 1;
		}
		else { w5 = 10; }
		if (textInputT3_Exo_LACTATE.text != "0" && textInputT3_Exo_LACTATE.text != "" && Int32.TryParse(textInputT3_Exo_LACTATE.text, out St) && int.Parse(textInputT3_Exo_LACTATE.text) > 0)
		{
			t6 = 1;
		}
		else { t6 = 10; }
		if (textInputW3_Exo_LACTATE.text != "0" && textInputW3_Exo_LACTATE.text != "" && Int32.TryParse(textInputW3_Exo_LACTATE.text, out St) && int.Parse(textInputW3_Exo_LACTATE.text) > 0)
		{
			w6 = 1;
		}
		else { w6 = 10; }

		// Same check for the Recov row, which feeds b3 to w9.
		if (textInputB1_Recov_LACTATE.text != "0" && textInputB1_Recov_LACTATE.text != "" && Int32.TryParse(textInputB1_Recov_LACTATE.text, out St) && int.Parse(textInputB1_Recov_LACTATE.text) > 0)
		{
			b3 = 1;
		}
		else { b3 = 10; }
		if (textInputR1_Recov_LACTATE.text != "0" && textInputR1_Recov_LACTATE.text != "" && Int32.TryParse(textInputR1_Recov_LACTATE.text, out St) && int.Parse(textInputR1_Recov_LACTATE.text) > 0)
		{
			r3 = 1;
		}
		else { r3 = 10; }
		if (textInputT1_Recov_LACTATE.text != "0" && textInputT1_Recov_LACTATE.text != "" && Int32.TryParse(textInputT1_Recov_LACTATE.text, out St) && int.Parse(textInputT1_Recov_LACTATE.text) > 0)
		{
			t7 = 1;
		}
		else { t7 = 10; }
		if (textInputW1_Recov_LACTATE.text != "0" && textInputW1_Recov_LACTATE.text != "" && Int32.TryParse(textInputW1_Recov_LACTATE.text, out St) && int.Parse(textInputW1_Recov_LACTATE.text) > 0)
		{
			w7 = 1;
		}
		else { w7 = 10; }
		if (textInputT2_Recov_LACTATE.text != "0" && textInputT2_Recov_LACTATE.text != "" && Int32.TryParse(textInputT2_Recov_LACTATE.text, out St) && int.Parse(textInputT2_Recov_LACTATE.text) > 0)
		{
			t8 = 1;
		}
		else { t8 = 10; }
		if (textInputW2_Recov_LACTATE.text != "0" && textInputW2_Recov_LACTATE.text != "" && Int32.TryParse(textInputW2_Recov_LACTATE.text, out St) && int.Parse(textInputW2_Recov_LACTATE.text) > 0)
		{
			w8 = 1;
		}
		else { w8 = 10; }
		if (textInputT3_Recov_LACTATE.text != "0" && textInputT3_Recov_LACTATE.text != "" && Int32.TryParse(textInputT3_Recov_LACTATE.text, out St) && int.Parse(textInputT3_Recov_LACTATE.text) > 0)
		{
			t9 = 1;
		}
		else { t9 = 10; }
		if (textInputW3_Recov_LACTATE.text != "0" && textInputW3_Recov_LACTATE.text != "" && Int32.TryParse(textInputW3_Recov_LACTATE.text, out St) && int.Parse(textInputW3_Recov_LACTATE.text) > 0)
		{
			w9 = 1;
		}
		else { w9 = 10; }
		// A row whose eight texts are all exactly "0" is turned off: all its flags become 0, so it
		// is neither built nor reported. Text such as "00" or " 0" does not count as "0" here, so
		// that row stays flagged 10.
		if (textInputB1_WP_LACTATE.text == "0" && textInputR1_WP_LACTATE.text == "0" && textInputT1_WP_LACTATE.text == "0" && textInputW1_WP_LACTATE.text == "0" && textInputT2_WP_LACTATE.text == "0" && textInputW2_WP_LACTATE.text == "0" && textInputT3_WP_LACTATE.text == "0" && textInputW3_WP_LACTATE.text == "0")
		{
			b1 = 0; r1 = 0; t1 = 0; w1 = 0; t2 = 0; w2 = 0; t3 = 0; w3 = 0; //1										
		}
		if (textInputB1_Exo_LACTATE.text == "0" && textInputR1_Exo_LACTATE.text == "0" && textInputT1_Exo_LACTATE.text == "0" && textInputW1_Exo_LACTATE.text == "0" && textInputT2_Exo_LACTATE.text == "0" && textInputW2_Exo_LACTATE.text == "0" && textInputT3_Exo_LACTATE.text == "0" && textInputW3_Exo_LACTATE.text == "0")
		{
			b2 = 0; r2 = 0; t4 = 0; w4 = 0; t5 = 0; w5 = 0; t6 = 0; w6 = 0;
		}
		if (textInputB1_Recov_LACTATE.text == "0" && textInputR1_Recov_LACTATE.text == "0" && textInputT1_Recov_LACTATE.text == "0" && textInputW1_Recov_LACTATE.text == "0" && textInputT2_Recov_LACTATE.text == "0" && textInputW2_Recov_LACTATE.text == "0" && textInputT3_Recov_LACTATE.text == "0" && textInputW3_Recov_LACTATE.text == "0")
		{
			b3 = 0; r3 = 0; t7 = 0; w7 = 0; t8 = 0; w8 = 0; t9 = 0; w9 = 0; //3
		}
		// One pointer serves all three rows, so the Exo steps follow the WP steps, and the Recov
		// steps follow both.
		int pointer = 0;
		// Clears all 1000 slots first, so steps from an earlier build cannot remain after the end
		// of a shorter new list.
		for (int i = 0; i < 1000; i++)
		{
			time_intervals[i] = 0;
			watts_intervals[i] = 0;
		}

		// A row is built only when all eight of its flags are 1. A row with any invalid field, or
		// one that is turned off, adds no steps.
		if (b1 == 1 && r1 == 1 && t1 == 1 && w1 == 1 && t2 == 1 && w2 == 1 && t3 == 1 && w3 == 1)
		{
			intervals_Statut = 1;
			// Each pass of B adds 2R+1 steps: R pairs of (T1,W1),(T2,W2) and then one (T3,W3). For
			// example, B=2 and R=3 give 2 × 7 = 14 steps.
			for (int i = 0; i < int.Parse(textInputB1_WP_LACTATE.text); i++)
			{
				if (pointer < 1000)
				{
					// The limit pointer < 998 leaves room for both writes of a pair, since they go
					// to pointer and pointer+1, at most 998 and 999.
					for (int i2 = 0; i2 < int.Parse(textInputR1_WP_LACTATE.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_WP_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW1_WP_LACTATE.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_WP_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW2_WP_LACTATE.text);
						pointer++;
					}
					// The closing step of the block goes to the current slot without moving the
					// pointer. The pointer moves at the end of the outer loop.
					time_intervals[pointer] = int.Parse(textInputT3_WP_LACTATE.text);
					watts_intervals[pointer] = int.Parse(textInputW3_WP_LACTATE.text);

				}
				// This runs even when the block was skipped at 1000 or more, so once the pointer
				// has reached 1000 the remaining passes write nothing.
				pointer++;
			}
		}
		// Exo row, added after any WP steps. It uses the same 2R+1 steps per block and the same
		// bounds.
		if (b2 == 1 && r2 == 1 && t4 == 1 && w4 == 1 && t5 == 1 && w5 == 1 && t6 == 1 && w6 == 1)
		{
			intervals_Statut = 1;
			for (int i = 0; i < int.Parse(textInputB1_Exo_LACTATE.text); i++)
			{
				if (pointer < 1000)
				{
					for (int i2 = 0; i2 < int.Parse(textInputR1_Exo_LACTATE.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_Exo_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW1_Exo_LACTATE.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_Exo_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW2_Exo_LACTATE.text);
						pointer++;
					}
					time_intervals[pointer] = int.Parse(textInputT3_Exo_LACTATE.text);
					watts_intervals[pointer] = int.Parse(textInputW3_Exo_LACTATE.text);

				}
				pointer++;
			}
		}
		// Recov row, added last and built the same way.
		if (b3 == 1 && r3 == 1 && t7 == 1 && w7 == 1 && t8 == 1 && w8 == 1 && t9 == 1 && w9 == 1)
		{
			intervals_Statut = 1;
			for (int i = 0; i < int.Parse(textInputB1_Recov_LACTATE.text); i++)
			{
				if (pointer < 1000)
				{
					for (int i2 = 0; i2 < int.Parse(textInputR1_Recov_LACTATE.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_Recov_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW1_Recov_LACTATE.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_Recov_LACTATE.text);
						watts_intervals[pointer] = int.Parse(textInputW2_Recov_LACTATE.text);
						pointer++;
					}
					time_intervals[pointer] = int.Parse(textInputT3_Recov_LACTATE.text);
					watts_intervals[pointer] = int.Parse(textInputW3_Recov_LACTATE.text);

				}
				pointer++;
			}
		}

		// Any invalid field makes the row sum at least 10. A row of eight valid fields sums to 8,
		// and a row that is turned off sums to 0. For example, seven valid fields and one bad one
		// give 7 + 10 = 17.
		if (b1 + r1 + t1 + w1 + t2 + w2 + t3 + w3 >= 10)
		{
			Debug.Log("Erreur ligne 1");
			// A later faulty row overwrites this status with its own negative number, but
			// Debuerror keeps every faulty row.
			intervals_Statut = -1;
			Debuerror = Debuerror + "- 1 ";
		}
		if (b2 + r2 + t4 + w4 + t5 + w5 + t6 + w6 >= 10)
		{
			Debug.Log("Erreur ligne 2");
			intervals_Statut = -2;
			Debuerror = Debuerror + "- 2 ";
		}
		if (b3 + r3 + t7 + w7 + t8 + w8 + t9 + w9 >= 10)
		{
			Debug.Log("Erreur ligne 3");
			intervals_Statut = -3;
			Debuerror = Debuerror + "- 3 ";
		}
		// Accepted when no row failed. This includes status 0, which happens when every row is
		// turned off. The arrays are already filled at this point, and only the mode settings and
		// the UI change here.
		if (intervals_Statut >= 0)
		{
			Intervals_Error_LACTATE.text = "";
			Waitingtimebeforestart = 0;
			// 7 is the Type_intervals value this handler sets. The HIIT handler sets 8.
			Type_intervals = 7;
			statut_intervals = true;
			Toggle_Interval.isOn = true;
			menu_intervals_LACTATE.SetActive(false);
		}
		// On error the arrays may already hold steps from the valid rows, but statut_intervals is
		// not set. The LACTATE menu stays open, showing the row numbers.
		if (intervals_Statut < 0)
		{
			Intervals_Error_LACTATE.text = Debuerror;
			Debug.Log("Des erreurs sur des lignes");
		}

	}

	/// <summary>
	/// Goes back from the HIIT form to the preset choice menu and leaves the typed values as they
	/// are.
	/// </summary>
	public void Button_back_HIIT()
	{
		menu_intervals_HIIT.SetActive(false);
		menu_intervals_Choix.SetActive(true);
	}

	/// <summary>
	/// Opens the HIIT form and fills it with preset values the first time it is shown.
	/// </summary>
	public void Button_HIIT()
	{
		menu_intervals_Choix.SetActive(false);
		menu_intervals_HIIT.SetActive(true);
		// Only B1 of the WP row is tested. Once that field holds anything other than "0", any
		// values the user changed stay in place when the form is opened again.
		if (textInputB1_WP_HIIT.text == "0")
		{
			textInputB1_WP_HIIT.text = "1";
			textInputR1_WP_HIIT.text = "3";
			textInputT1_WP_HIIT.text = "300";
			// Power is a percentage of Compte.MCompte.FTP. With an FTP of 200 this gives 62 × 200
			// / 100 = 124, and the lines below give 150 and 112. WP preset: 1 block of 3 × (300 s,
			// 300 s) and then 60 s, which makes 7 steps.
			textInputW1_WP_HIIT.text = (62 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_WP_HIIT.text = "300";
			textInputW2_WP_HIIT.text = (75 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_WP_HIIT.text = "60";
			textInputW3_WP_HIIT.text = (56 * Compte.MCompte.FTP / 100).ToString();

			// Exo preset: 2 blocks of 6 × (15 s at 120%, 45 s at 50%) and then 120 s at 50%. That
			// is 13 steps per block, 26 in all.
			textInputB1_Exo_HIIT.text = "2";
			textInputR1_Exo_HIIT.text = "6";
			textInputT1_Exo_HIIT.text = "15";
			textInputW1_Exo_HIIT.text = (120 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_Exo_HIIT.text = "45";
			textInputW2_Exo_HIIT.text = (50 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_Exo_HIIT.text = "120";
			textInputW3_Exo_HIIT.text = (50 * Compte.MCompte.FTP / 100).ToString();

			// Recov preset: 1 block of 2 × (300 s, 300 s) and then 60 s, which makes 5 steps. With
			// the rows above, the full session has 7 + 26 + 5 = 38 steps.
			textInputB1_Recov_HIIT.text = "1";
			textInputR1_Recov_HIIT.text = "2";
			textInputT1_Recov_HIIT.text = "300";
			textInputW1_Recov_HIIT.text = (45 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_Recov_HIIT.text = "300";
			textInputW2_Recov_HIIT.text = (55 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_Recov_HIIT.text = "60";
			textInputW3_Recov_HIIT.text = (45 * Compte.MCompte.FTP / 100).ToString();
		}
	}

	/// <summary>
	/// Works the same way as the LACTATE handler but reads the HIIT fields. On success it sets
	/// Type_intervals to 8 and closes the HIIT menu. On error it writes the message to
	/// Intervals_Error_HIIT.
	/// </summary>
	public void Button_OK_HIIT()
	{            menu_intervals_Choix.SetActive(false);
		intervals_Statut = 0;
		string Debuerror = "Error line : ";
		int b1 = -1; int r1 = -1; int t1 = -1; int w1 = -1; int t2 = -1; int w2 = -1; int t3 = -1; int w3 = -1; //1
		int b2 = -1; int r2 = -1; int t4 = -1; int w4 = -1; int t5 = -1; int w5 = -1; int t6 = -1; int w6 = -1; //2
		int b3 = -1; int r3 = -1; int t7 = -1; int w7 = -1; int t8 = -1; int w8 = -1; int t9 = -1; int w9 = -1; //3
		int St;
		// WP row checks. Each field must be non-empty, not "0" and parse to a positive integer to
		// get flag 1; otherwise it gets 10.
		if (textInputB1_WP_HIIT.text != "0" && textInputB1_WP_HIIT.text != "" && Int32.TryParse(textInputB1_WP_HIIT.text, out St) && int.Parse(textInputB1_WP_HIIT.text) > 0)
		{
			b1 = 1;
		}
		else { b1 = 10; }
		if (textInputR1_WP_HIIT.text != "0" && textInputR1_WP_HIIT.text != "" && Int32.TryParse(textInputR1_WP_HIIT.text, out St) && int.Parse(textInputR1_WP_HIIT.text) > 0)
		{
			r1 = 1;
		}
		else { r1 = 10; }
		if (textInputT1_WP_HIIT.text != "0" && textInputT1_WP_HIIT.text != "" && Int32.TryParse(textInputT1_WP_HIIT.text, out St) && int.Parse(textInputT1_WP_HIIT.text) > 0)
		{
			t1 = 1;
		}
		else { t1 = 10; }
		if (textInputW1_WP_HIIT.text != "0" && textInputW1_WP_HIIT.text != "" && Int32.TryParse(textInputW1_WP_HIIT.text, out St) && int.Parse(textInputW1_WP_HIIT.text) > 0)
		{
			w1 = 1;
		}
		else { w1 = 10; }
		if (textInputT2_WP_HIIT.text != "0" && textInputT2_WP_HIIT.text != "" && Int32.TryParse(textInputT2_WP_HIIT.text, out St) && int.Parse(textInputT2_WP_HIIT.text) > 0)
		{
			t2 = 1;
		}
		else { t2 = 10; }
		if (textInputW2_WP_HIIT.text != "0" && textInputW2_WP_HIIT.text != "" && Int32.TryParse(textInputW2_WP_HIIT.text, out St) && int.Parse(textInputW2_WP_HIIT.text) > 0)
		{
			w2 = 1;
		}
		else { w2 = 10; }
		if (textInputT3_WP_HIIT.text != "0" && textInputT3_WP_HIIT.text != "" && Int32.TryParse(textInputT3_WP_HIIT.text, out St) && int.Parse(textInputT3_WP_HIIT.text) > 0)
		{
			t3 = 1;
		}
		else { t3 = 10; }
		if (textInputW3_WP_HIIT.text != "0" && textInputW3_WP_HIIT.text != "" && Int32.TryParse(textInputW3_WP_HIIT.text, out St) && int.Parse(textInputW3_WP_HIIT.text) > 0)
		{
			w3 = 1;
		}
		else { w3 = 10; }

		// Exo row checks, feeding b2 to w6.
		if (textInputB1_Exo_HIIT.text != "0" && textInputB1_Exo_HIIT.text != "" && Int32.TryParse(textInputB1_Exo_HIIT.text, out St) && int.Parse(textInputB1_Exo_HIIT.text) > 0)
		{
			b2 = 1;
		}
		else { b2 = 10; }
		if (textInputR1_Exo_HIIT.text != "0" && textInputR1_Exo_HIIT.text != "" && Int32.TryParse(textInputR1_Exo_HIIT.text, out St) && int.Parse(textInputR1_Exo_HIIT.text) > 0)
		{
			r2 = 1;
		}
		else { r2 = 10; }
		if (textInputT1_Exo_HIIT.text != "0" && textInputT1_Exo_HIIT.text != "" && Int32.TryParse(textInputT1_Exo_HIIT.text, out St) && int.Parse(textInputT1_Exo_HIIT.text) > 0)
		{
			t4 = 1;
		}
		else { t4 = 10; }
		if (textInputW1_Exo_HIIT.text != "0" && textInputW1_Exo_HIIT.text != "" && Int32.TryParse(textInputW1_Exo_HIIT.text, out St) && int.Parse(textInputW1_Exo_HIIT.text) > 0)
		{
			w4 = 1;
		}
		else { w4 = 10; }
		if (textInputT2_Exo_HIIT.text != "0" && textInputT2_Exo_HIIT.text != "" && Int32.TryParse(textInputT2_Exo_HIIT.text, out St) && int.Parse(textInputT2_Exo_HIIT.text) > 0)
		{
			t5 = 1;
		}
		else { t5 = 10; }
		if (textInputW2_Exo_HIIT.text != "0" && textInputW2_Exo_HIIT.text != "" && Int32.TryParse(textInputW2_Exo_HIIT.text, out St) && int.Parse(textInputW2_Exo_HIIT.text) > 0)
		{
			w5 = 1;
		}
		else { w5 = 10; }
		if (textInputT3_Exo_HIIT.text != "0" && textInputT3_Exo_HIIT.text != "" && Int32.TryParse(textInputT3_Exo_HIIT.text, out St) && int.Parse(textInputT3_Exo_HIIT.text) > 0)
		{
			t6 = 1;
		}
		else { t6 = 10; }
		if (textInputW3_Exo_HIIT.text != "0" && textInputW3_Exo_HIIT.text != "" && Int32.TryParse(textInputW3_Exo_HIIT.text, out St) && int.Parse(textInputW3_Exo_HIIT.text) > 0)
		{
			w6 = 1;
		}
		else { w6 = 10; }

		// Recov row checks, feeding b3 to w9.
		if (textInputB1_Recov_HIIT.text != "0" && textInputB1_Recov_HIIT.text != "" && Int32.TryParse(textInputB1_Recov_HIIT.text, out St) && int.Parse(textInputB1_Recov_HIIT.text) > 0)
		{
			b3 = 1;
		}
		else { b3 = 10; }
		if (textInputR1_Recov_HIIT.text != "0" && textInputR1_Recov_HIIT.text != "" && Int32.TryParse(textInputR1_Recov_HIIT.text, out St) && int.Parse(textInputR1_Recov_HIIT.text) > 0)
		{
			r3 = 1;
		}
		else { r3 = 10; }
		if (textInputT1_Recov_HIIT.text != "0" && textInputT1_Recov_HIIT.text != "" && Int32.TryParse(textInputT1_Recov_HIIT.text, out St) && int.Parse(textInputT1_Recov_HIIT.text) > 0)
		{
			t7 = 1;
		}
		else { t7 = 10; }
		if (textInputW1_Recov_HIIT.text != "0" && textInputW1_Recov_HIIT.text != "" && Int32.TryParse(textInputW1_Recov_HIIT.text, out St) && int.Parse(textInputW1_Recov_HIIT.text) > 0)
		{
			w7 = 1;
		}
		else { w7 = 10; }
		if (textInputT2_Recov_HIIT.text != "0" && textInputT2_Recov_HIIT.text != "" && Int32.TryParse(textInputT2_Recov_HIIT.text, out St) && int.Parse(textInputT2_Recov_HIIT.text) > 0)
		{
			t8 = 1;
		}
		else { t8 = 10; }
		if (textInputW2_Recov_HIIT.text != "0" && textInputW2_Recov_HIIT.text != "" && Int32.TryParse(textInputW2_Recov_HIIT.text, out St) && int.Parse(textInputW2_Recov_HIIT.text) > 0)
		{
			w8 = 1;
		}
		else { w8 = 10; }
		if (textInputT3_Recov_HIIT.text != "0" && textInputT3_Recov_HIIT.text != "" && Int32.TryParse(textInputT3_Recov_HIIT.text, out St) && int.Parse(textInputT3_Recov_HIIT.text) > 0)
		{
			t9 = 1;
		}
		else { t9 = 10; }
		if (textInputW3_Recov_HIIT.text != "0" && textInputW3_Recov_HIIT.text != "" && Int32.TryParse(textInputW3_Recov_HIIT.text, out St) && int.Parse(textInputW3_Recov_HIIT.text) > 0)
		{
			w9 = 1;
		}
		else { w9 = 10; }
		// A row whose eight fields are all exactly "0" is turned off by setting its flags to 0. It
		// then adds no steps and no error.
		if (textInputB1_WP_HIIT.text == "0" && textInputR1_WP_HIIT.text == "0" && textInputT1_WP_HIIT.text == "0" && textInputW1_WP_HIIT.text == "0" && textInputT2_WP_HIIT.text == "0" && textInputW2_WP_HIIT.text == "0" && textInputT3_WP_HIIT.text == "0" && textInputW3_WP_HIIT.text == "0")
		{
			b1 = 0; r1 = 0; t1 = 0; w1 = 0; t2 = 0; w2 = 0; t3 = 0; w3 = 0; //1										
		}
		if (textInputB1_Exo_HIIT.text == "0" && textInputR1_Exo_HIIT.text == "0" && textInputT1_Exo_HIIT.text == "0" && textInputW1_Exo_HIIT.text == "0" && textInputT2_Exo_HIIT.text == "0" && textInputW2_Exo_HIIT.text == "0" && textInputT3_Exo_HIIT.text == "0" && textInputW3_Exo_HIIT.text == "0")
		{
			b2 = 0; r2 = 0; t4 = 0; w4 = 0; t5 = 0; w5 = 0; t6 = 0; w6 = 0;
		}
		if (textInputB1_Recov_HIIT.text == "0" && textInputR1_Recov_HIIT.text == "0" && textInputT1_Recov_HIIT.text == "0" && textInputW1_Recov_HIIT.text == "0" && textInputT2_Recov_HIIT.text == "0" && textInputW2_Recov_HIIT.text == "0" && textInputT3_Recov_HIIT.text == "0" && textInputW3_Recov_HIIT.text == "0")
		{
			b3 = 0; r3 = 0; t7 = 0; w7 = 0; t8 = 0; w8 = 0; t9 = 0; w9 = 0; //3
		}
		// Shared pointer: the rows are added one after another in the order WP, Exo, Recov.
		int pointer = 0;
		// Clears every slot so the new list is not mixed with steps from an earlier build.
		for (int i = 0; i < 1000; i++)
		{
			time_intervals[i] = 0;
			watts_intervals[i] = 0;
		}

		// Built only when all eight WP flags are 1. Each of the B blocks adds 2R+1 steps.
		if (b1 == 1 && r1 == 1 && t1 == 1 && w1 == 1 && t2 == 1 && w2 == 1 && t3 == 1 && w3 == 1)
		{
			intervals_Statut = 1;
			for (int i = 0; i < int.Parse(textInputB1_WP_HIIT.text); i++)
			{
				if (pointer < 1000)
				{
					// The limit of 998 keeps both writes of the pair within index 999.
					for (int i2 = 0; i2 < int.Parse(textInputR1_WP_HIIT.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_WP_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW1_WP_HIIT.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_WP_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW2_WP_HIIT.text);
						pointer++;
					}
					// The closing step of the block; the pointer moves after the if block.
					time_intervals[pointer] = int.Parse(textInputT3_WP_HIIT.text);
					watts_intervals[pointer] = int.Parse(textInputW3_WP_HIIT.text);

				}
				pointer++;
			}
		}
		// The Exo row continues from where the WP row stopped.
		if (b2 == 1 && r2 == 1 && t4 == 1 && w4 == 1 && t5 == 1 && w5 == 1 && t6 == 1 && w6 == 1)
		{
			intervals_Statut = 1;
			for (int i = 0; i < int.Parse(textInputB1_Exo_HIIT.text); i++)
			{
				if (pointer < 1000)
				{
					for (int i2 = 0; i2 < int.Parse(textInputR1_Exo_HIIT.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_Exo_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW1_Exo_HIIT.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_Exo_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW2_Exo_HIIT.text);
						pointer++;
					}
					time_intervals[pointer] = int.Parse(textInputT3_Exo_HIIT.text);
					watts_intervals[pointer] = int.Parse(textInputW3_Exo_HIIT.text);

				}
				pointer++;
			}
		}
		// The Recov row is added last.
		if (b3 == 1 && r3 == 1 && t7 == 1 && w7 == 1 && t8 == 1 && w8 == 1 && t9 == 1 && w9 == 1)
		{
			intervals_Statut = 1;
			for (int i = 0; i < int.Parse(textInputB1_Recov_HIIT.text); i++)
			{
				if (pointer < 1000)
				{
					for (int i2 = 0; i2 < int.Parse(textInputR1_Recov_HIIT.text) && pointer < 998; i2++)
					{
						time_intervals[pointer] = int.Parse(textInputT1_Recov_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW1_Recov_HIIT.text);
						pointer++;
						time_intervals[pointer] = int.Parse(textInputT2_Recov_HIIT.text);
						watts_intervals[pointer] = int.Parse(textInputW2_Recov_HIIT.text);
						pointer++;
					}
					time_intervals[pointer] = int.Parse(textInputT3_Recov_HIIT.text);
					watts_intervals[pointer] = int.Parse(textInputW3_Recov_HIIT.text);

				}
				pointer++;
			}
		}

		// A sum of 10 or more means at least one field in the row got flag 10.
		if (b1 + r1 + t1 + w1 + t2 + w2 + t3 + w3 >= 10)
		{
			Debug.Log("Erreur ligne 1");
			// The last faulty row decides the status number, but the message lists them all.
			intervals_Statut = -1;
			Debuerror = Debuerror + "- 1 ";
		}
		if (b2 + r2 + t4 + w4 + t5 + w5 + t6 + w6 >= 10)
		{
			Debug.Log("Erreur ligne 2");
			intervals_Statut = -2;
			Debuerror = Debuerror + "- 2 ";
		}
		if (b3 + r3 + t7 + w7 + t8 + w8 + t9 + w9 >= 10)
		{
			Debug.Log("Erreur ligne 3");
			intervals_Statut = -3;
			Debuerror = Debuerror + "- 3 ";
		}
		// Status 0 or 1 starts the HIIT mode with the steps already written to the arrays.
		if (intervals_Statut >= 0)
		{
			Intervals_Error_HIIT.text = "";
			Waitingtimebeforestart = 0;
			Type_intervals = 8;
			statut_intervals = true;
			Toggle_Interval.isOn = true;
			menu_intervals_HIIT.SetActive(false);
		}
		// The HIIT menu stays open with the row list, so the user can correct the fields.
		if (intervals_Statut < 0)
		{
			Intervals_Error_HIIT.text = Debuerror;
			Debug.Log("Des erreurs sur des lignes");
		}
	}

	/// <summary>
	/// Goes back from the GIMENEZ form to the preset choice menu.
	/// </summary>
	public void Button_back_GIMENEZ()
	{
		menu_intervals_GIMENEZ.SetActive(false);
		menu_intervals_Choix.SetActive(true);
	}

	/// <summary>
	/// Opens the GIMENEZ form and fills in presets when its WP B1 field still reads "0".
	/// </summary>
	public void Button_GIMENEZ()
	{
		menu_intervals_Choix.SetActive(false);
		menu_intervals_GIMENEZ.SetActive(true);
		if (textInputB1_WP_GIMENEZ.text == "0")
		{
			// The WP row is the same as the HIIT preset: 1 block of 3 × (300 s, 300 s) and then 60
			// s, with power at 62%, 75% and 56% of FTP.
			textInputB1_WP_GIMENEZ.text = "1";
			textInputR1_WP_GIMENEZ.text = "3";
			textInputT1_WP_GIMENEZ.text = "300";
			textInputW1_WP_GIMENEZ.text = (62 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_WP_GIMENEZ.text = "300";
			textInputW2_WP_GIMENEZ.text = (75 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_WP_GIMENEZ.text = "60";
			textInputW3_WP_GIMENEZ.text = (56 * Compte.MCompte.FTP / 100).ToString();

			// Exo preset: 1 block of 9 × (60 s at 127%, 240 s at 88%) and then 120 s at 50%, which
			// makes 19 steps. With an FTP of 200 the powers are 254, 176 and 100.
			textInputB1_Exo_GIMENEZ.text = "1";
			textInputR1_Exo_GIMENEZ.text = "9";
			textInputT1_Exo_GIMENEZ.text = "60";
			textInputW1_Exo_GIMENEZ.text = (127 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_Exo_GIMENEZ.text = "240";
			textInputW2_Exo_GIMENEZ.text = (88 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_Exo_GIMENEZ.text = "120";
			textInputW3_Exo_GIMENEZ.text = (50 * Compte.MCompte.FTP / 100).ToString();

			// The Recov row is the same as the HIIT preset: 1 block of 2 × (300 s, 300 s) and then
			// 60 s, at 45%, 55% and 45% of FTP.
			textInputB1_Recov_GIMENEZ.text = "1";
			textInputR1_Recov_GIMENEZ.text = "2";
			textInputT1_Recov_GIMENEZ.text = "300";
			textInputW1_Recov_GIMENEZ.text = (45 * Compte.MCompte.FTP / 100).ToString();
			textInputT2_Recov_GIMENEZ.text = "300";
			textInputW2_Recov_GIMENEZ.text = (55 * Compte.MCompte.FTP / 100).ToString();
			textInputT3_Recov_GIMENEZ.text = "60";
			textInputW3_Recov_GIMENEZ.text = (45 * Compte.MCompte.FTP / 100).ToString();
		}
	}
}
