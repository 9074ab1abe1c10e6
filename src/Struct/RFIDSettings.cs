/*
 * Describes the RFID settings block. With Pack = 1 the named fields take 22 bytes (five bytes,
 * three shorts, a byte, two uints, two bytes) and the 58-byte reserve brings it to 80.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class RFIDSettings
    {
        //RFID settings (&GET,RF / &SET,RF), 80 bytes
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RFID_SETTING
        {
            public byte usAdaptiveAntenna;
            public byte usWriteRetries;
            public byte usLabelsTryEncoding;
            public byte usErrorHandling;
            public byte usVoidPrintSpeed;
            /// <summary>
            /// Starts at odd offset 5, which only Pack = 1 permits; default packing would pad
            /// before it and shift every later field.
            /// </summary>
            public short smTagType;
            public short smPositionTag;
            public short smLengthVoidPrintout;
            public byte usBackAfterReadWrite;
            public uint ulNumberOfValidLabels;
            public uint ulNumberOfInValidLabels;
            public byte usRfidCalibrateMode;
            public byte usShiftRW_Position;
            //the rest of the block, sent back as read
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 58)]
            public byte[] ausReserved;
        }
    }
}
