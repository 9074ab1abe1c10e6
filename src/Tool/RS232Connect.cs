/*
 * Sends commands to the printer over a serial port and reads each reply on a background thread.
 * SerialPortSendCMD clears the shared flags, writes the bytes and starts the reader that cmdType
 * names, while the caller polls mReceiveData, isReceiveData, isTimeout and isSettingOK. A size
 * request chains: ReceiveSize reads the length and sends dataCmd as a "Data" command for
 * ReceiveInfo. OpenSerialPort must succeed first, since it creates serialPort; all state is
 * static, so a send made before the last reply ends overwrites it.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace PirnterUtility.Tool
{
    // The RS232 link: a serial port with the settings the window keeps in
    // Application.Current.Properties. Same shape as SocketConnect: a send starts a receive thread
    // and the window polls the static fields; the reply rules are USBConnect's.
    class RS232Connect
    {
        internal static SerialPort serialPort;
        public static ReceiveClass receiveFunc = new ReceiveClass();
        // The window polls these from its own thread while the receive thread sets them
        public static volatile bool isReceiveData;
        /// <summary>
        /// volatile covers only the reference; each reader fills its buffer completely before
        /// assigning it, so a non-null value is already whole.
        /// </summary>
        public static volatile byte[] mReceiveData;
        public static volatile bool isSettingOK;
        public static volatile bool isTimeout;
        /// <summary>
        /// When true on entry, both setting readers treat the reply as a module check and overwrite
        /// this with the answer instead of showing a message.
        /// </summary>
        public static volatile bool isOldModule;
        public static string UHFMsg = "";
        public static string ErrorMsg = "";
        public static bool IsSetPCOK = false;
        public static bool IsReadRFID = false;
        public static bool IsGPIO = false;

        public class ReceiveClass
        {
            public int dataLength;
            public int timeout = USBConnect.ReplyTimeout;

            public string dataCmd { get; set; }
            public string msg { get; set; }
            public string errMsg { get; set; }

            // Reads a reply; nothing at all within the wait is a timeout
            int Receive(byte[] buffer, bool whole)
            {
                // The delegate ignores its wait and returns 0 at once when nothing is buffered,
                // leaving the pacing to ReadReply's 50 ms sleeps; Read does not block because
                // bytes are already waiting.
                int got = USBConnect.ReadReply((b, offset, count, wait) => serialPort.BytesToRead > 0 ? serialPort.Read(b, offset, count) : 0,
                    buffer, whole, timeout);
                if (got == 0) isTimeout = true;
                return got;
            }

            public void ReceiveSize()
            {
                try
                {
                    // Twelve bytes hold a size line such as "FB:338\r\n": SizeOf finds CR at index
                    // 6, sees that '8' is neither N nor G, parses bytes 3 to 5 and gives 338.
                    byte[] buffer = new byte[12];
                    if (Receive(buffer, false) == 0)
                    {
                        isReceiveData = true;
                        return;
                    }
                    dataLength = USBConnect.SizeOf(buffer, out ErrorMsg);
                    Console.WriteLine(dataLength);
                    // On "N" or "0" the size reply itself is handed back. Otherwise dataCmd goes
                    // out as "Data", which clears the flags, takes its timeout from dataCmd and
                    // starts ReceiveInfo on a new thread; a null dataCmd makes GetBytes throw into
                    // the catch.
                    if (ErrorMsg != "")
                    {
                        isReceiveData = true;
                        mReceiveData = buffer;
                    }
                    else SerialPortSendCMD("Data", Encoding.Default.GetBytes(dataCmd), null, null, null, false);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                    isReceiveData = true;
                }
            }

            public void ReceiveInfo()
            {
                try
                {
                    // "FB:" plus the block plus "\r\n" is 5 bytes more than the block, so 338
                    // gives 343; whole = true waits until the buffer is full or nothing comes for
                    // the timeout.
                    byte[] buffer = new byte[dataLength + 5];
                    Receive(buffer, true);
                    Console.WriteLine(Encoding.Default.GetString(buffer));
                    // Stored as read, prefix and line end included, so the block starts at offset
                    // 3, unlike USB where DataBlock strips them; on success isReceiveData stays
                    // false.
                    mReceiveData = buffer;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                    isReceiveData = true;
                }
            }

            public void ReceiveString()
            {
                try
                {
                    // IsReadRFID is tested first, so with both flags set the buffer is 264 bytes;
                    // a longer reply stays in the port until the next send discards it.
                    byte[] buffer = new byte[IsReadRFID ? 264 : IsGPIO ? 512 : 64];
                    Receive(buffer, false);
                    Console.WriteLine("回覆：" + Encoding.Default.GetString(buffer));
                    // Also an empty reply, so the window's wait ends
                    mReceiveData = buffer;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                    isReceiveData = true;
                }
            }

            public void ReceiveAPSearchData()
            {
                try
                {
                    byte[] buffer = new byte[64];
                    // The reply collects in the port's input buffer for 11.5 s before reading
                    // starts, so a result takes at least that long.
                    Thread.Sleep(11500);
                    Receive(buffer, false);
                    Console.WriteLine("ap" + Encoding.Default.GetString(buffer));
                    mReceiveData = buffer;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                    isReceiveData = true;
                }
            }

            public void ReceiveSettingResult()
            {
                try
                {
                    byte[] buffer = new byte[7];
                    Receive(buffer, false);
                    string result = Encoding.Default.GetString(buffer);
                    Console.WriteLine("寫入結果" + result);
                    // SettingResult checks "1" before "0": "OK" with a non-null msg or any "1"
                    // gives 1, "NG" or "0" gives 0; a timed-out buffer of zero bytes decodes to
                    // NUL characters and gives -1, so no box shows.
                    int done = USBConnect.SettingResult(result, msg);
                    if (isOldModule)
                    {
                        // 1 = the module needs the update, 0 = it does not
                        if (done != -1) isOldModule = done == 1;
                    }
                    else if (done == 1) MessageBox.Show(msg);
                    else if (done == 0) MessageBox.Show(errMsg);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                }
                // A module check that got no answer is no "update needed"
                if (isTimeout) isOldModule = false;
                // Set only after MessageBox.Show returns, so the caller's wait lasts until the
                // user closes the box.
                isReceiveData = true;
                isSettingOK = true;
            }

            public void ReceiveSettingResultUHF()
            {
                try
                {
                    UHFMsg = "";
                    byte[] buffer = new byte[7];
                    Receive(buffer, false);
                    string result = Encoding.Default.GetString(buffer);
                    Console.WriteLine("寫入結果" + result);
                    if (isOldModule)
                    {
                        int done = USBConnect.SettingResult(result, msg);
                        if (done != -1) isOldModule = done == 1;
                    }
                    else
                    {
                        UHFMsg = result;
                        // && binds tighter than ||, so "FB:0" counts as success even when msg is
                        // null, while "OK" needs a msg.
                        if (result.Contains("OK") && msg != null || result.Contains("FB:0"))
                        {
                            // No message for the PC word write: the data write after it shows one
                            if (!IsSetPCOK) MessageBox.Show(msg);
                        }
                        else MessageBox.Show(errMsg);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isTimeout = true;
                }
                isReceiveData = true;
                isSettingOK = true;
            }
        }

        // false = opened; otherwise errMsg is shown
        public static bool OpenSerialPort(string port, string errMsg)
        {
            try
            {
                var settings = Application.Current.Properties;
                // Each value goes through Convert.ToInt32 and an enum cast, so parity, stop bits
                // and flow control are kept as enum numbers; a missing key converts to 0, and a
                // baud rate of 0 or StopBits.None makes SerialPort throw into the catch.
                serialPort = new SerialPort(port, Convert.ToInt32(settings["BaudRateSetting"]), (Parity)Convert.ToInt32(settings["ParitySetting"]),
                    Convert.ToInt32(settings["DataBitsSetting"]), (StopBits)Convert.ToInt32(settings["StopBitsSetting"]));
                serialPort.Handshake = (Handshake)Convert.ToInt32(settings["FlowContorlSetting"]);
                serialPort.Open();
                // Reversed sense: false means open, true means it failed and errMsg was shown; if
                // Open itself threw, serialPort keeps the unopened port.
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(errMsg);
                return true;
            }
        }

        // Tag reads, RFID and Wi-Fi module writes and Flash/Nand uploads and deletes wait as long as
        // on USB
        internal static int TimeoutFor(byte[] data)
        {
            // Only the first 64 bytes are decoded: "&FILEUPLOAD,R,f,..." gets 15000 ms, "&GET,GN"
            // gets 3000 ms.
            string head = Encoding.Default.GetString(data, 0, Math.Min(data.Length, 64));
            return Regex.IsMatch(head, @"RFTI|^&SET,RFM,|^&WIFI_MODULE,|,MODULE,BRAND,|^&FILE(UPLOAD|DELETE),R,[fe],")
                ? USBConnect.LongTimeout : USBConnect.ReplyTimeout;
        }

        public static void CloseSerialPort()
        {
            if (serialPort != null && serialPort.IsOpen) serialPort.Close();
        }

        // isSetWifi is the window's own: it picks what the window does after the reply
        public static bool SerialPortSendCMD(string cmdType, byte[] data, string dataCmd, string msg, string errMsg, bool isSetWifi)
        {
            // Cleared before the write, so nothing an earlier command left is read as this one's;
            // data must not be null, since TimeoutFor reads it outside the try.
            isReceiveData = false;
            isTimeout = false;
            mReceiveData = null;
            isSettingOK = false;
            receiveFunc.dataCmd = dataCmd;
            receiveFunc.msg = msg;
            receiveFunc.errMsg = errMsg;
            receiveFunc.timeout = TimeoutFor(data);

            try
            {
                // A reply belongs to the command just sent: what an earlier one left is dropped
                serialPort.DiscardInBuffer();
                serialPort.Write(data, 0, data.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                isReceiveData = true;
                return isReceiveData;
            }

            ThreadStart receive = null;
            switch (cmdType)
            {
                case "Size":
                    receive = receiveFunc.ReceiveSize;
                    break;
                case "Data":
                    receive = receiveFunc.ReceiveInfo;
                    break;
                case "ReceiveString":
                    receive = receiveFunc.ReceiveString;
                    break;
                case "APTest":
                    receive = receiveFunc.ReceiveAPSearchData;
                    break;
                case "Set":
                    receive = receiveFunc.ReceiveSettingResult;
                    break;
                case "SetUHF":
                    receive = receiveFunc.ReceiveSettingResultUHF;
                    break;
                case "Default":
                    // The box opens on the thread that called this method, before it returns; no
                    // reply is read here, so any answer stays in the port until the next send
                    // discards it.
                    if (Encoding.Default.GetString(data).Contains("GAPADCFILEALL")) MessageBox.Show(msg);
                    break;
                case "CALIBRATE":
                case "UNCALIBRATE":
                case "AUTODETECT":
                    // Only sent: the printer calibrates, the window waits for nothing
                    break;
            }
            if (receive != null)
            {
                Thread thread = new Thread(receive);
                thread.IsBackground = true;
                thread.Start();
            }
            // Normally false, since the reader has only just started; true after a failed write,
            // or if the reader has already finished.
            return isReceiveData;
        }
    }
}
