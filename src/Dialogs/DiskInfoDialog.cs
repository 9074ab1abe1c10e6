using System.Windows;
using System.Windows.Controls;
using PirnterUtility;

namespace PrinterUtility
{
    /// <summary>
    /// Shows the selected disk and its physical and available size, as the caller fills them.
    /// </summary>
    class DiskInfoDialog : Window
    {
        public Label DiskLabel = new Label();
        public Label PhysicalLabel = new Label();
        public Label AvailableLabel = new Label();

        public DiskInfoDialog()
        {
            DialogLayout.Build(this, "DiskInfoTitle", DiskLabel, PhysicalLabel, AvailableLabel,
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
