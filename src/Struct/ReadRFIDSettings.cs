/*
 * Describes the data read from an RFID tag: a 128-byte tag data text, four ushorts, then a 64-byte
 * TID text and two 16-byte password texts, 232 bytes with Pack = 1. SizeConst counts the closing
 * zero, so assTagData keeps at most 127 characters.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class ReadRFIDSettings
    {
        //data read from an RFID tag
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ReadRFID_SETTING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string assTagData;
            public ushort umTidBankSize;
            public ushort umEpcBankSize;
            public ushort umUserBankSize;
            public ushort umProtocalBits;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assTidInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string assAccessPwd;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string assKillPwd;
        }
    }
}
