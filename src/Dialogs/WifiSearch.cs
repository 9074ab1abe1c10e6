using System.Net;
using System.Windows;
using System.Windows.Controls;
using Link.WPF.Toolkit;
using PirnterUtility.Models;
using PirnterUtility.Tool;

namespace PirnterUtility
{
    /// <summary>
    /// Gives the program a Wi-Fi printer: the address and port the user types are tried, and when
    /// the printer answers it becomes Application.Current.Properties["Device"], which getWifiInfo
    /// puts in the device list.
    /// </summary>
    class WifiSearch : Window
    {
        private IPAddrBox IPTxt = new IPAddrBox();
        private TextBox PortTxt = new TextBox();

        public WifiSearch()
        {
            IPTxt.Width = 150;
            PortTxt.Width = 150;
            // the Wi-Fi port's default in the interface settings
            PortTxt.Text = "8899";
            DialogLayout.Build(this, "WifiSearchTitle",
                DialogLayout.Row(DialogLayout.Caption("PrinterIPAddress"), IPTxt),
                DialogLayout.Row(DialogLayout.Caption("PrinterPort"), PortTxt),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPrinter(this, IPTxt.Text, PortTxt.Text))
            {
                Device device = new Device();
                device.DeviceType = "wifi";
                device.WIFIIP = IPTxt.Text;
                device.WIFIPort = int.Parse(PortTxt.Text);
                Application.Current.Properties["Device"] = device;
                Close();
            }
        }

        /// <summary>
        /// Refuses an empty or malformed address or port, then connects once to see whether a
        /// printer answers, and disconnects again. True when it answered.
        /// </summary>
        internal static bool CheckPrinter(Window window, string ip, string port)
        {
            ushort portNo;
            if (ip == "" || port == "")
            {
                MessageBox.Show(window.FindResource("ColumnEmpty") as string);
            }
            else if (ip.Split('.').Length != 4 || !IPAddress.TryParse(ip, out _) || !ushort.TryParse(port, out portNo))
            {
                MessageBox.Show(window.FindResource("ErrorFormat") as string);
            }
            else
            {
                switch (SocketConnect.connectToPrinter(ip, portNo))
                {
                    case 1:
                        SocketConnect.disconnect();
                        MessageBox.Show(window.FindResource("Connected") as string);
                        return true;
                    case 2:
                        MessageBox.Show(window.FindResource("ConnectTimeout") as string);
                        break;
                    default:
                        MessageBox.Show(window.FindResource("ConnectEhternetFail") as string);
                        break;
                }
            }
            return false;
        }
    }
}
