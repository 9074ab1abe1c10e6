/*
 * Tests the static SocketConnect client against a local TcpListener acting as the printer:
 * connecting, reading a reply that arrives in pieces, and refusing bad targets. SocketConnect
 * keeps its socket, status, receiver and received bytes in static members shared by every test, so
 * each test that connects calls disconnect in a finally block to leave that state reset.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class SocketConnectTests
    {
        [Fact]
        public void ConnectsToAListeningPrinterAndKeepsTheConnection()
        {
            // Port 0 makes the OS pick a free port; the real port is read back from LocalEndpoint.
            TcpListener printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            int port = ((IPEndPoint)printer.LocalEndpoint).Port;
            try
            {
                Assert.Equal((int)PrinterConnectStatus.connect, SocketConnect.SocketConnectStatus("127.0.0.1", port));
                Assert.True(SocketConnect.SocketClient.Connected);
                Assert.Equal((int)PrinterConnectStatus.connect, SocketConnect.connectStatus);
            }
            finally
            {
                SocketConnect.disconnect();
                printer.Stop();
            }
            // After disconnect the shared status must be back to 0.
            Assert.Equal(0, SocketConnect.connectStatus);
        }

        [Fact]
        public void DataBlockSplitAcrossReadsArrivesWhole()
        {
            TcpListener printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            int port = ((IPEndPoint)printer.LocalEndpoint).Port;
            // 15 bytes in all: "FB:" and 10 data digits followed by CR LF.
            byte[] block = Encoding.ASCII.GetBytes("FB:0123456789\r\n");
            Task.Run(() =>
            {
                using (TcpClient client = printer.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    // Sends the first 8 bytes, waits 300 ms, then sends the other 7, so the reader
                    // sees the block in two parts.
                    stream.Write(block, 0, 8);
                    Thread.Sleep(300);
                    stream.Write(block, 8, block.Length - 8);
                    // Blocks on a one-byte read so the server keeps the connection open until the
                    // client disconnects.
                    stream.Read(new byte[1], 0, 1);
                }
            });
            try
            {
                Assert.Equal((int)PrinterConnectStatus.connect, SocketConnect.SocketConnectStatus("127.0.0.1", port));
                // the data read that the size reply "FB:10" starts
                SocketConnect.receiveFunc.dataLength = 10;
                SocketConnect.receiveFunc.ReceiveInfo();

                // All 15 bytes must be present, so ReceiveInfo has to keep reading through the 300
                // ms gap.
                Assert.Equal(block, SocketConnect.mReceiveData);
            }
            finally
            {
                SocketConnect.disconnect();
                printer.Stop();
            }
        }

        [Fact]
        public void ClosedPortDoesNotConnect()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener leaves a port that nothing listens on.
            listener.Stop();
            // Any status other than connect is accepted here.
            Assert.NotEqual((int)PrinterConnectStatus.connect, SocketConnect.connectToPrinter("127.0.0.1", port));
            Assert.Equal((int)PrinterConnectStatus.failed, SocketConnect.connectToPrinter("not an address", port));
        }
    }
}
