/*
 * Lets the user pick the serial settings from fixed lists. Each list opens on the value stored
 * under its Application.Current.Properties key, and OK copies every list's selection back under
 * that same key. The keys used here must therefore match the ones the port-opening code reads. The
 * dialog keeps no state of its own beyond its five lists.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// Edits the serial settings kept in Application.Current.Properties, which RS232Connect opens
    /// the port with. OK writes them back; Cancel leaves them.
    /// </summary>
    class ConnectSettings : Window
    {
        private ComboBox BaudRateCom = new ComboBox();
        private ComboBox DataBitsCom = new ComboBox();
        private ComboBox ParityCom = new ComboBox();
        private ComboBox StopBitsCom = new ComboBox();
        private ComboBox FlowControlCom = new ComboBox();

        public ConnectSettings()
        {
            // the baud rates of the printer's own RS232 setting
            Fill(BaudRateCom, new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 }, "BaudRateSetting");
            Fill(DataBitsCom, new int[] { 7, 8 }, "DataBitsSetting");
            // Every Parity member is offered, from None to Space, and likewise every Handshake
            // member below; stop bits offer only One and Two.
            Fill(ParityCom, Enum.GetValues(typeof(Parity)), "ParitySetting");
            Fill(StopBitsCom, new StopBits[] { StopBits.One, StopBits.Two }, "StopBitsSetting");
            Fill(FlowControlCom, Enum.GetValues(typeof(Handshake)), "FlowContorlSetting");
            DialogLayout.Build(this, "ConnectSettingsTitle",
                DialogLayout.Row(DialogLayout.Caption("SerialBaudRate"), BaudRateCom),
                DialogLayout.Row(DialogLayout.Caption("SerialDataBits"), DataBitsCom),
                DialogLayout.Row(DialogLayout.Caption("SerialParity"), ParityCom),
                DialogLayout.Row(DialogLayout.Caption("SerialStopBits"), StopBitsCom),
                DialogLayout.Row(DialogLayout.Caption("SerialFlowControl"), FlowControlCom),
                DialogLayout.Row(DialogLayout.KeyButton("OK", OKBtn_Click), DialogLayout.KeyButton("Cancel", (sender, e) => Close())));
        }

        //lists the choices and selects the current setting
        private static void Fill(ComboBox comboBox, Array items, string key)
        {
            comboBox.Width = 150;
            comboBox.ItemsSource = items;
            // The stored value is matched by Equals, so a boxed 9600 selects the 9600 entry; a
            // value that is missing from the list or of another type leaves nothing selected.
            comboBox.SelectedItem = Application.Current.Properties[key];
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // A list with nothing selected is stored as null under its key.
            Application.Current.Properties["BaudRateSetting"] = BaudRateCom.SelectedItem;
            Application.Current.Properties["DataBitsSetting"] = DataBitsCom.SelectedItem;
            Application.Current.Properties["ParitySetting"] = ParityCom.SelectedItem;
            Application.Current.Properties["StopBitsSetting"] = StopBitsCom.SelectedItem;
            Application.Current.Properties["FlowContorlSetting"] = FlowControlCom.SelectedItem;
            Close();
        }
    }
}
