using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// Shows the IP address, mask and gateway the printer reports, as the caller fills them.
    /// The boxes are read-only, so the values can be copied but not changed.
    /// </summary>
    class EnqueryIP : Window
    {
        public TextBox IPTxT = new TextBox();
        public TextBox MaskTxt = new TextBox();
        public TextBox GatewayTxt = new TextBox();

        public EnqueryIP()
        {
            DialogLayout.Build(this, "EnqueryIPTitle",
                DialogLayout.Row(DialogLayout.Caption("PrinterIPAddress"), ReadOnly(IPTxT)),
                DialogLayout.Row(DialogLayout.Caption("PrinterNetMask"), ReadOnly(MaskTxt)),
                DialogLayout.Row(DialogLayout.Caption("PrinterGateway"), ReadOnly(GatewayTxt)),
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }

        private static TextBox ReadOnly(TextBox box)
        {
            box.IsReadOnly = true;
            box.Width = 150;
            return box;
        }
    }
}
