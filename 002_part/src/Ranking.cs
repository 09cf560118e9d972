/// <summary>
/// Plain data record for one ranking row: ids, pseudo, timing and team.
/// </summary>
public class Ranking
{
    public int ID;
    public int IDTEAM;
    public string Pseudo;
    public double Timing;
    public string Team;
}
