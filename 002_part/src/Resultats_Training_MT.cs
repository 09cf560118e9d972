/*
 * Builds the stage results board. On Start it pairs rider names with stage times from
 * Detail_Training_MT and keeps only positive times. It then spawns one score prefab per rider
 * under scoreParent, fastest first, ranked from #1.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Resultats_Training_MT : MonoBehaviour
{
    private List<Ranking> Rank = new List<Ranking>();
    public GameObject scoreprefab;
    public Transform scoreParent;
    // Start is called before the first frame update
    void Start()
    {
        SetText();
    }

    //SetText
    void SetText()
    {
        // The stored "Ranking" array only sets how many entries are read, because names and times
        // come from the same indices in Detail_Training_MT, so those arrays must be at least as
        // long.
        var Ranking_Array = PlayerPrefsX.GetStringArray("Ranking");

        for (int i = 0; i < Ranking_Array.Length; i++)
        {
            Ranking Pseudo = new Ranking();
            Pseudo.Pseudo = Detail_Training_MT.Nom_Coureurs[i];
            Pseudo.Timing = Detail_Training_MT.Classement_Etape[i];

            if(Pseudo.Timing > 0)
            {
                Rank.Add(Pseudo);
            }
                
        }

        ShowScores();
        
    }
    //ShowScore
    private void ShowScores()
    {
        string min = "";
        string secondes = "";
        int place = 0;

        foreach (Ranking Pseudo in Rank.OrderBy(a => a.Timing))
        {
            min = ((int)(Pseudo.Timing / 60)).ToString();
            // Seconds are the remainder after whole minutes: a Timing of 135 gives 2min 15s.
            secondes = ((int)(Pseudo.Timing - ((int)(Pseudo.Timing / 60) * 60))).ToString();

            GameObject score = Instantiate(scoreprefab) as GameObject;
            score.GetComponent<Highscorescript>().SetScore(Pseudo.Pseudo, min + "min " + secondes + "s", "#" + (place + 1).ToString());
            score.transform.SetParent(scoreParent);
            score.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            place++;

        }

    }
}
