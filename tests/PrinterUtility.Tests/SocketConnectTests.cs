using System.Net;
using System.Net.Sockets;
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class SocketConnectTests
    {
        [Fact]
        public void ConnectsToAListeningPrinterAndKeepsTheConnection()
        {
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
            Assert.Equal(0, SocketConnect.connectStatus);
        }

        [Fact]
        public void ClosedPortDoesNotConnect()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Assert.NotEqual((int)PrinterConnectStatus.connect, SocketConnect.connectToPrinter("127.0.0.1", port));
            Assert.Equal((int)PrinterConnectStatus.failed, SocketConnect.connectToPrinter("not an address", port));
        }
    }
}
