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
        static extern bool ReadFile(IntPtr handle, IntPtr buffer, uint toRead, IntPtr read, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool WriteFile(IntPtr handle, IntPtr buffer, uint toWrite, IntPtr written, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetOverlappedResult(IntPtr handle, IntPtr overlapped, out uint transferred, bool wait);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CancelIoEx(IntPtr handle, IntPtr overlapped);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        const int ERROR_IO_PENDING = 997;
        static IntPtr usbHandle = INVALID_HANDLE_VALUE;

        // Wait for a reply; setting the RFID/Wi-Fi module, reading a tag and writing to flash
        // (ReceiveString_NOR) take longer
        internal const int ReplyTimeout = 3000;
        internal const int LongTimeout = 15000;

        public static ReceiveClass receiveFunc = new ReceiveClass();
        // The window polls these from its own thread while the receive thread sets them
        public static volatile bool isReceiveData;
        public static volatile byte[] mReceiveData;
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
                        mReceiveData = buffer;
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
                    mReceiveData = DataBlock(buffer, dataLength);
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
                // A module check that got no answer is no "update needed"
                if (isTimeout) isOldModule = false;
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

        // A data reply is "FB:" + block + "\r\n"; the window reads the USB block from offset 0
        internal static byte[] DataBlock(byte[] reply, int length)
        {
            int head = reply.Length >= 3 && Encoding.Default.GetString(reply, 0, 3) == "FB:" ? 3 : 0;
            byte[] block = new byte[length];
            Array.Copy(reply, head, block, 0, Math.Min(length, reply.Length - head));
            return block;
        }

        // Fills buffer through read (buffer, offset, count, ms it may wait; bytes got, 0 = none
        // yet): a block (whole) ends when the buffer is full, a text reply also once nothing more
        // comes for a moment; both end when nothing has come for timeout ms
        internal static int ReadReply(Func<byte[], int, int, int, int> read, byte[] buffer, bool whole, int timeout)
        {
            int got = 0;
            bool quiet = false;
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (got < buffer.Length && DateTime.Now < end)
            {
                int wait = got > 0 && !whole ? 50 : Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds);
                int n = read(buffer, got, buffer.Length - got, wait);
                got += n;
                if (n > 0)
                {
                    quiet = false;
                    end = DateTime.Now.AddMilliseconds(timeout);
                }
                else if (got > 0 && !whole && quiet) break;
                else
                {
                    quiet = true;
                    Thread.Sleep(50);
                }
            }
            return got;
        }

        // Waits at most wait ms for the printer's answer; a longer answer than asked for is cut
        static int ReadUSB(byte[] buffer, int offset, int count, int wait)
        {
            return Math.Max(0, Transfer(false, buffer, offset, count, wait));
        }

        // One read or write on the handle, which is opened for overlapped I/O: it waits at most
        // wait ms, then cancels. Gives the bytes moved (0 = none within the wait), -1 = failed
        static int Transfer(bool write, byte[] data, int offset, int count, int wait)
        {
            int size = write ? count : Math.Max(count, 4096);
            IntPtr memory = Marshal.AllocHGlobal(size);
            IntPtr overlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
            try
            {
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    Marshal.StructureToPtr(new NativeOverlapped { EventHandle = done.SafeWaitHandle.DangerousGetHandle() }, overlapped, false);
                    if (write) Marshal.Copy(data, offset, memory, count);
                    bool started = write ? WriteFile(usbHandle, memory, (uint)size, IntPtr.Zero, overlapped)
                        : ReadFile(usbHandle, memory, (uint)size, IntPtr.Zero, overlapped);
                    if (!started && Marshal.GetLastWin32Error() != ERROR_IO_PENDING) return -1;
                    if (!done.WaitOne(wait)) CancelIoEx(usbHandle, overlapped);
                    // Also after a cancel: the transfer has ended once this returns
                    uint moved;
                    if (!GetOverlappedResult(usbHandle, overlapped, out moved, true)) moved = 0;
                    int n = Math.Min((int)moved, count);
                    if (!write) Marshal.Copy(memory, data, offset, n);
                    return n;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
                Marshal.FreeHGlobal(overlapped);
            }
        }

        public static int ConnectUSBDevice(string devicePath)
        {
            closeHandle();
            // GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ | FILE_SHARE_WRITE, OPEN_EXISTING,
            // FILE_FLAG_OVERLAPPED
            usbHandle = CreateFile(devicePath, 0xC0000000, 3, IntPtr.Zero, 3, 0x40000000, IntPtr.Zero);
            return usbHandle == INVALID_HANDLE_VALUE ? 0 : 1;
        }

        // isSetWifi is the window's own: it picks what the window does after the reply
        public static bool USBSendCMD(string cmdType, byte[] data, string dataCmd, string msg, string errMsg, bool isSetWifi)
        {
            isReceiveData = false;
            isTimeout = false;
            mReceiveData = null;
            isSettingOK = false;
            receiveFunc.dataCmd = dataCmd;
            receiveFunc.msg = msg;
            receiveFunc.errMsg = errMsg;
            receiveFunc.timeout = ReplyTimeout;

            // A reply belongs to the command just sent: what an earlier one left is dropped
            while (ReadUSB(new byte[4096], 0, 4096, 50) > 0) { }
            // The write waits until the printer has taken all of it
            if (Transfer(true, data, 0, data.Length, Timeout.Infinite) != data.Length)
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
