/*
 * Opens the serial port named by RS232PortName and sends one printer command, chosen by the
 * dataType string, through RS232Connect. The bytes come from a ConvertXxxColumntoArray helper,
 * from text taken from UI controls, from the caller's sizeCmd text or from the binData field. Many
 * branches then poll RS232Connect's shared fields (mReceiveData, isSettingOK, UHFMsg, isTimeout,
 * isReceiveData) until a reply shows up. They then write the result into controls or a message box
 * and re-enable buttons through EnableOrDisableBtn(true). The port is always closed before it is
 * reopened. The file-list branches call this method again to reload the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using PirnterUtility;
using PirnterUtility.Tool;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;

using System.Windows.Shell;
using System.Windows.Media.Effects;

using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;

using PrinterUtility.Tool;
using GalaSoft.MvvmLight.Messaging;
using PrinterUtility;


namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region SerialPort
        /// <summary>
        /// dataType picks the branch by exact match, except for the "ReceiveStr", "APTest" and
        /// "FileList" families, which match by substring, and any name not matched falls through to
        /// the generic "Size" read at the end. sizeCmd is raw command text that several branches
        /// encode with Encoding.Default, so those branches need it to be non-null. dataCmd reaches
        /// only the "Size" send. isSetWifi is passed to every send, and SetDevice and Test also use
        /// it to choose a path.
        /// </summary>
        private void SerialPortConnect(string dataType, string sizeCmd = null, string dataCmd = null, bool isSetWifi = false)
        {
            // Any previously open port is closed first. Each call therefore starts from a closed
            // port, including the nested reload calls made by the file-list branch.
            RS232Connect.CloseSerialPort();
            // A null port name skips every command and goes to the final else, which shows
            // NotSettingComport.
            if (RS232PortName != null)
            {
                // The command dispatch runs only when OpenSerialPort returns false. A true result
                // skips every branch and shows nothing here. The localized CannotOpenComport text
                // is passed along to OpenSerialPort.
                if (!RS232Connect.OpenSerialPort(RS232PortName, FindResource("CannotOpenComport") as string))
                {
                    // Each branch assigns cmd before it sends. The File branch sends the binData
                    // field instead and never uses cmd.
                    byte[] cmd;

                    // The GN settings bytes are built by ConvertGNColumntoArray. The same "R"
                    // argument goes to every ConvertXxxColumntoArray call in this method.
                    if (dataType == "SetGN")
                    {
                        cmd = ConvertGNColumntoArray("R");
                        // The send result is discarded, so this branch neither waits for a reply
                        // nor re-enables the buttons itself.
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Sensor settings follow the same fire-and-forget pattern as GN: one Set
                        // send, no polling.
                        cmd = ConvertSensorColumntoArray("R");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // Reads the rewinder state with the query text the caller passes in
                        // sizeCmd.
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        // ReceiveString mode is used with null success and failure texts, so the
                        // reply is judged here and not by RS232Connect.
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        // isTimeout is assigned once and never changes inside the loop, so the
                        // loop ends only through the break below. That happens once mReceiveData
                        // becomes non-null.
                        while (!isTimeout)
                        {
                            // The loop keeps polling until RS232Connect stores a reply in
                            // mReceiveData.
                            if (RS232Connect.mReceiveData != null)
                            {
                                // The reply is decoded with Encoding.Default and checked for
                                // "FB:ON" first, then "FB:OFF". Combo index 0 stands for ON and
                                // index 1 for OFF, which matches what SetREWINDER sends back.
                                if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:ON"))
                                {
                                    // The write button is enabled only after a recognised state
                                    // has been loaded. An unrecognised reply leaves it as it was.
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:OFF"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                // Buttons are re-enabled whatever the reply was, including the
                                // LoadFail case.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // Combo index 0 sends "ON" and index 1 sends "OFF". Any other index, such
                        // as -1 with nothing selected, leaves the value empty, and the command
                        // becomes "&SET,Rewinder,R,\r\n".
                        string strRewinderCMD = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                            strRewinderCMD = "ON";
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                            strRewinderCMD = "OFF";
                        cmd = Encoding.Default.GetBytes("&SET,Rewinder,R," + strRewinderCMD + "\r\n");
                        // Set mode shows the localized SettingComplete or SetFail text. The loop
                        // below then waits on isSettingOK and not on mReceiveData.
                        bool isTimeout = RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            // Buttons are re-enabled once RS232Connect reports isSettingOK. The
                            // loop has no other exit.
                            if (RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadCutter")
                    {
                        // The cutter read uses the same pattern as the rewinder read: the query
                        // comes from sizeCmd and the reply is mapped to index 0 for "FB:ON" and 1
                        // for "FB:OFF".
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:ON"))
                                {
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:OFF"))
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // Index 0 sends "ON" and index 1 sends "OFF". Any other index sends an
                        // empty value. The keyword in this command is spelled "CUTTER", as shown.
                        string strCutterCMD = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                            strCutterCMD = "ON";
                        else if (CutterOnOffCom.SelectedIndex == 1)
                            strCutterCMD = "OFF";
                        cmd = Encoding.Default.GetBytes("&SET,CUTTER,R," + strCutterCMD + "\r\n");
                        // After the send, the loop waits for isSettingOK and then re-enables the
                        // buttons, the same as SetREWINDER.
                        bool isTimeout = RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                
                    }
                    else if (dataType == "ReadGPO")
                    {
                        // The GPO query is fixed text and does not use sizeCmd.
                        cmd = Encoding.Default.GetBytes("&GET,GPO,VALUE,R\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                //obtain out signalstate as index.
                                if (!Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("NULL") && !Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:0") && RS232Connect.mReceiveData[0] != 0)
                                {
                                    // Parsing errors such as a segment shorter than two characters
                                    // (Substring) or fewer than six fields (tmp[5]) throw. The
                                    // catch turns them into the LoadFail message, and controls
                                    // already filled stay filled.
                                    try
                                    {
                                        // Splitting on "GPO" puts whatever comes before the first
                                        // marker at index 0, so the loop starts at 1. For a
                                        // segment "3 X,5,6,7,8,Y", the index is '3', Substring(2)
                                        // gives "X,5,6,7,8,Y", and tmp holds six fields.
                                        string[] inputArr = Regex.Split(Encoding.Default.GetString(RS232Connect.mReceiveData), "GPO");
                                        for (int i = 1; i < inputArr.Length; i++)
                                        {
                                            // Only the first character after "GPO" picks the
                                            // output row, 1 to 7. A segment with any other
                                            // character is skipped without an error.
                                            char index = inputArr[i][0];
                                            inputArr[i] = inputArr[i].Substring(2);
                                            string[] tmp = inputArr[i].Split(',');
                                            if (index == '1')
                                            {
                                                // Field 0 is the signal state, mapped to a combo
                                                // index by ReadGPIOParameter with "Y". Field 5 is
                                                // the condition, mapped with "N". Fields 1 to 4 are
                                                // copied into the text boxes as they are.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO1Txt.Text = tmp[1];
                                                pulse0GPO1Txt.Text = tmp[2];
                                                delay1GPO1Txt.Text = tmp[3];
                                                pulse1GPO1Txt.Text = tmp[4];
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '2')
                                            {
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO2Txt.Text = tmp[1];
                                                pulse0GPO2Txt.Text = tmp[2];
                                                delay1GPO2Txt.Text = tmp[3];
                                                pulse1GPO2Txt.Text = tmp[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '3')
                                            {
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO3Txt.Text = tmp[1];
                                                pulse0GPO3Txt.Text = tmp[2];
                                                delay1GPO3Txt.Text = tmp[3];
                                                pulse1GPO3Txt.Text = tmp[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '4')
                                            {
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO4Txt.Text = tmp[1];
                                                pulse0GPO4Txt.Text = tmp[2];
                                                delay1GPO4Txt.Text = tmp[3];
                                                pulse1GPO4Txt.Text = tmp[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '5')
                                            {
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO5Txt.Text = tmp[1];
                                                pulse0GPO5Txt.Text = tmp[2];
                                                delay1GPO5Txt.Text = tmp[3];
                                                pulse1GPO5Txt.Text = tmp[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '6')
                                            {
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO6Txt.Text = tmp[1];
                                                pulse0GPO6Txt.Text = tmp[2];
                                                delay1GPO6Txt.Text = tmp[3];
                                                pulse1GPO6Txt.Text = tmp[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                            else if (index == '7')
                                            {
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                delay0GPO7Txt.Text = tmp[1];
                                                pulse0GPO7Txt.Text = tmp[2];
                                                delay1GPO7Txt.Text = tmp[3];
                                                pulse1GPO7Txt.Text = tmp[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", tmp[5]);
                                            }
                                        }
                                        // LoadOK is shown once after the loop, even if no segment
                                        // matched an output number.
                                        MessageBox.Show(FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        MessageBox.Show(FindResource("LoadFail") as string);
                                    }
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("NULL"))
                                {
                                    // A reply containing "NULL" is reported as GPONoExist and is
                                    // not parsed.
                                    MessageBox.Show(FindResource("GPONoExist") as string);
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:0") || RS232Connect.mReceiveData[0] == 0)
                                {
                                    // "FB:0" or a first byte of zero is reported as LoadFail.
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                // Buttons are re-enabled in every outcome before polling stops.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each checked output sends its own command, in order 1 to 7. Casting
                        // IsChecked to bool needs a checked or unchecked state, because the cast
                        // throws when the value is null.
                        if ((bool)GPO1Checkbox.IsChecked)
                        {
                            // The command is "&SET,CMD,GPO,R,", then the output number and a
                            // space, then six comma-separated values: the signal state from
                            // SetGPIOSignalState, the four delay and pulse texts as typed, and the
                            // condition from SetGPOCondition, ending with CRLF.
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            // Sends go back to back with no wait between them, and this branch
                            // never re-enables the buttons.
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO2Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO3Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO4Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO5Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO6Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPO7Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPO,R,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                    }
                    else if (dataType == "ReadGPI")
                    {
                        // The GPI read mirrors the GPO read, but each segment holds three fields:
                        // the signal state, the pulse text, and the function with an optional
                        // unit.
                        cmd = Encoding.Default.GetBytes("&GET,GPI,VALUE,R\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                //obtain out signalstate as index.
                                if (!Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("NULL") && !Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:0") && RS232Connect.mReceiveData[0] != 0)
                                {
                                    try
                                    {
                                        // Splitting on "GPI" leaves the text before the first
                                        // marker at index 0. Segments 1 to 4 map to the four input
                                        // rows, and any other index character is ignored.
                                        string[] inputArr = Regex.Split(Encoding.Default.GetString(RS232Connect.mReceiveData), "GPI");
                                        for (int i = 1; i < inputArr.Length; i++)
                                        {
                                            char index = inputArr[i][0];
                                            inputArr[i] = inputArr[i].Substring(2);
                                            string[] tmp = inputArr[i].Split(',');
                                            if (index == '1')
                                            {
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                pulseGPI1Txt.Text = tmp[1];
                                                // The function field is mapped with
                                                // ReadGPIOParameter using "I", unlike the "N" used
                                                // for GPO conditions.
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", tmp[2]);
                                                // Functions at combo index 4 or 6 carry a unit after
                                                // a space. For a field "T 50\r\n", splitting on
                                                // space and CR gives "T", "50" and "\n", and token
                                                // 1, "50", goes into the unit box.
                                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                    GPI1UnitTxt.Text = tmp[2].Split(' ', '\r')[1];
                                            }
                                            else if (index == '2')
                                            {
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                pulseGPI2Txt.Text = tmp[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", tmp[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                    GPI2UnitTxt.Text = tmp[2].Split(' ', '\r')[1];
                                            }
                                            else if (index == '3')
                                            {
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                pulseGPI3Txt.Text = tmp[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", tmp[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                    GPI3UnitTxt.Text = tmp[2].Split(' ', '\r')[1];
                                            }
                                            else if (index == '4')
                                            {
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", tmp[0]);
                                                pulseGPI4Txt.Text = tmp[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", tmp[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                    GPI4UnitTxt.Text = tmp[2].Split(' ', '\r')[1];
                                            }
                                        }
                                        // LoadOK is shown after all segments have been processed.
                                        // A thrown parse error goes to LoadFail instead.
                                        MessageBox.Show(FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        MessageBox.Show(FindResource("LoadFail") as string);
                                    }
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("NULL"))
                                {
                                    // A reply containing "NULL" is reported as GPINoExist.
                                    MessageBox.Show(FindResource("GPINoExist") as string);
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:0") || RS232Connect.mReceiveData[0] == 0)
                                {
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPI")
                    {
                        // The first command is built without a unit. It is replaced when the
                        // function index is 4 or 6.
                        if ((bool)GPI1Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + "\r\n");
                            // For functions 4 and 6, the unit text is added directly after the
                            // SetGPIFunction output with no separator. This matches the
                            // space-separated unit that the GPI read parses.
                            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                            // Each checked input is sent without waiting, and the buttons are not
                            // re-enabled here.
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPI2Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPI3Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        if ((bool)GPI4Checkbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                cmd = Encoding.Default.GetBytes("&SET,CMD,GPI,R,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                            RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        // The reply to this tag-type query sets IsRFID_Q. ReadUHFGen2 later uses
                        // that flag to pick the block offset.
                        cmd = Encoding.Default.GetBytes("&GET RFID R TagType\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                // A reply without "FB:" leaves IsRFID_Q unchanged. In every case
                                // this branch stops polling without re-enabling buttons.
                                if (!Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:"))
                                {
                                    break;
                                }
                                else
                                {
                                    // Any '1' anywhere in the reply sets IsRFID_Q to true. Every
                                    // other "FB:" reply sets it to false.
                                    if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("1"))
                                    {
                                        IsRFID_Q = true;
                                    }
                                    else
                                    {
                                        IsRFID_Q = false;
                                    }
                                    break;
                                }

                            }
                        }
                    }
                    else if (dataType == "SetRFM")
                    {
                        // The RFM and RFID settings are sent once in Set mode with no polling.
                        cmd = ConvertRFMColumntoArray("R");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetRFID")
                    {
                        cmd = ConvertRFIDColumntoArray("R");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetANTENNA")
                    {
                        // SetANTENNA and SetOrigin send the same command and differ only in the
                        // number: 1 here, 0 in SetOrigin.
                        int antInd = 1;
                        cmd = Encoding.Default.GetBytes("&RFID_ANTENNA,R," + antInd + "\r\n");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetOrigin")
                    {
                        int antInd = 0;
                        cmd = Encoding.Default.GetBytes("&RFID_ANTENNA,R," + antInd + "\r\n");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // The password locals start empty. When a password box is blank, the
                        // command carries an empty quoted value ("").
                        string memoryBank = "";
                        string unlockOrLock = "";
                        string unlockPwd = "";
                        string lockOrPermLock = "";
                        string lockPwd = "";
                        // Memory bank index 1 is addressed as "U" and every other index as "E".
                        // memoryBank is reused by the lock steps further down.
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else
                        {
                            memoryBank = "E";
                        }
                        // The steps run in a fixed order: unlock, then write data (PC word first
                        // when enabled), then lock, then access-password lock. Each step waits for
                        // isSettingOK before the next one starts.
                        if ((bool)WriteDataUnlockCheckbox.IsChecked)
                        {
                            // Combo index 1 sends "O". Every other index sends "U".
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
                            
                            // The format is &RFID_GEN2,R,<bank>,<op>,"<password>" followed by
                            // CRLF.
                            byte[] unlockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R," + memoryBank + "," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            // SetUHF mode puts the device reply in UHFMsg. The loop waits for
                            // isSettingOK before reading it.
                            bool            isT11              = RS232Connect.SerialPortSendCMD("SetUHF", unlockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (! isT11)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    // When UHFMsg contains "FB:0", the step has succeeded. Both
                                    // Chinese locales show 成功 and every other language shows
                                    // "Success".
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        // On failure, the first three characters are stripped and
                                        // the rest is shown, so "FB:5" becomes "5". A message of
                                        // three characters or fewer leaves the previous result
                                        // text in place.
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteDataUnlockResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    // Buttons are re-enabled after each step, even when more steps
                                    // follow.
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        if ((bool)WriteDataCheckbox.IsChecked)
                        {
                            // The flag starts true, so the data write below runs whenever the PC
                            // step is skipped.
                            bool WriteDataFlag = true;
                            if ((bool)WriteProtocolCtrlCheckbox.IsChecked)
                            {
                                // The PC word is written only when protocol control is checked and
                                // memory bank index 0 is selected.
                                if (WriteDataMemoryBankGen2Com.SelectedIndex == 0) // PC+EPC
                                {
                                    // IsSetPCOK is true only around the PC write and is cleared
                                    // again right after its wait loop.
                                    RS232Connect.IsSetPCOK = true;
                                    string PC = "";
                                    int pcNum = 0;
                                    // For starting block 3 and 24 data characters, pcNum is (3 -
                                    // 2) * 4 + 24 = 28. Convert.ToInt16 throws on non-numeric text
                                    // or on values outside the short range, and nothing here
                                    // catches that.
                                    pcNum = (Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4 + WriteDataTxt.Text.Length; 
                                    // A remainder of 4 adds a half word to the length. For
                                    // example, 28 gives wordCount 3 and PC "3C00", while 24 gives
                                    // wordCount 3 and PC "400" appended, that is "3400". A value
                                    // matching neither remainder leaves PC empty.
                                    if (pcNum % 8 == 4)  //PC BITS = 110000XXXXX 01100011100
                                    {
                                        // Integer division drops the half word. The extra "C"
                                        // marks that the half word is present.
                                        int wordCount = pcNum / 8;
                                        PC = wordCount.ToString() + "C00";
                                    }
                                    else if (pcNum % 8 == 0)  //PC BITS = 110000XXXXX 01100000000
                                    {
                                        int wordCount = pcNum / 8;
                                        PC = wordCount.ToString() + "400";
                                    }
                                    

                                    // The PC goes to word offset -1 in bank E, with a count of
                                    // PC.Length / 2. For example, "3400" gives 2. A word
                                    // count of 10 or more makes a five-character PC, and integer
                                    // division gives 2 again.
                                    byte[] pcCmd = Encoding.Default.GetBytes("&RFID_UHF_WRITE,R,H,-1," + (PC.Length / 2) + ",E,\"" + PC + "\"\r\n");
                                    // The PC write uses SetUHF mode. Its outcome decides whether
                                    // the data write below runs.
                                    bool isT1 = RS232Connect.SerialPortSendCMD("SetUHF", pcCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                                    while (!isT1)
                                    {
                                        if (RS232Connect.isSettingOK)
                                        {
                                            if (RS232Connect.UHFMsg.Contains("FB:0"))
                                            {
                                                // On success the flag stays true and the result box
                                                // shows the localized success text.
                                                WriteDataFlag = true;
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
                                            }
                                            else
                                            {
                                                // On failure the data write is skipped and the
                                                // buttons are re-enabled at once, because the later
                                                // block that normally re-enables them will not run.
                                                WriteDataFlag = false;
                                                if (RS232Connect.UHFMsg.Length > 3)
                                                    WriteDataResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                                EnableOrDisableBtn(true);
                                            }
                                            break;
                                        }
                                    }
                                    // The flag is cleared after the PC step whether it succeeded
                                    // or failed.
                                    RS232Connect.IsSetPCOK = false;
                                }
                            }
                            if (WriteDataFlag)
                            {
                                // The data bytes come from ConvertSetDataUHFColumntoArray and are
                                // sent in SetUHF mode.
                                cmd = ConvertSetDataUHFColumntoArray("R");
                                bool isT1 = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                                while (!isT1)
                                {
                                    if (RS232Connect.isSettingOK)
                                    {
                                        // A successful data write overwrites the result text that
                                        // the PC step showed earlier.
                                        if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                        }
                                        else
                                        {
                                            if (RS232Connect.UHFMsg.Length > 3)
                                                WriteDataResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The lock step reuses the memoryBank letter chosen for unlocking, so both
                        // steps act on the same bank.
                        if ((bool)WriteDataLockCheckbox.IsChecked)
                        {
                            // Combo index 1 sends "P". Every other index sends "L".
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
                            // The lock command has the same layout as the unlock command, with the
                            // lock operation letter in place of the unlock letter.
                            byte[] lockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R," + memoryBank + "," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            bool isT11 = RS232Connect.SerialPortSendCMD("SetUHF", lockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT11)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteDataLockResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // The access-password box is given the lock password, and its text brush
                        // is set to white. Both happen before ConvertSetAccessPwdUHFColumntoArray
                        // runs.
                        if ((bool)WriteAccessLockCheckbox.IsChecked)
                        {
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            WriteAccessPwdTxt.Foreground = System.Windows.Media.Brushes.White;
                            byte[] accessPwdCmd = ConvertSetAccessPwdUHFColumntoArray("R");
                            // The access-password write is sent and awaited first. The bank lock
                            // is then sent again below.
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", accessPwdCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteAccessPwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                            // Operation and password are worked out again exactly as in the lock
                            // step, so this block also works when the lock checkbox is unchecked.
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

                            byte[] lockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R," + memoryBank + "," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            bool isT11 = RS232Connect.SerialPortSendCMD("SetUHF", lockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT11)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                        // WriteAccessPwdResultMessage appears on both success and
                                        // failure. Only the result text differs.
                                        MessageBox.Show(FindResource("WriteAccessPwdResultMessage") as string);
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteDataLockResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                        MessageBox.Show(FindResource("WriteAccessPwdResultMessage") as string);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {
                        // Bank index 1 reads "T", index 2 reads "U", and every other index reads
                        // "E".
                        string strBank = "";
                        if (ReadDataMemoryBankCom.SelectedIndex == 1)
                        {
                            strBank = "T";
                        }
                        else if (ReadDataMemoryBankCom.SelectedIndex == 2)
                        {
                            strBank = "U";
                        }
                        else
                        {
                            strBank = "E";
                        }
                        // A blank count sends 0. Text that is not a number makes int.Parse throw.
                        int NumberOfChar = 0;
                        if (NumberOfCharactersReadTxt.Text != "")
                        {
                            NumberOfChar = int.Parse(NumberOfCharactersReadTxt.Text);
                        }
                        // The tag type loaded by ReadRFIDTagType sets the offset. Starting block 4
                        // is sent as 3 when IsRFID_Q is true and as 2 otherwise.
                        if (IsRFID_Q)
                        {
                            cmd = Encoding.Default.GetBytes("&RFID_UHF_READ,R," + (System.Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 1) + "," + NumberOfChar + "," + strBank + "\r\n");
                        }
                        else
                        {
                            cmd = Encoding.Default.GetBytes("&RFID_UHF_READ,R," + (System.Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 2) + "," + NumberOfChar + "," + strBank + "\r\n");
                        }
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                // ReadUHFGen2 gets the raw reply bytes. This branch does not
                                // re-enable buttons itself.
                                ReadUHFGen2(RS232Connect.mReceiveData);
                                break;
                            }
                        }

                    }
                    else if (dataType == "SetAccessPwdUHF")
                    {
                        string unlockOrLock = "";
                        string unlockPwd = "";
                        string lockOrPermLock = "";
                        string lockPwd = "";
                        // The access-password steps use the fixed bank letter "A". They run in
                        // order unlock, write new password, lock, and each waits for isSettingOK.
                        if ((bool)SetAccessPwdUnlockCheckbox.IsChecked)
                        {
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
                            // The unlock command is &RFID_GEN2,R,A,<op>,"<password>", where the
                            // operation letter is "O" or "U" as above.
                            byte[] unlockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R,A," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", unlockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            UnlockResultTxt1.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)SetAccessPwdCheckbox.IsChecked)
                        {
                            // The new access password bytes come from
                            // ConvertSetAccessPwdUHFColumntoArray.
                            cmd = ConvertSetAccessPwdUHFColumntoArray("R");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteAccessPwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)SetAccessPwdLockCheckbox.IsChecked)
                        {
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
                            // The lock command uses "P" for combo index 1 and "L" otherwise, on
                            // bank "A".
                            byte[] lockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R,A," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", lockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            LockResultTxt1.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                    }
                    else if (dataType == "ReadAccessPwdUHF")
                    {

                        // By default the read command carries no password. When the old-password
                        // box is checked, its text is added in quotes.
                        cmd = Encoding.Default.GetBytes("&RFID_GEN2,R,A,R,\r\n");
                        if ((bool)OldAccessPasswordCheckbox.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&RFID_GEN2,R,A,R,\"" + OldAccessPwdTxt1.Text + "\"\r\n");
                        }
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                // ReadAccessPwdUHF receives the raw reply. Polling stops without
                                // re-enabling buttons here.
                                ReadAccessPwdUHF(RS232Connect.mReceiveData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetKillPwdUHF")
                    {
                        string unlockOrLock = "";
                        string unlockPwd = "";
                        string lockOrPermLock = "";
                        string lockPwd = "";
                        // The kill-password steps mirror the access-password steps on bank letter
                        // "K". The unlock password comes from KillOldAccessPwdTxt and the lock
                        // password from KillNewAccessPwdTxt.
                        if ((bool)KillUnlockCheckbox.IsChecked)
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
                            byte[] unlockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R,K," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", unlockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            KillUnlockResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)WriteKillPasswordCheckbox.IsChecked)
                        {
                            // The new kill password bytes come from ConvertKillPwdUHFColumntoArray
                            // and are sent in SetUHF mode.
                            cmd = ConvertKillPwdUHFColumntoArray("R");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            WriteKillPwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)KillLockCheckbox.IsChecked)
                        {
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
                            byte[] lockCmd = Encoding.Default.GetBytes("&RFID_GEN2,R,K," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", lockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            KillLockResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                    }
                    else if (dataType == "ReadKillPwdUHF")
                    {

                        // This read command has no trailing comma when no password is given. With
                        // the checkbox set, the old password is added in quotes.
                        cmd = Encoding.Default.GetBytes("&RFID_GEN2,R,K,R\r\n");
                        if ((bool)OldAccessPasswordCheckbox1.IsChecked)
                        {
                            cmd = Encoding.Default.GetBytes("&RFID_GEN2,R,K,R,\"" + OldAccessPwdTxt2.Text + "\"\r\n");
                        }
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                ReadKillPwdUHF(RS232Connect.mReceiveData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "KillTagUHF")
                    {
                        // Sends the kill operation ("K,K") with the password from KillPwdTxt1 and
                        // shows the result in KillResultTxt1.
                        cmd = Encoding.Default.GetBytes("&RFID_GEN2,R,K,K,\"" + KillPwdTxt1.Text + "\"\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                if (RS232Connect.UHFMsg.Contains("FB:0"))
                                {
                                    if (CurrentLanguage == "zh-TW")
                                    {
                                        KillResultTxt1.Text = "成功";
                                    }
                                    else if (CurrentLanguage == "zh-CN")
                                    {
                                        KillResultTxt1.Text = "成功";
                                    }
                                    else
                                    {
                                        KillResultTxt1.Text = "Success";
                                    }
                                }
                                else
                                {
                                    if (RS232Connect.UHFMsg.Length > 3)
                                        KillResultTxt1.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // Up to four password changes run one after another, selected by the
                        // letters A, R, S and K. Each command carries the new password first, then
                        // the old one, and each waits for isSettingOK.
                        if ((bool)SetWritePwdCheckbox.IsChecked)
                        {
                            // In this command family a space, not a comma, follows the keyword, as
                            // in "&RFID_GJB R,A,S,".
                            byte[] setPwdCmd = Encoding.Default.GetBytes("&RFID_GJB R,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", setPwdCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            SetWritePwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)SetReadPwdCheckbox.IsChecked)
                        {
                            byte[] setPwdCmd = Encoding.Default.GetBytes("&RFID_GJB R,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", setPwdCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            SetReadPwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)SetStatusPwdCheckbox.IsChecked)
                        {
                            byte[] setPwdCmd = Encoding.Default.GetBytes("&RFID_GJB R,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", setPwdCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            SetStatusPwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if ((bool)SetRemovePwdCheckbox.IsChecked)
                        {
                            byte[] setPwdCmd = Encoding.Default.GetBytes("&RFID_GJB R,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            bool isT2 = RS232Connect.SerialPortSendCMD("SetUHF", setPwdCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isT2)
                            {
                                if (RS232Connect.isSettingOK)
                                {
                                    if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (RS232Connect.UHFMsg.Length > 3)
                                            SetRemovePwdResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "SetStatusGJB")
                    {
                        string memoryBank;
                        string statusSelectNo;
                        //EPC="E",USER="U",TID="T"
                        if (StatusMemoryBankCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 2)
                        {
                            memoryBank = "2";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 3)
                        {
                            memoryBank = "3";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 4)
                        {
                            memoryBank = "F";
                        }
                        else
                        {
                            memoryBank = "T";
                        }
                        //ReadWrite="A",ReadNotWrite="B",NotReadWrite="C",NotReadNotWrite="D"
                        if (StatusCom.Text == FindResource("ReadWrite") as string)
                        {
                            statusSelectNo = "A";
                        }
                        else if (StatusCom.Text == FindResource("ReadNotWrite") as string)
                        {
                            statusSelectNo = "B";
                        }
                        else if (StatusCom.Text == FindResource("NotReadWrite") as string)
                        {
                            statusSelectNo = "C";
                        }
                        else
                        {
                            statusSelectNo = "D";
                        }

                        // Bank letter, status letter and the quoted password from StatusPwdGJBTxt
                        // form one SetUHF command.
                        cmd = Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS R," + memoryBank + "," + statusSelectNo + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                if (RS232Connect.UHFMsg.Contains("FB:0"))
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
                                }
                                else
                                {
                                    if (RS232Connect.UHFMsg.Length > 3)
                                        StatusGJBResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "WriteGJB")
                    {
                        string memoryBank;
                        //EPC="E",USER="U"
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

                        // The count is the data text length divided by two. "ABCD1234" gives 4,
                        // and an odd length such as 7 gives 3. The starting block and the password
                        // go in as typed.
                        cmd = Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE R,H," + StartingBlockGJBTxt.Text + "," + (WriteDataGJBTxt.Text.Length / 2) + "," + memoryBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                }
                                else
                                {
                                    if (RS232Connect.UHFMsg.Length > 3)
                                        WriteDataGJBResultTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        string memoryBank = "";
                        cmd = Encoding.Default.GetBytes("");
                        // Combo indices 0 to 3 map to E, T, U and "2". Any other index sends "3".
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
                        // Starting block and count are inserted as typed, with no number check,
                        // followed by the bank and the quoted read password.
                        cmd = Encoding.Default.GetBytes("&RFID_UHF_GJB_READ R," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memoryBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                // ReadUHFGJB receives the raw reply. This branch does not
                                // re-enable buttons itself.
                                ReadUHFGJB(RS232Connect.mReceiveData);
                                break;
                            }

                        }
                    }
                    else if (dataType == "KillTagGJB")
                    {
                        // Sends the kill operation of this family with the password from
                        // KillPwdGJBTxt and shows the outcome in KillResultGJBTxt.
                        cmd = Encoding.Default.GetBytes("&RFID_GJB R,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        bool isTimeout = RS232Connect.SerialPortSendCMD("SetUHF", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                if (RS232Connect.UHFMsg.Contains("FB:0"))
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

                                }
                                else
                                {
                                    if (RS232Connect.UHFMsg.Length > 3)
                                        KillResultGJBTxt.Text = RS232Connect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetRFIDModuleBrand")
                    {
                       // The index is shifted up by one, so the first brand sends 1. With nothing
                       // selected (-1), 0 is sent.
                       int rfidIndex = ModuleBrandCom.SelectedIndex + 1;
                        cmd = Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND,R," + rfidIndex + "\r\n");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        // The module index is sent unshifted, starting at 0. With nothing
                        // selected, -1 is sent.
                        int WifiModuleIndex = WifiModuleBrandCom.SelectedIndex;
                        cmd = Encoding.Default.GetBytes("&WIFI_MODULE,R," + WifiModuleIndex + "\r\n");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        int WifiFreqIndex = WifiFreqCom.SelectedIndex;
                        // The band index is sent as is. The loop then waits for isSettingOK before
                        // re-enabling buttons.
                        cmd = Encoding.Default.GetBytes("&SET,WIFI,BAND,R," + WifiFreqIndex + "\r\n");
                        bool fin = RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!fin)
                        {
                            if (RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        // The band is read with the caller's sizeCmd text. The replies "FB:1",
                        // "FB:2" and "FB:3" map to combo indices 0, 1 and 2, and they are checked
                        // in that order.
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {
                                if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:1"))
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:2"))
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("FB:3"))
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                // Buttons are re-enabled for every reply. An unknown reply also
                                // shows LoadFail.
                                EnableOrDisableBtn(true);
                                break;

                            }

                        }
                    }
                    else if (dataType == "SetSys")
                    {

                        // System settings are sent once in Set mode with no polling.
                        cmd = ConvertSYSColumntoArray("R");
                        RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetDevice")
                    {
                        cmd = ConvertDeviceColumntoArray("R");
                        bool fin = RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!fin)
                        {
                            // Once the settings are accepted over Wi-Fi, the timer starts, buttons
                            // stay disabled and an AlernDialog opens. Without Wi-Fi, the buttons
                            // are simply re-enabled. The single & gives the same result as && for
                            // these bools.
                            if (RS232Connect.isSettingOK & isSetWifi)
                            {
                                startTimer();
                                EnableOrDisableBtn(false);
                                AlernDialog dialog = new AlernDialog();
                                windowInitial(dialog);
                                break;
                            }
                            else if (RS232Connect.isSettingOK && !isSetWifi)
                            {
                                EnableOrDisableBtn(true);
                                break;   
                            }
                        }
                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // CALIBRATE, UNCALIBRATE and AUTODETECT each send sizeCmd in a mode of the
                        // same name and do not wait for a reply.
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        RS232Connect.SerialPortSendCMD("CALIBRATE", cmd, null, null, null, isSetWifi);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        RS232Connect.SerialPortSendCMD("UNCALIBRATE", cmd, null, null, null, isSetWifi);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        RS232Connect.SerialPortSendCMD("AUTODETECT", cmd, null, null, null, isSetWifi);
                    }
                    else if (dataType == "Default")
                    {
                        cmd = Encoding.Default.GetBytes(sizeCmd);

                        // When sizeCmd contains this marker, RS232Connect gets the
                        // CalibrateSensordata text as its success message. Otherwise no message
                        // text is passed.
                        if (sizeCmd.Contains("GAPADCFILEALL"))//Reset with Sensor
                        {
                            RS232Connect.SerialPortSendCMD("Default", cmd, null, FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            RS232Connect.SerialPortSendCMD("Default", cmd, null, null, null, isSetWifi);
                        }
                    }
                    else if (dataType == "Test")
                    {
                        // The flag is raised before sending. The else-if at 1586 can therefore
                        // only fire if the send or a reply clears it.
                        RS232Connect.isOldModule = true;
                        cmd = Encoding.Default.GetBytes(sizeCmd);

                        bool isTimeout = RS232Connect.SerialPortSendCMD("Set", cmd, null, FindResource("ModuleCheckSuccess") as string, FindResource("ModuleCheckFail") as string, isSetWifi);
                        while (!isTimeout)
                        {
                            // When the Wi-Fi module check succeeds, the countdown is set to 30,
                            // the timer starts, buttons stay disabled, and a WifiDefaultTimer
                            // dialog opens before GNSettingComplete is shown.
                            if (RS232Connect.isSettingOK & isSetWifi && RS232Connect.isOldModule)
                            {
                                this.countTimer = 30;
                                this.timeoutSetting = 30;
                                startTimer() ;
                                EnableOrDisableBtn(false);
                                WifiDefaultTimer dialog = new WifiDefaultTimer();
                                windowInitial(dialog);
                                MessageBox.Show(FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (RS232Connect.isSettingOK && !isSetWifi && RS232Connect.isOldModule)
                            {
                                // Without Wi-Fi, success shows two messages and re-enables the
                                // buttons straight away.
                                Console.WriteLine("藍芽需要更新");
                                MessageBox.Show(FindResource("ModuleCheckSuccess") as string);
                                MessageBox.Show(FindResource("GNSettingComplete") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }
                            else if (!RS232Connect.isOldModule)
                            {
                                // When the flag has been cleared, ModuleCheckFail is shown and
                                // polling stops without re-enabling buttons.
                                Console.WriteLine("不需要更新");
                                MessageBox.Show(FindResource("ModuleCheckFail") as string);
                                break;
                            }


                        }
                        // These assignments run on every exit from the loop, including right after
                        // startTimer was called with 30 in the Wi-Fi path.
                        countTimer = 7;
                        timeoutSetting = 7;
                        // The check is over: later Set replies are read as settings again
                        RS232Connect.isOldModule = false;

                    }
                    else if (dataType == "File")
                    {
                        // File mode sends the whole binData buffer, which must be non-null for
                        // GetString. The same marker test as the Default branch decides whether
                        // the calibration message is passed.
                        if (Encoding.Default.GetString(binData).Contains("GAPADCFILEALL"))
                        {
                            RS232Connect.SerialPortSendCMD("Default", binData, null, FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            RS232Connect.SerialPortSendCMD("Default", binData, null, null, null, isSetWifi);
                        }



                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // This branch catches every dataType containing "ReceiveStr", including
                        // "ReceiveString". Each name has its own handler below, and the loop also
                        // stops when RS232Connect sets its own isTimeout field.
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {
                            if (RS232Connect.isTimeout)
                            {
                                break;
                            }
                            if (RS232Connect.mReceiveData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // "ETH_MAC" in the command sends the reply to the Ethernet MAC
                                    // window. Any other ReceiveString reply goes to the Bluetooth
                                    // MAC window.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                    {
                                        setEnquiryETHMacWindow(RS232Connect.mReceiveData);
                                    }
                                    else
                                    {
                                        setEnquiryBTMacWindow(RS232Connect.mReceiveData);
                                    }

                                    break;
                                }

                                if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // The reply text for ReceiveStrAuto goes to queryBASResult.
                                    queryBASResult(Encoding.Default.GetString(RS232Connect.mReceiveData));
                                    break;
                                }

                                if (dataType.Equals("ReceiveStrMS"))
                                {
                                    // Storage and format results are true only when the reply
                                    // contains "OK".
                                    if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("OK"))
                                    {
                                        enableMStorageResult(true);
                                    }
                                    else
                                    {
                                        enableMStorageResult(false);
                                    }
                                    break;
                                }

                                if (dataType.Equals("ReceiveStrFormat"))
                                {
                                    if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("OK"))
                                    {
                                        formatResult(true);
                                    }
                                    else
                                    {
                                        formatResult(false);
                                    }
                                    break;
                                }

                                if (dataType.Equals("ReceiveStrDInfo"))
                                {
                                    // The disk-info reply goes to setDiskInfo as decoded text. The
                                    // Bluetooth-name reply goes to BTNameCompare as raw bytes.
                                    setDiskInfo(Encoding.Default.GetString(RS232Connect.mReceiveData));
                                    break;
                                }

                                if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    BTNameCompare(RS232Connect.mReceiveData);
                                    break;
                                }

                                if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // Any '1' in the reply counts as success. Whether the sent
                                    // command contains '3' decides between the On and Off message
                                    // pair.
                                    if (Encoding.Default.GetString(RS232Connect.mReceiveData).Contains("1"))
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(true, FindResource("BuzzerOnOK") as string);
                                        }
                                        else
                                        {
                                            buzzResult(true, FindResource("BuzzerOffOK") as string);
                                        }
                                    }
                                    else
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(false, FindResource("BuzzerOnFail") as string);
                                        }
                                        else
                                        {
                                            buzzResult(false, FindResource("BuzzerOffFail") as string);
                                        }


                                    }
                                    break;
                                }

                                // An unrecognised "ReceiveStr" name stops polling as soon as a
                                // reply arrives and does nothing with it.
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("APTest"))
                    {
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        RS232Connect.SerialPortSendCMD("APTest", cmd, null, null, null, isSetWifi);
                        // This loop is controlled by RS232Connect.isReceiveData and not by the
                        // send's return value.
                        while (!RS232Connect.isReceiveData)
                        {
                            if (RS232Connect.mReceiveData != null)
                            {

                                // Only the tenth character of the reply is checked. A reply
                                // shorter than ten characters makes Substring throw.
                                if (Encoding.Default.GetString(RS232Connect.mReceiveData).Substring(9, 1) == "1")
                                {
                                    MessageBox.Show(FindResource("SearchOK") as string);
                                }
                                else
                                {
                                    MessageBox.Show(FindResource("SearchFail") as string);
                                }
                                break;
                            }
                        }

                    }
                    else if (dataType.Contains("FileList"))
                    {
                        if (dataType.Equals("UploadFileList"))
                        {
                            // Upload bytes come from ConvertUploadFiletoArray. A wait box titled
                            // with three spaces is shown on a background task, and that caption is
                            // how FindWindow locates it for closing later.
                            cmd = ConvertUploadFiletoArray("R");
                            Task.Factory.StartNew(() =>
                             MessageBox.Show(FindResource("SendingWait") as string, "   ")
                            );
                        }
                        else
                        {
                            cmd = Encoding.Default.GetBytes(sizeCmd);
                        }

                        // The file-list command is sent in ReceiveString mode, and polling stops
                        // early if RS232Connect.isTimeout is set.
                        bool isTimeout = RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);
                        while (!isTimeout)
                        {

                            if (RS232Connect.isTimeout)
                            {
                                break;
                            }
                            if (RS232Connect.mReceiveData != null)
                            {
                                if (DramRadio.IsChecked == true)
                                {
                                    // After a reply, the list is reloaded by calling this method
                                    // again as "LoadMemoryFile", which reaches the generic Size
                                    // branch. That call closes and reopens the port and replaces
                                    // RS232Connect's reply state. The radio button picks the r, f
                                    // or e suffix.
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,r\r\n", "&TEST,FILELIST,R,d,r\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        // The wait box is found by its three-space caption and
                                        // closed with EndDialog before UploadCompleted is shown.
                                        // If it is not found, nothing is closed.
                                        IntPtr ptr = MessageBoxManager.FindWindow(null, "   ");
                                        if (ptr != IntPtr.Zero)
                                        {
                                            IntPtr res;
                                            MessageBoxManager.EndDialog(ptr, out res);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                        break;
                                    } 
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                        break;
                                    }
                                }
                                else if (FlashRadio.IsChecked == true)
                                {
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,f\r\n", "&TEST,FILELIST,R,d,f\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr ptr = MessageBoxManager.FindWindow(null, "   ");
                                        if (ptr != IntPtr.Zero)
                                        {
                                            IntPtr res;
                                            MessageBoxManager.EndDialog(ptr, out res);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                        break;

                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                        break;
                                    }
                                }
                                else if (NandRadio.IsChecked == true)
                                {
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,e\r\n", "&TEST,FILELIST,R,d,e\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr ptr = MessageBoxManager.FindWindow(null, "   ");
                                        if (ptr != IntPtr.Zero)
                                        {
                                            IntPtr res;
                                            MessageBoxManager.EndDialog(ptr, out res);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                        break;
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                        break;

                                    }
                                }
                                // The loop stops after any reply, even when no storage radio is
                                // checked. In that case the list is not reloaded and the wait box
                                // stays open.
                                break;
                            }

                        }
                    }
                    else
                    {
                        cmd = Encoding.Default.GetBytes(sizeCmd);
                        // Any other dataType uses Size mode, which passes both sizeCmd and dataCmd
                        // to RS232Connect.
                        bool isTimeout = RS232Connect.SerialPortSendCMD("Size", cmd, dataCmd, null, null, isSetWifi);

                        while (!isTimeout)
                        {
                            if (RS232Connect.isTimeout)
                            {
                                break;
                            }

                            if (RS232Connect.mReceiveData != null)
                            {
                                Console.WriteLine("result:" + Encoding.Default.GetString(RS232Connect.mReceiveData));
                                // An ErrorMsg of "0" or "N" ends the read with a message and
                                // re-enabled buttons before the reply is dispatched.
                                if (RS232Connect.ErrorMsg == "0")
                                {
                                   EnableOrDisableBtn(true);
                                   MessageBox.Show(FindResource("ErrorReading") as string);
                                   break;
                                }
                                //most like module no support 
                                else if(RS232Connect.ErrorMsg == "N")
                                {
                                   EnableOrDisableBtn(true);
                                   MessageBox.Show(FindResource("ModelNotSupport") as string );
                                   break;
                                }

                                // Each known dataType sends the reply bytes to the matching page
                                // parser. An unknown name ignores the reply, and in that path the
                                // buttons are not re-enabled here.
                                switch (dataType)
                                {
                                    case "PI":
                                        SetPIColumnData(RS232Connect.mReceiveData);
                                        break;
                                    case "GN":
                                        // When isWriteLog is set, GN replies are also logged under
                                        // the "RS232" tag before they are parsed.
                                        if (isWriteLog)
                                            PrinterUtility.Tool.Log_Tool.WriteLog(RS232Connect.mReceiveData, "RS232");
                                        SetGNColumnData(RS232Connect.mReceiveData);
                                        break;
                                    case "SENSOR":
                                        SetSensorColumnData(RS232Connect.mReceiveData, 3);
                                        break;
                                    case "RFM":
                                        SetRFMColumnData(RS232Connect.mReceiveData);
                                        break;
                                    case "RFID":
                                        SetRFIDColumnData(RS232Connect.mReceiveData);
                                        break;
                                    case "ReadRFID":
                                        SetReadRFIDColumnData(RS232Connect.mReceiveData);
                                        break;
                                    case "DV":

                                        // deviceSetAndRead picks the device page parser. A value
                                        // other than the five listed drops the reply.
                                        if (deviceSetAndRead == "rs232")
                                        {
                                            SetRS232ColumnData(RS232Connect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "ethernet")
                                        {
                                            SetEthernetColumnData(RS232Connect.mReceiveData);
                                        }
                                        else if (deviceSetAndRead == "wifi")
                                        {
                                            SetWifiColumnData(RS232Connect.mReceiveData);
                                        }
                                    else if (deviceSetAndRead == "bluetooth")
                                    {
                                        SetBluetoothColumnData(RS232Connect.mReceiveData);
                                    }
                    else if (deviceSetAndRead == "TID")
                                    {
                                        SetTIDColumnData(RS232Connect.mReceiveData);
                                    }
                                            break;
                                    case "SYS":
                                        setSysColumn(RS232Connect.mReceiveData);
                                        break;
                                     case "IP":
                                        setEnquiryIPWindow(RS232Connect.mReceiveData);
                                        break;
                                    case "LoadMemoryFile":
                                        // This case serves the reload calls made from the
                                        // file-list branch, with 0 as the second argument.
                                        SETFileListData(RS232Connect.mReceiveData, 0);
                                        break;
                                
                                }
                                // Polling always stops after one dispatched reply.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // A port name was never chosen. The user is told, and any exception from closing
                // the port again is swallowed.
                MessageBox.Show(FindResource("NotSettingComport") as string);
                try
                {
                    RS232Connect.CloseSerialPort();
                }
                catch { }
            }                  
          }
       #endregion
    }
}
