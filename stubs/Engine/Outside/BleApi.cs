// Stand-in for BleApi, the C# side of the Windows Bluetooth LE plug-in that SmartTrainerBLEManager calls.
// One simulated smart trainer in range: a device scan finds it, a service scan connects to it and lists its
// Fitness Machine and Cycling Power services, a subscription to Cycling Power Measurement (2A63) gets a
// notification of the power set by SimulatedDevices.SetTrainer, and what is sent to it is accepted.
using System.Collections.Generic;

public static class BleApi
{
    public enum ScanStatus { AVAILABLE, FINISHED }

    public struct DeviceUpdate { public string id; public string name; }

    public struct Service { public string uuid; }

    public struct BLEData
    {
        public byte[] buf;
        public short size;
        public string deviceId, serviceUuid, characteristicUuid;
    }

    const string TrainerId = "BluetoothLE#BluetoothLE00:00:00:00:00:00-c0:ff:ee:00:00:01", TrainerName = "Sim Smart Trainer";
    const string PowerMeasurement = "00002a63-0000-1000-8000-00805f9b34fb";
    static readonly string[] TrainerServices = { "00001826-0000-1000-8000-00805f9b34fb", "00001818-0000-1000-8000-00805f9b34fb" };

    static readonly Queue<DeviceUpdate> devices = new Queue<DeviceUpdate>();
    static readonly Queue<Service> services = new Queue<Service>();
    static readonly Queue<BLEData> notifications = new Queue<BLEData>();
    static bool connected, subscribed;

    public static void StartDeviceScan()
    {
        devices.Clear();
        devices.Enqueue(new DeviceUpdate { id = TrainerId, name = TrainerName });
    }

    public static ScanStatus PollDevice(ref DeviceUpdate device, bool block)
    {
        if (devices.Count == 0) return ScanStatus.FINISHED;
        device = devices.Dequeue();
        return ScanStatus.AVAILABLE;
    }

    public static void ScanServices(string deviceId)
    {
        services.Clear();
        if (deviceId != TrainerId) return;
        connected = true;
        foreach (var uuid in TrainerServices) services.Enqueue(new Service { uuid = uuid });
    }

    public static ScanStatus PollService(out Service service, bool block)
    {
        service = default;
        if (services.Count == 0) return ScanStatus.FINISHED;
        service = services.Dequeue();
        return ScanStatus.AVAILABLE;
    }

    public static bool SubscribeCharacteristic(string deviceId, string serviceUuid, string characteristicUuid, bool block)
    {
        if (deviceId != TrainerId || !connected || characteristicUuid != PowerMeasurement) return false;
        subscribed = true;
        NotifyPower(SimulatedDevices.Power);
        return true;
    }

    public static bool PollData(out BLEData data, bool block)
    {
        data = default;
        if (notifications.Count == 0) return false;
        data = notifications.Dequeue();
        return true;
    }

    public static bool SendData(in BLEData data, bool block) => data.deviceId == TrainerId && connected;

    // Cycling Power Measurement: flags (uint16, none set) then instantaneous power (sint16, W), little-endian.
    internal static void NotifyPower(int watts)
    {
        if (!subscribed) return;
        var buf = new byte[] { 0, 0, (byte)watts, (byte)(watts >> 8) };
        notifications.Enqueue(new BLEData { buf = buf, size = (short)buf.Length, deviceId = TrainerId, serviceUuid = TrainerServices[1], characteristicUuid = PowerMeasurement });
    }

    internal static void ResetTrainer()
    {
        devices.Clear(); services.Clear(); notifications.Clear();
        connected = subscribed = false;
    }
}
