using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// Shows the Bluetooth MAC address the printer reports, as the caller fills it. The box is
    /// read-only, so the address can be copied but not changed.
    /// </summary>
    class EnqueryBTMAC : Window
    {
        public TextBox BtMaceTxt = new TextBox();

        public EnqueryBTMAC()
        {
            BtMaceTxt.IsReadOnly = true;
            BtMaceTxt.Width = 150;
            DialogLayout.Build(this, "EnqueryBTMACTitle", DialogLayout.Row(DialogLayout.Caption("NetMacAddLabel"), BtMaceTxt),
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
