/*
 * Drives the UHF tab of the main window: it adjusts the layout for the current language, opens
 * small hint dialogs, and sends text commands to the printer over the link named by DeviceType
 * (USB, RS232, WIFI or Ethernet). Each send handler switches on DeviceType and passes one of three
 * send routines either a literal command ending in CRLF or a mode name with null command text. If
 * DeviceType matches no case, nothing is sent. The tag handlers check their text boxes first and
 * send only when every check passes. The tag command is sent between an &RFID_ANTENNA command with
 * value 1 and one with value 0, all on the same link. collectMacAddress derives six bytes from the
 * clock and the first Ethernet adapter, and getCmdArray wraps the bytes held in the static
 * macArray in a write command.
 */
using PirnterUtility.Tool;
using PrinterUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;

namespace PirnterUtility
{   
    public partial class MainWindow : Window
    {

        #region UHF

        #region UHFUI

        /// <summary>
        /// Moves and resizes UHF tab controls so they line up for the current language. zh-TW and
        /// zh-CN get one set of values, and every other language gets a second set. Within each
        /// set, ReserveBlankLenTxt also moves by unitType, so the layout follows a change of
        /// CurrentLanguage or unitType only when this method runs again. A negative top margin such
        /// as -23 lifts a control up by that many device-independent units, so it sits beside the
        /// control above it.
        /// </summary>
        private void UHFUI(string name)
        {
            if (CurrentLanguage == "zh-TW")
            {
                // These values are identical to the zh-CN branch below, so a change to one Chinese
                // layout needs the same change in the other.
                StartingBlockLab.Margin = new Thickness(100, -23, 80, 5);
                UnlockAccessPwdLab.Margin = new Thickness(100, -23, 80, 5);
                LockAccessPwdLab.Margin = new Thickness(100, -23, 80, 5);
                WriteDataUnlockResultTxt.Margin = new Thickness(5, 9, 0, 5);
                WriteDataResultTxt.Margin = new Thickness(5, 9, 0, 5);
                WriteDataLockResultTxt.Margin = new Thickness(5, 28, 0, 5);
                WriteDataGen2Btn.Margin = new Thickness(6, 107, 10, 0);
                WriteDataResultGen2Lab.Margin = new Thickness(7, 13, 0, 5);
                ReadDataResultGen2Txt.Margin = new Thickness(10, 9, 0, 5);
                FeedBtn.Margin = new Thickness(5, 40, 10, 0);
                ReadDataGen2Btn.Margin = new Thickness(5, 7, 10, 0);
                ReturnResult2.Margin = new Thickness(5, 3, 0, 5);
                UnlockResultTxt1.Margin = new Thickness(1, 8, 0, 5);
                WriteAccessPwdResultTxt.Margin = new Thickness(1, 8, 0, 5);
                LockResultTxt1.Margin = new Thickness(1, 7, 0, 5);
                // The read data box is 210 wide for Chinese and 195 for the other languages; the
                // StartingBlockReadGen2Txt width differs in the same way (70 against 60).
                ReadDataGen2Txt.Width = 210;
                ReturnAccessPwdTxt.Margin = new Thickness(160, -29, 0, 5);
                ReturnResult3.Margin = new Thickness(0, 3, 0, 5);
                ReadAccessPwdResultTxt.Margin = new Thickness(-6, 1, 0, 5);
                LoadUHFBtn1.Margin = new Thickness(9, 20, 10, 0);
                KillReturnResult.Margin = new Thickness(4, 3, 0, 5);
                KillUnlockResultTxt.Margin = new Thickness(4, 8, 0, 5);
                WriteKillPwdResultTxt.Margin = new Thickness(4, 8, 0, 5);
                KillLockResultTxt.Margin = new Thickness(4, 7, 0, 5);
                KillWriteUHFBtn.Margin = new Thickness(4, 96, 10, 0);
                ReturnKillPwdTxt.Margin = new Thickness(160, -29, 0, 5);
                ReturnResult4.Margin = new Thickness(0, 3, 0, 5);
                KillResultTxt.Margin = new Thickness(-6, 1, 0, 5);
                LoadUHFBtn2.Margin = new Thickness(8, 20, 10, 0);
                KillResultTxt1.Margin = new Thickness(14, 3, 0, 5);
                OldAccessPwdTxt1.Margin = new Thickness(7, 25, 0, 5);
                ReturnAccessPasswordLab.Margin = new Thickness(85, -23, 80, 5);
                ReturnKillPasswordLab.Margin = new Thickness(85, -23, 80, 5);
                OldAccessPwdTxt2.Margin = new Thickness(7, 25, 0, 5);
                ReturnResultRemoveTag.Margin = new Thickness(17, 7, 0, 5);
                WriteAccessLockCheckbox.Margin = new Thickness(-432, 159, 0, 3);
                // Both write buttons are 55 wide in every language.
                WriteUHFBtn1.Width = 55;
                KillWriteUHFBtn.Width = 55;
                RemoveBlankCom.Margin = new Thickness(33, 7, 0, 5);
                // Only the left margin of the reserve-length box depends on the unit here: 4 for
                // cm and 1 otherwise.
                if (unitType == "cm")
                {
                    ReserveBlankLenTxt.Margin = new Thickness(4, 5, 0, 7);
                }
                else
                {
                    ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                }
                CutNumberTxt.Margin = new Thickness(16, 5, 0, 7);
                BackAfterCut.Margin = new Thickness(16, 5, 0, 5);
                StartingBlockReadGen2Lab.Margin = new Thickness(96, -23, 80, 5);
                StartingBlockReadGen2Txt.Margin = new Thickness(149, -29, 0, 5);
                StartingBlockReadGen2Txt.Width = 70;
                ReadDataResultGen2Lab.Margin = new Thickness(13, 48, 0, 5);
                StartingBlockGJBLab.Margin = new Thickness(88, -23, 80, 5);
                ReadStartingBlockGJBLab.Margin = new Thickness(84.5, -23, 0, 6);
            }
            else if (CurrentLanguage == "zh-CN")
            {
                StartingBlockLab.Margin = new Thickness(100, -23, 80, 5);
                UnlockAccessPwdLab.Margin = new Thickness(100, -23, 80, 5);
                LockAccessPwdLab.Margin = new Thickness(100, -23, 80, 5);
                WriteDataUnlockResultTxt.Margin = new Thickness(5, 9, 0, 5);
                WriteDataResultTxt.Margin = new Thickness(5, 9, 0, 5);
                WriteDataLockResultTxt.Margin = new Thickness(5, 28, 0, 5);
                WriteDataGen2Btn.Margin = new Thickness(6, 107, 10, 0);
                WriteDataResultGen2Lab.Margin = new Thickness(7, 13, 0, 5);
                ReadDataResultGen2Txt.Margin = new Thickness(10, 9, 0, 5);
                FeedBtn.Margin = new Thickness(5, 40, 10, 0);
                ReadDataGen2Btn.Margin = new Thickness(5, 7, 10, 0);
                ReturnResult2.Margin = new Thickness(5, 3, 0, 5);
                UnlockResultTxt1.Margin = new Thickness(1, 8, 0, 5);
                WriteAccessPwdResultTxt.Margin = new Thickness(1, 8, 0, 5);
                LockResultTxt1.Margin = new Thickness(1, 7, 0, 5);
                ReadDataGen2Txt.Width = 210;
                ReturnAccessPwdTxt.Margin = new Thickness(160, -29, 0, 5);
                ReturnResult3.Margin = new Thickness(0, 3, 0, 5);
                ReadAccessPwdResultTxt.Margin = new Thickness(-6, 1, 0, 5);
                LoadUHFBtn1.Margin = new Thickness(9, 20, 10, 0);
                KillReturnResult.Margin = new Thickness(4, 3, 0, 5);
                KillUnlockResultTxt.Margin = new Thickness(4, 8, 0, 5);
                WriteKillPwdResultTxt.Margin = new Thickness(4, 8, 0, 5);
                KillLockResultTxt.Margin = new Thickness(4, 7, 0, 5);
                KillWriteUHFBtn.Margin = new Thickness(4, 96, 10, 0);
                ReturnKillPwdTxt.Margin = new Thickness(160, -29, 0, 5);
                ReturnResult4.Margin = new Thickness(0, 3, 0, 5);
                KillResultTxt.Margin = new Thickness(-6, 1, 0, 5);
                LoadUHFBtn2.Margin = new Thickness(8, 20, 10, 0);
                KillResultTxt1.Margin = new Thickness(14, 3, 0, 5);
                OldAccessPwdTxt1.Margin = new Thickness(7, 25, 0, 5);
                ReturnAccessPasswordLab.Margin = new Thickness(85, -23, 80, 5);
                ReturnKillPasswordLab.Margin = new Thickness(85, -23, 80, 5);
                OldAccessPwdTxt2.Margin = new Thickness(7, 25, 0, 5);
                ReturnResultRemoveTag.Margin = new Thickness(17, 7, 0, 5);
                WriteAccessLockCheckbox.Margin = new Thickness(-432, 159, 0, 3);
                WriteUHFBtn1.Width = 55;
                KillWriteUHFBtn.Width = 55;
                RemoveBlankCom.Margin = new Thickness(33, 7, 0, 5);
                if (unitType == "cm")
                {
                    ReserveBlankLenTxt.Margin = new Thickness(4, 5, 0, 7);
                }
                else
                {
                    ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                }
                CutNumberTxt.Margin = new Thickness(16, 5, 0, 7);
                BackAfterCut.Margin = new Thickness(16, 5, 0, 5);
                StartingBlockReadGen2Lab.Margin = new Thickness(96, -23, 80, 5);
                StartingBlockReadGen2Txt.Margin = new Thickness(149, -29, 0, 5);
                StartingBlockReadGen2Txt.Width = 70;
                ReadDataResultGen2Lab.Margin = new Thickness(13, 48, 0, 5);
                StartingBlockGJBLab.Margin = new Thickness(88, -23, 80, 5);
                ReadStartingBlockGJBLab.Margin = new Thickness(84.5, -23, 0, 6);
            }
            else
            {
                // In this set, most left margins are a few units smaller than in the Chinese sets,
                // and the password and reserve-length boxes move further right.
                StartingBlockLab.Margin = new Thickness(93, -23, 80, 5);
                UnlockAccessPwdLab.Margin = new Thickness(94, -23, 80, 5);
                LockAccessPwdLab.Margin = new Thickness(94, -23, 80, 5);
                WriteDataUnlockResultTxt.Margin = new Thickness(-2, 9, 0, 5);
                WriteDataResultTxt.Margin = new Thickness(-2, 8, 0, 5);
                WriteDataLockResultTxt.Margin = new Thickness(-2, 28, 0, 5);
                WriteDataGen2Btn.Margin = new Thickness(-1, 106, 10, 0);
                WriteDataResultGen2Lab.Margin = new Thickness(-2, 13, 0, 5);
                FeedBtn.Margin = new Thickness(2, 40, 10, 0);
                ReadDataGen2Btn.Margin = new Thickness(2, 7, 10, 0);
                ReturnResult2.Margin = new Thickness(5, 3, 0, 5);
                UnlockResultTxt1.Margin = new Thickness(3, 8, 0, 5);
                WriteAccessPwdResultTxt.Margin = new Thickness(3, 8, 0, 5);
                LockResultTxt1.Margin = new Thickness(3, 7, 0, 5);
                ReadDataGen2Txt.Width = 195;
                ReturnAccessPwdTxt.Margin = new Thickness(155, -29, 0, 5);
                ReturnResult3.Margin = new Thickness(0, 3, 0, 5);
                ReadAccessPwdResultTxt.Margin = new Thickness(-1, 1, 0, 5);
                LoadUHFBtn1.Margin = new Thickness(0, 20, 10, 0);
                KillReturnResult.Margin = new Thickness(0, 3, 0, 5);
                KillUnlockResultTxt.Margin = new Thickness(1, 8, 0, 5);
                WriteKillPwdResultTxt.Margin = new Thickness(1, 8, 0, 5);
                KillLockResultTxt.Margin = new Thickness(1, 7, 0, 5);
                KillWriteUHFBtn.Margin = new Thickness(-1, 96, 10, 0);
                ReturnKillPwdTxt.Margin = new Thickness(157, -29, 0, 5);
                ReturnResult4.Margin = new Thickness(1, 3, 0, 5);
                KillResultTxt.Margin = new Thickness(0, 1, 0, 5);
                LoadUHFBtn2.Margin = new Thickness(-1, 20, 10, 0);
                KillResultTxt1.Margin = new Thickness(7, 3, 0, 5);
                OldAccessPwdTxt1.Margin = new Thickness(19, 25, 0, 5);
                ReturnAccessPasswordLab.Margin = new Thickness(90, -23, 80, 5);
                ReturnKillPasswordLab.Margin = new Thickness(90, -23, 80, 5);
                OldAccessPwdTxt2.Margin = new Thickness(19, 25, 0, 5);
                ReturnResultRemoveTag.Margin = new Thickness(9, 7, 0, 5);
                WriteAccessLockCheckbox.Margin = new Thickness(-433, 159, 0, 3);
                WriteUHFBtn1.Width = 55;
                KillWriteUHFBtn.Width = 55;
                RemoveBlankCom.Margin = new Thickness(35, 7, 0, 5);
                if (unitType == "cm")
                {
                    ReserveBlankLenTxt.Margin = new Thickness(15, 5, 0, 7);
                }
                else
                {
                    ReserveBlankLenTxt.Margin = new Thickness(11, 5, 0, 7);
                }
                CutNumberTxt.Margin = new Thickness(31, 5, 0, 7);
                BackAfterCut.Margin = new Thickness(31, 5, 0, 5);
                StartingBlockReadGen2Lab.Margin = new Thickness(82, -23, 80, 5);
                StartingBlockReadGen2Txt.Margin = new Thickness(143, -29, 0, 5);
                StartingBlockReadGen2Txt.Width = 60;
                ReadDataResultGen2Lab.Margin = new Thickness(-8, 48, 0, 5);
                // This branch sets ReadDataResultGen2Txt near its end, while the Chinese branches
                // set it near their start; each branch sets it once.
                ReadDataResultGen2Txt.Margin = new Thickness(-7, 8, 0, 5);
                StartingBlockGJBLab.Margin = new Thickness(81, -23, 80, 5);
                ReadStartingBlockGJBLab.Margin = new Thickness(77.5, -23, 0, 6);
            }
        }

        #endregion UHFUI

        #region UHF 通用指令

        /// <summary>
        /// Opens the Gen2 error code window through windowInitial, the same helper the label-count
        /// hint dialogs use.
        /// </summary>
        private void Hyperlink_Click(object sender, MouseButtonEventArgs e)
        {
            UHF_Gen2ErrorCode subwindow = new UHF_Gen2ErrorCode();
            windowInitial(subwindow);
        }
        /// <summary>
        /// Asks for confirmation in a hint window before the option takes effect. Confirming resets
        /// the count box to 0, and declining unchecks the box. Setting IsChecked to false raises
        /// Unchecked rather than Checked, so declining does not run this handler again.
        /// </summary>
        private void NumOfValidLabelCheckbox_Checked(object sender, RoutedEventArgs e)//add for uhf rev:0321
        {
            NumOfValidLabelHint subwindow = new NumOfValidLabelHint();
            windowInitial(subwindow);
            // Result is a static flag on the hint window, read after windowInitial returns.
            if (NumOfValidLabelHint.Result == true)
            {
                NumOfValidLabelTxt.Text = "0";
            }
            else
            {
                NumOfValidLabelCheckbox.IsChecked = false;
            }
        }
        /// <summary>
        /// Follows the same confirm-or-revert flow as the valid-label checkbox, applied to the
        /// void-label count box.
        /// </summary>
        private void NumOfVoidLabelCheckbox_Checked(object sender, RoutedEventArgs e)//add for uhf rev:0321
        {
            NumOfVoidLabelHint subwindow = new NumOfVoidLabelHint();
            windowInitial(subwindow);
            if (NumOfVoidLabelHint.Result == true)
            {
                NumOfVoidLabelTxt.Text = "0";
            }
            else
            {
                NumOfVoidLabelCheckbox.IsChecked = false;
            }
        }
        /// <summary>
        /// This handler and the next one make the data lock and access lock checkboxes exclusive:
        /// clicking one clears the other if it was checked. Reading IsChecked.Value requires the
        /// other box to be two-state, because a null state makes Value throw.
        /// </summary>
        private void WriteDataLockCheckboxBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WriteAccessLockCheckbox.IsChecked.Value)
            {
                WriteAccessLockCheckbox.IsChecked = false;
            }
        }
        private void WriteAccessLockCheckboxBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WriteDataLockCheckbox.IsChecked.Value)
            {
                WriteDataLockCheckbox.IsChecked = false;
            }
        }
        /// <summary>
        /// Asks the printer for its Ethernet MAC address. The third field of the command is the
        /// link letter (U, R, W or E) and matches the transport it is sent on. Any other DeviceType
        /// sends nothing.
        /// </summary>
        private void ReadMACAddressBtn_Click(object sender, RoutedEventArgs e)//add for 1306 new plan
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("ReceiveString", "&TEST,READ,U,ETH_MAC\r\n", null, false);
                    break;
                case "RS232":
                    SerialPortConnect("ReceiveString", "&TEST,READ,R,ETH_MAC\r\n", null, false);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "ReceiveString", "&TEST,READ,W,ETH_MAC\r\n", null, false);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "ReceiveString", "&TEST,READ,E,ETH_MAC\r\n", null, false);
                    break;
            }
        }
        /// <summary>
        /// Sends FORMFEED in Default mode over whichever link is active. An unrecognised DeviceType
        /// sends nothing.
        /// </summary>
        private void FeedBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":  
                    USBConnectAndSendCmd("Default", "FORMFEED\r\n", null, false);
                    break;

                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "FORMFEED\r\n", null, false);
                    break;

                case "RS232":
                    SerialPortConnect("Default", "FORMFEED\r\n", null, false);
                    break;

                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "FORMFEED\r\n", null, false);
                    break;
            }
        }
        /// <summary>
        /// Shared state for getCmdArray. Before a call it must hold the raw MAC bytes. After the
        /// call it holds the whole command, so a second call without reloading it would wrap the
        /// previous command again.
        /// </summary>
        private static byte[] macArray;
        /// <summary>
        /// Joins the fixed prefix, the bytes in macArray and CRLF, in that order. With six MAC
        /// bytes, the 22-byte prefix gives 22 + 6 + 2 = 30 bytes. The link letter is always U,
        /// which matches the USB-only SetMacAddressBtn_Click. A null macArray throws at the second
        /// loop.
        /// </summary>
        private byte[] getCmdArray()
        {
            string cmdStr = "&TEST,WRITE,U,ETH_MAC,";
            // The prefix and CRLF are plain ASCII, so each character becomes one byte.
            byte[] strArray = System.Text.Encoding.Default.GetBytes(cmdStr);

            byte[] lineArray = System.Text.Encoding.Default.GetBytes("\r\n");

            List<byte> bigList = new List<byte>();

            for (int i = 0; i < strArray.Length; i++)
            {
                bigList.Add(strArray[i]);
            }

            for (int i = 0; i < macArray.Length; i++)
            {
                bigList.Add(macArray[i]);
            }

            for (int i = 0; i < lineArray.Length; i++)
            {
                bigList.Add(lineArray[i]);
            }

            macArray = bigList.ToArray();
            return macArray;
        }
        /// <summary>
        /// Removes spaces, then parses the text two characters at a time as hex. For example, "0A
        /// 1B" becomes "0A1B", and indexes 0 and 2 give the bytes 0x0A and 0x1B. An empty string
        /// gives an empty array. An odd digit count or a non-hex character throws inside the try,
        /// which shows HexStringError and returns null, so callers must check for null. A null
        /// argument throws at Replace, which runs before the try.
        /// </summary>
        public byte[] StringToByteArray(string hex)
        {
            string afterConvert = hex.Replace(" ", "");

            byte[] convertByte = null;
            try
            {
                // Only even indexes start a pair. Convert.ToByte with base 16 accepts both
                // upper-case and lower-case digits.
                convertByte = Enumerable.Range(0, afterConvert.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => Convert.ToByte(afterConvert.Substring(x, 2), 16))
                         .ToArray();
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(this.FindResource("HexStringError") as String);
            }
            return convertByte;
        }
        /// <summary>
        /// Builds a six-byte MAC address. The first four bytes are the eight hex digits of the
        /// current second count, and the last two are the last two bytes of the first Ethernet
        /// adapter's address. It returns null after a SetFail message when no Ethernet adapter is
        /// found. It also returns null if StringToByteArray fails to parse.
        /// </summary>
        public byte[] collectMacAddress()
        {
            string mac_1, mac_2, mac_3, mac_4, mac_5, mac_6;
            var ts = (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // The count uses local time rather than UTC. It must need eight hex digits, which
            // means it is at least 0x10000000, or Substring(6, 2) below throws; with eight digits,
            // the first digit is never 0. Example: 0x6543210F gives "6543210F".
            var timeInHex = Convert.ToString((int)(ts.TotalSeconds), 16).ToUpper();


            // With the example value, the four octets are "65", "43", "21" and "0F".
            mac_1 = timeInHex.Substring(0, 2);
            mac_2 = timeInHex.Substring(2, 2);
            mac_3 = timeInHex.Substring(4, 2);
            mac_4 = timeInHex.Substring(6, 2);

            // Makes the first octet even, which in a MAC address clears the multicast bit. An
            // all-digit pair is parsed as decimal, which has the same parity as the hex value
            // because 10 and 16 are both even. For example, "65" is odd, so 65 - 1 = 64 gives
            // "64". The first digit is nonzero, so the result stays two digits long.
            if (mac_1.All(char.IsDigit))
            {
                if ((Convert.ToInt32(mac_1)) % 2 == 1)
                {
                    mac_1 = ((Convert.ToInt32(mac_1)) - 1).ToString();
                }
            }
            else
            {
                // IndexOf starting at the last character returns 1 only when that two-character
                // string ends with the given letter. A trailing B, D or F (odd) is replaced by the
                // letter just below it, so the octet becomes even as in the digit branch. Any other
                // octet containing a letter is kept as is.
                if ((mac_1.IndexOf("B", mac_1.Length - 1)) == 1)
                {
                    // With mac_1 "6B", Remove drops the B and "A" is appended, giving "6A".
                    mac_1 = (mac_1.Remove((mac_1.Length - 1), 1)) + "A";
                }
                else if ((mac_1.IndexOf("D", mac_1.Length - 1)) == 1)
                {
                    mac_1 = (mac_1.Remove((mac_1.Length - 1), 1)) + "C";
                }
                else if ((mac_1.IndexOf("F", mac_1.Length - 1)) == 1)
                {
                    mac_1 = (mac_1.Remove((mac_1.Length - 1), 1)) + "E";
                }
            }

            // Only the first adapter of type Ethernet is used. Wireless and other adapter types
            // are skipped; with no Ethernet adapter the setting fails and this returns null.
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            string address = null;
            foreach (NetworkInterface adapter in adapters)
            {
                if (adapter.NetworkInterfaceType.Equals(NetworkInterfaceType.Ethernet))
                {
                    // BitConverter.ToString gives upper-case pairs separated by dashes, for
                    // example "00-1A-2B-3C-4D-5E".
                    address = BitConverter.ToString(adapter.GetPhysicalAddress().GetAddressBytes());
                    break;
                }
            }
            if (address == null)
            {
                System.Windows.MessageBox.Show(this.FindResource("SetFail") as String);
                return null;
            }
            // After the dashes are removed, the example is "001A2B3C4D5E". Characters 8 to 11 are
            // its last two bytes, "4D" and "5E", so the adapter must report at least six bytes.
            address = address.Replace("-", "");
            
            mac_5 = address.Substring(8, 2);
            mac_6 = address.Substring(10, 2);

            // With the examples above, this parses "6443210F4D5E" into the bytes 64 43 21 0F 4D
            // 5E.
            return StringToByteArray(mac_1 + mac_2 + mac_3 + mac_4 + mac_5 + mac_6);

        }
        /// <summary>
        /// Always sends over USB in SetMac mode with no command text, whatever DeviceType holds.
        /// </summary>
        private void SetMacAddressBtn_Click(object sender, RoutedEventArgs e)//add for 1306 new plan
        {
            USBConnectAndSendCmd("SetMac", null, null, false);
        }

        #endregion UHF 通用指令

        #region UHF G2

        /// <summary>
        /// Checks every password pair whose checkbox is ticked, then writes all ticked passwords in
        /// one WritePwdGJB operation. If no box is ticked, nothing happens and no message appears.
        /// An empty field also fails the length check, so one click can show both ColumnEmpty and
        /// HintPwd8Len.
        /// </summary>
        private void PwdSetupGJBBtn_Click(object sender, RoutedEventArgs e)//行销:不同组 一次 设置  4个唯一性 密码
        {
            // isHex8Column reflects character count only; the characters themselves are not tested
            // here.
            bool isNullColumn = false;
            bool isHex8Column = false;
            if ((SetWritePwdCheckbox.IsChecked == true) || (SetReadPwdCheckbox.IsChecked == true) || (SetStatusPwdCheckbox.IsChecked == true) || (SetRemovePwdCheckbox.IsChecked == true))
            {
                if (SetWritePwdCheckbox.IsChecked.Value)
                {
                    if ((OldSetWritePwdTxt.Text == "") || (NewSetWritePwdTxt.Text == ""))
                    {
                        isNullColumn = true;
                    }
                    // Both passwords must have eight characters (32 bits as hex).
                    if (OldSetWritePwdTxt.Text.Length != 8 || NewSetWritePwdTxt.Text.Length != 8)//add for uhf rev:0321
                    {
                        isHex8Column = true;
                    }
                }
                if (SetReadPwdCheckbox.IsChecked.Value)
                {
                    if ((OldSetReadPwdTxt.Text == "") || (NewSetReadPwdTxt.Text == ""))
                    {
                        isNullColumn = true;
                    }
                    if (OldSetReadPwdTxt.Text.Length != 8 || NewSetReadPwdTxt.Text.Length != 8)//add for uhf rev:0321
                    {
                        isHex8Column = true;
                    }
                }
                if (SetStatusPwdCheckbox.IsChecked.Value)
                {
                    if ((OldSetStatusPwdTxt.Text == "") || (NewSetStatusPwdTxt.Text == ""))
                    {
                        isNullColumn = true;
                    }
                    if (OldSetStatusPwdTxt.Text.Length != 8 || NewSetStatusPwdTxt.Text.Length != 8)//add for uhf rev:0321
                    {
                        isHex8Column = true;
                    }
                }
                if (SetRemovePwdCheckbox.IsChecked.Value)
                {
                    if ((OldSetRemovePwdTxt.Text == "") || (NewSetRemovePwdTxt.Text == ""))
                    {
                        isNullColumn = true;
                    }
                    if (OldSetRemovePwdTxt.Text.Length != 8 || NewSetRemovePwdTxt.Text.Length != 8)//add for uhf rev:0321
                    {
                        isHex8Column = true;
                    }
                }
                if (isNullColumn)
                {
                    System.Windows.MessageBox.Show(this.FindResource("ColumnEmpty") as String);
                }
                if (isHex8Column)
                {
                    System.Windows.MessageBox.Show(this.FindResource("HintPwd8Len") as String);
                }
                // Nothing is sent unless every ticked pair passed both checks.
                if ((!isNullColumn) && (!isHex8Column))
                {
                    // The tag command is sent between &RFID_ANTENNA with 1 and with 0 on the same
                    // link, in that order. Only the USB branch then clears USBConnect.isCMDPass,
                    // so the next USB command starts with it false.
                    switch (DeviceType)
                    {
                        case "USB":  
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null, false);
                            USBConnectAndSendCmd("WritePwdGJB", null, null, false);
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null, false);
                            USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null, false);
                            SocketConnectAndSendCmd("W", "WritePwdGJB", null, null, false);
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null, false);
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null, false);
                            SerialPortConnect("WritePwdGJB", null, null, false);
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null, false);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null, false);
                            SocketConnectAndSendCmd("E", "WritePwdGJB", null, null, false);
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null, false);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Writes data to the selected memory bank, starting at the given block. The checks run in
        /// order, and each failure shows its own message: data length not a multiple of 4, then
        /// password not 8 characters, then any empty field. Placeholder text in English, Simplified
        /// Chinese or Traditional Chinese counts as empty.
        /// </summary>
        private void WriteDataGJBBtn_Click(object sender, RoutedEventArgs e)//行销:同bank 同tag分批
        {
            bool isNullColumn = false;
            bool isNot4Mul = false;
            // The starting block is only tested for being empty.
            if (StartingBlockGJBTxt.Text == "")
            {
                isNullColumn = true;
            }
            if ((WritePwdGJBTxt.Text == "") || (WriteDataMemoryBankCom.SelectedIndex == -1))
            {
                isNullColumn = true;
            }
            if ((WriteDataGJBTxt.Text == "") || (WriteDataGJBTxt.Text == "Please input Hex format.") || (WriteDataGJBTxt.Text == "请输入Hex格式") || (WriteDataGJBTxt.Text == "請輸入Hex格式"))
            {
                isNullColumn = true;
            }
            else if ((WriteDataGJBTxt.Text != "Please input Hex format.") && (WriteDataGJBTxt.Text != "请输入Hex格式") && (WriteDataGJBTxt.Text != "請輸入Hex格式"))//add for uhf rev:0321
            {
                // Reached only for text that is neither empty nor a placeholder. Four hex
                // characters make one 16-bit tag word, so "1234ABCD" (8 characters) passes and
                // "12345" (5 characters) is rejected.
                if (WriteDataGJBTxt.Text.Length % 4 != 0)
                {
                    isNot4Mul = true;
                    System.Windows.MessageBox.Show(this.FindResource("HintData4MultipleLen") as String);
                }
            }
            // A password length failure reuses isNot4Mul, so it also blocks sending.
            if (WritePwdGJBTxt.Text.Length != 8)//add for uhf rev:0321
            {
                isNot4Mul = true;
                System.Windows.MessageBox.Show(this.FindResource("HintPwd8Len") as String);
            }

            if (isNullColumn)
            {
                System.Windows.MessageBox.Show(this.FindResource("ColumnEmpty") as String);
            }

            // Sends only when both flags are false. The antenna commands and the USB flag reset
            // follow the same pattern as the password handler.
            if ((!isNullColumn) && (!isNot4Mul))
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null, false);
                        USBConnectAndSendCmd("WriteGJB", null, null, false);
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null, false);
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null, false);
                        SocketConnectAndSendCmd("W", "WriteGJB", null, null, false);
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null, false);
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null, false);
                        SerialPortConnect("WriteGJB", null, null, false);
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null, false);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null, false);
                        SocketConnectAndSendCmd("E", "WriteGJB", null, null, false);
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null, false);
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the status of the chosen memory bank with a password. The password, bank and status
        /// selections are all required, and the password must have eight characters. An empty
        /// password fails both checks and shows both messages.
        /// </summary>
        private void SetStatusGJBBtn_Click(object sender, RoutedEventArgs e)//行销:同tag 动 4个唯一性 密码
        {
            bool isNullColumn = false;
            bool isHex8Column = false;
            if ((StatusPwdGJBTxt.Text == "") || (StatusMemoryBankCom.SelectedIndex == -1) || (StatusCom.SelectedIndex == -1))
            {
                isNullColumn = true;
                System.Windows.MessageBox.Show(this.FindResource("ColumnEmpty") as String);
            }
            if (StatusPwdGJBTxt.Text.Length != 8)//add for uhf rev:0321
            {
                isHex8Column = true;
                System.Windows.MessageBox.Show(this.FindResource("HintPwd8Len") as String);
            }
            if ((!isNullColumn) && (!isHex8Column))
            {
                // Uses the same &RFID_ANTENNA 1 and 0 commands around the tag command as the other
                // tag handlers, here with mode SetStatusGJB; only USB clears isCMDPass afterwards.
                switch (DeviceType)
                {
                    case "USB":  
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null, false);
                        USBConnectAndSendCmd("SetStatusGJB", null, null, false);
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null, false);
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null, false);
                        SocketConnectAndSendCmd("W", "SetStatusGJB", null, null, false);
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null, false);
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null, false);
                        SerialPortConnect("SetStatusGJB", null, null, false);
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null, false);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null, false);
                        SocketConnectAndSendCmd("E", "SetStatusGJB", null, null, false);
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null, false);
                        break;
                }
            }
        }
        
        #endregion UHF G2

        #endregion UHF
    }

}
