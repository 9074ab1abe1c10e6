/*
 * Finds the printers the window can talk to and keeps the device drop-down and buttons in step
 * with them. USB printers are read from the Windows registry, serial ports come from SerialPort,
 * and a single Wi-Fi or Ethernet device comes from Application.Current.Properties. Changing the
 * connection radio button or getting a WM_DEVICECHANGE message clears deviceList, fills it again
 * for that connection type, hands it to the view model and selects the last entry.
 * Device_SelectionChanged then stores the chosen device's path, IP, port or port name in window
 * fields. Printer status and option-module bit masks become localized text, indicator images and
 * button states, and a one-second timer turns the buttons back on once timeoutSetting is reached.
 */
using Microsoft.Win32;
using PirnterUtility.Models;
using PirnterUtility.Tool;
using PirnterUtility.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Timer = System.Timers.Timer;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Makes a new System.Timers.Timer on every call and resets timerCount, so the timeout
        /// count always restarts from zero; each tick adds one second.
        /// </summary>
        public void startTimer()
        {
            timer = new Timer();
            timerCount = 0;
            timer.Interval = 1000;//1000ms
            timer.Elapsed += new ElapsedEventHandler(timerTick);
            timer.Start();

        }
        /// <summary>
        /// Runs on a thread-pool thread, because the timer has no synchronizing object, so UI work
        /// must go through the Dispatcher. For example, with timeoutSetting 5, the fifth tick makes
        /// timerCount 5, stops the timer and queues EnableOrDisableBtn(true).
        /// </summary>
        private void timerTick(object sender, EventArgs e)
        {
            timerCount++;
            countTimer--;
            Console.WriteLine("timer:" + timerCount);
            if (timerCount >= timeoutSetting)
            {
                stopTimer();
                // BeginInvoke queues the change on the UI thread and does not wait; touching the
                // buttons directly from this thread would throw, because WPF controls belong to
                // the thread that created them.
                Dispatcher.BeginInvoke(new Action(() => { EnableOrDisableBtn(true); }));
            }
        }

        /// <summary>
        /// Stops and disposes the current timer if one exists, so no more ticks arrive from it; the
        /// null check covers the case where startTimer was never called.
        /// </summary>
        private void stopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        //更新UI走這方法
        private void ReceiveMessageUIUpdate(TextBox txtName, String msg)
        {
            // Sets the text directly, so the caller must already be on the UI thread, for example
            // by calling through Dispatcher.
            txtName.Text = msg;
        }
        /// <summary>
        /// Setting SelectedIndex raises the combo box's SelectionChanged handlers, just as a user
        /// selection would.
        /// </summary>
        private void ReceiveComboboxUIUpdate(ComboBox comboboxName, int index)
        {
            comboboxName.SelectedIndex = index;
        }

        /// <summary>
        /// MessageBox.Show blocks the calling thread until the user closes the box.
        /// </summary>
        private void MessageBoxUIUpdate(String msg)
        {
            MessageBox.Show(msg);
        }
        /// <summary>
        /// Read and status buttons simply follow isEnable. Each write button is turned on only if
        /// its matching isRead flag is set, and is forced off otherwise, so writing is only
        /// possible after a read has filled the fields. Buttons for Wi-Fi, Bluetooth and Ethernet
        /// change only when the matching is*Loaded flag is true; otherwise their current state is
        /// kept.
        /// </summary>
        private void EnableOrDisableBtn(bool isEnable)
        {

            //讀資料類
            UpdatePIBtn.IsEnabled = isEnable;
            ReadGNBtn.IsEnabled = isEnable;
            UpdatePI_W.IsEnabled = isEnable;
            UpdatePI_B.IsEnabled = isEnable;
            UpdatePI_E.IsEnabled = isEnable;

            ReadRFIDBtn.IsEnabled = isEnable;
            ReadSensorBtn.IsEnabled = isEnable;

            //Write類按鈕要有被讀資料時才可開啟
            if (isReadGNData)
            {
                WriteGNBtn.IsEnabled = isEnable;
            }
            else
            {
                WriteGNBtn.IsEnabled = false;
            }

            if (isReadSensorSetting)
            {
                SetSensorBtn.IsEnabled = isEnable;
            }
            else
            {
                SetSensorBtn.IsEnabled = false;
            }

            if (isReadRFIDSetting)
            {
                SetRFIDBtn.IsEnabled = isEnable;
            }
            else
            {
                SetRFIDBtn.IsEnabled = false;
            }

            if (isReadRFIDModule)
            {
                WriteRFIDModuleBtn.IsEnabled = isEnable;
            }
            else
            {
                WriteRFIDModuleBtn.IsEnabled = false;
            }




            //只開啟讀取的類
            ReadSysBtn.IsEnabled = isEnable;
            ReadSensorBtn.IsEnabled = isEnable;

            TestWIFIBtn.IsEnabled = isEnable;
            // When isWIFILoaded is false the Wi-Fi load button keeps whatever state
            // setOptionDeviceBtnEnabled last gave it.
            if (isWIFILoaded)
            {
                LoadWIFIBtn.IsEnabled = isEnable;
                LoadWIFIBtn.IsEnabled = isEnable;
            }



            // Bluetooth buttons are changed only when isBTLoaded is set; otherwise the
            // option-device state stays as it is.
            if (isBTLoaded)
            {
                QueryBTMacBtn.IsEnabled = isEnable;
                LoadBlueBtn.IsEnabled = isEnable;
            }


            // Ethernet read buttons follow isEnable only when isEthernetLoaded is set.
            if (isEthernetLoaded)
            {
                ReadMACAddressBtn.IsEnabled = isEnable;
                SearchDHCPIPBtn.IsEnabled = isEnable;
                ReadNetBtn.IsEnabled = isEnable;
            }

            //此為讀取狀態類
            ReadRS232Btn.IsEnabled = isEnable;
        }

        //印表機狀態
        public void getPrinterStatus(int error)
        {
            // Checks the status bits in a fixed priority order and shows only the first one that
            // is set, so with head-open and label-out both set the text shows head open. The text
            // is bound as a dynamic resource, so it follows language changes without being set
            // again.
            if ((error & Config.EVENT_HEADOPEN) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_HEADOPEN");
            }
            else if ((error & Config.EVENT_LABELERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_LABELERROR");

            }
            else if ((error & Config.EVENT_LABELOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_LABELOUT");

            }
            else if ((error & Config.EVENT_RIBBONERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_RIBBONERROR");

            }
            else if ((error & Config.EVENT_RIBBONOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_RIBBONOUT");

            }
            else if ((error & Config.EVENT_GAPOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_GAPOUT");

            }
            else if ((error & Config.EVENT_BATLOW) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_BATLOW");

            }
            else if ((error & Config.EVENT_POWERERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_POWERERROR");
            }
            else if ((error & Config.EVENT_MEM_NOCAPACITY) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_MEM_NOCAPACITY");
            }
            else if ((error & Config.EVENT_SDLOCK) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_SDLOCK");
            }
            else if ((error & Config.EVENT_CUTTERJAM) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_CUTTERJAM");
            }
            else if ((error & Config.EVENT_SDNO) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_SDNO");
            }
            else if ((error & Config.EVENT_NOPEELER) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOPEELER");
            }
            else if ((error & Config.EVENT_NOCUTTER) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOCUTTER");
            }
            else if ((error & Config.EVENT_NOTPH) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOTPH");
            }
            else if ((error & Config.EVENT_DEMAND) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_DEMAND");
            }
            else if ((error & Config.EVENT_PAUSE) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_PAUSE");
            }
            else if ((error & Config.EVENT_REWINDERFULL) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_REWINDERFULL");
            }
            else if ((error & Config.EVENT_NONE) == 0)
            {
                // Reached only when none of the bits above is set. The text is reset to the
                // no-event resource only when the EVENT_NONE bit is also clear; otherwise the
                // previous text stays.
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NONE");
            }
        }

        //附加設備
        public void getOptionDevice(int deviceCode)
        {
            // Each flag starts false and is set by its own bit test below, then all three are
            // passed on together so the indicator images and the buttons always agree.
            bool isBlueEnabled = false;
            bool isWifiEnabled = false;
            bool isEthernetEnabled = false;


            // Every module is tested separately, so any mix of Bluetooth, Wi-Fi and Ethernet bits
            // gives a green circle and the present label for each set bit, and a grey circle and
            // not-ready label for each clear bit.
            if ((deviceCode & Config.SET_OPTION_DEVICE_BT) != 0)
            {
                BlueDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                BluetoothStatusLabel.SetResourceReference(ContentProperty, "DeviceExit");
                isBlueEnabled = true;
            }
            else
            {
                BlueDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                BluetoothStatusLabel.SetResourceReference(ContentProperty, "NotReady");
                isBlueEnabled = false;
            }
            if ((deviceCode & Config.SET_OPTION_DEVICE_WIFI) != 0)
            {
                WifiDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                WifiStatusLabel.SetResourceReference(ContentProperty, "DeviceExit");
                isWifiEnabled = true;
            }
            else
            {
                WifiDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                WifiStatusLabel.SetResourceReference(ContentProperty, "NotReady");
                isWifiEnabled = false;
            }
            if ((deviceCode & Config.SET_OPTION_DEVICE_ETH) != 0)
            {
                EtherDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                EthernetStatusLabel.SetResourceReference(ContentProperty, "DeviceExit");
                isEthernetEnabled = true;
            }
            else
            {
                EtherDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                EthernetStatusLabel.SetResourceReference(ContentProperty, "NotReady");
                isEthernetEnabled = false;
            }
            // Button states are worked out from the same three flags that chose the indicator
            // images.
            setOptionDeviceBtnEnabled(isBlueEnabled, isWifiEnabled, isEthernetEnabled);
        }

        //判斷附加設備的按鈕是否使用
        private void setOptionDeviceBtnEnabled(bool isBlueEnabled, bool isWifiEnabled, bool isEthernetEnabled)
        {
            //藍牙Btn
            QueryBTMacBtn.IsEnabled = isBlueEnabled;
            // Query, load and compare follow whether the module is present. The write button is
            // changed only when isBTLoaded is true, so a write cannot be turned on before data has
            // been loaded; if the flag is false its state is left as it is.
            LoadBlueBtn.IsEnabled = isBlueEnabled;
            CompareBTBtn.IsEnabled = isBlueEnabled;
            if (isBTLoaded)
            {
                //在列表裡才可開啟
                WriteBlueBtn.IsEnabled = isBlueEnabled;
            }

            //Wifi
            SearchAPBtn.IsEnabled = isWifiEnabled;
            LoadWIFIBtn.IsEnabled = isWifiEnabled;
            if (isWIFILoaded)
            {
                WriteWIFIBtn.IsEnabled = isWifiEnabled;
            }

            //Ethernet
            ReadMACAddressBtn.IsEnabled = isEthernetEnabled;
            SearchDHCPIPBtn.IsEnabled = isEthernetEnabled;
            DefaultNetSettingBtn.IsEnabled = isEthernetEnabled;
            ReadNetBtn.IsEnabled = isEthernetEnabled;

            SetMacAddressBtn.IsEnabled = isEthernetEnabled;
            // As with Bluetooth and Wi-Fi, the network write button changes only after
            // isEthernetLoaded is set; the read, search, default, MAC and set buttons follow
            // module presence alone.
            if (isEthernetLoaded)
            {
                WriteNetBtn.IsEnabled = isEthernetEnabled;
            }


        }

        //註冊USB偵測事件
        private void registerUSBdetect()
        {
            //取得主程序視窗代碼
            HwndSource source = HwndSource.FromHwnd(Process.GetCurrentProcess().MainWindowHandle);

            // HwndSource.FromHwnd returns null while the main window has no handle yet, and in
            // that case no hook and no notification are registered, so plug events are never seen.
            if (source != null)
            {
                IntPtr windowHandle = source.Handle;
                // The hook must be added before registering so that every WM_DEVICECHANGE sent to
                // this window reaches UsbNotificationHandler.
                source.AddHook(UsbNotificationHandler);
                //註冊為Windows的IO QueryDevice Change
                USBDetector.RegisterUsbDeviceNotification(windowHandle);
            }
        }


        //自定義windows事件處理函式
        private IntPtr UsbNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            //偵測USB的插入與拔除
            if (msg == USBDetector.WM_DEVICECHANGE)
            {
                // Only USB and RS232 mode rebuild the list when a device is plugged or unplugged;
                // Wi-Fi and Ethernet devices do not come from local hardware, so their lists stay
                // as they are.
                if (USBRadio.IsChecked == true)
                {
                    // The old list goes to viewmodel.removePort before it is cleared, so the view
                    // model still gets the previous entries; then the list is rebuilt.
                    viewmodel.removePort(deviceList);
                    deviceList.Clear();
                    getUSBInfoandUpdateView();
                    viewmodel.getDeviceObserve("usb");
                    // Selects the last device; when the filtered list is empty, Count - 1 is -1,
                    // which clears the selection.
                    DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                }
                else if (RS232Radio.IsChecked == true)
                {
                    viewmodel.removePort(deviceList);
                    deviceList.Clear();
                    getSerialPort();
                    viewmodel.getDeviceObserve("rs232");
                    DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                }
            }
            // handled stays false and zero is returned, so other hooks and the window's normal
            // handling still get the message.
            handled = false;
            return IntPtr.Zero;
        }

        //取得USB下的印表機的描述及SN碼
        //8.1及10可用
        public void getUSBSNandDescription()
        {
            // Each subkey of this device-interface class key is one device interface; OpenSubKey
            // returns null when the key is missing, and then no USB devices are added.
            RegistryKey pInterface = rkLocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceClasses\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}");

            if (pInterface != null)
            {
                foreach (var subkey in pInterface.GetSubKeyNames())
                {
                    // Only interfaces whose name contains the USB VID marker are treated as
                    // printers here.
                    if (subkey.Contains("##?#USB#VID"))
                    {
                        string deviceInstance = ((string)pInterface.OpenSubKey(subkey).GetValue("DeviceInstance"));
                        string USBSN = null;
                        string VIDPID = null;
                        // DeviceInstance has the form bus\VID&PID\serial, so with
                        // USB\VID_1234&PID_5678\ABC the VID/PID part is VID_1234&PID_5678 and the
                        // serial is ABC.
                        VIDPID = deviceInstance.Split('\\')[1];
                        USBSN = deviceInstance.Split('\\')[2];


                        // Port number and description are read from the Device Parameters key
                        // under the interface's "#" child key.
                        RegistryKey pDeviceParams = pInterface.OpenSubKey(subkey + "\\#\\Device Parameters");

                        String USBPortDescription = null;
                        int USBPortNumber = 0;

                        // If no Port Number value exists, USBPortNumber stays 0 and the port name
                        // becomes USB000.
                        if (pDeviceParams.GetValue("Port Number") != null)
                        {
                            USBPortNumber = (int)pDeviceParams.GetValue("Port Number");
                        }
                        bool isLinked = false;
                        //XP
                        if (OSVersion == "5.1")
                        {
                            // On OSVersion 5.1 the linked state comes from the Control key's
                            // Linked value, and a device is added only if that key exists. Other
                            // versions take it from the usbprint service list in
                            // getUSBConnectStatus.
                            RegistryKey pDeviceControl = pInterface.OpenSubKey(subkey + "\\#\\Control");
                            if (pDeviceControl != null)
                            {
                                // Linked is compared as a string, so only "1" counts as connected.
                                if (pDeviceControl.GetValue("Linked").ToString() == "1")
                                {
                                    isLinked = true;
                                }
                                else
                                {
                                    isLinked = false;
                                }

                                USBPortDescription = (string)pDeviceParams.GetValue("Port Description");
                                // When the description contains this marker, a space is inserted
                                // after the first eight characters, so ABCDEFGHXYZ becomes
                                // ABCDEFGH XYZ.
                                if (USBPortDescription.Contains("CALNETIA"))
                                {
                                    USBPortDescription = USBPortDescription.Insert(8, " ");
                                }

                                // ToString("D3") pads the port number to three digits, so port 1
                                // gives USB001 and port 12 gives USB012.
                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = USBSN,
                                    USBPortDescritption = USBPortDescription,
                                    USBDeviceInstance = deviceInstance,
                                    USBVIDPID = VIDPID,
                                    USBisLinked = isLinked,
                                    USBPortName = "USB" + USBPortNumber.ToString("D3")
                                };

                                deviceList.Add(device);
                            }
                        }
                        //8.1&10
                        else
                        {
                            // A null or empty description makes a Device with no
                            // USBPortDescritption; otherwise the description is kept, after the
                            // same space fix as in the 5.1 branch.
                            if (pDeviceParams.GetValue("Port Description")?.ToString() == "" || pDeviceParams.GetValue("Port Description") == null)
                            {
                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = USBSN,
                                    USBDeviceInstance = deviceInstance,
                                    USBVIDPID = VIDPID,
                                    USBPortName = "USB" + USBPortNumber.ToString("D3")
                                };

                                deviceList.Add(device);
                            }
                            else
                            {
                                USBPortDescription = (string)pDeviceParams.GetValue("Port Description");
                                if (USBPortDescription.Contains("CALNETIA"))
                                {
                                    USBPortDescription = USBPortDescription.Insert(8, " ");
                                }

                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = USBSN,
                                    USBPortDescritption = USBPortDescription,
                                    USBDeviceInstance = deviceInstance,
                                    USBVIDPID = VIDPID,
                                    USBPortName = "USB" + USBPortNumber.ToString("D3")
                                };

                                deviceList.Add(device);
                            }

                        }
                    }
                }

            }

        }
        //取得USB下的印表機的Port Name
        public void getUSBPortName()
        {
            // For each USBPRINT model key and each of its instances, the PortName value is copied
            // to every listed device whose description, with spaces turned into underscores,
            // contains the model key name; for example "ABC Printer" becomes ABC_Printer.
            RegistryKey USBPRINT = rkLocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USBPRINT");

            foreach (var name in USBPRINT.GetSubKeyNames())
            {
                RegistryKey printerName = USBPRINT.OpenSubKey(name);
                foreach (var instanceName in printerName.GetSubKeyNames())
                {
                    RegistryKey pDeviceParams = printerName.OpenSubKey(instanceName + "\\Device Parameters");
                    foreach (Device d in deviceList)
                    {
                        // A device with a null USBPortDescritption is not handled here, so this
                        // matching relies on every listed device having a description.
                        if (d.USBPortDescritption.Replace(" ", "_").Contains(name))
                        {
                            d.USBPortName = (string)pDeviceParams.GetValue("PortName");
                        }

                    }
                }
            }

        }
        //取得USB連線狀態
        public void getUSBConnectStatus()
        {
            // The usbprint service's Enum key holds a Count value and values named "0", "1" and so
            // on, each a device instance path of a connected printer.
            RegistryKey USBPRINT_service = rkLocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\usbprint\Enum");
            if (USBPRINT_service != null)
            {

                // With Count 2, values "0" and "1" are read, and each device whose
                // USBDeviceInstance equals one of them exactly is marked linked; devices not
                // listed keep their current flag.
                if ((int)USBPRINT_service.GetValue("Count") != 0)
                {
                    for (int i = 0; i < (int)USBPRINT_service.GetValue("Count"); i++)
                    {
                        Console.WriteLine(USBPRINT_service.GetValue(i.ToString()));
                        foreach (Device d in deviceList)
                        {
                            if (d.USBDeviceInstance == (string)USBPRINT_service.GetValue(i.ToString()))
                            {
                                d.USBisLinked = true;
                            }
                        }
                    }
                }
            }

        }

        //取得USB設備資訊與寫入View
        public void getUSBInfoandUpdateView()
        {
            // Fills deviceList from the registry first. On versions other than 5.1 the linked
            // state is then set from the usbprint service, because the listing step does not set
            // it there.
            getUSBSNandDescription();

            //xp並沒有USBPRINT 導致XP抓不到設備
            if (OSVersion != "5.1")
            {
                getUSBConnectStatus();
            }



            // Only linked devices reach the view model. Any exception from addDevice is swallowed,
            // so one bad entry does not stop the rest from being added.
            foreach (Device d in deviceList)
            {
                if (d.USBisLinked == true)
                {
                    try
                    {
                        viewmodel.addDevice(d);
                    }
                    catch (Exception)
                    {
                    }

                }
            }
        }

        //取得RS232設備資訊與寫入View
        private void getSerialPort()
        {

            // GetPortNames can return the same name twice, so the inner loop removes later copies
            // of portlist[i] before it is added. Decrementing j keeps the next element from being
            // skipped after RemoveAt. For COM1, COM3, COM1, the third entry is removed and COM1
            // and COM3 are each added once.
            List<string> portlist = SerialPort.GetPortNames().ToList();
            for (int i = 0; i < portlist.Count; i++)
            {
                for (int j = i + 1; j < portlist.Count; j++)
                {
                    if (portlist[i] == portlist[j])
                    {
                        //有時候會顯示兩個相同的com名稱 所以要去掉一個
                        portlist.RemoveAt(j--);
                    }

                }

                // Each unique port becomes an rs232 Device that is added to both deviceList and
                // the view model.
                Device device = new Device();
                device.DeviceType = "rs232";
                device.RS232PortName = portlist[i];
                deviceList.Add(device);
                viewmodel.addDevice(device);

            }
        }




        private void getEthernetInfo()
        {


            // Ethernet mode has at most one device, the one stored under the "Device" key of the
            // application properties; if that key is empty, nothing is added.
            if (Application.Current.Properties["Device"] != null)
            {
                Device d = (Device)Application.Current.Properties["Device"];
                viewmodel.addDevice(d);
            }
        }

        //wifi ssid與port寫入下拉選單
        private void getWifiInfo()
        {
            // Wi-Fi mode reads the same "Device" application property as Ethernet; the view
            // model's type filter afterwards decides whether it shows.
            if (Application.Current.Properties["Device"] != null)
            {
                Device d = (Device)Application.Current.Properties["Device"];
                viewmodel.addDevice(d);
            }
        }
        //設備種類改變的事件
        private void ConnectType_SelectionChanged(object sender, RoutedEventArgs e)
        {
            //USB
            if (USBRadio.IsChecked == true)
            {
                // Each mode follows the same order: set DeviceType, adjust the layout, clear
                // deviceList, fill it for the new type, filter the view model by the type string
                // and select the last device. The type strings must match the DeviceType values
                // given to each Device.
                DeviceType = "USB";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getUSBInfoandUpdateView();
                viewmodel.getDeviceObserve("usb");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
            }
            //WIFI
            else if (WIFIRadio.IsChecked == true)
            {
                DeviceType = "WIFI";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getWifiInfo();
                viewmodel.getDeviceObserve("wifi");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
            }
            //RS232
            else if (RS232Radio.IsChecked == true)
            {
                DeviceType = "RS232";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getSerialPort();
                viewmodel.getDeviceObserve("rs232");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;

            }
            //ETHERNET
            else if (EthernetRadio.IsChecked == true)
            {
                DeviceType = "Ethernet";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getEthernetInfo();
                viewmodel.getDeviceObserve("ethernet");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;

            }
        }

        //切換設備類型的時候所顯 示的UI
        public void ChangeUI_AfterChangePort()
        {
            // The drop-down is widest in USB mode (243) because no extra button is shown next to
            // it. Wi-Fi and RS232 use 153 with the scan or connection-setting button, and Ethernet
            // uses 193 with the Ethernet scan button.
            if (USBRadio.IsChecked == true)
            {
                DeviceSelect.Width = 243;
                ScanDeviceBtn.Visibility = Visibility.Hidden;
                ConnectSettingBtn.Visibility = Visibility.Hidden;
                ScanEthernetBtn.Visibility = Visibility.Hidden;
            }
            else if (WIFIRadio.IsChecked == true)
            {
                DeviceSelect.Width = 153;
                ScanDeviceBtn.Visibility = Visibility.Visible;
                ConnectSettingBtn.Visibility = Visibility.Hidden;
                ScanEthernetBtn.Visibility = Visibility.Hidden;
            }
            else if (RS232Radio.IsChecked == true)
            {
                DeviceSelect.Width = 153;
                ConnectSettingBtn.Visibility = Visibility.Visible;
                DeviceSelect.Visibility = Visibility.Visible;
                ScanDeviceBtn.Visibility = Visibility.Hidden;
                ScanEthernetBtn.Visibility = Visibility.Hidden;
            }
            else if (EthernetRadio.IsChecked == true)
            {
                DeviceSelect.Width = 193;
                ScanDeviceBtn.Visibility = Visibility.Hidden;
                ConnectSettingBtn.Visibility = Visibility.Hidden;
                ScanEthernetBtn.Visibility = Visibility.Visible;
            }

        }

        //根據下拉選單內的值 ，取得相對應選項的Path
        private void Device_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //USB設備
            if (USBRadio.IsChecked == true)
            {
                // For USB the selected Device's VID/PID and serial are matched against the
                // interface subkey names to build the device path; a null selection matches
                // nothing and leaves USBpath as it was.
                Device d = DeviceSelect.SelectedItem as Device;
                string path = null;
                RegistryKey pInterface = rkLocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceClasses\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}");
                if (pInterface != null)
                {
                    foreach (var subkey in pInterface.GetSubKeyNames())
                    {
                        // Contains is case-sensitive, so the serial must appear in the subkey name
                        // with the same letter case as stored in the Device.
                        if (subkey.Contains("##?#USB#VID") && d != null && subkey.Contains(d.USBVIDPID) && subkey.Contains(d.USBSN))
                        {
                            path = "\\\\?\\" + subkey.ToLowerInvariant().Substring(4);
                            break;
                        }

                    }
                    if (path != null)
                    {
                        USBpath = path.Replace(d.USBSN.ToLowerInvariant(), d.USBSN);
                    }
                }
            }
            //WIFI設備
            else if (WIFIRadio.IsChecked == true)
            {
                // SelectedIndex is -1 while the list is being cleared or refilled, so the stored
                // Wi-Fi address and port are kept until a real selection arrives.
                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device WiFi_d = DeviceSelect.SelectedItem as Device;
                    WIFIIPAddress = WiFi_d.WIFIIP;
                    WifiPortNo = WiFi_d.WIFIPort;
                }
            }
            //RS232
            else if (RS232Radio.IsChecked == true)
            {
                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device dd = DeviceSelect.SelectedItem as Device;
                    RS232PortName = dd.RS232PortName;
                }
            }
            //ETHERNET設備
            else if (EthernetRadio.IsChecked == true)
            {
                // Besides IP and port, the Ethernet branch also shows the device's MAC address in
                // NetMacAddLabel.
                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device d = DeviceSelect.SelectedItem as Device;
                    EthernetIP = d.EthernetIP;
                    EthernetPort = d.EthernetPort;
                    NetMacAddLabel.Content = d.EthernetMac;
                }
            }
        }
    }
}
