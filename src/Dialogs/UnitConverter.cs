using System;
using System.Windows;
using System.Windows.Controls;
using PirnterUtility.Tool;

namespace PirnterUtility
{
    /// <summary>
    /// Converts a value between dot, mm, cm and inch with UnitChange. Dots depend on the DPI, so
    /// the user picks it (the printer's DPI when one has reported it); UnitChange.PrinterDPI holds
    /// the pick only while the conversion runs and gets its own value back.
    /// </summary>
    class UnitConverter : Window
    {
        private TextBox ValueTxt = new TextBox();
        private ComboBox UnitCom = new ComboBox();
        private ComboBox DPICom = new ComboBox();
        private TextBlock ResultTxt = new TextBlock();

        public UnitConverter()
        {
            int[] dpiList = { 203, 300, 600 };
            ValueTxt.Width = 100;
            UnitCom.ItemsSource = new string[] { "dot", "mm", "cm", "inch" };
            UnitCom.SelectedIndex = 0;
            DPICom.ItemsSource = dpiList;
            DPICom.SelectedIndex = Math.Max(0, Array.IndexOf(dpiList, UnitChange.PrinterDPI));
            Label dpiLabel = new Label();
            dpiLabel.Content = "DPI";
            dpiLabel.MinWidth = 110;
            ResultTxt.Margin = new Thickness(5);
            DialogLayout.Build(this, "UnitConverterTitle",
                DialogLayout.Row(DialogLayout.Caption("UnitValue"), ValueTxt, UnitCom),
                DialogLayout.Row(dpiLabel, DPICom),
                DialogLayout.KeyButton("UnitConvert", ConvertBtn_Click),
                ResultTxt);
        }

        private void ConvertBtn_Click(object sender, RoutedEventArgs e)
        {
            double value;
            if (!double.TryParse(ValueTxt.Text, out value))
            {
                MessageBox.Show(FindResource("ErrorFormat") as string);
                return;
            }
            string unit = (string)UnitCom.SelectedItem;
            int printerDPI = UnitChange.PrinterDPI;
            UnitChange.PrinterDPI = (int)DPICom.SelectedItem;
            ResultTxt.Text = UnitChange.OtherstoPixel(value, unit) + " dot\n" + UnitChange.OtherstoMillim(value, unit) + " mm\n"
                + UnitChange.OtherstoCm(value, unit) + " cm\n" + UnitChange.OtherstoInch(value, unit) + " inch";
            UnitChange.PrinterDPI = printerDPI;
        }
    }
}
