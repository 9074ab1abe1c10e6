using System.Windows;

namespace PirnterUtility
{
    /// <summary>
    /// Asks before the number of void labels is reset. Result is true only when the user
    /// confirms.
    /// </summary>
    class NumOfVoidLabelHint : Window
    {
        public static bool Result;

        public NumOfVoidLabelHint()
        {
            Result = false;
            DialogLayout.Build(this, "ResetCounterTitle", DialogLayout.Caption("NumOfVoidLabelHintText"),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }
    }
}
