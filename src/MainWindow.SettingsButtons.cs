/*
 * Button handlers on the main window's settings tabs turn clicks into printer commands sent over
 * the link named by DeviceType. Each handler switches on DeviceType ("USB", "WIFI", "RS232" or
 * "Ethernet") and passes a response key plus up to two command strings to USBConnectAndSendCmd,
 * SocketConnectAndSendCmd (with "W" or "E") or SerialPortConnect. Read commands come in pairs
 * ending ",s" and ",d" and carry a letter that matches the link. Reads fetch the PI data first
 * while UnitChange.PrinterDPI is still zero, writes check the form and then send only a key, and
 * Default buttons send a single &DEFAULT command. Any other DeviceType value makes a handler do
 * nothing.
 */
using GalaSoft.MvvmLight.Messaging;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using Microsoft.Win32;
using System.IO.Ports;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Threading;
using PirnterUtility.Tool;

namespace PirnterUtility
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region 傳送其他指令
		/// <summary>
		/// 當USB/Bluetooth裝置第一次連線，需要取得DPI值，按下Read Configuration之前
		/// </summary>
		private void sendPICMD()
		{
			// Sends only the PI query pair under the key "PI". The USB branch also sets isGetDPI
			// before it sends, and the RS232 branch is the one that does not call
			// EnableOrDisableBtn(false) first.
			switch (DeviceType)
			{
				case "USB":
					isGetDPI = true;//使用USB傳送
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
					break;
				case "WIFI":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					// WIFI and Ethernet share SocketConnectAndSendCmd. Its first argument, "W" or
					// "E", matches the letter inside that link's command text, as U and R do for
					// USB and RS232.
					SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
					break;
				case "RS232":
					SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
					break;
				case "Ethernet":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
					break;
			}

		}

		#endregion

		#region Guide and Settings tap
		/// <summary>
		/// 當按下Read Configuration，顯示Guide and Settings資料
		/// 資料由使用端讀取
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadConfigurationButton_Click(object sender, RoutedEventArgs e)
		{
			// WIFI, RS232 and Ethernet send a PI read and then the GN read in the same click when
			// the DPI is zero. USB picks only one of them: PI when the DPI is zero, GN otherwise.
			// So on a first USB click only the PI pair goes out.
			switch (DeviceType)
			{
				case "USB":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用

					//因USB format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
					}
					else
					{
						//USB單獨傳送，RS232, Ethernet, Bluetooth則合併執行=>一次GetData(string Response)
						USBConnectAndSendCmd("GN", "&GET,GN,U,s\r\n", "&GET,GN,U,d\r\n", false);
					}
					break;
				case "WIFI":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用

					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
					}
					// This runs whether or not the PI read above was sent, so any PI read in this
					// click always comes before the GN read.
					SocketConnectAndSendCmd("W", "GN", "&GET,GN,W,s\r\n", "&GET,GN,W,d\r\n", false); //一次執行的指令
					break;
				// Unlike the other three links, this branch sends without first disabling the
				// buttons.
				case "RS232":
					//因serial format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
					}
					SerialPortConnect("GN", "&GET,GN,R,s\r\n", "&GET,GN,R,d\r\n", false); //一次執行的指令
					break;
				case "Ethernet":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
					}
					SocketConnectAndSendCmd("E", "GN", "&GET,GN,E,s\r\n", "&GET,GN,E,d\r\n", false); //一次執行的指令
					break;
			}
		}

		/// <summary>
		/// 按下Complete Setting，會將設定寫入Printer內
		/// 先檢查輸入是否有誤，資料無誤在傳送資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CompleteSettingButton_Click(object sender, RoutedEventArgs e)
		{
			// Both GN panels are checked, and true means some text box is empty.
			bool isEmpty = CheckTextBoxEmpty(GNPanelLeft, GNPanelRight); //檢查是否有輸入錯誤

			// Traced: an empty panel box or an empty CutNumberTxt shows ColumnEmpty. Otherwise
			// RemoveBlankCom index 0 sends, and index 1 sends only when ReserveBlankLenTxt has
			// text. Index -1 (nothing selected) sends unless LabelTypeCom is at index 2. Any other
			// RemoveBlankCom index matches no branch, so nothing is sent or shown.
			if (!isEmpty && CutNumberTxt.Text != "")
			{
				if (RemoveBlankCom.SelectedIndex == 1 && ReserveBlankLenTxt.Text != "")
				{
					// SetGN passes null for both command strings, so only the key "SetGN" names
					// the operation and no command text comes from this handler.
					switch (DeviceType)
					{
						case "USB":
							EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
							USBConnectAndSendCmd("SetGN", null, null, false);
							break;
						case "WIFI":
							SocketConnectAndSendCmd("W", "SetGN", null, null, false);
							break;
						case "RS232":
							SerialPortConnect("SetGN", null, null, false);
							break;
						case "Ethernet":
							SocketConnectAndSendCmd("E", "SetGN", null, null, false);
							break;
					}

				}
				else if (RemoveBlankCom.SelectedIndex == 0)
				{
					switch (DeviceType)
					{
						case "USB":
							EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
							USBConnectAndSendCmd("SetGN", null, null, false);
							break;
						case "WIFI":
							SocketConnectAndSendCmd("W", "SetGN", null, null, false);
							break;
						case "RS232":
							SerialPortConnect("SetGN", null, null, false);
							break;
						case "Ethernet":
							SocketConnectAndSendCmd("E", "SetGN", null, null, false);
							break;
					}
				}
				else if (RemoveBlankCom.SelectedIndex == -1)
				{
					// With nothing picked in RemoveBlankCom the write still goes ahead. The
					// exception is LabelTypeCom at index 2, where the missing selection is
					// reported as an empty column.
					if (LabelTypeCom.SelectedIndex != 2)
					{
						switch (DeviceType)
						{
							case "USB":
								EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
								USBConnectAndSendCmd("SetGN", null, null, false);
								break;
							case "WIFI":
								SocketConnectAndSendCmd("W", "SetGN", null, null, false);
								break;
							case "RS232":
								SerialPortConnect("SetGN", null, null, false);
								break;
							case "Ethernet":
								SocketConnectAndSendCmd("E", "SetGN", null, null, false);
								break;
						}
					}
					else if (LabelTypeCom.SelectedIndex == 2)
					{
						MessageBox.Show(FindResource("ColumnEmpty") as string);
					}
				}else if (RemoveBlankCom.SelectedIndex == 1 && ReserveBlankLenTxt.Text == "")
				{
					// This branch is reached only for index 1 with an empty reserve length,
					// because the first branch already took index 1 with text.
					MessageBox.Show(FindResource("ColumnEmpty") as string);
				}
			}
			else if (isEmpty || CutNumberTxt.Text == "")
			{
				// The else-if test always holds here: the outer if failed, so isEmpty is true or
				// CutNumberTxt is empty.
				MessageBox.Show(FindResource("ColumnEmpty") as string);
			}
		}

		/// <summary>
		/// 按下Deafult，將Guide and Settings Printer方式設定回Default
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefalutGNBtn_Click(object sender, RoutedEventArgs e)
		{
			// Default buttons send one command with no second string, all under the key "Default".
			// Each tab uses &DEFAULT followed by its own letter: n here, y for System, s for
			// Sensor, i for Tag and M for the RFID module.
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("Default", "&DEFAULT,n\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&DEFAULT,n\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&DEFAULT,n\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&DEFAULT,n\r\n", null, false);
					break;
			}
		}
		#endregion

		#region System Settings tap
		/// <summary>
		/// 按下Complete Setting，會將System設定寫入Printer內
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetSysBtn_Click(object sender, RoutedEventArgs e)
		{
			// Like SetGN, SetSys carries no command text. Unlike the Guide and Settings write, no
			// form check runs before the send.
			switch (DeviceType)
			{
				case "USB":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					USBConnectAndSendCmd("SetSys", null, null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "SetSys", null, null, false);
					break;
				case "RS232":
					SerialPortConnect("SetSys", null, null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "SetSys", null, null, false);
					break;
			}
		}

		/// <summary>
		/// 按下Read，顯示System Settings資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadSysBtn_Click(object sender, RoutedEventArgs e)
		{
			// The SY pair is sent with no PI read before it, and no branch disables the buttons,
			// unlike the Guide and Settings and RFID reads.
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("SYS", "&GET,SY,U,s\r\n", "&GET,SY,U,d\r\n", false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "SYS", "&GET,SY,W,s\r\n", "&GET,SY,W,d\r\n", false);
					break;
				case "RS232":
					SerialPortConnect("SYS", "&GET,SY,R,s\r\n", "&GET,SY,R,d\r\n", false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "SYS", "&GET,SY,E,s\r\n", "&GET,SY,E,d\r\n", false);
					break;
			}
		}

		/// <summary>
		/// 按下Deafult，將System Settings Printer方式設定回Default
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefaultSysBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("Default", "&DEFAULT,y\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&DEFAULT,y\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&DEFAULT,y\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&DEFAULT,y\r\n", null, false);
					break;
			}
		}
		#endregion

		#region Sensor tap
		/// <summary>
		/// 按下Read，顯示Sensor資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadSensorBtn_Click(object sender, RoutedEventArgs e)
		{
			// Only the USB branch disables the buttons before the SR pair goes out.
			switch (DeviceType)
			{
				case "USB":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					USBConnectAndSendCmd("SENSOR", "&GET,SR,U,s\r\n", "&GET,SR,U,d\r\n", false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "SENSOR", "&GET,SR,W,s\r\n", "&GET,SR,W,d\r\n", false);
					break;
				case "RS232":
					SerialPortConnect("SENSOR", "&GET,SR,R,s\r\n", "&GET,SR,R,d\r\n", false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "SENSOR", "&GET,SR,E,s\r\n", "&GET,SR,E,d\r\n", false);
					break;
			}
		}

		/// <summary>
		/// 按下Complete Setting，會將Sensor設定寫入Printer內
		/// 先檢查選項是否有選擇，資料無誤在傳送資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetSensorBtn_Click(object sender, RoutedEventArgs e)
		{
			// Only combo boxes are checked for this tab, through CheckSensorComboBoxEmpty. A true
			// result blocks the send and shows ColumnEmpty.
			bool isEmpty = CheckSensorComboBoxEmpty(); //檢查是否有選項沒有選擇

			if (!isEmpty)
			{
				switch (DeviceType)
				{
					case "USB":
						EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
						USBConnectAndSendCmd("SetSensor", null, null, false);
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "SetSensor", null, null, false);
						break;
					case "RS232":
						SerialPortConnect("SetSensor", null, null, false);
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "SetSensor", null, null, false);
						break;
				}
			}
			else if (isEmpty)
			{
				MessageBox.Show(FindResource("ColumnEmpty") as string);
			}
		}

		/// <summary>
		/// 按下Deafult，將Sensor Printer方式設定回Default
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefaultSensorBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("Default", "&DEFAULT,s\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&DEFAULT,s\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&DEFAULT,s\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&DEFAULT,s\r\n", null, false);
					break;
			}
		}
		#endregion

		#region Tag Settings tap
		/// <summary>
		/// 按下Complete Setting，會將設定寫入Printer內
		/// 先檢查輸入是否有誤，資料無誤在傳送資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetRFIDBtn_Click(object sender, RoutedEventArgs e)
		{
			// Both checks look at the same two panels, TagSettingsLeft and HandlingErrorsRight,
			// and a true result from either one blocks the write.
			bool isTextBoxEmpty = CheckTextBoxEmpty(TagSettingsLeft, HandlingErrorsRight); //檢查是否有輸入錯誤
			bool isComboBoxEmpty = CheckComboBoxEmpty(TagSettingsLeft, HandlingErrorsRight);

			//必須一定要選擇值，所以不能跟以上兩者混在一起判斷
			if (ShiftRWPositionCom.SelectedIndex == -1)
			{
				MessageBox.Show(FindResource("ColumnEmpty") as string);
				return;
			}

			//確認沒有輸入錯誤
			if (!isTextBoxEmpty && !isComboBoxEmpty)
			{
				// Order matters here. The SetRFID write goes first, then each ticked checkbox adds
				// its own command under the key "Default", the valid count before the void count.
				// An unticked checkbox sends nothing.
				switch (DeviceType)
				{
					case "USB":
						EnableOrDisableBtn(false);
						USBConnectAndSendCmd("SetRFID", null, null, false);
						if (NumOfValidLabelCheckbox.IsChecked.Value)
						{
							USBConnectAndSendCmd("Default", "&RFID_VALIDNO\r\n", null, false);
						}
						if (NumOfVoidLabelCheckbox.IsChecked.Value)
						{
							USBConnectAndSendCmd("Default", "&RFID_VOIDNO\r\n", null, false);
						}
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "SetRFID", null, null, false);
						if (NumOfValidLabelCheckbox.IsChecked.Value)
						{
							SocketConnectAndSendCmd("W", "Default", "&RFID_VALIDNO\r\n", null, false);
						}
						if (NumOfVoidLabelCheckbox.IsChecked.Value)
						{
							SocketConnectAndSendCmd("W", "Default", "&RFID_VOIDNO\r\n", null, false);
						}
						break;
					case "RS232":
						SerialPortConnect("SetRFID", null, null, false);
						if (NumOfValidLabelCheckbox.IsChecked.Value)
						{
							SerialPortConnect("Default", "&RFID_VALIDNO\r\n", null, false);
						}
						if (NumOfVoidLabelCheckbox.IsChecked.Value)
						{
							SerialPortConnect("Default", "&RFID_VOIDNO\r\n", null, false);
						}
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "SetRFID", null, null, false);
						if (NumOfValidLabelCheckbox.IsChecked.Value)
						{
							SocketConnectAndSendCmd("E", "Default", "&RFID_VALIDNO\r\n", null, false);
						}
						if (NumOfVoidLabelCheckbox.IsChecked.Value)
						{
							SocketConnectAndSendCmd("E", "Default", "&RFID_VOIDNO\r\n", null, false);
						}
						break;
				}
			}
			//資料有錯
			else if (isTextBoxEmpty || isComboBoxEmpty)
			{
				MessageBox.Show(FindResource("ColumnEmpty") as string);
			}
		}

		/// <summary>
		/// 按下Deafult，將Tag Settings Printer方式設定回Default
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DeafultRFIDBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("Default", "&DEFAULT,i\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&DEFAULT,i\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&DEFAULT,i\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&DEFAULT,i\r\n", null, false);
					break;
			}
		}
		#endregion

		#region RFID Settings
		/// <summary>
		/// Sends &amp;CALIBRATE,A,R as a single command under the key CALIBRATE on each of the four
		/// links. No PI read comes first and no buttons are disabled.
		/// </summary>
		private void AutoCalibrationBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("CALIBRATE", "&CALIBRATE,A,R\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "CALIBRATE", "&CALIBRATE,A,R\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("CALIBRATE", "&CALIBRATE,A,R\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "CALIBRATE", "&CALIBRATE,A,R\r\n", null, false);
					break;
			}
		}

		/// <summary>
		/// The AUTODETECT command goes out without the leading &amp; that every other command in
		/// this file has, and its key and text are the same word.
		/// </summary>
		private void LabelAutoCalibrationBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("AUTODETECT", "AUTODETECT\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "AUTODETECT", "AUTODETECT\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("AUTODETECT", "AUTODETECT\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "AUTODETECT", "AUTODETECT\r\n", null, false);
					break;
			}
		}

		/// <summary>
		/// 按下Read RFID Module Configuration，顯示RFID Module Configuration資料
		/// 資料由使用端讀取
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
		{
			// Unlike ReadConfigurationButton_Click, the USB branch here sends the PI pair (with
			// isGetDPI set) when the DPI is zero and then always sends the RFM pair. So on every
			// link one click can issue both reads, PI first.
			switch (DeviceType)
			{
				case "USB":
					//因USB format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						isGetDPI = true;
						//取得DPI，才可以讀取所有設定
						USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
					}
					// On USB the buttons are disabled between any PI read and the RFM read, not
					// before the PI read.
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					//USB單獨傳送，RS232, Ethernet, Bluetooth則合併執行=>一次GetData(string Response)
					USBConnectAndSendCmd("RFM", "&GET,RFM,U,s\r\n", "&GET,RFM,U,d\r\n", false);
					break;
				case "WIFI":
					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
					}
					// This is sent after any PI read above in the same click, so when a PI read is
					// needed it always goes first.
					SocketConnectAndSendCmd("W", "RFM", "&GET,RFM,W,s\r\n", "&GET,RFM,W,d\r\n", false);//一次執行的指令
					break;
				case "RS232":
					//因serial format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
					}
					SerialPortConnect("RFM", "&GET,RFM,R,s\r\n", "&GET,RFM,R,d\r\n", false); //一次執行的指令
					break;
				case "Ethernet":
					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
					}
					SocketConnectAndSendCmd("E", "RFM", "&GET,RFM,E,s\r\n", "&GET,RFM,E,d\r\n", false);//一次執行的指令
					break;
			}
		}

		/// <summary>
		/// 按下Complete Setting，會將設定寫入Printer內
		/// 先檢查輸入是否有誤，資料無誤在傳送資料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
		{
			// isEmpty becomes true when either RF output power or RF regulations has no selection
			// (index -1). No text boxes are checked for this write.
			bool isEmpty = false;
			if (RFOutputPowerCom.SelectedIndex == -1 || RFRegulationsCom.SelectedIndex == -1)
			{
				isEmpty = true;
			}


			//選項沒有輸入
			if (!isEmpty)
			{
				switch (DeviceType)
				{
					case "USB":
						EnableOrDisableBtn(false);	//資料傳送完畢前，設定Button為不可用
						// IsSetRFIDModule is true only around the SetRFM send: it is set just
						// before the call and cleared as soon as the call returns, so any later
						// USB send sees it false. The socket and serial branches set no such flag.
						USBConnect.IsSetRFIDModule = true;
						USBConnectAndSendCmd("SetRFM", null, null, false);
						USBConnect.IsSetRFIDModule = false;
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "SetRFM", null, null, false);
						break;
					case "RS232":
						SerialPortConnect("SetRFM", null, null, false);
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "SetRFM", null, null, false);
						break;
				}
			}
			//有錯誤
			else if (isEmpty)
			{
				MessageBox.Show(FindResource("ColumnEmpty") as string);
			}
		}

		/// <summary>
		/// 若使用端重新設定，需將設定回到出廠模式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefaultRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
		{
			// Restores the RFID module defaults by sending &DEFAULT,M as the only command under
			// the key "Default".
			switch (DeviceType)
			{
				case "USB":
					USBConnectAndSendCmd("Default", "&DEFAULT,M\r\n", null, false);
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&DEFAULT,M\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&DEFAULT,M\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&DEFAULT,M\r\n", null, false);
					break;
			}
		}

		/// <summary>
		/// 按下Read RFID Configuration，顯示RFID Configuration資料
		/// 資料由使用端讀取
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadRFIDBtn_Click(object sender, RoutedEventArgs e)
		{
			// Each link reads PI first when the DPI is zero, then sends the RF pair under the key
			// "RFID". On USB, isGetDPI is set only when that PI read is needed.
			switch (DeviceType)
			{
				case "USB":
					EnableOrDisableBtn(false);//資料傳送完畢前，設定Button為不可用
					//因USB format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						isGetDPI = true;
						//取得DPI，才可以讀取所有設定
						USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
					}
					//USB單獨傳送，RS232, Ethernet, Bluetooth則合併執行=>一次GetData(string Response)
					USBConnectAndSendCmd("RFID", "&GET,RF,U,s\r\n", "&GET,RF,U,d\r\n", false);
					// When IsRFID_Q is true, the starting block field is set to "1" after the RF
					// read call returns. It is the same field ReadDataUHFBtn_Click later requires
					// to parse as a short.
					if (IsRFID_Q)
					{
						StartingBlockReadGen2Txt.Text = "1";
					}
					break;
				case "WIFI":
					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
					}
					SocketConnectAndSendCmd("W", "RFID", "&GET,RF,W,s\r\n", "&GET,RF,W,d\r\n", false);//一次執行的指令
					if (IsRFID_Q)
					{
						StartingBlockReadGen2Txt.Text = "1";
					}
					break;
				case "RS232":
					//因serial format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
					}
					SerialPortConnect("RFID", "&GET,RF,R,s\r\n", "&GET,RF,R,d\r\n", false); //一次執行的指令
					if (IsRFID_Q)
					{
						StartingBlockReadGen2Txt.Text = "1";
					}
					break;
				case "Ethernet":
					//因socket format part1與part2的DPI直不同
					//需先判斷是是否已經取得DPI進行分法
					//在part1有寫curPrinterDPI
					//所以不等於零，表示已取得DPI，可直接呼叫format part2
					//反之則需先取得DPI再呼叫format part1及part2
					if (UnitChange.PrinterDPI == 0)
					{
						//取得DPI，才可以讀取所有設定
						SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
					}
					SocketConnectAndSendCmd("E", "RFID", "&GET,RF,E,s\r\n", "&GET,RF,E,d\r\n", false);//一次執行的指令
					if (IsRFID_Q)
					{
						StartingBlockReadGen2Txt.Text = "1";
					}
					break;
			}
		}
		#endregion

		/// <summary>
		/// 讀取RFID Tag資料，讀取前開啟天線，讀取後關閉天線
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LoadReadRFIDBtn_Click(object sender, RoutedEventArgs e)
		{
			// Every link follows the same three steps: antenna on (ending ,1), the RFTI read pair,
			// then antenna off (ending ,0). The antenna commands go under the key "Default" with
			// no second string.
			switch (DeviceType)
			{
				case "USB":
					EnableOrDisableBtn(false);
					USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null, false);
					// USB raises IsReadRFIDTag only around the RFTI read. The socket and serial
					// branches set no flag in this handler.
					USBConnect.IsReadRFIDTag = true;
					USBConnectAndSendCmd("ReadRFID", "&GET,RFTI,U,s\r\n", "&GET,RFTI,U,d\r\n", false);
					USBConnect.IsReadRFIDTag = false;
					USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null, false);
					// Clearing isCMDPass after the antenna-off send leaves it false for the next
					// USB command from any handler.
					USBConnect.isCMDPass = false;
					break;
				case "WIFI":
					SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null, false);
					SocketConnectAndSendCmd("W", "ReadRFID", "&GET,RFTI,W,s\r\n", "&GET,RFTI,W,d\r\n", false);
					SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null, false);
					break;
				case "RS232":
					SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null, false);
					SerialPortConnect("ReadRFID", "&GET,RFTI,R,s\r\n", "&GET,RFTI,R,d\r\n", false);
					SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null, false);
					break;
				case "Ethernet":
					SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null, false);
					SocketConnectAndSendCmd("E", "ReadRFID", "&GET,RFTI,E,s\r\n", "&GET,RFTI,E,d\r\n", false);
					SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null, false);
					break;
			}
		}

		/// <summary>
		/// 按下Read Data UHF Gen2 Tag，顯示Read Data UHF Gen2資料
		/// 資料由使用端讀取
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadDataUHFBtn_Click(object sender, RoutedEventArgs e)
		{
			// All three fields must be filled, and the character count and starting block must be
			// whole numbers.
			if (ReadDataMemoryBankCom.SelectedIndex != -1 && NumberOfCharactersReadTxt.Text != "" && StartingBlockReadGen2Txt.Text != "")
			{

				//先寫字串數量判斷
				//字串數量需為2的倍數，否則無法讀取字串
				if (!int.TryParse(NumberOfCharactersReadTxt.Text, out int charCount) || !short.TryParse(StartingBlockReadGen2Txt.Text, out _))
				{
					// ErrorFormat covers a count that is not an int or a block that is not a
					// short. Examples are "abc", "1.5", or a block of "40000", which is above
					// short's limit of 32767.
					MessageBox.Show(FindResource("ErrorFormat") as string);
					return;
				}
				// Only even counts get through: "6" goes on and "5" shows Char2MultipleLen. In C#,
				// -3 % 2 is -1, so odd negative counts are stopped here too.
				if (charCount % 2 != 0)
				{
					MessageBox.Show(FindResource("Char2MultipleLen") as string);
					return;
				}

				// Each link runs the same order: ReadRFIDTagType with no command text, antenna on,
				// the ReadUHFGen2 read with that link's IsReadRFID flag raised only for that call,
				// then antenna off. As in LoadReadRFIDBtn_Click, only USB clears isCMDPass at the
				// end.
				switch (DeviceType)
				{
					case "USB":
						USBConnectAndSendCmd("ReadRFIDTagType", null, null, false);
						USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null, false);
						USBConnect.IsReadRFID = true;
						USBConnectAndSendCmd("ReadUHFGen2", null, null, false);
						USBConnect.IsReadRFID = false;
						USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null, false);
						USBConnect.isCMDPass = false;
						break;
					case "WIFI":
						SocketConnectAndSendCmd("W", "ReadRFIDTagType", null, null, false);
						SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null, false);
						// The WIFI and Ethernet branches share SocketConnect.IsReadRFID, while
						// RS232 uses the flag on RS232Connect.
						SocketConnect.IsReadRFID = true;
						SocketConnectAndSendCmd("W", "ReadUHFGen2", null, null, false);
						SocketConnect.IsReadRFID = false;
						SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null, false);
						break;
					case "RS232":
						SerialPortConnect("ReadRFIDTagType", null, null, false);
						SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null, false);
						RS232Connect.IsReadRFID = true;
						SerialPortConnect("ReadUHFGen2", null, null, false);
						RS232Connect.IsReadRFID = false;
						SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null, false);
						break;
					case "Ethernet":
						SocketConnectAndSendCmd("E", "ReadRFIDTagType", null, null, false);
						SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null, false);
						SocketConnect.IsReadRFID = true;
						SocketConnectAndSendCmd("E", "ReadUHFGen2", null, null, false);
						SocketConnect.IsReadRFID = false;
						SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null, false);
						break;
				}
			}
			else
			{
				// This runs when the memory bank is unselected or either text box is empty, so no
				// parsing is tried and nothing is sent.
				MessageBox.Show(FindResource("ColumnEmpty") as string);
			}

		}
	}
}
