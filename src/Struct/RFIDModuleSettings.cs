/*
 * Describes the RFID module block: four 32-byte ANSI text fields and two single bytes, 130 bytes
 * with Pack = 1, with usPowerLevel at offset 64 and usRegulation at 129.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class RFIDModuleSettings
    {
        //RFID module settings (&GET,RFM / &SET,RFM), 130 bytes
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RFIDModule_SETTING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assProtocol;
            public byte usPowerLevel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assVer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assSN;
            public byte usRegulation;
        }
    }
}
