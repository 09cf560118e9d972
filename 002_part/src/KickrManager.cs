/*
 * Starts a Bluetooth scan through the assigned wrapper at scene start and reads the found devices
 * five seconds later. It then draws one immediate-mode button per device, and clicking a button
 * connects to that device's address.
 */
using UnityEngine;
using UnityEngine.Networking;

public class KickrManager : MonoBehaviour
{
    public BleWinrtWrapper bleWrapper;
    private (string Name, string Address)[] devices;

    void Start()
    {
        bleWrapper.StartScan();
        // Invoke finds the method by its string name, so renaming RefreshDeviceList breaks this
        // without a compile error.
        Invoke("RefreshDeviceList", 5f);
    }

    void RefreshDeviceList()
    {
        devices = bleWrapper.GetDevices();
        Debug.Log("Périphériques détectés : " + devices.Length);
    }

    void OnGUI()
    {
        if (devices == null) return;

        for (int i = 0; i < devices.Length; i++)
        {
            if (GUI.Button(new Rect(10, 50 + i * 40, 300, 30), devices[i].Name ?? ""))
            {
                bleWrapper.Connect(devices[i].Address);
            }
        }

    }
}
