/*
 * Shows the standings after the stage and can switch between three classifications: total time,
 * mountain points and sprint points. Each mode clears the existing rows and rebuilds a ranking
 * from a static per-rider array, with bot names for indexes 0 to 93 and the player at 94. It then
 * instantiates one prefab row for each rider with a positive value. Time is sorted ascending and
 * shown as the leader's time followed by gaps, while both points tables are sorted descending and
 * show the raw value under a "Points" header.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Resultats_Career_Step5G: MonoBehaviour
{
    public GameObject scoreprefab;
    public Transform scoreParent;
    /// <summary>
    /// Header over the value column; each classification method sets it to "Time" or "Points".
    /// </summary>
    public Text Time_pts;
    // Start is called before the first frame update
    void Start()
    {
        Time_pts.text = "Time";
        Classement_General();
    }
    public void Classement_General()
    {
        // Rows from the previous classification are removed first, so that once the frame ends the
        // old rows are not left alongside the new ones.
        Clean_GO();
        Time_pts.text = "Time";
        List<Ranking> Rank = new List<Ranking>();
        // Fixed at 95 riders, unlike the points modes, which loop over the length of their arrays.
        for (int i = 0; i < 95; i++)
        {
            Ranking R = new Ranking();
            if(i<94)
            {
                R.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                R.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }
            if(i==94)
            {
                R.Pseudo =Compte.MCompte.Pseudo;
                R.Team = "DJEKA TRO";
            }
            // The carried-over totals, which already hold the current stage time.
            R.Timing = Menu_Connexion_MT_Career.T_Coureur[i];
            // Riders with no positive total are left out, and ranks are counted over the remaining
            // riders only.
            if(R.Timing>0)
            {
                Rank.Add(R);
            }
        }
        

        string h = "",m = "",s = "";
        int cnt = 0;
        double avTime = 0;
        int score_me=1;
        // A stable ascending sort, so riders with equal totals keep their index order.
        var results= Rank.OrderBy(a => a.Timing);
        foreach(Ranking R in results)
        {
            h =((int)(R.Timing / 3600)).ToString();
            m =((int)((R.Timing - (int)(R.Timing / 3600) * 3600) / 60)).ToString();
            s =((int)(R.Timing - ((int)(R.Timing / 60) * 60))).ToString();
            GameObject tmpObject = Instantiate(scoreprefab);
            if(cnt==0)
            {
                // The leader's total becomes the reference for every later gap. Hours are shown
                // only once the total reaches 3600 s, so 2712 s displays as "45min 12s".
                avTime = R.Timing;
                double hour =((int)(R.Timing / 3600));
              
                // Any row whose pseudo equals the account's pseudo gets 2, and every other row
                // gets 1.
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                if(hour>0)
                {
                    tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, h +"h "+m+"min "+s+"s" , "#" + (cnt + 1).ToString(),R.Team,score_me);
                }
                else
                {
                    tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, m+"min "+s+"s", "#" + (cnt + 1).ToString(),R.Team,score_me);
                }
                
            }
            else
            {
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                // Same gap format as the stage list: under 60 s the gap keeps one decimal,
                // otherwise it shows whole minutes and truncated seconds.
                if ((R.Timing-avTime)<60)
                {
                     tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, "+"+(R.Timing-avTime).ToString("F1")+"s", "#" + (cnt + 1).ToString(),R.Team,score_me);
                     
                }
                else
                {
                    string Tmp_m=((int)((R.Timing-avTime) / 60)).ToString();
                    string Tmp_s=((int)(R.Timing-avTime - ((int)((R.Timing-avTime) / 60) * 60))).ToString("F1");
                    tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, "+"+Tmp_m+"min "+Tmp_s+"s", "#" + (cnt + 1).ToString(),R.Team,score_me);
                }

            }
            tmpObject.transform.SetParent(scoreParent);
            tmpObject.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
            cnt = cnt + 1;
        }
    }

    public void Clean_GO()
    {
        // Destroy is deferred until the end of the frame, so looping over the children while
        // destroying them does not skip any.
        foreach (Transform child in scoreParent.transform) {

            GameObject.Destroy(child.gameObject);

        } 
    }
    public void Classement_Mountain()
    {
        Clean_GO();
        Time_pts.text = "Points";
        List<Ranking> Rank = new List<Ranking>();
        // Tmp_Mountain only supplies the loop bound; the values themselves are read again from
        // PD_Coureur. Only indexes 0 to 93 take bot data, and 94 takes the player.
        int[] Tmp_Mountain = Menu_Connexion_MT_Career.PD_Coureur;
        
        for (int i = 0; i < Tmp_Mountain.Length; i++)
        {
            Ranking R = new Ranking();
            if(i<94)
            {
                R.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                R.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }
            if(i==94)
            {
                R.Pseudo =Compte.MCompte.Pseudo;
                R.Team = "DJEKA TRO";
            }
            // Points are stored in the Timing field, so the same Ranking type and row prefab serve
            // both the time table and the points tables.
            R.Timing = Menu_Connexion_MT_Career.PD_Coureur[i];
            if(R.Timing>0)
            {
                Rank.Add(R);
            }
        }
        int cnt = 0;
        int score_me=1;
        // Descending, so the highest points total gets #1. Riders with equal points keep their
        // index order because the sort is stable.
        var results= Rank.OrderByDescending(a => a.Timing);
        foreach(Ranking R in results.ToArray())
        {      
            // Points are shown as plain numbers with no gap to the leader, and both branches of
            // the cnt test build the same row.
            string tmp_min=R.Timing.ToString();
            
            GameObject tmpObject = Instantiate(scoreprefab);
            if(cnt==0)
            {
                
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, tmp_min, "#" + (cnt + 1).ToString(),R.Team,score_me);             
            }
            else
            {
                
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, tmp_min, "#" + (cnt + 1).ToString(),R.Team,score_me);
                
            }
            tmpObject.transform.SetParent(scoreParent);
            tmpObject.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
            cnt = cnt + 1;
        }
    }

    public void Classement_Sprint()
    {
        Clean_GO();
        Time_pts.text = "Points";
        List<Ranking> Rank = new List<Ranking>();
        // Follows the same flow as Classement_Mountain but reads G_Coureur, with riders sorted by
        // points, highest first.
        int[] Tmp_Sprint = Menu_Connexion_MT_Career.G_Coureur;
        for (int i = 0; i < Tmp_Sprint.Length; i++)
        {
            Ranking R = new Ranking();
            if(i<94)
            {
                R.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                R.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
            }
            if(i==94)
            {
                R.Pseudo =Compte.MCompte.Pseudo;
                R.Team = "DJEKA TRO";
            }
            R.Timing = Menu_Connexion_MT_Career.G_Coureur[i];
            if(R.Timing>0)
            {
                Rank.Add(R);
            }
        }
        
       
        int cnt = 0;
        int score_me=1;
        var results= Rank.OrderByDescending(a => a.Timing);
        foreach(Ranking R in results.ToArray())
        {      
            string tmp_min=R.Timing.ToString();
            
            GameObject tmpObject = Instantiate(scoreprefab);
            if(cnt==0)
            {
                
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, tmp_min, "#" + (cnt + 1).ToString(),R.Team,score_me);             
            }
            else
            {
                
                if(R.Pseudo==Compte.MCompte.Pseudo)
                {
                    score_me=2;
                }
                else
                {
                    score_me=1;
                }
                tmpObject.GetComponent<Scorescript_Step5>().SetScore(R.Pseudo, tmp_min, "#" + (cnt + 1).ToString(),R.Team,score_me);
                
            }
            tmpObject.transform.SetParent(scoreParent);
            tmpObject.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
            cnt = cnt + 1;
        }
    }
}
