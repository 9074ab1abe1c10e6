/*
 * Turns printer replies into window state and builds the settings frames sent back to the printer.
 * Each reply handler cleans replies that contain "FB:" with ConvertTool.removeRedundantByte, then
 * either maps the bytes onto a struct or reads them as text, fills the page's controls, and
 * usually enables that page's write button and reports LoadOK. The struct-based loaders all
 * overwrite the shared CIFS field, so it holds whichever settings reply arrived last. The frame
 * builders work the other way: they read the controls into settings structures or byte buffers and
 * wrap the payload as "&SET,<code>,<Interface>,<length>," + payload + "\r\n". The GN and SR
 * builders reuse the GNData and SensorData buffers from an earlier read when one exists.
 */
namespace PirnterUtility
{
    using InTheHand.Net;
    using InTheHand.Net.Bluetooth;
    using InTheHand.Net.Sockets;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using System.Net.Sockets;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using GalaSoft.MvvmLight.Messaging;
    using PirnterUtility.Struct;
    using PirnterUtility.Tool;
    using System.Windows.Threading;
    using System.Text.RegularExpressions;
    using System.Resources;
    using System.Security.Permissions;

    public partial class MainWindow : Window
    {
        #region Column Data Page

        /// <summary>
        /// 設定乙太網路頁面數值
        /// </summary>
        /// <param name="data"></param>
        private void SetEthernetColumnData(byte[] data)
        {
            byte[] tempArray = null;
            // Replies carrying "FB:" go through removeRedundantByte before struct parsing. Other
            // replies are parsed exactly as received.
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            // The struct is mapped straight from the raw bytes, so the reply must match the
            // DEVICE_SETTING layout. CIFS is shared with the other loaders in this file and is
            // replaced here as a whole.
            CIFS = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(tempArray, typeof(CommInterfaceSetting.DEVICE_SETTING));
            // getCombineValue turns the struct's address array into display text. The second
            // argument only tells it which kind of address it is handling.
            NetIPTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_IP, "IP");
            NetMaskTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_NetMask, "MASK");
            NetGatewayTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_Gateway, "GATEWAY");
            DHCPTimeoutTxt.Text = CIFS.umEthernet_DHCP_timeout.ToString();
            NetPortNoTxt.Text = CIFS.umEthernet_PortNum.ToString();
            NetPrinterNameTxt.Text = CIFS.assNETName;
            // Only 0 and 1 are mapped. Any other value leaves the IP mode combo box on its current
            // selection.
            int enIPMode = CIFS.umEthernet_EnDHCP;
            if (enIPMode == 0){
                NetIPModeCome.SelectedIndex = 0;
            }
            else if (enIPMode == 1){
                NetIPModeCome.SelectedIndex = 1;
            }
            // Writing is allowed only after a load has filled CIFS and the text boxes.
            // isEthernetLoaded records that the Ethernet page now holds printer values.
            WriteNetBtn.IsEnabled = true;
            isEthernetLoaded = true;
            MessageBoxUIUpdate((this.FindResource("LoadOK") as string));
        }

        /// <summary>
        /// 詢問印表機IP
        /// </summary>
        /// <param name="data"></param>
        private void setEnquiryIPWindow(byte[] data)
        {
            // The dialog is created first, so its text boxes can be filled before windowInitial
            // shows it.
            EnqueryIP enqueryIPDia = new EnqueryIP();
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            // This uses the IP_INFO layout rather than DEVICE_SETTING, so this reply never touches
            // CIFS.
            IPINFO.IP_INFO ipInfo = (IPINFO.IP_INFO)ConvertTool.BytesToStruct(tempArray, typeof(IPINFO.IP_INFO));

            enqueryIPDia.IPTxT.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_IP, "IP");
            enqueryIPDia.MaskTxt.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_NetMask, "MASK");
            enqueryIPDia.GatewayTxt.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_Gateway, "GATEWAY");

            windowInitial(enqueryIPDia);
        }
        /// <summary>
        /// 設定序列傳輸埠頁面數值
        /// </summary>
        /// <param name="data"></param>
        private void SetRS232ColumnData(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            // CIFS is refilled from the serial-port reply, replacing any values loaded earlier by
            // another page.
            CIFS = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(tempArray, typeof(CommInterfaceSetting.DEVICE_SETTING));
            // The combo box order is 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200. For
            // example, 9600 selects index 3. A rate not in this list leaves the current selection
            // unchanged.
            switch (CIFS.ulRS232_BaudRate)
            {
                case 1200:
                    BaudRateCom.SelectedIndex = 0;
                    break;
                case 2400:
                    BaudRateCom.SelectedIndex = 1;
                    break;
                case 4800:
                    BaudRateCom.SelectedIndex = 2;
                    break;
                case 9600:
                    BaudRateCom.SelectedIndex = 3;
                    break;
                case 19200:
                    BaudRateCom.SelectedIndex = 4;
                    break;
                case 38400:
                    BaudRateCom.SelectedIndex = 5;
                    break;
                case 57600:
                    BaudRateCom.SelectedIndex = 6;
                    break;
                case 115200:
                    BaudRateCom.SelectedIndex = 7;
                    break;
            }
            // 7 data bits map to index 0 and 8 map to index 1. Any other value leaves the
            // selection unchanged.
            if (CIFS.umRS232_DataBits == 7)
            {
                DatabitsCom.SelectedIndex = 0;
            }
            else if (CIFS.umRS232_DataBits == 8)
            {
                DatabitsCom.SelectedIndex = 1;
            }
            // Parity is used directly as the combo box index, so the printer's parity numbering
            // must match the item order.
            ParityCom.SelectedIndex = CIFS.umRS232_Parity;
            // 1 stop bit maps to index 0 and 2 stop bits map to index 1. Other values are ignored.
            if (CIFS.umRS232_StopBits == 1)
            {
                StopBitsCom.SelectedIndex = 0;
            }
            else if (CIFS.umRS232_StopBits == 2)
            {
                StopBitsCom.SelectedIndex = 1;
            }
            // Flow control is also used as a raw index into the combo box.
            FlowControlCom.SelectedIndex = CIFS.umRS232_FlowCtrl;
            SetRS232Btn.IsEnabled = true;
            MessageBoxUIUpdate((this.FindResource("LoadOK") as string));
        }
        /// <summary>
        /// 設定WIFI頁面數值
        /// </summary>
        /// <param name="data"></param>
        private void SetWifiColumnData(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            CIFS = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(tempArray, typeof(CommInterfaceSetting.DEVICE_SETTING));

            // A link value of 0 means disconnected and shows the grey image. Any non-zero value
            // counts as connected and shows the green image.
            if (System.Convert.ToInt32(CIFS.usWifi_Link) == 0)
            {
                WifiConnectLabel.Content = (this.FindResource("Disonnected") as string);
                WifiConnectImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
            }
            else
            {
                WifiConnectLabel.Content = (this.FindResource("Connected") as string);
                WifiConnectImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
            }

            IPTxt.Text = (ConvertTool.getCombineValue(CIFS.ausWifi_IP, "IP"));
            GatewayTxt.Text = (ConvertTool.getCombineValue(CIFS.ausWifi_Gateway, "GATEWAY"));
            // The same Wi-Fi port number fills both the station port box and the AP port box.
            PortNoTxt.Text = (CIFS.umWifi_PortNum.ToString());
            APPortNoTxt.Text = (CIFS.umWifi_PortNum.ToString());
            MaskTxt.Text = (ConvertTool.getCombineValue(CIFS.ausWifi_NetMask, "MASK"));
            PrinterNameTxt.Text = (CIFS.assNETName);
            // The DHCP flag and the Wi-Fi mode are both used directly as combo box indexes.
            IPModeCome.SelectedIndex = CIFS.umWifi_EnDHCP;
            WifiModeCome.SelectedIndex = System.Convert.ToInt32(CIFS.usWifi_Mode);

            int encrypModeNum = System.Convert.ToInt32(CIFS.usWifi_EncryptAlgorithm);
            int authModeNum = System.Convert.ToInt32(CIFS.usWifi_AuthMode);
            // Encryption codes 0, 3 and 4 map to indexes 0, 1 and 2. For example, code 4 selects
            // index 2. Other codes leave the selection unchanged.
            if (encrypModeNum == 3)
            {
                EncrypCom.SelectedIndex = 1;
            }
            else if (encrypModeNum == 4)
            {
                EncrypCom.SelectedIndex = 2;
            }
            else if (encrypModeNum == 0)
            {
                EncrypCom.SelectedIndex = 0;
            }

            // Authentication codes 0, 2 and 3 map to indexes 0, 1 and 2. Other codes leave the
            // selection unchanged.
            if (authModeNum == 2)
            {
                AuthCom.SelectedIndex = 1;
            }
            else if (authModeNum == 3)
            {
                AuthCom.SelectedIndex = 2;
            }
            else if (authModeNum == 0)
            {
                AuthCom.SelectedIndex = 0;
            }
            APNameTxt.Text = (CIFS.assWifi_AP_Name);
            APSSIDTxt.Text = (CIFS.assAPSSID);
            // The stored password goes into a PasswordBox, so it is masked on screen but still
            // held in CIFS.
            PwdTxt.Password = (CIFS.assPassword);
            WriteWIFIBtn.IsEnabled = true;

            isWIFILoaded = true;
            MessageBoxUIUpdate((this.FindResource("LoadOK") as string));

        }

        /// <summary>
        /// 設定TID頁面數值
        /// </summary>
        /// <param name="data"></param>
        private void SetTIDColumnData(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            CIFS = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(tempArray, typeof(CommInterfaceSetting.DEVICE_SETTING));
            // The gap detection type is used as the index. The write button is enabled only when
            // that index is 0 or 1, and it is never disabled here.
            GapDetTypeCom.SelectedIndex = System.Convert.ToInt32(CIFS.usGapDetType);
            if (GapDetTypeCom.SelectedIndex == 0 || GapDetTypeCom.SelectedIndex == 1)
            {
                GapDetTypeWriteBtn.IsEnabled = true;
            }
            MessageBoxUIUpdate((this.FindResource("LoadOK") as string));
        }
        /// <summary>
        /// 設定藍芽頁面數值
        /// </summary>
        /// <param name="data"></param>
        private void SetBluetoothColumnData(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            CIFS = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(tempArray, typeof(CommInterfaceSetting.DEVICE_SETTING));
            BlueNameTxt.Text = CIFS.ausBTDeviceName;
            // The PIN bytes are decoded as text, then newlines, tabs, spaces and null padding are
            // removed. For example, "1234" followed by zero bytes displays as "1234".
            BluePinTxt.Text = System.Text.Encoding.Default.GetString(CIFS.ausBTPincode).Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace(" ", "").Replace("\0", "");
            WriteBlueBtn.IsEnabled = true;

            isBTLoaded = true;
            MessageBoxUIUpdate((this.FindResource("LoadOK") as string));
        }
        /// <summary>
        /// 詢問印表機藍芽MAC位址
        /// </summary>
        /// <param name="data"></param>
        private void setEnquiryBTMacWindow(byte[] data)
        {
            // The MAC dialog is created before parsing, so a parse exception means it is never
            // shown.
            EnqueryBTMAC equiryBtMacDia = new EnqueryBTMAC();
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            // The first three characters of the decoded reply are skipped, whether or not the
            // reply was cleaned above. A reply shorter than three characters throws here.
            string strTemp = System.Text.Encoding.Default.GetString(tempArray).Substring(3);
            string pattern = @"(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})"; // 以2個字元切開
            string replacement = "$1:$2:$3:$4:$5:$6"; // 每兩個字元用:連接
            // Each run of 12 characters becomes six colon-joined pairs, so "0011AABBCCDD" becomes
            // "00:11:AA:BB:CC:DD". If fewer than 12 characters remain, the text is shown
            // unchanged.
            equiryBtMacDia.BtMaceTxt.Text = Regex.Replace(strTemp, pattern, replacement);
            windowInitial(equiryBtMacDia);
        }
        /// <summary>
        /// 詢問乙太網路MAC位址
        /// </summary>
        /// <param name="data"></param>
        private void setEnquiryETHMacWindow(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }
            // Byte 0 is skipped and bytes 1 to 6 are shown as two-digit uppercase hex, so 0x0A
            // appears as "0A". The reply must be at least seven bytes long, or indexing throws.
            NetMacAddLabel.Content = tempArray[1].ToString("X02") + ":" + tempArray[2].ToString("X02") + ":" + tempArray[3].ToString("X02") + ":"
                        + tempArray[4].ToString("X02") + ":" + tempArray[5].ToString("X02") + ":" + tempArray[6].ToString("X02");
        }
        /// <summary>
        /// 讀取EPC CLASS UHF 版權碼
        /// </summary>
        /// <param name="data"></param>
        private void ReadUHFGen2(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }

            // Null padding and CRLF are removed before the length check, so a reply that holds
            // only padding counts as length 0.
            string targetData = System.Text.Encoding.Default.GetString(tempArray).Replace("\0", "").Replace("\r\n", "");
            // Text shorter than four characters is treated as a status reply rather than data. It
            // goes into the result box, the data box is cleared and disabled, and the method
            // returns without enabling buttons or reporting LoadOK.
            if (targetData.Length < 4)
            {
                ReadDataResultGen2Txt.Text = targetData;
                ReadDataGen2Txt.Text = "";
                ReadDataGen2Txt.IsEnabled = false;
                return;
            }
            ReadDataGen2Txt.IsEnabled = true;
            ReadDataGen2Txt.Text = targetData;
            // The success text depends on CurrentLanguage. Both Chinese cultures get the same
            // literal, and every other culture gets "Success".
            if (CurrentLanguage == "zh-TW")
            {
                ReadDataResultGen2Txt.Text = "成功";
            }
            else if (CurrentLanguage == "zh-CN")
            {
                ReadDataResultGen2Txt.Text = "成功";
            }
            else
            {
                ReadDataResultGen2Txt.Text = "Success";
            }

            // Dispatcher.Invoke does not return until the delegate has run on the window's thread.
            // The buttons are therefore re-enabled before the LoadOK message is posted.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), (this.FindResource("LoadOK") as string));
        }
        /// <summary>
        /// 讀取124 UHF 版權碼
        /// </summary>
        /// <param name="data"></param>
        private void ReadUHFGJB(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }

            // This uses the same rule as the EPC Gen2 read: once padding and CRLF are removed,
            // anything shorter than four characters is a status reply.
            string targetData = System.Text.Encoding.Default.GetString(tempArray).Replace("\0", "").Replace("\r\n", "");
            if (targetData.Length < 4)
            {
                ReadDataResultGJBTxt.Text = targetData;
                ReadDataGJBTxt.Text = "";
                ReadDataGJBTxt.IsEnabled = false;
                return;
            }
            ReadDataGJBTxt.IsEnabled = true;
            ReadDataGJBTxt.Text = targetData;
            if (CurrentLanguage == "zh-TW")
            {
                ReadDataResultGJBTxt.Text = "成功";
            }
            else if (CurrentLanguage == "zh-CN")
            {
                ReadDataResultGJBTxt.Text = "成功";
            }
            else
            {
                ReadDataResultGJBTxt.Text = "Success";
            }

            // Buttons are re-enabled and LoadOK is shown only on the data path. A short status
            // reply returns before reaching here.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), (this.FindResource("LoadOK") as string));
        }
        /// <summary>
        /// 讀取ACCESS PWD UHF 
        /// </summary>
        /// <param name="data"></param>
        private void ReadAccessPwdUHF(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }

            // The access password reply is decoded and trimmed the same way as the tag data
            // replies above.
            string targetData = System.Text.Encoding.Default.GetString(tempArray).Replace("\0", "").Replace("\r\n", "");
            if (tempArray != null)
            {
                // Under four characters is status text: it goes into the result box, and the
                // password box is cleared and disabled.
                if (targetData.Length < 4)
                {
                    ReadAccessPwdResultTxt.Text = targetData;
                    ReturnAccessPwdTxt.Text = "";
                    ReturnAccessPwdTxt.IsEnabled = false;
                    return;
                }
                ReturnAccessPwdTxt.IsEnabled = true;
                ReturnAccessPwdTxt.Text = targetData;
                if (CurrentLanguage == "zh-TW")
                {
                    ReadAccessPwdResultTxt.Text = "成功";
                }
                else if (CurrentLanguage == "zh-CN")
                {
                    ReadAccessPwdResultTxt.Text = "成功";
                }
                else
                {
                    ReadAccessPwdResultTxt.Text = "Success";
                }

                // Only a successful read re-enables the buttons and reports LoadOK.
                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), (this.FindResource("LoadOK") as string));
            }
        }
        /// <summary>
        /// 讀取KILL PWD UHF
        /// </summary>
        /// <param name="data"></param>
        private void ReadKillPwdUHF(byte[] data)
        {
            byte[] tempArray = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                tempArray = ConvertTool.removeRedundantByte(data);
            }
            else
            {
                tempArray = data;
            }

            // The kill password reply uses the same four-character rule: shorter text is shown as
            // status, and longer text is shown as the password.
            string targetData = System.Text.Encoding.Default.GetString(tempArray).Replace("\0", "").Replace("\r\n", "");
            if (tempArray != null)
            {
                if (targetData.Length < 4)
                {
                    KillResultTxt.Text = targetData;
                    ReturnKillPwdTxt.Text = "";
                    ReturnKillPwdTxt.IsEnabled = false;
                    return;
                }
                ReturnKillPwdTxt.IsEnabled = true;
                ReturnKillPwdTxt.Text = targetData;
                if (CurrentLanguage == "zh-TW")
                {
                    KillResultTxt.Text = "成功";
                }
                else if (CurrentLanguage == "zh-CN")
                {
                    KillResultTxt.Text = "成功";
                }
                else
                {
                    KillResultTxt.Text = "Success";
                }

                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), (this.FindResource("LoadOK") as string));
            }
        }
        /// <summary>
        /// 藍芽名稱校驗
        /// </summary>
        /// <param name="data"></param>
        public void BTNameCompare(byte[] data)
        {
            string aOkResult = System.Text.Encoding.Default.GetString(data);
            try
            {
                // The first five characters are dropped after CR, LF and null padding are removed.
                // A reply shorter than five characters throws, and the catch reports a failed
                // comparison.
                aOkResult = aOkResult.Replace("\r", "").Replace("\n", "").Replace("\0", "").Remove(0, 5);
                // The reported name must exactly match the name of one of the devices returned by
                // getBTDevice. The comparison is case-sensitive, and the loop stops at the first
                // match.
                BluetoothDeviceInfo[] btInfoArray = getBTDevice();
                bool isExist = false;
                foreach (BluetoothDeviceInfo info in btInfoArray)
                {
                    if (aOkResult == info.DeviceName)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist)
                {

                    System.Windows.MessageBox.Show((this.FindResource("BTCompareSuccess") as string));
                }
                else
                {

                    System.Windows.MessageBox.Show((this.FindResource("BTCompareFail") as string));
                }
            }
            catch
            {
                System.Windows.MessageBox.Show((this.FindResource("BTCompareFail") as string));
            }
        }
        #endregion





        /// <summary>
        /// 詢問儲存設備設備有無狀態
        /// </summary>
        /// <param name="result"></param>
        private void queryBASResult(string result)
        {
            PrinterUtility.BasDialg basResultDialg = new PrinterUtility.BasDialg();


            // Each storage type is found by a digit anywhere in the reply: "0" is DRAM, "1" is
            // Flash and "2" is NAND. For example, "0,2" marks DRAM and NAND as present and Flash
            // as absent. A multi-digit number such as "10" would match both "1" and "0".
            if (result.Contains("0"))
            {

                basResultDialg.DramLabel.Content = this.FindResource("Dram")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();
            }
            else if (!result.Contains("0"))
            {

                basResultDialg.DramLabel.Content = this.FindResource("Dram")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();
            }

            if (result.Contains("1"))
            {

                basResultDialg.FlashLabel.Content = this.FindResource("Flash")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();
            }
            else if (!result.Contains("1"))
            {

                basResultDialg.FlashLabel.Content = this.FindResource("Flash")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();
            }

            if (result.Contains("2"))
            {

                basResultDialg.NandLabel.Content = this.FindResource("Nand")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();
            }
            else if (!result.Contains("2"))
            {

                basResultDialg.NandLabel.Content = this.FindResource("Nand")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();
            }


            // windowInitial shows the dialog only after all three labels are set.
            windowInitial(basResultDialg);
        }
        /// <summary>
        /// 啟用檔案模式M Storage
        /// </summary>
        /// <param name="isEnable"></param>
        private void enableMStorageResult(bool isEnable)
        {
            // A new dialog is built for each result. Only its label text depends on isEnable.
            CommonDialog CommonDia = new CommonDialog();
            if (isEnable)
            {
                CommonDia.DiaglogLabel.Content = (this.FindResource("EnabelMStorageOK") as string);
            }
            else
            {
                CommonDia.DiaglogLabel.Content = (this.FindResource("EnabelMStorageFail") as string);
            }
            windowInitial(CommonDia);
        }
        /// <summary>
        /// 儲存設備格式化結果
        /// </summary>
        /// <param name="isSuccess"></param>
        private void formatResult(bool isSuccess)
        {
            // The format outcome picks either the FormatOK or the FormatFail resource for the
            // label.
            CommonDialog CommonDia = new CommonDialog();
            if (isSuccess)
            {
                CommonDia.DiaglogLabel.Content = (this.FindResource("FormatOK") as string);
            }
            else
            {
                CommonDia.DiaglogLabel.Content = (this.FindResource("FormatFail") as string);
            }
            windowInitial(CommonDia);
        }
        /// <summary>
        /// 詢問檔案系統資訊
        /// </summary>
        /// <param name="info"></param>
        private void setDiskInfo(string info)
        {
            // A null reply shows no dialog at all.
            if (info == null)
            {
                return;
            }
            PrinterUtility.DiskInfoDialog DiskInfoDia = new PrinterUtility.DiskInfoDialog();
            // diskSelection picks the device name for the heading. A value other than 0, 1 or 2
            // leaves the heading at its default.
            switch (diskSelection)
            {
                case 0:
                    DiskInfoDia.DiskLabel.Content = " * " + this.FindResource("Dram")?.ToString();
                    break;
                case 1:
                    DiskInfoDia.DiskLabel.Content = " * " + this.FindResource("Flash")?.ToString();
                    break;
                case 2:
                    DiskInfoDia.DiskLabel.Content = " * " + this.FindResource("Nand")?.ToString();
                    break;
            }
            if (info.Contains("FB:"))
            {
                info = info.Replace("FB:", "");
            }
            // The reply must contain at least one comma, because values[1] is read. Each part
            // loses its first two characters and every "B". For example, "xx1000B,yy500B\r\n"
            // yields Physical "1000" and Available "500".
            string[] values = info.Split(',');
            string Physical = values[0].Remove(0, 2).Replace("B", "");
            string Available = values[1].Remove(0, 2).Replace("B", "").Replace("\r\n", "");

            // Each figure is divided by 1000.0 and shown with the MegaBytes resource, so 1000
            // displays as 1 and 500 as 0.5. Convert.ToInt32 throws if the remaining text is not a
            // whole number.
            DiskInfoDia.PhysicalLabel.Content = this.FindResource("Physical")?.ToString() + " : " + (Convert.ToInt32(Physical) / 1000.0).ToString() + " " + this.FindResource("MegaBytes")?.ToString();
            DiskInfoDia.AvailableLabel.Content = this.FindResource("Available")?.ToString() + " : " + (Convert.ToInt32(Available) / 1000.0).ToString() + " " + this.FindResource("MegaBytes")?.ToString();
            windowInitial(DiskInfoDia);

        }

        /// <summary>
        /// 蜂鳴器設定結果
        /// </summary>
        /// <param name="isSuccess"></param>
        private void buzzResult(bool isSuccess, string ONorOff)
        {
            // The label shows ONorOff whichever way isSuccess goes. Only the caller's text reaches
            // the dialog.
            CommonDialog CommonDia = new CommonDialog();
            if (isSuccess)
            {
                CommonDia.DiaglogLabel.Content = ONorOff;
            }
            else
            {
                CommonDia.DiaglogLabel.Content = ONorOff;
            }
            windowInitial(CommonDia);
        }

        private byte[] ConvertGNColumntoArray(string Interface)
        {
            // A zero DPI only triggers a warning. The method continues, and every dot value below
            // is converted with that DPI.
            if (Tool.UnitChange.PrinterDPI == 0)
            {
                System.Windows.MessageBox.Show((this.FindResource("NoDPIError") as string));
            }
            if (GNData != null)
            {
                // If "FB" appears anywhere in the decoded buffer, the first three bytes and the
                // last two bytes are removed. For example, a 343-byte buffer becomes 338 bytes.
                if (System.Text.Encoding.Default.GetString(GNData).Contains("FB"))
                {
                    List<byte> streamtempReadList = GNData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        streamtempReadList.RemoveAt(0);
                    }
                    streamtempReadList.RemoveAt(streamtempReadList.Count - 1);
                    streamtempReadList.RemoveAt(streamtempReadList.Count - 1);
                    GNData = streamtempReadList.ToArray();
                }
            }
            else
            {
                // With no earlier read, a zeroed 338-byte buffer is created.
                GNData = new byte[338];
            }
            // Each double.Parse and Int32.Parse below runs outside any try block. Empty or
            // non-numeric text throws out of this method, and no frame is built.
            GNS.slFeedOffset_dot = ChkDPIandChangeUnitToPixel(double.Parse(FeedOffsetBox.Text));
            // The speed combo box starts at 1 ips, so index 0 is stored as 1.
            GNS.slSpeed_ips = (SpeedCom.SelectedIndex + 1);
            GNS.slDensity = DensityCom.SelectedIndex;
            GNS.slThermalMode = ThermalModeCom.SelectedIndex;
            GNS.slDirection = DirectionCom.SelectedIndex;
            GNS.slMirror = MirrorCom.SelectedIndex;
            GNS.slReferenceX_dot = ChkDPIandChangeUnitToPixel(double.Parse(ReferenceXTxt.Text));
            GNS.slReferenceY_dot = ChkDPIandChangeUnitToPixel(double.Parse(ReferenceYTxt.Text));
            GNS.slDrawReverse = DrawReverseCom.SelectedIndex;
            // Only these two assignments are guarded. If either throws, the error is logged and
            // the rest of the settings are still filled.
            try
            {
                GNS.slGapSensor = TypeCom.SelectedIndex;
                GNS.usIsContinueLabelRemoveBlank = Convert.ToByte(RemoveBlankCom.SelectedIndex);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
            }
            GNS.slLabelType = LabelTypeCom.SelectedIndex;
            GNS.slLabelWidth_dot = ChkDPIandChangeUnitToPixel(double.Parse(LabelWidthTxt.Text));
            GNS.slLabelHeight_dot = ChkDPIandChangeUnitToPixel(double.Parse(LayoutHeightTxt.Text));
            GNS.slGapDistance_dot = ChkDPIandChangeUnitToPixel(double.Parse(GapDistanceTxt.Text));
            GNS.slGapOffset_dot = ChkDPIandChangeUnitToPixel(double.Parse(GapOffsetTxt.Text));
            GNS.slBLineThickness_dot = ChkDPIandChangeUnitToPixel(double.Parse(BLineThicknessTxt.Text));
            GNS.slBLineFeedLen_dot = ChkDPIandChangeUnitToPixel(double.Parse(BLineFeedLenTxt.Text));
            GNS.slContinueOffset_dot = ChkDPIandChangeUnitToPixel(double.Parse(ContinueOffsetTxt.Text));
            GNS.slCutNumber = Int32.Parse(CutNumberTxt.Text);
            GNS.slCutAction = CutActionCom.SelectedIndex;
            GNS.slCutMode = CutModeCom.SelectedIndex;
            GNS.slBackAfterCut = BackAfterCut.SelectedIndex;
            // Index 4 is stored as 5, so the stored value 4 is never produced. Indexes 0 to 3 are
            // stored unchanged.
            if (PostPrintActionCom.SelectedIndex == 4)
            {
                GNS.slAfterPrint = PostPrintActionCom.SelectedIndex + 1;
            }
            else
            {
                GNS.slAfterPrint = PostPrintActionCom.SelectedIndex;
            }
            GNS.slOnDemand = OnDemandCom.SelectedIndex;
            GNS.slCoverCloseAutoFeed = CoverCloseAutoFeedCom.SelectedIndex;
            GNS.ulGapReverse = ReverseSensorCom.SelectedIndex;

            // An empty reserve-blank field leaves the stored value untouched. Otherwise the length
            // is converted to dots, then back to millimetres, and cast to a byte.
            if (ReserveBlankLenTxt.Text != "")
            {
                GNS.usReserveBlankLen_mm = (byte)Tool.UnitChange.PixeltoMillim(ChkDPIandChangeUnitToPixel(double.Parse(ReserveBlankLenTxt.Text)));
            }
            // The payload is GN_SETTING serialized to bytes, and its length goes into the header.
            // For a 338-byte payload and an Interface of X, the header is "&SET,GN,X,338,".
            GNData = StructToBytes(GN_SETTING);
            int length = GNData.Length;
            string commandextension = "&SET,GN," + Interface + "," + length.ToString() + ",";
            Byte[] commandextensionByte = System.Text.Encoding.Default.GetBytes(commandextension);

            Byte[] stringBytes = System.Text.Encoding.Default.GetBytes("\r\n");
            // The frame is the ASCII header, then the raw payload, then CRLF. No separator follows
            // the payload apart from that CRLF.
            List<byte> targetData = new List<byte>();
            for (int i = 0; i < commandextensionByte.Length; i++)
            {
                targetData.Add(commandextensionByte[i]);
            }


            for (int i = 0; i < GNData.Length; i++)
            {
                targetData.Add(GNData[i]);
            }

            for (int i = 0; i < stringBytes.Length; i++)
            {
                targetData.Add(stringBytes[i]);
            }
            return targetData.ToArray();
        }

        public void changeToGNData(int index, int intVALUE)
        {
            // BitConverter writes the int in the machine's byte order, which is little-endian on
            // common Windows hardware. So index 2 with value 258 writes 02 01 00 00 into bytes 8
            // to 11.
            byte[] tempArray = new byte[4];
            tempArray = BitConverter.GetBytes(intVALUE);
            // Slot index covers bytes index*4 to index*4+3. GNData must already exist and be long
            // enough, or this throws.
            for (int i = index * 4; i < (index + 1) * 4; i++)
            {
                GNData[i] = tempArray[i - (index * 4)];
            }
        }

        private byte[] ConvertSYSColumntoArray(string Interface)
        {
            SYS.slCharBits = CharBitCom.SelectedIndex;
            // An index of -1 means no code page is selected, so 0 is sent instead of calling
            // getCodePage.
            if (CodePageCom.SelectedIndex != -1)
            {
                SYS.slCodePage = getCodePage();
            }
            else
            {
                SYS.slCodePage = 0;
            }
            SYS.slStorageDeviceSel = StorageDeveCom.SelectedIndex;
            SYS.slEnParserAuto = AutoEmulateCom.SelectedIndex;
            SYS.slEmulationType = getEmulationType();
            SYS.slKBD_Country = getKBDCountry();
            SYS.slLCD_Language = LcdLanCom.SelectedIndex;
            SYS.assAutoRunFile = AutoRunFileTxt.Text;

            // The SYSTEM_SETTING bytes replace SYSData. At the end, SYSData is replaced again by
            // the full framed command, so afterwards it holds header, payload and CRLF rather than
            // the raw struct.
            SYSData = StructToBytes(SYSTEM_SETTING);
            int length = SYSData.Length;
            // The header uses code SY and the payload length, following the same layout as the GN
            // frame.
            string commandextension = "&SET,SY," + Interface + "," + length.ToString() + ",";
            Byte[] commandextensionByte = System.Text.Encoding.Default.GetBytes(commandextension);

            Byte[] stringBytes = System.Text.Encoding.Default.GetBytes("\r\n");
            List<byte> targetData = new List<byte>();
            for (int i = 0; i < commandextensionByte.Length; i++)
            {
                targetData.Add(commandextensionByte[i]);
            }


            for (int i = 0; i < SYSData.Length; i++)
            {
                targetData.Add(SYSData[i]);
            }

            for (int i = 0; i < stringBytes.Length; i++)
            {
                targetData.Add(stringBytes[i]);
            }
            SYSData = targetData.ToArray();
            return SYSData;
        }
        private byte[] ConvertSensorColumntoArray(string Interface)
        {
            if (SensorData != null)
            {
                // This uses the same trimming as the GN buffer: if "FB" appears, the first three
                // and the last two bytes are dropped.
                if (System.Text.Encoding.Default.GetString(SensorData).Contains("FB"))
                {
                    List<byte> streamtempReadList = SensorData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        streamtempReadList.RemoveAt(0);
                    }
                    streamtempReadList.RemoveAt(streamtempReadList.Count - 1);
                    streamtempReadList.RemoveAt(streamtempReadList.Count - 1);
                    SensorData = streamtempReadList.ToArray();
                }
            }
            else
            {
                // With no earlier read, a zeroed 96-byte buffer is used. Every slot written below
                // falls within it.
                SensorData = new byte[96];
            }
            try
            {
                // Only fields whose change flag is set are written. Every other byte keeps the
                // value from the last read, or zero for a new buffer.
                if (PirnterUtility.Tool.Config.isAutoRefLevelChanged)
                {
                    changeToSensorData(0, AutoRefLevelCom.SelectedIndex);
                }
                if (PirnterUtility.Tool.Config.isAutoSeeLevelChanged)
                {
                    changeToSensorData(1, AutoSeeLevelCom.SelectedIndex);
                }
                if (PirnterUtility.Tool.Config.isManRefEmitLevelChanged)
                {
                    // The two manual emit levels store index + 1, so index 0 is sent as 1. The
                    // other levels are stored as the raw index.
                    changeToSensorData(2, ManRefEmitLevelCom.SelectedIndex + 1);
                }
                if (PirnterUtility.Tool.Config.isManSeeEmitLevelChanged)
                {
                    changeToSensorData(3, ManSeeEmitLevelCom.SelectedIndex + 1);
                }

                if (PirnterUtility.Tool.Config.isManRefReadLevelChanged)
                {
                    changeToSensorData(4, ManRefReadLevelCom.SelectedIndex);
                    Console.WriteLine("m_r_read:" + ManRefReadLevelCom.SelectedIndex.ToString());
                }

                if (PirnterUtility.Tool.Config.isManSeeReadLevelChanged)
                {
                    changeToSensorData(5, ManSeeReadLevelCom.SelectedIndex);
                    Console.WriteLine("m_s_read:" + ManSeeReadLevelCom.SelectedIndex.ToString());
                }

                if (PirnterUtility.Tool.Config.isRibbonSilverTailChanged)
                {
                    byte[] tempArray = new byte[1];
                    // Only the lowest byte of the index goes to offset 40. With little-endian
                    // order, index 2 stores 0x02 there.
                    tempArray = BitConverter.GetBytes(RibbonSilverTailCom.SelectedIndex);
                    SensorData[40] = tempArray[0];
                }

            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
            }
            // The change flags are cleared whether or not the writes succeeded. The next frame
            // therefore changes only fields edited after this call.
            clearSensorFlag();
            int length = SensorData.Length;
            // The header uses code SR with the buffer length, which is 96 for a fresh buffer.
            string commandextension = "&SET,SR," + Interface + "," + length.ToString() + ",";
            Byte[] commandextensionByte = System.Text.Encoding.Default.GetBytes(commandextension);

            Byte[] stringBytes = System.Text.Encoding.Default.GetBytes("\r\n");
            List<byte> targetData = new List<byte>();
            for (int i = 0; i < commandextensionByte.Length; i++)
            {
                targetData.Add(commandextensionByte[i]);
            }


            for (int i = 0; i < SensorData.Length; i++)
            {
                targetData.Add(SensorData[i]);
            }

            for (int i = 0; i < stringBytes.Length; i++)
            {
                targetData.Add(stringBytes[i]);
            }
            return targetData.ToArray();
        }

        /// <summary>
        /// This follows the same layout rule as changeToGNData, applied to SensorData. Index 5
        /// covers bytes 20 to 23, which requires SensorData to be at least 24 bytes long.
        /// </summary>
        public void changeToSensorData(int index, int intVALUE)
        {
            // The int is split into four bytes in machine order and copied into slot index.
            // SensorData must not be null.
            byte[] tempArray = new byte[4];
            tempArray = BitConverter.GetBytes(intVALUE);
            for (int i = index * 4; i < (index + 1) * 4; i++)
            {
                // The loop writes exactly four consecutive bytes and changes no other part of the
                // buffer.
                SensorData[i] = tempArray[i - (index * 4)];
            }
        }
    }
}
