/*
 * Keeps printer-wide constants and change-tracking flags as process-wide static fields. The EVENT_
 * values are single-bit masks for testing a printer status word, and the SET_OPTION_DEVICE_ values
 * are bit masks for the optional interfaces. The is...Changed flags, grouped by settings page, all
 * start false; nothing in this class sets or clears them, so whoever edits a setting must raise
 * its flag and whoever applies the settings must reset it.
 */
using System.IO.Ports;
using System.Windows;
using System;
using System.Windows.Controls;
using PirnterUtility.Models;
using System.Windows.Media.Animation;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using PirnterUtility.ViewModels;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Net.Sockets;

namespace PirnterUtility.Tool
{
    /// <summary>
    /// Every member is static, so all readers and writers in the process share one copy of each
    /// mask and flag.
    /// </summary>
    class Config
    {
        /// <summary>
        /// Each event value other than EVENT_NONE is a distinct power of two, so several can be set
        /// in one status word and each is tested with a bitwise AND; for example a status of
        /// 0x00000009 carries EVENT_HEADOPEN (0x01) and EVENT_RIBBONOUT (0x08), while 0x00000009
        /// &amp; EVENT_PAUSE is zero. EVENT_NONE is zero, so it can only be tested by equality.
        /// </summary>
        public static uint EVENT_NONE = 0x00000000;             //no event
        public static uint EVENT_HEADOPEN = 0x00000001;        //head open
        public static uint EVENT_PAUSE = 0x00000002;          //pause
        public static uint EVENT_DEMAND = 0x00000004;         //on-demand
        public static uint EVENT_RIBBONOUT = 0x00000008;      //ribbon out
        public static uint EVENT_RIBBONERROR = 0x00000010;    //ribbon error
        public static uint EVENT_GAPOUT = 0x00000020;          //gap out
        public static uint EVENT_LABELOUT = 0x00000040;        //label out
        public static uint EVENT_NOTPH = 0x00000080;          //not installed TPH
        public static uint EVENT_NOCUTTER = 0x00000100;        //not installed cutter
        public static uint EVENT_NOPEELER = 0x00000200;        //not installed peeler
        public static uint EVENT_SDNO = 0x00000400;            //no sd card
        public static uint EVENT_CUTTERJAM = 0x00000800;       //cutter jam
        public static uint EVENT_SDLOCK = 0x00001000;         //sd card is locked
        public static uint EVENT_MEM_NOCAPACITY = 0x00002000;  //The memory capacity is insufficient
        public static uint EVENT_LABELERROR = 0x00004000;      //Label parameters error
        public static uint EVENT_POWERERROR = 0x00008000;      //Adapter voltage too low or bad BT quality or power source
        public static uint EVENT_BATLOW = 0x00010000;          //battery low
        /// <summary>
        /// Bits 0x00020000 and 0x00040000 have no name here, so this flag sits at bit 19 and a
        /// status word with only those two bits set matches none of these masks.
        /// </summary>
        public static uint EVENT_REWINDERFULL = 0x00080000;    //for GT800, Rewinder full error
        /// <summary>
        /// The device options use 0x01, 0x02 and 0x04 as separate bits, so a device code of 0x06
        /// has both the Wi-Fi and Ethernet bits set. They are static fields rather than constants,
        /// so they can be reassigned at run time and cannot be used as switch case labels.
        /// </summary>
        public static uint SET_OPTION_DEVICE_BT = 0x01;          //select device BT
        public static uint SET_OPTION_DEVICE_WIFI = 0x02;       //select device wifi
        public static uint SET_OPTION_DEVICE_ETH = 0x04;        //select device Ethernet (TCP/IP)

        /// <summary>
        /// parameter changed
        /// </summary>
        public static bool isSpeedChanged = false;
        /// <summary>
        /// Unlike the event masks these are plain booleans, one per setting with no combined field,
        /// so finding whether anything changed means checking each flag.
        /// </summary>
        public static bool isDensityChanged = false;
        public static bool isThermalChanged = false;
        public static bool isLabelTypeChanged = false;
        public static bool isLabelWidthChanged = false;
        public static bool isLabelHeightChanged = false;
        public static bool isLayoutHeightChanged = false;
        public static bool isGapDistanceChanged = false;
        public static bool isGapOffsetChanged = false;
        public static bool isBlineThicknessChanged = false;
        public static bool isBlineFeedLenChanged = false;
        public static bool isContinueOffsetChanged = false;
        public static bool isDirectionChanged = false;
        public static bool isMirrorChanged = false;
        public static bool isReferenceXChanged = false;
        public static bool isReferenceYChanged = false;
        public static bool isDrawReverseChanged = false;
        public static bool isAfterPrintChanged = false;
        public static bool isOnDemandChanged = false;
        public static bool isCutNumberChanged = false;
        public static bool isCutActionChanged = false;
        public static bool isCutModeChanged = false;
        public static bool isBackAfterCutChanged = false;
        public static bool isTypeComChanged = false;
        public static bool isCoverCloseAutoFeedComChanged = false;
        public static bool isReverseSensorChanged = false;
        public static bool isFeedOffsetChanged = false;
        public static bool isReserveBlankLenChanged = false;
        public static bool isRemoveBlankChanged = false;
        public static bool isAutoRefLevelChanged = false;
        public static bool isAutoSeeLevelChanged = false;
        public static bool isManRefEmitLevelChanged = false;
        public static bool isManSeeEmitLevelChanged = false;
        public static bool isManRefReadLevelChanged = false;
        public static bool isManSeeReadLevelChanged = false;
        public static bool isRibbonSilverTailChanged = false;
        //Wi-Fi Setting
        public static bool isWifiModeChanged = false;
        /// <summary>
        /// Addressing (IP mode, address, port, gateway, mask) is tracked apart from the access
        /// point name, password, authentication and encryption, so each can be flagged on its own.
        /// </summary>
        public static bool isIPModeChanged = false;
        public static bool isIPAddressChanged = false;
        public static bool isPortNoChanged = false;
        public static bool isGatewayChanged = false;
        public static bool isMaskChanged = false;
        public static bool isAPSSIDChanged = false;
        public static bool isPwdChanged = false;
        public static bool isAuthChanged = false;
        public static bool isEncrypChanged = false;
        //Comm.Setting
        public static bool isBaudRateComChanged = false;
        public static bool isParityComChanged = false;
        public static bool isFlowControlComChanged = false;
        public static bool isDatabitsComChanged = false;
        public static bool isStopBitsComChanged = false;
        //UHF Config
        public static bool isModuleTypeTxtChanged = false;
        public static bool isModuleProtocolTxtChanged = false;
        public static bool isRFOutputPowerComChanged = false;
        public static bool isModuleVersionTxtChanged = false;
        public static bool isModuleNumberTxtChanged = false;
        public static bool isRFRegulationsComChanged = false;
        public static bool isTagTypeComChanged = false;
        public static bool isAdaptiveAntennaComChanged = false;
        public static bool isPositionTagChanged = false;
        //Action Parameters
        public static bool isWriteRetriesComChanged = false;
        public static bool isTryEncodingLabelsComChanged = false;
        public static bool isVoidPrintSpeedComChanged = false;
        public static bool isLengthOfVoidPrintoutChanged = false;
        public static bool isErrorHandlingComChanged = false;
        public static bool isReadWriteAfterCutComChanged = false;
        public static bool isNumOfValidLabelChanged = false;
        public static bool isNumOfVoidLabelChanged = false;
        //Other Config
        public static bool isRfidCalibrateModeComChanged = false;
        /// <summary>
        /// Like every flag here it starts false at process start and, being static, keeps its value
        /// across windows until some code resets it.
        /// </summary>
        public static bool isShiftRWPositionComChanged = false;
    }
}
