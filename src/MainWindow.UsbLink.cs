/*
 * Sends one printer command over the USB device at USBpath and waits for the outcome, using a
 * dataType tag that names the operation to choose the branch. Most branches build an ASCII command
 * line, either from form controls or from a converter such as ConvertGNColumntoArray. They pass it
 * to USBConnect.USBSendCMD with a mode string and localized success and failure texts, then spin
 * on USBConnect fields (isSettingOK, mReceiveData, isTimeout, UHFMsg, ErrorMsg) until a result
 * appears. Read branches parse the reply back into combo boxes and text boxes, while write
 * branches show either a localized success word or the device's message in a result box. The
 * FileList branch calls the method again with "LoadMemoryFile" to refresh the file list, and two
 * small helpers at the end append text to a file and format bytes as hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Media;
using PirnterUtility.Tool;
using PrinterUtility.Tool;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading.Tasks;

namespace PirnterUtility
{
    partial class MainWindow
    {

        /// <summary>
        /// Entry point for the USB operations in this window. dataType selects the branch, sizeCmd
        /// usually carries a ready command string, and dataCmd is a second command used by the Size
        /// and SetMac modes. isSetWifi is passed through to USBSendCMD, and in SetDevice and Test
        /// it also decides whether a timer and a dialog follow. Most branches end by calling
        /// EnableOrDisableBtn(true) to give the buttons back. Branches that read sizeCmd throw if
        /// it is null.
        /// </summary>
        void USBConnectAndSendCmd(string dataType, string sizeCmd = null, string dataCmd = null, bool isSetWifi = false)
        {
            // A null USBpath goes straight to the warning in the outer else; no connection is
            // attempted and isUSBFinishReceiveData is left as it was.
            if (USBpath != null)
            {
                // ConnectUSBDevice returning 1 is the success case. Any other value drops to the
                // inner else, which sets isUSBFinishReceiveData, re-enables the buttons, shows
                // NotSettingUSBport and closes the handle.
                if (USBConnect.ConnectUSBDevice(USBpath) == 1)
                {
                    Byte[] cmdArr;
                    // The ReceiveStr, APTest and FileList groups further down match dataType with
                    // Contains rather than equality. A dataType that matches none of the names
                    // falls into the final Size branch, which serves read tags such as PI, GN,
                    // SENSOR and DV.
                    if (dataType == "SetGN")
                    {
                        // The "U" argument is handed to the column converter. The resulting bytes
                        // go out in Set mode, with SettingComplete and SetFail as the texts for
                        // the two outcomes.
                        cmdArr = ConvertGNColumntoArray("U");
                        // The return value of USBSendCMD becomes isUSBFinishReceiveData. When it
                        // is already true, the wait loop below is skipped and EnableOrDisableBtn
                        // is not called in this branch.
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        // Nothing in this loop body changes isUSBFinishReceiveData, so the wait
                        // ends through the return once USBConnect.isSettingOK reads true. The same
                        // send-and-spin pattern repeats in most Set branches below.
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Same Set-mode send and wait as the GN branch, with the bytes taken from
                        // the sensor columns.
                        cmdArr = ConvertSensorColumntoArray("U");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetMac")
                    {
                        // The MAC list must be collected before getCmdArray builds the command
                        // from it. Null means no address could be made, and its message is shown.
                        macArray = collectMacAddress();
                        // This return comes before any send, and EnableOrDisableBtn is not called
                        // on this path.
                        if (macArray == null) return;
                        cmdArr = getCmdArray();
                        // SetMac mode keeps its own dataType and forwards dataCmd. The return
                        // value is ignored, and completion is read from USBConnect.isReceiveData
                        // on the next line instead.
                        USBConnect.USBSendCMD(dataType, cmdArr, dataCmd, null, null, false);
                        isUSBFinishReceiveData = USBConnect.isReceiveData;
                        // This wait breaks out on isSettingOK and falls through to the end of the
                        // method, so the branch shows no message and does not re-enable the
                        // buttons itself.
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK) { break; }
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // sizeCmd holds the caller's rewinder query. Every command and reply in
                        // this method goes through Encoding.Default, so any non-ASCII text depends
                        // on the platform's default encoding.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        // ReceiveString mode is given no message texts, so the reply is judged
                        // here rather than by USBConnect.
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        // The loop waits for mReceiveData to become non-null. Any reply that is
                        // present, even an empty one, enters the block and ends in one of the
                        // three outcomes below.
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                // A reply containing "FB:ON" selects item 0 and one containing
                                // "FB:OFF" selects item 1. "FB:OFF" does not contain "FB:ON", so
                                // the two tests cannot both match. The write button is enabled
                                // only after one of them matches.
                                if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:ON"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:OFF"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // Any other reply leaves the combo unchanged and reports
                                    // LoadFail, but the buttons are still re-enabled below.
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // buffer stays empty when neither item 0 nor item 1 is selected (for
                        // example SelectedIndex -1). In that case the command becomes
                        // "&SET,Rewinder,U,\r\n" with no value.
                        string buffer = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                        {
                            buffer = "ON";
                        }
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                        {
                            buffer = "OFF";
                        }
                        // Example: with item 1 selected, the bytes sent are the text
                        // "&SET,Rewinder,U,OFF" followed by CR and LF.
                        cmdArr = Encoding.Default.GetBytes("&SET,Rewinder,U," + buffer + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }

                    }
                    else if (dataType == "ReadCutter")
                    {
                        // Mirrors ReadREWINDER for the cutter. FB:ON maps to item 0, FB:OFF to
                        // item 1, and anything else shows LoadFail while leaving
                        // CutterOnOffWriteBtn as it was.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:ON"))
                                {
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:OFF"))
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // As in SetREWINDER, item 0 sends ON, item 1 sends OFF, and an unselected
                        // combo sends an empty value in the CUTTER command.
                        string buffer = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                        {
                            buffer = "ON";
                        }
                        else if (CutterOnOffCom.SelectedIndex == 1)
                        {
                            buffer = "OFF";
                        }
                        cmdArr = Encoding.Default.GetBytes("&SET,CUTTER,U," + buffer + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "ReadGPO")
                    {
                        // The GPO query is a fixed command here rather than coming from sizeCmd.
                        cmdArr = Encoding.Default.GetBytes("&GET,GPO,VALUE,U\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                // The reply is parsed only when it lacks "NULL" and "FB:0" and its
                                // first byte is non-zero; otherwise the else-if chain below picks
                                // the message. A reply holding both NULL and FB:0 reports
                                // GPONoExist, because NULL is tested first.
                                if (!Encoding.Default.GetString(USBConnect.mReceiveData).Contains("NULL") && !Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:0")
                                    && USBConnect.mReceiveData[0] != 0)
                                {
                                    // Any exception during parsing is caught and turned into
                                    // LoadFail, for example a missing field or an empty segment.
                                    // Controls already filled before the error keep their new
                                    // values.
                                    try
                                    {
                                        // Regex.Split on "GPO" cuts the reply into one segment per
                                        // output. Segment 0 is whatever precedes the first "GPO",
                                        // and starting the loop at 1 skips it.
                                        string[] buffers = Regex.Split(Encoding.Default.GetString(USBConnect.mReceiveData), "GPO");
                                        for (int index = 1; index < buffers.Length; index++)
                                        {
                                            // Trace for a segment "3 a,b,c,d,e,f": the first
                                            // character '3' picks output 3. Substring(2) then
                                            // drops the digit and the one character after it.
                                            // Split(',') yields six fields: signal state, delay0,
                                            // pulse0, delay1, pulse1 and condition.
                                            char numberGPO = buffers[index][0];
                                            buffers[index] = buffers[index].Substring(2);
                                            string[] splitGPO = buffers[index].Split(',');
                                            // A digit outside 1 to 7 matches no branch, and that
                                            // segment is ignored. A segment with fewer than six
                                            // fields throws on the missing index and ends in
                                            // LoadFail.
                                            if (numberGPO == '1')
                                            {
                                                // ReadGPIOParameter turns field 0 into a combo index
                                                // using the "Y" mode, and field 5 uses the "N" mode.
                                                // The four timing fields are copied as text with no
                                                // numeric check.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO1Txt.Text = splitGPO[1];
                                                pulse0GPO1Txt.Text = splitGPO[2];
                                                delay1GPO1Txt.Text = splitGPO[3];
                                                pulse1GPO1Txt.Text = splitGPO[4];
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '2')
                                            {
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO2Txt.Text = splitGPO[1];
                                                pulse0GPO2Txt.Text = splitGPO[2];
                                                delay1GPO2Txt.Text = splitGPO[3];
                                                pulse1GPO2Txt.Text = splitGPO[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '3')
                                            {
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO3Txt.Text = splitGPO[1];
                                                pulse0GPO3Txt.Text = splitGPO[2];
                                                delay1GPO3Txt.Text = splitGPO[3];
                                                pulse1GPO3Txt.Text = splitGPO[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '4')
                                            {
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO4Txt.Text = splitGPO[1];
                                                pulse0GPO4Txt.Text = splitGPO[2];
                                                delay1GPO4Txt.Text = splitGPO[3];
                                                pulse1GPO4Txt.Text = splitGPO[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '5')
                                            {
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO5Txt.Text = splitGPO[1];
                                                pulse0GPO5Txt.Text = splitGPO[2];
                                                delay1GPO5Txt.Text = splitGPO[3];
                                                pulse1GPO5Txt.Text = splitGPO[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '6')
                                            {
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO6Txt.Text = splitGPO[1];
                                                pulse0GPO6Txt.Text = splitGPO[2];
                                                delay1GPO6Txt.Text = splitGPO[3];
                                                pulse1GPO6Txt.Text = splitGPO[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                            else if (numberGPO == '7')
                                            {
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", splitGPO[0]);
                                                delay0GPO7Txt.Text = splitGPO[1];
                                                pulse0GPO7Txt.Text = splitGPO[2];
                                                delay1GPO7Txt.Text = splitGPO[3];
                                                pulse1GPO7Txt.Text = splitGPO[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", splitGPO[5]);
                                            }
                                        }
                                        // LoadOK is shown after the loop even if no segment
                                        // matched an output number.
                                        MessageBox.Show(FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        MessageBox.Show(FindResource("LoadFail") as string);
                                    }
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("NULL"))
                                {
                                    MessageBox.Show(FindResource("GPONoExist") as string);
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:0") || USBConnect.mReceiveData[0] == 0)
                                {
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                // Whichever message was shown, the buttons are re-enabled and the
                                // method returns.
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each checked output is sent as its own command. Casting IsChecked to
                        // bool throws if the checkbox is in the indeterminate (null) state.
                        if ((bool)GPO1Checkbox.IsChecked)
                        {
                            // The device is reopened with the same path before each output's
                            // command. The wait below uses break rather than return, so the later
                            // checkboxes are still processed.
                            USBConnect.ConnectUSBDevice(USBpath);
                            // Example for output 1: "&SET,CMD,GPO,U,1 " is followed by the
                            // signal-state code, the four timing boxes and the condition code,
                            // comma-separated and ended by CRLF. The text box contents are sent as
                            // typed.
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + ","
                                + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + ","
                                + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    // EnableOrDisableBtn(true) runs once per completed output.
                                    // With several outputs checked, the buttons come back before
                                    // the last output has been sent.
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        // Output 2 repeats the same reopen, build, send and wait; an unchecked box
                        // is skipped without any message.
                        if ((bool)GPO2Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + ","
                                + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + ","
                                + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPO3Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + ","
                                + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + ","
                                + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPO4Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + ","
                                 + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + ","
                                 + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPO5Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + ","
                                + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + ","
                                + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPO6Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + ","
                                + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + ","
                                + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        // If no output box is checked, the branch sends nothing and does not call
                        // EnableOrDisableBtn.
                        if ((bool)GPO7Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPO,U,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + ","
                                + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + ","
                                + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                    }
                    else if (dataType == "ReadGPI")
                    {
                        // Fixed GPI query. The reply checks and the order of the error messages
                        // mirror ReadGPO.
                        cmdArr = Encoding.Default.GetBytes("&GET,GPI,VALUE,U\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                if (!Encoding.Default.GetString(USBConnect.mReceiveData).Contains("NULL") && !Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:0")
                                    && USBConnect.mReceiveData[0] != 0)
                                {
                                    try
                                    {
                                        // The reply is split on "GPI" in the same way ReadGPO
                                        // splits on "GPO". Each input segment here carries three
                                        // fields: signal state, pulse and condition.
                                        string[] buffers = Regex.Split(Encoding.Default.GetString(USBConnect.mReceiveData), "GPI");
                                        for (int index = 1; index < buffers.Length; index++)
                                        {
                                            // Only digits 1 to 4 are handled for inputs; other
                                            // digits are skipped.
                                            char numberGPI = buffers[index][0];
                                            buffers[index] = buffers[index].Substring(2);
                                            string[] splitGPI = buffers[index].Split(',');
                                            if (numberGPI == '1')
                                            {
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", splitGPI[0]);
                                                pulseGPI1Txt.Text = splitGPI[1];
                                                // The condition field uses the "I" mode. For
                                                // condition indexes 4 and 6, the field also carries
                                                // a unit after a space: splitting "k 5\r" on space
                                                // and CR gives ["k","5",""], and element 1, "5",
                                                // goes into the unit box. With no separator, index 1
                                                // throws and the read ends in LoadFail.
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", splitGPI[2]);
                                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                {
                                                    GPI1UnitTxt.Text = splitGPI[2].Split(new[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (numberGPI == '2')
                                            {
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", splitGPI[0]);
                                                pulseGPI2Txt.Text = splitGPI[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", splitGPI[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                {
                                                    GPI2UnitTxt.Text = splitGPI[2].Split(new[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (numberGPI == '3')
                                            {
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", splitGPI[0]);
                                                pulseGPI3Txt.Text = splitGPI[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", splitGPI[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                {
                                                    GPI3UnitTxt.Text = splitGPI[2].Split(new[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (numberGPI == '4')
                                            {
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", splitGPI[0]);
                                                pulseGPI4Txt.Text = splitGPI[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", splitGPI[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                {
                                                    GPI4UnitTxt.Text = splitGPI[2].Split(new[] { ' ', '\r' })[1];
                                                }
                                            }
                                        }
                                        // As with GPO, LoadOK follows the loop however many
                                        // segments matched.
                                        MessageBox.Show(FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        MessageBox.Show(FindResource("LoadFail") as string);
                                    }
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("NULL"))
                                {
                                    MessageBox.Show(FindResource("GPINoExist") as string);
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:0") || USBConnect.mReceiveData[0] == 0)
                                {
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true); return;
                            }

                    }
                    else if (dataType == "SetGPI")
                    {
                        // Each checked input gets its own command after the device is reopened,
                        // and break lets the next checkbox run.
                        if ((bool)GPI1Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            // The base command is built first. For condition indexes 4 and 6 it is
                            // rebuilt with the unit box text appended directly after the function
                            // code, with no separator between them.
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex)
                                + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                            {
                                cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex)
                                + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                            }

                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPI2Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + ","
                                + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                            {
                                cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + ","
                                + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPI3Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex)
                                + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                            {
                                cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex)
                                + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true); break;
                                }
                        }
                        if ((bool)GPI4Checkbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + ","
                                + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                            {
                                cmdArr = Encoding.Default.GetBytes("&SET,CMD,GPI,U,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + ","
                                + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    // The last input returns instead of breaking. Nothing follows
                                    // it in this branch, so the effect is the same.
                                    EnableOrDisableBtn(true); return;
                                }
                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        // The tag-type query separates its words with spaces, unlike most commands
                        // in this method.
                        cmdArr = Encoding.Default.GetBytes("&GET RFID U TagType\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                // Only replies containing "FB:" change IsRFID_Q, and then a "1"
                                // anywhere in the reply sets it true: "FB:1" gives true and "FB:0"
                                // gives false. Without "FB:" the flag keeps its earlier value. The
                                // ReadUHFGen2 branch below uses this flag to choose its block
                                // offset.
                                if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:"))
                                {
                                    if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("1"))
                                        IsRFID_Q = true;
                                    else
                                        IsRFID_Q = false;
                                }
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetRFM")
                    {
                        // RFM and RFID settings follow the GN pattern, each with its own column
                        // converter.
                        cmdArr = ConvertRFMColumntoArray("U");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetRFID")
                    {
                        cmdArr = ConvertRFIDColumntoArray("U");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetANTENNA")
                    {
                        // SetANTENNA and SetOrigin send the same &RFID_ANTENNA command and differ
                        // only in the number sent: 1 here and 0 for SetOrigin.
                        int antennaNum = 1;
                        cmdArr = Encoding.Default.GetBytes("&RFID_ANTENNA,U," + antennaNum + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetOrigin")
                    {
                        int originNum = 0;
                        cmdArr = Encoding.Default.GetBytes("&RFID_ANTENNA,U," + originNum + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // isCMDPass is cleared before the UHF branches. In this method, only the
                        // Default and File branches set it true, and only for commands containing
                        // ",U,".
                        USBConnect.isCMDPass = false;
                        // These strings stay empty when their password boxes are blank, so the
                        // commands then carry an empty quoted password.
                        string memoryBank = "", unlockOrLock = "", accessPassword2 = "", lockPwd = "";
                        Byte[] cmdArrTemp = Encoding.Default.GetBytes("");
                        // Memory bank index 1 maps to "U"; index 0 and every other index map to
                        // "E".
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else
                        {
                            memoryBank = "E";
                        }
                        // The optional steps run in a fixed order: unlock, then protocol control
                        // and data write, then lock, then access-password lock. A later step still
                        // runs after an earlier one fails, except that a failed protocol-control
                        // write skips the data write.
                        if ((bool)WriteDataUnlockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            // Unlock combo index 1 sends "O"; any other index sends "U".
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
                                accessPassword2 = WriteDataUnlockPwdTxt.Text; ;
                            }
                            // Example: bank E, action U and password box "abcd" give
                            // "&RFID_GEN2,U,E,U,\"abcd\"" followed by CRLF.
                            cmdArrTemp = Encoding.Default.GetBytes("&RFID_GEN2,U," + memoryBank + "," + unlockOrLock + ",\"" + accessPassword2 + "\"\r\n");
                            // SetUHF mode is followed by a check of USBConnect.UHFMsg once
                            // isSettingOK turns true.
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArrTemp, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    // A reply containing "FB:0" counts as success and shows a
                                    // localized word; the zh-TW and zh-CN texts are identical.
                                    // Otherwise the first three characters are removed and the
                                    // rest is shown, so "FB:3" becomes "3". A reply of three
                                    // characters or fewer leaves the result box unchanged.
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataUnlockResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    // break rather than return lets the later checked steps run.
                                    break;
                                }
                        }
                        if ((bool)WriteDataCheckbox.IsChecked)
                        {
                            // DataisBack starts true, so without the protocol-control step the
                            // data write goes ahead. It turns false only when that step's reply
                            // lacks FB:0.
                            bool DataisBack = true;
                            // The protocol-control word is written only when bank index 0 (E) is
                            // chosen and its checkbox is ticked.
                            if ((bool)WriteProtocolCtrlCheckbox.IsChecked && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
                            {
                                USBConnect.ConnectUSBDevice(USBpath);
                                // IsSetPCOK is held true for this write and reset to false after
                                // the wait.
                                USBConnect.IsSetPCOK = true;
                                string totalString = "";
                                int totalNumber = 0;
                                // totalNumber adds (StartingBlock - 2) * 4 to the data text
                                // length. Example: block 3 with 20 characters gives 4 + 20 = 24.
                                // Non-numeric block text makes Convert.ToInt16 throw, and nothing
                                // in this method catches that.
                                totalNumber = ((Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4) + WriteDataTxt.Text.Length;
                                // Continuing the example, 24 % 8 == 0, so totalString becomes "3"
                                // + "400" = "3400". With block 2 and 12 characters, 12 % 8 == 4
                                // gives "1" + "C00" = "1C00". Any other remainder, such as one
                                // from an odd data length, leaves totalString empty.
                                if (totalNumber % 8 == 4)
                                {
                                    totalString = (totalNumber / 8).ToString() + "C00";
                                }
                                else if (totalNumber % 8 == 0)
                                {
                                    totalString = (totalNumber / 8).ToString() + "400";
                                }
                                // The count sent is totalString.Length / 2, so "3400" is sent as
                                // 2, and a five-character value such as "10400" also gives 2 by
                                // integer division. An empty totalString sends 0 and an empty
                                // quoted value. The -1 field and bank E are fixed.
                                cmdArrTemp = System.Text.Encoding.Default.GetBytes("&RFID_UHF_WRITE,U,H,-1," + (totalString.Length / 2) + ",E,\"" + totalString + "\"\r\n");
                                isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArrTemp, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                                while (!isUSBFinishReceiveData)
                                    if (USBConnect.isSettingOK)
                                    {
                                        if (USBConnect.UHFMsg.Contains("FB:0"))
                                        {
                                            DataisBack = true;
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
                                            DataisBack = false;
                                            if (USBConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true); 
                                        }
                                        break;
                                    }
                                // Reset whatever the reply was, since the loop above exits by
                                // break in both outcomes.
                                USBConnect.IsSetPCOK = false;
                            }
                            if (DataisBack)
                            {
                                USBConnect.ConnectUSBDevice(USBpath);
                                // The main data write is built from the form by
                                // ConvertSetDataUHFColumntoArray. It reports into the same result
                                // box as the protocol step and overwrites that step's text.
                                cmdArr = ConvertSetDataUHFColumntoArray("U");
                                isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                                while (!isUSBFinishReceiveData)
                                    if (USBConnect.isSettingOK)
                                    {
                                        if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                        }
                                        else
                                        {
                                            if (USBConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true); 
                                        }
                                        break;
                                    }
                            }
                        }
                        // In the lock step, accessPassword2 is reused to hold the lock action: "P"
                        // for combo index 1 and "L" otherwise. lockPwd holds the quoted password.
                        if ((bool)WriteDataLockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                accessPassword2 = "P";
                            }
                            else
                            {
                                accessPassword2 = "L";
                            }
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            // Example: bank U, action L and an empty password box give
                            // "&RFID_GEN2,U,U,L,\"\"" followed by CRLF.
                            cmdArrTemp = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,U," + memoryBank + "," + accessPassword2 + ",\"" + lockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArrTemp, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        // For the access-password lock, the lock box's password is first copied
                        // into WriteAccessPwdTxt and that box's foreground is set to white. Only
                        // then does ConvertSetAccessPwdUHFColumntoArray build the command.
                        if ((bool)WriteAccessLockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            WriteAccessPwdTxt.Foreground = System.Windows.Media.Brushes.White;
                            cmdArr = ConvertSetAccessPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                            // The device is reopened, and the lock command is rebuilt from the
                            // same controls as the lock step above. Its result is reported in
                            // WriteDataLockResultTxt.
                            USBConnect.ConnectUSBDevice(USBpath);
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                accessPassword2 = "P";
                            }
                            else
                            {
                                accessPassword2 = "L";
                            }
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            cmdArrTemp = Encoding.Default.GetBytes("&RFID_GEN2,U," + memoryBank + "," + accessPassword2 + ",\"" + lockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArrTemp, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                        // Both outcomes show WriteAccessPwdResultMessage and
                                        // return, so this is the last step of SetDataUHF.
                                        MessageBox.Show(FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true); 
                                        return;
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        MessageBox.Show(FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true); 
                                        return;
                                    }
                                }
                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {
                        // Bank mapping for Gen2 reads: index 1 gives "T", index 2 gives "U", and
                        // any other index gives "E".
                        USBConnect.isCMDPass = false;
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
                        // An empty count box sends 0. Non-numeric text makes int.Parse throw.
                        int numberofchars = 0;
                        if (NumberOfCharactersReadTxt.Text != "")
                        {
                            numberofchars = int.Parse(NumberOfCharactersReadTxt.Text);
                        }
                        // The starting block is shifted down by 1 when IsRFID_Q is set and by 2
                        // otherwise, so a box value of 3 is sent as 2 or as 1.
                        if (IsRFID_Q)
                        {
                            cmdArr = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ,U," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 1) + "," + numberofchars + "," + memoryBank + "\r\n");

                        }
                        else
                        {
                            cmdArr = Encoding.Default.GetBytes("&RFID_UHF_READ,U," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 2) + "," + numberofchars + "," + memoryBank + "\r\n");
                        }
                        // The reply is polled through mReceiveData and handed whole to
                        // ReadUHFGen2; this branch has no timeout check.
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                ReadUHFGen2(USBConnect.mReceiveData);
                                EnableOrDisableBtn(true); 
                                return;
                            }
                    }
                    else if (dataType == "SetAccessPwdUHF")
                    {
                        // The access-password branch applies optional unlock, write and lock steps
                        // to bank "A", in that order, with break letting the next step run.
                        USBConnect.isCMDPass = false;
                        string unlockOrLock = "", unlockPwd = "", lockOrPermLock = "", lockPwd = "";
                        if ((bool)SetAccessPwdUnlockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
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
                            // Example with unlock index 1 and an empty box:
                            // "&RFID_GEN2,U,A,O,\"\"" followed by CRLF.
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,A," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            UnlockResultTxt1.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        // Reports into WriteAccessPwdResultTxt, the same box the access step of
                        // SetDataUHF writes to.
                        if ((bool)SetAccessPwdCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = ConvertSetAccessPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)SetAccessPwdLockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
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
                            // The lock uses "P" for combo index 1 and "L" otherwise. This step
                            // ends the branch with return in both outcomes.
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,A," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                        return;
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            LockResultTxt1.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                        return;
                                    }
                                }
                        }
                    }
                    else if (dataType == "ReadAccessPwdUHF")
                    {
                        // The read command has no password field unless the old-password checkbox
                        // is ticked; then the box text is added in quotes.
                        USBConnect.isCMDPass = false;
                        cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,A,R\r\n");
                        if ((bool)OldAccessPasswordCheckbox.IsChecked)
                        {
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,A,R,\"" + OldAccessPwdTxt1.Text + "\"\r\n");
                        }
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                ReadAccessPwdUHF(USBConnect.mReceiveData);
                                EnableOrDisableBtn(true); 
                                return;
                            }
                    }
                    else if (dataType == "SetKillPwdUHF")
                    {
                        // This branch opens the device once before the unlock step, which does not
                        // reopen it. The write and lock steps reopen it themselves.
                        USBConnect.isCMDPass = false;
                        USBConnect.ConnectUSBDevice(USBpath);
                        string unlockOrLock = "", unlockPwd = "", lockOrPermLock = "", lockPwd = "";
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
                            // Kill-password commands use bank "K" with the same O/U and P/L
                            // letters as the access-password commands.
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,K," + unlockOrLock + ",\"" + unlockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            KillUnlockResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)WriteKillPasswordCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            // ConvertKillPwdUHFColumntoArray builds the kill-password write from
                            // the form, and its result goes to WriteKillPwdResultTxt.
                            cmdArr = ConvertKillPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            WriteKillPwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)KillLockCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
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
                            // The lock password comes from KillNewAccessPwdTxt, and this last step
                            // returns in both outcomes.
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,K," + lockOrPermLock + ",\"" + lockPwd + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                        return;
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            KillLockResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                        return;
                                    }

                                }
                        }
                    }
                    else if (dataType == "ReadKillPwdUHF")
                    {
                        USBConnect.isCMDPass = false;
                        // Mirrors ReadAccessPwdUHF with bank K and the second old-password
                        // checkbox and box.
                        cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,K,R\r\n");
                        if ((bool)OldAccessPasswordCheckbox1.IsChecked)
                        {
                            cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,K,R,\"" + OldAccessPwdTxt2.Text + "\"\r\n");
                        }
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                ReadKillPwdUHF(USBConnect.mReceiveData);
                                EnableOrDisableBtn(true); 
                                return;
                            }
                    }
                    else if (dataType == "KillTagUHF")
                    {
                        USBConnect.isCMDPass = false;
                        // The kill command carries the quoted text of KillPwdTxt1 even when that
                        // text is empty.
                        cmdArr = Encoding.Default.GetBytes("&RFID_GEN2,U,K,K,\"" + KillPwdTxt1.Text + "\"\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    EnableOrDisableBtn(true); 
                                }
                                else
                                {
                                    if (USBConnect.UHFMsg.Length > 3)
                                    {
                                        KillResultTxt1.Text = USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true); 
                                }
                                // Returns after the first isSettingOK, whichever result was shown.
                                return;
                            }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // For GJB passwords, each checked kind is sent as "&RFID_GJB
                        // U,<kind>,S,\"new\",\"old\"", with A, R, S or K as the kind letter. break
                        // lets the next checked kind run, and the K step returns.
                        USBConnect.isCMDPass = false;
                        if ((bool)SetWritePwdCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            // New and old passwords are inserted as typed, with no length or
                            // format check before sending.
                            cmdArr = System.Text.Encoding.Default.GetBytes("&RFID_GJB U,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            SetWritePwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)SetReadPwdCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = System.Text.Encoding.Default.GetBytes("&RFID_GJB U,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            SetReadPwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)SetStatusPwdCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = System.Text.Encoding.Default.GetBytes("&RFID_GJB U,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            SetStatusPwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                    }
                                    break;
                                }
                        }
                        if ((bool)SetRemovePwdCheckbox.IsChecked)
                        {
                            USBConnect.ConnectUSBDevice(USBpath);
                            cmdArr = System.Text.Encoding.Default.GetBytes("&RFID_GJB U,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                            while (!isUSBFinishReceiveData)
                                if (USBConnect.isSettingOK)
                                {
                                    if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                        return;
                                    }
                                    else
                                    {
                                        if (USBConnect.UHFMsg.Length > 3)
                                        {
                                            SetRemovePwdResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true); 
                                        return;
                                    }

                                }
                        }
                    }
                    else if (dataType == "SetStatusGJB")
                    {
                        // Status bank mapping: indexes 0 to 4 give E, U, 2, 3 and F; any other
                        // index gives T.
                        USBConnect.isCMDPass = false;
                        string memoryBank = "", stateValue = "";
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
                        // The state letter is picked by comparing the combo's displayed text with
                        // the localized resources, so the match depends on the current language's
                        // strings being identical. Unmatched text gives D.
                        if (StatusCom.Text == (FindResource("ReadWrite") as string))
                        {
                            stateValue = "A";
                        }
                        else if (StatusCom.Text == (FindResource("ReadNotWrite") as string))
                        {
                            stateValue = "B";
                        }
                        else if (StatusCom.Text == (FindResource("NotReadWrite") as string))
                        {
                            stateValue = "C";
                        }
                        else
                        {
                            stateValue = "D";
                        }
                        // Example: bank U, state B and password box "pw" give
                        // "&RFID_GJB_SET_STATUS U,U,B,\"pw\"" followed by CRLF.
                        cmdArr = Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS U," + memoryBank + "," + stateValue + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    EnableOrDisableBtn(true); return;
                                }
                                else
                                {
                                    if (USBConnect.UHFMsg.Length > 3)
                                    {
                                        StatusGJBResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true); return;
                                }
                            }
                    }
                    else if (dataType == "WriteGJB")
                    {
                        USBConnect.isCMDPass = false;
                        string memoryBank = "";
                        // Write bank mapping: 0 gives E, 1 gives U, 2 gives "2", and any other
                        // index gives "3".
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
                        // The length field is half the data text's length: 8 characters send 4,
                        // and an odd length rounds down, so 7 characters send 3. The start block
                        // and data are sent as typed.
                        cmdArr = Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE U,H," + StartingBlockGJBTxt.Text + "," + (WriteDataGJBTxt.Text.Length / 2) + "," + memoryBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                    EnableOrDisableBtn(true); return;
                                }
                                else
                                {
                                    if (USBConnect.UHFMsg.Length > 3)
                                    {
                                        WriteDataGJBResultTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true); return;
                                }

                            }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        USBConnect.isCMDPass = false;
                        string memoryBank = "";
                        cmdArr = Encoding.Default.GetBytes("");
                        // The read bank mapping differs from the write mapping: 0 gives E, 1 gives
                        // T, 2 gives U, 3 gives "2", and any other index gives "3".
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
                        // Start block, count and password are inserted as typed, whereas the Gen2
                        // read parses and shifts its start block.
                        cmdArr = Encoding.Default.GetBytes("&RFID_UHF_GJB_READ U," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memoryBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                // ReadUHFGJB receives the raw reply bytes.
                                ReadUHFGJB(USBConnect.mReceiveData);
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "KillTagGJB")
                    {
                        USBConnect.isCMDPass = false;
                        // The GJB kill command uses &RFID_GJB with K,K and the quoted kill
                        // password.
                        cmdArr = Encoding.Default.GetBytes("&RFID_GJB U,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("SetUHF", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                if (USBConnect.UHFMsg.Contains("FB:0"))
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
                                }
                                else
                                {
                                    if (USBConnect.UHFMsg.Length > 3)
                                    {
                                        KillResultGJBTxt.Text = USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true); 
                                }
                                return;
                            }
                    }
                    else if (dataType == "SetRFIDModuleBrand")
                    {
                        // The brand number is the combo index plus one, so the first item sends 1.
                        int moduleBrand = ModuleBrandCom.SelectedIndex + 1;
                        cmdArr = Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND,U," + moduleBrand + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        // The Wi-Fi module brand, and the band below, send the combo index
                        // unchanged, so the first item sends 0.
                        int moduleBrand = WifiModuleBrandCom.SelectedIndex;
                        cmdArr = Encoding.Default.GetBytes("&WIFI_MODULE,U," + moduleBrand + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        int wifiFreq = WifiFreqCom.SelectedIndex;
                        cmdArr = Encoding.Default.GetBytes("&SET,WIFI,BAND,U," + wifiFreq + "\r\n");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        // Reply codes FB:1, FB:2 and FB:3 map to items 0, 1 and 2, and each
                        // enables the write button. Anything else shows LoadFail.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.mReceiveData != null)
                            {
                                if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:1"))
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:2"))
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("FB:3"))
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    MessageBox.Show(FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // CALIBRATE, UNCALIBRATE and AUTODETECT send sizeCmd in a mode of the same
                        // name and return at once. There is no wait here and no button re-enable.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        USBConnect.USBSendCMD("CALIBRATE", cmdArr, null, null, null, isSetWifi);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        USBConnect.USBSendCMD("UNCALIBRATE", cmdArr, null, null, null, isSetWifi);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        USBConnect.USBSendCMD("AUTODETECT", cmdArr, null, null, null, isSetWifi);
                    }
                    else if (dataType == "SetSys")
                    {
                        cmdArr = ConvertSYSColumntoArray("U");
                        // Before sending, the command bytes are appended to a fixed file path as
                        // one hex string with spaces removed. A failed append is only printed by
                        // Append_String_To_File, so the send still happens. Successive calls add
                        // no separator, so commands run together in the file.
                        Append_String_To_File("C:\\Users\\example_user\\Desktop\\TEMP\\123.txt", ToHexStrFromByte(cmdArr).Replace(" ", ""));
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "SetDevice")
                    {
                        // After a successful device setting, isSetWifi decides between the
                        // timer-and-dialog path and a plain re-enable.
                        cmdArr = ConvertDeviceColumntoArray("U");
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK & isSetWifi)
                            {
                                // With isSetWifi true and the setting confirmed, a timer is
                                // started, the buttons are kept disabled and an AlernDialog window
                                // is opened. The loop is left with break, so the method ends
                                // without re-enabling. The single & evaluates both operands, and
                                // for bools gives the same result as &&.
                                startTimer();
                                EnableOrDisableBtn(false);
                                windowInitial(new AlernDialog());
                                break;
                            }
                            else if (USBConnect.isSettingOK && !isSetWifi)
                            {
                                EnableOrDisableBtn(true); return;
                            }
                    }
                    else if (dataType == "Default")
                    {
                        // Default sends sizeCmd as-is and sets USBConnect's expectations from its
                        // text. Example: "&SET,X,U,1" contains ",U," and "SET", so isCMDPass
                        // becomes true and receiveTimes 1. A ",U," command with "GET" but no "SET"
                        // gets 3, and one with neither keeps the previous receiveTimes.
                        if (sizeCmd.Contains(",U,") && !sizeCmd.Contains("GPIO"))
                        {
                            USBConnect.isCMDPass = true;
                            if (sizeCmd.Contains("SET"))
                            {
                                USBConnect.receiveTimes = 1;
                            }
                            else if (sizeCmd.Contains("GET"))
                            {
                                USBConnect.receiveTimes = 3;
                            }
                        }
                        else if (sizeCmd.Contains("DEFAULT") || sizeCmd.Contains("TESTPRINT") || sizeCmd.Contains("RFID_VALIDNO") ||
                              sizeCmd.Contains("&RFID_VOIDNO") || sizeCmd.Contains("FORMFEED") || sizeCmd.Contains("RESET"))
                        {
                            // Commands that lack ",U," or contain GPIO, and that include one of
                            // these keywords, expect no replies. Other commands leave receiveTimes
                            // unchanged.
                            USBConnect.receiveTimes = 0;
                        }
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        // For GAPADCFILEALL, CalibrateSensordata is passed as the success text.
                        // Nothing in this branch waits for a reply.
                        if (sizeCmd.Contains("GAPADCFILEALL"))
                        {
                            USBConnect.USBSendCMD("Default", cmdArr, null, FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            USBConnect.USBSendCMD("Default", cmdArr, null, null, null, isSetWifi);
                        }

                    }
                    else if (dataType == "Test")
                    {
                        // For the module check, isOldModule is raised before sending, and the wait
                        // loop reads it back to tell three outcomes apart.
                        USBConnect.isOldModule = true;
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("Set", cmdArr, null, FindResource("ModuleCheckSuccess") as string, FindResource("ModuleCheckFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                            if (USBConnect.isSettingOK & isSetWifi & USBConnect.isOldModule)
                            {
                                // Old module with Wi-Fi: countTimer and timeoutSetting are set to
                                // 30 before the timer starts and a WifiDefaultTimer window opens.
                                // The buttons stay disabled, and GNSettingComplete is shown.
                                countTimer = 30;
                                timeoutSetting = 30;
                                startTimer();
                                EnableOrDisableBtn(false);
                                windowInitial(new WifiDefaultTimer());
                                MessageBox.Show(FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (USBConnect.isSettingOK && !isSetWifi && USBConnect.isOldModule)
                            {
                                // Old module without Wi-Fi: both success messages are shown and
                                // the buttons are re-enabled.
                                System.Console.WriteLine("藍芽需要更新");

                                MessageBox.Show(FindResource("ModuleCheckSuccess") as string);
                                MessageBox.Show(FindResource("GNSettingComplete") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }
                            else if (USBConnect.isOldModule == false)
                            {
                                // If isOldModule has been cleared while waiting, ModuleCheckFail
                                // is shown. The buttons are not re-enabled on this path.
                                System.Console.WriteLine("不需要更新");
                                MessageBox.Show(FindResource("ModuleCheckFail") as string);
                                break;
                            }
                        // These lines run however the loop ended. In the Wi-Fi case they replace
                        // the 30 set above after startTimer has already been called.
                        countTimer = 7;
                        timeoutSetting = 7;
                        // The check is over: later Set replies are read as settings again
                        USBConnect.isOldModule = false;
                    }
                    else if (dataType == "File")
                    {
                        // File sends the whole binData buffer and decodes it only to inspect its
                        // text. Its keyword rules mirror Default, but without the GPIO exclusion,
                        // and only DEFAULT and TESTPRINT set receiveTimes to 0.
                        String str = Encoding.Default.GetString(binData);
                        if (str.Contains(",U,"))
                        {
                            USBConnect.isCMDPass = true;
                            if (str.Contains("SET"))
                            {
                                USBConnect.receiveTimes = 1;
                            }
                            else if (str.Contains("GET"))
                            {
                                USBConnect.receiveTimes = 3;
                            }
                        }
                        else if (str.Contains("DEFAULT") || str.Contains("TESTPRINT"))
                        {
                            USBConnect.receiveTimes = 0;
                        }
                        if (str.Contains("GAPADCFILEALL"))
                        {
                            // As in Default, GAPADCFILEALL adds the CalibrateSensordata text, and
                            // no wait follows the send.
                            USBConnect.USBSendCMD("Default", binData, null, FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            USBConnect.USBSendCMD("Default", binData, null, null, null, isSetWifi);
                        }
                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // The ReceiveStr group shares one send in ReceiveString mode, and the
                        // exact dataType then picks the handler for the reply.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, FindResource("GNSettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            // On timeout, TransferTimeout is shown and the buttons are re-enabled
                            // through Dispatcher.Invoke at Background priority, and then the
                            // method returns.
                            if (USBConnect.isTimeout)
                            {
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true); return;
                            }
                            if (USBConnect.mReceiveData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // For plain ReceiveString, the command text picks the handler:
                                    // ETH_MAC goes to the Ethernet MAC window, and anything else
                                    // to the Bluetooth one.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                        setEnquiryETHMacWindow(USBConnect.mReceiveData);//重新塞mac data
                                    else
                                        setEnquiryBTMacWindow(USBConnect.mReceiveData);
                                    return;
                                }
                                else if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // The auto query, format and disk-info replies are passed on
                                    // as decoded text. The MS and format results are true when the
                                    // reply contains "OK".
                                    queryBASResult(Encoding.Default.GetString(USBConnect.mReceiveData));
                                    return;
                                }
                                else if (dataType.Equals("ReceiveStrMS"))
                                {
                                    enableMStorageResult(Encoding.Default.GetString(USBConnect.mReceiveData).Contains("OK"));
                                    break;
                                }
                                else if (dataType.Equals("ReceiveStrFormat"))
                                {
                                    if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("OK"))
                                        formatResult(true);
                                    else
                                        formatResult(false);
                                    return;
                                }
                                else if (dataType.Equals("ReceiveStrDInfo"))
                                {
                                    setDiskInfo(Encoding.Default.GetString(USBConnect.mReceiveData));
                                    return;
                                }
                                else if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    // BTNameCompare receives the raw reply bytes.
                                    BTNameCompare(USBConnect.mReceiveData);
                                    return;
                                }
                                else if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // A reply containing "1" counts as success, and a sizeCmd
                                    // containing "3" selects the On messages. So a command with 3
                                    // and a reply with 1 give BuzzerOnOK, and a command without 3
                                    // and a reply without 1 give BuzzerOffFail.
                                    if (Encoding.Default.GetString(USBConnect.mReceiveData).Contains("1"))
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
                                    return;
                                }
                                else
                                {
                                    // Other ReceiveStr names leave the loop once a reply arrives,
                                    // without handling it.
                                    break;
                                }
                            }
                        }
                    }

                    else if (dataType.Contains("APTest"))
                    {
                        // APTest waits like the ReceiveStr group, then checks the single character
                        // at index 9 of the reply: "1" shows SearchOK, and anything else shows
                        // SearchFail. A reply shorter than ten characters makes Substring throw.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = USBConnect.USBSendCMD("APTest", cmdArr, null, FindResource("GNSettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            if (USBConnect.isTimeout)
                            {
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true); return;
                            }
                            if (USBConnect.mReceiveData != null)
                            {
                                if (Encoding.Default.GetString(USBConnect.mReceiveData).Substring(9, 1) == "1")
                                {
                                    MessageBox.Show(FindResource("SearchOK") as string);
                                }
                                else
                                {
                                    MessageBox.Show(FindResource("SearchFail") as string);
                                }
                                return;
                            }
                        }
                    }
                    else if (dataType.Contains("FileList"))
                    {
                        // UploadFileList builds its bytes with ConvertUploadFiletoArray and shows
                        // a SendingWait box on a separate task with a title of three spaces. That
                        // title is used later to find and close the box. Other FileList names send
                        // sizeCmd.
                        if (dataType.Equals("UploadFileList"))
                        {
                            cmdArr = ConvertUploadFiletoArray("U");
                            Task.Factory.StartNew(() =>
                            {
                                MessageBox.Show(FindResource("SendingWait") as string, "   ");
                            });
                        }
                        else
                        {
                            cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        }
                        // Memory combo indexes 1 and 2 use the ReceiveString_NOR mode; other
                        // indexes use ReceiveString.
                        if (MemoryCom.SelectedIndex == 1 || MemoryCom.SelectedIndex == 2)
                        {
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString_NOR", cmdArr, null, FindResource("GNSettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }
                        else
                        {
                            isUSBFinishReceiveData = USBConnect.USBSendCMD("ReceiveString", cmdArr, null, FindResource("GNSettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        }

                        while (!isUSBFinishReceiveData)
                        {
                            if (USBConnect.isTimeout)
                            {
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true); return;
                            }
                            if (USBConnect.mReceiveData != null)
                            {
                                // After the reply, a nested call with dataType LoadMemoryFile
                                // reloads the file list; it reconnects and ends in the Size
                                // branch's SETFileListData case. The last letter of both commands
                                // names the memory: r for DRAM, f for Flash and e for NAND.
                                if ((bool)DramRadio.IsChecked)
                                {
                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,r\r\n", "&TEST,FILELIST,U,d,r\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        // FindWindow looks for the three-space title used by the
                                        // SendingWait box. If a window is found, EndDialog closes
                                        // it before UploadCompleted is shown.
                                        IntPtr dialogHandle = MessageBoxManager.FindWindow(null, "   ");
                                        if (dialogHandle != IntPtr.Zero)
                                        {
                                            IntPtr result;
                                            MessageBoxManager.EndDialog(dialogHandle, out result);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                }
                                else if ((bool)FlashRadio.IsChecked)
                                {
                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,f\r\n", "&TEST,FILELIST,U,d,f\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr dialogHandle = MessageBoxManager.FindWindow(null, "   ");
                                        if (dialogHandle != IntPtr.Zero)
                                        {
                                            IntPtr result;
                                            MessageBoxManager.EndDialog(dialogHandle, out result);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                }
                                else if ((bool)NandRadio.IsChecked)
                                {
                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,e\r\n", "&TEST,FILELIST,U,d,e\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr dialogHandle = MessageBoxManager.FindWindow(null, "   ");
                                        if (dialogHandle != IntPtr.Zero)
                                        {
                                            IntPtr result;
                                            MessageBoxManager.EndDialog(dialogHandle, out result);
                                        }
                                        MessageBox.Show(FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                        MessageBox.Show(FindResource("DeleteCompleted") as string);
                                }
                                // If no memory radio is checked, the branch returns without
                                // reloading the list or showing a message.
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Fallback Size mode for read tags: sizeCmd and dataCmd are both handed to
                        // USBSendCMD. Its return value is ignored, and USBConnect.isReceiveData is
                        // used instead.
                        cmdArr = Encoding.Default.GetBytes(sizeCmd);
                        USBConnect.isCMDPass = false;
                        USBConnect.USBSendCMD("Size", cmdArr, dataCmd, null, null, isSetWifi);
                        isUSBFinishReceiveData = USBConnect.isReceiveData;
                        while (!isUSBFinishReceiveData)
                        {
                            if (USBConnect.isTimeout)
                            {
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true); return;
                            }
                            if (USBConnect.mReceiveData != null)
                            {
                                // The decoded reply is printed to the console before any error
                                // check.
                                Console.WriteLine("result:" + Encoding.Default.GetString(USBConnect.mReceiveData));
                                // ErrorMsg "0" shows ErrorReading and "N" shows ModelNotSupport.
                                // Any other value lets the dataType switch fill the form.
                                if (USBConnect.ErrorMsg == "0")
                                {
                                    EnableOrDisableBtn(true);
                                    MessageBox.Show(FindResource("ErrorReading") as string);
                                }
                                else if (USBConnect.ErrorMsg == "N")
                                {
                                    EnableOrDisableBtn(true);
                                    MessageBox.Show(FindResource("ModelNotSupport") as string);
                                }
                                else
                                {
                                    switch (dataType)
                                    {
                                        case "PI":
                                            // With isWriteLog set, the raw PI and GN replies are
                                            // also logged under "USB".
                                            if (isWriteLog)
                                            {
                                                Log_Tool.WriteLog(USBConnect.mReceiveData, "USB");
                                            }
                                            SetPIColumnData(USBConnect.mReceiveData);
                                            break;
                                        case "GN":
                                            if (isWriteLog)
                                            {
                                                Log_Tool.WriteLog(USBConnect.mReceiveData, "USB");
                                            }
                                            SetGNColumnData(USBConnect.mReceiveData);
                                            break;
                                        case "SENSOR":
                                            // SetSensorColumnData receives 0 as its second
                                            // argument here.
                                            SetSensorColumnData(USBConnect.mReceiveData, 0);
                                            break;
                                        case "RFM":
                                            SetRFMColumnData(USBConnect.mReceiveData);
                                            break;
                                        case "RFID":
                                            SetRFIDColumnData(USBConnect.mReceiveData);
                                            break;
                                        case "ReadRFID":
                                            SetReadRFIDColumnData(USBConnect.mReceiveData);
                                            break;
                                        case "DV":
                                            // DV replies are routed by deviceSetAndRead, which is
                                            // compared with rs232, ethernet, wifi, bluetooth and
                                            // TID. Any other value leaves the reply unused.
                                            if (deviceSetAndRead == "rs232")
                                            {
                                                SetRS232ColumnData(USBConnect.mReceiveData);
                                            }
                                            else if (deviceSetAndRead == "ethernet")
                                            {
                                                SetEthernetColumnData(USBConnect.mReceiveData);
                                            }
                                            else if (deviceSetAndRead == "wifi")
                                            {
                                                SetWifiColumnData(USBConnect.mReceiveData);
                                            }
                                            else if (deviceSetAndRead == "bluetooth")
                                            {
                                                SetBluetoothColumnData(USBConnect.mReceiveData);
                                            }
                                            else if (deviceSetAndRead == "TID")
                                            {
                                                SetTIDColumnData(USBConnect.mReceiveData);
                                            }
                                            break;
                                        case "SYS":
                                            setSysColumn(USBConnect.mReceiveData);
                                            break;
                                        case "IP":
                                            setEnquiryIPWindow(USBConnect.mReceiveData);
                                            break;
                                        // This case serves the nested file-list reload from the
                                        // FileList branch, and SETFileListData receives 0 as its
                                        // second argument.
                                        case "LoadMemoryFile":
                                            SETFileListData(USBConnect.mReceiveData, 0);
                                            break;
                                    }
                                }
                                // break leaves the wait after the first reply, whichever case ran,
                                // and a dataType not in the switch fills nothing. The switch path
                                // does not call EnableOrDisableBtn itself.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // isUSBFinishReceiveData is set true here, unlike in the null-path case below.
                    // Both cases show NotSettingUSBport and call closeHandle.
                    isUSBFinishReceiveData = true;
                    EnableOrDisableBtn(true);
                    MessageBox.Show(FindResource("NotSettingUSBport") as string);
                    USBConnect.closeHandle();
                }
            }
            else
            {
                EnableOrDisableBtn(true);
                MessageBox.Show(FindResource("NotSettingUSBport") as string);
                USBConnect.closeHandle();
            }
        }

        // Appends text to a file; a failed write is only logged, so the caller goes on.
        private void Append_String_To_File(string path, string text)
        {
            // File.AppendAllText creates the file if it does not exist and adds the text at its
            // end. Exceptions such as a missing directory or denied access are printed to the
            // console instead of being thrown.
            try
            {
                File.AppendAllText(path, text);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        // Bytes as two-digit hex, separated by spaces.
        private string ToHexStrFromByte(byte[] data)
        {
            // BitConverter.ToString gives "0A-FF" for the bytes 0x0A and 0xFF, and replacing the
            // dashes gives "0A FF". An empty array gives an empty string, and a null array makes
            // BitConverter throw.
            return BitConverter.ToString(data).Replace("-", " ");
        }

    }
}
