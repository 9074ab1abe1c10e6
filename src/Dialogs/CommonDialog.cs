using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// Shows the one result message the caller puts in DiaglogLabel.
    /// </summary>
    class CommonDialog : Window
    {
        public Label DiaglogLabel = new Label();

        public CommonDialog()
        {
            DialogLayout.Build(this, "CommonDialogTitle", DiaglogLabel,
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
