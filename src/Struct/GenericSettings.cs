/*
 * Describes the printer's generic settings block so a reply can be marshalled into GN_SETTING and
 * written back. With Pack = 1 the 26 ints take 104 bytes, one ushort and two bytes bring the named
 * fields to 108, and the 230-byte reserve makes the 338 total.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class GenericSettings
    {
        //generic settings (&GET,GN / &SET,GN), 338 bytes
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GN_SETTING
        {
            public int slFeedOffset_dot;
            public int slSpeed_ips;
            public int slDensity;
            public int slThermalMode;
            public int slDirection;
            public int slMirror;
            public int slReferenceX_dot;
            public int slReferenceY_dot;
            public int slDrawReverse;
            public int slGapSensor;
            public int slLabelType;
            public int slLabelWidth_dot;
            public int slLabelHeight_dot;
            public int slGapDistance_dot;
            public int slGapOffset_dot;
            public int slBLineThickness_dot;
            public int slBLineFeedLen_dot;
            public int slContinueOffset_dot;
            public int slCutNumber;
            public int slCutAction;
            public int slCutMode;
            public int slBackAfterCut;
            public int slAfterPrint;
            public int slOnDemand;
            public int slCoverCloseAutoFeed;
            public int ulGapReverse;
            /// <summary>
            /// Only this ushort and the two bytes after it are narrower than 4 bytes; changing any
            /// field's type moves ausReserved and breaks the 338-byte total.
            /// </summary>
            public ushort umCalibrateLabelLen;
            public byte usIsContinueLabelRemoveBlank;
            public byte usReserveBlankLen_mm;
            //the rest of the block, sent back as read
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 230)]
            public byte[] ausReserved;
        }
    }
}
