/*
 * Turns the two flag strings MainWindow keeps into check boxes and back again. Each character
 * becomes one box, checked when it is '1', and OK rebuilds both strings box by box, so their
 * length does not change here. Visibility flags take their captions from UIKeys by their own index
 * and expander flags by their index plus one; a flag with no caption shows its index. The boxes
 * sit in a scrolling area above a fixed button row.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PirnterUtility;

namespace PrinterUtility
{
    /// <summary>
    /// Chooses which panels the main window shows (MainWindow.UIVisibility, one '0'/'1' flag each)
    /// and which printer configuration expanders are open (MainWindow.PrinterConfigExpand). OK
    /// writes both back; Cancel leaves them and sets IsCancel.
    /// </summary>
    class CustomizedUI : Window
    {
        /// <summary>
        /// Cancel sets this true and OK sets it false; it is static, so it can still be read after
        /// the dialog has closed.
        /// </summary>
        public static bool IsCancel;

        // Caption keys of the UIVisibility flags AllUISetVisibility reads; other flags show their number.
        private static readonly Dictionary<int, string> UIKeys = new Dictionary<int, string>
        {
            { 0, "UIPrinterConfigTab" }, { 1, "UIPrinterSetupExpander" }, { 2, "UISystemSettingExpander" },
            { 3, "UISensorSetupExpander" }, { 4, "UIRFIDModuleSetupExpander" }, { 5, "UIRFIDSetupExpander" },
            { 6, "UIReadRFIDSetupExpander" }, { 7, "UIWifiModuleSettingExpander" }, { 8, "UIBluetoothSetupExpander" },
            { 9, "UIRS232SetupExpander" }, { 10, "UIEthernetSetupExpander" }, { 11, "UISettingFileExpander" },
            { 30, "UIPrinterFunctionTab" }, { 31, "UIFactoryDefault" }, { 32, "UIPrintTestPage" }, { 33, "UIRTC" },
            { 34, "UICut" }, { 35, "UIQueryBas" }, { 36, "UIEnableMStorage" }, { 37, "UIDisk" }, { 38, "UIBuzzer" },
            { 39, "UIWifiModuleBrand" }, { 40, "UIRFIDModuleBrand" }, { 41, "UICutter" }, { 42, "UIRewinder" },
            { 43, "UITagIDSettings" }, { 44, "UIAutoCalibration" }, { 45, "UILabelAutoCalibration" }, { 46, "UIWifiFreq" },
            { 60, "UICommandToolTab" }, { 61, "UISendCommandExpander" }, { 62, "UISendFileExpander" },
            { 70, "UIFileManagerTab" }, { 71, "UIReadListExpander" }, { 72, "UILoadListExpander" },
            { 80, "UIRFIDTestTab" }, { 81, "UIUHFGen2TestExpander" }, { 82, "UIUHFGJBTestExpander" },
            { 90, "UIGPIOSettingTab" }, { 91, "UIGPIOTestExpander" }
        };

        private CheckBox[] uiBoxes;
        private CheckBox[] expandBoxes;

        public CustomizedUI()
        {
            SetResourceReference(TitleProperty, "CustomizedUITitle");
            Width = 720;
            Height = 600;
            WrapPanel uiPanel = new WrapPanel();
            WrapPanel expandPanel = new WrapPanel();
            // Expander flag n is UIVisibility flag n + 1 (see PrinterConfigExpanderSetIsExpand).
            uiBoxes = AddBoxes(uiPanel, MainWindow.UIVisibility, 0, 100);
            // Only the first 11 expander flags get names: flag 0 takes UIKeys[1]
            // (UIPrinterSetupExpander), flag 10 takes UIKeys[11] (UISettingFileExpander), and flag
            // 11 onward show their number.
            expandBoxes = AddBoxes(expandPanel, MainWindow.PrinterConfigExpand, 1, 11);
            StackPanel flagsPanel = new StackPanel();
            flagsPanel.Children.Add(DialogLayout.Caption("CustomizedUIShown"));
            flagsPanel.Children.Add(uiPanel);
            flagsPanel.Children.Add(DialogLayout.Caption("CustomizedUIExpanded"));
            flagsPanel.Children.Add(expandPanel);

            // the buttons stay at the bottom while the flags scroll
            StackPanel buttonPanel = DialogLayout.Row(DialogLayout.KeyButton("OK", OKButton_Click), DialogLayout.KeyButton("Cancel", CancelButton_Click));
            buttonPanel.HorizontalAlignment = HorizontalAlignment.Right;
            // The docked row is added before the ScrollViewer because a DockPanel lets its last
            // child fill the remaining space; in the other order the flags would not get that
            // space.
            DockPanel.SetDock(buttonPanel, Dock.Bottom);
            DockPanel root = new DockPanel();
            root.Children.Add(buttonPanel);
            root.Children.Add(new ScrollViewer { Content = flagsPanel });
            Content = root;
        }

        // One check box per flag, checked for '1'; flag n takes its caption from UIKeys[n + keyOffset] while n < named.
        private static CheckBox[] AddBoxes(Panel panel, string flags, int keyOffset, int named)
        {
            CheckBox[] boxes = new CheckBox[flags.Length];
            for (int n = 0; n < flags.Length; n++)
            {
                boxes[n] = new CheckBox { IsChecked = flags[n] == '1', Width = 220, Margin = new Thickness(5) };
                string key;
                // Both tests are needed, because an index under the limit may still have no entry,
                // as with visibility flags 12 to 29.
                if (n < named && UIKeys.TryGetValue(n + keyOffset, out key))
                    boxes[n].SetResourceReference(ContentProperty, key);
                else
                    boxes[n].Content = n.ToString();
                panel.Children.Add(boxes[n]);
            }
            return boxes;
        }

        private static string ReadBoxes(CheckBox[] boxes)
        {
            StringBuilder flags = new StringBuilder();
            foreach (CheckBox box in boxes)
                flags.Append(box.IsChecked == true ? '1' : '0');
            return flags.ToString();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.UIVisibility = ReadBoxes(uiBoxes);
            MainWindow.PrinterConfigExpand = ReadBoxes(expandBoxes);
            IsCancel = false;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            Close();
        }
    }
}
