/*
 * Tracks which printer settings the user has edited, adjusts dependent controls, and converts
 * settings between the window's controls and printer values. Selection and text handlers on the
 * sensor, RF module and RFID controls set change flags in the shared Config object, and the clear
 * methods reset each group to false. Mapping helpers translate between combo-box positions and
 * numeric codes for code page, emulation type and keyboard country; each setter has a matching
 * getter. SaveGNsettings and LoadGNsettings move a GenricSettings object to and from the form,
 * sending every length through the DPI/unit helpers. Toolbar buttons open modal child windows
 * through windowInitial.
 */
using InTheHand.Net;
using InTheHand.Net.Sockets;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;
using PirnterUtility.Tool;
using PirnterUtility.Models;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Reuse

        #region setSensorLevelVisibility
        /// <summary>
        /// Shows or hides the emit and read level labels and combo boxes for the Ref sensor as one
        /// group. SensorCombobox_SelectionChanged calls it with Visible when AutoRefLevelCom is at
        /// index 0 and with Collapsed otherwise.
        /// </summary>
        private void SetRefSensorLevelVisibility(Visibility visibility)
        {
            ManRefEmitLevelLab.Visibility = visibility;
            ManRefEmitLevelCom.Visibility = visibility;
            ManRefReadLevelLab.Visibility = visibility;
            ManRefReadLevelCom.Visibility = visibility;
        }

        /// <summary>
        /// The See sensor counterpart of SetRefSensorLevelVisibility, driven in the same way by
        /// AutoSeeLevelCom.
        /// </summary>
        private void SetSeeSensorLevelVisibility(Visibility visibility)
        {
            ManSeeEmitLevelLab.Visibility = visibility;
            ManSeeEmitLevelCom.Visibility = visibility;
            ManSeeReadLevelLab.Visibility = visibility;
            ManSeeReadLevelCom.Visibility = visibility;
        }
        #endregion

        #region Setting
        private void SensorCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Dispatches on the sender's XAML Name, so one handler serves several combo boxes. A
            // name missing from the cases sets no flag, but the margin logic below still runs.
            switch (((ComboBox)sender).Name)
            {
                case "AutoRefLevelCom":
                    Config.isAutoRefLevelChanged = true;
                    // Index 0 of the auto-level combo is the choice that shows the manual
                    // emit/read level controls; any other index collapses them.
                    if (AutoRefLevelCom.SelectedIndex == 0)
                        SetRefSensorLevelVisibility(Visibility.Visible);
                    else
                        SetRefSensorLevelVisibility(Visibility.Collapsed);
                    break;
                case "AutoSeeLevelCom":
                    Config.isAutoSeeLevelChanged = true;
                    if(AutoSeeLevelCom.SelectedIndex == 0)
                        SetSeeSensorLevelVisibility(Visibility.Visible);
                    else
                        SetSeeSensorLevelVisibility(Visibility.Collapsed);
                    break;
                case "ManRefEmitLevelCom":
                    Config.isManRefEmitLevelChanged = true;
                    break;
                case "ManSeeEmitLevelCom":
                    Config.isManSeeEmitLevelChanged = true;
                    break;
                case "ManRefReadLevelCom":
                    Config.isManRefReadLevelChanged = true;
                    break;
                case "ManSeeReadLevelCom":
                    Config.isManSeeReadLevelChanged = true;
                    break;
                case "RibbonSilverTailCom":
                    Config.isRibbonSilverTailChanged = true;
                    break;
            }
            // Both margins go back to the base value first, so a combo at index 0 always ends with
            // a left margin of 0, whatever margin it had before.
            AutoSeeLevelCom.Margin = new Thickness(0, 5, 0, 5);
            AutoRefLevelCom.Margin = new Thickness(0, 5, 0, 5);

            // At language index 2 the left margin for a combo not at index 0 is 11; at every other
            // language index it is 54. Example: language index 0 with AutoSeeLevelCom at index 1
            // gives AutoSeeLevelCom the margin (54, 5, 0, 5).
            if (language.SelectedIndex != 2)
            {
                if (AutoSeeLevelCom.SelectedIndex != 0)
                {
                    AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }

                if (AutoRefLevelCom.SelectedIndex != 0)
                {
                    AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }
            }
            else {
                if (AutoSeeLevelCom.SelectedIndex != 0)
                {
                    AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }

                if (AutoRefLevelCom.SelectedIndex != 0)
                {
                    AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
            }
        }

        /// <summary>
        /// Empty the sensor flag
        /// </summary>
        private void clearSensorFlag()
        {
            // Resets every flag that SensorCombobox_SelectionChanged can set, including the ribbon
            // silver tail flag.
            Config.isAutoRefLevelChanged = false;
            Config.isAutoSeeLevelChanged = false;
            Config.isManRefEmitLevelChanged = false;
            Config.isManSeeEmitLevelChanged = false;
            Config.isManRefReadLevelChanged = false;
            Config.isManSeeReadLevelChanged = false;
            Config.isRibbonSilverTailChanged = false;
        }

        #endregion
        #region RFIDInformation

        private void RFMTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Maps each RF module text box, by its Name, to its own Config flag. The flag is set
            // on any text change, including a change back to the first value.
            switch (((TextBox)sender).Name)
            {
                case "ModuleTypeTxt":
                    Config.isModuleTypeTxtChanged = true;
                    break;
                case "ModuleProtocolTxt":
                    Config.isModuleProtocolTxtChanged = true;
                    break;
                case "ModuleVersionTxt":
                    Config.isModuleVersionTxtChanged = true;
                    break;
                case "ModuleNumberTxt":
                    Config.isModuleNumberTxtChanged = true;
                    break;
            }
        }

        private void RFMCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the output power and regulations combos set a flag here; other senders leave
            // Config as it is.
            switch (((ComboBox)sender).Name)
            {
                case "RFOutputPowerCom":
                    Config.isRFOutputPowerComChanged = true;
                    break;
                case "RFRegulationsCom":
                    Config.isRFRegulationsComChanged = true;
                    break;
            }
        }

        /// <summary>
        /// Empty the RFM flag
        /// </summary>
        private void clearRFMFlag()
        {
            // Resets the four text-box flags and the two combo flags that the RFM handlers above
            // set.
            Config.isModuleTypeTxtChanged = false;
            Config.isModuleProtocolTxtChanged = false;
            Config.isModuleVersionTxtChanged = false;
            Config.isModuleNumberTxtChanged = false;
            Config.isRFOutputPowerComChanged = false;
            Config.isRFRegulationsComChanged = false;
        }

        private void RFIDTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Marks the RFID numeric fields as edited when their text changes. The same flags are
            // reset by clearRFIDFlag.
            switch (((TextBox)sender).Name)
            {
                case "PositionTagTxt":
                    Config.isPositionTagChanged = true;
                    break;
                case "LengthOfVoidPrintoutTxt":
                    Config.isLengthOfVoidPrintoutChanged = true;
                    break;
                case "NumOfValidLabelTxt":
                    Config.isNumOfValidLabelChanged = true;
                    break;
                case "NumOfVoidLabelTxt":
                    Config.isNumOfVoidLabelChanged = true;
                    break;
            }
        }

        private void RFIDCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Matches each RFID combo box by Name to its change flag. The default case ignores any
            // other sender.
            switch (((ComboBox)sender).Name)
            {
                case "TagTypeCom":
                    Config.isTagTypeComChanged = true;
                    break;
                case "AdaptiveAntennaCom":
                    Config.isAdaptiveAntennaComChanged = true;
                    break;
                case "WriteRetriesCom":
                    Config.isWriteRetriesComChanged = true;
                    break;
                case "TryEncodingLabelsCom":
                    Config.isTryEncodingLabelsComChanged = true;
                    break;
                case "VoidPrintSpeedCom":
                    Config.isVoidPrintSpeedComChanged = true;
                    break;
                case "ErrorHandlingCom":
                    Config.isErrorHandlingComChanged = true;
                    break;
                case "ReadWriteAfterCutCom":
                    Config.isReadWriteAfterCutComChanged = true;
                    break;
                case "RfidCalibrateModeCom":
                    Config.isRfidCalibrateModeComChanged = true;
                    break;
                case "ShiftRWPositionCom":
                    Config.isShiftRWPositionComChanged = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty the RFID flag
        /// </summary>
        private void clearRFIDFlag()
        {
            // Resets every flag that RFIDTextbox_TextChanged and RFIDCombobox_SelectionChanged can
            // set.
            Config.isTagTypeComChanged = false;
            Config.isAdaptiveAntennaComChanged = false;
            Config.isPositionTagChanged = false;
            Config.isWriteRetriesComChanged = false;
            Config.isTryEncodingLabelsComChanged = false;
            Config.isVoidPrintSpeedComChanged = false;
            Config.isLengthOfVoidPrintoutChanged = false;
            Config.isErrorHandlingComChanged = false;
            Config.isReadWriteAfterCutComChanged = false;
            Config.isRfidCalibrateModeComChanged = false;
            Config.isPositionTagChanged = false;
            Config.isLengthOfVoidPrintoutChanged = false;
            Config.isNumOfValidLabelChanged = false;
            Config.isNumOfVoidLabelChanged = false;
            Config.isShiftRWPositionComChanged = false;
        }
        #endregion
        #region GS

        /// <summary>
        /// Rewrites each length label as its localized resource text followed by the unit in
        /// parentheses. For example, type "mm" turns the LabelWidth text into that text plus
        /// "(mm)".
        /// </summary>
        private void setLabelUnitType(String type)
        {
            // FindResource throws when a key is not found. "as string" gives null for a resource
            // that is not a string, and concatenating null adds no text.
            LabelWidthLab.Content = (this.FindResource("LabelWidth") as string) + "(" + type + ")";
            LabelHeightLab.Content = (this.FindResource("LabelHeight") as string) + "(" + type + ")";
            LayoutHeightLab.Content = (this.FindResource("LayoutHeight") as string) + "(" + type + ")";
            GapDistanceLab.Content = (this.FindResource("GapDistance") as string) + "(" + type + ")";
            GapOffsetLab.Content = (this.FindResource("GapOffset") as string) + "(" + type + ")";
            BLineThicknessLab.Content = (this.FindResource("BLineThickness") as string) + "(" + type + ")";
            BLineFeedLenLab.Content = (this.FindResource("BLineFeedLen") as string) + "(" + type + ")";
            ContinueOffsetLab.Content = (this.FindResource("ContinueOffset") as string) + "(" + type + ")";
            ReferenceXLab.Content = (this.FindResource("ReferenceX") as string) + "(" + type + ")";
            ReferenceYLab.Content = (this.FindResource("ReferenceY") as string) + "(" + type + ")";
            FeedOffsetLab.Content = (this.FindResource("FeedOffset") as string) + "(" + type + ")";
            PositionTagLab.Content = (this.FindResource("Read/WritePositionOfTheTag(FromTheLabelTop)") as string) + "(" + type + ")";
            LengthOfVoidPrintoutLab.Content = (this.FindResource("LengthOfVoidPrintout") as string) + "(" + type + ")";
            ReserveBlankLenLab.Content = (this.FindResource("ReserveBlankLen") as string) + "(" + type + ")";
        }
        #endregion
        #region Net

        private void NetIPModeCome_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 of the IP mode combo shows the IP, gateway and mask fields and their labels;
            // any other index collapses all six.
            if (NetIPModeCome.SelectedIndex == 0)
            {
                NetIPTxt.Visibility = Visibility.Visible;
                NetGatewayTxt.Visibility = Visibility.Visible;
                NetMaskTxt.Visibility = Visibility.Visible;
                NetIPLabel.Visibility = Visibility.Visible;
                NetGatewayLabel.Visibility = Visibility.Visible;
                NetMaskLabel.Visibility = Visibility.Visible;
            }
            else
            {
                NetIPTxt.Visibility = Visibility.Collapsed;
                NetGatewayTxt.Visibility = Visibility.Collapsed;
                NetMaskTxt.Visibility = Visibility.Collapsed;
                NetIPLabel.Visibility = Visibility.Collapsed;
                NetGatewayLabel.Visibility = Visibility.Collapsed;
                NetMaskLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns true when any required network field is empty. It checks TextBox controls placed
        /// directly in the left Ethernet panel and IPAddrBox controls wrapped in a Border in the
        /// right panel. With no such controls, or none empty, it returns false.
        /// </summary>
        private Boolean CheckNetSettingTextBoxEmpty() {

            Boolean result = false;
            foreach (UIElement element in EthernetPanelLeft.Children)
            {
                // Matches by the runtime type's full name, so any type whose name contains
                // "TextBox" is checked.
                if (element.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)element).Text == "")
                    {
                        result = true;
                        // The break only leaves the left-panel loop. The right panel is still
                        // scanned, but result cannot go back to false.
                        break;
                    }
                }
            }

            foreach (UIElement element in EthernetPanelRight.Children)
            {
                if (element.GetType().ToString().Contains("Border"))
                {
                    Border borderElement = (Border)element;
                    // The Border's child is cast to TextBox, so an IPAddrBox child is read through
                    // TextBox.Text.
                    if (borderElement.Child.GetType().ToString().Contains("IPAddrBox"))
                    {
                        if (((TextBox)borderElement.Child).Text == "")
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }


        #endregion

        #region getLanguage

        /// <summary>
        /// Prepares a child window and shows it modally, centered on screen and owned by the main
        /// window, with the dictionary for the current language.
        /// </summary>
        private void windowInitial(Window window) {

            // CenterScreen places the child window in the middle of the screen, not over its
            // owner.
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.Owner = this;
            // The theme's window look: its implicit style reaches the Window type alone
            window.SetResourceReference(StyleProperty, typeof(Window));

            // The dictionary file is named from the current CurrentLanguage value, and the URI text ends
            // with a trailing space before the closing quote.
            ResourceDictionary langRd = Application.LoadComponent(new Uri(@"Language\" + CurrentLanguage + ".xaml ", UriKind.Relative)) as ResourceDictionary;
            int countRD = window.Resources.MergedDictionaries.Count;

            // This keeps merged dictionary 0 and drops the rest, from the end, before the language
            // dictionary is added.
            if (countRD > 0)
            {
                for (int i = countRD - 1; i >= 1; i--)
                {
                    window.Resources.MergedDictionaries.RemoveAt(i);
                }
            }

            // In WPF the merged dictionary added last wins when keys repeat, so the language
            // strings override any matching keys in dictionary 0.
            window.Resources.MergedDictionaries.Add(langRd);

            // ShowDialog blocks until the child window closes. Code that callers place after
            // windowInitial, such as the ConnectType_SelectionChanged calls, therefore runs only
            // after the dialog is dismissed.
            window.ShowDialog();
        }

        #endregion

        #region AnalyticFunction

        /// <summary>
        /// Switches the code page list between the 8-bit and 7-bit dictionaries. The list shows
        /// only the dictionary values, so a code page is known by its position, which setCodePage
        /// and getCodePage turn back into a key with ElementAt.
        /// </summary>
        private void CharBitCom_Selected(object sender, RoutedEventArgs e)
        {
            switch (CharBitCom.SelectedIndex)
            {
                case 0:
                    CodePageCom.ItemsSource = ListItems.get8BitsList().Values;
                    break;
                case 1:
                    CodePageCom.ItemsSource = ListItems.get7BitsList().Values;
                    break;
            }

            // After a source swap no item may be selected, so the first code page is chosen to
            // keep getCodePage from indexing with -1.
            if (CodePageCom.SelectedIndex == -1)
            {
                CodePageCom.SelectedIndex = 0;
            }
        }

        private void AutoEmulateCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 means automatic emulation is on. The type combo is then enabled with index 1
            // as its default. Otherwise it is disabled and emptied with index -1, which
            // getEmulationType also reads as 0 through the auto check.
            if (AutoEmulateCom.SelectedIndex == 0)
            {
                EmulationTypeCom.IsEnabled = true;
                EmulationTypeCom.SelectedIndex = 1;
            }
            else
            {
                EmulationTypeCom.IsEnabled = false;
                EmulationTypeCom.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Selects the code page whose dictionary key equals code. It searches the same dictionary
        /// CharBitCom_Selected uses as the list source, so the key's position is also the combo
        /// index.
        /// </summary>
        private void setCodePage(int code)
        {
            Dictionary<Int32, String> listItems=new Dictionary<Int32, String>();
            // setType first holds the bit mode and is then reused inside the loop to hold each
            // key.
            int setType = CharBitCom.SelectedIndex;

            // When CharBitCom is at neither 0 nor 1, the empty dictionary is kept, the loop does
            // not run and the selection is unchanged.
            switch (setType)
            {
                case 0:
                    listItems = ListItems.get8BitsList();
                    break;
                case 1:
                    listItems = ListItems.get7BitsList();
                    break;
            }

            // Example: if code equals the third key in enumeration order, i reaches 2 and
            // CodePageCom.SelectedIndex becomes 2. A code with no matching key leaves the
            // selection unchanged.
            for (int i = 0; i < listItems.Keys.Count; i++)
            {
                setType = listItems.Keys.ElementAt(i);
                if (setType.Equals(code))
                {
                    CodePageCom.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Turns a single-bit emulation value into a combo position, but only while automatic
        /// emulation is on. Otherwise, or for a value not listed, the selection is left unchanged.
        /// </summary>
        private void setEmulationType(int type)
        {
            if (AutoEmulateCom.SelectedIndex == 0)
            {
                switch (type)
                {
                    case 1:
                        EmulationTypeCom.SelectedIndex = 0;
                        break;
                    case 2:
                        EmulationTypeCom.SelectedIndex = 1;
                        break;
                    case 4:
                        EmulationTypeCom.SelectedIndex = 2;
                        break;
                    case 64:
                        EmulationTypeCom.SelectedIndex = 3;
                        break;
                    case 1024:
                        EmulationTypeCom.SelectedIndex = 4;
                        break;
                    // Nine values share position 5. getEmulationType turns position 5 back into
                    // 8192, so loading 16 and then saving yields 8192.
                    case 8:
                    case 16:
                    case 32:
                    case 128:
                    case 256:
                    case 512:
                    case 2048:
                    case 4096:
                    case 8192:
                        EmulationTypeCom.SelectedIndex = 5;
                        break;

                }

            }
        }

        /// <summary>
        /// Turns a keyboard country code into its KBDLanCom position. The table must stay in step
        /// with getKBDCountry. A code not listed leaves the selection unchanged.
        /// </summary>
        private void setKBDCountry(int countryCode)
        {
            switch (countryCode)
            {
                case 1:
                    KBDLanCom.SelectedIndex = 0;//US
                    break;
                case 2:
                    KBDLanCom.SelectedIndex = 1;//UK
                    break;
                case 3:
                    KBDLanCom.SelectedIndex = 2;//Belgium
                    break;
                case 31://Slovakia
                    KBDLanCom.SelectedIndex = 3;
                    break;
                case 32://Poland
                    KBDLanCom.SelectedIndex = 4;
                    break;
                case 33://France
                    KBDLanCom.SelectedIndex = 5;
                    break;
                case 34://Spain
                    KBDLanCom.SelectedIndex = 6;
                    break;
                case 36://Greece
                    KBDLanCom.SelectedIndex = 7;
                    break;
                case 38://Italy
                    KBDLanCom.SelectedIndex = 8;
                    break;
                case 39://Norway
                    KBDLanCom.SelectedIndex = 9;
                    break;
                case 41://Switzerland
                    KBDLanCom.SelectedIndex = 10;
                    break;
                case 42://Czeck
                    KBDLanCom.SelectedIndex = 11;
                    break;
                case 44://Denmark
                    KBDLanCom.SelectedIndex = 12;
                    break;
                case 45://Sweden
                    KBDLanCom.SelectedIndex = 13;
                    break;
                case 46://Germany
                    KBDLanCom.SelectedIndex = 14;
                    break;
                case 47://BrazilIE120
                    KBDLanCom.SelectedIndex = 15;
                    break;
                case 48://Hungary
                    KBDLanCom.SelectedIndex = 16;
                    break;
                case 49://Netherlands
                    KBDLanCom.SelectedIndex = 17;
                    break;
                case 55:
                    KBDLanCom.SelectedIndex = 18;
                    break;
                case 61:
                    KBDLanCom.SelectedIndex = 19;
                    break;
                case 351:
                    KBDLanCom.SelectedIndex = 20;//Portugal
                    break;
                case 358:
                    KBDLanCom.SelectedIndex = 21;//Finland
                    break;
            }
        }

        /// <summary>
        /// Inverse of setEmulationType: it returns the bit value for the selected type, or 0 when
        /// automatic emulation is off or no type is selected.
        /// </summary>
        private int getEmulationType()
        {
            int result = 0;
            if (AutoEmulateCom.SelectedIndex == 0)
            {
                switch (EmulationTypeCom.SelectedIndex)
                {
                    case 0:
                        result = 1;
                        break;
                    case 1:
                        result = 2;
                        break;
                    case 2:
                        result = 4;
                        break;
                    case 3:
                        result = 64;
                        break;
                    case 4:
                        result = 1024;
                        break;
                    case 5:
                        result = 8192;
                        break;

                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Inverse of setKBDCountry, with the same position-to-code table. Example: position 14
        /// returns 46, and setKBDCountry(46) selects position 14 again. Any position outside 0–21,
        /// such as -1, returns 0.
        /// </summary>
        private int getKBDCountry()
        {
            int result = 0;

            switch (KBDLanCom.SelectedIndex)
            {
                case 0:
                    result = 1;//US
                    break;
                case 1:
                    result = 2;//UK
                    break;
                case 2:
                    result = 3;//Belgium
                    break;
                case 3://Slovakia
                    result = 31;
                    break;
                case 4://Poland
                    result = 32;
                    break;
                case 5://France
                    result = 33;
                    break;
                case 6://Spain
                    result = 34;
                    break;
                case 7://Greece
                    result = 36;
                    break;
                case 8://Italy
                    result = 38;
                    break;
                case 9://Norway
                    result = 39;
                    break;
                case 10://Switzerland
                    result = 41;
                    break;
                case 11://Czeck
                    result = 42;
                    break;
                case 12://Denmark
                    result = 44;
                    break;
                case 13://Sweden
                    result = 45;
                    break;
                case 14://Germany
                    result = 46;
                    break;
                case 15://BrazilIE
                    result = 47;
                    break;
                case 16://Hungary
                    result = 48;
                    break;
                case 17://Netherlands
                    result = 49;
                    break;
                case 18:
                    result = 55;
                    break;
                case 19:
                    result = 61;
                    break;
                case 20:
                    result = 351;//Portugal
                    break;
                case 21:
                    result = 358;//Finland
                    break;

            }
            return result;
        }

        /// <summary>
        /// Returns the code page key at the combo's selected position. ElementAt throws when the
        /// position is -1 or past the end, which includes an empty dictionary when CharBitCom is at
        /// neither 0 nor 1.
        /// </summary>
        private int getCodePage()
        {
            Dictionary<Int32, String> listItems=new Dictionary<Int32, String>();

            switch (CharBitCom.SelectedIndex)
            {
                case 0:
                    listItems = ListItems.get8BitsList();
                    break;
                case 1:
                    listItems = ListItems.get7BitsList();
                    break;
            }
            return listItems.Keys.ElementAt(CodePageCom.SelectedIndex);
        }

        private void DiskCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the chosen disk position in the window's diskSelection field for use outside
            // this handler.
            diskSelection = DiskCom.SelectedIndex;
        }

        #endregion

        #region SaveSetting

        /// <summary>
        /// Builds a GenricSettings from the form. Lengths are parsed as doubles and passed through
        /// ChkDPIandChangeUnitToPixel; most other settings are stored as combo positions.
        /// </summary>
        private GenricSettings SaveGNsettings()
        {
            GenricSettings result = new GenricSettings();

            // Double.Parse throws FormatException on empty or non-numeric text, so one bad field
            // stops the whole save.
            result.FeedOffset = ChkDPIandChangeUnitToPixel(Double.Parse(FeedOffsetBox.Text));
            result.Speed = SpeedCom.SelectedIndex;
            result.Density = DensityCom.SelectedIndex;
            result.ThermalMode = ThermalModeCom.SelectedIndex;
            result.LabelType = LabelTypeCom.SelectedIndex;
            result.LabelWidth = ChkDPIandChangeUnitToPixel(Double.Parse(LabelWidthTxt.Text));
            // LabelHeightTxt is saved as CalibrateLabelLen, and LayoutHeightTxt below is saved as
            // LabelHeight. LoadGNsettings reverses this pairing.
            result.CalibrateLabelLen = ChkDPIandChangeUnitToPixel(Double.Parse(LabelHeightTxt.Text));
            result.LabelHeight = ChkDPIandChangeUnitToPixel(Double.Parse(LayoutHeightTxt.Text));
            result.GapDistance = ChkDPIandChangeUnitToPixel(Double.Parse(GapDistanceTxt.Text));
            result.GapOffset = ChkDPIandChangeUnitToPixel(Double.Parse(GapOffsetTxt.Text));
            result.BLineThickness = ChkDPIandChangeUnitToPixel(Double.Parse(BLineThicknessTxt.Text));
            result.BLineFeedLen = ChkDPIandChangeUnitToPixel(Double.Parse(BLineFeedLenTxt.Text));
            result.ContinueOffset = ChkDPIandChangeUnitToPixel(Double.Parse(ContinueOffsetTxt.Text));
            result.Direction = DirectionCom.SelectedIndex;
            result.Mirror = MirrorCom.SelectedIndex;
            result.ReferenceX = ChkDPIandChangeUnitToPixel(Double.Parse(ReferenceXTxt.Text));
            result.ReferenceY = ChkDPIandChangeUnitToPixel(Double.Parse(ReferenceYTxt.Text));
            result.DrawReverse = DrawReverseCom.SelectedIndex;
            //Because Print Action need >= 1 value
            if (PostPrintActionCom.SelectedIndex == 4)
            {
                // Only position 4 is shifted, so the stored value 4 is never produced. Example:
                // position 3 saves 3, and position 4 saves 5.
                result.PostPrintAction = PostPrintActionCom.SelectedIndex + 1;
            }
            else
            {
                result.PostPrintAction = PostPrintActionCom.SelectedIndex;
            }
            result.OnDemandCom = OnDemandCom.SelectedIndex;
            // Int32.Parse throws on empty, decimal or out-of-range text.
            result.CutNumber = Int32.Parse(CutNumberTxt.Text);
            result.CutAction = CutActionCom.SelectedIndex;
            result.CutMode = CutModeCom.SelectedIndex;
            result.BackAfterCut = BackAfterCut.SelectedIndex;
            result.SensorType = TypeCom.SelectedIndex;
            result.CoverClose = CoverCloseAutoFeedCom.SelectedIndex;
            result.ReverseSensor = ReverseSensorCom.SelectedIndex;
            try
            {
                // If reading the index throws, the error is written to the console and RemoveBlank
                // keeps the value new GenricSettings() gave it.
                result.RemoveBlank = RemoveBlankCom.SelectedIndex;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            result.ReserveBlankLen = ChkDPIandChangeUnitToPixel(Double.Parse(ReserveBlankLenTxt.Text));
            return result;
        }

        /// <summary>
        /// Fills the form from a GenricSettings. Lengths are converted back with
        /// ChkDPIandChangePixelToUnit, and the indexes are applied directly to the combo boxes.
        /// </summary>
        private void LoadGNsettings(GenricSettings GNSetting)
        {
            FeedOffsetBox.Text = ChkDPIandChangePixelToUnit(GNSetting.FeedOffset);
            SpeedCom.SelectedIndex = GNSetting.Speed;
            DensityCom.SelectedIndex = GNSetting.Density;
            ThermalModeCom.SelectedIndex = GNSetting.ThermalMode;
            LabelTypeCom.SelectedIndex = GNSetting.LabelType;
            LabelWidthTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.LabelWidth);
            //If  calibrate is 0 then use label height, else used calibrate label height
            if(Regex.IsMatch(GNSetting.CalibrateLabelLen.ToString(), "^[0-9]+$") && GNSetting.CalibrateLabelLen != 0)
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.CalibrateLabelLen);
            }
            else
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.LabelHeight);
            }
            // The layout height field always comes from LabelHeight, even when the label height
            // field shows the calibrated length.
            LayoutHeightTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.LabelHeight);
            GapDistanceTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.GapDistance);
            GapOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.GapOffset);
            BLineThicknessTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.BLineThickness);
            BLineFeedLenTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.BLineFeedLen);
            ContinueOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.ContinueOffset);
            DirectionCom.SelectedIndex = GNSetting.Direction;
            MirrorCom.SelectedIndex = GNSetting.Mirror;
            ReferenceXTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.ReferenceX);
            ReferenceYTxt.Text = ChkDPIandChangePixelToUnit(GNSetting.ReferenceY);
            DrawReverseCom.SelectedIndex = GNSetting.DrawReverse;

            //Because Print Action need >= 1 value
            if (GNSetting.PostPrintAction == 5)
            {
                PostPrintActionCom.SelectedIndex = GNSetting.PostPrintAction - 1;
            }
            else
            {
                PostPrintActionCom.SelectedIndex = GNSetting.PostPrintAction;
            }

            OnDemandCom.SelectedIndex = GNSetting.OnDemandCom;
            // Convert.ToString gives digit text that Int32.Parse in SaveGNsettings reads back.
            CutNumberTxt.Text = Convert.ToString(GNSetting.CutNumber);
            CutActionCom.SelectedIndex = GNSetting.CutAction;
            CutModeCom.SelectedIndex = GNSetting.CutMode;
            BackAfterCut.SelectedIndex = GNSetting.BackAfterCut;
            TypeCom.SelectedIndex = GNSetting.SensorType;
            CoverCloseAutoFeedCom.SelectedIndex = GNSetting.CoverClose;
            ReverseSensorCom.SelectedIndex = GNSetting.ReverseSensor;
            RemoveBlankCom.SelectedIndex = GNSetting.RemoveBlank;
            ReserveBlankLenTxt.Text=ChkDPIandChangePixelToUnit(GNSetting.ReserveBlankLen);
        }

        #endregion
        #endregion

        #region Event
        /// <summary>
        /// Fills the about dialog's brand text from resources. The flags are checked in order, and
        /// only the first true one applies; Release sets only the version text. When no flag is
        /// set, the dialog keeps its own text.
        /// </summary>
        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            about_widow about = new about_widow();
            if (IsIxvenor){
                about.CopyrightTopName.Text= this.FindResource("CopyrightTopIxvenor") as string;
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonIxvenor") as string;
            }
            else if (IsRelease)
            {
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonRelease") as string;
            }
            else if (IsNoBrand)
            {
                about.CopyrightTopName.Text = this.FindResource("CopyrightTopNoBrand") as string;
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonNoBrand") as string;
            }
            // Shown modally, so this handler returns only after the about window closes.
            windowInitial(about);

        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing the main window runs its usual Closing and Closed handling.
            Close();
        }

        /// <summary>
        /// Opens the Wi-Fi search dialog, then re-runs the connection-type handler with this button
        /// as sender.
        /// </summary>
        private void ScanDeviceBtn_Click(object sender, RoutedEventArgs e)
        {
            WifiSearch win = new WifiSearch();
            windowInitial(win);
            // Runs only after the search window closes, because windowInitial shows it with
            // ShowDialog.
            ConnectType_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Opens the connection settings dialog modally through windowInitial.
        /// </summary>
        private void ConnectSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            ConnectSettings win = new ConnectSettings();
            windowInitial(win);
        }

        /// <summary>
        /// Opens the unit converter dialog modally through windowInitial.
        /// </summary>
        private void UnitChageToolBtn_Click(object sender, RoutedEventArgs e)
        {
            UnitConverter win = new UnitConverter();
            windowInitial(win);
        }

        /// <summary>
        /// Opens the UDP search dialog, then re-runs the connection-type handler in the same way as
        /// ScanDeviceBtn_Click.
        /// </summary>
        private void ScanEthernetBtn_Click(object sender, RoutedEventArgs e)
        {
            UDPSearch win = new UDPSearch();
            windowInitial(win);
            ConnectType_SelectionChanged(sender, e);
        }

        /// <summary>
        /// This and the three handlers below all call sendPICMD with no arguments, so every one of
        /// these buttons sends the same command.
        /// </summary>
        private void UpdatePIButton_Click(object sender, RoutedEventArgs e)
        {
            sendPICMD();
        }

        private void UpdatePI_W_Click(object sender, RoutedEventArgs e)
        {
            sendPICMD();
        }

        private void UpdatePI_B_Click(object sender, RoutedEventArgs e)
        {
            sendPICMD();
        }

        private void UpdatePI_E_Click(object sender, RoutedEventArgs e)
        {
            sendPICMD();
        }
        #endregion
    }
}
