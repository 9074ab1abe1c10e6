using System.Windows;
using System.Windows.Controls;
using Link.WPF.Toolkit;
using PirnterUtility.Models;

namespace PirnterUtility
{
    /// <summary>
    /// Gives the program an Ethernet printer: the address and port the user types are tried, and
    /// when the printer answers it becomes Application.Current.Properties["Device"], which
    /// getEthernetInfo puts in the device list.
    /// </summary>
    class UDPSearch : Window
    {
        private IPAddrBox IPTxt = new IPAddrBox();
        private TextBox PortTxt = new TextBox();

        public UDPSearch()
        {
            IPTxt.Width = 150;
            PortTxt.Width = 150;
            // the network port's default in the interface settings
            PortTxt.Text = "9100";
            DialogLayout.Build(this, "UDPSearchTitle",
                DialogLayout.Row(DialogLayout.Caption("PrinterIPAddress"), IPTxt),
                DialogLayout.Row(DialogLayout.Caption("PrinterPort"), PortTxt),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WifiSearch.CheckPrinter(this, IPTxt.Text, PortTxt.Text))
            {
                Device device = new Device();
                device.DeviceType = "ethernet";
                device.EthernetIP = IPTxt.Text;
                device.EthernetPort = PortTxt.Text;
                Application.Current.Properties["Device"] = device;
                Close();
            }
        }
    }
}
