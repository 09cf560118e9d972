/// <summary>
/// Plain data holder for a trainer's maximum resistance and supported modes.
/// </summary>
public class TrainerCapabilities
{
    public int maximumResistance;
    public bool basicResistanceNodeSupport;
    public bool targetPowerModeSupport;
    public bool simulationModeSupport;
}
