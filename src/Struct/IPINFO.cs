/*
 * Describes the printer's IP reply as address, netmask and gateway in three 4-byte arrays, 12
 * bytes in all with Pack = 1, each array starting where the last one ends.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class IPINFO
    {
        //printer IP reply (&GET,IP)
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_IP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_NetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_Gateway;
        }
    }
}
