/*
 * Holds one snapshot of the printer setup as plain integer properties, in the shape that is saved
 * to and loaded from a settings file. Lengths and offsets are whole dots and each choice is a
 * position in its list, so reordering a list's items changes what a saved number means.
 */
using System;

namespace PirnterUtility.Models
{
    /// <summary>
    /// The printer setup values saved to and loaded from a SettingFile.gns file; lengths in dots,
    /// choices as combo box indexes.
    /// </summary>
    [Serializable]
    class GenricSettings
    {
        /// <summary>
        /// A new instance starts with every property at 0, which as a choice index means the first
        /// item of its list.
        /// </summary>
        public int FeedOffset { get; set; }
        public int Speed { get; set; }
        public int Density { get; set; }
        public int ThermalMode { get; set; }
        public int LabelType { get; set; }
        public int LabelWidth { get; set; }
        public int CalibrateLabelLen { get; set; }
        public int LabelHeight { get; set; }
        public int GapDistance { get; set; }
        public int GapOffset { get; set; }
        public int BLineThickness { get; set; }
        public int BLineFeedLen { get; set; }
        public int ContinueOffset { get; set; }
        public int Direction { get; set; }
        public int Mirror { get; set; }
        public int ReferenceX { get; set; }
        public int ReferenceY { get; set; }
        public int DrawReverse { get; set; }
        public int PostPrintAction { get; set; }
        public int OnDemandCom { get; set; }
        public int CutNumber { get; set; }
        public int CutAction { get; set; }
        public int CutMode { get; set; }
        public int BackAfterCut { get; set; }
        public int SensorType { get; set; }
        public int CoverClose { get; set; }
        public int ReverseSensor { get; set; }
        public int RemoveBlank { get; set; }
        public int ReserveBlankLen { get; set; }
    }
}
