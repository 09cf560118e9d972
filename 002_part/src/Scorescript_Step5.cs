/*
 * Fills one score row by writing rank, name, team and time into the Text components of four
 * assigned objects, recolouring all four unless couleur is 1.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;


public class Scorescript_Step5 : MonoBehaviour
{

    public GameObject time, sname, rank, team;

    public void SetScore(string sname, string time, string rank, string team, int couleur)
    {

        this.rank.GetComponent<UnityEngine.UI.Text>().text = rank;
        this.sname.GetComponent<UnityEngine.UI.Text>().text = sname;
        this.team.GetComponent<UnityEngine.UI.Text>().text = team;
        this.time.GetComponent<UnityEngine.UI.Text>().text = time;

         // Any value other than 1 applies the same fixed colour to all four texts, while 1 leaves
         // their current colours as they are.
         if (couleur != 1){
             this.rank.GetComponent<UnityEngine.UI.Text>().color = new Color32(242, 90, 36, 255);
             this.sname.GetComponent<UnityEngine.UI.Text>().color = new Color32(242, 90, 36, 255);
             this.team.GetComponent<UnityEngine.UI.Text>().color = new Color32(242, 90, 36, 255);
             this.time.GetComponent<UnityEngine.UI.Text>().color = new Color32(242, 90, 36, 255);
         }
             
    }
         
}
