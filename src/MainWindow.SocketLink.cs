/*
 * Drives the printer's network command path for the main window. One method opens a TCP session to
 * the Ethernet or Wi-Fi address, turns a dataType keyword plus the values of on-screen controls
 * into a text command, sends it through the static SocketConnect helpers, and then polls
 * SocketConnect's shared fields (isReceiveData, mReceiveData, isSettingOK, UHFMsg, ErrorMsg,
 * connectStatus) for the outcome. Read commands feed the reply back into combo boxes, text boxes
 * or parsing helpers; set commands report through result text boxes or message boxes. Multi-step
 * pages send one command per ticked option in a fixed order, each awaited before the next, and a
 * successful connect ends with a disconnect and a button re-enable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
//Window
using System.Windows.Forms;
//SocketConnect
using PirnterUtility.Tool;
//StatusWindow
using System.Windows.Interop;
using System.Data;
//Listview
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using System.Text.RegularExpressions;
using System.Xml.Xsl;
using Microsoft.Win32;
using System.Windows.Media.TextFormatting;
namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Opens one TCP connection per call, sends a single command chosen by dataType, waits for
        /// the reply through the static SocketConnect flags, then disconnects. Channel "E" uses
        /// EthernetIP and EthernetPort. Channel "W" uses WIFIIPAddress and WifiPortNo. Any other
        /// channel value leaves connectStatus at 0, which is reported as a failed connection.
        /// Everything here, including the waits, runs on the calling thread.
        /// </summary>
        private void SocketConnectAndSendCmd(string channel, string dataType, string sizeCmd = null, string dataCmd = null,bool isSetWIFI = false)
        {
            // Starts as failed so that every path that does not reach a successful
            // SocketConnectStatus call lands in the failed case of the switch below. When the
            // Ethernet or Wi-Fi address has not been set, the user therefore sees the not-set
            // message first and then the connection-failed message from that case.
            int connectStatus = (int)PrinterConnectStatus.failed;
            if (channel == "E")
            {
                // Both the address and the port text must be non-null, or no connection is
                // attempted. The port is kept as text and converted with int.Parse, which throws
                // FormatException for non-numeric text and OverflowException for a value outside
                // the int range; nothing in this method catches either.
                if (EthernetIP != null && EthernetPort != null)
                {
                    // The returned status is compared against PrinterConnectStatus values in the
                    // switch below; only the connect value leads to any command being sent.
                    connectStatus = SocketConnect.SocketConnectStatus(EthernetIP, int.Parse(EthernetPort));
                }
                else
                {
                    System.Windows.MessageBox.Show(this.FindResource("NotSettingEthernet") as String);
                }
            }
            else if (channel == "W")
            {
                // Only the address is tested for the Wi-Fi channel because WifiPortNo is passed on
                // directly, with no text parsing step.
                if (WIFIIPAddress != null)
                {
                    connectStatus = SocketConnect.SocketConnectStatus(WIFIIPAddress, WifiPortNo);
                    // Writes the raw status number to the console for diagnostics; it plays no
                    // part in the control flow.
                    Console.WriteLine("wifi connect:" + connectStatus);
                }
                else
                {
                    System.Windows.MessageBox.Show(this.FindResource("NotSettingEthernet") as String);
                }
            }
            
            // Dispatches on the status from the connect call. The connect case does all the
            // command work and closes the session, while failed and timeout only show a message. A
            // status matching none of the three cases skips the switch and reaches the final
            // button re-enable.
            switch (connectStatus)
            {
                case (int)PrinterConnectStatus.failed:
                    // FindResource searches the window's resource dictionaries and throws if the
                    // key is absent; the as-cast gives null when the entry is not a string.
                    System.Windows.MessageBox.Show(this.FindResource("ConnectEhternetFail") as String);
                    break;
                case (int)PrinterConnectStatus.connect:
                    // Each branch of this chain is selected by exact string equality, tested top
                    // to bottom, except the ReceiveStr, APTest and FileList branches near the end,
                    // which match by substring. A keyword that matches nothing falls to the final
                    // else and is sent as a query in Size mode.
                    if (dataType == "SetGN")
                    {
                        // ConvertGNColumntoArray builds the complete command bytes from the
                        // window's controls for this channel. No reply flag is polled in this
                        // branch; the fixed pause after the send is the only wait before the
                        // session is closed.
                        byte[] data = ConvertGNColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        // Blocks the calling thread for one second before the disconnect at the
                        // end of the case; SetSensor, SetRFM, SetRFID, SetANTENNA, SetOrigin and
                        // SetSys use 500 ms instead.
                        System.Threading.Thread.Sleep(1000);
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Same send-and-pause pattern as SetGN, with the bytes coming from
                        // ConvertSensorColumntoArray for this channel.
                        byte[] data = ConvertSensorColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // For this read the caller supplies the whole query in sizeCmd. It is
                        // encoded with Encoding.Default, whose code page depends on the runtime
                        // and system settings, and a null sizeCmd makes GetBytes throw
                        // ArgumentNullException.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        // ReceiveString is the mode used by every branch here that reads a text
                        // reply back through mReceiveData; the three trailing arguments are null,
                        // unlike Set calls, which pass the SettingComplete and SetFail texts.
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        // The read branches busy-wait until either SocketConnect.isReceiveData
                        // turns true or mReceiveData becomes non-null. They handle exactly one
                        // reply and then break. If the reply never arrives and isReceiveData stays
                        // false, this loop does not end.
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // The reply is decoded again for each test. Since "FB:OFF" does
                                // not contain "FB:ON", at most one of the two markers can match a
                                // reply that carries only one of them.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:ON") == true)
                                {
                                    // Index 0 stands for ON and index 1 for OFF, the same mapping
                                    // SetREWINDER uses when it builds its command, so a read
                                    // followed by a write sends back the value that was read.
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    // The write button is enabled here only after a recognised ON
                                    // or OFF reply; any other reply leaves its state as it was.
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:OFF") == true)
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // A reply with neither marker, including an empty or error
                                    // reply, is reported as a load failure and leaves the combo
                                    // box unchanged.
                                    System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);
                                }
                                // Buttons are re-enabled as soon as the single reply is handled,
                                // and the break leaves the wait loop so the status check and
                                // disconnect after the branch run.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // Enable stays empty when neither index 0 nor index 1 is selected
                        // (SelectedIndex is -1 with no selection); the command then ends in "W,"
                        // or "E," followed directly by CR LF.
                        string Enable = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                        {
                            Enable = "ON";

                        }
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                        {
                            Enable = "OFF";

                        }
                        byte[] data;
                        // The channel letter is written into the command body as well as choosing
                        // the socket. Any channel other than W is written as E, and only E and W
                        // can get here because other values never connect.
                        if (channel == "W")
                        {
                            // Example: channel W with index 0 selected sends the bytes of
                            // &SET,Rewinder,W,ON followed by CR LF.
                            data = System.Text.Encoding.Default.GetBytes("&SET,Rewinder,W," + Enable + "\r\n");

                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&SET,Rewinder,E," + Enable + "\r\n");
                        }
                        // The bytes go out in Set mode together with the localized SettingComplete
                        // and SetFail texts.
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        // Set commands wait on isSettingOK instead of mReceiveData. Buttons are
                        // re-enabled only when the setting succeeds. Otherwise the final call at
                        // the end of the method does it.
                        while (SocketConnect.isReceiveData != true)
                        {

                            if (SocketConnect.isSettingOK == true)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadCutter")
                    {
                        // Same flow as ReadREWINDER but for the cutter: the query text comes from
                        // sizeCmd, and the reply's FB:ON or FB:OFF marker selects index 0 or 1 of
                        // CutterOnOffCom.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:ON") == true)
                                {
                                    // Index 0 is ON and index 1 is OFF, matching the mapping that
                                    // SetCutter reads back when it builds its command.
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:OFF") == true)
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // Any reply without either marker is shown as LoadFail and the
                                    // cutter combo box and write button are left untouched.
                                    System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // Maps CutterOnOffCom the same way as the rewinder: index 0 to ON, 1 to
                        // OFF, and anything else to an empty value that leaves the command ending
                        // in a bare comma.
                        string Enable = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                        {
                            Enable = "ON";

                        }
                        else if (CutterOnOffCom.SelectedIndex == 1)
                        {
                            Enable = "OFF";

                        }
                        byte[] data;
                        // As with the rewinder, only W is tested and every other channel is
                        // written as E.
                        if (channel == "W")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&SET,CUTTER,W," + Enable + "\r\n");

                        }
                        else
                        {
                            // Example: channel E with index 1 selected sends &SET,CUTTER,E,OFF
                            // followed by CR LF; the keyword here is upper-case CUTTER, while the
                            // rewinder command uses Rewinder.
                            data = System.Text.Encoding.Default.GetBytes("&SET,CUTTER,E," + Enable + "\r\n");
                        }
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        // Waits the same way as SetREWINDER, leaving when isSettingOK or
                        // isReceiveData becomes true.
                        while (SocketConnect.isReceiveData != true)
                        {

                            if (SocketConnect.isSettingOK == true)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadGPO")
                    {
                        byte[] data;
                        // Unlike the rewinder and cutter reads, the GPO query is built here rather
                        // than taken from sizeCmd, with the channel letter as its last field.
                        if (channel == "W")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET,GPO,VALUE,W\r\n");
                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET,GPO,VALUE,E\r\n");
                        }
                        // The query goes out in ReceiveString mode, so the whole multi-output
                        // reply arrives in mReceiveData for the parsing below.
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // A reply is parsed only when it contains neither "NULL" nor
                                // "FB:0" and its first byte is not zero. Any reply failing that
                                // test matches one of the two branches after it, so each reply
                                // ends in exactly one of parse, GPONoExist or LoadFail.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("NULL") != true && System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:0") != true && SocketConnect.mReceiveData[0] != 0)
                                {
                                    // Any parsing exception, such as a segment too short for
                                    // Substring(2) or fewer than six comma fields, is turned into
                                    // the LoadFail message; controls already filled from earlier
                                    // segments keep their new values.
                                    try
                                    {
                                        // The text is split on the literal GPO (the pattern has no
                                        // regex metacharacters), so element 0 is whatever precedes
                                        // the first GPO and is skipped by starting at x = 1.
                                        string[] rowCombo = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData), "GPO");
                                        for (int x = 1; x < rowCombo.Length; x++)
                                        {
                                            // The first character of each segment is the output
                                            // number. Substring(2) then drops that digit and the
                                            // single separator after it: for a segment "3
                                            // a,b,c,d,e,f" this gives number '3' and fields a to
                                            // f.
                                            char gpoSelectNo = rowCombo[x][0];
                                            rowCombo[x] = rowCombo[x].Substring(2);
                                            // info must have at least six entries: signal state,
                                            // delay0, pulse0, delay1, pulse1 and condition, in the
                                            // same order SetGPO writes them back.
                                            string[] info = rowCombo[x].Split(',');

                                            // Only digits 1 to 7 have a branch; a segment with any
                                            // other first character is skipped without error.
                                            if (gpoSelectNo == '1')
                                            {
                                                // ReadGPIOParameter converts a reply field into a
                                                // combo index; its first argument differs by field:
                                                // "Y" for signal state, "N" for a GPO condition and
                                                // "I" for a GPI condition.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                // Delay and pulse fields are copied into the text
                                                // boxes as text, with no numeric conversion or range
                                                // check.
                                                delay0GPO1Txt.Text = info[1];
                                                pulse0GPO1Txt.Text = info[2];
                                                delay1GPO1Txt.Text = info[3];
                                                pulse1GPO1Txt.Text = info[4];
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '2')
                                            {
                                                // Output 2 follows exactly the same field layout as
                                                // output 1, filling the GPO2 controls.
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO2Txt.Text = info[1];
                                                pulse0GPO2Txt.Text = info[2];
                                                delay1GPO2Txt.Text = info[3];
                                                pulse1GPO2Txt.Text = info[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '3')
                                            {
                                                // Output 3, same six-field layout, filling the GPO3
                                                // controls.
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO3Txt.Text = info[1];
                                                pulse0GPO3Txt.Text = info[2];
                                                delay1GPO3Txt.Text = info[3];
                                                pulse1GPO3Txt.Text = info[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '4')
                                            {
                                                // Output 4, same six-field layout, filling the GPO4
                                                // controls.
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO4Txt.Text = info[1];
                                                pulse0GPO4Txt.Text = info[2];
                                                delay1GPO4Txt.Text = info[3];
                                                pulse1GPO4Txt.Text = info[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '5')
                                            {
                                                // Output 5, same six-field layout, filling the GPO5
                                                // controls.
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO5Txt.Text = info[1];
                                                pulse0GPO5Txt.Text = info[2];
                                                delay1GPO5Txt.Text = info[3];
                                                pulse1GPO5Txt.Text = info[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '6')
                                            {
                                                // Output 6, same six-field layout, filling the GPO6
                                                // controls.
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO6Txt.Text = info[1];
                                                pulse0GPO6Txt.Text = info[2];
                                                delay1GPO6Txt.Text = info[3];
                                                pulse1GPO6Txt.Text = info[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }
                                            else if (gpoSelectNo == '7')
                                            {
                                                // Output 7 is the highest number with a branch; its
                                                // six fields fill the GPO7 controls.
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                delay0GPO7Txt.Text = info[1];
                                                pulse0GPO7Txt.Text = info[2];
                                                delay1GPO7Txt.Text = info[3];
                                                pulse1GPO7Txt.Text = info[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", info[5]);
                                            }

                                        }

                                        // LoadOK is shown once after the loop finishes without an
                                        // exception, even if no segment named an output from 1 to
                                        // 7.
                                        System.Windows.MessageBox.Show(this.FindResource("LoadOK") as String);
                                    }
                                    catch
                                    {
                                        // Reached by an exception from any step inside the try, so
                                        // a partially filled page can sit behind this failure
                                        // message.
                                        System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);
                                    }

                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("NULL") == true)
                                {
                                    // "NULL" is tested before "FB:0", so a reply containing both
                                    // is reported as GPONoExist.
                                    System.Windows.MessageBox.Show(this.FindResource("GPONoExist") as String);
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:0") == true || SocketConnect.mReceiveData[0] == 0)
                                {
                                    // A reply that starts with a zero byte is treated as a failure
                                    // here even when it contains neither marker.
                                    System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);

                                }

                                // Buttons are re-enabled after any of the three outcomes, and the
                                // break ends the wait after this single reply.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each ticked output from 1 to 7 is written with its own command and its
                        // own wait, in ascending order; unticked outputs are skipped, and when
                        // none is ticked nothing is sent. IsChecked is a nullable bool, so
                        // comparing with true treats an indeterminate box as unticked.
                        if (GPO1Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                // Layout: "&SET,CMD,GPO,<channel>,<n> " then signal state, delay0,
                                // pulse0, delay1, pulse1 and condition joined by commas. For
                                // output 1 on W with boxes 10, 20, 30 and 40 the middle part reads
                                // ",10,20,30,40," between the codes from SetGPIOSignalState and
                                // SetGPOCondition.
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            }
                            // The text-box values are sent exactly as typed, so an empty box
                            // produces two adjacent commas in the command.
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            // The next ticked output's command is not built or sent until this
                            // wait ends.
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 2 is built and awaited the same way as output 1, reading the GPO2
                        // controls.
                        if (GPO2Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            // Only the channel letter in the command body differs between the two
                            // builds for each output.
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 3 repeats the pattern with the GPO3 controls.
                        if (GPO3Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 4 repeats the pattern with the GPO4 controls.
                        if (GPO4Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 5 repeats the pattern with the GPO5 controls.
                        if (GPO5Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 6 repeats the pattern with the GPO6 controls.
                        if (GPO6Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 7 is the last one written; after its wait ends, control leaves
                        // the SetGPO branch for the status check and disconnect.
                        if (GPO7Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadGPI")
                    {
                        byte[] data;
                        // The GPI query mirrors the GPO one with GPI in the keyword; the reply
                        // handling also mirrors it, with four inputs instead of seven and three
                        // fields per input.
                        if (channel == "W")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET,GPI,VALUE,W\r\n");

                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET,GPI,VALUE,E\r\n");
                        }
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {

                            if (SocketConnect.mReceiveData != null)
                            {
                                // Same three-way test as the GPO read: a clean reply is parsed,
                                // "NULL" means no input exists, and "FB:0" or a leading zero byte
                                // means a load failure.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("NULL") != true && System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:0") != true && SocketConnect.mReceiveData[0] != 0)
                                {
                                    try
                                    {
                                        // Split on the literal GPI; each segment after the first
                                        // yields an input number and then signal state, pulse and
                                        // condition fields.
                                        string[] rowCombo = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData), "GPI");
                                        for (int x = 1; x < rowCombo.Length; x++)
                                        {
                                            // As with GPO, the first character is the input number
                                            // and Substring(2) drops it together with one
                                            // separator; digits other than 1 to 4 match no branch.
                                            char gpiSelectNo = rowCombo[x][0];
                                            rowCombo[x] = rowCombo[x].Substring(2);
                                            string[] info = rowCombo[x].Split(',');

                                            if (gpiSelectNo == '1')
                                            {
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                pulseGPI1Txt.Text = info[1];
                                                // The condition uses the "I" mapping; the selected
                                                // condition index then decides whether a unit value
                                                // is read from the same field.
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", info[2]);
                                                // Only condition indexes 4 and 6 carry a unit, which
                                                // is the same pair SetGPI checks when it appends the
                                                // unit to its command.
                                                if(ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                {
                                                    // The condition field is split on space and CR and
                                                    // element 1 becomes the unit. For a field "k 25"
                                                    // followed by CR LF the split gives "k", "25" and a
                                                    // lone LF, so the unit box gets "25"; a field
                                                    // without a space or CR makes index 1 throw and the
                                                    // catch shows LoadFail.
                                                    GPI1UnitTxt.Text = info[2].Split(new char[] { ' ', '\r' })[1];

                                                }
                                            }
                                            else if (gpiSelectNo == '2')
                                            {
                                                // Input 2 uses the same three-field layout and the
                                                // same unit rule, filling the GPI2 controls.
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                pulseGPI2Txt.Text = info[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", info[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                {
                                                    GPI2UnitTxt.Text = info[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (gpiSelectNo == '3')
                                            {
                                                // Input 3, same layout and unit rule, filling the
                                                // GPI3 controls.
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                pulseGPI3Txt.Text = info[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", info[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                {
                                                    GPI3UnitTxt.Text = info[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (gpiSelectNo == '4')
                                            {
                                                // Input 4, the last input with a branch, filling the
                                                // GPI4 controls.
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", info[0]);
                                                pulseGPI4Txt.Text = info[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", info[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                {
                                                    GPI4UnitTxt.Text = info[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                        }

                                        // LoadOK appears once after all segments are handled
                                        // without an exception.
                                        System.Windows.MessageBox.Show(this.FindResource("LoadOK") as String);

                                    }
                                    catch
                                    {
                                        System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);
                                    }
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("NULL") == true)
                                {
                                    // As with GPO, "NULL" wins over "FB:0" when both appear,
                                    // giving the GPINoExist message.
                                    System.Windows.MessageBox.Show(this.FindResource("GPINoExist") as String);
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:0") == true || SocketConnect.mReceiveData[0] == 0)
                                {
                                    System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);

                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPI")
                    {
                        // Inputs 1 to 4 are sent one after another in the same ticked-only,
                        // wait-per-command way as the GPO outputs.
                        if (GPI1Checkbox.IsChecked == true)
                        {
                            byte[] data;
                            if (channel == "W")
                            {
                                // The command is first built without a unit; for condition indexes
                                // 4 and 6 it is rebuilt with the unit text appended directly after
                                // the function code, with no comma between them. For a function
                                // code c and unit 25 the command ends ",c25" before CR LF.
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex)  + "\r\n");
                                if(ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                // The E-channel build follows the same two-step rule, so the unit
                                // is appended for the same condition indexes whichever channel is
                                // used.
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                                }
                            }
                            // The finished bytes are sent in Set mode with the localized
                            // completion and failure texts.
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {

                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 2 is built and awaited like input 1, reading the GPI2 controls and
                        // GPI2UnitTxt.
                        if (GPI2Checkbox.IsChecked == true)
                        {
                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                                }
                                
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {

                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 3 repeats the pattern with the GPI3 controls and GPI3UnitTxt.
                        if (GPI3Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                                }

                                
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                                }
                                
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {

                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 4 is the last input written; the GPI4 controls and GPI4UnitTxt
                        // supply its values.
                        if (GPI4Checkbox.IsChecked == true)
                        {

                            byte[] data;
                            if (channel == "W")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex)  + "\r\n");
                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                {
                                    data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                                }
                            }
                            SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {

                                if (SocketConnect.isSettingOK == true)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }

                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        byte[] data;
                        // The tag-type query result is kept only in IsRFID_Q, which the
                        // ReadUHFGen2 branch later uses to choose its block offset; no control or
                        // message changes here.
                        if (channel == "W")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET RFID W TagType\r\n");
                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&GET RFID E TagType\r\n");
                        }
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // Only a reply containing "FB:" updates the flag: then any "1"
                                // anywhere in the reply text sets it true and its absence sets it
                                // false. A reply without "FB:" leaves IsRFID_Q as it was.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:") == true)
                                {
                                    if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("1") == true)
                                    {
                                        IsRFID_Q=true;
                                    }
                                    else
                                    {
                                        IsRFID_Q=false;
                                    }
                                }
                                // This branch leaves the wait without calling EnableOrDisableBtn
                                // itself; the calls after the branch chain re-enable the buttons.
                                break;
                            }
                        }

                    }
                    else if (dataType == "SetRFM")
                    {
                        // ConvertRFMColumntoArray builds the whole command from the window
                        // controls; it is sent and followed by a 500 ms pause without any flag
                        // wait.
                        byte[] data = ConvertRFMColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetRFID")
                    {
                        // Same send-and-pause pattern as SetRFM, with the bytes from
                        // ConvertRFIDColumntoArray.
                        byte[] data = ConvertRFIDColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetANTENNA")
                    {

                       
                        // SetANTENNA and SetOrigin send the same command and differ only in this
                        // number: 1 here and 0 for SetOrigin. With channel E this gives
                        // &RFID_ANTENNA,E,1 followed by CR LF, the raw channel letter going
                        // straight into the text.
                        int AntennaNumber = 1;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA," + channel  + "," + AntennaNumber.ToString() + "\r\n");
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetOrigin")
                    {
                        // 0 is the only difference from SetANTENNA; the command otherwise matches
                        // byte for byte.
                        int AntennaNumber = 0;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA," + channel + "," + AntennaNumber.ToString() + "\r\n");
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // All five strings start empty, so a password box left empty contributes
                        // "" inside the quotes of its command.
                        string memoryBank = "", unlockOrLock = "", unlockPwd = "", lockOrPermLock = "", lockPwd = "";
                        // Memory bank letter: index 1 gives U and every other index, including -1
                        // for no selection, gives E. The same letter is reused by the unlock, lock
                        // and access-lock steps below.
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else
                        {
                            memoryBank = "E";
                        }

                        // The steps run in a fixed order: unlock, optional protocol-control write,
                        // data write, lock, then access-password set with a second lock. Each is
                        // gated by its own checkbox and waits for its own result before the next
                        // starts.
                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
                            // Index 1 selects O and any other index U.
                            if (WriteDataUnlockCom.SelectedIndex == 1)
                            {
                                unlockOrLock = "O";
                            }
                            else
                            {
                                unlockOrLock = "U";
                            }
                            if (WriteDataUnlockPwdTxt.Text != "")
                            {
                                unlockPwd = WriteDataUnlockPwdTxt.Text;
                            }

                            // Example: channel W, bank E, mode U and password 1234ABCD give
                            // &RFID_GEN2,W,E,U,"1234ABCD" followed by CR LF.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memoryBank + "," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            // SetUHF is the mode for every tag command whose outcome is read from
                            // SocketConnect.UHFMsg; the loops below read UHFMsg once isSettingOK
                            // is true.
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    // A result containing FB:0 counts as success. zh-TW and zh-CN
                                    // show the same Chinese text and every other language shows
                                    // the English word.
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataUnlockResultTxt.Text = "Success";
                                        }


                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        // On failure the first three characters are removed and
                                        // the rest shown: a message "FB:7" puts "7" in the box. A
                                        // message of three characters or fewer leaves the result
                                        // box unchanged, though the buttons are still re-enabled.
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataUnlockResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // IsOK gates the data write: it stays true when no protocol-control write
                        // happens, and turns false only when that write reports a result without
                        // FB:0.
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            bool IsOK = true;
                           
                            // The protocol-control word is written only when its checkbox is
                            // ticked and the memory bank combo is at index 0, the E bank; every
                            // other bank goes straight to the data write.
                            if (WriteProtocolCtrlCheckbox.IsChecked == true && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
                            {
                                // IsSetPCOK is raised for this single command and lowered after
                                // its wait loop ends, so only the PC write runs with it set.
                                SocketConnect.IsSetPCOK = true;
                                string PC = "";
                                int pcNum = 0;
                                // pcNum is four per block counted from block 2, plus the number of
                                // data characters. Convert.ToInt16 throws on non-numeric
                                // starting-block text. Example: block 2 with 24 data characters
                                // gives 0*4+24 = 24; block 3 with 20 characters gives 4+20 = 24.
                                pcNum = (Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4 + WriteDataTxt.Text.Length;
                                // Only remainders 4 and 0 produce a value. pcNum 20 gives 20/8 = 2
                                // and PC "2C00"; pcNum 24 gives 3 and "3400". Any other remainder,
                                // such as pcNum 22, leaves PC empty.
                                if (pcNum % 8 == 4)
                                {
                                    PC = (pcNum / 8) + "C00";
                                }
                                else if (pcNum % 8 == 0)
                                {
                                    PC = (pcNum / 8) + "400";
                                }
                                // The length field is PC.Length/2 with integer division: "3400"
                                // gives 2, an empty PC gives 0, and the five characters of "12400"
                                // (pcNum 100) also give 2. The H and -1 fields are fixed for this
                                // write, and the bank is E.
                                byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_WRITE," + channel + ",H,-1," + PC.Length / 2 + ",E,\"" + PC + "\"\r\n");
                                SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                                while (SocketConnect.isReceiveData != true)
                                {

                                    if (SocketConnect.isSettingOK == true)
                                    {
                                        if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                        {
                                            // Success does not re-enable the buttons here, because
                                            // the data write still follows.
                                            IsOK = true;
                                            if (CurrentLanguage == "zh-TW")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else if (CurrentLanguage == "zh-CN")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else
                                            {
                                                WriteDataResultTxt.Text = "Success";
                                            }
                                            break;

                                        }
                                        else
                                        {
                                            // A failed PC write sets IsOK false so the data write
                                            // is skipped, and the trimmed message goes into the
                                            // same result box the data write would use.
                                            IsOK = false;
                                            if (SocketConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                            }
                                            
                                            EnableOrDisableBtn(true);
                                            
                                            break;
                                        }
                                    }
                                }
                                // Lowered whether the write succeeded or not, once its wait loop
                                // has ended.
                                SocketConnect.IsSetPCOK = false;
                            }

                            if (IsOK == true) //data 一定要最後寫
                            {
                                // Runs when no PC write was attempted or when it reported FB:0;
                                // ConvertSetDataUHFColumntoArray builds the data write command
                                // from the write-data controls for this channel.
                                byte[] data = ConvertSetDataUHFColumntoArray(channel);
                                SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                                while (SocketConnect.isReceiveData != true)
                                {
                                    if (SocketConnect.isSettingOK == true)
                                    {
                                        // Success and failure both write to WriteDataResultTxt, so
                                        // after a successful PC write this result replaces the one
                                        // shown for it.
                                        if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                        {
                                            if (CurrentLanguage == "zh-TW")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else if (CurrentLanguage == "zh-CN")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else
                                            {
                                                WriteDataResultTxt.Text = "Success";
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }
                                        else
                                        {
                                            if (SocketConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }

                                    }
                                }
                            }

                        }
                        if (WriteDataLockCheckbox.IsChecked == true)
                        {
                            // Lock step: index 1 of WriteDataLockCom gives P and any other index
                            // L; the command has the same shape as the unlock command, with the
                            // lock password in quotes.
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                lockOrPermLock = "P";
                            }
                            else
                            {
                                lockOrPermLock = "L";
                            }
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            // Example: channel E, bank U, mode L and password 1234ABCD give
                            // &RFID_GEN2,E,U,L,"1234ABCD" followed by CR LF.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memoryBank + "," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataLockResultTxt.Text = "Success";
                                        }

                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (WriteAccessLockCheckbox.IsChecked == true)
                        {
                            // The lock password is copied into the access password box, and the
                            // box's text turned white, before the access-password command is
                            // built, so anything that reads WriteAccessPwdTxt at that point sees
                            // the lock password.
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            WriteAccessPwdTxt.Foreground = System.Windows.Media.Brushes.White;
                            // set access pwd
                            byte[] data = ConvertSetAccessPwdUHFColumntoArray(channel);
                            // The access-password write is sent and awaited first; the lock
                            // command is sent only after this wait ends.
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {

                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            // Shares WriteAccessPwdResultTxt with the
                                            // SetAccessPwdUHF page, so both pages report
                                            // access-password writes in the same box.
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteAccessPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                            //lock
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                lockOrPermLock = "P";
                            }
                            else
                            {
                                lockOrPermLock = "L";
                            }
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            // The lock command is rebuilt with the same inputs as the lock step
                            // above and sent again, so with both lock boxes ticked the same lock
                            // command goes out twice, once before and once after the access
                            // password is written.
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memoryBank + "," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataLockResultTxt.Text = "Success";
                                        }
                                        // WriteAccessPwdResultMessage is shown after this second
                                        // lock whether it succeeded or failed.
                                        System.Windows.MessageBox.Show(this.FindResource("WriteAccessPwdResultMessage") as String);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        System.Windows.MessageBox.Show(this.FindResource("WriteAccessPwdResultMessage") as String);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }

                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {
                        // Read bank letter: index 1 gives T, index 2 gives U, and anything else,
                        // including no selection, gives E.
                        string memoryBank = "";
                        if (ReadDataMemoryBankCom.SelectedIndex == 1)
                        {
                            memoryBank = "T";
                        }
                        else if (ReadDataMemoryBankCom.SelectedIndex == 2)
                        {
                            memoryBank = "U";
                        }
                        else
                        {
                            memoryBank = "E";
                        }
                        // An empty count box sends 0; non-numeric text makes int.Parse throw.
                        int bits = 0;
                        if (NumberOfCharactersReadTxt.Text != "")
                        {
                            bits = int.Parse(NumberOfCharactersReadTxt.Text);
                        }
                        byte[] data;
                        // The typed starting block becomes the device offset: minus 1 when the
                        // last tag-type read set IsRFID_Q, minus 2 otherwise. Typing 3 sends 2 or
                        // 1 respectively. IsRFID_Q keeps whatever value an earlier ReadRFIDTagType
                        // call left, and starts at its default when that read never ran.
                        if (IsRFID_Q == true)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ," + channel + "," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 1) + "," + bits + "," + memoryBank + "\r\n");
                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ," + channel + "," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 2) + "," + bits + "," + memoryBank + "\r\n");
                        }
                        // The query goes out in ReceiveString mode so the raw tag data arrives in
                        // mReceiveData.
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // ReadUHFGen2 receives the raw reply bytes and does all parsing
                                // and display; this branch only waits for the first reply.
                                ReadUHFGen2(SocketConnect.mReceiveData);
                                break;
                            }
                        }

                    }
                    else if (dataType == "SetAccessPwdUHF")
                    {
                        // Three independent optional steps on the A bank, in order: unlock, write
                        // a new access password, lock. Each waits for its own result before the
                        // next.
                        string unlockOrLock = "", lockOrPermLock = "", unlockPwd = "", lockPwd = "";
                        if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                        {
                            // Index 1 gives O and any other index U, the same mapping as the
                            // tag-write page.
                            if (SetAccessPwdUnlockCom.SelectedIndex == 1)
                            {
                                unlockOrLock = "O";
                            }
                            else
                            {
                                unlockOrLock = "U";
                            }
                            if (SetAccessPwdUnlockPwdTxt.Text != "")
                            {
                                unlockPwd = SetAccessPwdUnlockPwdTxt.Text;
                            }

                            // Example: channel W, mode U and password 1234ABCD give
                            // &RFID_GEN2,W,A,U,"1234ABCD" followed by CR LF.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            UnlockResultTxt1.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            UnlockResultTxt1.Text = "成功";
                                        }
                                        else
                                        {
                                            UnlockResultTxt1.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            // A failure message longer than three characters is
                                            // trimmed as elsewhere: "FB:3" shows "3".
                                            UnlockResultTxt1.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (SetAccessPwdCheckbox.IsChecked == true)
                        {
                            // set access pwd
                            byte[] data = ConvertSetAccessPwdUHFColumntoArray(channel);
                            // ConvertSetAccessPwdUHFColumntoArray builds the access-password write
                            // for this channel from the window controls.
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);

                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteAccessPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (SetAccessPwdLockCheckbox.IsChecked == true)
                        {
                            // Index 1 gives P and any other index L; the lock password is quoted
                            // after the mode letter.
                            if (SetAccessPwdLockCom.SelectedIndex == 1)
                            {
                                lockOrPermLock = "P";
                            }
                            else
                            {
                                lockOrPermLock = "L";
                            }
                            if (SetAccessPwdLockPwdTxt.Text != "")
                            {
                                lockPwd = SetAccessPwdLockPwdTxt.Text;
                            }
                            // Example: channel E, mode P and password 1234ABCD give
                            // &RFID_GEN2,E,A,P,"1234ABCD" followed by CR LF.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            LockResultTxt1.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            LockResultTxt1.Text = "成功";
                                        }
                                        else
                                        {
                                            LockResultTxt1.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            LockResultTxt1.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else if (dataType == "ReadAccessPwdUHF")
                    {
                        // The default query carries no password. When OldAccessPasswordCheckbox is
                        // ticked it is replaced by one with the old password in quotes, for
                        // example &RFID_GEN2,E,A,R,"1234ABCD".
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A,R\r\n");
                        if (OldAccessPasswordCheckbox.IsChecked == true)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A,R," + "\"" + OldAccessPwdTxt1.Text + "\"\r\n");
                        }
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // ReadAccessPwdUHF parses and shows the raw reply; the branch
                                // handles only the first reply.
                                ReadAccessPwdUHF(SocketConnect.mReceiveData);
                                break;
                            }
                        }

                    }
                    else if (dataType == "SetKillPwdUHF")
                    {
                        // Same three-step scheme as the access-password page on the K bank: unlock
                        // with the password from KillOldAccessPwdTxt, write the kill password from
                        // ConvertKillPwdUHFColumntoArray, then lock with the password from
                        // KillNewAccessPwdTxt.
                        string unlockOrLock = "", lockOrPermLock = "", unlockPwd = "", lockPwd = "";
                        if (KillUnlockCheckbox.IsChecked == true)
                        {
                            if (KillUnlockCom.SelectedIndex == 1)
                            {
                                unlockOrLock = "O";
                            }
                            else
                            {
                                unlockOrLock = "U";
                            }
                            if (KillOldAccessPwdTxt.Text != "")
                            {
                                unlockPwd = KillOldAccessPwdTxt.Text;
                            }

                            // Example: channel W, mode O and password 1234ABCD give
                            // &RFID_GEN2,W,K,O,"1234ABCD" followed by CR LF.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            KillUnlockResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            KillUnlockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            KillUnlockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            KillUnlockResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (WriteKillPasswordCheckbox.IsChecked == true)
                        {
                            // ConvertKillPwdUHFColumntoArray builds the kill-password write for
                            // this channel; its result goes to WriteKillPwdResultTxt.
                            byte[] data = ConvertKillPwdUHFColumntoArray(channel);
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            WriteKillPwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            WriteKillPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteKillPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteKillPwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        if (KillLockCheckbox.IsChecked == true)
                        {
                            // Index 1 gives P and any other index L, as on the other lock steps.
                            if (KillLockCom.SelectedIndex == 1)
                            {
                                lockOrPermLock = "P";
                            }
                            else
                            {
                                lockOrPermLock = "L";
                            }
                            if (KillNewAccessPwdTxt.Text != "")
                            {
                                lockPwd = KillNewAccessPwdTxt.Text;
                            }
                            // The lock password here comes from KillNewAccessPwdTxt, not from a
                            // lock-password box of its own.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            KillLockResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            KillLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            KillLockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            KillLockResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else if (dataType == "ReadKillPwdUHF")
                    {
                        // Same shape as the access-password read, with K in place of A; the old
                        // password from OldAccessPwdTxt2 is added only when
                        // OldAccessPasswordCheckbox1 is ticked.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,R\r\n");
                        if (OldAccessPasswordCheckbox1.IsChecked == true)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,R," + "\"" + OldAccessPwdTxt2.Text + "\"\r\n");
                        }
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // ReadKillPwdUHF parses and shows the raw reply.
                                ReadKillPwdUHF(SocketConnect.mReceiveData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "KillTagUHF")
                    {
                        // No checkbox gates this command: the K bank with action K is sent with
                        // the kill password in quotes, for example &RFID_GEN2,E,K,K,"1234ABCD"
                        // followed by CR LF.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,K,\"" + KillPwdTxt1.Text + "\"\r\n");
                        SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.isSettingOK == true)
                            {
                                if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                {
                                    if (CurrentLanguage == "zh-TW")
                                    {
                                        this.KillResultTxt1.Text = "成功";
                                    }
                                    else if (CurrentLanguage == "zh-CN")
                                    {
                                        KillResultTxt1.Text = "成功";
                                    }
                                    else
                                    {
                                        KillResultTxt1.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (SocketConnect.UHFMsg.Length > 3)
                                    {
                                        KillResultTxt1.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // Four optional GJB password changes, each sent as new password then old
                        // password in quotes, after a letter for the password kind: A with the
                        // write-password boxes, R with the read, S with the status and K with the
                        // remove boxes.
                        if (SetWritePwdCheckbox.IsChecked == true)
                        {
                            // data starts as an empty array; only channels W and E replace it, and
                            // only those two channels can reach this case.
                            byte[] data = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                // Here the channel follows the keyword after a space rather than a
                                // comma: &RFID_GJB W,A,S,"new","old" followed by CR LF.
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            }
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            SetWritePwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            SetWritePwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetWritePwdResultTxt.Text = "Success";
                                        }


                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetWritePwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (SetReadPwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                // Read-password change: R as the kind letter, new password from
                                // NewSetReadPwdTxt, old from OldSetReadPwdTxt.
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            }
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            SetReadPwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            SetReadPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetReadPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetReadPwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (SetStatusPwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                // Status-password change: S as the kind letter, with the status
                                // password boxes.
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            }
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {

                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            SetStatusPwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            SetStatusPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetStatusPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetStatusPwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }

                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        if (SetRemovePwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                // Remove-password change: K as the kind letter, with the remove
                                // password boxes; this is the last of the four steps.
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                data = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            }
                            SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                            while (SocketConnect.isReceiveData != true)
                            {
                                if (SocketConnect.isSettingOK == true)
                                {
                                    if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                    {
                                        if (CurrentLanguage == "zh-TW")
                                        {
                                            SetRemovePwdResultTxt.Text = "成功";
                                        }
                                        else if (CurrentLanguage == "zh-CN")
                                        {
                                            SetRemovePwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetRemovePwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetRemovePwdResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                        }


                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else if (dataType == "SetStatusGJB")
                    {
                        string memorybankNo = "", statusSelectNo = "";
                        // Memory bank code: index 0 E, 1 U, 2 "2", 3 "3", 4 F, and anything else,
                        // including no selection, T.
                        if (StatusMemoryBankCom.SelectedIndex == 0)
                        {
                            memorybankNo = "E";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 1)
                        {
                            memorybankNo = "U";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 2)
                        {
                            memorybankNo = "2";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 3)
                        {
                            memorybankNo = "3";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 4)
                        {
                            memorybankNo = "F";
                        }
                        else
                        {
                            memorybankNo = "T";
                        }

                        // The status code is chosen by comparing the combo's displayed text with
                        // localized resource strings rather than by index, so it follows the
                        // current language; text matching none of the three gives D.
                        if (StatusCom.Text == this.FindResource("ReadWrite") as String)
                        {
                            statusSelectNo = "A";
                        }
                        else if (StatusCom.Text == this.FindResource("ReadNotWrite") as String)
                        {
                            statusSelectNo = "B";
                        }
                        else if (StatusCom.Text == this.FindResource("NotReadWrite") as String)
                        {
                            statusSelectNo = "C";
                        }
                        else
                        {
                            statusSelectNo = "D";
                        }
                        byte[] data = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // Example: channel W, bank U, status B and password 1234ABCD give
                            // &RFID_GJB_SET_STATUS W,U,B,"1234ABCD" followed by CR LF.
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS W," + memorybankNo + "," + statusSelectNo + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS E," + memorybankNo + "," + statusSelectNo + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        }

                        SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.isSettingOK == true)
                            {
                                if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                {
                                    if (CurrentLanguage == "zh-TW")
                                    {
                                        StatusGJBResultTxt.Text = "成功";
                                    }
                                    else if (CurrentLanguage == "zh-CN")
                                    {
                                        StatusGJBResultTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        StatusGJBResultTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (SocketConnect.UHFMsg.Length > 3)
                                    {
                                        StatusGJBResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }

                            }
                        }

                    }

                    else if (dataType == "WriteGJB")
                    {
                        string memoryBank = "";
                        // Write bank code: index 0 E, 1 U, 2 "2", and anything else "3".
                        if (WriteDataMemoryBankCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 2)
                        {
                            memoryBank = "2";
                        }
                        else
                        {
                            memoryBank = "3";
                        }
                        byte[] data = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // The length field is the data text length halved with integer
                            // division: 8 characters give 4, and 9 give 4 as well. The starting
                            // block is sent as typed, and the write password goes last in quotes.
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE W,H," + StartingBlockGJBTxt.Text + "," + WriteDataGJBTxt.Text.Length / 2 + "," + memoryBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE E,H," + StartingBlockGJBTxt.Text + "," + WriteDataGJBTxt.Text.Length / 2 + "," + memoryBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        }

                        SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.isSettingOK == true)
                            {
                                if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                {
                                    if (CurrentLanguage == "zh-TW")
                                    {
                                        WriteDataGJBResultTxt.Text = "成功";
                                    }
                                    else if (CurrentLanguage == "zh-CN")
                                    {
                                        WriteDataGJBResultTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        WriteDataGJBResultTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (SocketConnect.UHFMsg.Length > 3)
                                    {
                                        WriteDataGJBResultTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }

                            }
                        }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        string memoryBank = "";
                        // Read bank code below: index 0 E, 1 T, 2 U, 3 "2", and anything else "3";
                        // data is replaced by the channel-specific query further down.
                        byte[] data = System.Text.Encoding.Default.GetBytes("");
                        if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1)
                        {
                            memoryBank = "T";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 2)
                        {
                            memoryBank = "U";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 3)
                        {
                            memoryBank = "2";
                        }
                        else
                        {
                            memoryBank = "3";
                        }
                        data = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // Start block and count are copied from their text boxes as typed,
                            // with the read password last in quotes.
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_READ W," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memoryBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_READ E," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memoryBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        }


                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // ReadUHFGJB parses and shows the raw reply bytes.
                                ReadUHFGJB(SocketConnect.mReceiveData);
                                break;
                            }
                        }


                    }
                    else if (dataType == "KillTagGJB")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // Same kill shape as the UHF page but with the GJB keyword and a space
                            // after it: &RFID_GJB W,K,K,"password" followed by CR LF.
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        }
                        SocketConnect.SocketSendCmd("SetUHF", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.isSettingOK == true)
                            {
                                if (SocketConnect.UHFMsg.Contains("FB:0") == true)
                                {
                                    if (CurrentLanguage == "zh-TW")
                                    {
                                        KillResultGJBTxt.Text = "成功";
                                    }
                                    else if (CurrentLanguage == "zh-CN")
                                    {
                                        KillResultGJBTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        KillResultGJBTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (SocketConnect.UHFMsg.Length > 3)
                                    {
                                        KillResultGJBTxt.Text = SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }

                            }
                        }
                    }

                    else if (dataType == "SetRFIDModuleBrand")
                    {
                        // The brand number is the combo index plus one, so the first entry sends 1
                        // and no selection (-1) sends 0; no wait follows the send.
                        int BrandNumber = ModuleBrandCom.SelectedIndex + 1;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND," + channel + "," + BrandNumber.ToString() + "\r\n");
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        // Unlike the RFID brand, the Wi-Fi brand index is sent unshifted: the
                        // first entry sends 0 and no selection sends -1.
                        int BrandNumber = WifiModuleBrandCom.SelectedIndex;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&WIFI_MODULE," + channel + "," + BrandNumber.ToString() + "\r\n");
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        // The band index is sent as is: index 0 goes out as 0, while in
                        // ReadWifiFreq a reply of FB:1 selects index 0.
                        int BandNumber = WifiFreqCom.SelectedIndex;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&SET,WIFI,BAND," + channel + "," + BandNumber.ToString() + "\r\n");
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        while (SocketConnect.isReceiveData != true)
                        {

                            if (SocketConnect.isSettingOK == true)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        // The band query text comes from sizeCmd, like the rewinder and cutter
                        // reads.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // FB:1, FB:2 and FB:3 select indexes 0, 1 and 2, tested in that
                                // order; any other reply is a load failure and leaves the write
                                // button as it was.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:1") == true)
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:2") == true)
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("FB:3") == true)
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    System.Windows.MessageBox.Show(this.FindResource("LoadFail") as String);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetSys")
                    {
                        // ConvertSYSColumntoArray builds the system settings command for this
                        // channel; it is sent with a 500 ms pause and no flag wait.
                        byte[] data = ConvertSYSColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetDevice")
                    {
                        byte[] data = ConvertDeviceColumntoArray(channel);
                        // SetDevice keeps the send result: a true return ends the branch after the
                        // pause, while false leads into the checks below.
                        bool isSendOK = SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String);
                        // A Wi-Fi setting waits 4500 ms and any other device setting 1000 ms
                        // before the result flags are examined.
                        if (isSetWIFI == true)
                        {
                            System.Threading.Thread.Sleep(4500);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                        if (isSendOK != true) //3183遠端設定 切換後再設一次
                        {
                            // With isSendOK false: a confirmed Wi-Fi change sent over E starts the
                            // countdown timer, disables the buttons and opens AlernDialog; a
                            // confirmed non-Wi-Fi setting re-enables the buttons; a Wi-Fi change
                            // sent over W shows WIFISetChange whatever isSettingOK holds. On bool
                            // operands & evaluates both sides but gives the same result as &&.
                            if (SocketConnect.isSettingOK == true & isSetWIFI == true && channel == "E")//3183設OK寫
                            {
                                startTimer();
                                EnableOrDisableBtn(false);
                                AlernDialog dialog = new AlernDialog();
                                windowInitial(dialog);
                            }
                            else if (SocketConnect.isSettingOK == true & isSetWIFI == false) //設定OK
                            {
                                EnableOrDisableBtn(true);
                            }
                            else if(isSetWIFI == true && channel == "W") //無退出設定時問視窗是否離開
                            {
                                System.Windows.MessageBox.Show(this.FindResource("WIFISetChange") as String);
                            }

                        }




                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // CALIBRATE, UNCALIBRATE and AUTODETECT pass sizeCmd through under their
                        // own mode name and do not wait for any flag; the session is closed
                        // straight after the send.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("CALIBRATE", data, null, null, null);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("UNCALIBRATE", data, null, null, null);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("AUTODETECT", data, null, null, null);
                    }

                    else if (dataType == "Default")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        // The command text decides the follow-up: GAPADCFILEALL passes
                        // CalibrateSensordata as the success text, "&DEFAULT,w" (lower-case w,
                        // matched case-sensitively) opens a WifiDefaultTimer dialog after sending,
                        // and anything else is sent with no message texts.
                        if (sizeCmd.Contains("GAPADCFILEALL"))
                        {
                            SocketConnect.SocketSendCmd("Default", data, null, this.FindResource("CalibrateSensordata") as String, null);
                        }
                        else if (sizeCmd.Contains("&DEFAULT,w"))//3183預設值
                        {
                            SocketConnect.SocketSendCmd("Default", data, null, null, null);
                            WifiDefaultTimer dialog = new WifiDefaultTimer();
                            windowInitial(dialog);
                        }
                        else
                        {
                            SocketConnect.SocketSendCmd("Default", data, null, null, null);
                        }
                    }
                    else if (dataType == "Test")  //3183更新後會call這個(遠端設定&預設值)
                    {
                        // isOldModule is raised before the send and lowered after the loop; in
                        // between, the loop reads it to choose among its three outcomes.
                        SocketConnect.isOldModule = true;
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        // This Set call carries the ModuleCheckSuccess and ModuleCheckFail texts
                        // in place of the usual setting messages.
                        bool isSendOK = SocketConnect.SocketSendCmd("Set", data, null, this.FindResource("ModuleCheckSuccess") as String, this.FindResource("ModuleCheckFail") as String);
                        // isSendOK is not reassigned inside the loop, so on a false return the
                        // loop polls until one of its three branches breaks; on a true return the
                        // loop is skipped and the timer values are reset straight away.
                        while (isSendOK != true)
                        {
                            if (SocketConnect.isSettingOK == true & isSetWIFI == true && SocketConnect.isOldModule == true) //遠端設定&  BT需要更新&& BT需要更新
                            {
                                // The countdown is lengthened to 30 before startTimer runs, and
                                // both values are set back to 7 as soon as the loop ends.
                                countTimer = 30;
                                timeoutSetting = 30;
                                startTimer();
                                EnableOrDisableBtn(false);
                                WifiDefaultTimer dialog = new WifiDefaultTimer();
                                windowInitial(dialog);
                                System.Windows.MessageBox.Show(this.FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (SocketConnect.isSettingOK == true & isSetWIFI == false && SocketConnect.isOldModule == true) //更新
                            {
                                // The console line is diagnostic output only; the user sees the
                                // two message boxes that follow.
                                Console.WriteLine("藍芽需要更新");
                                System.Windows.MessageBox.Show(this.FindResource("ModuleCheckSuccess") as String);
                                System.Windows.MessageBox.Show(this.FindResource("GNSettingComplete") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }else if(SocketConnect.isOldModule == false)//不需要更新
                            {
                                Console.WriteLine("不需要更新");
                                System.Windows.MessageBox.Show(this.FindResource("ModuleCheckFail") as String);
                                break;
                            }
                        }
                        countTimer = 7;
                        timeoutSetting = 7;
                        // The check is over: later Set replies are read as settings again
                        SocketConnect.isOldModule = false;
                    }
                    else if (dataType == "File")
                    {
                        // binData is sent as is; the GAPADCFILEALL check on its decoded text
                        // decides whether CalibrateSensordata is passed as the success message.
                        if (System.Text.Encoding.Default.GetString(binData).Contains("GAPADCFILEALL"))
                        {
                            SocketConnect.SocketSendCmd("Default", binData, null, this.FindResource("CalibrateSensordata") as String, null);
                        }
                        else
                        {
                            SocketConnect.SocketSendCmd("Default", binData, null, null, null);
                        }
                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // Every dataType containing ReceiveStr lands here, and the exact name then
                        // picks the reply handler; a name that contains ReceiveStr but matches
                        // none of the listed ones reads the reply and discards it.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // For plain ReceiveString the query text decides the window: a
                                    // command containing ETH_MAC shows the Ethernet MAC window,
                                    // and any other the Bluetooth MAC window.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                    {
                                        setEnquiryETHMacWindow(SocketConnect.mReceiveData);
                                    }
                                    else
                                    {
                                        setEnquiryBTMacWindow(SocketConnect.mReceiveData);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // The reply is passed to queryBASResult already decoded to
                                    // text, unlike the MAC handlers, which get raw bytes.
                                    queryBASResult(System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData));
                                }
                                else if (dataType.Equals("ReceiveStrMS"))
                                {
                                    // Any reply containing OK counts as success for enabling mass
                                    // storage; everything else is reported as failure.
                                    if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("OK") == true)
                                    {
                                        enableMStorageResult(true);
                                    }
                                    else
                                    {
                                        enableMStorageResult(false);
                                    }

                                }
                                else if (dataType.Equals("ReceiveStrFormat"))
                                {
                                    // The same OK test decides the formatting result.
                                    if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("OK") == true)
                                    {
                                        formatResult(true);
                                    }
                                    else
                                    {
                                        formatResult(false);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrDInfo"))
                                {

                                    setDiskInfo(System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData));
                                }
                                else if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    // BTNameCompare receives the raw reply bytes for its own
                                    // comparison.
                                    BTNameCompare(SocketConnect.mReceiveData);
                                }
                                else if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // A reply containing "1" counts as success; the message then
                                    // depends on whether the query text contains "3".
                                    if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Contains("1"))
                                    {
                                        if (sizeCmd.Contains("3"))//on
                                        {
                                            buzzResult(true, this.FindResource("BuzzerOnOK") as string);
                                        }
                                        else//off
                                        {
                                            buzzResult(true, this.FindResource("BuzzerOffOK") as string);
                                        }
                                    }
                                    else
                                    {
                                        if (sizeCmd.Contains("3"))//on
                                        {
                                            buzzResult(false, this.FindResource("BuzzerOnFail") as string);
                                        }
                                        else//off
                                        {
                                            buzzResult(false, this.FindResource("BuzzerOffFail") as string);
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("APTest"))
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        // APTest sends sizeCmd in its own mode and waits for a text reply like the
                        // read branches.
                        SocketConnect.SocketSendCmd("APTest", data, null, null, null);

                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // The tenth character of the reply (index 9) is the search result:
                                // "1" shows SearchOK and anything else SearchFail.
                                if (System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData).Substring(9, 1) == "1")
                                {
                                    System.Windows.MessageBox.Show(this.FindResource("SearchOK") as String);
                                }
                                else
                                {
                                    System.Windows.MessageBox.Show(this.FindResource("SearchFail") as String);
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("FileList"))
                    {
                        byte[] data;
                        // Upload builds its payload with ConvertUploadFiletoArray for the channel;
                        // delete and other file-list commands send sizeCmd as text.
                        if (channel == "E" && dataType.Equals("UploadFileList"))
                        {
                            data = ConvertUploadFiletoArray("E");
                            // The waiting message runs on a pool thread so this thread can carry
                            // on; its caption of three spaces is what FindWindow looks for later
                            // to close it.
                            Task.Factory.StartNew(() => { System.Windows.MessageBox.Show(this.FindResource("SendingWait") as string, "   "); });
                        }
                        else if (channel == "W" && dataType.Equals("UploadFileList"))
                        {
                            data = ConvertUploadFiletoArray("W");
                            Task.Factory.StartNew(() => { System.Windows.MessageBox.Show(this.FindResource("SendingWait") as string, "   "); });
                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        }


                        SocketConnect.SocketSendCmd("ReceiveString", data, null, null, null);
                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // The selected storage radio button picks the letter for the list
                                // reload: r for Dram, f for Flash, e for Nand. With none checked,
                                // no reload or completion message happens.
                                if (DramRadio.IsChecked == true)
                                {
                                    // The reload is a nested call that runs its own connect,
                                    // LoadMemoryFile query and disconnect before this outer call
                                    // reaches its own status check and disconnect; since
                                    // SocketConnect's members are static, those later checks see
                                    // what the nested call left behind.
                                    SocketConnectAndSendCmd(channel, "LoadMemoryFile", "&TEST,FILELIST," + channel + ",s,r\r\n", "&TEST,FILELIST," + channel + ",d,r\r\n", false);

                                    if (dataType.Equals("UploadFileList"))
                                    {

                                        // The message box opened on the pool thread is found by
                                        // its three-space caption and closed with EndDialog; if it
                                        // is not found (IntPtr.Zero), nothing is closed and the
                                        // completion message is still shown.
                                        IntPtr window = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (window != IntPtr.Zero)
                                        {
                                            IntPtr temp;

                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(window, out temp);
                                        }
                                        System.Windows.MessageBox.Show(this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        System.Windows.MessageBox.Show(this.FindResource("DeleteCompleted") as String);
                                    }
                                }
                                else if (FlashRadio.IsChecked == true)
                                {
                                    // Flash reload uses f in both the size and data commands;
                                    // otherwise identical to the Dram path.
                                    SocketConnectAndSendCmd(channel, "LoadMemoryFile", "&TEST,FILELIST," + channel + ",s,f\r\n", "&TEST,FILELIST," + channel + ",d,f\r\n", false);

                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr window = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (window != IntPtr.Zero)
                                        {
                                            IntPtr temp;

                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(window, out temp);
                                        }
                                        System.Windows.MessageBox.Show(this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        System.Windows.MessageBox.Show(this.FindResource("DeleteCompleted") as String);
                                    }
                                }
                                else if (NandRadio.IsChecked == true)
                                {

                                    // Nand reload uses e in both commands; otherwise identical to
                                    // the Dram path.
                                    SocketConnectAndSendCmd(channel, "LoadMemoryFile", "&TEST,FILELIST," + channel + ",s,e\r\n", "&TEST,FILELIST," + channel + ",d,e\r\n", false);

                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr window = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (window != IntPtr.Zero)
                                        {
                                            IntPtr temp;

                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(window, out temp);
                                        }
                                        System.Windows.MessageBox.Show(this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        System.Windows.MessageBox.Show(this.FindResource("DeleteCompleted") as String);
                                    }
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        // Fallback for the remaining keywords (PI, GN, SENSOR, RFM, RFID,
                        // ReadRFID, DV, SYS, IP, LoadMemoryFile): sizeCmd is the query, and
                        // dataCmd travels as the third argument to SocketSendCmd in Size mode.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        //send config
                        SocketConnect.SocketSendCmd("Size", data, dataCmd, null, null);

                        while (SocketConnect.isReceiveData != true)
                        {
                            if (SocketConnect.mReceiveData != null)
                            {
                                // The raw reply text is written to the console for diagnostics
                                // before it is checked.
                                Console.WriteLine("result:" + System.Text.Encoding.Default.GetString(SocketConnect.mReceiveData));
                                // ErrorMsg "0" reports a read error and "N" an unsupported model;
                                // any other value lets the reply go to the parser matching
                                // dataType. A keyword with no parser has its reply read and then
                                // dropped.
                                if (SocketConnect.ErrorMsg == "0")
                                {
                                    EnableOrDisableBtn(true);
                                    System.Windows.MessageBox.Show(this.FindResource("ErrorReading") as String);
                                }
                                else if (SocketConnect.ErrorMsg == "N")
                                {
                                    EnableOrDisableBtn(true);
                                    System.Windows.MessageBox.Show(this.FindResource("ModelNotSupport") as String);
                                }
                                else
                                {
                                    if (dataType == "PI")
                                    {
                                        SetPIColumnData(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "GN")
                                    {
                                        SetGNColumnData(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "SENSOR")
                                    {
                                        SetSensorColumnData(SocketConnect.mReceiveData, 3);
                                    }
                                    else if (dataType == "RFM")
                                    {
                                        SetRFMColumnData(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "RFID")
                                    {
                                        SetRFIDColumnData(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "ReadRFID")
                                    {
                                        SetReadRFIDColumnData(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "DV")
                                    {
                                        // For DV the deviceSetAndRead field, not dataType, chooses
                                        // the parser; a value other than the five listed leaves
                                        // the reply unused.
                                        if (deviceSetAndRead == "rs232")
                                        {
                                            SetRS232ColumnData(SocketConnect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "ethernet")
                                        {
                                            SetEthernetColumnData(SocketConnect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "wifi")
                                        {
                                            SetWifiColumnData(SocketConnect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "bluetooth")
                                        {
                                            SetBluetoothColumnData(SocketConnect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "TID")
                                        {
                                            SetTIDColumnData(SocketConnect.mReceiveData);
                                        }

                                    }
                                    else if (dataType == "SYS")
                                    {
                                        setSysColumn(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "IP")
                                    {
                                        setEnquiryIPWindow(SocketConnect.mReceiveData);
                                    }
                                    else if (dataType == "LoadMemoryFile")
                                    {
                                        // LoadMemoryFile is the keyword used by the nested
                                        // file-list reload above; its reply goes to
                                        // SETFileListData with 0 as the second argument.
                                        SETFileListData(SocketConnect.mReceiveData, 0);
                                    }

                                }
                                break;
                            }
                        }
                    }
                    // After the branch, SocketConnect.connectStatus, the helper's own status and
                    // separate from the local variable, is checked again so a failed or timeout
                    // status recorded during the exchange is reported before disconnecting.
                    switch (SocketConnect.connectStatus)
                    {
                        case (int)PrinterConnectStatus.failed:
                            System.Windows.MessageBox.Show(this.FindResource("ConnectEhternetFail") as String);
                            break;
                        case (int)PrinterConnectStatus.timeout:
                            System.Windows.MessageBox.Show(this.FindResource("ConnectTimeout") as String);
                            break;
                    }
                    // The session is closed here for every branch of the connect case, including
                    // those that only sent and paused.
                    SocketConnect.disconnect();//TCP disconnect
                    EnableOrDisableBtn(true);
                    break;
                case (int)PrinterConnectStatus.timeout:
                    // A connect timeout shows ConnectTimeout and re-enables the buttons; this path
                    // never entered the connect case, so no disconnect call is made.
                    System.Windows.MessageBox.Show(this.FindResource("ConnectTimeout") as String);
                    EnableOrDisableBtn(true);
                    break;
                   
            }
            // Runs after every case of the switch, so the buttons are enabled whenever the method
            // returns normally.
            EnableOrDisableBtn(true);
        }

    }
}
