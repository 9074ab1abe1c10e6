/*
 * Shared state for the window's printer communication, kept in fields so that every part of the
 * partial class can reach it. Most settings areas pair a 64-byte buffer with a settings struct
 * from the Struct namespace, and the struct is created here so it is never null. Flags then record
 * which tabs have been read or loaded, and the last group holds the timeout timer, gateway and
 * ping thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
namespace PirnterUtility
{
    using Struct;

    partial class MainWindow
    {
        //实例化各个结构体以及其对应的存储的数据(和打印机进行通讯用的)

        #region PI
        private byte[] PIData = new byte[64];
        private PrinterSettings.PI_SETTING PIS = new PrinterSettings.PI_SETTING();
        #endregion
        #region GN
        private byte[] GNData = new byte[64];
        private GenericSettings.GN_SETTING GNS = new GenericSettings.GN_SETTING();

        #endregion
        #region SensorData
        /// <summary>
        /// Unlike the other areas, sensor data has only its 64-byte buffer and no settings struct
        /// beside it.
        /// </summary>
        private byte[] SensorData = new byte[64];

        #endregion
        #region RFIDData
        private byte[] RFMData = new byte[64];
        private RFIDModuleSettings.RFIDModule_SETTING RFM = new RFIDModuleSettings.RFIDModule_SETTING();

        #endregion
        #region RFIDSetting
        /// <summary>
        /// RFIDData is a separate buffer from RFMData above, so module data and RFID settings do
        /// not share storage.
        /// </summary>
        private byte[] RFIDData = new byte[64];
        private RFIDSettings.RFID_SETTING RFID = new RFIDSettings.RFID_SETTING();
        #endregion
        #region ReadRFIDData
        private byte[] ReadRFIDData = new byte[64];
        private ReadRFIDSettings.ReadRFID_SETTING ReadRFID = new ReadRFIDSettings.ReadRFID_SETTING();

        #endregion
        #region DeviceTab
        private byte[] DeviceData = new byte[64];
        private CommInterfaceSetting.DEVICE_SETTING CIFS = new CommInterfaceSetting.DEVICE_SETTING();

        #endregion
        #region SYS
        private byte[] SYSData = new byte[64];
        private SystemSettings.SY_SETTING SYS = new SystemSettings.SY_SETTING();
        #endregion
        //标志位
        #region Usedtags    
        private int DEVICE_SETTING = 0;

        /// <summary>
        /// These read flags all start false, so no tab counts as read when the window opens.
        /// </summary>
        private bool isReadGNData = false;   //通用设置标签读取状态
        private bool isReadPIData = false;   //打印机信息标签读取状态
        private bool isReadSensorSetting = false;//Sensor设置标签
        private bool isReadRFIDSetting = false; //RFID设置标签状态标志
        private bool isReadRFIDModule = false; //rfid设置模块读取
        private string unitType = "mm";

        /// <summary>
        /// Null until data is assigned, so code that reads it must handle null.
        /// </summary>
        private byte[] binData = null; //barcode bin data
        private bool isGetDPI = false;  //是否读取DPI
        private bool IsRFID_Q = false;  //read write rfid label
        private bool isUSBFinishReceiveData = false;//标志USB完整接收数据包
        /// <summary>
        /// The mode is a string, not a bool, and it starts as "Read".
        /// </summary>
        private string deviceSetAndRead = "Read"; //设备设置读取标志
        #endregion
        //界面是否加载标志位

        #region Loaded

        private bool isBTLoaded = false;
        private bool isWIFILoaded = false;
        private bool isEthernetLoaded = false;

        #endregion
        /// <summary>
        /// Starts null with timerCount at zero, so a timer must be created before it can be started
        /// or stopped.
        /// </summary>
        private System.Timers.Timer timer = null;      //超时定时器
        private int timerCount = 0;
        private string gateway = null;                 //网关
        /// <summary>
        /// Starts null, so code must check it before joining or stopping the thread.
        /// </summary>
        private Thread ThreadPingIP = null;            //检测线程
        private int diskSelection = 0;
        private int ListViewClickNumber = 0;
        //U盘路径
        public static string USBpath;          //U盘路径

    }
}
