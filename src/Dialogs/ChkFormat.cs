using System;
using System.Windows;

namespace PirnterUtility
{
    /// <summary>
    /// Asks before the disk chosen in the main window's disk list is formatted. MainWindow.isFormat
    /// is true only when the user confirms.
    /// </summary>
    class ChkFormat : Window
    {
        // disk names by DiskCom index, as setDiskInfo names them
        private static readonly string[] DiskKeys = { "Dram", "Flash", "Nand" };

        public ChkFormat()
        {
            MainWindow.isFormat = false;
            // diskSelection starts at 0 while DiskCom has no selection yet
            int disk = Math.Max(((MainWindow)Application.Current.MainWindow).DiskCom.SelectedIndex, 0);
            DialogLayout.Build(this, "FormatDiskTitle",
                DialogLayout.Row(DialogLayout.Caption("FormatDiskAsk"), DialogLayout.Caption(DiskKeys[disk])),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.isFormat = true;
            Close();
        }
    }
}
