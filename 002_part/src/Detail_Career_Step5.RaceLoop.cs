/*
 * Runs the race as a coroutine loop that repeats every timeToWait seconds of scaled game time,
 * reading the trainer, heart-rate and cadence sensors through ANTConnectionManager. Each pass
 * moves the rider, sets the pace of the first nb_bots_peloton bots and refreshes the HUD. A second
 * block runs only when Timer_Game reaches a new whole second, and it drives the slower logic:
 * relays, groups, fatigue, scenery, signs, the profile graph and the finish countdown. State is
 * kept mostly in static fields of Detail_Career_Step5 that the class's other methods share. In
 * Classement_Etape, index 94 is the rider and 0 to 93 are bots. The remaining methods build the
 * announcements, the FTP colour, the team-mates' HUD, the sprint and climb podiums, and the time
 * gaps between groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Detail_Career_Step5 : MonoBehaviour
{
	/// <summary>
	/// Main loop. It never leaves the while loop, so it runs until the coroutine is stopped. Race
	/// logic waits for CountDownStart.start_game, but the HUD below it is updated on every pass
	/// from the start.
	/// </summary>
	private IEnumerator WaitOneFrame(float timeToWait)
	{
		while (true)
		{
			// The panel is hidden on every pass in a one-stage race, which matches the rule in
			// Affichage_Green_Pd_Info.
			if (Menu_Connexion_MT_Career.NB_STEP == 1)
			{
				this.Container_Info_PD_Green_Jersey.SetActive(false);
			}
			this.Hour_Text.text = DateTime.UtcNow.ToLocalTime().ToString("HH:mm");
			// TimeScale is applied again on each pass, so a value set by SetTimeScaleAfterDelay
			// takes effect on the next pass.
			Time.timeScale = (float)this.TimeScale;
			if (CountDownStart.start_game != 0)
			{
				// After the rider crosses the finish line, the trainer no longer drives the speed.
				// The speed drops by 0.5 each pass down to 0, so 30 km/h takes 60 passes to reach
				// zero.
				if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 1)
				{
					if (Detail_Career_Step5.Vitesse_Cyclist > 0f)
					{
						Detail_Career_Step5.Vitesse_Cyclist -= 0.5f;
					}
					if (Detail_Career_Step5.Vitesse_Cyclist <= 0f)
					{
						Detail_Career_Step5.Vitesse_Cyclist = 0f;
					}
					// Course_Terminee_Cyclist latches, so the rider's finish time is written only
					// once.
					if (Detail_Career_Step5.Course_Terminee_Cyclist == 0)
					{
						Detail_Career_Step5.Classement_Etape[94] = Timer_Game.timer_game;
						Detail_Career_Step5.Course_Terminee_Cyclist = 1;
						// If any of bots 0 to 93 has no finish time yet, the race is sped up after
						// a delay. The break means the coroutine is started only once.
						for (int i = 0; i < 94; i++)
						{
							if (Detail_Career_Step5.Classement_Etape[i] == 0f)
							{
								base.StartCoroutine(this.SetTimeScaleAfterDelay(3f));
								break;
							}
						}
					}
				}
				else
				{
					// The draft bonus is updated first because it is added to the trainer speed
					// just below.
					this.Ajustement_valeur_aspiration();
					if (ANTConnectionManager.Instance.fec.speed > 0f)
					{
						// A trainer speed of zero gives exactly zero, so no draft bonus is added
						// while the rider is stopped.
						Detail_Career_Step5.Vitesse_Cyclist = ANTConnectionManager.Instance.fec.speed + this.aide_aspiration;
					}
					else
					{
						Detail_Career_Step5.Vitesse_Cyclist = 0f;
					}
					// The slope sent to the trainer is capped at 16 percent. Descents, which have
					// negative values, pass through unchanged.
					if (Detail_Career_Step5.pourcent[Detail_Career_Step5.num_segment_Cyclist] <= 16.0)
					{
						ANTConnectionManager.Instance.fec.SetTrainerSlope(Detail_Career_Step5.pourcent[Detail_Career_Step5.num_segment_Cyclist]);
					}
					else
					{
						ANTConnectionManager.Instance.fec.SetTrainerSlope(16.0);
					}
				}
				// The rider's status and team state are updated before the bot loop reads them.
				this.Detection_HT_Statut();
				this.Test_Team_Roule_Cyclist();
				int num;
				// j = num + 1 steps through each bot in turn, exactly like j++.
				for (int j = 0; j < this.nb_bots_peloton; j = num + 1)
				{
					this.FTP_Calc(j);
					// Pace logic runs only for bots that have passed the start line and not yet
					// the finish. A bot that has not started is held at speed 2.
					if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Ligne_D_Passee != 1 || Detail_Career_Step5.List_Data_Bots_Peloton[j].Ligne_F_Passee != 0)
					{
						if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Ligne_F_Passee == 0)
						{
							Detail_Career_Step5.List_Data_Bots_Peloton[j].speed = 2f;
						}
					}
					else
					{
						// In the relay group, the member with ID_RELAI 1 gets placement 1 and its
						// offset reset to 0, and every other member gets placement 2. Bots outside
						// the group keep their current placement.
						if (Detail_Career_Step5.List_Group_Relai_Peloton.Find((Relai_Peloton x) => x.ID_BOT == j) != null)
						{
							if (Detail_Career_Step5.List_Group_Relai_Peloton.Find((Relai_Peloton x) => x.ID_BOT == j).ID_RELAI != 1)
							{
								Detail_Career_Step5.List_Data_Bots_Peloton[j].placement_peloton = 2f;
							}
							if (Detail_Career_Step5.List_Group_Relai_Peloton.Find((Relai_Peloton x) => x.ID_BOT == j).ID_RELAI == 1)
							{
								Detail_Career_Step5.List_Data_Bots_Peloton[j].placement_peloton = 1f;
								Detail_Career_Step5.List_Data_Bots_Peloton[j].newoffset = 0f;
							}
						}
						// A placement 1 bot sets its pace against the rider. Sprinting bots skip
						// this and use Placement_Peloton instead.
						if (Detail_Career_Step5.List_Data_Bots_Peloton[j].placement_peloton == 1f)
						{
							if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Dothesprint == 0)
							{
								// When the rider is behind this bot, the bot rides its normal
								// pace.
								if (Detail_Career_Step5.waypoinIndex_Cyclist < Detail_Career_Step5.List_Data_Bots_Peloton[j].waypoinIndex)
								{
									this.Ajustement_Vitesse_Peloton(j);
								}
								// avance_max_suivi is how many waypoints the rider may lead a bot before the
								// bot stops tracking them: 3 when Statut_Cyclist_HT is 3,
								// otherwise 10.
								int avance_max_suivi = 0;
								if (Detail_Career_Step5.Statut_Cyclist_HT == 3)
								{
									avance_max_suivi = 3;
								}
								else
								{
									avance_max_suivi = 10;
								}
								if (Detail_Career_Step5.waypoinIndex_Cyclist >= Detail_Career_Step5.List_Data_Bots_Peloton[j].waypoinIndex)
								{
									// The bot follows the rider's pace only if the rider is below
									// 130 percent of FTP and within avance_max_suivi waypoints. Integer maths:
									// with ftp_partie 250, the limit is 325 W. Outside these
									// limits the bot rides its own pace.
									if ((int)ANTConnectionManager.Instance.fec.instantaneousPower < 130 * Detail_Career_Step5.ftp_partie / 100 && Detail_Career_Step5.waypoinIndex_Cyclist - Detail_Career_Step5.List_Data_Bots_Peloton[j].waypoinIndex <= avance_max_suivi)
									{
										// On flat or climbing segments, the power the rider's
										// speed would need on the bot's segment is compared with
										// the bot's allowance, Z_Bots percent of FTP_CALC. With
										// FTP_CALC 300 and Z_Bots 90 the allowance is 270 W:
										// within it the bot keeps normal pace, beyond it the HT
										// variant is used.
										if (Detail_Career_Step5.pourcent[Detail_Career_Step5.List_Data_Bots_Peloton[j].num_segment] >= 0.0)
										{
											if ((float)Power.Calcul_Puissance(Detail_Career_Step5.pourcent[Detail_Career_Step5.List_Data_Bots_Peloton[j].num_segment], Detail_Career_Step5.Vitesse_Cyclist) <= Detail_Career_Step5.List_Data_Bots_Peloton[j].Z_Bots * Detail_Career_Step5.List_Data_Bots_Peloton[j].FTP_CALC / 100f)
											{
												this.Ajustement_Vitesse_Peloton(j);
											}
											else
											{
												this.Ajustement_Vitesse_Peloton_HT(j);
											}
										}
										else
										{
											// On descents, the bot's speed is converted from m/s
											// to km/h with 3.6 so it can be compared with
											// Vitesse_Cyclist. The HT variant is used when the
											// rider matches the natural descent speed or is faster
											// than the bot.
											float vitesse_naturelle_descente = this.Calculer_Vitesse_Naturelle_Descentes(j);
											float vitesse_bot_kmh = Detail_Career_Step5.List_Data_Bots_Peloton[j].speed * 3.6f;
											if (Detail_Career_Step5.Vitesse_Cyclist >= vitesse_naturelle_descente || Detail_Career_Step5.Vitesse_Cyclist > vitesse_bot_kmh)
											{
												this.Ajustement_Vitesse_Peloton_HT(j);
											}
											else
											{
												this.Ajustement_Vitesse_Peloton(j);
											}
										}
									}
									else
									{
										this.Ajustement_Vitesse_Peloton(j);
									}
								}
							}
							if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Dothesprint == 1 || Detail_Career_Step5.List_Data_Bots_Peloton[j].Dothesprint == 2)
							{
								this.Placement_Peloton(j);
							}
						}
						else
						{
							// Bots without placement 1 either hold their place in the pack (Statut
							// 0) or ride in front of the rider (Statut 5).
							if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Statut == 0)
							{
								this.Placement_Peloton(j);
							}
							if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Statut == 5)
							{
								this.Rouler_Devant_HT(j);
							}
						}
						this.Gestion_Aspiration(j);
						// Bots attack only after the first 60 seconds, and never while they are on
						// peloton relay duty.
						if ((int)Timer_Game.timer_game > 60 && Detail_Career_Step5.List_Data_Bots_Peloton[j].Doit_Prendre_Relais_Peloton != 1)
						{
							this.Attaque_des_bots(j);
						}
					}
					// A finished bot slows by 0.5 per pass down to 0. Its finish time is written
					// only if its slot is still 0.
					if (Detail_Career_Step5.List_Data_Bots_Peloton[j].Ligne_F_Passee == 1)
					{
						if (Detail_Career_Step5.List_Data_Bots_Peloton[j].speed > 0f)
						{
							Detail_Career_Step5.List_Data_Bots_Peloton[j].speed = Detail_Career_Step5.List_Data_Bots_Peloton[j].speed - 0.5f;
						}
						if (Detail_Career_Step5.List_Data_Bots_Peloton[j].speed <= 0f)
						{
							Detail_Career_Step5.List_Data_Bots_Peloton[j].speed = 0f;
						}
						if (Detail_Career_Step5.Classement_Etape[j] == 0f)
						{
							Detail_Career_Step5.Classement_Etape[j] = Timer_Game.timer_game;
						}
					}
					num = j;
				}
				// The int casts make this run once per new whole second. With an old value of 11.9
				// and a new one of 12.3, 12 > 11 is true. The unrounded time is then stored.
				if ((int)Timer_Game.timer_game > (int)this.Old_Timer_game)
				{
					this.Old_Timer_game = Timer_Game.timer_game;
					this.Timer_save_Strava_file += 1f;
					// The counter rises by 1 each second, so the activity file is saved every 5
					// seconds.
					if (this.Timer_save_Strava_file == 5f)
					{
						this.Save_Strava_File();
						this.Timer_save_Strava_file = 0f;
					}
					for (int k = 0; k < this.nb_bots_peloton; k++)
					{
						this.Get_Distance_Parcourue_Preums(k);
						this.Gestion_Timing_Relai(k);
						this.Gestion_Timing_Relai_Peloton(k);
						this.Gestion_Peloton(k);
						this.Gestion_Infos(k);
						this.Set_Power_Moy(k);
						this.Set_Power_Inst(k);
						this.Set_Prct_PMA(k);
						this.Set_Prct_FTP(k);
						this.Get_Zone_FTP(k);
						this.Get_Gain_Aspiration(k);
						this.Gestion_Lactique(k);
						this.Gestion_Forme(k);
						this.Gestion_FTP(k);
						this.Ajustement_Offset(k);
						// Only peloton bots that are not on relay duty and have not finished look
						// for a better place.
						if (Detail_Career_Step5.List_Data_Bots_Peloton[k].Est_DS_Peloton == 1 && Detail_Career_Step5.List_Data_Bots_Peloton[k].Doit_Prendre_Relais_Peloton == 0 && Detail_Career_Step5.List_Data_Bots_Peloton[k].Ligne_F_Passee == 0)
						{
							this.Meilleure_Place_Peloton(k);
						}
						// Strategy changes and relay removal stop once a bot has finished.
						if (Detail_Career_Step5.List_Data_Bots_Peloton[k].Ligne_F_Passee == 0)
						{
							this.Chgt_strategie(k);
							this.Enlever_Bot_Relai(k);
						}
					}
					// The 60-second threshold is the same one used for bot attacks.
					if ((int)Timer_Game.timer_game > 60)
					{
						this.Strategie_Coureur();
					}
					this.MAJ_Info_Bots_HT();
					this.Afficher_cacher_Voitures();
					this.Fission_Groupes();
					this.Fusion_Groupes();
					this.Check_Afficher_Classement_Mountain_Sprint();
					this.Test_Aspiration();
					this.Get_Vitesse_Aspiration_HT();
					this.Appliquer_Consigne_HT();
					this.Affichage_Green_Pd_Info();
					this.Detection_min_max_waypoints();
					this.Decompte_Timing_Arret_Pedalage_HT();
					if (this.arret_creation_route == 0)
					{
						this.Creation_Waypoint();
						this.Detruire_waypoint();
					}
					if (this.Aff_voit == 0)
					{
						this.Affichage_Voitures();
					}
					this.Addpoints();
					// Sensor data is recorded only until the rider finishes, so the averages
					// freeze at the line.
					if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 0)
					{
						this.CP();
					}
					if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 0)
					{
						Detail_Career_Step5.HRmoy.Add((int)ANTConnectionManager.Instance.hr.heartRate);
					}
					if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 0)
					{
						Detail_Career_Step5.CADmoy.Add(ANTConnectionManager.Instance.cad.cadence);
					}
					// Terrain tiles are loaded around the rider's position. For each tile k the
					// callback starts a Creation_Carte coroutine.
					Detail_Career_Step5.Chargement_Cartes_Terrain(Cyclist_Career_Step5.Position_HT, this.Ter, this.Trees, Detail_Career_Step5.Parcours, Detail_Career_Step5.List_Gen_Terrain, Detail_Career_Step5.Copy_Terrain, (int k) => base.StartCoroutine(this.Creation_Carte(k)));
					this.XYtoUTM(Cyclist_Career_Step5.Position_HT.x, Cyclist_Career_Step5.Position_HT.y, Cyclist_Career_Step5.Position_HT.z);
					Detail_Career_Step5.List_Graph.Add((float)ANTConnectionManager.Instance.fec.instantaneousPower);
					this.Affichage_Annonces();
					if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 0)
					{
						this.Affichage_Ecarts_Peloton();
					}
					this.Affichage_Couleur_FTP();
					// Encouragement spots are used in list order, at most one per second. A
					// position of 0 places one 45 points before the end of the course at once. Any
					// other position is placed anticipation_encouragement waypoints before the
					// rider reaches it.
					if (this.prochainEncouragementIndex < Generate_Terrain_Career_Step5.encouragementPositions.Count)
					{
						float position_encouragement = Generate_Terrain_Career_Step5.encouragementPositions[this.prochainEncouragementIndex];
						if (position_encouragement == 0f)
						{
							this.PlacementEncouragements(Detail_Career_Step5.points.Length - 45);
							this.prochainEncouragementIndex++;
						}
						else if (Detail_Career_Step5.waypoinIndex_Cyclist >= position_encouragement - this.anticipation_encouragement)
						{
							this.PlacementEncouragements((int)position_encouragement);
							this.prochainEncouragementIndex++;
						}
					}
					// Signs are placed for the next climb line until the rider is 600 waypoints
					// from it. In the last 600 waypoints before each line no call is made, and
					// after PD3 no climb sign is placed.
					if (Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km - 600f)
					{
						this.PlacementPanneaux_Infos_montagne((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km);
					}
					if (Detail_Career_Step5.waypoinIndex_Cyclist >= Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km && Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km - 600f)
					{
						this.PlacementPanneaux_Infos_montagne((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km);
					}
					if (Detail_Career_Step5.waypoinIndex_Cyclist >= Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km && Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km - 600f)
					{
						this.PlacementPanneaux_Infos_montagne((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km);
					}
					// Sprint lines G1 to G3 use the same 600-waypoint windows as the climb lines
					// above.
					if (Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km - 600f)
					{
						this.PlacementPanneaux_Infos_sprint((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km);
					}
					if (Detail_Career_Step5.waypoinIndex_Cyclist >= Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km && Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km - 600f)
					{
						this.PlacementPanneaux_Infos_sprint((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km);
					}
					if (Detail_Career_Step5.waypoinIndex_Cyclist >= Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km && Detail_Career_Step5.waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km - 600f)
					{
						this.PlacementPanneaux_Infos_sprint((int)Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km);
					}
					// Each scenery set is created on the first second. After that it is moved only
					// at Quality 3 or above, so at lower quality it stays where it was created.
					if (this.init_supporters == 0)
					{
						this.InitialiserSupporters();
						this.init_supporters = 1;
					}
					else if (Compte.MCompte.Quality >= 3f)
					{
						this.DeplacerSupporters();
					}
					if (this.init_bushes == 0)
					{
						this.InitialiserBushes();
						this.init_bushes = 1;
					}
					else if (Compte.MCompte.Quality >= 3f)
					{
						this.DeplacerBushes();
					}
					if (this.init_voituresS == 0)
					{
						this.InitialiserVoituresS();
						this.init_voituresS = 1;
					}
					else if (Compte.MCompte.Quality >= 3f)
					{
						this.DeplacerVoituresS();
					}
					if (this.init_panneaux == 0)
					{
						this.InitialiserPanneaux();
						this.init_panneaux = 1;
					}
					else if (Compte.MCompte.Quality >= 3f)
					{
						this.DeplacerPanneaux();
					}
					if (this.init_panneauxS == 0)
					{
						this.InitialiserPanneauxS();
						this.init_panneauxS = 1;
					}
					else if (Compte.MCompte.Quality >= 3f)
					{
						this.DeplacerPanneauxS();
					}
					// When the rider enters a new segment, the altitude of the segment just left
					// is plotted on series 1. The guard skips segment 0, which has no previous
					// segment.
					if (Detail_Career_Step5.num_segment_Cyclist != this.position_graphe_race_HT)
					{
						if (Detail_Career_Step5.num_segment_Cyclist - 1 >= 0)
						{
							this.ShowPoint(Detail_Career_Step5.num_segment_Cyclist - 1, (float)Detail_Career_Step5.altitude[Detail_Career_Step5.num_segment_Cyclist - 1], 1);
						}
						this.position_graphe_race_HT = Detail_Career_Step5.num_segment_Cyclist;
					}
					// The same plotting for the peloton uses its relay bot, num_bot_relai, on
					// series 2.
					if (Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].num_segment != this.position_graphe_race_PELOTON)
					{
						if (Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].num_segment - 1 >= 0)
						{
							this.ShowPoint(Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].num_segment - 1, (float)Detail_Career_Step5.altitude[Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].num_segment - 1], 2);
						}
						this.position_graphe_race_PELOTON = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai].num_segment;
					}
					// The finish countdown starts only when the rider and all 94 bots have a
					// finish time.
					if (Detail_Career_Step5.Ligne_F_Passee_Climb_Cyclist == 1)
					{
						int tous_classes = 1;
						for (int l = 0; l < 94; l++)
						{
							if (Detail_Career_Step5.Classement_Etape[l] == 0f)
							{
								tous_classes = 0;
							}
						}
						if (tous_classes == 1)
						{
							this.Decompte_Timing_Fin();
						}
					}
				}
			}
			this.Speed_text.text = Detail_Career_Step5.Vitesse_Cyclist.ToString("F1");
			// Distance in metres is shown in kilometres with one decimal.
			this.Distance_text.text = (Detail_Career_Step5.Distance_Parcourue_Cyclist / 1000.0).ToString("F1");
			// The next slope is shown only while at least two more segments exist. Otherwise the
			// last shown value stays.
			if (Detail_Career_Step5.num_segment_Cyclist + 2 < Detail_Career_Step5.pourcent.Length)
			{
				this.Next_Pente_text.text = Detail_Career_Step5.pourcent[Detail_Career_Step5.num_segment_Cyclist + 1].ToString("F1");
			}
			this.Pente_text.text = Detail_Career_Step5.pourcent[Detail_Career_Step5.num_segment_Cyclist].ToString("F1");
			// Hours, minutes and seconds are each padded to two digits, giving HH:mm:ss.
			TimeSpan timeSpan = TimeSpan.FromSeconds(Timer_Game.timer_game);
			this.Secondes_Text = timeSpan.Seconds.ToString();
			if (this.Secondes_Text.Length == 1)
			{
				this.Secondes_Text = "0" + this.Secondes_Text;
			}
			this.Minutes_Text = timeSpan.Minutes.ToString();
			if (this.Minutes_Text.Length == 1)
			{
				this.Minutes_Text = "0" + this.Minutes_Text;
			}
			this.Heures_Text = timeSpan.Hours.ToString();
			if (this.Heures_Text.Length == 1)
			{
				this.Heures_Text = "0" + this.Heures_Text;
			}
			this.Timer_Text.text = string.Concat(new string[]
			{
				this.Heures_Text,
				":",
				this.Minutes_Text,
				":",
				this.Secondes_Text
			});
			this.Power_Text.text = ANTConnectionManager.Instance.fec.instantaneousPower.ToString("F0");
			// Averages are shown only when a list is not empty and its average is not zero.
			// Otherwise the previous text stays.
			if (Detail_Career_Step5.Pmoy.Any<int>() && Detail_Career_Step5.Pmoy.Average() != 0.0)
			{
				this.PowerMoy_Text.text = Detail_Career_Step5.Pmoy.Average().ToString("F0");
			}
			if (Detail_Career_Step5.WKgmoy.Any() && Detail_Career_Step5.WKgmoy.Average() != 0.0)
			{
				this.WKgMoy_Text.text = Detail_Career_Step5.WKgmoy.Average().ToString("F1");
			}
			this.Wkg_Text.text = ((float)ANTConnectionManager.Instance.fec.instantaneousPower / (float)Compte.MCompte.Poids_Cycliste).ToString("F1");
			this.Distance_Totale_Parcours.text = (Detail_Career_Step5.Distance_Off / 1000.0).ToString("F1");
			// These three fields are cleared on every pass.
			this.Longueur_Segment_Text.text = "";
			this.Longueur_Segment_Next_Text.text = "";
			this.Alerte_Text.text = "";
			// Average speed is shown only while the rider is racing. For 18000 m in 1800 s the
			// speed is 10 m/s, which times 3.6 gives 36.0 km/h.
			if (Detail_Career_Step5.Distance_Off != 0.0 && Timer_Game.timer_game != 0f && Detail_Career_Step5.Course_Terminee_Cyclist == 0)
			{
				this.Vmoy_Text.text = Math.Round((double)(Detail_Career_Step5.Distance_Parcourue_Cyclist / Timer_Game.timer_game) * 3.5999999046325684, 1).ToString();
			}
			this.Hr_Text.text = ANTConnectionManager.Instance.hr.heartRate.ToString();
			this.Points_Totaux.text = Detail_Career_Step5.Points_gagnes.ToString();
			// The dedicated cadence sensor is used first. The trainer's cadence is used only if it
			// is neither 0 nor 255, and otherwise 0 is shown.
			if (ANTConnectionManager.Instance.cad.cadence != 0)
			{
				this.Cad_Text.text = ANTConnectionManager.Instance.cad.cadence.ToString();
			}
			else if (ANTConnectionManager.Instance.fec.cadence != 0 && ANTConnectionManager.Instance.fec.cadence != 255)
			{
				this.Cad_Text.text = ANTConnectionManager.Instance.fec.cadence.ToString();
			}
			else
			{
				this.Cad_Text.text = "0";
			}
			if (Detail_Career_Step5.HRmoy.Any<int>() && Detail_Career_Step5.HRmoy.Average() != 0.0)
			{
				this.Hr_moy_Text.text = Detail_Career_Step5.HRmoy.Average().ToString("F0");
			}
			if (Detail_Career_Step5.CADmoy.Any<int>() && Detail_Career_Step5.CADmoy.Average() != 0.0)
			{
				this.Cad_moy_Text.text = Detail_Career_Step5.CADmoy.Average().ToString("F0");
			}
			// WaitForSeconds counts scaled time, so with TimeScale 5 the passes come five times as
			// often in real time.
			yield return new WaitForSeconds(timeToWait);
		}
	}

	/// <summary>
	/// The delay uses real time, so it lasts 3 seconds whatever the current scale. It only stores
	/// 5, and WaitOneFrame applies it on its next pass.
	/// </summary>
	private IEnumerator SetTimeScaleAfterDelay(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		this.TimeScale = 5;
		yield break;
	}

	/// <summary>
	/// Colours the FTP zone of the current power, using integer percentages of ftp_partie. With
	/// ftp_partie 200 the bounds are 110, 150, 180, 210, 240 and 300 W, so 230 W falls in the 105
	/// to 120 band. The image is hidden when the FTP or the power is 0.
	/// </summary>
	private void Affichage_Couleur_FTP()
	{
		if (Detail_Career_Step5.ftp_partie != 0 && ANTConnectionManager.Instance.fec.instantaneousPower != 0)
		{
			this.img_ftp.SetActive(true);
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower <= 55 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(7, 135, 8, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 55 * Detail_Career_Step5.ftp_partie / 100 && (int)ANTConnectionManager.Instance.fec.instantaneousPower <= 75 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(8, 65, 9, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 75 * Detail_Career_Step5.ftp_partie / 100 && (int)ANTConnectionManager.Instance.fec.instantaneousPower <= 90 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(207, 199, 28, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 90 * Detail_Career_Step5.ftp_partie / 100 && (int)ANTConnectionManager.Instance.fec.instantaneousPower <= 105 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(207, 121, 28, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 105 * Detail_Career_Step5.ftp_partie / 100 && (int)ANTConnectionManager.Instance.fec.instantaneousPower <= 120 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(207, 53, 29, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 120 * Detail_Career_Step5.ftp_partie / 100 && (int)ANTConnectionManager.Instance.fec.instantaneousPower <= 150 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(84, 29, 207, byte.MaxValue);
			}
			if ((int)ANTConnectionManager.Instance.fec.instantaneousPower > 150 * Detail_Career_Step5.ftp_partie / 100)
			{
				this.img_ftp.GetComponent<Image>().color = new Color32(91, 88, 97, byte.MaxValue);
				return;
			}
		}
		else
		{
			this.img_ftp.SetActive(false);
		}
	}

	/// <summary>
	/// Queues an announcement; Affichage_Annonces shows it for 5 seconds once its turn comes.
	/// </summary>
	public static void Add_Annonce(string annonce)
	{
		List_Annonces.Add(annonce);
		Timer_Annonces.Add(5f);
	}

	/// <summary>
	/// Once a second: the first three queued announcements are on screen, each for 5 seconds, then
	/// the next ones move up. The container is hidden while the queue is empty.
	/// </summary>
	private void Affichage_Annonces()
	{
		// The loop runs backwards so that RemoveAt does not shift entries still to be checked.
		// Only the first three entries are checked, because only they count down.
		for (int i = Math.Min(3, List_Annonces.Count) - 1; i >= 0; i--)
		{
			if (Timer_Annonces[i] <= 0f)
			{
				List_Annonces.RemoveAt(i);
				Timer_Annonces.RemoveAt(i);
			}
		}
		TMPro.TextMeshProUGUI[] lignes = { this.Annonce1, this.Annonce2, this.Annonce3 };
		for (int i = 0; i < 3; i++)
		{
			// Only displayed entries are decremented, so queued ones keep their full 5. An entry
			// added with 5 is shown on five seconds, reaches 0, and is removed on the sixth.
			lignes[i].text = (i < List_Annonces.Count) ? List_Annonces[i] : "";
			if (i < List_Annonces.Count)
			{
				Timer_Annonces[i] -= 1f;
			}
		}
		this.Container_Annonce.SetActive(List_Annonces.Count > 0);
	}

	/// <summary>
	/// Seconds as HH:MM:SS, as the race timer shows them. For example, 3725 gives 01:02:05.
	/// </summary>
	private static string Conversion_Time_String(float secondes)
	{
		// TotalHours is not limited to a day, so 90000 seconds gives 25:00:00.
		TimeSpan temps = TimeSpan.FromSeconds(secondes);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)temps.TotalHours, temps.Minutes, temps.Seconds);
	}

	private static string Nom_Coureur(int id)
	{
		// Id 94 is the rider, shown by the account's Pseudo. Any other id is looked up as a bot.
		return (id == 94) ? Compte.MCompte.Pseudo : Detail_Career_Step5.List_Data_Bots_Peloton[id].Name;
	}

	/// <summary>
	/// HUD of the rider's four team-mates, bots 90 to 93: name, form (out of the 400 a bot starts
	/// with at most), W' left, and an icon while one rides in front of the rider, attacks, or rides at
	/// the front of the peloton.
	/// </summary>
	private void MAJ_Info_Bots_HT()
	{
		TMPro.TextMeshProUGUI[] noms = { this.bot1_name, this.bot2_name, this.bot3_name, this.bot4_name };
		Slider[] formes = { this.slider_bot1_forme, this.slider_bot2_forme, this.slider_bot3_forme, this.slider_bot4_forme };
		Slider[] lactiques = { this.slider_bot1_lactique, this.slider_bot2_lactique, this.slider_bot3_lactique, this.slider_bot4_lactique };
		GameObject[] images = { this.img_bot1, this.img_bot2, this.img_bot3, this.img_bot4 };
		for (int k = 0; k < 4; k++)
		{
			// Entries 90 to 93 are read directly, so the list must hold at least 94 bots. Form is
			// divided by 400 and W' by 100 for the sliders.
			Data_Bots bot = Detail_Career_Step5.List_Data_Bots_Peloton[90 + k];
			noms[k].text = bot.Name;
			formes[k].value = bot.Forme_Jour / 400f;
			lactiques[k].value = bot.Niveau_Lactique / 100f;
			Sprite icone = null;
			// Later checks override earlier ones, so Statut 5 beats an attack, and an attack beats
			// peloton relay duty.
			if (bot.Doit_Prendre_Relais_Peloton == 1)
			{
				icone = this.peloton_sprite;
			}
			if (bot.Statut >= 1 && bot.Statut <= 3)
			{
				icone = this.attack_sprite;
			}
			if (bot.Statut == 5)
			{
				icone = this.relaiht_sprite;
			}
			images[k].SetActive(icone != null);
			if (icone != null)
			{
				images[k].GetComponent<Image>().sprite = icone;
			}
		}
	}

	/// <summary>
	/// A sprint (G) or climb (PD) line's standings are shown once a rider has scored there.
	/// </summary>
	private void Check_Afficher_Classement_Mountain_Sprint()
	{
		// The flags are recomputed every second from the line indexes, so they follow any reset of
		// those indexes.
		this.affichage_g1 = (Detail_Career_Step5.index_g1 > 0) ? 1 : 0;
		this.affichage_g2 = (Detail_Career_Step5.index_g2 > 0) ? 1 : 0;
		this.affichage_g3 = (Detail_Career_Step5.index_g3 > 0) ? 1 : 0;
		this.affichage_pd1 = (Detail_Career_Step5.index_pd1 > 0) ? 1 : 0;
		this.affichage_pd2 = (Detail_Career_Step5.index_pd2 > 0) ? 1 : 0;
		this.affichage_pd3 = (Detail_Career_Step5.index_pd3 > 0) ? 1 : 0;
	}

	/// <summary>
	/// The sprint and climb panel: for each line shown, its first three riders and their points
	/// (the line's points minus 2 per place). A one-stage race has no jerseys and no panel.
	/// </summary>
	private void Affichage_Green_Pd_Info()
	{
		// Points always come from the first entry of List_Data_Race_Ballons.
		Data_Race_Ballons lignes = Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0];
		this.Green1_Info.text = (this.affichage_g1 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_G1, lignes.pts_G1) : "";
		this.Green2_Info.text = (this.affichage_g2 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_G2, lignes.pts_G2) : "";
		this.Green3_Info.text = (this.affichage_g3 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_G3, lignes.pts_G3) : "";
		this.PD1_Info.text = (this.affichage_pd1 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_PD1, lignes.pts_PD1) : "";
		this.PD2_Info.text = (this.affichage_pd2 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_PD2, lignes.pts_PD2) : "";
		this.PD3_Info.text = (this.affichage_pd3 == 1) ? Podium_Ligne(Detail_Career_Step5.Classement_PD3, lignes.pts_PD3) : "";
		this.Container_Info_PD_Green_Jersey.SetActive(Menu_Connexion_MT_Career.NB_STEP != 1 && this.affichage_g1 + this.affichage_g2 + this.affichage_g3 + this.affichage_pd1 + this.affichage_pd2 + this.affichage_pd3 > 0);
	}

	/// <summary>
	/// Lists up to three places and stops at the first negative id, which marks an empty slot. For
	/// a line worth 10 points the places show +10, +8 and +6.
	/// </summary>
	private static string Podium_Ligne(int[] classement, int points)
	{
		string texte = "";
		for (int k = 0; k < 3 && classement[k] >= 0; k++)
		{
			texte += string.Format("{0}. {1} +{2}  ", k + 1, Nom_Coureur(classement[k]), points - 2 * k);
		}
		// TrimEnd drops the two spaces left after the last entry.
		return texte.TrimEnd();
	}

	/// <summary>
	/// The groups on the road, head of the race first: each breakaway group (by its front rider),
	/// the peloton (by its relay rider) and the rider when he is more than 20 waypoints ahead of the
	/// peloton or behind its last rider, with their size and the time each is behind the head
	/// (Ecart_Temps). Shown while there is more than one group.
	/// </summary>
	private void Affichage_Ecarts_Peloton()
	{
		List<Class_Affichage_Ecart> groupes = new List<Class_Affichage_Ecart>();
		// Breakaway riders are grouped by ID_GROUP. Each group is shown under the member with the
		// highest waypoinIndex.
		foreach (IGrouping<int, Group_Echap> groupe in this.List_Group_Echapes.GroupBy((Group_Echap x) => x.ID_GROUP))
		{
			int devant = groupe.OrderByDescending((Group_Echap x) => Detail_Career_Step5.List_Data_Bots_Peloton[x.ID_BOT].waypoinIndex).First().ID_BOT;
			groupes.Add(new Class_Affichage_Ecart { ID = devant, Name = Nom_Coureur(devant), NB_bots = groupe.Count().ToString(), Distance_Parcourue = Detail_Career_Step5.List_Data_Bots_Peloton[devant].waypoinIndex, Vitesse = Detail_Career_Step5.List_Data_Bots_Peloton[devant].speed });
		}
		Data_Bots relais = Detail_Career_Step5.List_Data_Bots_Peloton[Detail_Career_Step5.num_bot_relai];
		// The peloton count covers bots among the first nb_bots_peloton that have Est_DS_Peloton
		// 1.
		List<Data_Bots> peloton = Detail_Career_Step5.List_Data_Bots_Peloton.Take(this.nb_bots_peloton).Where((Data_Bots x) => x.Est_DS_Peloton == 1).ToList();
		groupes.Add(new Class_Affichage_Ecart { ID = Detail_Career_Step5.num_bot_relai, Name = "Peloton", peloton = 1, NB_bots = peloton.Count.ToString(), Distance_Parcourue = relais.waypoinIndex, Vitesse = relais.speed });
		// The rider gets a line of his own when Statut_Cyclist_HT is 3, or when he is more than 20
		// waypoints behind the rearmost peloton bot.
		if (Detail_Career_Step5.Statut_Cyclist_HT == 3 || (peloton.Count > 0 && Detail_Career_Step5.waypoinIndex_Cyclist < peloton.Min((Data_Bots x) => x.waypoinIndex) - 20))
		{
			// The rider's speed is divided by 3.6 so that it is in m/s, like the bots' speed.
			groupes.Add(new Class_Affichage_Ecart { ID = 94, Name = Compte.MCompte.Pseudo, NB_bots = "1", Distance_Parcourue = Detail_Career_Step5.waypoinIndex_Cyclist, Vitesse = Detail_Career_Step5.Vitesse_Cyclist / 3.6f });
		}
		groupes = groupes.OrderByDescending((Class_Affichage_Ecart x) => x.Distance_Parcourue).ToList();
		TMPro.TextMeshProUGUI[] lignes = { this.Ecart1, this.Ecart2, this.Ecart3, this.Ecart4, this.Ecart5, this.Ecart6, this.Ecart7, this.Ecart8, this.Ecart9, this.Ecart10 };
		for (int i = 0; i < lignes.Length; i++)
		{
			if (i < groupes.Count)
			{
				// After sorting, groupes[0] is the head of the race, and each gap is measured from
				// it. Only the first ten groups are computed and shown.
				groupes[i].Ecart = Ecart_Temps((int)groupes[0].Distance_Parcourue, (int)groupes[i].Distance_Parcourue, (float)groupes[i].Vitesse);
				lignes[i].text = groupes[i].Name + " (" + groupes[i].NB_bots + ")" + ((i == 0) ? "" : " +" + Conversion_Time_String((float)groupes[i].Ecart));
			}
			else
			{
				lignes[i].text = "";
			}
		}
		// The panel is shown only when there is more than one line.
		this.Container_Ecarts.SetActive(groupes.Count > 1);
	}
}
