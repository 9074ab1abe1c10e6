/*
 * Turns clicks on the UHF tag panels and the Ethernet, RS232 and Wi-Fi settings panels into device
 * commands, checking the form fields first where the handler needs them. Every handler branches on
 * the DeviceType string and sends the same request through USBConnectAndSendCmd, through
 * SocketConnectAndSendCmd with "W" or "E", or through SerialPortConnect. The command text carries
 * the matching transport letter U, W, R or E. Each tag operation is sent by its mode name alone,
 * between two "Default" sends of an &RFID_ANTENNA command: the one ending in 1 goes before it and
 * the one ending in 0 after it. The interface read and write handlers set the deviceSetAndRead
 * field to "ethernet", "rs232" or "wifi" before sending, so the field names the panel the request
 * belongs to.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using PirnterUtility.Tool;
using System.Windows.Controls.Primitives;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;

namespace PirnterUtility
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Checks every ticked write option and sends SetDataUHF only if all of them pass. If no
        /// option is ticked, the click is ignored with no message. If no memory bank is selected,
        /// ColumnEmpty is shown before any field is checked. isEmpty and isLengthOut collect
        /// results across all options, so one click can show several hint boxes, one for each
        /// failing option, before anything is decided.
        /// </summary>
        private void WriteDataUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            bool isEmpty = false;
            bool isLengthOut = false;
            if (WriteDataUnlockCheckbox.IsChecked == true || WriteDataCheckbox.IsChecked == true || WriteDataLockCheckbox.IsChecked == true || WriteAccessLockCheckbox.IsChecked == true)
            {
                // SelectedIndex -1 means no memory bank is chosen. That case skips all field
                // checks and goes to the ColumnEmpty message in the outer else.
                if (WriteDataMemoryBankGen2Com.SelectedIndex != -1)
                {
                    if (WriteDataUnlockCheckbox.IsChecked == true)
                    {
                        // The unlock password must be exactly 8 characters. "1234ABCD" passes.
                        // "1234" sets isLengthOut and shows HintPwd8Len at once. An empty box only
                        // sets isEmpty and waits for the shared ColumnEmpty message further down.
                        if (WriteDataUnlockPwdTxt.Text == "")
                        {
                            isEmpty = true;
                        }
                        else if (WriteDataUnlockPwdTxt.Text.Length != 8)
                        {
                            isLengthOut = true;
                            MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                        }
                    }

                    if (WriteDataCheckbox.IsChecked == true)
                    {
                        // Data equal to any of the three hint texts counts as empty, the same as a
                        // blank box. An empty starting block counts as empty too.
                        if (WriteDataTxt.Text == "" || WriteDataTxt.Text == "Please input Hex format." || WriteDataTxt.Text == "请输入Hex格式" || WriteDataTxt.Text == "請輸入Hex格式" || StartingBlockTxt.Text == "")
                        {
                            isEmpty = true;
                        }
                        else if (!short.TryParse(StartingBlockTxt.Text, out _))
                        {
                            isLengthOut = true;
                            MessageBox.Show(this.FindResource("ErrorFormat") as string);
                        }
                        else if (WriteDataTxt.Text != "Please input Hex format." && WriteDataTxt.Text != "请输入Hex格式" && WriteDataTxt.Text != "請輸入Hex格式" && WriteDataTxt.Text.Length % 4 != 0)
                        {
                            isLengthOut = true;
                            MessageBox.Show(this.FindResource("HintData4MultipleLen") as string);
                        }
                    }

                    // The lock option applies the same 8-character rule to WriteDataLockPwdTxt.
                    if (WriteDataLockCheckbox.IsChecked == true)
                    {
                        if (WriteDataLockPwdTxt.Text == "")
                        {
                            isEmpty = true;
                        }
                        else if (WriteDataLockPwdTxt.Text.Length != 8)
                        {
                            isLengthOut = true;
                            MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                        }
                    }

                    // The access-lock option also reads WriteDataLockPwdTxt. If both lock boxes
                    // are ticked, that box is tested twice, and a wrong length shows HintPwd8Len
                    // twice.
                    if (WriteAccessLockCheckbox.IsChecked == true)
                    {
                        if (WriteDataLockPwdTxt.Text == "")
                        {
                            isEmpty = true;
                        }
                        else if (WriteDataLockPwdTxt.Text.Length != 8)
                        {
                            isLengthOut = true;
                            MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                        }
                    }

                    // Every ticked option is validated before anything is sent; a length or format
                    // error has already shown its own hint, so only the empty case needs a message
                    // here.
                    if (!isEmpty && !isLengthOut)
                    {
                        // If DeviceType is not one of the four strings, the default branch sends
                        // nothing and shows nothing.
                        switch (DeviceType)
                        {
                            case "USB":
                                // The three sends run in this fixed order: the antenna command
                                // ending in 1, then SetDataUHF with no command text, then the
                                // antenna command ending in 0. Moving the middle call would send
                                // the operation outside the two antenna commands.
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                USBConnectAndSendCmd("SetDataUHF");
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                // Runs after all three USB sends and sets USBConnect.isCMDPass
                                // back to false, so a value left by this sequence does not remain
                                // for the next click.
                                USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                // The first argument "W" selects the socket target. The command
                                // texts carry the same letter.
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                SocketConnectAndSendCmd("W", "SetDataUHF");
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                // SerialPortConnect takes no transport argument. The R inside the
                                // command text is the only transport marker.
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                SerialPortConnect("SetDataUHF");
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                // Ethernet goes through the same socket method as Wi-Fi, selected
                                // by "E" instead of "W".
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                SocketConnectAndSendCmd("E", "SetDataUHF");
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // If both flags are set, the length hints have already appeared, and
                        // ColumnEmpty is added after them.
                        if (isEmpty)
                        {
                            MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                        }
                    }
                }
                else
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
            }
        }

        /// <summary>
        /// Uses the same check-then-send pattern as WriteDataUHFBtn_Click, for the access password
        /// and without any memory bank check. The unlock, new-password and lock parts are each
        /// checked only when their box is ticked. SetAccessPwdUHF goes out only when none of them
        /// is empty or the wrong length.
        /// </summary>
        private void SetAccessPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            bool isEmpty = false;
            bool isLengthOut = false;
            // With none of the three boxes ticked, nothing is checked, sent or shown.
            if (SetAccessPwdUnlockCheckbox.IsChecked == true || SetAccessPwdLockCheckbox.IsChecked == true || SetAccessPwdCheckbox.IsChecked == true)
            {
                if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                {
                    if (SetAccessPwdUnlockPwdTxt.Text == "")
                    {
                        isEmpty = true;
                    }
                    else if (SetAccessPwdUnlockPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                if (SetAccessPwdCheckbox.IsChecked == true)
                {
                    // The new access password counts as empty when it is blank or equals one of
                    // the three hint texts.
                    if (WriteAccessPwdTxt.Text == "" || WriteAccessPwdTxt.Text == "Please input Hex format." || WriteAccessPwdTxt.Text == "请输入Hex格式" || WriteAccessPwdTxt.Text == "請輸入Hex格式")
                    {
                        isEmpty = true;
                    }
                    else if (WriteAccessPwdTxt.Text != "Please input Hex format." && WriteAccessPwdTxt.Text != "请输入Hex格式" && WriteAccessPwdTxt.Text != "請輸入Hex格式" && WriteAccessPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                // The lock part is checked against its own SetAccessPwdLockPwdTxt box with the
                // same 8-character rule.
                if (SetAccessPwdLockCheckbox.IsChecked == true)
                {
                    if (SetAccessPwdLockPwdTxt.Text == "")
                    {
                        isEmpty = true;
                    }
                    else if (SetAccessPwdLockPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                if (!isEmpty && !isLengthOut)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("SetAccessPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            // Clears USBConnect.isCMDPass after the USB sequence, as the other USB
                            // branches in this class do.
                            USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "SetAccessPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("SetAccessPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "SetAccessPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A wrong-length error has already shown its hint, so ColumnEmpty appears only
                    // when some ticked field was blank.
                    if (isEmpty)
                    {
                        MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    }
                }
            }
        }

        /// <summary>
        /// Sends ReadAccessPwdUHF between the two antenna commands. The old password is checked
        /// only when OldAccessPasswordCheckbox is ticked. Otherwise the read is sent without
        /// checking any field.
        /// </summary>
        private void ReadAccessPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            if (OldAccessPasswordCheckbox.IsChecked == true)
            {
                if (OldAccessPwdTxt1.Text != "")
                {
                    // The return stops the handler before the switch. A 7-character password
                    // therefore shows HintPwd8Len and sends nothing.
                    if (OldAccessPwdTxt1.Text.Length != 8)
                    {
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                        return;
                    }
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("ReadAccessPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("ReadAccessPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // The box is ticked but the password is blank, so nothing is sent.
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            }
            else
            {
                // The unticked path repeats the send sequence of the ticked path. Any change to
                // the commands has to be made in both switches.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        USBConnectAndSendCmd("ReadAccessPwdUHF");
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        SerialPortConnect("ReadAccessPwdUHF");
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the three kill-password options and sends SetKillPwdUHF only when every ticked
        /// one passes. The unlock option reads KillOldAccessPwdTxt, the new kill password reads
        /// WriteKillPwdTxt, and the lock option reads KillNewAccessPwdTxt. Nothing is sent or shown
        /// when no box is ticked.
        /// </summary>
        private void SetKillPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            bool isEmpty = false;
            bool isLengthOut = false;
            if (KillUnlockCheckbox.IsChecked == true || WriteKillPasswordCheckbox.IsChecked == true || KillLockCheckbox.IsChecked == true)
            {
                if (KillUnlockCheckbox.IsChecked == true)
                {
                    if (KillOldAccessPwdTxt.Text == "")
                    {
                        isEmpty = true;
                    }
                    else if (KillOldAccessPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                if (WriteKillPasswordCheckbox.IsChecked == true)
                {
                    // A blank box or one of the three hint texts counts as empty for the new kill
                    // password.
                    if (WriteKillPwdTxt.Text == "" || WriteKillPwdTxt.Text == "Please input Hex format." || WriteKillPwdTxt.Text == "请输入Hex格式" || WriteKillPwdTxt.Text == "請輸入Hex格式")
                    {
                        isEmpty = true;
                    }
                    else if (WriteKillPwdTxt.Text != "Please input Hex format." && WriteKillPwdTxt.Text != "请输入Hex格式" && WriteKillPwdTxt.Text != "請輸入Hex格式" && WriteKillPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                // The lock option checks KillNewAccessPwdTxt, not the kill password box above.
                if (KillLockCheckbox.IsChecked == true)
                {
                    if (KillNewAccessPwdTxt.Text == "")
                    {
                        isEmpty = true;
                    }
                    else if (KillNewAccessPwdTxt.Text.Length != 8)
                    {
                        isLengthOut = true;
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    }
                }

                // The send is skipped if any ticked field failed, even when the others were fine.
                if (!isEmpty && !isLengthOut)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("SetKillPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "SetKillPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("SetKillPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "SetKillPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    if (isEmpty)
                    {
                        MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    }
                }
            }
        }

        /// <summary>
        /// Works like ReadAccessPwdUHFBtn_Click but uses its own controls,
        /// OldAccessPasswordCheckbox1 and OldAccessPwdTxt2, and sends ReadKillPwdUHF.
        /// </summary>
        private void ReadKillPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            if (OldAccessPasswordCheckbox1.IsChecked == true)
            {
                if (OldAccessPwdTxt2.Text != "")
                {
                    // A wrong length returns at once, so no antenna command is sent either.
                    if (OldAccessPwdTxt2.Text.Length != 8)
                    {
                        MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                        return;
                    }
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("ReadKillPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("ReadKillPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            }
            else
            {
                // If the checkbox is not ticked, the read is sent with no password check, in the
                // same order as the ticked path.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        USBConnectAndSendCmd("ReadKillPwdUHF");
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        SerialPortConnect("ReadKillPwdUHF");
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the read handlers, this one always needs the password. A blank KillPwdTxt1 shows
        /// ColumnEmpty, and any length other than 8 shows HintPwd8Len, both before any command is
        /// sent.
        /// </summary>
        private void KillTagUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            if (KillPwdTxt1.Text != "")
            {
                if (KillPwdTxt1.Text.Length != 8)
                {
                    MessageBox.Show(this.FindResource("HintPwd8Len") as string);
                    return;
                }
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        // KillTagUHF is sent between the same two antenna commands as the other
                        // tag operations.
                        USBConnectAndSendCmd("KillTagUHF");
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        SocketConnectAndSendCmd("W", "KillTagUHF");
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        SerialPortConnect("KillTagUHF");
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        SocketConnectAndSendCmd("E", "KillTagUHF");
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                MessageBox.Show(this.FindResource("ColumnEmpty") as string);
            }
        }

        /// <summary>
        /// Sends the IP query in mode "IP". Both the ",s" and ",d" forms of &amp;GET,IP go to one
        /// call. No field is read or checked first.
        /// </summary>
        private void SearchDHCPIPBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("IP", "&GET,IP,U,s\r\n", "&GET,IP,U,d\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "IP", "&GET,IP,W,s\r\n", "&GET,IP,W,d\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("IP", "&GET,IP,R,s\r\n", "&GET,IP,R,d\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "IP", "&GET,IP,E,s\r\n", "&GET,IP,E,d\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends the DV query. ReadRS232Btn_Click and LoadWIFIBtn_Click send exactly the same DV
        /// commands, so the value of deviceSetAndRead is the only difference between the three
        /// reads.
        /// </summary>
        private void ReadNetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Assigned before the switch, so the field already holds "ethernet" while the command
            // is being sent.
            deviceSetAndRead = "ethernet";
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the network settings with SetDevice, sent by its mode name alone, but only when
        /// CheckNetSettingTextBoxEmpty reports no empty field. Otherwise it shows ColumnEmpty and
        /// sends nothing.
        /// </summary>
        private void WriteNetBtn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "ethernet";
            bool isEmpty = CheckNetSettingTextBoxEmpty();
            if (!isEmpty)
            {
                switch (DeviceType)
                {
                    case "USB":
                        // Only the USB path calls EnableOrDisableBtn(false) before the send. The
                        // socket and serial paths leave the buttons as they are.
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetDevice");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetDevice");
                        break;
                    case "RS232":
                        SerialPortConnect("SetDevice");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetDevice");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (isEmpty)
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            }
        }

        /// <summary>
        /// Sends "&amp;DEFAULT,e" in "Default" mode without checking a field or asking for
        /// confirmation. Unlike the other commands, the text has no transport letter and is the
        /// same on all four transports.
        /// </summary>
        private void DefaultNetSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,e\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,e\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,e\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,e\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends the same DV query as ReadNetBtn_Click after setting deviceSetAndRead to "rs232".
        /// </summary>
        private void ReadRS232Btn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "rs232";
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the RS232 settings with SetDevice after CheckComboBoxEmpty checks the controls in
        /// RS232PanelLeft and RS232PanelRight. If it reports a gap, only ColumnEmpty is shown.
        /// </summary>
        private void SetRS232Btn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "rs232";
            bool isEmpty = CheckComboBoxEmpty(RS232PanelLeft, RS232PanelRight);
            if (!isEmpty)
            {
                switch (DeviceType)
                {
                    case "USB":
                        // As in WriteNetBtn_Click, the buttons are disabled only on the USB path,
                        // before SetDevice is sent.
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetDevice");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetDevice");
                        break;
                    case "RS232":
                        SerialPortConnect("SetDevice");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetDevice");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (isEmpty)
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            }
        }

        /// <summary>
        /// Sends "&amp;DEFAULT,r", the RS232 counterpart of "&amp;DEFAULT,e", with the same text on
        /// every transport and no confirmation.
        /// </summary>
        private void DefaultRS232Btn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,r\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,r\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,r\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,r\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends a Wi-Fi scan for the SSID in APSSIDTxt in mode "APTest".
        /// </summary>
        private void SearchAPBtn_Click(object sender, RoutedEventArgs e)
        {
            string APSSID = this.APSSIDTxt.Text;
            // An empty SSID returns silently, without the ColumnEmpty message the other handlers
            // show.
            if (APSSID.Equals(""))
            {
                return;
            }
            // MessageBox.Show is modal, so the scan command is sent only after the user closes the
            // Testing box.
            MessageBox.Show(this.FindResource("Testing") as string);
            switch (DeviceType)
            {
                case "USB":
                    // The SSID is inserted as typed between double quotes. For example, MyNet on
                    // USB gives &WIFI_WSCAN,U,"MyNet" followed by CR LF.
                    USBConnectAndSendCmd("APTest", "&WIFI_WSCAN,U,\"" + APSSID + "\"\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "APTest", "&WIFI_WSCAN,W,\"" + APSSID + "\"\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("APTest", "&WIFI_WSCAN,R,\"" + APSSID + "\"\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "APTest", "&WIFI_WSCAN,E,\"" + APSSID + "\"\r\n");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the Wi-Fi settings with the same DV query as the Ethernet and RS232 reads. Setting
        /// deviceSetAndRead to "wifi" beforehand is the only thing that marks this read as the
        /// Wi-Fi one.
        /// </summary>
        private void LoadWIFIBtn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "wifi";
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                    break;
                default:
                    break;
            }
        }
    }
}
