using System;

/// <summary>
/// Cycling power model of the career race: the power needed to hold a speed on a slope is the
/// sum of gravity, rolling resistance and air drag, P = v (m g (sin a + Crr cos a) + 0.5 rho CdA v²).
/// Slopes are in percent, speeds in km/h, powers in watts. The mass is the rider's account weight
/// plus the bike (70 kg and 8 kg when the account has none, as the trainer is configured).
/// </summary>
public static class Power
{
    const double G = 9.81, Crr = 0.004, Rho = 1.225, CdA = 0.32;

    // Mass of the rider and bike, kg.
    public static double Masse()
    {
        return (Compte.MCompte.Poids_Cycliste != 0 ? Compte.MCompte.Poids_Cycliste : 70d) + (Compte.MCompte.Poids_Velo != 0 ? Compte.MCompte.Poids_Velo : 8d);
    }

    // Force against the rider that does not depend on speed (gravity and rolling), in newtons.
    static double Force_Pente(double pente, double masse)
    {
        double angle = Math.Atan(pente / 100d);
        return masse * G * (Math.Sin(angle) + Crr * Math.Cos(angle));
    }

    /// <summary>
    /// Power a rider needs to hold the speed on the slope. Where gravity alone is enough (steep
    /// descents), no pedalling is needed: 0.
    /// </summary>
    public static float Calcul_Puissance(double pente, double vitesse)
    {
        double v = vitesse / 3.6d;
        return (float)Math.Max(0d, v * (Force_Pente(pente, Masse()) + 0.5d * Rho * CdA * v * v));
    }

    /// <summary>
    /// The part of that power spent against the air, which a rider in another's wheel is partly
    /// spared; it never exceeds the power the rider needs on the slope.
    /// </summary>
    public static float Get_Power_Aspiration(double pente, double vitesse)
    {
        double v = vitesse / 3.6d;
        return (float)Math.Min(0.5d * Rho * CdA * v * v * v, Calcul_Puissance(pente, vitesse));
    }

    /// <summary>
    /// Inverse of the model: the speed in km/h that the power holds on the slope for the given mass
    /// (rider and bike, kg). On a descent with no power this is the free-wheeling speed.
    /// </summary>
    public static float Estimer_Vitesse_Puissance(float pente, float watts, float poids)
    {
        double f = Force_Pente(pente, poids), k = 0.5d * Rho * CdA;
        // P(v) = k v³ + f v grows from the speed where its slope is 0 (0 unless f < 0): the answer
        // is the root above it, found by halving.
        double bas = f < 0 ? Math.Sqrt(-f / (3 * k)) : 0, haut = bas + 1;
        while (k * haut * haut * haut + f * haut < watts)
        {
            haut *= 2;
        }
        for (int i = 0; i < 60; i++)
        {
            double milieu = (bas + haut) / 2;
            if (k * milieu * milieu * milieu + f * milieu < watts) { bas = milieu; } else { haut = milieu; }
        }
        return (float)(haut * 3.6d);
    }
}
