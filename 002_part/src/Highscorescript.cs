/*
 * Fills one score row: SetScore writes the name, time and rank strings into the Text components of
 * three assigned objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Highscorescript : MonoBehaviour
{
    public GameObject time;
    public GameObject scoreName;
    public GameObject rank;

    public void SetScore(string name, string time, string rank)
    {
        this.rank.GetComponent<Text>().text = rank;
        this.time.GetComponent<Text>().text = time;
        this.scoreName.GetComponent<Text>().text = name;
    }
}
