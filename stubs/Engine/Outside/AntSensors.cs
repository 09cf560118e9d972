// Stand-in for the ANT+ plug-in's sensor connections: ConnexionANT (FE-C smart trainer), Connexion_ANT_HR
// (heart-rate belt) and Connexion_ANT_CAD (cadence sensor), on a simulated USB stick (SimulatedDevices).
// StartScan connects once the player has plugged the sensors (`trainer` command); readings come from that
// command. The trainer keeps the slope and weights sent to it and reports the speed the given power holds
// steadily on that slope (0 W = not pedalling = standing still).
using System;

// What the three connections share: a scan links the sensor when the player has plugged it in.
public class AntSensor
{
    public bool autoStartScan = true;
    bool linked;
    public bool connected { get => linked && SimulatedDevices.Plugged; set => linked = value; }
    public void StartScan() => linked = SimulatedDevices.Plugged;
}

public class ConnexionANT : AntSensor
{
    double slope;                                  // grade in %, last SetTrainerSlope
    float bikeWeight = 10f, userWeight = 75f;      // kg, last SetTrainerUserConfiguration

    public int instantaneousPower => connected ? SimulatedDevices.Power : 0;
    public int cadence => connected ? SimulatedDevices.Cadence : 0;
    public float speed => connected ? (float)(SteadySpeed(instantaneousPower, slope, bikeWeight + userWeight) * 3.6) : 0f; // km/h

    public void SetTrainerSlope(double grade) => slope = grade;

    public void SetTrainerUserConfiguration(float bikeWeight, float userWeight)
    {
        this.bikeWeight = bikeWeight;
        this.userWeight = userWeight;
    }

    // Speed (m/s) at which power = (gravity + rolling resistance) * v + air drag * v^3 on a road of that grade.
    // The left side minus power is below 0 at v = 0 and grows without bound, and crosses 0 once: bisection.
    static double SteadySpeed(double power, double gradePercent, double mass)
    {
        if (power <= 0) return 0;
        const double g = 9.81, crr = 0.004, rho = 1.2, cda = 0.4;
        double angle = Math.Atan(gradePercent / 100);
        double force = mass * g * (Math.Sin(angle) + crr * Math.Cos(angle)), drag = 0.5 * rho * cda;
        double lo = 0, hi = 100;
        for (int i = 0; i < 60; i++)
        {
            double v = (lo + hi) / 2;
            if (force * v + drag * v * v * v < power) lo = v; else hi = v;
        }
        return lo;
    }
}

public class Connexion_ANT_HR : AntSensor { public int heartRate => connected ? SimulatedDevices.HeartRate : 0; }

public class Connexion_ANT_CAD : AntSensor { public int cadence => connected ? SimulatedDevices.Cadence : 0; }
