/*
 * Runs the AI side of group riding: riders drop out of the peloton's pace-making rotation,
 * breakaway groups split or merge by how far apart their riders' waypoints are, the front
 * breakaway rider hands over the relay, and the follow cars are shown or hidden. Riders are looked
 * up in List_Data_Bots_Peloton by bot ID. The peloton rotation is held in List_Group_Relai_Peloton
 * and breakaway membership in List_Group_Echapes. After each membership change, ID_RELAI is
 * renumbered from 1 in list order, TIMING_RELAI is usually reset, and MAJ_WPT_INDEX_GRP is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public partial class Detail_Career_Step5 : MonoBehaviour
{
	/// <summary>
	/// Tests bot i against a chain of stop rules, each logged with its own AR code. The first rule
	/// that matches takes the bot out of the peloton rotation and renumbers the riders that remain.
	/// </summary>
	private void Enlever_Bot_Relai(int i)
	{
		// With only one entry left, the rotation is never emptied and nothing is checked.
		if (List_Group_Relai_Peloton.Count > 1)
		{
			// index counts entries until the loop breaks; the break comes before index++, so after
			// a stop it is the position of bot i's entry for RemoveAt.
			int index = 0;
			int stopRelai = 0;
			int hasBreakaway = 0;
			if (List_Group_Echapes.Count > 0)
			{
				hasBreakaway = 1;
			}
			foreach (Relai_Peloton relai in List_Group_Relai_Peloton)
			{
				if (relai.ID_BOT == i)
				{
					// Rules AR(0) to AR(4) apply to every bot except IDs 90 to 93, which are
					// instead governed by consigne_team_ht further down.
					if (i != 90 && i != 91 && i != 92 && i != 93)
					{
						if (List_Data_Bots_Peloton[i].Niveau_Lactique <= 25f || List_Data_Bots_Peloton[i].Forme_Jour <= 25f)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(0) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
						if (List_Data_Bots_Peloton[i].NB_ECHAPPE_TEAM > 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY != 1)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(1) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
						// On a Type_Etape 2 stage, a rider who is pulling stops when there is no
						// breakaway and his team has no sprinter.
						if (Type_Etape == 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && hasBreakaway == 0 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 0)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(2) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
						// Fires once more than half of Distance_Off is covered: with Distance_Off
						// 100 and distance 60, 100 − 60 = 40 < 50, so he stops.
						if (Type_Etape == 2 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).A_SPRINTEUR == 0 && Distance_Off - List_Data_Bots_Peloton[i].distance < Distance_Off / 2d && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY != 1)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(3) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
						// A pulling rider of the jersey team stops when the bot at numeroLeader
						// shows the placement "Bot lâché".
						if (List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY == 1 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && List_Data_Bots_Peloton[numeroLeader].placement_graphique == "Bot lâché")
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(4) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
					}
					if (i == 90 || i == 91 || i == 92 || i == 93)
					{
						// Under consigne_team_ht −1, any of bots 90 to 93 that is pulling stops at
						// once.
						if (consigne_team_ht == -1)
						{
							if (List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1)
							{
								stopRelai = 1;
								Debug.Log(string.Concat("AR(5) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
								Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
								break;
							}
						}
						if (consigne_team_ht >= 0 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && List_Data_Bots_Peloton[i].Forme_Jour <= 25f || List_Data_Bots_Peloton[i].Niveau_Lactique <= 25f)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(6) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
					}
					// AR(7): when the general classification leader is pulling, he stops unless a
					// successful attacker is a threat to him.
					if (List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && List_Data_Bots_Peloton[i].ClassementG == 1)
					{
						int threat = 0;
						for (int j = 0; j < nb_bots_peloton; j++)
						{
							// Counts as a threat when the timing gap exceeds 20% of that rider's
							// T_Coureur minus floatab[0]; for example, 100 − 0 gives a limit of
							// 20.
							if (List_Data_Bots_Peloton[j].Attaque_Reussie == 1 && Comparaison_Timing_Entre_2_Cyclistes(j, numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[j] - floatab[0]) * 0.2)
							{
								threat = 1;
								break;
							}
						}
						if (Detail_Career_Step5.Statut_Cyclist_HT == 3 && Comparaison_Timing_Entre_Bot_HT(numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[94] - floatab[0]) * 0.2)
						{
							threat = 1;
							break;
						}
						if (threat == 0)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(7) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " le maillot jaune arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
					}
					// AR(8): outside Type_Etape 4, with consigne_team_ht −1, the jersey team keeps
					// pulling only while some rider is a danger.
					if (Type_Etape != 4 && List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton == 1 && List_Data_TEAMS.Find((Data_Teams x) => x.ID == List_Data_Bots_Peloton[i].ID_TEAM).JERSEY == 1 && consigne_team_ht == -1)
					{
						int danger = 0;
						for (int k = 0; k < nb_bots_peloton; k++)
						{
							// Statut 1 riders count as a danger within 30 of floatab[0]. Statut 3
							// riders count when their gap passes 30% of the same difference, a
							// wider margin than the 20% used in AR(7).
							if (List_Data_Bots_Peloton[k].Statut == 1 && Menu_Connexion_MT_Career.T_Coureur[k] - floatab[0] < 30f)
							{
								danger = 1;
							}
							if (List_Data_Bots_Peloton[k].Statut == 3 && Comparaison_Timing_Entre_2_Cyclistes(k, numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[k] - floatab[0]) * 0.3)
							{
								danger = 1;
							}
						}
						if (Detail_Career_Step5.Statut_Cyclist_HT == 3 && Comparaison_Timing_Entre_Bot_HT(numeroLeader) > (Menu_Connexion_MT_Career.T_Coureur[94] - floatab[0]) * 0.3)
						{
							danger = 1;
						}
						if (danger == 0)
						{
							stopRelai = 1;
							Debug.Log(string.Concat("AR(8) ", (List_Data_Bots_Peloton[i].ID - 1).ToString(), " - ", List_Data_Bots_Peloton[i].Name, " arrête de rouler!"));
							Add_Annonce(string.Concat(List_Data_Bots_Peloton[i].Name, " stop riding (pack) - Team: ", List_Data_Bots_Peloton[i].Team_Name));
							break;
						}
					}
				}
				index++;
			}
			// The bot is released and repositioned, and the waypoint indexes are refreshed, before
			// its entry is removed by position.
			if (stopRelai == 1)
			{
				List_Data_Bots_Peloton[i].Doit_Prendre_Relais_Peloton = 0;
				Recupere_Place_Peloton(i);
				MAJ_WPT_INDEX_GRP();
				List_Group_Relai_Peloton.RemoveAt(index);
				int rank = 1;
				// Renumbers the remaining riders 1, 2, 3… in list order and restarts their relay
				// timers.
				foreach (Relai_Peloton remaining in List_Group_Relai_Peloton)
				{
					List_Group_Relai_Peloton.Find((Relai_Peloton x) => x.ID_BOT == remaining.ID_BOT).ID_RELAI = rank;
					rank++;
					List_Group_Relai_Peloton.Find((Relai_Peloton x) => x.ID_BOT == remaining.ID_BOT).TIMING_RELAI = 0;
				}
			}
		}
	}

	/// <summary>
	/// Moves a breakaway rider into a new group of his own when he is more than 8 waypoints from
	/// some group mate and within 8 of none.
	/// </summary>
	private void Fission_Groupes()
	{
		foreach (Group_Echap item in List_Group_Echapes)
		{
			int farApart = 0;
			int closeBy = 0;
			foreach (Group_Echap other in List_Group_Echapes)
			{
				// Only entries with the same ID_GROUP are compared, and the entry itself is skipped.
				if (item.ID_GROUP != other.ID_GROUP || item.ID_BOT == other.ID_BOT)
				{
					continue;
				}
				// Both comparisons run when the waypoints are equal. For item at 20 with mates at
				// 10 and 11 (gaps 10 and 9), only farApart is set, so item splits off; a mate at
				// 14 would set closeBy and keep him.
				if (List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex >= List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex)
				{
					if (List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex > 8)
					{
						farApart = 1;
					}
					if (List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex <= 8)
					{
						closeBy = 1;
					}
				}
				if (List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex < List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex)
				{
					continue;
				}
				if (List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex > 8)
				{
					farApart = 1;
				}
				if (List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex <= 8)
				{
					closeBy = 1;
				}
			}
			// The split code is only reached when the rider is far from a group mate and close to
			// none of them.
			if (farApart != 1 || closeBy != 0)
			{
				continue;
			}
			Debug.Log(string.Concat("Fission groupe : ", item.ID_BOT.ToString()));
			// Finds the first entry sharing item's group, so oldGroup is item's group ID before
			// the move.
			int oldGroup = List_Group_Echapes.Find((Group_Echap x) => x.ID_GROUP == item.ID_GROUP).ID_GROUP;
			NB_GROUP++;
			// NB_GROUP is incremented first, so each split takes a group ID not handed out before
			// by this counter.
			List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).ID_GROUP = NB_GROUP;
			foreach (Group_Echap member in List_Group_Echapes)
			{
				// NB_BOTS is recounted for every entry, because both the old group and the new one
				// changed size.
				List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT).NB_BOTS = List_Group_Echapes.Count((Group_Echap x) => x.ID_GROUP == member.ID_GROUP);
			}
			// A rider left alone leads his own group at relay 1 with a fresh timer.
			if (List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).NB_BOTS == 1)
			{
				Group_Echap single = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT);
				single.ID_RELAI = 1;
				single.TIMING_RELAI = 0;
			}
			int rank = 1;
			// The riders left in the old group close the gap in relay order, numbered 1 upward.
			foreach (Group_Echap member in List_Group_Echapes)
			{
				if (member.ID_GROUP != oldGroup)
				{
					continue;
				}
				Group_Echap relay = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
				relay.ID_RELAI = rank;
				rank++;
				Group_Echap relayTiming = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
				relayTiming.TIMING_RELAI = 0;
			}
		}
		MAJ_WPT_INDEX_GRP();
	}

	/// <summary>
	/// Merges breakaway groups whose riders come within 7 waypoints of each other. Item's whole
	/// group is moved into other's group ID, whichever of the two is ahead.
	/// </summary>
	private void Fusion_Groupes()
	{
		foreach (Group_Echap item in List_Group_Echapes)
		{
			foreach (Group_Echap other in List_Group_Echapes)
			{
				// Item is at or ahead of other: item at 15 and other at 10 differ by 5 ≤ 7, so
				// they merge.
				if (List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex >= List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex && List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex <= 7 && item.ID_GROUP != other.ID_GROUP)
				{
					// Every entry with item's group ID is moved into other's group.
					int fromGroup = item.ID_GROUP;
					List_Group_Echapes.FindAll((Group_Echap x) => x.ID_GROUP == fromGroup).ForEach((Group_Echap x) => x.ID_GROUP = other.ID_GROUP);
					foreach (Group_Echap member in List_Group_Echapes)
					{
						List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT).NB_BOTS = List_Group_Echapes.Count((Group_Echap x) => x.ID_GROUP == member.ID_GROUP);
					}
					int rank = 1;
					foreach (Group_Echap member in List_Group_Echapes)
					{
						// Item's ID_GROUP is already other's ID here, so this renumbers the whole
						// merged group.
						if (member.ID_GROUP != item.ID_GROUP)
						{
							continue;
						}
						Group_Echap relay = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
						relay.ID_RELAI = rank;
						rank++;
						Group_Echap relayTiming = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
						relayTiming.TIMING_RELAI = 0;
					}
				}
				// Covers other being at or ahead of item. If the first branch just merged them,
				// the groups now match and this branch is skipped.
				if (List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex < List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex || List_Data_Bots_Peloton[other.ID_BOT].waypoinIndex - List_Data_Bots_Peloton[item.ID_BOT].waypoinIndex > 7 || item.ID_GROUP == other.ID_GROUP)
				{
					continue;
				}
				int fromGroupBehind = item.ID_GROUP;
				List_Group_Echapes.FindAll((Group_Echap x) => x.ID_GROUP == fromGroupBehind).ForEach((Group_Echap x) => x.ID_GROUP = other.ID_GROUP);
				foreach (Group_Echap member in List_Group_Echapes)
				{
					List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT).NB_BOTS = List_Group_Echapes.Count((Group_Echap x) => x.ID_GROUP == member.ID_GROUP);
				}
				int rankBehind = 1;
				foreach (Group_Echap member in List_Group_Echapes)
				{
					if (member.ID_GROUP != item.ID_GROUP)
					{
						continue;
					}
					Group_Echap relay = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
					relay.ID_RELAI = rankBehind;
					rankBehind++;
					Group_Echap relayTiming = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
					relayTiming.TIMING_RELAI = 0;
				}
			}
		}
		// If two riders in one group end up with the same relay number, the whole group is
		// renumbered in list order; timers are left as they are.
		foreach (Group_Echap first in List_Group_Echapes)
		{
			foreach (Group_Echap second in List_Group_Echapes)
			{
				if (first.ID_GROUP != second.ID_GROUP || first.ID_BOT == second.ID_BOT || first.ID_RELAI != second.ID_RELAI)
				{
					continue;
				}
				int rank = 1;
				foreach (Group_Echap member in List_Group_Echapes)
				{
					if (member.ID_GROUP != first.ID_GROUP)
					{
						continue;
					}
					Group_Echap relay = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == member.ID_BOT);
					relay.ID_RELAI = rank;
					rank++;
				}
			}
		}
		MAJ_WPT_INDEX_GRP();
	}

	/// <summary>
	/// Advances the relay timer for bot i while he is a successful attacker (Statut 3) at relay 1
	/// of a breakaway. After more than 30 calls, his group rotates.
	/// </summary>
	private void Gestion_Timing_Relai(int i)
	{
		if (List_Group_Echapes.Count <= 0 || List_Data_Bots_Peloton[i].Attaque_Reussie != 1 || List_Data_Bots_Peloton[i].Statut != 3 || List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).ID_RELAI != 1)
		{
			return;
		}
		Group_Echap leader = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i);
		leader.TIMING_RELAI++;
		// A rider with PREND_RELAI 0 gets a timer of 31, so he hands over on this same call
		// instead of pulling for a turn.
		if (List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).PREND_RELAI == 0)
		{
			List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).TIMING_RELAI = 31;
		}
		// The timer runs 1, 2 … 31; only at 31 does the rotation below run.
		if (List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).TIMING_RELAI <= 30)
		{
			return;
		}
		List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).TIMING_RELAI = 0;
		foreach (Group_Echap item in List_Group_Echapes)
		{
			if (item.ID_GROUP != List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == i).ID_GROUP)
			{
				continue;
			}
			// The rider at relay 1 goes to the back (ID_RELAI = NB_BOTS) and everyone else moves
			// up one: relays 1, 2, 3 become 3, 1, 2.
			if (List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).ID_RELAI - 1 <= 0)
			{
				// If bot i's Forme_Jour is 20 or less, PREND_RELAI is cleared, so his later turns
				// at the front end immediately.
				if (List_Data_Bots_Peloton[i].Forme_Jour <= 20f)
				{
					List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).PREND_RELAI = 0;
				}
				List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).ID_RELAI = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).NB_BOTS;
				List_Data_Bots_Peloton[i].newoffset = 0.4f;
			}
			else
			{
				List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).ID_RELAI = List_Group_Echapes.Find((Group_Echap x) => x.ID_BOT == item.ID_BOT).ID_RELAI - 1;
			}
		}
	}

	/// <summary>
	/// From timer_game 20 onward, each call activates the DS car and all 18 team cars and sets
	/// Aff_voit, which Afficher_cacher_Voitures waits for.
	/// </summary>
	private void Affichage_Voitures()
	{
		if (Timer_Game.timer_game >= 20f)
		{
			Voiture_DS_1.SetActive(true);
			Car_Team_1.SetActive(true);
			Car_Team_2.SetActive(true);
			Car_Team_3.SetActive(true);
			Car_Team_4.SetActive(true);
			Car_Team_5.SetActive(true);
			Car_Team_6.SetActive(true);
			Car_Team_7.SetActive(true);
			Car_Team_8.SetActive(true);
			Car_Team_9.SetActive(true);
			Car_Team_10.SetActive(true);
			Car_Team_11.SetActive(true);
			Car_Team_12.SetActive(true);
			Car_Team_13.SetActive(true);
			Car_Team_14.SetActive(true);
			Car_Team_15.SetActive(true);
			Car_Team_16.SetActive(true);
			Car_Team_17.SetActive(true);
			Car_Team_18.SetActive(true);
			Aff_voit = 1;
		}
	}

	/// <summary>
	/// Once Affichage_Voitures has shown them, the DS car and the team cars follow the peloton. While
	/// the rider is behind the DS car, the first of them, they are hidden so he does not ride
	/// through them; they are shown again once he is back in front of it.
	/// </summary>
	private void Afficher_cacher_Voitures()
	{
		if (Aff_voit == 1)
		{
			int cacher = (waypoinIndex_Cyclist < Vehicule_DS_1.waypoinIndex) ? 1 : 0;
			// cacher_voiture keeps the last applied state, so SetActive runs only on a change. For
			// example, a rider at waypoint 40 with the DS car at 42 gets 1, and the cars are
			// hidden once.
			if (cacher != cacher_voiture)
			{
				cacher_voiture = cacher;
				GameObject[] voitures = { Voiture_DS_1, Car_Team_1, Car_Team_2, Car_Team_3, Car_Team_4, Car_Team_5, Car_Team_6, Car_Team_7, Car_Team_8, Car_Team_9, Car_Team_10, Car_Team_11, Car_Team_12, Car_Team_13, Car_Team_14, Car_Team_15, Car_Team_16, Car_Team_17, Car_Team_18 };
				foreach (GameObject voiture in voitures)
				{
					voiture.SetActive(cacher == 0);
				}
			}
		}
	}
}
