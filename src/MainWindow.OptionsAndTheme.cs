/*
 * Reacts to option and appearance controls on the main window. GPI condition combos show or hide
 * their unit fields, and the cutter and rewinder buttons send a read or set request over whichever
 * connection DeviceType names. The authentication combo limits the encryption choices, and the
 * theme combo swaps a merged resource dictionary and stores the choice. Positional "1"/"0" strings
 * drive visibility and expansion: UIVisibility for tabs, expanders and buttons, and
 * PrinterConfigExpand for the printer-config expanders. CustomizedUIButton_Click runs the registry
 * setters before these strings are applied.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.Generic;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using System.Linq;

namespace PirnterUtility
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Every call re-checks all four GPI condition combos, whichever one raised the event.
		/// Index 4 or 6 shows that row's unit box and label, with index 4 using the "GPISheet"
		/// resource and index 6 the "dot" resource. Any other index, including -1, hides them.
		/// Hidden keeps their layout space, unlike Collapsed.
		/// </summary>
		private void GPIFunctionNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (((ConditionGPI1Com.SelectedIndex == 4) | (ConditionGPI1Com.SelectedIndex == 6)))
			{
				GPI1UnitTxt.Visibility = Visibility.Visible;
				GPI1UnitLab.Visibility = Visibility.Visible;
				if ((ConditionGPI1Com.SelectedIndex == 4))
				{
					// FindResource throws if the key is missing; the as-cast yields null when the
					// resource is not a string.
					GPI1UnitLab.Content = FindResource("GPISheet") as String;
				}
				else
				{
					GPI1UnitLab.Content = FindResource("dot") as String;
				}
			}
			else
			{
				GPI1UnitTxt.Visibility = Visibility.Hidden;
				GPI1UnitLab.Visibility = Visibility.Hidden;
			}

			if (((ConditionGPI2Com.SelectedIndex == 4) | (ConditionGPI2Com.SelectedIndex == 6)))
			{
				GPI2UnitTxt.Visibility = Visibility.Visible;
				GPI2UnitLab.Visibility = Visibility.Visible;
				if ((ConditionGPI2Com.SelectedIndex == 4))
				{
					GPI2UnitLab.Content = FindResource("GPISheet") as String;
				}
				else
				{
					GPI2UnitLab.Content = FindResource("dot") as String;
				}
			}
			else
			{
				GPI2UnitTxt.Visibility = Visibility.Hidden;
				GPI2UnitLab.Visibility = Visibility.Hidden;
			}

			if (((ConditionGPI3Com.SelectedIndex == 4) | (ConditionGPI3Com.SelectedIndex == 6)))
			{
				GPI3UnitTxt.Visibility = Visibility.Visible;
				GPI3UnitLab.Visibility = Visibility.Visible;
				if ((ConditionGPI3Com.SelectedIndex == 4))
				{
					GPI3UnitLab.Content = FindResource("GPISheet") as String;
				}
				else
				{
					GPI3UnitLab.Content = FindResource("dot") as String;
				}
			}
			else
			{
				GPI3UnitTxt.Visibility = Visibility.Hidden;
				GPI3UnitLab.Visibility = Visibility.Hidden;
			}

			if (((ConditionGPI4Com.SelectedIndex == 4) | (ConditionGPI4Com.SelectedIndex == 6)))
			{
				GPI4UnitTxt.Visibility = Visibility.Visible;
				GPI4UnitLab.Visibility = Visibility.Visible;
				if ((ConditionGPI4Com.SelectedIndex == 4))
				{
					GPI4UnitLab.Content = FindResource("GPISheet") as String;
				}
				else
				{
					GPI4UnitLab.Content = FindResource("dot") as String;
				}
			}
			else
			{
				GPI4UnitTxt.Visibility = Visibility.Hidden;
				GPI4UnitLab.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Sends the same cutter query on each transport, ending in a letter for that transport (U,
		/// W, R or E) and CRLF. The "ReadCutter" tag is the first argument. If DeviceType matches
		/// no case, nothing is sent and no message appears.
		/// </summary>
		private void CutterOnOffLoadBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("ReadCutter", "&GET,CUTTER,U\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "ReadCutter", "&GET,CUTTER,W\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("ReadCutter", "&GET,CUTTER,R\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "ReadCutter", "&GET,CUTTER,E\r\n", null, false);
					break;
			}
		}
		
		/// <summary>
		/// A write needs a selection in CutterOnOffCom, or the "ColumnEmpty" message is shown
		/// instead. The command text argument is null here, unlike the load button. Only the USB
		/// branch calls EnableOrDisableBtn(false) before sending.
		/// </summary>
		private void CutterOnOffWriteBtn_Click(object sender, RoutedEventArgs e)
		{
			if (CutterOnOffCom.SelectedIndex != -1)
			{
				switch (DeviceType)
				{
					case "USB":
						EnableOrDisableBtn(false);
						USBConnectAndSendCmd("SetCutter", null, null, false);
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "SetCutter", null, null, false);
						break;
					case "RS232":
						SerialPortConnect("SetCutter", null, null, false);
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "SetCutter", null, null, false);
						break;
				}
			}
			else
			{
				System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
			}
		}
		
		/// <summary>
		/// Same pattern as the cutter load button, using the rewinder switch query and the
		/// "ReadREWINDER" tag.
		/// </summary>
		private void RewinderOnOffLoadBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("ReadREWINDER", "&GET,REWINDER,SWITCH,U\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "ReadREWINDER", "&GET,REWINDER,SWITCH,W\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("ReadREWINDER", "&GET,REWINDER,SWITCH,R\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "ReadREWINDER", "&GET,REWINDER,SWITCH,E\r\n", null, false);
					break;
			}
		}
		
		/// <summary>
		/// Same pattern as the cutter write: needs a RewinderOnOffCom selection, passes a null
		/// command text, and only the USB branch disables buttons first.
		/// </summary>
		private void RewinderOnOffWriteBtn_Click(object sender, RoutedEventArgs e)
		{
			if (RewinderOnOffCom.SelectedIndex != -1)
			{
				switch (DeviceType)
				{
					case "USB":
						EnableOrDisableBtn(false);
						USBConnectAndSendCmd("SetREWINDER", null, null, false);
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "SetREWINDER", null, null, false);
						break;
					case "RS232":
						SerialPortConnect("SetREWINDER", null, null, false);
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "SetREWINDER", null, null, false);
						break;
				}
			}
			else
			{
				System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
			}
		}
		
		/// <summary>
		/// Authentication index 0 leaves only the NONE encryption item usable; any other index
		/// leaves only TKIP and AES. Each item is hidden and disabled together so it can't be seen
		/// or picked.
		/// </summary>
		private void AuthCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (AuthCom.SelectedIndex == 0)
			{
				NONEComboBoxItem.IsEnabled = true;
				NONEComboBoxItem.Visibility = Visibility.Visible;
				TKIPComboBoxItem.Visibility = Visibility.Hidden;
				AESComboBoxItem.Visibility = Visibility.Hidden;
				TKIPComboBoxItem.IsEnabled = false;
				AESComboBoxItem.IsEnabled = false;
				// A selection that no longer fits the new authentication is cleared to -1 rather
				// than kept. For example, moving from index 0 with NONE chosen to index 1 clears
				// EncrypCom. The test compares the combo's display text with the literal "NONE".
				if (EncrypCom.SelectedIndex != -1)
				{
					if (EncrypCom.Text != "NONE")
					{
						EncrypCom.SelectedIndex = -1;
					}
				}
			}
			else
			{
				NONEComboBoxItem.Visibility = Visibility.Hidden;
				NONEComboBoxItem.IsEnabled = false;
				TKIPComboBoxItem.IsEnabled = true;
				TKIPComboBoxItem.Visibility = Visibility.Visible;
				AESComboBoxItem.IsEnabled = true;
				AESComboBoxItem.Visibility = Visibility.Visible;
				if (EncrypCom.SelectedIndex != -1)
				{
					if (EncrypCom.Text == "NONE")
					{
						EncrypCom.SelectedIndex = -1;
					}
				}
			}
		}
		/// <summary>
		/// Index 0 maps to file "Styles" and name "Dark", index 1 to "Styles1" and "Light". Any
		/// other index, such as -1, keeps the previous ThemeFile and CurrentTheme, but those are
		/// still reloaded and saved.
		/// </summary>
		private void Theme_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			switch (themeCombobox.SelectedIndex)
			{
				case 0:
					ThemeFile = "Styles";
					CurrentTheme = "Dark";
					break;
				case 1:
					ThemeFile = "Styles1";
					CurrentTheme = "Light";
					break;
			}
			LoadTheme(ThemeFile);
			setRegistryTheme(CurrentTheme);
		}
		/// <summary>
		/// Works on application-wide resources, so every window picks up the change.
		/// </summary>
		public static void LoadTheme(string themeName)
		{
			var mergedDicts = Application.Current.Resources;

			// Remove the current theme dictionary.
			var sDict = mergedDicts.MergedDictionaries.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.Contains("Theme"));
			// Only the first merged dictionary whose source contains "Theme" (case-sensitive) is
			// removed. Paths added below start with "Themes\", so the previously loaded theme
			// matches. Any other dictionary whose path holds that word would also match if it came
			// first.
			if (sDict != null)
			{
				mergedDicts.MergedDictionaries.Remove(sDict);
			}

			// A null or empty name removes the current theme without adding a new one.
			if (themeName == null || themeName == "") { return; }

			// Set new theme.
			ResourceDictionary resourceDict = new ResourceDictionary();
			// The path is relative, resolved against the application's base. A theme name with no
			// matching .xaml file fails when Source is set.
			resourceDict.Source = new System.Uri("Themes\\" + themeName + ".xaml", UriKind.Relative);
			mergedDicts.MergedDictionaries.Add(resourceDict);
		}


		/// <summary>
		/// Builds a CustomizedUI window and hands it to windowInitial. Then it runs both registry
		/// setters, then AllUISetVisibility, which reads UIVisibility. The expanders are set from
		/// PrinterConfigExpand only when the static CustomizedUI.IsCancel flag is false.
		/// </summary>
		private void CustomizedUIButton_Click(object sender, RoutedEventArgs e)
		{
			PrinterUtility.CustomizedUI customizedUI = new PrinterUtility.CustomizedUI();
			windowInitial(customizedUI);
			setRegistryUIVisibility();
			setRegistryPrinterConfigExpand();
			AllUISetVisibility();
			if (!(PrinterUtility.CustomizedUI.IsCancel))
			{
				PrinterConfigExpanderSetIsExpand(PrinterConfigExpand);
			}
		}

		/// <summary>
		/// "1" makes the element Visible and "0" makes it Hidden. Any other string leaves it
		/// unchanged, and an element that isn't a FrameworkElement is ignored.
		/// </summary>
		public void SingleUISetVisibility(System.Windows.UIElement element, string c)
		{
			FrameworkElement singleUI = element as FrameworkElement;
			if (singleUI != null)
			{
				if (c == "1")
				{
					singleUI.Visibility = Visibility.Visible;
				}
				else if (c == "0")
				{
					singleUI.Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Same "1"/"0" rule for IsExpanded; other values leave the expander as it is. Unlike
		/// SingleUISetVisibility, a null expander is not guarded.
		/// </summary>
		public void SingleExpanderSetIsExpand(Expander expander, string c)
		{
			if (c == "1")
			{
				expander.IsExpanded = true;
			}
			else if (c == "0")
			{
				expander.IsExpanded = false;
			}
		}

		/// <summary>
		/// UIVisibility is read as one flag character per position. 0–11 cover the printer-config
		/// tab and its expanders, and 30–46 the function tab and its controls. 60–62 cover command
		/// tools, 70–72 the file manager, 80–82 RFID test and 90–91 GPIO. The string must be at
		/// least 92 characters long, or Substring throws ArgumentOutOfRangeException. Positions
		/// between these groups are not read here.
		/// </summary>
		public void AllUISetVisibility()
		{
			SingleUISetVisibility(PrinterConfigTab, UIVisibility.Substring(0, 1));
			SingleUISetVisibility(PrinterSetupExpander, UIVisibility.Substring(1, 1));
			SingleUISetVisibility(SystemSettingExpander, UIVisibility.Substring(2, 1));
			SingleUISetVisibility(SensorSetupExpander, UIVisibility.Substring(3, 1));
			SingleUISetVisibility(RFIDModuleSetupExpander, UIVisibility.Substring(4, 1));
			SingleUISetVisibility(RFIDSetupExpander, UIVisibility.Substring(5, 1));
			SingleUISetVisibility(ReadRFIDSetupExpander, UIVisibility.Substring(6, 1));
			SingleUISetVisibility(WifiModuleSettingExpander, UIVisibility.Substring(7, 1));
			SingleUISetVisibility(BluetoothSetupExpander, UIVisibility.Substring(8, 1));
			SingleUISetVisibility(RS232SetupExpander, UIVisibility.Substring(9, 1));
			SingleUISetVisibility(EthernetSetupExpander, UIVisibility.Substring(10, 1));
			SingleUISetVisibility(SettingFileExpander, UIVisibility.Substring(11, 1));
			SingleUISetVisibility(PrinterFunctionTab, UIVisibility.Substring(30, 1));
			SingleUISetVisibility(FactoryDefaultBtn, UIVisibility.Substring(31, 1));
			SingleUISetVisibility(PrintTestPageBtn, UIVisibility.Substring(32, 1));
			SingleUISetVisibility(RTCBtn, UIVisibility.Substring(33, 1));
			// Some positions drive several controls at once, e.g. 34 for both cut buttons, 37 for
			// the disk combo and its two buttons.
			SingleUISetVisibility(CutForwardBtn, UIVisibility.Substring(34, 1));
			SingleUISetVisibility(CutBackwardBtn, UIVisibility.Substring(34, 1));
			SingleUISetVisibility(QueryBasBtn, UIVisibility.Substring(35, 1));
			SingleUISetVisibility(EnableMStorageBtn, UIVisibility.Substring(36, 1));
			SingleUISetVisibility(DiskCom, UIVisibility.Substring(37, 1));
			SingleUISetVisibility(FormatDiskBtn, UIVisibility.Substring(37, 1));
			SingleUISetVisibility(GetDiskInfoBtn, UIVisibility.Substring(37, 1));
			SingleUISetVisibility(BuzzOnBtn, UIVisibility.Substring(38, 1));
			SingleUISetVisibility(BuzzOffBtn, UIVisibility.Substring(38, 1));
			SingleUISetVisibility(WifiModuleBrandImg, UIVisibility.Substring(39, 1));
			SingleUISetVisibility(WifiModuleBrandLab, UIVisibility.Substring(39, 1));
			SingleUISetVisibility(WifiModuleBrandCom, UIVisibility.Substring(39, 1));
			SingleUISetVisibility(WifiModuleBrandSetBtn, UIVisibility.Substring(39, 1));
			SingleUISetVisibility(RFIDModuleBrandImg, UIVisibility.Substring(40, 1));
			SingleUISetVisibility(RFIDModuleBrandLab, UIVisibility.Substring(40, 1));
			SingleUISetVisibility(ModuleBrandCom, UIVisibility.Substring(40, 1));
			SingleUISetVisibility(ModuleBrandSetBtn, UIVisibility.Substring(40, 1));
			SingleUISetVisibility(CutterImg, UIVisibility.Substring(41, 1));
			SingleUISetVisibility(CutterLab, UIVisibility.Substring(41, 1));
			SingleUISetVisibility(CutterOnOffCom, UIVisibility.Substring(41, 1));
			SingleUISetVisibility(CutterOnOffLoadBtn, UIVisibility.Substring(41, 1));
			SingleUISetVisibility(CutterOnOffWriteBtn, UIVisibility.Substring(41, 1));
			SingleUISetVisibility(RewinderImg, UIVisibility.Substring(42, 1));
			SingleUISetVisibility(RewinderLab, UIVisibility.Substring(42, 1));
			SingleUISetVisibility(RewinderOnOffCom, UIVisibility.Substring(42, 1));
			SingleUISetVisibility(RewinderOnOffLoadBtn, UIVisibility.Substring(42, 1));
			SingleUISetVisibility(RewinderOnOffWriteBtn, UIVisibility.Substring(42, 1));
			SingleUISetVisibility(TagIDSettingsImg, UIVisibility.Substring(43, 1));
			SingleUISetVisibility(TagIDSettingsLab, UIVisibility.Substring(43, 1));
			SingleUISetVisibility(GapDetTypeCom, UIVisibility.Substring(43, 1));
			SingleUISetVisibility(GapDetTypeLoadBtn, UIVisibility.Substring(43, 1));
			SingleUISetVisibility(GapDetTypeWriteBtn, UIVisibility.Substring(43, 1));
			SingleUISetVisibility(AutoCalibrationBtn_Copy, UIVisibility.Substring(44, 1));
			SingleUISetVisibility(LabelAutoCalibrationBtn, UIVisibility.Substring(45, 1));
			SingleUISetVisibility(WifiFreqImg, UIVisibility.Substring(46, 1));
			SingleUISetVisibility(WifiFreqLab, UIVisibility.Substring(46, 1));
			SingleUISetVisibility(WifiFreqCom, UIVisibility.Substring(46, 1));
			SingleUISetVisibility(WifiFreqLoadBtn, UIVisibility.Substring(46, 1));
			SingleUISetVisibility(WifiFreqWriteBtn, UIVisibility.Substring(46, 1));
			SingleUISetVisibility(CommandToolTab, UIVisibility.Substring(60, 1));
			SingleUISetVisibility(SendCommandExpander, UIVisibility.Substring(61, 1));
			SingleUISetVisibility(SendFileExpander, UIVisibility.Substring(62, 1));
			SingleUISetVisibility(FileManagerTab, UIVisibility.Substring(70, 1));
			SingleUISetVisibility(ReadListExpander, UIVisibility.Substring(71, 1));
			SingleUISetVisibility(LoadListExpander, UIVisibility.Substring(72, 1));
			SingleUISetVisibility(RFIDTestTab, UIVisibility.Substring(80, 1));
			SingleUISetVisibility(UHFGen2TestExpander, UIVisibility.Substring(81, 1));
			SingleUISetVisibility(UHFGJBTestExpander, UIVisibility.Substring(82, 1));
			SingleUISetVisibility(GPIOSettingTab, UIVisibility.Substring(90, 1));
			SingleUISetVisibility(GPIOTestExpander, UIVisibility.Substring(91, 1));

			// After visibility changes, the current tab stays selected if it is still visible.
			// Otherwise the first visible tab in this order is selected. If every tab is hidden,
			// the selection is left as it was.
			TabItem selectItem = PinterTabControl.SelectedItem as TabItem;
			if ((selectItem != null) && (selectItem.Visibility == Visibility.Visible))
			{
				selectItem.IsSelected = true;
			}
			else if (PrinterConfigTab.Visibility == Visibility.Visible)
			{
				PrinterConfigTab.IsSelected = true;
			}
			else if (PrinterFunctionTab.Visibility == Visibility.Visible)
			{
				PrinterFunctionTab.IsSelected = true;
			}
			else if (CommandToolTab.Visibility == Visibility.Visible)
			{
				CommandToolTab.IsSelected = true;
			}
			else if (FileManagerTab.Visibility == Visibility.Visible)
			{
				FileManagerTab.IsSelected = true;
			}
			else if (RFIDTestTab.Visibility == Visibility.Visible)
			{
				RFIDTestTab.IsSelected = true;
			}
			else if (GPIOSettingTab.Visibility == Visibility.Visible)
			{
				GPIOSettingTab.IsSelected = true;
			}
		}

		/// <summary>
		/// Settings is offset by one from UIVisibility. Here position 0 is PrinterSetupExpander,
		/// which is position 1 in UIVisibility, because no tab flag comes first. It needs at least
		/// 11 characters, or Substring throws.
		/// </summary>
		public void PrinterConfigExpanderSetIsExpand(string Settings)
		{
			SingleExpanderSetIsExpand(PrinterSetupExpander, Settings.Substring(0, 1));
			SingleExpanderSetIsExpand(SystemSettingExpander, Settings.Substring(1, 1));
			SingleExpanderSetIsExpand(SensorSetupExpander, Settings.Substring(2, 1));
			SingleExpanderSetIsExpand(RFIDModuleSetupExpander, Settings.Substring(3, 1));
			SingleExpanderSetIsExpand(RFIDSetupExpander, Settings.Substring(4, 1));
			SingleExpanderSetIsExpand(ReadRFIDSetupExpander, Settings.Substring(5, 1));
			SingleExpanderSetIsExpand(WifiModuleSettingExpander, Settings.Substring(6, 1));
			SingleExpanderSetIsExpand(BluetoothSetupExpander, Settings.Substring(7, 1));
			SingleExpanderSetIsExpand(RS232SetupExpander, Settings.Substring(8, 1));
			SingleExpanderSetIsExpand(EthernetSetupExpander, Settings.Substring(9, 1));
			SingleExpanderSetIsExpand(SettingFileExpander, Settings.Substring(10, 1));
		}
	}
}
