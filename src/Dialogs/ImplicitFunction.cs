using System.Windows;
using System.Windows.Controls;
using PirnterUtility;

namespace PrinterUtility
{
    /// <summary>
    /// The window behind Ctrl+Alt+M. It receives the link MainWindow uses and shows it; no line
    /// of the code names any function for it beyond that.
    /// </summary>
    class ImplicitFunction : Window
    {
        public string DeviceType;
        public string USBpath;
        public string WIFIIPAddress;
        public int WifiPortNo;
        public string RS232PortName;
        public string EthernetIP;
        public string EthernetPort;

        private Label LinkLabel = new Label();

        public ImplicitFunction()
        {
            DialogLayout.Build(this, "ImplicitFunctionTitle",
                DialogLayout.Row(DialogLayout.Caption("DialogLink"), LinkLabel),
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
            // the caller sets the link after construction
            Loaded += (sender, e) => LinkLabel.Content = DeviceType + " " + LinkText();
        }

        private string LinkText()
        {
            switch (DeviceType)
            {
                case "USB":
                    return USBpath;
                case "WIFI":
                    return WIFIIPAddress + ":" + WifiPortNo;
                case "RS232":
                    return RS232PortName;
                case "Ethernet":
                    return EthernetIP + ":" + EthernetPort;
            }
            return "";
        }
    }
}
