/*
 * Drives Bluetooth Low Energy through functions exported by the native BleWinrtDll library.
 * StartScan begins discovery, GetDevices reads back the devices found so far as (name, id) pairs,
 * Connect opens one device by id and keeps its handle, and Send writes bytes to it. The one
 * connectedDevice handle is shared by Connect, Send and OnApplicationQuit, which releases it when
 * the application closes, so calls are expected in that order.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class BleWinrtWrapper : MonoBehaviour
{
    /// <summary>
    /// Native handle returned by ConnectToDevice; while it is IntPtr.Zero, Send does nothing and
    /// OnApplicationQuit skips the disconnect.
    /// </summary>
    private IntPtr connectedDevice;

    [DllImport("BleWinrtDll", EntryPoint = "StartDeviceScan")]
    private static extern void StartDeviceScan();

    [DllImport("BleWinrtDll", EntryPoint = "GetDeviceCount")]
    private static extern int GetDeviceCount();

    [DllImport("BleWinrtDll", EntryPoint = "GetDeviceName")]
    private static extern IntPtr GetDeviceName(int index);

    [DllImport("BleWinrtDll", EntryPoint = "GetDeviceId")]
    private static extern IntPtr GetDeviceId(int index);

    [DllImport("BleWinrtDll", EntryPoint = "ConnectToDevice")]
    private static extern IntPtr ConnectToDevice(string deviceId);

    [DllImport("BleWinrtDll", EntryPoint = "DisconnectDevice")]
    private static extern void DisconnectDevice(IntPtr device);

    [DllImport("BleWinrtDll", EntryPoint = "SendData")]
    private static extern bool SendData(IntPtr device, byte[] data, int length);

    public void StartScan()
    {
        StartDeviceScan();
        Debug.Log("Scan des périphériques BLE en cours...");
    }

    public (string, string)[] GetDevices()
    {
        // The count is read once, so devices found after this call show up only on a later call.
        int count = GetDeviceCount();
        (string, string)[] devices = new (string, string)[count];
        for (int i = 0; i < count; i++)
        {
            devices[i] = (Marshal.PtrToStringAnsi(GetDeviceName(i)), Marshal.PtrToStringAnsi(GetDeviceId(i)));
        }
        return devices;
    }

    public void Connect(string deviceId)
    {
        connectedDevice = ConnectToDevice(deviceId);
        Debug.Log("Connecté à l'appareil : " + deviceId);
    }

    public void Send(byte[] data)
    {
        if (connectedDevice != IntPtr.Zero)
        {
            bool sent = SendData(connectedDevice, data, data.Length);
            Debug.Log("Données envoyées : " + sent.ToString());
        }
    }

    private void OnApplicationQuit()
    {
        if (connectedDevice != IntPtr.Zero)
        {
            DisconnectDevice(connectedDevice);
            Debug.Log("Déconnecté.");
        }
    }
}
