/// <summary>
/// Plain record of one sample: coordinates, altitude, time string and integer power, hr and cad.
/// </summary>
public class Strava_Upload
{
    public double longitude { get; set; }
    public double lattitude { get; set; }
    public double altitude { get; set; }
    public string time { get; set; }
    public int power { get; set; }
    public int hr { get; set; }
    public int cad { get; set; }
}
