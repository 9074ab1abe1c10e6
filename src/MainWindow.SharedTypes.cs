/*
 * Gives the main window shared static settings strings, a combo box item type and private delegate
 * types for UI updates. The delegates only fix signatures: an int code, a message string, a combo
 * box with an index, a text box with text, or an enable flag.
 */
using PirnterUtility.Models;
using PirnterUtility.Tool;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using System.Windows.Threading;
using PirnterUtility.ViewModels;
using System.Runtime.CompilerServices;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Static, so one value is shared by every window instance; each starts as an empty string.
        /// </summary>
        public static string ThemeFile = "";
        public static string UIVisibility = "";
        public static string PrinterConfigExpand = "";

        //ComboboxListItems
        public class FileListItems
        {
            public string ItemName { get; set; }

            /// <summary>
            /// WPF shows a plain object in a ComboBox through ToString, so the list displays
            /// ItemName.
            /// </summary>
            public override string ToString()
            {
                return ItemName;
            }
        }

        private delegate void getPrinterStatusDelegate(int err);
        private delegate void getOptionDeviceDelegate(int deviceCode);
        private delegate void MessageBoxUIUpdateDelegate(String msg);
        private delegate void ReceiveComboboxUIUpdateDelegate(ComboBox comboboxName, int index);
        private delegate void ReceiveMessageUIUpdateDelegate(TextBox txtName, String msg);
        private delegate void EnableOrDisableBtnDelegate(bool isEnable);
    }
}
