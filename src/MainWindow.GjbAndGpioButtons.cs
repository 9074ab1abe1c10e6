/*
 * Handles the GJB RFID and GPIO parts of the main window. Each handler checks the form input and
 * then sends a named command or a raw command string over the link that DeviceType names (USB,
 * WIFI, RS232 or Ethernet); WIFI and Ethernet both go through SocketConnectAndSendCmd and are told
 * apart by "W" or "E". RFID reads and kills are placed between an antenna-on and an antenna-off
 * string, and reads raise a flag on the matching Tool connection class only while the read command
 * runs. Other handlers keep dependent controls consistent, pad hex and password input, and strip
 * leading zeros from IP addresses. ReadGPIOParameter and the three Set... mappers convert between
 * combo-box indices and GPIO keywords, using the same order in both directions.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    public partial class MainWindow
    {
        /// <summary>
        /// Validates the GJB read form and then runs a three-step sequence on the active link:
        /// antenna on, ReadGJB, antenna off. Each failed check shows one message and returns before
        /// anything is sent.
        /// </summary>
        private void ReadDataGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            // A memory bank must be chosen and the character count and starting block must be
            // non-empty; otherwise only the ColumnEmpty message is shown.
            if (ReadDataMemoryBankGJBCom.SelectedIndex != -1 && NumberOfCharactersReadGJBTxt.Text != "" && ReadStartingBlockGJBTxt.Text != "")
            {
                // Memory bank index 0 needs no password. Every other bank needs a password of
                // exactly 8 characters, which is the length AddZero_LostFocus pads to.
                if (ReadDataMemoryBankGJBCom.SelectedIndex != 0 && ReadPwdGJBTxt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
                else if (ReadDataMemoryBankGJBCom.SelectedIndex != 0 && ReadPwdGJBTxt.Text.Length != 8)
                {
                    MessageBox.Show(FindResource("HintPwd8Len") as string);
                    return;
                }
                else if (!int.TryParse(NumberOfCharactersReadGJBTxt.Text, out int charCount))
                {
                    MessageBox.Show(FindResource("ErrorFormat") as string);
                    return;
                }
                else if (charCount % 2 != 0)
                {
                    MessageBox.Show(FindResource("Char2MultipleLen") as string);
                    return;
                }
                // An unrecognised DeviceType matches no case, so nothing is sent.
                switch (DeviceType)
                {
                    case "USB":
                        // The trailing letter in the antenna string (U, W, R, E) matches the link,
                        // the same letter scheme the GPIO default command uses. The 1/0 suffix
                        // turns the antenna on before the read and off after it.
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        // IsReadRFID is true only for the ReadGJB call. It is cleared before the
                        // antenna-off command, so that command is sent with the flag false.
                        Tool.USBConnect.IsReadRFID = true;//UHF、GJB标准
                        USBConnectAndSendCmd("ReadGJB");
                        Tool.USBConnect.IsReadRFID = false;//UHF、GJB标准
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        // Only the USB branch resets isCMDPass after the sequence; the other links
                        // leave their state as it is.
                        Tool.USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        Tool.SocketConnect.IsReadRFID = true;//UHF、GJB标准
                        SocketConnectAndSendCmd("W", "ReadGJB");
                        Tool.SocketConnect.IsReadRFID = false;//UHF、GJB标准
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        Tool.RS232Connect.IsReadRFID = true;//UHF、GJB标准
                        SerialPortConnect("ReadGJB");
                        Tool.RS232Connect.IsReadRFID = false;//UHF、GJB标准
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        Tool.SocketConnect.IsReadRFID = true;//UHF、GJB标准
                        SocketConnectAndSendCmd("E", "ReadGJB");
                        Tool.SocketConnect.IsReadRFID = false;
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                }
            }
            else
                MessageBox.Show(FindResource("ColumnEmpty") as string);
        }

        /// <summary>
        /// Sends KillTagGJB between antenna-on and antenna-off commands once a kill password is
        /// present. Unlike the read, no RFID flag is raised around the command.
        /// </summary>
        private void KillTagGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            if (KillPwdGJBTxt.Text != "")
            {
                // The password must be exactly 8 characters. Shorter input is normally padded to 8
                // when its box loses focus, so this mainly rejects longer input.
                if (KillPwdGJBTxt.Text.Length != 8)
                {
                    MessageBox.Show(FindResource("HintPwd8Len") as string);
                    return;
                }
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        USBConnectAndSendCmd("KillTagGJB");
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        Tool.USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        SocketConnectAndSendCmd("W", "KillTagGJB");
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        SerialPortConnect("KillTagGJB");
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        SocketConnectAndSendCmd("E", "KillTagGJB");
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                }
            }
            else
                MessageBox.Show(FindResource("ColumnEmpty") as string);
        }

        /// <summary>
        /// Enables the read-password box only for memory banks that the read handler requires a
        /// password for. Indices outside 0–4, such as -1, leave the box unchanged.
        /// </summary>
        private void ReadDataMemoryBankGJBCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
            {
                // The null check covers the event firing before the password box has been created,
                // for example while the window is still loading its controls.
                if (ReadPwdGJBTxt != null)
                {
                    ReadPwdGJBTxt.Text = "";
                    ReadPwdGJBTxt.IsEnabled = false;
                }
            }
            else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1 || ReadDataMemoryBankGJBCom.SelectedIndex == 2 ||
                ReadDataMemoryBankGJBCom.SelectedIndex == 3 || ReadDataMemoryBankGJBCom.SelectedIndex == 4)
            {
                ReadPwdGJBTxt.IsEnabled = true;
                // Indices 1–4 prefill a password of eight zeros, so the 8-character rule in
                // ReadDataGJBBtn_Click is met by default.
                ReadPwdGJBTxt.Text = "00000000";
            }
        }

        /// <summary>
        /// Rebuilds the StatusCom choices to match the selected memory bank. Bank 0 offers two
        /// read-write states, banks 1–3 offer all four, bank 4 only the two NotRead states, and
        /// bank 5 only ReadNotWrite and NotReadNotWrite.
        /// </summary>
        private void StatusMemoryBankCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (StatusMemoryBankCom.SelectedIndex == 0)
            {
                if (StatusCom != null)
                {
                    // Clearing before inserting stops the lists from piling up across selections.
                    // Any previous StatusCom choice is dropped along with the old items.
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, FindResource("ReadWrite") as string);
                    StatusCom.Items.Insert(1, FindResource("ReadNotWrite") as string);
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 1 || StatusMemoryBankCom.SelectedIndex == 2 || StatusMemoryBankCom.SelectedIndex == 3)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, FindResource("ReadWrite") as string);
                    StatusCom.Items.Insert(1, FindResource("ReadNotWrite") as string);
                    StatusCom.Items.Insert(2, FindResource("NotReadWrite") as string);
                    StatusCom.Items.Insert(3, FindResource("NotReadNotWrite") as string);
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 4)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, FindResource("NotReadWrite") as string);
                    StatusCom.Items.Insert(1, FindResource("NotReadNotWrite") as string);
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 5)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, FindResource("ReadNotWrite") as string);
                    StatusCom.Items.Insert(1, FindResource("NotReadNotWrite") as string);
                }
            }
        }

        /// <summary>
        /// Sends the reset command over the active link; no validation and no antenna switching are
        /// involved.
        /// </summary>
        private void RestartBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&RESET_PRINTER\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&RESET_PRINTER\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&RESET_PRINTER\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&RESET_PRINTER\r\n");
                    break;
            }
        }

        /// <summary>
        /// Keeps the starting block at 2 or more. "0", "1" or "-5" are rewritten to "2", while
        /// empty or non-numeric text is left alone.
        /// </summary>
        private void StartingBlockTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            int result;
            if (StartingBlockTxt.Text != "" && int.TryParse(StartingBlockTxt.Text, out result) && Convert.ToInt32(StartingBlockTxt.Text) < 2)
            {
                // Setting Text raises TextChanged again, but the value is then 2, so the condition
                // fails and the handler does not loop.
                StartingBlockTxt.Text = "2";
            }
        }

        /// <summary>
        /// The protocol-control option is usable only while write-data is ticked and memory bank
        /// index 0 is selected; any other combination disables it.
        /// </summary>
        private void WriteDataCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            if (WriteDataCheckbox.IsChecked.Value && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
            {
                WriteProtocolCtrlCheckbox.IsEnabled = true;
                WriteProtocolCtrlTextblock.IsEnabled = true;
            }
            else
            {
                WriteProtocolCtrlCheckbox.IsEnabled = false;
                WriteProtocolCtrlTextblock.IsEnabled = false;
            }

        }

        /// <summary>
        /// Keeps the protocol-control option in step with the memory bank. Other indices leave the
        /// option as it is.
        /// </summary>
        private void WriteDataMemoryBankGen2Com_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
            {
                // Selecting bank 1 also unticks the option, so a tick cannot remain set while the
                // option is disabled.
                WriteProtocolCtrlCheckbox.IsChecked = false;
                WriteProtocolCtrlCheckbox.IsEnabled = false;
                WriteProtocolCtrlTextblock.IsEnabled = false;
            }
            if (WriteDataMemoryBankGen2Com.SelectedIndex == 0)
            {
                // Returning to bank 0 re-enables the option only when write-data is ticked. The
                // tick removed for bank 1 is not restored.
                if (WriteDataCheckbox.IsChecked == true)
                {
                    WriteProtocolCtrlCheckbox.IsEnabled = true;
                    WriteProtocolCtrlTextblock.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// RFID密码补0
        /// </summary>
        private string RFIDPasswordAddZero(string Password)
        {
            // Left-pads to 8 characters, so "1A3" becomes "000001A3". An empty string stays empty,
            // and input longer than 8 is returned unchanged because PadLeft never truncates.
            if (Password != "" && Password.Length != 8)
            {
                Password = Password.PadLeft(8, '0');
            }
            return Password;
        }

        /// <summary>
        /// Shared focus-loss handler for several text boxes. It first rejects non-hex input, then
        /// pads the text either to a multiple of 4 or to 8 characters, depending on which box
        /// raised the event.
        /// </summary>
        private void AddZero_LostFocus(object sender, RoutedEventArgs e)
        {
            // Which box raised the event is found from sender, so this handler works for any
            // TextBox it is attached to.
            TextBox txt = (TextBox)sender;//根据触发源获取文本框对象
            if (txt.Text != "")
            {
                string TextStr = txt.Text;
                for (int i = 0; i < TextStr.Length; i++)
                {
                    // Each character must be 0–9 or A–F in either case. The first character that
                    // fails shows HexFormat, clears the box and stops without padding.
                    if (!(TextStr[i] >= '0' && TextStr[i] <= '9'))//不含0-9字符
                    {
                        if (!(char.ToUpper(TextStr[i]) == 'A' || char.ToUpper(TextStr[i]) == 'B' || char.ToUpper(TextStr[i]) == 'C' ||
                           char.ToUpper(TextStr[i]) == 'D' || char.ToUpper(TextStr[i]) == 'E' || char.ToUpper(TextStr[i]) == 'F'))//不含A-F
                        {
                            MessageBox.Show(FindResource("HexFormat") as string);
                            txt.Text = "";
                            return;
                        }
                    }
                }
                string name = txt.Name;
                // Only the two write-data boxes are identified by name; every other box using this
                // handler is treated as a password field.
                if (name == "WriteDataTxt" || name == "WriteDataGJBTxt")
                {
                    if (txt.Text.Length % 4 != 0)
                    {
                        // Pads to the next multiple of 4 hex digits. For example, "ABCDE" has
                        // length 5, (5/4+1)*4 = 8, so the result is "000ABCDE".
                        txt.Text = txt.Text.PadLeft((txt.Text.Length / 4 + 1) * 4, '0');
                    }
                }
                else
                {
                    txt.Text = RFIDPasswordAddZero(txt.Text);
                }
            }
        }

        private string ChkIPSubZero(string IPStr)
        {
            string[] str = { "", "", "", "" };
            str = IPStr.Split('.');
            // Text that does not split into exactly four parts is returned unchanged.
            if (str.Length != 4)
            {
                return IPStr;
            }
            for (int j = 0; j < str.Length; j++)
            {
                int part;
                // If any part is not an integer, the original text is returned with nothing
                // changed, even when earlier parts already parsed.
                if (!int.TryParse(str[j], out part))
                {
                    return IPStr;
                }
                // Each part is written back in int.ToString form, which is what removes the
                // leading zeros, for example "007" becomes "7".
                str[j] = part.ToString();
            }
            IPStr = str[0] + "." + str[1] + "." + str[2] + "." + str[3];
            return IPStr;
        }
        /// <summary>
        /// Normalises all seven address boxes whenever any one of them loses focus. Empty boxes are
        /// skipped so they stay empty.
        /// </summary>
        private void IPSubZero_LostFocus(object sender, RoutedEventArgs e)
        {
            if (APTxt.Text != "")
            {
                APTxt.Text = ChkIPSubZero(APTxt.Text);
            }
            if (IPTxt.Text != "")
            {
                IPTxt.Text = ChkIPSubZero(IPTxt.Text);
            }
            if (GatewayTxt.Text != "")
            {
                GatewayTxt.Text = ChkIPSubZero(GatewayTxt.Text);
            }
            if (MaskTxt.Text != "")
            {
                MaskTxt.Text = ChkIPSubZero(MaskTxt.Text);
            }
            if (NetIPTxt.Text != "")
            {
                NetIPTxt.Text = ChkIPSubZero(NetIPTxt.Text);
            }
            if (NetGatewayTxt.Text != "")
            {
                NetGatewayTxt.Text = ChkIPSubZero(NetGatewayTxt.Text);
            }
            if (NetMaskTxt.Text != "")
            {
                NetMaskTxt.Text = ChkIPSubZero(NetMaskTxt.Text);
            }
        }

        /// <summary>
        /// Resets all seven GPO rows to no selection and empty text, then sends ReadGPO on the
        /// active link.
        /// </summary>
        private void ReadGPOBtn_Click(object sender, RoutedEventArgs e)
        {
            SignalStateGPO1Com.SelectedIndex = -1;
            ConditionGPO1Com.SelectedIndex = -1;
            delay0GPO1Txt.Text = "";
            pulse0GPO1Txt.Text = "";
            delay1GPO1Txt.Text = "";
            pulse1GPO1Txt.Text = "";

            SignalStateGPO2Com.SelectedIndex = -1;
            ConditionGPO2Com.SelectedIndex = -1;
            delay0GPO2Txt.Text = "";
            pulse0GPO2Txt.Text = "";
            delay1GPO2Txt.Text = "";
            pulse1GPO2Txt.Text = "";

            SignalStateGPO3Com.SelectedIndex = -1;
            ConditionGPO3Com.SelectedIndex = -1;
            delay0GPO3Txt.Text = "";
            pulse0GPO3Txt.Text = "";
            delay1GPO3Txt.Text = "";
            pulse1GPO3Txt.Text = "";

            SignalStateGPO4Com.SelectedIndex = -1;
            ConditionGPO4Com.SelectedIndex = -1;
            delay0GPO4Txt.Text = "";
            pulse0GPO4Txt.Text = "";
            delay1GPO4Txt.Text = "";
            pulse1GPO4Txt.Text = "";

            SignalStateGPO5Com.SelectedIndex = -1;
            ConditionGPO5Com.SelectedIndex = -1;
            delay0GPO5Txt.Text = "";
            pulse0GPO5Txt.Text = "";
            delay1GPO5Txt.Text = "";
            pulse1GPO5Txt.Text = "";

            SignalStateGPO6Com.SelectedIndex = -1;
            ConditionGPO6Com.SelectedIndex = -1;
            delay0GPO6Txt.Text = "";
            pulse0GPO6Txt.Text = "";
            delay1GPO6Txt.Text = "";
            pulse1GPO6Txt.Text = "";

            SignalStateGPO7Com.SelectedIndex = -1;
            ConditionGPO7Com.SelectedIndex = -1;
            delay0GPO7Txt.Text = "";
            pulse0GPO7Txt.Text = "";
            delay1GPO7Txt.Text = "";
            pulse1GPO7Txt.Text = "";
            switch (DeviceType)
            {
                case "USB":
                    // IsGPIO is raised only while ReadGPO runs and lowered straight after, the
                    // same pattern the RFID read uses with IsReadRFID.
                    Tool.USBConnect.IsGPIO = true;
                    USBConnectAndSendCmd("ReadGPO");
                    Tool.USBConnect.IsGPIO = false;
                    break;
                case "WIFI":
                    Tool.SocketConnect.IsGPIO = true;
                    SocketConnectAndSendCmd("W", "ReadGPO");
                    Tool.SocketConnect.IsGPIO = false;
                    break;
                case "RS232":
                    Tool.RS232Connect.IsGPIO = true;
                    SerialPortConnect("ReadGPO");
                    Tool.RS232Connect.IsGPIO = false;
                    break;
                case "Ethernet":
                    Tool.SocketConnect.IsGPIO = true;
                    SocketConnectAndSendCmd("E", "ReadGPO");
                    Tool.SocketConnect.IsGPIO = false;
                    break;
            }
        }

        /// <summary>
        /// Checks only the GPO rows whose checkbox is ticked; unticked rows may stay blank. Any
        /// empty field in a ticked row shows ColumnEmpty and stops before SetGPO is sent.
        /// </summary>
        private void SetGPOBtn_Click(object sender, RoutedEventArgs e)
        {
            if (GPO1Checkbox.IsChecked.Value)
            {
                // A row needs both combo selections and all four delay and pulse texts. Only
                // emptiness is checked here, not numeric format.
                if (SignalStateGPO1Com.SelectedIndex == -1 || ConditionGPO1Com.SelectedIndex == -1 || delay0GPO1Txt.Text == "" ||
                    delay1GPO1Txt.Text == "" || pulse0GPO1Txt.Text == "" || pulse1GPO1Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO2Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO2Com.SelectedIndex == -1 || ConditionGPO2Com.SelectedIndex == -1 || delay0GPO2Txt.Text == "" ||
                    delay1GPO2Txt.Text == "" || pulse0GPO2Txt.Text == "" || pulse1GPO2Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO3Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO3Com.SelectedIndex == -1 || ConditionGPO3Com.SelectedIndex == -1 || delay0GPO3Txt.Text == "" ||
                    delay1GPO3Txt.Text == "" || pulse0GPO3Txt.Text == "" || pulse1GPO3Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO4Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO4Com.SelectedIndex == -1 || ConditionGPO4Com.SelectedIndex == -1 || delay0GPO4Txt.Text == "" ||
                     delay1GPO4Txt.Text == "" || pulse0GPO4Txt.Text == "" || pulse1GPO4Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO5Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO5Com.SelectedIndex == -1 || ConditionGPO5Com.SelectedIndex == -1 || delay0GPO5Txt.Text == "" ||
                    delay1GPO5Txt.Text == "" || pulse0GPO5Txt.Text == "" || pulse1GPO5Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO6Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO6Com.SelectedIndex == -1 || ConditionGPO6Com.SelectedIndex == -1 || delay0GPO6Txt.Text == "" ||
                     delay1GPO6Txt.Text == "" || pulse0GPO6Txt.Text == "" || pulse1GPO6Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            if (GPO7Checkbox.IsChecked.Value)
            {
                if (SignalStateGPO7Com.SelectedIndex == -1 || ConditionGPO7Com.SelectedIndex == -1 || delay0GPO7Txt.Text == "" ||
                    delay1GPO7Txt.Text == "" || pulse0GPO7Txt.Text == "" || pulse1GPO7Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
            }
            // SetGPO is sent only after every ticked row has passed the checks above.
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("SetGPO");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "SetGPO");
                    break;
                case "RS232":
                    SerialPortConnect("SetGPO");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "SetGPO");
                    break;
            }
        }

        /// <summary>
        /// Resets the four GPI rows to no selection and empty text, then sends ReadGPI with IsGPIO
        /// raised only for that call.
        /// </summary>
        private void ReadGPIBtn_Click(object sender, RoutedEventArgs e)
        {
            SignalStateGPI1Com.SelectedIndex = -1;
            ConditionGPI1Com.SelectedIndex = -1;
            GPI1UnitTxt.Text = "";
            pulseGPI1Txt.Text = "";

            SignalStateGPI2Com.SelectedIndex = -1;
            ConditionGPI2Com.SelectedIndex = -1;
            GPI2UnitTxt.Text = "";
            pulseGPI2Txt.Text = "";

            SignalStateGPI3Com.SelectedIndex = -1;
            ConditionGPI3Com.SelectedIndex = -1;
            GPI3UnitTxt.Text = "";
            pulseGPI3Txt.Text = "";

            SignalStateGPI4Com.SelectedIndex = -1;
            ConditionGPI4Com.SelectedIndex = -1;
            GPI4UnitTxt.Text = "";
            pulseGPI4Txt.Text = "";
            switch (DeviceType)
            {
                case "USB":
                    Tool.USBConnect.IsGPIO = true;
                    USBConnectAndSendCmd("ReadGPI");
                    Tool.USBConnect.IsGPIO = false;
                    break;
                case "WIFI":
                    Tool.SocketConnect.IsGPIO = true;
                    SocketConnectAndSendCmd("W", "ReadGPI");
                    Tool.SocketConnect.IsGPIO = false;
                    break;
                case "RS232":
                    Tool.RS232Connect.IsGPIO = true;
                    SerialPortConnect("ReadGPI");
                    Tool.RS232Connect.IsGPIO = false;
                    break;
                case "Ethernet":
                    Tool.SocketConnect.IsGPIO = true;
                    SocketConnectAndSendCmd("E", "ReadGPI");
                    Tool.SocketConnect.IsGPIO = false;
                    break;
            }
        }

        /// <summary>
        /// Validates the ticked GPI rows, then sends SetGPI. Each row needs a signal state, a
        /// condition and a pulse value.
        /// </summary>
        private void SetGPIBtn_Click(object sender, RoutedEventArgs e)
        {
            if (GPI1Checkbox.IsChecked.Value)
            {
                if (SignalStateGPI1Com.SelectedIndex == -1 || ConditionGPI1Com.SelectedIndex == -1 || pulseGPI1Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
                // Condition indices 4 and 6 also require the unit text. In SetGPIFunction's
                // numbering these are the two entries that end in a space, "PRINT " and "FEED ".
                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                {
                    if (GPI1UnitTxt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as string);
                        return;
                    }
                }
            }
            if (GPI2Checkbox.IsChecked.Value)
            {
                if (SignalStateGPI2Com.SelectedIndex == -1 || ConditionGPI2Com.SelectedIndex == -1 || pulseGPI2Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                {
                    if (GPI2UnitTxt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as string);
                        return;
                    }
                }
            }
            if (GPI3Checkbox.IsChecked.Value)
            {
                if (SignalStateGPI3Com.SelectedIndex == -1 || ConditionGPI3Com.SelectedIndex == -1 || pulseGPI3Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                {
                    if (GPI3UnitTxt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as string);
                        return;
                    }
                }
            }
            if (GPI4Checkbox.IsChecked.Value)
            {
                if (SignalStateGPI4Com.SelectedIndex == -1 || ConditionGPI4Com.SelectedIndex == -1 || pulseGPI4Txt.Text == "")
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                    return;
                }
                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                {
                    if (GPI4UnitTxt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as string);
                        return;
                    }
                }
            }
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("SetGPI");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "SetGPI");
                    break;
                case "RS232":
                    SerialPortConnect("SetGPI");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "SetGPI");
                    break;
            }
        }
        /// <summary>
        /// Sends the GPIO reset-to-default string; its last field (U, W, R, E) names the active
        /// link.
        /// </summary>
        private void DefaultGPIOBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&SET,GPIO,DEFAULT,U\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&SET,GPIO,DEFAULT,W\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&SET,GPIO,DEFAULT,R\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&SET,GPIO,DEFAULT,E\r\n");
                    break;
            }
        }

        /// <summary>
        /// Converts a keyword from the device into a combo-box index. "Y" selects signal states,
        /// "N" output conditions and "I" input functions. Unmatched text, or any other
        /// IsSignalState value, yields 0.
        /// </summary>
        private int ReadGPIOParameter(string IsSignalState, string DataGPIO)
        {
            int index = 0;
            if (IsSignalState == "Y")//信号
            {
                // Same order as SetGPIOSignalState: HIGH 0, LOW 1, POS 2, NEG 3.
                if (DataGPIO == "HIGH") index = 0;
                else if (DataGPIO == "LOW") index = 1;
                else if (DataGPIO == "POS") index = 2;
                else if (DataGPIO == "NEG") index = 3;
            }
            else if (IsSignalState == "N")//条件
            {
                // Plain "FAULT" maps to 0 only when none of the four specific FAULT phrases is
                // present. Those phrases are then tested in SetGPOCondition's order, 1–4.
                if (DataGPIO.Contains("FAULT") && !DataGPIO.Contains("FAULT RIBBON") && !DataGPIO.Contains("FAULT PAPER") &&
                    !DataGPIO.Contains("FAULT CARRIAGE") && !DataGPIO.Contains("FAULT CUTTER")) index = 0;
                else if (DataGPIO.Contains("FAULT RIBBON")) index = 1;
                else if (DataGPIO.Contains("FAULT PAPER")) index = 2;
                else if (DataGPIO.Contains("FAULT CARRIAGE")) index = 3;
                else if (DataGPIO.Contains("FAULT CUTTER")) index = 4;
                else if (DataGPIO.Contains("PAUSE")) index = 5;
                else if (DataGPIO.Contains("TAKELABEL")) index = 6;
                else if (DataGPIO.Contains("IDLE")) index = 7;
                else if (DataGPIO.Contains("PRINT")) index = 8;
            }
            else if (IsSignalState == "I")//功能
            {
                // The order matters because "PAUSE ON" and "PAUSE OFF" both contain "PAUSE". Bare
                // PAUSE is 0 only when neither longer phrase is present.
                if (DataGPIO.Contains("PAUSE") && !DataGPIO.Contains("PAUSE ON") && !DataGPIO.Contains("PAUSE OFF")) index = 0;
                else if (DataGPIO.Contains("PAUSE ON")) index = 1;
                else if (DataGPIO.Contains("PAUSE OFF")) index = 2;
                else if (DataGPIO.Contains("PRINT") && !DataGPIO.Contains("PRINT ")) index = 3;
                else if (DataGPIO.Contains("PRINT ")) index = 4;
                else if (DataGPIO.Contains("CUT")) index = 5;
                else if (DataGPIO.Contains("FEED ")) index = 6;
                else if (DataGPIO.Contains("FORMFEED")) index = 7;
            }
            // The index defaults to 0 from its initial value, so an unrecognised keyword selects
            // the first item.
            return index;
        }

        /// <summary>
        /// Maps indices 0–3 to HIGH, LOW, POS and NEG, the reverse of ReadGPIOParameter's "Y"
        /// branch. Any other index, including -1, gives an empty string.
        /// </summary>
        private string SetGPIOSignalState(int SignalStateIndex)
        {
            string SignalState = "";
            if (SignalStateIndex == 0) SignalState = "HIGH";
            else if (SignalStateIndex == 1) SignalState = "LOW";
            else if (SignalStateIndex == 2) SignalState = "POS";
            else if (SignalStateIndex == 3) SignalState = "NEG";
            return SignalState;
        }

        /// <summary>
        /// Maps indices 0–8 to the output-condition keywords in the order ReadGPIOParameter's "N"
        /// branch reads them back. Out-of-range indices give an empty string.
        /// </summary>
        private string SetGPOCondition(int ConditionIndex)
        {
            string Condition = "";
            if (ConditionIndex == 0) Condition = "FAULT";
            else if (ConditionIndex == 1) Condition = "FAULT RIBBON";
            else if (ConditionIndex == 2) Condition = "FAULT PAPER";
            else if (ConditionIndex == 3) Condition = "FAULT CARRIAGE";
            else if (ConditionIndex == 4) Condition = "FAULT CUTTER";
            else if (ConditionIndex == 5) Condition = "PAUSE";
            else if (ConditionIndex == 6) Condition = "TAKELABEL";
            else if (ConditionIndex == 7) Condition = "IDLE";
            else if (ConditionIndex == 8) Condition = "PRINT";
            return Condition;
        }

        /// <summary>
        /// Maps indices 0–7 to the input-function keywords. The trailing spaces in "PRINT " and
        /// "FEED " are part of the value and are what ReadGPIOParameter's "I" branch tests to tell
        /// them apart. Other indices give an empty string.
        /// </summary>
        private string SetGPIFunction(int FunctionIndex)
        {
            string Function = "";
            if (FunctionIndex == 0) Function = "PAUSE";
            else if (FunctionIndex == 1) Function = "PAUSE ON";
            else if (FunctionIndex == 2) Function = "PAUSE OFF";
            else if (FunctionIndex == 3) Function = "PRINT";
            else if (FunctionIndex == 4) Function = "PRINT ";
            else if (FunctionIndex == 5) Function = "CUT";
            else if (FunctionIndex == 6) Function = "FEED ";
            else if (FunctionIndex == 7) Function = "FORMFEED";
            return Function;
        }
    }
}
