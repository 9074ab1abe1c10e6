/*
 * Sends the printer one clock-setting command built from the time in the text box, over whichever
 * link DeviceType names, using the link fields set on the dialog. The text must match TimeFormat
 * exactly in the invariant culture, or nothing is sent. USB and RS232 are opened, sent to, polled
 * and closed here; Wi-Fi and Ethernet go through SocketSet, which connects, sends, polls and
 * disconnects. The polling loops sleep on the UI thread, so the window does not respond while they
 * run.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using PirnterUtility.Tool;

namespace PirnterUtility
{
    /// <summary>
    /// Sets the printer's clock over the link MainWindow gives it. The date and time the user
    /// sets (now by default) go out as "&SET,RTC,(U|R|W|E),yyyy/MM/dd HH:mm:ss\r\n", the link
    /// letter in the third field as in the window's other set commands.
    /// </summary>
    class RTC : Window
    {
        public string DeviceType;
        public string USBpath;
        public string WIFIIPAddress;
        public int WifiPortNo;
        public string RS232PortName;
        public string EthernetIP;
        public string EthernetPort;

        private const string TimeFormat = "yyyy/MM/dd HH:mm:ss";
        private TextBox TimeTxt = new TextBox();

        public RTC()
        {
            TimeTxt.Width = 150;
            // The invariant culture keeps the slashes and colons, which a local culture could
            // replace with its own separators.
            TimeTxt.Text = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
            DialogLayout.Build(this, "RTCTitle",
                DialogLayout.Row(DialogLayout.Caption("RTCTime"), TimeTxt),
                DialogLayout.KeyButton("RTCSet", SetBtn_Click));
        }

        private void SetBtn_Click(object sender, RoutedEventArgs e)
        {
            DateTime time;
            if (!DateTime.TryParseExact(TimeTxt.Text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                MessageBox.Show(FindResource("ErrorFormat") as string);
                return;
            }
            // The third field is the first letter of DeviceType, so "RS232" gives "&SET,RTC,R,"
            // and "WIFI" gives W. A null DeviceType leaves the field empty, and no case below
            // matches it, so nothing is sent.
            byte[] cmd = Encoding.Default.GetBytes("&SET,RTC," + DeviceType?.Substring(0, 1) + "," + time.ToString(TimeFormat, CultureInfo.InvariantCulture) + "\r\n");
            string msg = FindResource("SettingComplete") as string;
            string errMsg = FindResource("SetFail") as string;
            // each link is opened, sent the set command, waited on until the reply is handled,
            // and closed, as MainWindow's send methods do
            switch (DeviceType)
            {
                case "USB":
                    if (USBpath != null && USBConnect.ConnectUSBDevice(USBpath) == 1)
                    {
                        bool finished = USBConnect.USBSendCMD("Set", cmd, null, msg, errMsg, false);
                        // Polls every 10 ms until USBSendCMD has returned true or
                        // USBConnect.isSettingOK becomes true.
                        while (!finished && !USBConnect.isSettingOK)
                            Thread.Sleep(10);
                    }
                    else
                    {
                        MessageBox.Show(FindResource("NotSettingUSBport") as string);
                    }
                    USBConnect.closeHandle();
                    break;
                case "RS232":
                    // CloseSerialPort runs both before the open and after the send, whichever
                    // branch was taken.
                    RS232Connect.CloseSerialPort();
                    if (RS232PortName == null)
                    {
                        MessageBox.Show(FindResource("NotSettingComport") as string);
                    }
                    else if (!RS232Connect.OpenSerialPort(RS232PortName, FindResource("CannotOpenComport") as string))
                    {
                        bool finished = RS232Connect.SerialPortSendCMD("Set", cmd, null, msg, errMsg, false);
                        while (!finished && !RS232Connect.isSettingOK)
                            Thread.Sleep(10);
                    }
                    RS232Connect.CloseSerialPort();
                    break;
                case "WIFI":
                    SocketSet(WIFIIPAddress, WifiPortNo, cmd, msg, errMsg);
                    break;
                case "Ethernet":
                    // A null EthernetPort becomes 0, which SocketSet refuses with its settings
                    // message.
                    SocketSet(EthernetIP, EthernetPort == null ? 0 : int.Parse(EthernetPort), cmd, msg, errMsg);
                    break;
            }
        }

        //sends the set command over a TCP link and waits for the reply
        private void SocketSet(string ip, int port, byte[] cmd, string msg, string errMsg)
        {
            // A missing address or a port of 0 stops here with the same NotSettingEthernet
            // message, for Wi-Fi as well as for Ethernet.
            if (ip == null || port == 0)
            {
                MessageBox.Show(FindResource("NotSettingEthernet") as string);
                return;
            }
            switch (SocketConnect.SocketConnectStatus(ip, port))
            {
                case (int)PrinterConnectStatus.connect:
                    SocketConnect.SocketSendCmd("Set", cmd, null, msg, errMsg);
                    // Polls every 10 ms until SocketConnect.isReceiveData is true, then
                    // disconnects.
                    while (!SocketConnect.isReceiveData)
                        Thread.Sleep(10);
                    SocketConnect.disconnect();
                    break;
                case (int)PrinterConnectStatus.timeout:
                    MessageBox.Show(FindResource("ConnectTimeout") as string);
                    break;
                // Any status other than connect or timeout is reported as a failed connection.
                default:
                    MessageBox.Show(FindResource("ConnectEhternetFail") as string);
                    break;
            }
        }
    }
}
