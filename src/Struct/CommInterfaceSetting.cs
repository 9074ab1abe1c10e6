/*
 * Describes the printer's communication interface block (Ethernet, RS232, Wi-Fi and Bluetooth
 * settings) field by field, so a reply can be marshalled into DEVICE_SETTING and written back.
 * Pack = 1 leaves no padding, so the declaration order and each SizeConst fix every offset;
 * resizing or moving one field shifts every field after it.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class CommInterfaceSetting
    {
        //communication interfaces (&GET,DV / &SET,DV); the writer adds 2 bytes before
        //ulReInitialDevice, so on the wire it lands on a 4-byte boundary
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEVICE_SETTING
        {
            //Ethernet
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausEthernet_IP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausEthernet_NetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausEthernet_Gateway;
            public ushort umEthernet_DHCP_timeout;
            public ushort umEthernet_PortNum;
            /// <summary>
            /// ByValTStr strings are fixed ANSI fields whose SizeConst counts the closing zero, so
            /// assNETName keeps at most 16 characters and assPassword 64, and longer text is cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string assNETName;
            public ushort umEthernet_EnDHCP;
            //RS232
            public uint ulRS232_BaudRate;
            public ushort umRS232_DataBits;
            public ushort umRS232_Parity;
            public ushort umRS232_StopBits;
            public ushort umRS232_FlowCtrl;
            //Wi-Fi
            public byte usWifi_Link;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausWifi_IP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausWifi_Gateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausWifi_NetMask;
            public ushort umWifi_PortNum;
            public ushort umWifi_EnDHCP;
            public byte usWifi_Mode;
            public byte usWifi_EncryptAlgorithm;
            public byte usWifi_AuthMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assWifi_AP_Name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string assAPSSID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string assPassword;
            public byte usGapDetType;
            //Bluetooth: name up to 15 characters
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string ausBTDeviceName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausBTPincode;
            /// <summary>
            /// The fields before it add up to 222 bytes, so it sits at offset 222 and the
            /// marshalled struct is 226 bytes; the writer's 2 inserted bytes move it to 224, a
            /// multiple of 4.
            /// </summary>
            public uint ulReInitialDevice;
        }
    }
}
