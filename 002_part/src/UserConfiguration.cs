/// <summary>
/// Plain data holder for the bicycle weight and the user weight.
/// </summary>
public class UserConfiguration
{
    public float bicycleWeight;
    public float userWeight;
}
