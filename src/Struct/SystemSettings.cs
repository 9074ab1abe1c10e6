/*
 * Describes the system settings block: two ints, a 32-byte ANSI auto-run file name of at most 31
 * characters, then five ints, 60 bytes with Pack = 1.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class SystemSettings
    {
        //system settings (&GET,SY / &SET,SY)
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SY_SETTING
        {
            public int slCharBits;
            public int slCodePage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assAutoRunFile;
            public int slStorageDeviceSel;
            public int slEnParserAuto;
            public int slEmulationType;
            public int slKBD_Country;
            public int slLCD_Language;
        }
    }
}
