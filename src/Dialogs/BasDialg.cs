using System.Windows;
using System.Windows.Controls;
using PirnterUtility;

namespace PrinterUtility
{
    /// <summary>
    /// Shows which storage devices the printer reports, as the caller fills the three labels.
    /// </summary>
    class BasDialg : Window
    {
        public Label DramLabel = new Label();
        public Label FlashLabel = new Label();
        public Label NandLabel = new Label();

        public BasDialg()
        {
            DialogLayout.Build(this, "BasTitle", DramLabel, FlashLabel, NandLabel,
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
