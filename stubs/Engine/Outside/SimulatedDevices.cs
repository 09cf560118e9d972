// Stand-in for the player's devices (no hardware here): the ANT+ USB stick with its FE-C trainer,
// heart-rate and cadence sensors, and the answers of the native file dialog. Set by the player's
// `trainer` and `file` commands and by tests.
using System.Collections.Generic;

public static class SimulatedDevices
{
    static readonly Queue<string> fileAnswers = new Queue<string>();

    internal static bool Plugged { get; private set; }
    internal static int Power { get; private set; }
    internal static int Cadence { get; private set; }
    internal static int HeartRate { get; private set; }

    // Plugs the ANT+ stick and the three sensors and sets their readings (0 W = stop pedalling).
    public static void SetTrainer(int power, int cadence, int heartRate)
    {
        Plugged = true;
        Power = power;
        Cadence = cadence;
        HeartRate = heartRate;
        BleApi.NotifyPower(power);
    }

    // The next file dialog answers this path.
    public static void QueueFileAnswer(string path) => fileAnswers.Enqueue(path);

    // Unplugs everything, forgets the readings, the queued answers and the BLE trainer's state.
    public static void Reset()
    {
        Plugged = false;
        Power = Cadence = HeartRate = 0;
        fileAnswers.Clear();
        BleApi.ResetTrainer();
    }

    // What a file dialog answers: the next queued path (all of them when several may be chosen), else none.
    internal static string[] TakeFileAnswers(bool all)
    {
        var paths = new List<string>();
        while (fileAnswers.Count > 0 && (all || paths.Count == 0)) paths.Add(fileAnswers.Dequeue());
        return paths.ToArray();
    }
}
