/*
 * Finds, lists and talks to BLE smart trainers through the polling calls of BleApi. StartScanning
 * (from Start or Refresh) begins a device scan, and Update drains scan results each frame, adding
 * devices that report a service to both the devices map and the dropdown. SelectDevice maps the
 * dropdown text back to an id in selectedDeviceId, and ConnectToDevice starts a service scan that
 * a coroutine drains. SubscribeToPower and the send methods all use selectedDeviceId, so they rely
 * on a prior selection. isScanning and isSubscribed gate the two polling loops in Update.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SmartTrainerBLEManager : MonoBehaviour
{
    public TMP_Dropdown deviceDropdown;
    public Button connectButton;
    public Button disconnectButton;
    public TextMeshProUGUI statusText;
    /// <summary>
    /// Maps device id to name; SelectDevice searches it by name, so two devices with the same name
    /// resolve to whichever comes first.
    /// </summary>
    private Dictionary<string, string> devices = new Dictionary<string, string>();
    private string selectedDeviceId;
    private bool isScanning = false;
    private bool isSubscribed = false;

    /// <summary>
    /// Connect stays disabled until Update finds a trainer and selects it in the dropdown.
    /// </summary>
    void Start()
    {
        connectButton.interactable = false;
        disconnectButton.interactable = true;
        StartScanning();
    }

    void Update()
    {
        // Non-blocking polls drain every pending scan update in this frame until the status is no
        // longer AVAILABLE.
        if (isScanning)
        {
            BleApi.DeviceUpdate res = new BleApi.DeviceUpdate();
            BleApi.ScanStatus status;
            do
            {
                status = BleApi.PollDevice(ref res, false);
                // Updates without a name are ignored; the same id may be reported again in a later
                // update.
                if (status == BleApi.ScanStatus.AVAILABLE && !string.IsNullOrEmpty(res.name))
                {
                    // A device that reported no service is not stored, so each later report of it
                    // triggers another service scan.
                    if (!devices.ContainsKey(res.id))
                    {
                            BleApi.ScanServices(res.id);
                            bool isHomeTrainer = false;
                            BleApi.Service service;
                            // Any service at all marks the device as a trainer; the loop stops at
                            // the first one. The service scan runs in the background, so the poll
                            // waits for its first answer.
                            while (BleApi.PollService(out service, true) == BleApi.ScanStatus.AVAILABLE)
                            {
                                Debug.Log("serviceRes.uuid : "+service.uuid + " "+res.name); // UUID de TOUS les services !!!!!
                                isHomeTrainer = true;
                                break; // On peut quitter après avoir vu le premier service
                            }

                            if (isHomeTrainer)
                            {
                                devices[res.id] = res.name;
                                deviceDropdown.options.Add(new TMP_Dropdown.OptionData(res.name));
                                // The option was just added, so this always passes; each newly
                                // found trainer resets the shown selection to the first entry.
                                if (deviceDropdown.options.Count > 0)
                                {
                                    deviceDropdown.value = 0;
                                    deviceDropdown.RefreshShownValue();
                                    connectButton.interactable = true;
                                }
                                Debug.Log("Smart Trainer détecté : " + res.name);
                            }
                    }
                }
                else if (status == BleApi.ScanStatus.FINISHED)
                {
                    // Polling stops, but the dropdown keeps every trainer found so far.
                    isScanning = false;
                    statusText.text = "Scan terminé";
                    Debug.Log("Scan terminé");
                }
            } while (status == BleApi.ScanStatus.AVAILABLE);
        }

        // Notification data is only logged, as hex of the first size bytes of each buffer.
        if (isSubscribed)
        {
            BleApi.BLEData data;
            while (BleApi.PollData(out data, false))
            {
                Debug.Log("Données reçues: " + System.BitConverter.ToString(data.buf, 0, data.size));
            }
        }
    }

    public void StartScanning()
    {
        // The previous results are cleared first so a rescan does not list a device twice.
        devices.Clear();
        deviceDropdown.options.Clear();
        BleApi.StartDeviceScan();
        isScanning = true;
        statusText.text = "Scan en cours...";
        // Options were just cleared, so this always resets the dropdown to index 0.
        if (deviceDropdown.options.Count <= 0)
        {
            deviceDropdown.value = 0;
            deviceDropdown.RefreshShownValue();
        }
    }

    /// <summary>
    /// An index beyond the options does nothing; a found name stores the id and connects at once.
    /// </summary>
    public void SelectDevice()
    {
        int selectedIndex = deviceDropdown.value;
        if (selectedIndex < deviceDropdown.options.Count)
        {
            string selectedDeviceName = deviceDropdown.options[selectedIndex].text;
            foreach (var device in devices)
            {
                if (device.Value == selectedDeviceName)
                {
                    selectedDeviceId = device.Key;
                    connectButton.interactable = true;
                    Debug.Log("Je me connecte");
                    ConnectToDevice();
                    return;
                }
            }
            Debug.LogError($"Device '{selectedDeviceName}' not found in dictionary!");
        }
    }

    public void Refresh()
    {
        StartScanning();
    }

    public void DisconnectDevice()
    {
        Debug.Log("Je me déconnecte 1");
        if (!string.IsNullOrEmpty(selectedDeviceId))
        {
            Debug.Log("Je me déconnecte 2");
            // Only local state is reset here: data polling stops and both buttons are disabled
            // until a scan or connection enables them again.
            isSubscribed = false;
            selectedDeviceId = null;
            statusText.text = "Déconnecté";
            connectButton.interactable = false;
            disconnectButton.interactable = false;
        }
    }

    public void ConnectToDevice()
    {
        Debug.Log("Connecttodevice 1");
        if (!string.IsNullOrEmpty(selectedDeviceId))
        {
            Debug.Log("Connecttodevice 2");
            statusText.text = $"Connexion à {selectedDeviceId}";
            ScanServices();
            disconnectButton.interactable = true;
        }
    }

    private void ScanServices()
    {
        BleApi.ScanServices(selectedDeviceId);
        statusText.text = "Recherche des services...";
        StartCoroutine(WaitForServices());
    }

    /// <summary>
    /// Drains all pending service results each frame and yields between frames; the loop only ends
    /// when the scan reports FINISHED.
    /// </summary>
    private IEnumerator WaitForServices()
    {
        bool finished = false;
        while (!finished)
        {
            BleApi.Service service = new BleApi.Service();
            BleApi.ScanStatus status;
            do
            {
               status = BleApi.PollService(out service, false);
               if (status == BleApi.ScanStatus.AVAILABLE)
                {
                    Debug.Log($"Service détecté : {service.uuid}");
                    // Vérifier si c'est un service de cyclotrainer
                    if (service.uuid.Contains("00001818") || service.uuid.Contains("00001826"))
                    {
                       // A matching service is only logged; selection and connection do not depend
                       // on it.
                       Debug.Log("C'est un home trainer !");
                    }
                } else if (status == BleApi.ScanStatus.FINISHED)
                {
                    finished = true;
                    statusText.text = "Services détectés";
                    Debug.Log("Scan des services terminé");
                }

            } while (status == BleApi.ScanStatus.AVAILABLE);

            yield return null;
        }
    }
    

    public void SubscribeToPower()
    {
        // Standard cycling power measurement characteristic, in the cycling power service.
        string powerCharacteristicUuid = "00002a63-0000-1000-8000-00805f9b34fb";
        // Uses whatever selectedDeviceId holds; from the next frame Update starts draining
        // notifications.
        BleApi.SubscribeCharacteristic(selectedDeviceId, "00001818-0000-1000-8000-00805f9b34fb", powerCharacteristicUuid, false);
        isSubscribed = true;
        statusText.text = "Abonné aux données de puissance";
    }

    public void SendSlope(float slope)
    {
        // Pente en 0,01 % : op code 0x11 (simulation), vent 0, pente, Crr 0,0040, Cw 0,51 kg/m
        short grade = (short)System.Math.Round(slope * 100);
        // Grade is little-endian in two bytes: a slope of 5 gives 500 = 0x01F4, sent as F4 01;
        // negative slopes go in two's complement through the short cast.
        byte[] payload = { 0x11, 0, 0, (byte)grade, (byte)(grade >> 8), 40, 51 };

        // Envoyer au point de contrôle Fitness Machine du smart trainer
        SendData(payload, "00001826-0000-1000-8000-00805f9b34fb", "00002ad9-0000-1000-8000-00805f9b34fb");
    }

    public void SendWeight(float totalWeight)
    {
        // Poids en 0,005 kg (uint16)
        ushort weight = (ushort)System.Math.Round(totalWeight / 0.005f);
        // Little-endian uint16: 75 kg gives 75 / 0.005 = 15000 = 0x3A98, sent as 98 3A.
        byte[] payload = { (byte)weight, (byte)(weight >> 8) };

        // Envoyer au poids User Data du smart trainer
        SendData(payload, "0000181c-0000-1000-8000-00805f9b34fb", "00002a98-0000-1000-8000-00805f9b34fb");
    }

    /// <summary>
    /// Copies the payload into a fixed 512-byte buffer; payloads longer than 512 bytes make
    /// Array.Copy throw.
    /// </summary>
    private void SendData(byte[] payload, string serviceUuid, string characteristicUuid)
    {
        BleApi.BLEData data = new BleApi.BLEData();
        // Préparer les données à envoyer
        data.buf = new byte[512];  // Assure que ce tableau est assez grand pour toutes les données que tu prévois d'envoyer
        // size tells the receiver how many of the 512 bytes to use.
        data.size = (short)payload.Length;  // La taille réelle des données à envoyer

        data.deviceId = selectedDeviceId;
        data.serviceUuid = serviceUuid;
        data.characteristicUuid = characteristicUuid;  // L'UUID de la caractéristique du trainer

        // Copier les données de 'payload' dans le tableau 'buf'
        System.Array.Copy(payload, data.buf, payload.Length);

        // Envoi les données
        BleApi.SendData(in data, false);

        Debug.Log("Envoyé : " + System.BitConverter.ToString(payload));
    }

}
