/*
 * Turns clicks on the window's function buttons into printer commands, sent over the transport
 * that DeviceType names. Almost every handler switches on DeviceType ("USB", "WIFI", "RS232",
 * "Ethernet"). It then calls USBConnectAndSendCmd, SocketConnectAndSendCmd (with "W" or "E" first)
 * or SerialPortConnect, passing a mode tag, up to two command strings and a boolean. A DeviceType
 * outside those four strings matches no case, so the handler sends nothing. Most command strings
 * carry the transport's letter, for example "&BT_MAC,U\r\n" over USB and "&BT_MAC,R\r\n" over
 * RS232. Shared fields such as deviceSetAndRead, binData and isGetDPI are set before the send
 * call. General settings are saved to and loaded from SettingFile.gns with BinaryFormatter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.IO;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;

using Microsoft.Win32;
using System.IO.Ports;


using PrinterUtility;
using PirnterUtility.Models;




namespace PirnterUtility
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Checks the Wi-Fi form and, if it is complete, sends a "SetDevice" request with both
        /// command strings null and the final flag true; a missing field shows ColumnEmpty and
        /// sends nothing.
        /// </summary>
        private void WriteWIFIBtn_Click(object sender, RoutedEventArgs e)
        {
            // This is assigned before any check, so deviceSetAndRead becomes "wifi" even when a
            // later check makes the method return early.
            deviceSetAndRead = "wifi";
            bool isEmpty = false;
            // An encryption combo with no selection (index -1) stops the method before the
            // mode-specific checks run.
            if (EncrypCom.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show((string)this.FindResource("ColumnEmpty"));
                return;
            }
            // Mode index 1 requires every text box in both Wi-Fi panels to be filled (via
            // CheckWifiTextBoxEmpty), and index 0 requires only the AP name and port; any other
            // index leaves isEmpty false and goes on to send.
            if ((WifiModeCome.SelectedIndex == 1))
            {
                isEmpty = CheckWifiTextBoxEmpty(WifiPanelLeft, WifiPanelRight);
                // When AuthCom is not on its first entry, the password needs at least 8
                // characters. A 7-character password shows Pwd_Warning and returns, and this
                // happens before the ColumnEmpty message even if fields are empty.
                if (AuthCom.SelectedIndex != 0 && PwdTxt.Password.Length < 8)
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("Pwd_Warning"));
                    return;
                }

            }
            else if ((WifiModeCome.SelectedIndex == 0))
            {
                if (APNameTxt.Text == "" || APPortNoTxt.Text == "")
                {
                    isEmpty = true;
                }
            }
            if (!isEmpty)
            {
                // USB and WIFI disable the buttons through EnableOrDisableBtn(false) before
                // sending; the RS232 and Ethernet cases send without disabling them.
                switch (DeviceType)
                {
                    case "USB":
                        {
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice", null, null, true);
                        }
                        break;
                    case "WIFI":
                        {
                            EnableOrDisableBtn(false);
                            // For WIFI, the confirmation box and startTimer() come before the
                            // socket send. MessageBox.Show blocks until it is dismissed, so the
                            // send waits for the user to close the box.
                            System.Windows.MessageBox.Show((string)this.FindResource("wifisetOK"));
                            startTimer();
                            SocketConnectAndSendCmd("W", "SetDevice", null, null, true);
                        }
                        break;
                    case "RS232":
                        {
                            SerialPortConnect("SetDevice", null, null, true);
                        }
                        break;
                    case "Ethernet":
                        {
                            SocketConnectAndSendCmd("E", "SetDevice", null, null, true);
                        }
                        break;
                }
            }
            else
            {
                if (isEmpty)
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("ColumnEmpty"));
                }
            }
        }

        /// <summary>
        /// Sends "&amp;DEFAULT,w\r\n" with mode "Default". For USB, RS232 and Ethernet it then
        /// passes a new WifiDefaultTimer to windowInitial; the WIFI case only sends and never uses
        /// the timer object it created.
        /// </summary>
        private void DefaultWIFIBtn_Click(object sender, RoutedEventArgs e)
        {
            WifiDefaultTimer wifiDefaultTimer = new WifiDefaultTimer();
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&DEFAULT,w\r\n", null, false);
                        windowInitial(wifiDefaultTimer);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&DEFAULT,w\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&DEFAULT,w\r\n", null, false);
                        windowInitial(wifiDefaultTimer);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&DEFAULT,w\r\n", null, false);
                        windowInitial(wifiDefaultTimer);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends a WIFI_OLDMODULECHECK command whose last field is the transport letter in lower
        /// case (u, w, r, e), with mode "Test" and the final flag true.
        /// </summary>
        private void TestWIFIBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Test", "&WIFI_OLDMODULECHECK,u\r\n", null, true);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Test", "&WIFI_OLDMODULECHECK,w\r\n", null, true);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Test", "&WIFI_OLDMODULECHECK,r\r\n", null, true);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Test", "&WIFI_OLDMODULECHECK,e\r\n", null, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends a BT_NAME query with the transport letter in upper case and "g" as the last field,
        /// using mode "ReceiveStrBTName" and no second command.
        /// </summary>
        private void CompareBTBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrBTName", "&BT_NAME,U,g\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrBTName", "&BT_NAME,W,g\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrBTName", "&BT_NAME,R,g\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrBTName", "&BT_NAME,E,g\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks the Bluetooth section in deviceSetAndRead, then sends two GET,DV commands per
        /// transport: the first ends in ",s" and the second in ",d", e.g. "&amp;GET,DV,U,s\r\n"
        /// then "&amp;GET,DV,U,d\r\n" over USB.
        /// </summary>
        private void LoadBlueBtn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "bluetooth";
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n", false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n", false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n", false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n", false);
                    }
                    break;
            }

        }

        /// <summary>
        /// Needs both the PIN and the name to be non-empty; otherwise it shows ColumnEmpty. Unlike
        /// the Wi-Fi write, the final flag is false, and only the USB case disables the buttons
        /// first.
        /// </summary>
        private void WriteBlueBtn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "bluetooth";
            // Only the two text boxes are checked, so a PIN or name of any length or content is
            // accepted here.
            if (BluePinTxt.Text != "" && BlueNameTxt.Text != "")
            {
                switch (DeviceType)
                {
                    case "USB":
                        {
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice", null, null, false);
                        }
                        break;
                    case "WIFI":
                        {
                            SocketConnectAndSendCmd("W", "SetDevice", null, null, false);
                        }
                        break;
                    case "RS232":
                        {
                            SerialPortConnect("SetDevice", null, null, false);
                        }
                        break;
                    case "Ethernet":
                        {
                            SocketConnectAndSendCmd("E", "SetDevice", null, null, false);
                        }
                        break;
                }
            }
            else
            {
                System.Windows.MessageBox.Show((string)this.FindResource("ColumnEmpty"));
            }
        }

        /// <summary>
        /// Sends "&amp;DEFAULT,b\r\n" the same way over every transport; unlike the Wi-Fi default,
        /// no window is opened afterwards.
        /// </summary>
        private void DefaultBlueBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&DEFAULT,b\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&DEFAULT,b\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&DEFAULT,b\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&DEFAULT,b\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends BT_REINIT with the lower-case transport letter as the last field and the final
        /// flag true, matching the pattern of the Wi-Fi test.
        /// </summary>
        private void TestBlueBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Test", "&BT_REINIT,u\r\n", null, true);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Test", "&BT_REINIT,w\r\n", null, true);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Test", "&BT_REINIT,r\r\n", null, true);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Test", "&BT_REINIT,e\r\n", null, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends a BT_MAC query that ends with the upper-case transport letter and has no further
        /// field, using mode "ReceiveString".
        /// </summary>
        private void QueryBTMacBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveString", "&BT_MAC,U\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveString", "&BT_MAC,W\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveString", "&BT_MAC,R\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveString", "&BT_MAC,E\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads SettingFile.gns from the current working directory, deserializes it as
        /// GenricSettings, applies it with LoadGNsettings, then enables WriteGNBtn and calls
        /// enableLengthColumn.
        /// </summary>
        private void LoadFileBtn_Click(object sender, RoutedEventArgs e)
        {
            IFormatter ifor = new BinaryFormatter();
            Stream streamFileInfo = null;
            try
            {
                streamFileInfo = new FileStream("SettingFile.gns", FileMode.Open, FileAccess.Read, FileShare.Read);
                // A zero-length file shows GNSettingEmpty and is never passed to the formatter.
                if (!(streamFileInfo.Length == 0))
                {
                    // UnitCom is reset to its first entry before deserialization, so the reset
                    // stays in place even if loading then fails with LoadFail.
                    UnitCom.SelectedIndex = 0;
                    ComboBox sender1 = new System.Windows.Controls.ComboBox();
                    sender1.SelectionChanged += UnitCom_SelectionChanged;
                    // The cast throws InvalidCastException when the file holds some other
                    // serialized type; the filtered catch below handles it together with
                    // SerializationException.
                    GenricSettings gnSettingInfo = (GenricSettings)ifor.Deserialize(streamFileInfo);
                    // The stream is closed as soon as the object is read, so the file is not held
                    // open while the settings are applied. The finally block closes it again,
                    // which FileStream allows, and it also covers the paths where an exception
                    // comes before this line.
                    streamFileInfo.Close();
                    LoadGNsettings(gnSettingInfo);
                    isReadGNData = true;
                    if (isReadGNData)
                    {
                        WriteGNBtn.IsEnabled = true;
                    }
                    enableLengthColumn();
                }
                else
                {

                    System.Windows.MessageBox.Show((string)this.FindResource("GNSettingEmpty"));
                }
            }
            catch (FileNotFoundException)
            {
                System.Windows.MessageBox.Show((string)this.FindResource("NotFoundSettingFile"));
            }
            catch (Exception ex) when (ex is SerializationException || ex is InvalidCastException)
            {
                System.Windows.MessageBox.Show((string)this.FindResource("LoadFail"));
            }
            finally
            {
                streamFileInfo?.Close();
            }

        }

        /// <summary>
        /// Saves only when no text box and no combo box in the general-settings panels is empty;
        /// otherwise it shows ColumnEmpty.
        /// </summary>
        private void SaveFileBtn_Click(object sender, RoutedEventArgs e)
        {
            bool isTextBoxEmpty = CheckTextBoxEmpty(GNPanelLeft, GNPanelRight);
            bool isComboBoxEmpty = CheckComboBoxEmpty(GNPanelLeft, GNPanelRight);
            if (!isTextBoxEmpty && !isComboBoxEmpty)
            {
                IFormatter ifor = new BinaryFormatter();
                // FileMode.Create truncates any existing file, and FileShare.None keeps other
                // opens out while it is being written.
                Stream streamFileInfo = new FileStream("SettingFile.gns", FileMode.Create, FileAccess.Write, FileShare.None);
                // LoadFileBtn_Click casts what it reads back to GenricSettings, so the object
                // returned by SaveGNsettings must deserialize as that type, or later loading shows
                // LoadFail.
                ifor.Serialize(streamFileInfo, SaveGNsettings());
                streamFileInfo.Close();
            }
            else
            {
                if (isTextBoxEmpty || isComboBoxEmpty)
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("ColumnEmpty"));
                }
            }
        }

        /// <summary>
        /// Sends the text typed by the user as the command, with mode "Default". Nothing is
        /// appended, so unlike the fixed commands in this class no "\r\n" ends it unless the user
        /// typed one.
        /// </summary>
        private void SendCommandBtn_Click(object sender, RoutedEventArgs e)
        {
            string cmd = CommandContentTxt.Text;
            // Empty text shows CommandEmpty and returns before any transport is touched.
            if (CommandContentTxt.Text == "")
            {
                System.Windows.MessageBox.Show((string)this.FindResource("CommandEmpty"));
                return;
            }
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", cmd, null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", cmd, null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", cmd, null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", cmd, null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// After the user picks a file, reads all of it into binData and then sends mode "File"
        /// with no command strings; cancelling the dialog does nothing.
        /// </summary>
        private void SendFileBtn_Click(object sender, RoutedEventArgs e)
        {

            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            if (ofd.ShowDialog() == true)
            {
                FileStream fileStream = new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                // The whole file is held in memory. Convert.ToInt32 throws OverflowException when
                // the length exceeds Int32.MaxValue, so files of 2 GB or more fail at this line.
                binData = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                fileStream.Close();
                binaryReader.Close();
                switch (DeviceType)
                {
                    case "USB":
                        {
                            USBConnectAndSendCmd("File", null, null, false);
                        }
                        break;
                    case "WIFI":
                        {
                            SocketConnectAndSendCmd("W", "File", null, null, false);
                        }
                        break;
                    case "RS232":
                        {
                            SerialPortConnect("File", null, null, false);
                        }
                        break;
                    case "Ethernet":
                        {
                            SocketConnectAndSendCmd("E", "File", null, null, false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Like SendFileBtn_Click it reads the chosen file into binData, but it only shows the file
        /// and enables upload rather than sending. Paths that isFileNameContainCN flags show
        /// PathContainCN and are not read.
        /// </summary>
        private void SelectFileBtn_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            if (ofd.ShowDialog() == true)
            {
                string name = ofd.FileName;
                if (isFileNameContainCN(name))
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("PathContainCN"));
                    return;
                }
                FileStream fileStream = new FileStream(name, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                binData = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                fileStream.Close();
                binaryReader.Close();
                FileNameTxt.Text = System.IO.Path.GetFileName(ofd.FileName);
                // The size is read again from FileInfo and shown with a suffix, e.g. a 1024-byte
                // file shows "1024(Byte)".
                FileSizeTxt.Text = new System.IO.FileInfo(ofd.FileName).Length.ToString() + "(Byte)";
                // Both texts were just assigned non-null strings, so the upload button is enabled
                // whenever a file has been read.
                if (FileNameTxt.Text != null && FileSizeTxt.Text != null)
                {
                    UploadFileBtn.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Each case passes DeviceType.Substring(0, 1) to ConvertUploadFiletoArray, which gives
        /// "U", "W", "R" or "E" for the four types. Then it sends mode "UploadFileList" with no
        /// command strings. In this class, the button is enabled by SelectFileBtn_Click after a
        /// file has been read into binData.
        /// </summary>
        private void UpLoadFileBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        ConvertUploadFiletoArray(DeviceType.Substring(0, 1));
                        USBConnectAndSendCmd("UploadFileList", null, null, false);
                    }
                    break;
                case "WIFI":
                    {
                        ConvertUploadFiletoArray(DeviceType.Substring(0, 1));
                        SocketConnectAndSendCmd("W", "UploadFileList", null, null, false);
                    }
                    break;
                case "RS232":
                    {
                        ConvertUploadFiletoArray(DeviceType.Substring(0, 1));
                        SerialPortConnect("UploadFileList", null, null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        ConvertUploadFiletoArray(DeviceType.Substring(0, 1));
                        SocketConnectAndSendCmd("E", "UploadFileList", null, null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens an RTC window with the current DeviceType. Only the connection values of that
        /// transport are copied, e.g. just RS232PortName for RS232, and the other connection
        /// properties are not set here.
        /// </summary>
        private void RTCBtn_Click(object sender, RoutedEventArgs e)
        {
            RTC rtc = new RTC();
            rtc.DeviceType = DeviceType;
            switch (DeviceType)
            {
                case "USB":
                    {
                        rtc.USBpath = USBpath;
                    }; break;
                case "WIFI":
                    {
                        rtc.WIFIIPAddress = WIFIIPAddress;
                        rtc.WifiPortNo = WifiPortNo;
                    }; break;
                case "RS232":
                    {
                        rtc.RS232PortName = RS232PortName;
                    }; break;
                case "Ethernet":
                    {
                        rtc.EthernetIP = EthernetIP;
                        rtc.EthernetPort = EthernetPort;
                    }; break;
            }
            windowInitial(rtc);
        }

        /// <summary>
        /// Sends "&amp;DEFAULT,f\r\n" with mode "Default" over each transport; the different case
        /// order does not change behaviour, since each case ends in break.
        /// </summary>
        private void FactoryDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&DEFAULT,f\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&DEFAULT,f\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&DEFAULT,f\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&DEFAULT,f\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Unlike most commands here, "&amp;TESTPRINT,n\r\n" carries no transport letter, so the
        /// same string goes out over all four transports.
        /// </summary>
        private void PrintTestPageBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&TESTPRINT,n\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&TESTPRINT,n\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&TESTPRINT,n\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&TESTPRINT,n\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends "&amp;CUT,1\r\n" over every transport with mode "Default"; CutBackwardBtn_Click
        /// differs only in sending 0 instead of 1.
        /// </summary>
        private void CutForwardBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&CUT,1\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&CUT,1\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&CUT,1\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&CUT,1\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same pattern as CutForwardBtn_Click with "&amp;CUT,0\r\n".
        /// </summary>
        private void CutBackwardBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("Default", "&CUT,0\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("Default", "&CUT,0\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "Default", "&CUT,0\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "Default", "&CUT,0\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the TEST,READ,AUTOBAS query with the upper-case transport letter as the third
        /// field and mode "ReceiveStrAuto".
        /// </summary>
        private void QueryBasBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrAuto", "&TEST,READ,U,AUTOBAS\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrAuto", "&TEST,READ,W,AUTOBAS\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrAuto", "&TEST,READ,R,AUTOBAS\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrAuto", "&TEST,READ,E,AUTOBAS\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends TEST,DISK,ENABLE with the transport letter in the third field, using mode
        /// "ReceiveStrMS".
        /// </summary>
        private void EnableMStorageBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrMS", "&TEST,DISK,U,ENABLE\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrMS", "&TEST,DISK,W,ENABLE\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrMS", "&TEST,DISK,R,ENABLE\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrMS", "&TEST,DISK,E,ENABLE\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens a ChkFormat window through windowInitial and then reads isFormat, so the format
        /// request is sent only if isFormat is true by the time windowInitial returns.
        /// </summary>
        private void FormatDiskBtn_Click(object sender, RoutedEventArgs e)
        {
            ChkFormat initWindow = new ChkFormat();
            windowInitial(initWindow);
            if (isFormat)
            {
                switch (DeviceType)
                {
                    case "USB":
                        {
                            // diskSelection is appended as the last field, e.g. if it held "A" the
                            // USB command would be "&TEST,DISK,U,FORMAT,A\r\n".
                            USBConnectAndSendCmd("ReceiveStrFormat", "&TEST,DISK,U,FORMAT," + diskSelection + "\r\n", null, false);
                        }
                        break;
                    case "WIFI":
                        {
                            SocketConnectAndSendCmd("W", "ReceiveStrFormat", "&TEST,DISK,W,FORMAT," + diskSelection + "\r\n", null, false);
                        }
                        break;
                    case "RS232":
                        {
                            SerialPortConnect("ReceiveStrFormat", "&TEST,DISK,R,FORMAT," + diskSelection + "\r\n", null, false);
                        }
                        break;
                    case "Ethernet":
                        {
                            SocketConnectAndSendCmd("E", "ReceiveStrFormat", "&TEST,DISK,E,FORMAT," + diskSelection + "\r\n", null, false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the disk INFO query for the current diskSelection with mode "ReceiveStrDInfo".
        /// Unlike formatting, it asks for no confirmation first.
        /// </summary>
        private void GetDiskInfoBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrDInfo", "&TEST,DISK,U,INFO," + diskSelection + "\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrDInfo", "&TEST,DISK,W,INFO," + diskSelection + "\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrDInfo", "&TEST,DISK,R,INFO," + diskSelection + "\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrDInfo", "&TEST,DISK,E,INFO," + diskSelection + "\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The checked memory radio picks the last field: r for Dram, f for Flash, e for Nand. Each
        /// sends a pair of FILELIST commands marked s and d, e.g. "&amp;TEST,FILELIST,W,s,f\r\n"
        /// then "&amp;TEST,FILELIST,W,d,f\r\n" for Flash over WIFI. If no radio is checked, nothing
        /// is sent.
        /// </summary>
        private void LoadFileListButton_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        // isGetDPI is set to true only in the USB branch; the other transports
                        // leave it unchanged.
                        isGetDPI = true;
                        if (DramRadio.IsChecked == true)
                        {
                            USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,r\r\n", "&TEST,FILELIST,U,d,r\r\n", false);
                        }
                        else if (FlashRadio.IsChecked == true)
                        {
                            USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,f\r\n", "&TEST,FILELIST,U,d,f\r\n", false);
                        }
                        else if (NandRadio.IsChecked == true)
                        {
                            USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,e\r\n", "&TEST,FILELIST,U,d,e\r\n", false);
                        }
                    }
                    break;
                case "WIFI":
                    {
                        if (DramRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,r\r\n", "&TEST,FILELIST,W,d,r\r\n", false);
                        }
                        else if (FlashRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,f\r\n", "&TEST,FILELIST,W,d,f\r\n", false);
                        }
                        else if (NandRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,e\r\n", "&TEST,FILELIST,W,d,e\r\n", false);
                        }
                    }
                    break;
                case "RS232":
                    {
                        if (DramRadio.IsChecked == true)
                        {
                            SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,r\r\n", "&TEST,FILELIST,R,d,r\r\n", false);
                        }
                        else if (FlashRadio.IsChecked == true)
                        {
                            SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,f\r\n", "&TEST,FILELIST,R,d,f\r\n", false);
                        }
                        else if (NandRadio.IsChecked == true)
                        {
                            SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,e\r\n", "&TEST,FILELIST,R,d,e\r\n", false);
                        }
                    }
                    break;
                case "Ethernet":
                    {
                        if (DramRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,r\r\n", "&TEST,FILELIST,E,d,r\r\n", false);
                        }
                        else if (FlashRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,f\r\n", "&TEST,FILELIST,E,d,f\r\n", false);
                        }
                        else if (NandRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,e\r\n", "&TEST,FILELIST,E,d,e\r\n", false);
                        }
                    }
                    break;
            }
        }

        private void DeleteFileListButton_Click(object sender, RoutedEventArgs e)
        {
            // memoryType stays null when no memory radio is checked. Concatenation turns null into
            // an empty field, e.g. "&FILEDELETE,U,,name\r\n".
            string memoryType = null;
            if (DramRadio.IsChecked == true)
            {
                memoryType = "r";
            }
            else if (FlashRadio.IsChecked == true)
            {
                memoryType = "f";
            }
            else if (NandRadio.IsChecked == true)
            {
                memoryType = "e";
            }
            if (lvUsers1.SelectedItems.Count != 0)
            {
                // Only the first selected item is deleted, and its ToString() text is used as the
                // file name in the command.
                string selectedFileName = lvUsers1.SelectedItems[0].ToString();
                switch (DeviceType)
                {
                    case "USB":
                        {
                            USBConnectAndSendCmd("DeleteFileList", "&FILEDELETE,U," + memoryType + "," + selectedFileName + "\r\n", null, false);
                        }
                        break;
                    case "WIFI":
                        {
                            SocketConnectAndSendCmd("W", "DeleteFileList", "&FILEDELETE,W," + memoryType + "," + selectedFileName + "\r\n", null, false);
                        }
                        break;
                    case "RS232":
                        {
                            SerialPortConnect("DeleteFileList", "&FILEDELETE,R," + memoryType + "," + selectedFileName + "\r\n", null, false);
                        }
                        break;
                    case "Ethernet":
                        {
                            SocketConnectAndSendCmd("E", "DeleteFileList", "&FILEDELETE,E," + memoryType + "," + selectedFileName + "\r\n", null, false);
                        }
                        break;
                }
            }
            else
            {
                // With nothing selected, the NoFileSelected warning appears only while
                // ListViewClickNumber is 0; otherwise the click does nothing.
                if (ListViewClickNumber == 0)
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("NoFileSelected"));
                }
            }
        }

        /// <summary>
        /// Sends BUZZER with value 3 and the upper-case transport letter, using mode
        /// "ReceiveStrBuzz"; BuzzOffBtn_Click sends the same with value 0.
        /// </summary>
        private void BuzzOnBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrBuzz", "&BUZZER,U,3\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrBuzz", "&BUZZER,W,3\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrBuzz", "&BUZZER,R,3\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrBuzz", "&BUZZER,E,3\r\n", null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same as BuzzOnBtn_Click, but the last field is 0 instead of 3.
        /// </summary>
        private void BuzzOffBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    {
                        USBConnectAndSendCmd("ReceiveStrBuzz", "&BUZZER,U,0\r\n", null, false);
                    }
                    break;
                case "WIFI":
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrBuzz", "&BUZZER,W,0\r\n", null, false);
                    }
                    break;
                case "RS232":
                    {
                        SerialPortConnect("ReceiveStrBuzz", "&BUZZER,R,0\r\n", null, false);
                    }
                    break;
                case "Ethernet":
                    {
                        SocketConnectAndSendCmd("E", "ReceiveStrBuzz", "&BUZZER,E,0\r\n", null, false);
                    }
                    break;
            }
        }

    }
}
