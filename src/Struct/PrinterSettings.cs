/*
 * Describes the printer information block: fixed-length version, serial and model fields, then
 * five uint counters and values. With Pack = 1 the text and byte fields take 130 bytes and the
 * uints end the block at 150.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class PrinterSettings
    {
        //printer information (&GET,PI)
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PI_SETTING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string assBootstrapeVersion;
            public ushort umOptionDevice;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string assuBootVersion;
            /// <summary>
            /// Kept as raw bytes rather than ByValTStr text, so whoever reads it turns it into a
            /// string itself.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assKernelVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] assKernelVersionLong;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assSerialNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assModelName;
            public uint ulPrintedLength_mm;
            public uint ulPrintedLabels;
            public uint ulCuttedCount;
            public uint ulPrinterStatus;
            public uint ulDPI;
        }
    }
}
