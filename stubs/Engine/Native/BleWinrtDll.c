/* Stand-in for the native BLE plug-in BleWinrtDll (Windows WinRT Bluetooth LE) that BleWinrtWrapper.cs
   imports. One simulated smart trainer: a scan finds it, ConnectToDevice gives a handle to it, and
   SendData keeps what is sent to it while connected. Built with gcc by Native.targets. */
#include <string.h>

typedef struct { const char *name, *id; int connected; unsigned char received[4096]; int length; } Device;

static Device trainer = { "Sim Smart Trainer", "BluetoothLE#BluetoothLE00:00:00:00:00:00-c0:ff:ee:00:00:01", 0, {0}, 0 };
static int scanned = 0;

void StartDeviceScan(void) { scanned = 1; }
int GetDeviceCount(void) { return scanned; }
const char *GetDeviceName(int index) { return scanned && index == 0 ? trainer.name : 0; }
const char *GetDeviceId(int index) { return scanned && index == 0 ? trainer.id : 0; }

void *ConnectToDevice(const char *deviceId)
{
    if (!scanned || !deviceId || strcmp(deviceId, trainer.id) != 0) return 0;
    trainer.connected = 1;
    return &trainer;
}

void DisconnectDevice(void *device) { if (device == &trainer) trainer.connected = 0; }

/* Returns a Win32 BOOL (4 bytes), the default marshalling of a C# bool return. */
int SendData(void *device, const unsigned char *data, int length)
{
    if (device != &trainer || !trainer.connected || length < 0 || trainer.length + length > (int)sizeof trainer.received) return 0;
    memcpy(trainer.received + trainer.length, data, length);
    trainer.length += length;
    return 1;
}
