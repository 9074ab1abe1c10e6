/*
 * Keeps one process-wide TCP connection to a printer and runs each request as a send on the
 * caller's thread with the reply read on a background thread. connectToPrinter opens the socket
 * and its callback sets TimeoutObject; SocketSendCmd waits on that event, starts a ReceiveClass
 * handler chosen by command type, then sends. Handlers leave results in static fields such as
 * mReceiveData, isReceiveData, isSettingOK, ErrorMsg, UHFMsg and Result. A "Size" request chains:
 * ReceiveSize reads a length header, then sends dataCmd as a "Data" request read by ReceiveInfo.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace PirnterUtility.Tool
{
    class SocketConnect
    {
        /// <summary>
        /// Replaced by a new socket on each connectToPrinter call; every send and receive here uses
        /// whichever socket is current.
        /// </summary>
        public static Socket SocketClient;
        /// <summary>
        /// Manual-reset: connectToPrinter resets it and the connect callback sets it, and it stays
        /// set afterwards, so after one completed attempt the 3-second wait in SocketSendCmd
        /// returns at once and the connectStatus test decides.
        /// </summary>
        public static readonly ManualResetEvent TimeoutObject = new ManualResetEvent(false);
        /// <summary>
        /// The receive thread started last; disconnect aborts it, and a chained "Data" request from
        /// ReceiveSize replaces it with the ReceiveInfo thread.
        /// </summary>
        public static Thread ThreadClient = null;
        /// <summary>
        /// One handler object serves every request, so the dataCmd, msg and errMsg set for one
        /// request are overwritten by the next, even while an earlier thread still runs.
        /// </summary>
        public static ReceiveClass receiveFunc = new ReceiveClass();
        /// <summary>
        /// Cleared at the start of every SocketSendCmd. The setting handlers, three ReceiveSize
        /// outcomes and the failure paths set it; ReceiveInfo, ReceiveString and
        /// ReceiveAPSearchData do not, so for those a non-null mReceiveData is the sign that a
        /// reply arrived.
        /// </summary>
        public static bool isReceiveData;
        /// <summary>
        /// Holds a whole receive buffer, not only the bytes read, so unused tail bytes are zero.
        /// </summary>
        public static byte[] mReceiveData;
        public static int connectStatus;
        public static bool isSettingOK;
        /// <summary>
        /// When true, both setting handlers only update this flag from the reply and show no
        /// message; a reply with none of the tested substrings leaves it unchanged.
        /// </summary>
        public static bool isOldModule ;
        public static string UHFMsg = "";
        public static bool Result = false;
        /// <summary>
        /// Suppresses only the success message of ReceiveSettingResultUHF; its error message still
        /// shows.
        /// </summary>
        public static bool IsSetPCOK = false;
        /// <summary>
        /// Checked before IsGPIO in ReceiveString, so with both set the 264-byte RFID buffer is
        /// used.
        /// </summary>
        public static bool IsReadRFID = false;
        public static string ErrorMsg = "";
        public static bool IsGPIO = false;

        /// <summary>
        /// Holds the receive routines run on ThreadClient plus the per-request inputs dataCmd, msg
        /// and errMsg, which SocketSendCmd sets before starting a thread.
        /// </summary>
        public class ReceiveClass
        {

            /// <summary>
            /// Payload length from the last size header; it stays set between requests and sizes
            /// the ReceiveInfo buffer, so a "Data" request without a fresh header reuses the old
            /// length.
            /// </summary>
            public int dataLength;

            public string dataCmd { get; set; }
            public string msg { get; set; }
            public string errMsg { get; set; }
            /// <summary>
            /// Scans one read of up to 12 bytes for the byte pair 13, 10 past index 0 and
            /// classifies the byte before it. Byte 110 or 78 ends the request with ErrorMsg "N",
            /// 103 or 71 with ErrorMsg "0"; otherwise the text from index 3 up to the pair is the
            /// payload length, and a length of 0 also ends with "0". Only a nonzero length goes on
            /// to send dataCmd.
            /// </summary>
            public void ReceiveSize()
            {
                try
                {
                    byte[] buffer = new byte[12];
                    SocketClient.Receive(buffer);

                    SocketConnect.ErrorMsg = "";
                    for (int i = 0; i <= buffer.Length; i++)
                    {
                        if (buffer[i] == 13 && buffer[i + 1] == 10 && i != 0)
                        {
                            if (buffer[i - 1] == 110 || buffer[i - 1] == 78)
                            {

                                SocketConnect.isReceiveData = true;
                                SocketConnect.ErrorMsg = "N";
                                SocketConnect.mReceiveData = buffer;
                                break;
                            }

                            else if (buffer[i - 1] == 103 || buffer[i - 1] == 71)
                            {

                                SocketConnect.isReceiveData = true;
                                SocketConnect.ErrorMsg = "0";
                                SocketConnect.mReceiveData = buffer;
                                break;
                            }
                            else
                            {
                                // With the pair at index 6, bytes 3 to 5 are parsed, so the digits
                                // "128" there give dataLength 128; text that is not a number
                                // throws into the catch below.
                                dataLength = int.Parse(Encoding.Default.GetString(buffer).Substring(3, i - 3));
                                Console.WriteLine(dataLength);
                                if (dataLength == 0)
                                {
                                    SocketConnect.isReceiveData = true;
                                    SocketConnect.ErrorMsg = "0";
                                    SocketConnect.mReceiveData = buffer;
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }

                        }

                    }
                    // dataCmd is set by the "Size" branch of SocketSendCmd; a null value throws
                    // here and ends in the catch.
                    var dat = Encoding.Default.GetBytes(dataCmd);

                    // Sending from this thread resets isReceiveData and mReceiveData and starts
                    // ReceiveInfo, so the caller's payload arrives later in mReceiveData; if the
                    // status is no longer connect, that call disconnects instead.
                    if (SocketConnect.ErrorMsg != "N" && SocketConnect.ErrorMsg != "0") SocketSendCmd("Data", dat, null, null, null);


                }
                catch (Exception ex)
                {
                    // Any failure, such as a read error, a bad length or a missing dataCmd, marks
                    // the request done with status timeout and closes the socket.
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = (int)PrinterConnectStatus.timeout;
                    disconnect();
                }



            }

            public void ReceiveInfo()
            {
                try
                {
                    // The +5 covers bytes beyond the advertised length: a header saying 128 makes
                    // a 133-byte buffer. If the peer closes early, the unread tail stays zero and
                    // the buffer is still stored whole.
                    byte[] buffer = new byte[dataLength+5];
                    // The block may come in several pieces: read until the buffer is full
                    int got = 0, read;
                    while (got < buffer.Length && (read = SocketClient.Receive(buffer, got, buffer.Length - got, SocketFlags.None)) > 0)
                        got += read;
                    Console.WriteLine(Encoding.Default.GetString(buffer));
                    // Stored without setting isReceiveData, so a waiter must watch mReceiveData.
                    SocketConnect.mReceiveData = buffer;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = (int)PrinterConnectStatus.timeout;
                    disconnect();
                }

            }

            /// <summary>
            /// Picks the buffer size from the flags (264 for RFID reads, 512 for GPIO, 64
            /// otherwise) and does one Receive, so a reply longer than the buffer leaves its rest
            /// queued on the socket for the next read.
            /// </summary>
            public void ReceiveString()
            {
                try
                {
                    byte[] buffer = new byte[64];
                    byte[] readRFIDBuffer = new byte[264];
                    byte[] gpioBuffer = new byte[512];

                    if (SocketConnect.IsReadRFID)
                    {
                        SocketClient.Receive(readRFIDBuffer);
                        Console.WriteLine("回覆：" + Encoding.Default.GetString(readRFIDBuffer));
                        SocketConnect.mReceiveData = readRFIDBuffer;
                    }
                    else if (SocketConnect.IsGPIO)
                    {
                        SocketClient.Receive(gpioBuffer);
                        Console.WriteLine("回覆：" + Encoding.Default.GetString(gpioBuffer));
                        SocketConnect.mReceiveData = gpioBuffer;
                    }
                    else
                    {
                        SocketClient.Receive(buffer);
                        Console.WriteLine("回覆：" + Encoding.Default.GetString(buffer));
                        SocketConnect.mReceiveData = buffer;
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = (int)PrinterConnectStatus.timeout;
                    disconnect();
                }

            }

            public void ReceiveAPSearchData()
            {
                try
                {
                    byte[] buffer = new byte[64];
                    // The 11.5-second sleep comes before the read, so this thread takes at least
                    // that long even when the reply is ready; then one read takes at most 64
                    // bytes.
                    Thread.Sleep(11500);
                    SocketClient.Receive(buffer);
                    Console.WriteLine("ap" + Encoding.Default.GetString(buffer));
                    SocketConnect.mReceiveData = buffer;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = (int)PrinterConnectStatus.timeout;
                    disconnect();
                }
            }

            /// <summary>
            /// Reads up to 7 bytes and tests the text in order: "OK" only when msg is set, then
            /// "1", then "NG" or "0". Because these are substring tests, an "OK" reply with msg
            /// null can still match "1" or "0" later. A reply matching none leaves Result and
            /// isOldModule unchanged and shows nothing, yet the request is still marked done and
            /// connected below.
            /// </summary>
            public void ReceiveSettingResult()
            {
                try
                {
                    byte[] buffer = new byte[7];
                    SocketClient.Receive(buffer);
                    string result = Encoding.Default.GetString(buffer);
                    Console.WriteLine("寫入結果" + Encoding.Default.GetString(buffer));


                    if (SocketConnect.isOldModule)
                    {
                        if (result.Contains("OK") && msg != null)
                        {
                            SocketConnect.isOldModule = true;
                            Console.WriteLine("須更新");
                        }
                        else if (result.Contains("1"))
                        {
                            Console.WriteLine("須更新");
                            SocketConnect.isOldModule = true;
                        }
                        else if (result.Contains("NG") || result.Contains("0"))
                        {
                            Console.WriteLine("不須更新");
                            SocketConnect.isOldModule = false;
                        }

                    }
                    else
                    {
                        if (result.Contains("OK") && msg != null)
                        {
                            SocketConnect.Result = true;
                            MessageBox.Show(msg);
                        }
                        else if (result.Contains("1"))
                        {
                            SocketConnect.Result = true;
                            MessageBox.Show(msg);
                        }
                        else if (result.Contains("NG") || result.Contains("0"))
                        {
                            SocketConnect.Result = false;
                            MessageBox.Show(errMsg);
                        }

                    }


                    // Set on every non-exception path, and isSettingOK is also set in the catch,
                    // so a caller waiting on isSettingOK stops even after a failure.
                    SocketConnect.isReceiveData = true;
                    SocketConnect.connectStatus = (int)PrinterConnectStatus.connect;
                    SocketConnect.isSettingOK = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    SocketConnect.isReceiveData = true;
                    SocketConnect.connectStatus = (int)PrinterConnectStatus.timeout;
                    SocketConnect.isSettingOK = true;
                    SocketConnect.disconnect();
                }

            }

            /// <summary>
            /// Same shape as ReceiveSettingResult, but outside old-module mode success means "OK"
            /// with msg set or "FB:0", and every other reply is an error, so a reply containing
            /// only "1" fails here while it succeeds in ReceiveSettingResult. UHFMsg is cleared
            /// first and then holds the raw reply text on every non-old-module path.
            /// </summary>
            public void ReceiveSettingResultUHF()
            {
                try
                {
                    SocketConnect.UHFMsg = "";

                    byte[] buffer = new byte[7];
                    SocketClient.Receive(buffer);
                    string result = Encoding.Default.GetString(buffer);
                    Console.WriteLine("寫入結果" + Encoding.Default.GetString(buffer));


                    if (SocketConnect.isOldModule)
                    {
                        if (result.Contains("OK") && msg != null)
                        {
                            SocketConnect.isOldModule = true;
                            Console.WriteLine("須更新");
                        }
                        else if (result.Contains("1"))
                        {
                            Console.WriteLine("須更新");
                            SocketConnect.isOldModule = true;
                        }
                        else if (result.Contains("NG") || result.Contains("0"))
                        {
                            Console.WriteLine("不須更新");
                            SocketConnect.isOldModule = false;
                        }

                    }
                    else
                    {
                        if (result.Contains("OK") && msg != null)
                        {
                            SocketConnect.UHFMsg = result;
                            if (!SocketConnect.IsSetPCOK)
                            {
                                MessageBox.Show(msg);
                            }
                        }
                        else if (result.Contains("FB:0"))
                        {
                            SocketConnect.UHFMsg = result;
                            if (!SocketConnect.IsSetPCOK)
                            {
                                MessageBox.Show(msg);
                            }
                        }
                        else
                        {
                            SocketConnect.UHFMsg = result;
                            MessageBox.Show(errMsg);
                        }
                    }


                    SocketConnect.isReceiveData = true;
                    SocketConnect.connectStatus = (int)PrinterConnectStatus.connect;
                    SocketConnect.isSettingOK = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    SocketConnect.isReceiveData = true;
                    SocketConnect.connectStatus = (int)PrinterConnectStatus.timeout;
                    SocketConnect.isSettingOK = true;
                    SocketConnect.disconnect();
                }
            }
        }

        /**socket connection*/
        private static void CallBackMethod(IAsyncResult asyncresult)
        {
            TimeoutObject.Set();
        }
        public static int connectToPrinter(String IP, int port)
        {
            TimeoutObject.Reset();
            int result = (int)PrinterConnectStatus.failed;

            try
            {
                IPEndPoint ip = new IPEndPoint(IPAddress.Parse(IP), port);
                SocketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                if (SocketClient.BeginConnect(ip, new AsyncCallback(CallBackMethod), SocketClient).AsyncWaitHandle.WaitOne(3000, true) && SocketClient.Connected)
                {
                    result = (int)PrinterConnectStatus.connect;
                }
                else
                {
                    result = (int)PrinterConnectStatus.timeout;
                    disconnect();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                result = (int)PrinterConnectStatus.failed;
            }

            return result;
        }

        /// <summary>
        /// Connects only when the stored status is not connect; otherwise it returns the cached
        /// status without touching the socket, so a dropped link shows up only after a send or
        /// receive has changed connectStatus.
        /// </summary>
        public static int SocketConnectStatus(String IP, int port)
        {

            if (connectStatus != (int)PrinterConnectStatus.connect)
            {
                connectStatus = connectToPrinter(IP, port);
            }

            return connectStatus;

        }

        /// <summary>
        /// Resets the result fields, then goes on only if TimeoutObject is set within 3 seconds and
        /// the status is connect. For reply-bearing types the handler thread starts before the
        /// send; CALIBRATE, UNCALIBRATE, AUTODETECT and Default start no reader, so any reply bytes
        /// stay queued for a later read. Type names are exact and case-sensitive, and every type
        /// but "Size" needs dataCmd null; any other combination sends nothing and returns false.
        /// </summary>
        public static bool SocketSendCmd(String cmdType, byte[] data, string dataCmd,string msg,string errMsg)
        {
            isReceiveData = false;
            mReceiveData = null;
            isSettingOK = false;
            if (TimeoutObject.WaitOne(3000, false) && connectStatus == (int)PrinterConnectStatus.connect)
            {
                if (cmdType == "Size")
                {

                    receiveFunc.dataCmd = dataCmd;

                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSize));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();


                    // A failed send marks the request done with status timeout but neither closes
                    // the socket nor stops the reader just started.
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "Data" && dataCmd == null)
                {

                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveInfo));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();


                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "ReceiveString" && dataCmd == null)
                {

                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveString));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();


                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "APTest" && dataCmd == null)
                {

                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveAPSearchData));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();


                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "CALIBRATE" && dataCmd == null)
                {
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "UNCALIBRATE" && dataCmd == null)
                {
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "AUTODETECT" && dataCmd == null)
                {
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "Default" && dataCmd == null)
                {
                    try
                    {
                        SocketClient.Send(data);
                        // Shows msg right after sending when the payload text contains
                        // "GAPADCFILEALL"; no reply is awaited.
                        if (Encoding.Default.GetString(data).Contains("GAPADCFILEALL")) MessageBox.Show(msg);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "Set" && dataCmd == null)
                {
                    // msg and errMsg go on the shared handler for ReceiveSettingResult to show; a
                    // null msg turns its "OK" success test off.
                    receiveFunc.msg = msg;
                    receiveFunc.errMsg = errMsg;
                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSettingResult));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();

                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "SetUHF" && dataCmd == null)
                {
                    receiveFunc.msg = msg;
                    receiveFunc.errMsg = errMsg;
                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSettingResultUHF));

                    ThreadClient.IsBackground = true;

                    ThreadClient.Start();

                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = (int)PrinterConnectStatus.timeout;
                        isReceiveData = true;
                    }
                }
            }
            else
            {
                // Reached when the connect event was not set within 3 seconds or the status is not
                // connect: the request ends as timeout and the socket is closed.
                connectStatus = (int)PrinterConnectStatus.timeout;
                isReceiveData = true;
                disconnect();
            }

            // Reports isReceiveData at this instant: true after an error path, and false when no
            // branch matched or the started reader has not finished yet.
            return isReceiveData;
        }

        /// <summary>
        /// Stops the receive thread unless it is the caller, closes the socket and leaves the
        /// status failed whether or not Close throws a SocketException. TimeoutObject is not reset,
        /// so later sends pass the event wait and are refused by the status test.
        /// </summary>
        public static void disconnect()
        {
            // A receive thread that disconnects itself is not aborted, so the socket below is closed
            if (ThreadClient != null && ThreadClient.IsAlive && ThreadClient != Thread.CurrentThread)
            {
                try
                {
                    ThreadClient.Abort();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }


            try
            {
                SocketClient.Close();
                connectStatus = (int)PrinterConnectStatus.failed;

            }
            catch (SocketException ex)
            {
                connectStatus = (int)PrinterConnectStatus.failed;
                Console.WriteLine(ex.ToString());
                Console.WriteLine(ex.ErrorCode.ToString());
            }
            // Set last so anything waiting on isReceiveData stops after a disconnect.
            isReceiveData = true;

        }
    }
}
