/*
 * Validates and corrects printer-setting text boxes when they lose focus, records which drop-down
 * settings the user changed, and switches the Wi-Fi panel between its two layouts. Lost focus
 * calls checkIfExceedLimit. It converts most numeric entries to pixels with
 * UnitChange.OtherstoPixel, tests them against per-field ranges, and on failure shows a localized
 * message from the window resources and writes a default back into the box. Selection changes set
 * flags on the static Config class, and clearGNFlag lowers them again, so the flags carry state
 * between those two points. The Wi-Fi and IP-mode handlers share IPAddrBoxIsEnabled and
 * WifiColumnVisibility to show, hide, enable and recolour the address fields.
 * CheckSensorComboBoxEmpty reports whether any required sensor or ribbon drop-down has no
 * selection.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using PirnterUtility.Tool;
using System;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs the range and format check for whichever text box lost focus, passing the window's
        /// unitType so numeric values are converted with the unit currently in use.
        /// </summary>
        private void LimitChk_LostFocus(object sender, RoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException if this handler is ever attached to
            // something other than a TextBox.
            TextBox txt = (TextBox)sender;
            checkIfExceedLimit(txt, unitType);
        }
        /// <summary>
        /// Picks a Config flag by the combo box's Name, so renaming a control in XAML silently
        /// stops its flag from being set; names not listed change nothing. In WPF a selection made
        /// from code also raises this event, so programmatic loading marks the flag as well. A flag
        /// stays true until clearGNFlag resets it.
        /// </summary>
        private void GNCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).Name)
            {
                case "SpeedCom":
                    Config.isSpeedChanged = true;
                    break;
                case "DensityCom":
                    Config.isDensityChanged = true;
                    break;
                case "ThermalModeCom":
                    Config.isThermalChanged = true;
                    break;
                case "LabelTypeCom":
                    Config.isLabelTypeChanged = true;
                    break;
                case "DirectionCom":
                    Config.isDirectionChanged = true;
                    break;
                case "MirrorCom":
                    Config.isMirrorChanged = true;
                    break;
                case "DrawReverseCom":
                    Config.isDrawReverseChanged = true;
                    break;
                case "PostPrintActionCom":
                    Config.isAfterPrintChanged = true;
                    break;
                case "OnDemandCom":
                    Config.isOnDemandChanged = true;
                    break;
                case "CutActionCom":
                    Config.isCutActionChanged = true;
                    break;
                case "CutModeCom":
                    Config.isCutModeChanged = true;
                    break;
                case "BackAfterCut":
                    Config.isBackAfterCutChanged = true;
                    break;
                case "TypeCom":
                    Config.isTypeComChanged = true;
                    break;
                case "CoverCloseAutoFeedCom":
                    Config.isCoverCloseAutoFeedComChanged = true;
                    break;
                case "ReverseSensorCom":
                    Config.isReverseSensorChanged = true;
                    break;
                case "RemoveBlankCom":
                    Config.isRemoveBlankChanged = true;
                    break;
            }
        }
        /// <summary>
        /// Checks one text box by its Name and repairs it in place. Password fields must be
        /// hexadecimal. Every other field is parsed as a number, except that BlueNameTxt is
        /// length-checked without parsing. A failed check shows a message looked up with
        /// FindResource and replaces the text with a field-specific default such as "0", "1", "12"
        /// or a port number. Nothing is returned; callers see the result only in txt.Text.
        /// </summary>
        public void checkIfExceedLimit(TextBox txt, string unitType)
        {
            // Empty text skips every check, so a cleared box stays empty and raises no message.
            if (txt.Text != "")
            {
                switch (txt.Name)
                {
                    // These password boxes accept only hexadecimal digits in either case, and
                    // their length is not checked here. For example, "12aF" passes. "12G4" fails
                    // at index 2, so the HexFormat message appears, the box is cleared and the
                    // method returns at once.
                    case "SetAccessPwdUnlockPwdTxt":
                    case "SetAccessPwdLockPwdTxt":
                    case "WriteDataUnlockPwdTxt":
                    case "OldAccessPwdTxt1":
                    case "KillPwdTxt1":
                    case "KillOldAccessPwdTxt":
                    case "KillNewAccessPwdTxt":
                    case "OldAccessPwdTxt2":
                    case "OldSetRemovePwdTxt":
                    case "OldSetWritePwdTxt":
                    case "OldSetReadPwdTxt":
                    case "OldSetStatusPwdTxt":
                    case "KillPwdGJBTxt":
                    case "WritePwdGJBTxt":
                    case "ReadPwdGJBTxt":
                    case "StatusPwdGJBTxt":
                        {
                            String pwd = txt.Text;
                            for (int index = 0; index < pwd.Length; index++)
                            {
                                Char c = pwd[index];
                                // Character codes 48 to 57 are the digits '0' to '9'.
                                if (c > 47 && c < 58)
                                {
                                    continue;
                                }
                                else if (Char.ToUpper(c) == 'A' || Char.ToUpper(c) == 'B' || Char.ToUpper(c) == 'C' || Char.ToUpper(c) == 'D' || Char.ToUpper(c) == 'E' || Char.ToUpper(c) == 'F')
                                {
                                    continue;
                                }
                                else
                                {
                                    // The first invalid character ends the scan, so later
                                    // characters are never examined.
                                    MessageBox.Show(this.FindResource("HexFormat") as string);
                                    txt.Text = "";
                                    return;
                                }
                            }
                            // Reached only when every character passed, leaving the text
                            // untouched.
                            break;
                        }
                    // All non-password fields share this try block. Any parse, overflow or
                    // conversion exception inside it falls through to the catch, which shows
                    // ErrorFormat instead of ExceedLimits.
                    default:
                        try
                    {
                        double limit = 0;
                        // limit is the entry converted to pixels. OtherstoPixel returns a string,
                        // which is parsed a second time. Only BlueNameTxt skips this step, so
                        // every other name, including BluePinTxt and names with no case below,
                        // must hold numeric text or it ends in the catch. Several later cases
                        // ignore limit and reparse the raw text in the display unit.
                        if(txt.Name!="BlueNameTxt") { limit = double.Parse(UnitChange.OtherstoPixel(double.Parse(txt.Text), unitType)); }
                        switch (txt.Name)
                        {
                            // The allowed width in pixels depends on the printer resolution: 1–864
                            // at 203 dpi, 1–1320 at 300 and 1–2496 at 600. Any other PrinterDPI
                            // value skips the check. For example, at 203 dpi an entry that
                            // converts to 900 pixels is reset to "1".
                            case "LabelWidthTxt":
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        if (limit < 1 || limit > 864)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "1";
                                        }
                                        break;

                                    case 300:
                                        if (limit < 1 || limit > 1320)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "1";
                                        }
                                        break;

                                    case 600:
                                        if (limit < 1 || limit > 2496)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "1";
                                        }
                                        break;
                                }
                                break;
                            // Compares the raw entry in the current unit, not pixels, against ±400
                            // dots converted back to that unit by ChkDPIandChangePixelToUnit. That
                            // method returns a string that is parsed here, so its format must be
                            // readable by double.Parse.
                            case "FeedOffsetBox":
                                double feedOffsetlimit = double.Parse(txt.Text);
                                if (feedOffsetlimit < double.Parse(ChkDPIandChangePixelToUnit(-400)) || feedOffsetlimit > double.Parse(ChkDPIandChangePixelToUnit(400)))
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            // Only a lower bound of one pixel applies; there is no maximum height.
                            case "LabelHeightTxt":
                                if (limit < 1)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "1";
                                }
                                break;
                            // Same one-pixel minimum as the label height, with no upper limit.
                            case "LayoutHeightTxt":
                                if (limit < 1)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "1";
                                }
                                break;
                            // This field and the other ±255 fields below are bounded in pixels
                            // after conversion, so the limit in mm or inches shrinks as DPI rises.
                            // Out-of-range values reset to "0".
                            case "GapDistanceTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            case "GapOffsetTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            // Only negative thickness is rejected; any non-negative pixel value
                            // passes.
                            case "BLineThicknessTxt":
                                if (limit < 0)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            case "BLineFeedLenTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            case "ContinueOffsetTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            case "ReferenceXTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            case "ReferenceYTxt":
                                if (limit < -255 || limit > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                                break;
                            // Parsed with int.Parse from the raw text with no unit conversion, so
                            // "2.5" throws and the catch writes "0". Whole numbers outside 1–255
                            // are reset to "1".
                            case "CutNumberTxt":
                                int num = int.Parse(txt.Text);
                                if (num < 1 || num > 255)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "1";
                                }
                                break;
                            // Only values above 65535 are rejected, and the box resets to 9100.
                            // Text too large for an int throws OverflowException and ends in the
                            // catch instead.
                            case "NetPortNoTxt":
                                if (int.Parse(txt.Text) > 65535)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "9100";
                                }
                                break;
                            // Same upper-bound-only check as the network port, with 8899 as the
                            // reset value.
                            case "PortNoTxt":
                                if (int.Parse(txt.Text) > 65535)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "8899";
                                }
                                break;
                            // Same as PortNoTxt, resetting to 8899.
                            case "APPortNoTxt":
                                if (int.Parse(txt.Text) > 65535)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "8899";
                                }
                                break;
                            // Over-long names are cut to their first 15 characters rather than
                            // cleared, after the BlueNameWarning message.
                            case "BlueNameTxt":
                                if (txt.Text.Length > 15)
                                {
                                    MessageBox.Show(this.FindResource("BlueNameWarning") as string);
                                    txt.Text = txt.Text.Substring(0, 15);
                                }
                                break;
                            // Reached only if the PIN text already parsed as a double above. A PIN
                            // longer than 7 characters keeps its first 7.
                            case "BluePinTxt":
                                if (txt.Text.Length > 7)
                                {
                                    MessageBox.Show(this.FindResource("BluePinWarning") as string);
                                    txt.Text = txt.Text.Substring(0, 7);
                                }
                                break;
                            // Compares the raw entry in the current unit against 9999 dots
                            // expressed in that unit and rounded: mm to 1 decimal, cm to 2, inch
                            // to 3. At 203 dpi the limits are 9999, 1251.1 mm (9999 × 25.4 / 203 =
                            // 1251.106), 125.11 cm and 49.256 inch (9999 / 203 = 49.2562). An
                            // unrecognised unitType skips the check.
                            case "PositionTagTxt":
                                double postag = double.Parse(txt.Text);
                                if (unitType == "dot")
                                {
                                    if (postag < 0 || postag > 9999)
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "mm")
                                {
                                    if (postag < 0 || postag > Math.Round(9999 * 25.4 / UnitChange.PrinterDPI, 1, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "cm")
                                {
                                    if (postag < 0 || postag > Math.Round(9999 * 2.54 / UnitChange.PrinterDPI, 2, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "inch")
                                {
                                    if (postag < 0 || postag > Math.Round(9999.0 / UnitChange.PrinterDPI, 3, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                break;
                            // Uses the same 9999-dot ceiling and per-unit rounding as the position
                            // tag field, with a minimum of zero.
                            case "LengthOfVoidPrintoutTxt":
                                double lenOfVoidOut = double.Parse(txt.Text);
                                if (unitType == "dot")
                                {
                                    if (lenOfVoidOut < 0 || lenOfVoidOut > 9999)
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "mm")
                                {
                                    if (lenOfVoidOut < 0 || lenOfVoidOut > Math.Round(9999 * 25.4 / UnitChange.PrinterDPI, 1, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "cm")
                                {
                                    if (lenOfVoidOut < 0 || lenOfVoidOut > Math.Round(9999 * 2.54 / UnitChange.PrinterDPI, 2, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                else if (unitType == "inch")
                                {
                                    if (lenOfVoidOut < 0 || lenOfVoidOut > Math.Round(9999.0 / UnitChange.PrinterDPI, 3, MidpointRounding.AwayFromZero))
                                    {
                                        MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                }
                                break;
                            // The pixel ceiling depends on resolution: 0–2037 at 203 dpi, 0–3011
                            // at 300 and 0–6023 at 600. Other DPI values skip the check.
                            case "ReserveBlankLenTxt":
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        if (limit < 0 || limit > 2037)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 300:
                                        if (limit < 0 || limit > 3011)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 600:
                                        if (limit < 0 || limit > 6023)
                                        {
                                            MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                }
                                break;
                            // Only negative values are rejected, and they reset to "12".
                            // Fractional text passes because it goes through double.Parse.
                            case "NumberOfCharactersReadTxt":
                                if (limit < 0)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "12";
                                }
                                break;
                            // Same rule and reset value as NumberOfCharactersReadTxt.
                            case "NumberOfCharactersReadGJBTxt":
                                if (limit < 0)
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as string);
                                    txt.Text = "12";
                                }
                                break;
                            // All of these delay, pulse and unit fields share one rule: the raw
                            // text must be a whole number from 0 to 32000, with no unit
                            // conversion. Out-of-range values become "0", and fractional text
                            // throws and is handled by the catch.
                            case "delay0GPO1Txt":
                            case "delay0GPO2Txt":
                            case "delay0GPO3Txt":
                            case "delay0GPO4Txt":
                            case "delay0GPO5Txt":
                            case "delay0GPO6Txt":
                            case "delay0GPO7Txt":
                            case "delay1GPO1Txt":
                            case "delay1GPO2Txt":
                            case "delay1GPO3Txt":
                            case "delay1GPO4Txt":
                            case "delay1GPO5Txt":
                            case "delay1GPO6Txt":
                            case "delay1GPO7Txt":
                            case "pulse0GPO1Txt":
                            case "pulse0GPO2Txt":
                            case "pulse0GPO3Txt":
                            case "pulse0GPO4Txt":
                            case "pulse0GPO5Txt":
                            case "pulse0GPO6Txt":
                            case "pulse0GPO7Txt":
                            case "pulse1GPO1Txt":
                            case "pulse1GPO2Txt":
                            case "pulse1GPO3Txt":
                            case "pulse1GPO4Txt":
                            case "pulse1GPO5Txt":
                            case "pulse1GPO6Txt":
                            case "pulse1GPO7Txt":
                            case "pulseGPI1Txt":
                            case "pulseGPI2Txt":
                            case "pulseGPI3Txt":
                            case "pulseGPI4Txt":
                            case "GPI1UnitTxt":
                            case "GPI2UnitTxt":
                            case "GPI3UnitTxt":
                            case "GPI4UnitTxt":
                                int delay_pulse = int.Parse(txt.Text);
                                if ((delay_pulse < 0) || (delay_pulse > 32000))
                                {
                                    MessageBox.Show(this.FindResource("ExceedLimits") as String);
                                    txt.Text = "0";
                                }
                                break;
                        }
                        // Ends the default case once the inner switch is done. A name with no
                        // inner case has been checked only for parsing.
                        break;
                    }
                    catch (Exception)
                    {
                        // Handles any exception from the block above, including a failed
                        // conversion inside UnitChange or ChkDPIandChangePixelToUnit.
                        MessageBox.Show(this.FindResource("ErrorFormat") as String);
                        txt.Text = "0";
                        // The two character-count boxes are compared by reference with the
                        // window's named controls and get "12" instead of "0", matching the reset
                        // value in their own range checks.
                        if(txt == NumberOfCharactersReadTxt || txt == NumberOfCharactersReadGJBTxt)
                        {
                            txt.Text = "12";
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Sets the listed Config change flags back to false. isTypeComChanged and
        /// isRemoveBlankChanged, which GNCombobox_SelectionChanged can set, are not in this list
        /// and keep their value.
        /// </summary>
        private void clearGNFlag()
        {
            Config.isSpeedChanged = false;
            Config.isDensityChanged = false;
            Config.isThermalChanged = false;
            Config.isLabelTypeChanged = false;
            Config.isLabelWidthChanged = false;
            Config.isLabelHeightChanged = false;
            Config.isGapDistanceChanged = false;
            Config.isGapOffsetChanged = false;
            Config.isBlineThicknessChanged = false;
            Config.isBlineFeedLenChanged = false;
            Config.isContinueOffsetChanged = false;
            Config.isDirectionChanged = false;
            Config.isMirrorChanged = false;
            Config.isReferenceXChanged = false;
            Config.isReferenceYChanged = false;
            Config.isDrawReverseChanged = false;
            Config.isAfterPrintChanged = false;
            Config.isOnDemandChanged = false;
            Config.isCutNumberChanged = false;
            Config.isCutActionChanged = false;
            Config.isCutModeChanged = false;
            Config.isBackAfterCutChanged = false;
            Config.isCoverCloseAutoFeedComChanged = false;
            Config.isReverseSensorChanged = false;
            Config.isFeedOffsetChanged = false;
        }
        /// <summary>
        /// WifiModeCome index 0 shows the AP fields and hides the module and IP fields. Index 1
        /// does the reverse, then sets up the IP boxes from IPModeCome. Other indexes change
        /// nothing.
        /// </summary>
        private void WifiMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (WifiModeCome.SelectedIndex == 0)
            {
                WifiColumnVisibility(Visibility.Collapsed, Visibility.Collapsed);
            }
            else if (WifiModeCome.SelectedIndex == 1)
            {
                WifiColumnVisibility(Visibility.Visible, Visibility.Visible);
                // An IP mode of index 0, or no selection (-1), makes the address boxes editable.
                if ((IPModeCome.SelectedIndex == 0)||(IPModeCome.SelectedIndex == -1))
                {
                    if(CurrentTheme == "Light")
                    {
                        // Editable boxes get an alpha-0, fully transparent theme colour. Read-only
                        // boxes below get the same RGB fully opaque, so the fill only shows when
                        // editing is off.
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247),113);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 113);
                    }
                    
                }
                else if (IPModeCome.SelectedIndex == 1)
                {
                    // IP mode index 1 disables the three address boxes and paints them opaque in
                    // the theme colour.
                    if(CurrentTheme == "Light")
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(0xFF, 241, 244, 247),113);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(0xFF, 66, 66, 66), 113);
                    }

                }
            }
        }
        /// <summary>
        /// Choosing an IP mode forces the Wi-Fi mode to index 1. If that index actually changes,
        /// WPF raises WifiMode_SelectionChanged before the lines below run. Unlike that handler, an
        /// IP index of -1 here leaves the address boxes untouched.
        /// </summary>
        private void IPModeCome_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            WifiModeCome.SelectedIndex = 1;
            WifiColumnVisibility(Visibility.Visible, Visibility.Visible);
            if (IPModeCome.SelectedIndex == 0)
            {
                if(CurrentTheme == "Light")
                {
                    IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247), 113);
                }
                else
                {
                    IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 113);
                }
               
            }
            else if (IPModeCome.SelectedIndex == 1)
            {
                if(CurrentTheme == "Light")
                {
                    IPAddrBoxIsEnabled(false, Color.FromArgb(0xFF, 241, 244, 247), 113);
                }
                else
                {
                    IPAddrBoxIsEnabled(false, Color.FromArgb(0xFF, 66, 66, 66), 113);
                }
                
            }
        }
        /// <summary>
        /// Applies one enabled state, colour and width to the IP, mask and gateway boxes together.
        /// Background and border get the same colour, so the border blends into the fill, and each
        /// property gets its own new brush.
        /// </summary>
        private void IPAddrBoxIsEnabled(Boolean isEnabled, Color backgroundcolor, int uiWidth)
        {
            IPTxt.IsEnabled = isEnabled;
            MaskTxt.IsEnabled = isEnabled;
            GatewayTxt.IsEnabled = isEnabled;
            IPTxt.Background = new SolidColorBrush(backgroundcolor);
            IPTxt.BorderBrush = new SolidColorBrush(backgroundcolor);
            IPTxt.Width = uiWidth;
            MaskTxt.Background = new SolidColorBrush(backgroundcolor);
            MaskTxt.BorderBrush = new SolidColorBrush(backgroundcolor);
            MaskTxt.Width = uiWidth;
            GatewayTxt.Background = new SolidColorBrush(backgroundcolor);
            GatewayTxt.BorderBrush = new SolidColorBrush(backgroundcolor);
            GatewayTxt.Width = uiWidth;
        }
        /// <summary>
        /// The first argument controls the module fields directly and the AP fields inversely.
        /// Visible hides the AP fields, and Collapsed shows them and repaints APTxt in the opaque
        /// theme colour. Hidden touches neither AP branch. The second argument controls only the
        /// IP, gateway and mask fields and their labels.
        /// </summary>
        private void WifiColumnVisibility(Visibility isModuleVisible, Visibility isIPVisibility)
        {
            if(isModuleVisible == Visibility.Visible)
            {
                APNameLabel.Visibility = Visibility.Collapsed;
                APNameTxt.Visibility = Visibility.Collapsed;
                APAddressLabel.Visibility = Visibility.Collapsed;
                APPortNumberLabel.Visibility = Visibility.Collapsed;
                APPortNoTxt.Visibility = Visibility.Collapsed;
                APTxt.Visibility = Visibility.Collapsed;
                APTxtBorder.Visibility = Visibility.Collapsed;
            }
            else if(isModuleVisible == Visibility.Collapsed)
            {
                APNameLabel.Visibility = Visibility.Visible;
                APNameTxt.Visibility = Visibility.Visible;
                APAddressLabel.Visibility = Visibility.Visible;
                APPortNumberLabel.Visibility = Visibility.Visible;
                APPortNoTxt.Visibility = Visibility.Visible;
                APTxt.Visibility = Visibility.Visible;
                APTxtBorder.Visibility = Visibility.Visible;
                // Only the Light theme gets the light fill; any other CurrentTheme value gets the
                // dark one.
                if(CurrentTheme == "Light")
                {
                    APTxt.Background = new SolidColorBrush(Color.FromArgb(0xFF, 241, 244, 247));
                    APTxt.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 241, 244, 247));
                }
                else
                {
                    APTxt.Background = new SolidColorBrush(Color.FromArgb(0xFF, 66, 66, 66));
                    APTxt.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 66, 66, 66));
                }
            }
            // These assignments run whichever branch was taken, so the module fields always follow
            // the first argument.
            SSIDNoteLabel.Visibility = isModuleVisible;
            APSSIDTxt.Visibility = isModuleVisible;
            AuthCom.Visibility = isModuleVisible;
            EncrypCom.Visibility = isModuleVisible;
            PwdTxt.Visibility = isModuleVisible;
            APSSIDLabel.Visibility = isModuleVisible;
            AuthLabel.Visibility = isModuleVisible;
            EncryLabel.Visibility = isModuleVisible;
            PwdLabel.Visibility = isModuleVisible;
            SearchAPBtn.Visibility = isModuleVisible;
            IPModeLabel.Visibility = isModuleVisible;
            PrinterNameLabel.Visibility = isModuleVisible;
            PortNumberLabel.Visibility = isModuleVisible;
            IPModeCome.Visibility = isModuleVisible;
            PrinterNameTxt.Visibility = isModuleVisible;
            PortNoTxt.Visibility = isModuleVisible;
            PortNoTxt.Visibility = isModuleVisible;
            IPTxt.Visibility = isIPVisibility;
            GatewayTxt.Visibility = isIPVisibility;
            MaskTxt.Visibility = isIPVisibility;
            IPAddressLabel.Visibility = isIPVisibility;
            GatewayLabel.Visibility = isIPVisibility;
            MaskLabel.Visibility = isIPVisibility;
        }
        /// <summary>
        /// Returns true when a required sensor or ribbon selection is missing. With AutoSeeLevelCom
        /// at -1 it is missing. At 0 both ManSee combos need a selection. At 1 AutoRefLevelCom
        /// needs one, and if AutoRefLevelCom is at 0 both ManRef combos do too. Any other index
        /// adds no requirement. For example, AutoSee 1, AutoRef 0, ManRefEmit 2 and ManRefRead -1
        /// gives true.
        /// </summary>
        private bool CheckSensorComboBoxEmpty()
        {
            bool empty = false;
            switch (AutoSeeLevelCom.SelectedIndex)
            {
                case -1:
                    empty = true;
                    break;
                case 0:
                    if (ManSeeEmitLevelCom.SelectedIndex == -1 || ManSeeReadLevelCom.SelectedIndex == -1)
                        empty = true;
                    break;
                case 1:
                    switch (AutoRefLevelCom.SelectedIndex)
                    {
                        case -1:
                            empty = true;
                            break;
                        case 0:
                            if (ManRefEmitLevelCom.SelectedIndex == -1 || ManRefReadLevelCom.SelectedIndex == -1)
                                empty = true;
                            break;
                    }
                    break;
            }
            // The ribbon combo is required in every case, independent of the sensor branches
            // above.
            if (RibbonSilverTailCom.SelectedIndex == -1)
            {
                empty = true;
            }
            return empty;
        }
    }
}
