/*
 * Builds the stage result list once, when the scene starts. Stage times are gathered per rider,
 * riders without a positive time are dropped, and the rest are shown fastest first as rows made
 * from a prefab. The leader's row shows an absolute time, and every other row shows its gap to the
 * leader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Resultats_Career_Step5 : MonoBehaviour
{
    public GameObject scoreprefab;
    public Transform scoreParent;
    List<Ranking> Rank = new List<Ranking>();
    // Start is called before the first frame update
    void Start()
    {
        SetText();
    }
    void SetText()
    {
        // Only the length of the stored string array is used. It sets how many indexes of
        // Classement_Etape and the name arrays are read, with index 94 being the player.
        string[] values = PlayerPrefsX.GetStringArray("Ranking");
        for (int i = 0; i < values.Length; i++)
        {
            Ranking R = new Ranking();
       
            R.Timing = Detail_Career_Step5.Classement_Etape[i];
            if(i<94)
            {
                R.Pseudo = Detail_Career_Step5.Nom_Coureurs[i];
                R.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;   
            }
            if(i==94)
            {
                R.Pseudo =Compte.MCompte.Pseudo;
                R.Team = "DJEKA TRO";
            }
            // A time of zero or less leaves the rider out of the list, and ranks are numbered over
            // the riders who remain.
            if(R.Timing>0)
            {
                Rank.Add(R);
            }
        }
        ShowScores();
    }
    void ShowScores()
    {
        string h = "",m = "",s = "";
        int cnt = 0;
        double avTime = 0;
        int score_me=1;
        var results= Rank.OrderBy(a => a.Timing);
        foreach(Ranking R in results)
        {
            // Worked example for 3725.4 s: h is 1, m is (3725.4 - 3600) / 60 truncated to 2, and s
            // is 3725.4 - 62*60 = 5.4 truncated to 5, giving "1h 2min 5s".
            h =((int)(R.Timing / 3600)).ToString();
            m =((int)((R.Timing - (int)(R.Timing / 3600) * 3600) / 60)).ToString();
            s =((int)(R.Timing - ((int)(R.Timing / 60) * 60))).ToString();
            GameObject tmpObject = Instantiate(scoreprefab);
            if(cnt==0)
            {
                avTime = R.Timing;
                double hour =((int)(R.Timing / 3600));
                // score_me is 2 for any row whose pseudo equals the account's pseudo and 1
                // otherwise, and SetScore receives it as its last argument.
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
                // Gaps under a minute keep one decimal, so a 12.34 s gap shows as "+12.3s". Larger
                // gaps are split into minutes and seconds; the seconds are truncated before F1
                // formatting, so a 75.8 s gap shows as "+1min 15.0s".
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
            // SetParent keeps the world transform by default, so the local scale is reset to 1 to
            // size the row relative to its parent.
            tmpObject.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
            cnt = cnt + 1;
        }
        
    }
}
