/*
 * Sets up the main printer utility window and handles its keyboard and text input. The constructor
 * checks for .NET Framework 4 in the registry and builds the controls. It applies language, theme
 * and brand settings, binds a DeviceViewModel as DataContext, fills combo boxes and disables write
 * buttons until their data is read. Once the content has rendered, it adds a global key handler,
 * USB detection and default serial settings. Hidden Ctrl+Alt shortcuts open an extra dialog,
 * request the GAP ADC file over the active connection, or turn on logging. Changing UnitCom
 * converts every length field from the unit stored in unitType to the new one. Helpers check
 * panels for empty fields, filter typed characters, and set Config change flags for edited length
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using PirnterUtility.ViewModels;
using PirnterUtility.Tool;
using System.IO.Ports;
using PirnterUtility.Models;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Windows.Resources;
using System.Windows.Markup;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region parameter
        //create viewmodel
        DeviceViewModel viewmodel { set; get; }

        //the color format of image is valid or not
        public static bool isFormat { set; get; }

        /// <summary>
        /// Starts as the four-letter text "null", not a null reference, so a null test does not
        /// tell whether a file was chosen.
        /// </summary>
        private string uploadFileData = "null";

        //read registry
        private RegistryKey rkLocalMachine = Registry.LocalMachine;

        //for find which USB COM port is printer
        private List<Device> deviceList = new List<Device> { };

        //read file usage for config Tool
        private int GN_SETTING = 1;
        /// <summary>
        /// Together with GN_SETTING, these give each config section a distinct code from 1 to 5.
        /// </summary>
        private int SYSTEM_SETTING = 2;        
        private int PI_SETTING = 3;
        private int RF_SETTING = 4;
        private int RFM_SETTING = 5;

        //timer
        private int timeoutSetting = 7;
        /// <summary>
        /// Starts at the same value as timeoutSetting, 7.
        /// </summary>
        private int countTimer = 7;

        //kiosk
        private List<FileListItems> items = new List<FileListItems>(); 
        #endregion

        //constructor
        public MainWindow()
        {
            // Runs before InitializeComponent, so no control exists yet; if no v4 subkey is found
            // it shows a message and closes the window.
            DetectFramework();
            startPingThread();
            // Every control access below depends on this call having built the XAML tree.
            InitializeComponent();
            setDefaultLanguage();
            setDefaultTheme();
            setDefaultUI();
            setDefaultPrinterConfigExpand();
            viewmodel = new DeviceViewModel();
            // The view model is attached only after the language, theme and UI defaults, so
            // bindings resolve against a window that is already set up.
            this.DataContext = viewmodel;
            Version osVersion = System.Environment.OSVersion.Version;
            // Keeps only major and minor, for example version 6.1.7601 gives "6.1".
            OSVersion = osVersion.Major.ToString() + "." + osVersion.Minor.ToString();
            // USB is the connection chosen at start.
            USBRadio.IsChecked = true;

            //init
            initialCombobox();
            // The other fields in this block are filled with eight-character default texts.
            NumberOfCharactersReadTxt.Text = "12";  //讀取EPC, TID內容：擷取字元數
            WriteDataUnlockPwdTxt.Text = "00000000";  //寫入使用者區塊：解鎖密碼
            WriteDataLockPwdTxt.Text = "00000000";   //寫入使用者區塊：鎖定密碼
            SetAccessPwdUnlockPwdTxt.Text = "00000000";  //設定存取密碼：解鎖密碼
            SetAccessPwdLockPwdTxt.Text = "00000000";   //設定存取密碼：鎖定密碼
            OldAccessPwdTxt1.Text = "00000000";          //Kill EPC：舊的存取密碼
            KillOldAccessPwdTxt.Text = "00000000";       //Kill EPC：舊的存取密碼
            KillNewAccessPwdTxt.Text = "00000000";       //Kill EPC：新的存取密碼
            OldAccessPwdTxt2.Text = "00000000";          //Disable/Enable and Disable Secure EPC：舊的存取密碼
            KillPwdTxt1.Text = "00000000";              //Disable/Enable and Disable Secure EPC：Kill密碼
            // The key handler, USB detection and serial defaults are set only when the window
            // first renders, not in the constructor, so a key press before then is not seen.
            ContentRendered += new EventHandler(WindowThd_ContentRendered);
            WriteGNBtn.IsEnabled = false;
            SetRFIDBtn.IsEnabled = false;
            WriteRFIDModuleBtn.IsEnabled = false;
            SetSensorBtn.IsEnabled = false;
            // Like the four above, these are turned on once their data is read or file chosen
            foreach (UIElement element in new UIElement[] { SetSysBtn, WriteNetBtn, SetRS232Btn, WriteWIFIBtn, WriteBlueBtn,
                UploadFileBtn, GapDetTypeWriteBtn, CutterOnOffWriteBtn, RewinderOnOffWriteBtn, WifiFreqWriteBtn, LabelWidthTxt,
                LayoutHeightTxt, GapOffsetTxt, BLineFeedLenTxt, ContinueOffsetTxt, ReferenceXTxt, ReferenceYTxt })
                element.IsEnabled = false;
            // Passes false for all three option device buttons, like the disabled controls above.
            setOptionDeviceBtnEnabled(false, false, false);

            // The OK caption is read from the current resources once, at construction.
            PrinterUtility.Tool.MessageBoxManager.Register();
            PrinterUtility.Tool.MessageBoxManager.OK = this.FindResource("OK") as String;



            // Brand branches are checked in order and only the first true flag applies, so
            // Ixvenor wins over Release, and Release wins over NoBrand.
            if (IsIxvenor == true)
            {
                // The Ixvenor brand swaps the logo for a packaged image and moves it down 6 units,
                // with a fixed height of 58.
                WindowTitle.Title = this.FindResource("WindowTitleIxvenor") as String;
                Logo.Source = new BitmapImage(new Uri("Images/ixvenor_icon.png", UriKind.RelativeOrAbsolute));
                Logo.Margin = new Thickness(0, 6, 0, 0);
                Logo.Height = 58;
            }
            else if(IsRelease == true)
            {
                // The Release brand changes only the title and keeps the default logo.
                WindowTitle.Title = this.FindResource("WindowTitleRelease") as String;
            }
            else if(IsNoBrand == true)
            {
                //change title
                WindowTitle.Title = this.FindResource("WindowTitleNoBrand") as String;

                //terminal icon
                LogoHeightRowDefin1.Height = new GridLength(0);
                // For NoBrand the logo row is given 0 height and the next row a fixed 415, so the
                // freed space goes to the panel below.
                LogoHeightRowDefin2.Height = new GridLength(415);
                Logo.Visibility = Visibility.Collapsed;

                //label move, uBoot version
                UIElement uBootVersionLab = PrinterMoreInfoStackPanel.FindName("BootstrapeVersionLab") as UIElement;
                // Both elements are found by name through the stack panel's name scope before they
                // are moved.
                UIElement uBootVersion = PrinterMoreInfoStackPanel.FindName("BootstrapeVersionTxt") as UIElement;
                // In WPF an element can have only one parent, so each element must be removed from
                // the old panel before it is inserted into the new one; inserting first would
                // throw.
                PrinterMoreInfoStackPanel.Children.Remove(uBootVersionLab);
                PrinterMoreInfoStackPanel.Children.Remove(uBootVersion);
                // Index 11 must not exceed the child count of PrinterInfoStackPanel, or Insert
                // throws; inserting the label first puts the text box right after it at 12.
                PrinterInfoStackPanel.Children.Insert(11, uBootVersionLab);
                PrinterInfoStackPanel.Children.Insert(12, uBootVersion);

                //text box set
                uBootVersionTxt.Margin = new Thickness(10, 0, 10, 5);
                // Width and margin are changed so the moved box fits in its new panel.
                BootstrapeVersionTxt.Width = 225;
                BootstrapeVersionTxt.Margin = new Thickness(0, 0, 0, 5);
            }
            
        }
        //Window open finished
        private void WindowThd_ContentRendered(object sender, EventArgs e)
        {
            //Gobal Key Event
            this.KeyDown += new KeyEventHandler(MainWindow_KeyDown);

            //USB BroadCast
            registerUSBdetect();

            //暫時做為printer config的使用
            RS232Initial();
        }

        //Global Key Event
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the live key state, so only the left Ctrl and left Alt keys
            // count. The three shortcuts are separate ifs, not else-ifs, so each one is tested on
            // every key press.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.M))
            {
                // The dialog gets the connection data of the active DeviceType only; fields for
                // other transports stay unset.
                PrinterUtility.ImplicitFunction mw = new PrinterUtility.ImplicitFunction();
                mw.DeviceType = DeviceType;

                // The match is exact and case-sensitive; any other DeviceType passes only the type
                // itself.
                switch (DeviceType)
                {
                    case "USB":
                        mw.USBpath = USBpath;
                        break;
                    case "WIFI":
                        mw.WIFIIPAddress = WIFIIPAddress;
                        mw.WifiPortNo = WifiPortNo;
                        break;
                    case "RS232":
                        mw.RS232PortName = RS232PortName;
                        break;
                    case "Ethernet":
                        mw.EthernetIP = EthernetIP;
                        mw.EthernetPort = EthernetPort;
                        break;
                }
                // The dialog is opened with the connection values copied above.
                windowInitial(mw);
            }

            //convert GAPADCFILEALL to CSV
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.F))
            {
                // The command text is the same for each transport except for the third field, U,
                // R, W or E, which names the transport; an unmatched DeviceType sends nothing.
                if (DeviceType == "USB")
                {
                    USBConnectAndSendCmd("Default", "&TEST,READ,U,GAPADCFILEALL\r\n", null, false);
                }
                else if (DeviceType == "RS232")
                {
                    SerialPortConnect("Default", "&TEST,READ,R,GAPADCFILEALL\r\n", null, false);
                }          
                else if (DeviceType == "WIFI")
                {
                    // Wi-Fi and Ethernet share the socket path, and the first argument, W or E,
                    // picks between them.
                    SocketConnectAndSendCmd("W", "Default", "&TEST,READ,W,GAPADCFILEALL\r\n", null, false);
                }
                else if (DeviceType == "Ethernet")
                {
                    SocketConnectAndSendCmd("E", "Default", "&TEST,READ,E,GAPADCFILEALL\r\n", null, false);
                }
            }

            //Write log
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.L))
            {
                // Once set, the flag stays on; none of these shortcuts clears it.
                isWriteLog = true;
                // The message is a fixed Chinese text, not a resource, so it does not follow the
                // chosen language.
                MessageBox.Show("已啟動紀錄log功能");
            }
        }

        //detect framework
        public void DetectFramework()
        {
            // Reads the subkeys under the NDP key in HKEY_LOCAL_MACHINE, where each installed
            // framework line has its own subkey.
            RegistryKey installedVersions = rkLocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
            bool findFramework4 = false;
            string[] versionNames = installedVersions.GetSubKeyNames();
            // The names are copied into the array first, so the key can be closed before the loop.
            installedVersions.Close();
            foreach(string versionName in versionNames)
            {
                // The match is exact and case-sensitive: a subkey named "v4.0" alone would not
                // count.
                if(versionName == "v4")
                {
                    findFramework4 = true;
                    break;
                }
            }
            
            
            if(findFramework4 == false)
            {
                MessageBox.Show(this.FindResource("NOFramework4.0") as String);
                Close();
            }
        }

        //RS232 init
        private void RS232Initial()
        {
            // These go into Application.Current.Properties, which is shared by the whole
            // application. Any window that reads these keys sees 9600 baud, 8 data bits, no
            // parity, one stop bit and no flow control until they are changed. The key names,
            // spelling included, must match where they are read.
            Application.Current.Properties["BaudRateSetting"] = 9600;
            Application.Current.Properties["DataBitsSetting"] = 8;
            Application.Current.Properties["ParitySetting"] = System.IO.Ports.Parity.None;
            Application.Current.Properties["StopBitsSetting"] = StopBits.One;
            Application.Current.Properties["FlowContorlSetting"] = Handshake.None;
        }

        #region Initial
        /// <summary>
        /// Builds the numeric item lists. Each value's position is the SelectedIndex the control
        /// reports.
        /// </summary>
        private void initialCombobox()
        {
            List<int> DensityComList = new List<int> { };
            List<int> SpeedComList = new List<int> { };
            List<int> TagTypeComList = new List<int> { };
            List<int> WriteRetriesComList = new List<int> { };
            List<int> TryEncodingLabelsComList = new List<int> { };
            List<int> VoidPrintSpeedComList = new List<int> { };
            List<int> BaudRateComList = new List<int> { };
            //set DensityComList
            for (int k = 0; k <= 15; k++)
            {
                if (k < 15)
                {
                    SpeedComList.Add(k + 1);
                }
                DensityComList.Add(k);
            }
            DensityCom.ItemsSource = DensityComList;
            SpeedCom.ItemsSource = SpeedComList;

            // Tag types are 1 to 10.
            for (int k = 1; k <= 10; k++)
            {
                TagTypeComList.Add(k);
            }
            // With k from 0 to 10, WriteRetries gets 0 to 10, TryEncodingLabels gets 1 to 10 while
            // k < 10, and VoidPrintSpeed gets k + 2 while k < 9, giving 2 to 10.
            for (int k = 0; k <= 10; k++)
            {
                if (k < 10)
                {
                    TryEncodingLabelsComList.Add(k + 1);
                }
                if (k < 9)
                {
                    VoidPrintSpeedComList.Add(k + 2);
                }
                WriteRetriesComList.Add(k);
            }
            TagTypeCom.ItemsSource = TagTypeComList;
            WriteRetriesCom.ItemsSource = WriteRetriesComList;
            TryEncodingLabelsCom.ItemsSource = TryEncodingLabelsComList;
            VoidPrintSpeedCom.ItemsSource = VoidPrintSpeedComList;

            // The standard serial rates from 1200 to 115200, each double the one before except the
            // step from 38400 to 57600.
            BaudRateComList.Add(1200);
            BaudRateComList.Add(2400);
            BaudRateComList.Add(4800);
            BaudRateComList.Add(9600);
            BaudRateComList.Add(19200);
            BaudRateComList.Add(38400);
            BaudRateComList.Add(57600);
            BaudRateComList.Add(115200);
            BaudRateCom.ItemsSource = BaudRateComList;

            // Index 1 selects mm as the starting unit.
            UnitCom.SelectedIndex = 1;
            // The remaining lists come from ListItems, not from literals here.
            CharBitCom.ItemsSource = ListItems.getCharBitsList();
            EmulationTypeCom.ItemsSource = ListItems.getEmulationList();
            KBDLanCom.ItemsSource = ListItems.getKBDCountryList();
        }

        // Fills the combo boxes that initialCombobox, InitializeLayout and the run-time code leave
        // empty. Item i is the SelectedIndex the code maps, so the order matters.
        private void InitializeComboBoxItems()
        {
            // Numbers and codes are shown as they are; words come from the language dictionary.
            void AddTexts(ComboBox box, params string[] texts)
            {
                // Plain strings go in as the items themselves.
                foreach (string text in texts)
                    box.Items.Add(text);
            }
            void AddKeys(ComboBox box, params string[] keys)
            {
                foreach (string key in keys)
                {
                    // SetResourceReference makes the content a dynamic resource reference, so
                    // swapping the language dictionary relabels these items without rebuilding the
                    // box.
                    ComboBoxItem item = new ComboBoxItem();
                    item.SetResourceReference(ContentControl.ContentProperty, key);
                    box.Items.Add(item);
                }
            }
            string[] Numbers(int from, int count)
            {
                // Numbers(1, 16) gives "1" to "16" and Numbers(0, 16) gives "0" to "15".
                return Enumerable.Range(from, count).Select(i => i.ToString()).ToArray();
            }

            // The order dot, mm, cm, inch must stay, because UnitCom_SelectionChanged maps indexes
            // 0 to 3 to these units.
            AddTexts(UnitCom, "dot", "mm", "cm", "inch");
            AddTexts(language, "繁體中文", "简体中文", "English");
            AddKeys(themeCombobox, "ItemDark", "ItemLight");
            // GN settings
            AddKeys(ThermalModeCom, "ItemThermalTransfer", "ItemDirectThermal");
            AddKeys(LabelTypeCom, "ItemGap", "ItemBlackMark", "ItemContinuous");
            AddTexts(DirectionCom, "0", "1");
            // For each of these, index 0 is Off and index 1 is On.
            foreach (ComboBox box in new[] { MirrorCom, DrawReverseCom, OnDemandCom, ReverseSensorCom,
                CoverCloseAutoFeedCom, BackAfterCut, CutActionCom, RemoveBlankCom })
                AddKeys(box, "ItemOff", "ItemOn");
            // Item 4 is sent as 5.
            AddKeys(PostPrintActionCom, "ItemNone", "ItemTearOff", "ItemPeelOff", "ItemCutter", "ItemRewind");
            AddKeys(TypeCom, "ItemSeeThrough", "ItemReflective");
            AddKeys(CutModeCom, "ItemFullCut", "ItemPartialCut");
            // System settings
            AddKeys(AutoEmulateCom, "ItemOff", "ItemOn");
            // The storage items use the resource keys Dram, Flash and Nand, so their text also
            // comes from the dictionary.
            AddKeys(StorageDeveCom, "Dram", "Flash", "Nand");
            AddTexts(LcdLanCom, "English", "繁體中文", "简体中文");
            // Sensor settings: emit levels are sent as index + 1, read levels as the index
            foreach (ComboBox box in new[] { AutoSeeLevelCom, AutoRefLevelCom, RibbonSilverTailCom })
                AddKeys(box, "ItemOff", "ItemOn");
            // Emit levels show 1 to 16; read levels show 0 to 15.
            AddTexts(ManSeeEmitLevelCom, Numbers(1, 16));
            AddTexts(ManRefEmitLevelCom, Numbers(1, 16));
            AddTexts(ManSeeReadLevelCom, Numbers(0, 16));
            AddTexts(ManRefReadLevelCom, Numbers(0, 16));
            // RFID settings
            foreach (ComboBox box in new[] { AdaptiveAntennaCom, ReadWriteAfterCutCom, RfidCalibrateModeCom, ShiftRWPositionCom })
                AddKeys(box, "ItemOff", "ItemOn");
            // Sent as 'N', 'P', 'E'.
            AddKeys(ErrorHandlingCom, "ItemNone", "ItemPause", "ItemError");
            // Wi-Fi, RS232, Ethernet
            AddTexts(WifiModeCome, "AP");
            // AP is index 0 and Infrastructure index 1; CheckWifiTextBoxEmpty treats index 1 as
            // the mode where the AP name may be empty.
            AddKeys(WifiModeCome, "ItemInfrastructure");
            // Auth codes 0, 2, 3.
            AddTexts(AuthCom, "OPEN", "WPA-PSK", "WPA2-PSK");
            // Static IP is index 0 and DHCP index 1; one box can hold both a ComboBoxItem and a
            // plain string.
            AddKeys(IPModeCome, "ItemStaticIP");
            AddTexts(IPModeCome, "DHCP");
            AddKeys(ParityCom, "ItemNone", "ItemOdd", "ItemEven");
            // Flow control indexes are None 0, XON/XOFF 1 and RTS/CTS 2.
            AddKeys(FlowControlCom, "ItemNone");
            AddTexts(FlowControlCom, "XON/XOFF", "RTS/CTS");
            AddTexts(DatabitsCom, "7", "8");
            AddTexts(StopBitsCom, "1", "2");
            AddKeys(NetIPModeCome, "ItemStaticIP");
            AddTexts(NetIPModeCome, "DHCP");
            // Printer functions
            AddKeys(DiskCom, "Dram", "Flash", "Nand");
            AddTexts(WifiModuleBrandCom, "0", "1");
            // Read back as FB:1, FB:2, FB:3.
            AddTexts(WifiFreqCom, "2.4 GHz", "5 GHz", "2.4 GHz + 5 GHz");
            // Sent as index + 1.
            AddTexts(ModuleBrandCom, "1", "2");
            // These two boxes list On before Off, so index 0 means On here, unlike the Off/On
            // boxes above.
            AddKeys(CutterOnOffCom, "ItemOn", "ItemOff");
            AddKeys(RewinderOnOffCom, "ItemOn", "ItemOff");
            AddTexts(GapDetTypeCom, "0", "1");
            // Sent as r, f, e.
            AddKeys(MemoryCom, "Dram", "Flash", "Nand");
            // Memory starts on Dram, both in the box and in the radio button.
            MemoryCom.SelectedIndex = 0;
            DramRadio.IsChecked = true;
            // Regulation codes 1 to 13 stand before the named items of codes 14 to 16
            for (int code = 1; code <= 13; code++)
                RFRegulationsCom.Items.Insert(code - 1, code.ToString("X2"));
            // UHF Gen2 and GJB: unlock is sent as U or O, lock as L or P
            AddTexts(WriteDataMemoryBankGen2Com, "EPC", "USER");
            // Gen2 read lists EPC, TID and USER at indexes 0 to 2.
            AddTexts(ReadDataMemoryBankCom, "EPC", "TID", "USER");
            foreach (ComboBox box in new[] { WriteDataUnlockCom, SetAccessPwdUnlockCom, KillUnlockCom })
                AddKeys(box, "ItemUnlock", "ItemPermaUnlock");
            foreach (ComboBox box in new[] { WriteDataLockCom, SetAccessPwdLockCom, KillLockCom })
                AddKeys(box, "ItemLock", "ItemPermaLock");
            // Sent as E, U, 2, 3, F, T.
            AddTexts(StatusMemoryBankCom, "EPC", "USER", "USER 2", "USER 3");
            // Security takes index 4, between USER 3 and TID.
            AddKeys(StatusMemoryBankCom, "ItemSecurity");
            AddTexts(StatusMemoryBankCom, "TID");
            AddTexts(WriteDataMemoryBankCom, "EPC", "USER", "USER 2", "USER 3");
            AddTexts(ReadDataMemoryBankGJBCom, "EPC", "TID", "USER", "USER 2", "USER 3");
            // GPIO: the texts of SetGPIOSignalState, SetGPOCondition and SetGPIFunction
            foreach (ComboBox box in new[] { SignalStateGPO1Com, SignalStateGPO2Com, SignalStateGPO3Com, SignalStateGPO4Com,
                SignalStateGPO5Com, SignalStateGPO6Com, SignalStateGPO7Com,
                SignalStateGPI1Com, SignalStateGPI2Com, SignalStateGPI3Com, SignalStateGPI4Com })
                AddTexts(box, "HIGH", "LOW", "POS", "NEG");
            // Each GPO condition box lists the same nine conditions in the same order.
            foreach (ComboBox box in new[] { ConditionGPO1Com, ConditionGPO2Com, ConditionGPO3Com, ConditionGPO4Com,
                ConditionGPO5Com, ConditionGPO6Com, ConditionGPO7Com })
                AddTexts(box, "FAULT", "FAULT RIBBON", "FAULT PAPER", "FAULT CARRIAGE", "FAULT CUTTER", "PAUSE",
                    "TAKELABEL", "IDLE", "PRINT");
            // Each GPI condition box lists the same eight actions in the same order.
            foreach (ComboBox box in new[] { ConditionGPI1Com, ConditionGPI2Com, ConditionGPI3Com, ConditionGPI4Com })
                AddTexts(box, "PAUSE", "PAUSE ON", "PAUSE OFF", "PRINT", "PRINT n", "CUT", "FEED n", "FORMFEED");
        }

        //Combobox選擇換單位
        private void UnitCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means nothing is selected, and then nothing is converted.
            if (UnitCom.SelectedIndex != -1)
            {
                // Each branch does the same steps. It fills empty fields with "0", converts every
                // length field from the old unit in unitType to the new unit, stores the new unit,
                // sets the ReserveBlankLenTxt margin and updates the unit labels.
                if (UnitCom.SelectedIndex == 0)
                {
                    // When unitType has no value yet, as on the first selection, the fields are
                    // not converted and only the unit is recorded.
                    if (unitType != null)
                    {
                        // double.Parse throws FormatException on text it can't read, so empty
                        // fields are set to "0" before any parsing; GN panel boxes are handled by
                        // this call and the other three boxes by the checks below.
                        CheckUnitColumnNotEmpty();
                        if (PositionTagTxt.Text == "")
                        {
                            PositionTagTxt.Text = "0";
                        }
                        if (LengthOfVoidPrintoutTxt.Text == "")
                        {
                            LengthOfVoidPrintoutTxt.Text = "0";
                        }
                        if (ReserveBlankLenTxt.Text == "")
                        {
                            ReserveBlankLenTxt.Text = "0";
                        }
                        // Each value is parsed with the current culture and passed with the old
                        // unit, so unitType must not change until every field is done.
                        FeedOffsetBox.Text = UnitChange.OtherstoPixel(double.Parse(FeedOffsetBox.Text), unitType);
                        LabelWidthTxt.Text = UnitChange.OtherstoPixel(double.Parse(LabelWidthTxt.Text), unitType);
                        LabelHeightTxt.Text = UnitChange.OtherstoPixel(double.Parse(LabelHeightTxt.Text), unitType);
                        LayoutHeightTxt.Text = UnitChange.OtherstoPixel(double.Parse(LayoutHeightTxt.Text), unitType);
                        GapDistanceTxt.Text = UnitChange.OtherstoPixel(double.Parse(GapDistanceTxt.Text), unitType);
                        GapOffsetTxt.Text = UnitChange.OtherstoPixel(double.Parse(GapOffsetTxt.Text), unitType);
                        BLineThicknessTxt.Text = UnitChange.OtherstoPixel(double.Parse(BLineThicknessTxt.Text), unitType);
                        BLineFeedLenTxt.Text = UnitChange.OtherstoPixel(double.Parse(BLineFeedLenTxt.Text), unitType);
                        ContinueOffsetTxt.Text = UnitChange.OtherstoPixel(double.Parse(ContinueOffsetTxt.Text), unitType);
                        ReferenceXTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReferenceXTxt.Text), unitType);
                        ReferenceYTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReferenceYTxt.Text), unitType);
                        PositionTagTxt.Text = UnitChange.OtherstoPixel(double.Parse(PositionTagTxt.Text), unitType);
                        LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoPixel(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);
                        ReserveBlankLenTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReserveBlankLenTxt.Text), unitType);
                    }
                    // Set only after all conversions, because each conversion above reads the
                    // previous unit from it.
                    unitType = "dot";

                    // In Chinese the box sits 1 unit from the left, otherwise 11; the cm branch
                    // uses 4 and 15 instead.
                    if (CurrentLanguage == "zh-TW" || CurrentLanguage == "zh-CN")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(11, 5, 0, 7);
                    }

                    setLabelUnitType(unitType);
                }
                else if (UnitCom.SelectedIndex == 1)
                {
                    if (unitType != null)
                    {
                        CheckUnitColumnNotEmpty();
                        if (PositionTagTxt.Text == "")
                        {
                            PositionTagTxt.Text = "0";
                        }
                        if (LengthOfVoidPrintoutTxt.Text == "")
                        {
                            LengthOfVoidPrintoutTxt.Text = "0";
                        }
                        if (ReserveBlankLenTxt.Text == "")
                        {
                            ReserveBlankLenTxt.Text = "0";
                        }
                        FeedOffsetBox.Text = UnitChange.OtherstoMillim(double.Parse(FeedOffsetBox.Text), unitType);
                        LabelWidthTxt.Text = UnitChange.OtherstoMillim(double.Parse(LabelWidthTxt.Text), unitType);
                        LabelHeightTxt.Text = UnitChange.OtherstoMillim(double.Parse(LabelHeightTxt.Text), unitType);
                        LayoutHeightTxt.Text = UnitChange.OtherstoMillim(double.Parse(LayoutHeightTxt.Text), unitType);
                        GapDistanceTxt.Text = UnitChange.OtherstoMillim(double.Parse(GapDistanceTxt.Text), unitType);
                        GapOffsetTxt.Text = UnitChange.OtherstoMillim(double.Parse(GapOffsetTxt.Text), unitType);
                        BLineThicknessTxt.Text = UnitChange.OtherstoMillim(double.Parse(BLineThicknessTxt.Text), unitType);
                        BLineFeedLenTxt.Text = UnitChange.OtherstoMillim(double.Parse(BLineFeedLenTxt.Text), unitType);
                        ContinueOffsetTxt.Text = UnitChange.OtherstoMillim(double.Parse(ContinueOffsetTxt.Text), unitType);
                        ReferenceXTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReferenceXTxt.Text), unitType);
                        ReferenceYTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReferenceYTxt.Text), unitType);
                        PositionTagTxt.Text = UnitChange.OtherstoMillim(double.Parse(PositionTagTxt.Text), unitType);
                        LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoMillim(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);
                        ReserveBlankLenTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReserveBlankLenTxt.Text), unitType);
                    }
                    unitType = "mm";

                    if (CurrentLanguage == "zh-TW" || CurrentLanguage == "zh-CN")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(11, 5, 0, 7);
                    }

                    setLabelUnitType(unitType);
                }
                else if (UnitCom.SelectedIndex == 2)
                {
                    // Unlike the dot and mm branches, this branch converts without testing
                    // unitType first.
                    CheckUnitColumnNotEmpty();
                    if (PositionTagTxt.Text == "")
                    {
                        PositionTagTxt.Text = "0";
                    }
                    if (LengthOfVoidPrintoutTxt.Text == "")
                    {
                        LengthOfVoidPrintoutTxt.Text = "0";
                    }
                    if (ReserveBlankLenTxt.Text == "")
                    {
                        ReserveBlankLenTxt.Text = "0";
                    }
                    FeedOffsetBox.Text = UnitChange.OtherstoCm(double.Parse(FeedOffsetBox.Text), unitType);
                    LabelWidthTxt.Text = UnitChange.OtherstoCm(double.Parse(LabelWidthTxt.Text), unitType);
                    LabelHeightTxt.Text = UnitChange.OtherstoCm(double.Parse(LabelHeightTxt.Text), unitType);
                    LayoutHeightTxt.Text = UnitChange.OtherstoCm(double.Parse(LayoutHeightTxt.Text), unitType);
                    GapDistanceTxt.Text = UnitChange.OtherstoCm(double.Parse(GapDistanceTxt.Text), unitType);
                    GapOffsetTxt.Text = UnitChange.OtherstoCm(double.Parse(GapOffsetTxt.Text), unitType);
                    BLineThicknessTxt.Text = UnitChange.OtherstoCm(double.Parse(BLineThicknessTxt.Text), unitType);
                    BLineFeedLenTxt.Text = UnitChange.OtherstoCm(double.Parse(BLineFeedLenTxt.Text), unitType);
                    ContinueOffsetTxt.Text = UnitChange.OtherstoCm(double.Parse(ContinueOffsetTxt.Text), unitType);
                    ReferenceXTxt.Text = UnitChange.OtherstoCm(double.Parse(ReferenceXTxt.Text), unitType);
                    ReferenceYTxt.Text = UnitChange.OtherstoCm(double.Parse(ReferenceYTxt.Text), unitType);
                    PositionTagTxt.Text = UnitChange.OtherstoCm(double.Parse(PositionTagTxt.Text), unitType);
                    LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoCm(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);
                    ReserveBlankLenTxt.Text = UnitChange.OtherstoCm(double.Parse(ReserveBlankLenTxt.Text), unitType);
                    // Recorded after conversion, for the same reason as in the dot branch.
                    unitType = "cm";

                    if (CurrentLanguage == "zh-TW" || CurrentLanguage == "zh-CN")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(4, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(15, 5, 0, 7);
                    }

                    setLabelUnitType(unitType);
                }
                else if (UnitCom.SelectedIndex == 3)
                {
                    // Same steps as the cm branch, with inches as the target.
                    CheckUnitColumnNotEmpty();
                    if (PositionTagTxt.Text == "")
                    {
                        PositionTagTxt.Text = "0";
                    }
                    if (LengthOfVoidPrintoutTxt.Text == "")
                    {
                        LengthOfVoidPrintoutTxt.Text = "0";
                    }
                    if (ReserveBlankLenTxt.Text == "")
                    {
                        ReserveBlankLenTxt.Text = "0";
                    }
                    FeedOffsetBox.Text = UnitChange.OtherstoInch(double.Parse(FeedOffsetBox.Text), unitType);
                    LabelWidthTxt.Text = UnitChange.OtherstoInch(double.Parse(LabelWidthTxt.Text), unitType);
                    LabelHeightTxt.Text = UnitChange.OtherstoInch(double.Parse(LabelHeightTxt.Text), unitType);
                    LayoutHeightTxt.Text = UnitChange.OtherstoInch(double.Parse(LayoutHeightTxt.Text), unitType);
                    GapDistanceTxt.Text = UnitChange.OtherstoInch(double.Parse(GapDistanceTxt.Text), unitType);
                    GapOffsetTxt.Text = UnitChange.OtherstoInch(double.Parse(GapOffsetTxt.Text), unitType);
                    BLineThicknessTxt.Text = UnitChange.OtherstoInch(double.Parse(BLineThicknessTxt.Text), unitType);
                    BLineFeedLenTxt.Text = UnitChange.OtherstoInch(double.Parse(BLineFeedLenTxt.Text), unitType);
                    ContinueOffsetTxt.Text = UnitChange.OtherstoInch(double.Parse(ContinueOffsetTxt.Text), unitType);
                    ReferenceXTxt.Text = UnitChange.OtherstoInch(double.Parse(ReferenceXTxt.Text), unitType);
                    ReferenceYTxt.Text = UnitChange.OtherstoInch(double.Parse(ReferenceYTxt.Text), unitType);
                    PositionTagTxt.Text = UnitChange.OtherstoInch(double.Parse(PositionTagTxt.Text), unitType);
                    LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoInch(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);
                    ReserveBlankLenTxt.Text = UnitChange.OtherstoInch(double.Parse(ReserveBlankLenTxt.Text), unitType);
                    // Recorded after conversion, so the next change converts from inches.
                    unitType = "inch";

                    if (CurrentLanguage == "zh-TW" || CurrentLanguage == "zh-CN")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(11, 5, 0, 7);
                    }

                    setLabelUnitType(unitType);
                }
            }
        }

        //檢查轉換前的欄位是否為空
        private void CheckUnitColumnNotEmpty()
        {
            // Only direct children are checked: a text box nested inside another container in
            // these panels is not reached. A box counts if its type name contains "TextBox".
            foreach (UIElement ui in GNPanelLeft.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)ui).Text == "")
                    {
                        ((TextBox)ui).Text = "0";
                    }
                }
            }
            // The right panel gets the same treatment, so both GN columns hold parseable text
            // before conversion.
            foreach (UIElement ui in GNPanelRight.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)ui).Text == "")
                    {
                        ((TextBox)ui).Text = "0";
                    }
                }
            }
        }

        //檢查文本框是否為空
        private bool CheckTextBoxEmpty(StackPanel leftPanel, StackPanel rightPanel)
        {
            // Returns true when any direct TextBox child of either panel has empty text; text of
            // only spaces counts as filled.
            bool TextBoxEmpty = false;
            foreach (UIElement ui in leftPanel.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)ui).Text == "")
                    {
                        TextBoxEmpty = true;
                        // break leaves only the left loop, so the right panel is still scanned,
                        // but the result stays true.
                        break;
                    }
                }
            }
            foreach (UIElement ui in rightPanel.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)ui).Text == "")
                    {
                        TextBoxEmpty = true;
                        break;
                    }
                }
            }
            return TextBoxEmpty;
        }

        //檢查選項框是否為空
        private bool CheckComboBoxEmpty(StackPanel leftPanel, StackPanel rightPanel)
        {
            // A ComboBox counts as empty when SelectedIndex is -1, meaning no item is chosen.
            bool ComboBoxEmpty = false;
            foreach (UIElement ui in leftPanel.Children)
            {
                if (ui.GetType().ToString().Contains("ComboBox"))
                {
                    if (((ComboBox)ui).SelectedIndex == -1)
                    {
                        ComboBoxEmpty = true;
                        break;
                    }
                }
            }
            foreach (UIElement ui in rightPanel.Children)
            {
                if (ui.GetType().ToString().Contains("ComboBox"))
                {
                    if (((ComboBox)ui).SelectedIndex == -1)
                    {
                        ComboBoxEmpty = true;
                        break;
                    }
                }
            }
            return ComboBoxEmpty;
        }

        //wifi check empty
        private bool CheckWifiTextBoxEmpty(StackPanel leftPanel, StackPanel rightPanel)
        {
            // Like CheckTextBoxEmpty, but it also reads a TextBox wrapped in a Border, and it lets
            // some boxes stay empty.
            bool TextBoxEmpty = false;
            foreach (UIElement ui in leftPanel.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    if (((TextBox)ui).Text == "")
                    {
                        //infa mode skip apname
                        if (WifiModeCome.SelectedIndex == 1)
                        {
                            if (((TextBox)ui).Name == "APNameTxt")
                            {
                                continue;
                            }
                        }

                        TextBoxEmpty = true;
                        break;
                    }
                }
                else if (ui.GetType().ToString().Contains("Border"))
                {
                    // A Border child is cast to TextBox, so every Border in these panels is
                    // expected to wrap one.
                    if (((TextBox)((Border)ui).Child).Text == "")
                    {
                        TextBoxEmpty = true;
                        break;
                    }
                }
            }

            foreach (UIElement ui in rightPanel.Children)
            {
                if (ui.GetType().ToString().Contains("TextBox"))
                {
                    // PwdTxt may be empty in any mode; every other text box on the right must be
                    // filled.
                    if (((TextBox)ui).Text == "" && ((TextBox)ui).Name != "PwdTxt")
                    {
                        TextBoxEmpty = true;
                        break;
                    }
                }
                else if (ui.GetType().ToString().Contains("Border"))
                {
                    if (((TextBox)((Border)ui).Child).Text == "")
                    {
                        TextBoxEmpty = true;
                        break;
                    }
                }
            }
            return TextBoxEmpty;
        }

        //文字框驗證只接受數字
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern is tested on the text the box would hold, so a "-" is accepted only at
            // the start, and a second "." is refused.
            TextBox box = (TextBox)sender;
            // Example: with "12" and the caret at the end, typing "." makes "12." and passes,
            // while typing "-" makes "12-" and is refused.
            Regex regex = new Regex("^-{0,1}\\d*(?:\\.[0-9]*)?$"); //regex that matches allows to add . (dot) and - (minus) in text box
            // The candidate text is built by removing the selection and inserting the typed text
            // at the caret, so replacing a selection is judged on the result.
            if (regex.IsMatch(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text)))
            {
                //prevent allow to enter dot if text already contains it
                if (e.Text == "." && ((TextBox)sender).Text.Contains(e.Text))
                {
                    // Setting Handled to true stops the typed text from reaching the box.
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        //文字框驗證只接受數字(沒小數點)
        private void NumberWithoutDotValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit, so a match means refuse: "5" is accepted, "-" or
            // "." is refused.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        //文字框驗證只接受數字與英文字母
        private void NumberAndLetterValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Only ASCII letters and digits pass; a space, punctuation or an accented letter such
            // as "é" is refused.
            Regex regex = new Regex("^[A-Za-z0-9]+$");
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        //文字框驗證只接受16進制 A-F及數字0-9
        private void HexValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Only uppercase hex passes: "A" is accepted, "a" is refused.
            Regex regex = new Regex("^[A-F0-9]+$"); //allow A-F or 0-9
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        //是否要開啟Option Command的警尺區塊
        private void enableLengthColumn()
        {
            // The seven fields disabled in the constructor are enabled only after GN data has been
            // read; otherwise they are left as they are, not disabled.
            if (isReadGNData == true)
            {
                LabelWidthTxt.IsEnabled = true;
                LayoutHeightTxt.IsEnabled = true;
                GapOffsetTxt.IsEnabled = true;
                BLineFeedLenTxt.IsEnabled = true;
                ContinueOffsetTxt.IsEnabled = true;
                ReferenceXTxt.IsEnabled = true;
                ReferenceYTxt.IsEnabled = true;
            }
        }

        //輸入Option Command的警尺，紀錄是否更改
        private void GNTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the boxes named here set a flag, and each flag is only ever set to true here.
            // TextChanged also fires for text set by code, so a unit switch that rewrites a box
            // using this handler marks it changed.
            switch (((TextBox)sender).Name)
            {
                case "FeedOffsetBox":
                    Config.isFeedOffsetChanged = true;
                    break;
                case "LabelWidthTxt":
                    Config.isLabelWidthChanged = true;
                    break;
                case "LabelHeightTxt":
                    Config.isLabelHeightChanged = true;
                    break;
                case "LayoutHeightTxt":
                    Config.isLayoutHeightChanged = true;
                    break;
                case "GapDistanceTxt":
                    Config.isGapDistanceChanged = true;
                    break;
                case "GapOffsetTxt":
                    Config.isGapOffsetChanged = true;
                    break;
                case "BLineThicknessTxt":
                    Config.isBlineThicknessChanged = true;
                    break;
                case "BLineFeedLenTxt":
                    Config.isBlineFeedLenChanged = true;
                    break;
                case "ContinueOffsetTxt":
                    Config.isContinueOffsetChanged = true;
                    break;
                case "ReferenceXTxt":
                    Config.isReferenceXChanged = true;
                    break;
                case "ReferenceYTxt":
                    Config.isReferenceYChanged = true;
                    break;
                case "CutNumberTxt":
                    Config.isCutNumberChanged = true;
                    break;
                case "ReserveBlankLenTxt":
                    Config.isReserveBlankLenChanged = true;
                    break;
            }
        }
        #endregion Initial
    }
}
