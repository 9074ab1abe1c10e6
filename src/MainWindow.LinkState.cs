using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using InTheHand.Net.Bluetooth;
using System.Net.NetworkInformation;
using System.Media;
using System.Net.Sockets;
using System.Windows.Shell;
using System.Windows.Media.Animation;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These fields are set at run time and stay null, false or zero until then.
        /// </summary>
        private string OSVersion;               //the OS version
        private string DeviceType;              //device type
        private bool IsRelease;                 //version type
        private bool IsIxvenor;                   //action open type
        private bool IsNoBrand;                 //brand function

        /// <summary>
        /// WiFi and Ethernet each keep their own address and port, so switching links does not lose
        /// the other's settings.
        /// </summary>
        private string WIFIIPAddress;           //wifi IP
        private int WifiPortNo;                 //端口
        private string RS232PortName;           //com port
        private string EthernetIP;              //net IP address
        /// <summary>
        /// Held as a string, unlike WifiPortNo, so it must be parsed before use as a number.
        /// </summary>
        private string EthernetPort;            
    }
}
