/*
 * Fills one scoreboard row with a bot name, team name and points text, and colours all three texts
 * orange unless couleur is 1.
 */
using TMPro;
using UnityEngine;

public class Bots_ScoreboardItem : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI botNameText;
    [SerializeField] public TextMeshProUGUI teamNameText;
    [SerializeField] public TextMeshProUGUI ptsText;

    public void setup(string botname, string teamname,string text,int couleur)
    {
        botNameText.text = botname;
        teamNameText.text = teamname;
        ptsText.text = text;

        // Only couleur 1 keeps the texts' current colours; every other value, including 0 and
        // negatives, turns all three orange.
        switch (couleur)
        {
            case 1:
                break;

            default:
                botNameText.GetComponent<TextMeshProUGUI>().color = new Color32(242, 90, 36, 255); // Orange.
                teamNameText.GetComponent<TextMeshProUGUI>().color = new Color32(242, 90, 36, 255);
                ptsText.GetComponent<TextMeshProUGUI>().color = new Color32(242, 90, 36, 255);
                break;
        }
    }
}
