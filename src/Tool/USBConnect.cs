using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Runtime.InteropServices;

namespace PirnterUtility.Tool
{
    // The USB link: the printer's USB device path (from the registry) opened with the Win32 file
    // API. Same shape and reply rules as SocketConnect: a send starts a receive thread and the
    // window polls the static fields. The reply rules (ReadReply, SizeOf, SettingResult) serve
    // RS232Connect too.
    class USBConnect
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr CreateFile(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool ReadFile(IntPtr handle, byte[] buffer, uint toRead, out uint read, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool WriteFile(IntPtr handle, byte[] buffer, uint toWrite, out uint written, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        static IntPtr usbHandle = INVALID_HANDLE_VALUE;

        // Wait for a reply; setting the RFID/Wi-Fi module, reading a tag and writing to flash
        // (ReceiveString_NOR) take longer
        internal const int ReplyTimeout = 3000;
        internal const int LongTimeout = 15000;

        public static ReceiveClass receiveFunc = new ReceiveClass();
        // The window polls these from its own thread while the receive thread sets them
        public static volatile bool isReceiveData;
        public static volatile byte[] mRecevieData;
        public static volatile bool isSettingOK;
        public static volatile bool isTimeout;
        public static volatile bool isOldModule;
        public static string UHFMsg = "";
        public static string ErrorMsg = "";
        // Length of the last data block named by a size reply (340 = GN block with calibrated length)
        public static int mLength;
        // Set by the window before "Default": isCMDPass = the command expects a reply, read at most
        // receiveTimes times so it does not stay ahead of the next command's reply
        public static bool isCMDPass;
        public static int receiveTimes;
        public static bool IsSetPCOK = false;
        public static bool IsReadRFID = false;
        public static bool IsGPIO = false;
        public static bool IsReadRFIDTag = false;
        public static bool IsSetRFIDModule = false;

        public class ReceiveClass
        {
            public int dataLength;
            public int timeout = ReplyTimeout;

            public string dataCmd { get; set; }
            public string msg { get; set; }
            public string errMsg { get; set; }

            // Reads a reply; nothing at all within the wait is a timeout
            int Receive(byte[] buffer, bool whole)
            {
                int got = ReadReply(ReadUSB, buffer, whole, timeout);
                if (got == 0) isTimeout = true;
                return got;
            }

            public void ReceiveSize()
            {
                try
                {
                    byte[] buffer = new byte[12];
                    if (Receive(buffer, false) == 0)
                    {
                        isReceiveData = true;
                        return;
                    }
                    dataLength = SizeOf(buffer, out ErrorMsg);
                    mLength = dataLength;
                    Console.WriteLine(dataLength);
                    if (ErrorMsg != "")
                    {
                        isReceiveData = true;
                        mRecevieData = buffer;
                    }
                    else USBSendCMD("Data", Encoding.Default.GetBytes(dataCmd), null, null, null, false);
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
                    byte[] buffer = new byte[dataLength + 5];
                    Receive(buffer, true);
                    Console.WriteLine(Encoding.Default.GetString(buffer));
                    mRecevieData = buffer;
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
                    byte[] buffer = new byte[IsReadRFID ? 264 : IsGPIO ? 512 : 64];
                    Receive(buffer, false);
                    Console.WriteLine("回覆：" + Encoding.Default.GetString(buffer));
                    // Also an empty reply, so the window's wait ends
                    mRecevieData = buffer;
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
                    Thread.Sleep(11500);
                    Receive(buffer, false);
                    Console.WriteLine("ap" + Encoding.Default.GetString(buffer));
                    mRecevieData = buffer;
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
                    int done = SettingResult(result, msg);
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
                        int done = SettingResult(result, msg);
                        if (done != -1) isOldModule = done == 1;
                    }
                    else
                    {
                        UHFMsg = result;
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

        // Reads the size line "FB:<length>\r\n" of a size request: a line ending in N/n = not
        // supported (errorMsg "N"), in G/g or a length of 0 or none = read failed ("0")
        internal static int SizeOf(byte[] buffer, out string errorMsg)
        {
            errorMsg = "0";
            for (int i = 1; i < buffer.Length - 1; i++)
            {
                if (buffer[i] == 13 && buffer[i + 1] == 10)
                {
                    int length;
                    if (buffer[i - 1] == 110 || buffer[i - 1] == 78) errorMsg = "N";
                    else if (buffer[i - 1] != 103 && buffer[i - 1] != 71 && i > 3
                        && int.TryParse(Encoding.Default.GetString(buffer, 3, i - 3), out length) && length != 0)
                    {
                        errorMsg = "";
                        return length;
                    }
                    break;
                }
            }
            return 0;
        }

        // Reads a setting reply: 1 = set (OK with a message to show, or a 1), 0 = failed (NG or 0),
        // -1 = neither
        internal static int SettingResult(string result, string msg)
        {
            if (result.Contains("OK") && msg != null || result.Contains("1")) return 1;
            if (result.Contains("NG") || result.Contains("0")) return 0;
            return -1;
        }

        // Fills buffer through read (bytes got, 0 = none yet): a block (whole) ends when the buffer
        // is full, a text reply also once nothing more comes for a moment; both end after timeout ms
        internal static int ReadReply(Func<byte[], int, int, int> read, byte[] buffer, bool whole, int timeout)
        {
            int got = 0;
            bool quiet = false;
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (got < buffer.Length && DateTime.Now < end)
            {
                int n = read(buffer, got, buffer.Length - got);
                got += n;
                if (n > 0) quiet = false;
                else if (got > 0 && !whole && quiet) break;
                else
                {
                    quiet = true;
                    Thread.Sleep(50);
                }
            }
            return got;
        }

        // ReadFile answers with 0 bytes (or fails) while the printer has nothing to send; a longer
        // answer than asked for is cut
        static int ReadUSB(byte[] buffer, int offset, int count)
        {
            byte[] part = new byte[4096];
            uint read;
            if (!ReadFile(usbHandle, part, (uint)part.Length, out read, IntPtr.Zero)) return 0;
            int n = Math.Min((int)read, count);
            Array.Copy(part, 0, buffer, offset, n);
            return n;
        }

        public static int ConnectUSBDevice(string devicePath)
        {
            closeHandle();
            // GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ | FILE_SHARE_WRITE, OPEN_EXISTING
            usbHandle = CreateFile(devicePath, 0xC0000000, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
            return usbHandle == INVALID_HANDLE_VALUE ? 0 : 1;
        }

        // isSetWifi is the window's own: it picks what the window does after the reply
        public static bool USBSendCMD(string cmdType, byte[] data, string dataCmd, string msg, string errMsg, bool isSetWifi)
        {
            isReceiveData = false;
            isTimeout = false;
            mRecevieData = null;
            isSettingOK = false;
            receiveFunc.dataCmd = dataCmd;
            receiveFunc.msg = msg;
            receiveFunc.errMsg = errMsg;
            receiveFunc.timeout = ReplyTimeout;

            uint written;
            if (!WriteFile(usbHandle, data, (uint)data.Length, out written, IntPtr.Zero))
            {
                Console.WriteLine("USB write failed: " + Marshal.GetLastWin32Error());
                isReceiveData = true;
                return isReceiveData;
            }

            ThreadStart receive = null;
            switch (cmdType)
            {
                case "Size":
                    if (IsReadRFIDTag) receiveFunc.timeout = LongTimeout;
                    receive = receiveFunc.ReceiveSize;
                    break;
                case "Data":
                    receive = receiveFunc.ReceiveInfo;
                    break;
                case "ReceiveString_NOR":
                    receiveFunc.timeout = LongTimeout;
                    receive = receiveFunc.ReceiveString;
                    break;
                case "ReceiveString":
                    receive = receiveFunc.ReceiveString;
                    break;
                case "APTest":
                    receive = receiveFunc.ReceiveAPSearchData;
                    break;
                // The MAC write waits for its result like any setting
                case "SetMac":
                case "Set":
                    if (IsSetRFIDModule) receiveFunc.timeout = LongTimeout;
                    receive = receiveFunc.ReceiveSettingResult;
                    break;
                case "SetUHF":
                    receive = receiveFunc.ReceiveSettingResultUHF;
                    break;
                case "Default":
                    // The reply of a passed-through command is read off here: the window waits for none
                    for (int i = 0; isCMDPass && i < receiveTimes; i++)
                        if (ReadReply(ReadUSB, new byte[512], false, ReplyTimeout) == 0) break;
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
            return isReceiveData;
        }

        public static void closeHandle()
        {
            if (usbHandle != INVALID_HANDLE_VALUE) CloseHandle(usbHandle);
            usbHandle = INVALID_HANDLE_VALUE;
        }
    }
}
