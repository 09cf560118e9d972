// Stand-in for BleApi, the C# side of the Windows Bluetooth LE plug-in that SmartTrainerBLEManager calls.
// One simulated smart trainer in range: a device scan finds it, a service scan connects to it and lists its
// Fitness Machine (1826), Cycling Power (1818) and User Data (181C) services. Only what it offers is taken, as a
// Bluetooth stack answers: a subscription to Cycling Power Measurement (1818/2A63) gets a notification of the power
// set by SimulatedDevices.SetTrainer; a write to the Fitness Machine control point (1826/2AD9) or to the User Data
// weight (181C/2A98) is decoded and printed (grade, weight). A subscribe or write to anything else returns false.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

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
    const string PowerMeasurement = "00002a63-0000-1000-8000-00805f9b34fb", ControlPoint = "00002ad9-0000-1000-8000-00805f9b34fb", Weight = "00002a98-0000-1000-8000-00805f9b34fb";
    static readonly string[] TrainerServices = { "00001826-0000-1000-8000-00805f9b34fb", "00001818-0000-1000-8000-00805f9b34fb", "0000181c-0000-1000-8000-00805f9b34fb" };
    // The trainer's characteristics: the service each stands in, and whether it notifies (else it is written to).
    static readonly Dictionary<string, (string Service, bool Notify)> offered = new Dictionary<string, (string, bool)>(StringComparer.OrdinalIgnoreCase)
        { [ControlPoint] = (TrainerServices[0], false), [PowerMeasurement] = (TrainerServices[1], true), [Weight] = (TrainerServices[2], false) };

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
        if (!Offered(deviceId, serviceUuid, characteristicUuid, true)) return false;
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

    public static bool SendData(in BLEData data, bool block)
    {
        if (!Offered(data.deviceId, data.serviceUuid, data.characteristicUuid, false)) return false;
        if (string.Equals(data.characteristicUuid, Weight, StringComparison.OrdinalIgnoreCase))   // uint16 in 0.005 kg
            Host.Out.WriteLine($"BLE trainer: weight {BitConverter.ToUInt16(data.buf, 0) * 0.005:0.###} kg");
        else if (data.buf[0] == 0x11)   // set indoor bike simulation parameters: wind (sint16), grade (sint16, 0.01 %), Crr, Cw
            Host.Out.WriteLine($"BLE trainer: grade {BitConverter.ToInt16(data.buf, 3) * 0.01:0.##} %");
        else Host.Out.WriteLine($"BLE trainer: control point op code 0x{data.buf[0]:X2}");
        return true;
    }

    // The connected trainer offers that characteristic in that service, notifying (subscribe) or written to (write).
    static bool Offered(string deviceId, string serviceUuid, string characteristicUuid, bool notify)
    {
        if (deviceId == TrainerId && connected && characteristicUuid != null && offered.TryGetValue(characteristicUuid, out var c) && c.Notify == notify
            && string.Equals(c.Service, serviceUuid, StringComparison.OrdinalIgnoreCase)) return true;
        Host.Out.WriteLine($"BLE trainer: {(notify ? "subscribe" : "write")} refused: {(connected ? "" : "not connected, ")}no {(notify ? "notifying" : "writable")} characteristic {characteristicUuid} in service {serviceUuid}");
        return false;
    }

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
