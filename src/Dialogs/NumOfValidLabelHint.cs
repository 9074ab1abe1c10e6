using System.Windows;

namespace PirnterUtility
{
    /// <summary>
    /// Asks before the number of valid labels is reset. Result is true only when the user
    /// confirms.
    /// </summary>
    class NumOfValidLabelHint : Window
    {
        public static bool Result;

        public NumOfValidLabelHint()
        {
            Result = false;
            DialogLayout.Build(this, "ResetCounterTitle", DialogLayout.Caption("NumOfValidLabelHintText"),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }
    }
}
