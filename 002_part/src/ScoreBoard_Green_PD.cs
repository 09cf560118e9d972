/*
 * Builds a ranked list, one row per rider, for the general, mountain or sprint standings when the
 * object is enabled, and clears it when disabled. OnEnable copies the three 95-entry totals from
 * Menu_Connexion_MT_Career and adds points from the current stage's completed intermediate
 * classifications. It then chooses one table by Detail_Career_Step5.type_scoreboard, keeps riders
 * with a positive value and sorts them. It instantiates up to eight rows under
 * playerScoreBoardList. OnDisable destroys those rows, so each OnEnable starts from an empty list.
 */
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

using TMPro;

public class ScoreBoard_Green_PD : MonoBehaviour
{
    /// <summary>
    /// Row prefab; each copy is expected to carry a Bots_ScoreboardItem, which receives the row's
    /// values.
    /// </summary>
    [SerializeField] private GameObject playerScoreBoardItem;
    [SerializeField] private Transform playerScoreBoardList;
    public TextMeshProUGUI name_scoreboard;
    

    void OnEnable()
    {  
        List<Ranking> ListScore = new List<Ranking>();

        // Starts as G_Coureur and is only replaced when type_scoreboard is 0, 1 or 2.
        int[] temps = Menu_Connexion_MT_Career.G_Coureur;
        int[] temp_gen = new int [95];
        int[] temp_sprint = new int [95];
        int[] temp_mnt = new int [95];


        // Copies into local arrays so that the stage bonuses below never change the shared career
        // totals. Index 94 is the player and 0–93 are the bots.
        for (int i = 0; i < 95; i++) {
           temp_gen[i] = (int)Menu_Connexion_MT_Career.T_Coureur[i];
           temp_sprint[i] = (Menu_Connexion_MT_Career.G_Coureur[i]);
           temp_mnt[i] = (Menu_Connexion_MT_Career.PD_Coureur[i]);
        }

        // A classification's bonus is applied only once its index has reached 10, meaning ten
        // riders are recorded. The rider at place i gets pts minus 2·i, so with pts_G1 = 20 the
        // first gets 20 and the tenth gets 2.
        for(int i = 0; i < 10; i++) {
            if (Detail_Career_Step5.index_g1 >= 10) {
                temp_sprint[Detail_Career_Step5.Classement_G1[i]] = temp_sprint[Detail_Career_Step5.Classement_G1[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G1 - (i*2) );
            }

            if (Detail_Career_Step5.index_g2 >= 10) {
                temp_sprint[Detail_Career_Step5.Classement_G2[i]] = temp_sprint[Detail_Career_Step5.Classement_G2[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G2 - (i*2) );
            }

            if (Detail_Career_Step5.index_g3 >= 10) {
                temp_sprint[Detail_Career_Step5.Classement_G3[i]] = temp_sprint[Detail_Career_Step5.Classement_G3[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_G3 - (i*2) );
            }
        }

        // Mountain classifications add to temp_mnt with the same top-ten scheme used for sprints.
        for(int i = 0; i < 10; i++) {
            if (Detail_Career_Step5.index_pd1 >= 10) {
                temp_mnt[Detail_Career_Step5.Classement_PD1[i]] = temp_mnt[Detail_Career_Step5.Classement_PD1[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD1 - (i*2) );
            }

            if (Detail_Career_Step5.index_pd2 >= 10) {
                temp_mnt[Detail_Career_Step5.Classement_PD2[i]] = temp_mnt[Detail_Career_Step5.Classement_PD2[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD2 - (i*2) );
            }

            if (Detail_Career_Step5.index_pd3 >= 10) {
                temp_mnt[Detail_Career_Step5.Classement_PD3[i]] = temp_mnt[Detail_Career_Step5.Classement_PD3[i]] + (Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].pts_PD3 - (i*2) );
            }
        }

        if(Detail_Career_Step5.type_scoreboard == 0) {
           name_scoreboard.text = "GENERAL SCOREBOARD";
           temps = temp_gen;
        }

        if(Detail_Career_Step5.type_scoreboard == 1) {
           name_scoreboard.text = "MOUNTAIN SCOREBOARD";
           temps = temp_mnt;
        }

        if(Detail_Career_Step5.type_scoreboard == 2) {
           name_scoreboard.text = "SPRINT SCOREBOARD";
           temps = temp_sprint;
        }

        // Names come from the bot list for indices 0–93, while index 94 takes the account's pseudo
        // and a fixed team name.
        for(int i = 0; i < temps.Length; i++) {
            Ranking score = new Ranking();
            if ( i < 94 ) {
               score.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name; 
               score.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }

            if ( i == 94 ) {
               score.Pseudo = Compte.MCompte.Pseudo; 
               score.Team = "DJEKA TRO";
            }

            if(Detail_Career_Step5.type_scoreboard == 0) {
               score.Timing = temp_gen[i]; 
            }             

            if(Detail_Career_Step5.type_scoreboard == 1) {
               score.Timing = temp_mnt[i]; 
            } 

            if(Detail_Career_Step5.type_scoreboard == 2) {
               score.Timing = temp_sprint[i]; 
            }  
             
            // Riders with zero or negative values, such as no points yet, are left off the board.
            if (score.Timing > 0) {
                ListScore.Add(score);
            }
        }

        
        Ranking[] Scoreboards;

        // Points tables rank the highest value first, and the general table ranks the lowest time
        // first.
        if ( Detail_Career_Step5.type_scoreboard == 1 || Detail_Career_Step5.type_scoreboard == 2) {
         Scoreboards = ListScore.OrderByDescending(a => a.Timing).ToArray();
        } else {
         Scoreboards = ListScore.OrderBy(a => a.Timing).ToArray();
        }
        

        var itemCount = 0;

        // Set per row to 2 for the player's own line and 1 otherwise, which lets the row style it
        // differently.
        var count = 1;
        double temp = 0;

        foreach (Ranking item in Scoreboards)
        {
            string text = "";

            if(Detail_Career_Step5.type_scoreboard == 1 || Detail_Career_Step5.type_scoreboard == 2) {
               text = $"{item.Timing} points";
            }  else  {
               // The leader's time is shown in full, and every later row shows its gap to that
               // leader, stored in temp. For example, 3725 s gives 1 h, minutesTotal 125, minutes
               // 2, secondes 3725 − 62·60 = 5, so "1h 2m 5.0s".
               if (itemCount == 0) {
                 temp = item.Timing;
                 var hours = (int)(item.Timing / 3600);
                 var minutesTotal = (int)(item.Timing - hours * 3600 );
                 var minutes = minutesTotal / 60;
                 var secondes = (int)(item.Timing - (int)(item.Timing / 60)*60 );
                 
                 if ( hours > 0 ) {
                    text = hours.ToString("F0") + "h " + minutes.ToString("F0") + "m " + secondes.ToString("F1") + "s";
                 }
                 
                 if ( hours <= 0 && minutes > 0 ) {
                    text = minutes.ToString("F0") + "m " + secondes.ToString("F1") + "s";
                 }
                 
                 if ( hours <= 0 && minutes <= 0 ) {
                    text = secondes.ToString("F1") + "s";
                 }  
               }  else {
                 // A rider at 3800 s against a 3725 s leader has a gap of 75, so hours is 0,
                 // minutes 1 and secondes 15, giving "1m 15.0s".
                 var hours = (int)((item.Timing - temp) / 3600) ;
                 var minutesTotal = (int)(item.Timing - temp - hours * 3600);
                 var minutes = minutesTotal / 60;
                 var secondes = (int)(item.Timing - temp - (int)((item.Timing - temp) / 60) * 60 );
                 
                 if ( hours > 0 ) {
                    text = hours.ToString("F0") + "h " + minutes.ToString("F0") + "m " + secondes.ToString("F1") + "s";
                 }
                 
                 if ( hours <= 0 && minutes > 0 ) {
                    text = minutes.ToString("F0") + "m " + secondes.ToString("F1") + "s";
                 }
                 
                 if ( hours <= 0 && minutes <= 0 ) {
                    text = secondes.ToString("F1") + "s";
                 } 
               }
            }

            // The row is created before the component check, so a prefab without
            // Bots_ScoreboardItem still adds an empty row.
            Bots_ScoreboardItem scoreboardItem = Instantiate(playerScoreBoardItem, playerScoreBoardList).GetComponent<Bots_ScoreboardItem>();

            if(scoreboardItem != null)
            {
                 if ( item.Pseudo == Compte.MCompte.Pseudo ){
                  count = 2 ;
               } 
               else {
                  count = 1;
               }  

                scoreboardItem.setup(item.Pseudo, item.Team, text, count);
               
            }
            itemCount++;
            // The counter is incremented before this test, so the loop stops after eight rows.
            if (itemCount > 7) 
              break;
        }
    }
  /// <summary>
  /// Removing every child here keeps repeated enable cycles from stacking duplicate rows.
  /// </summary>
  private void OnDisable() {
        foreach (Transform child in playerScoreBoardList)
        {
            Destroy(child.gameObject);
        }
       
   } 

}
