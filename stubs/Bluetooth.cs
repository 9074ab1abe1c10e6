// Stand-in for the 32feet Bluetooth API (InTheHand.Net), which needs the Windows Bluetooth stack
// and no package registry serves for this program. Discovery answers with the device names
// listed, separated by ';', in the environment setting PRINTERUTILITY_BT_DEVICES.
using System;
using System.Linq;

namespace InTheHand.Net.Bluetooth
{
    public enum RadioMode
    {
        PowerOff,
        Connectable,
        Discoverable
    }

    public class BluetoothRadio
    {
        public static BluetoothRadio PrimaryRadio { get; } = new BluetoothRadio();

        public RadioMode Mode { get; set; } = RadioMode.PowerOff;
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public string DeviceName { get; set; }
    }

    public class BluetoothClient
    {
        public const string DevicesSetting = "PRINTERUTILITY_BT_DEVICES";

        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            string names = Environment.GetEnvironmentVariable(DevicesSetting) ?? "";
            return names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => new BluetoothDeviceInfo { DeviceName = name.Trim() })
                .ToArray();
        }
    }
}
