/*
 * Builds the main window's whole control tree in code. InitializeLayout creates each control into
 * its field and attaches its handlers through small factory helpers. PlaceLayout then nests the
 * controls into a docked top area and six tabs of expander sections, using helpers that each
 * return the panel they fill. NameAndCaptionControls walks the class's fields by reflection to
 * register each control's name and bind its caption to a resource key. Follow binds every
 * caption's height, vertical margin and visibility to its field, so the two stay level as the
 * field changes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Link.WPF.Toolkit;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        #region Layout elements
        /// <summary>
        /// Holds the window itself once InitializeLayout runs. NameAndCaptionControls skips it by
        /// reference. The window is a ContentControl, so without that skip its Content, the whole
        /// docked layout, would be replaced by a caption resource.
        /// </summary>
        internal MainWindow WindowTitle;
        /// <summary>
        /// The two rows of the logo grid, set to Auto height at start. A RowDefinition is not a
        /// FrameworkElement, so the naming loop leaves these unnamed and unregistered; code reaches
        /// them only through these fields.
        /// </summary>
        internal RowDefinition LogoHeightRowDefin1, LogoHeightRowDefin2;
        /// <summary>
        /// The file list in the file manager tab, placed under the contents box. As a Control
        /// without a content slot, it gets only the 60-unit minimum width from the naming loop.
        /// </summary>
        internal ListView lvUsers1;
        /// <summary>
        /// The Wi-Fi password field in the right Wi-Fi panel, created with no handlers. Like the
        /// other Controls that have no content slot, it gets a 60-unit minimum width when the
        /// controls are named.
        /// </summary>
        internal PasswordBox PwdTxt;

        /// <summary>
        /// The tab control that fills the window below the top area. Its six tabs are added in the
        /// order declared on the next line, and that order fixes each tab's index.
        /// </summary>
        internal TabControl PinterTabControl;
        internal TabItem PrinterConfigTab, PrinterFunctionTab, CommandToolTab, FileManagerTab, RFIDTestTab, GPIOSettingTab;

        /// <summary>
        /// Each expander is one section. The naming loop sets its header from a resource keyed by
        /// the field's name, and Fill sets its content to a stack of the section's lines.
        /// </summary>
        internal Expander PrinterSetupExpander, SystemSettingExpander, SensorSetupExpander, RFIDModuleSetupExpander,
            RFIDSetupExpander, ReadRFIDSetupExpander, WifiModuleSettingExpander, BluetoothSetupExpander,
            RS232SetupExpander, EthernetSetupExpander, SettingFileExpander, SendCommandExpander, SendFileExpander,
            ReadListExpander, LoadListExpander, UHFGen2TestExpander, UHFGJBTestExpander, GPIOTestExpander;

        /// <summary>
        /// Panels kept as fields so other code can reach their children. Captioned puts each left
        /// and right pair side by side, each panel with a caption column on its left.
        /// </summary>
        internal StackPanel PrinterInfoStackPanel, PrinterMoreInfoStackPanel, CommunicationUIStackPanel, UnitStackPanel,
            GNPanelLeft, GNPanelRight, SysPanelLeft, SysPanelRight, SensorPanelLeft, SensorPanelRight,
            TagSettingsLeft, HandlingErrorsRight, WifiPanelLeft, WifiPanelRight, RS232PanelLeft, RS232PanelRight,
            EthernetPanelLeft, EthernetPanelRight;

        /// <summary>
        /// Borders around the language and theme combo boxes and the AP address box. For a field
        /// wrapped in a border, Follow takes the caption's visibility from the border's child.
        /// </summary>
        internal Border languageBorder, themeBorder, APTxtBorder;

        /// <summary>
        /// Images are FrameworkElements but not Controls. The naming loop therefore names and
        /// registers them and sets nothing else; no image source is set here.
        /// </summary>
        internal Image Logo, WifiDeviceImg, WifiConnectImg, BlueDeviceImg, EtherDeviceImg, WifiModuleBrandImg,
            WifiFreqImg, RFIDModuleBrandImg, CutterImg, RewinderImg, TagIDSettingsImg;

        /// <summary>
        /// Labels that other code names directly. Each gets its content from the resource key that
        /// CaptionKey derives from its field name. Those in Captioned columns or in Rows follow
        /// their field's height and vertical margin.
        /// </summary>
        internal Label BootstrapeVersionLab, LabelWidthLab, LabelHeightLab, LayoutHeightLab, GapDistanceLab, GapOffsetLab,
            BLineThicknessLab, BLineFeedLenLab, ContinueOffsetLab, ReferenceXLab, ReferenceYLab, FeedOffsetLab,
            ReserveBlankLenLab, AutoEmulateLab, EmulateTypeLab, StorageDevLab, AutoRunFileLab, CharBitLab,
            CodePageLab, KbdLanLab, LcdLanLab, AutoSeeLevelLab, ManSeeReadLevelLab, ManSeeEmitLevelLab,
            AutoRefLevelLab, ManRefReadLevelLab, ManRefEmitLevelLab, RibbonSilverTailLab, ModuleVersionLab,
            ModuleNumberLab, RFIDRegulationsLab, TagTypeLab, AdaptiveAntennaLab, PositionTagLab,
            ReadWriteAfterCutLab, RfidCalibrateModeLab, WriteRetriesLab, TryEncodingLabelsLab,
            LengthOfVoidPrintoutLab, VoidPrintSpeedLab, ErrorHandlingLab, ShiftRWPositionLab, WifiStatusLabel,
            WifiConnectLabel, SSIDNoteLabel, APNameLabel, APAddressLabel, APPortNumberLabel, APSSIDLabel,
            AuthLabel, IPModeLabel, PrinterNameLabel, PortNumberLabel, EncryLabel, PwdLabel, IPAddressLabel,
            GatewayLabel, MaskLabel, BluetoothStatusLabel, EthernetStatusLabel, NetMacAddLabel, NetIPLabel,
            NetGatewayLabel, NetMaskLabel, WifiModuleBrandLab, WifiFreqLab, RFIDModuleBrandLab, CutterLab,
            RewinderLab, TagIDSettingsLab, StartingBlockLab, UnlockAccessPwdLab, LockAccessPwdLab,
            StartingBlockReadGen2Lab, ReturnAccessPasswordLab, ReturnKillPasswordLab, StartingBlockGJBLab,
            ReadStartingBlockGJBLab, GPI1UnitLab, GPI2UnitLab, GPI3UnitLab, GPI4UnitLab;

        /// <summary>
        /// Result links and one plain text block. The naming loop keys WriteProtocolCtrlTextblock's
        /// text by its own name and every other TextBlock field's text by ResultLink.
        /// CreateResultLink gives the result links their press handler.
        /// </summary>
        internal TextBlock WriteProtocolCtrlTextblock, WriteDataResultGen2Lab, ReadDataResultGen2Lab, ReturnResult2,
            ReturnResult3, KillReturnResult, ReturnResult4, ReturnResultRemoveTag, ReturnResultGJB1,
            StatusReturnResultGJB, ReturnResultGJB2, ReturnResultGJB3, ReturnResultRemoveTagGJB;

        /// <summary>
        /// Text fields for printer data and test input. Most come from CreateTextBox or its two
        /// wrappers, which attach the given input filter and focus handlers. Every TextBox gets a
        /// 60-unit minimum width when the controls are named.
        /// </summary>
        internal TextBox PirnterModuleNameTxt, PirnterSNTxt, KernelVersionTxt, PirnterStatusTxt, uBootVersionTxt,
            BootstrapeVersionTxt, PrintedLengthTxt, PrintedLabelsTxt, CuttedCountTxt, DPITxt,
            LabelWidthTxt, LabelHeightTxt, LayoutHeightTxt, GapDistanceTxt, GapOffsetTxt, BLineThicknessTxt,
            BLineFeedLenTxt, ContinueOffsetTxt, ReferenceXTxt, ReferenceYTxt, FeedOffsetBox, CutNumberTxt,
            ReserveBlankLenTxt, AutoRunFileTxt, ModuleTypeTxt, ModuleProtocolTxt, ModuleVersionTxt,
            ModuleNumberTxt, PositionTagTxt, NumOfValidLabelTxt, NumOfVoidLabelTxt, LengthOfVoidPrintoutTxt,
            ContentsTxt, LengthByteTxt, TagDataTxt, MemoryBankSizeTxt, ProtocolBitsTxt, TidInformationTxt,
            PasswordStatusTxt, APNameTxt, APPortNoTxt, APSSIDTxt, PrinterNameTxt, PortNoTxt, BlueNameTxt,
            BluePinTxt, NetPrinterNameTxt, NetPortNoTxt, DHCPTimeoutTxt, CommandContentTxt, FileContentTxt,
            FileNameTxt1, FileNameTxt2, FileNameTxt, FileSizeTxt, StartingBlockTxt, WriteDataUnlockPwdTxt,
            WriteDataTxt, WriteDataLockPwdTxt, WriteDataUnlockResultTxt, WriteDataResultTxt,
            WriteDataLockResultTxt, StartingBlockReadGen2Txt, NumberOfCharactersReadTxt, ReadDataGen2Txt,
            ReadDataResultGen2Txt, SetAccessPwdUnlockPwdTxt, WriteAccessPwdTxt, SetAccessPwdLockPwdTxt,
            UnlockResultTxt1, WriteAccessPwdResultTxt, LockResultTxt1, OldAccessPwdTxt1, ReturnAccessPwdTxt,
            ReadAccessPwdResultTxt, KillOldAccessPwdTxt, WriteKillPwdTxt, KillNewAccessPwdTxt,
            KillUnlockResultTxt, WriteKillPwdResultTxt, KillLockResultTxt, OldAccessPwdTxt2, ReturnKillPwdTxt,
            KillResultTxt, KillPwdTxt1, KillResultTxt1, OldSetWritePwdTxt, NewSetWritePwdTxt, OldSetReadPwdTxt,
            NewSetReadPwdTxt, OldSetStatusPwdTxt, NewSetStatusPwdTxt, OldSetRemovePwdTxt, NewSetRemovePwdTxt,
            SetWritePwdResultTxt, SetReadPwdResultTxt, SetStatusPwdResultTxt, SetRemovePwdResultTxt,
            StatusPwdGJBTxt, StatusGJBResultTxt, StartingBlockGJBTxt, WritePwdGJBTxt, WriteDataGJBTxt,
            WriteDataGJBResultTxt, ReadStartingBlockGJBTxt, NumberOfCharactersReadGJBTxt, ReadPwdGJBTxt,
            ReadDataGJBTxt, ReadDataResultGJBTxt, KillPwdGJBTxt, KillResultGJBTxt,
            delay0GPO1Txt, pulse0GPO1Txt, delay1GPO1Txt, pulse1GPO1Txt,
            delay0GPO2Txt, pulse0GPO2Txt, delay1GPO2Txt, pulse1GPO2Txt,
            delay0GPO3Txt, pulse0GPO3Txt, delay1GPO3Txt, pulse1GPO3Txt,
            delay0GPO4Txt, pulse0GPO4Txt, delay1GPO4Txt, pulse1GPO4Txt,
            delay0GPO5Txt, pulse0GPO5Txt, delay1GPO5Txt, pulse1GPO5Txt,
            delay0GPO6Txt, pulse0GPO6Txt, delay1GPO6Txt, pulse1GPO6Txt,
            delay0GPO7Txt, pulse0GPO7Txt, delay1GPO7Txt, pulse1GPO7Txt,
            pulseGPI1Txt, GPI1UnitTxt, pulseGPI2Txt, GPI2UnitTxt, pulseGPI3Txt, GPI3UnitTxt, pulseGPI4Txt, GPI4UnitTxt;

        /// <summary>
        /// Boxes of the imported IPAddrBox type. Each is made by CreateAddressBox, so leaving one
        /// runs IPSubZero_LostFocus. The Wi-Fi and Ethernet ones sit inside borders in the layout.
        /// </summary>
        internal IPAddrBox APTxt, IPTxt, GatewayTxt, MaskTxt, NetIPTxt, NetGatewayTxt, NetMaskTxt;

        /// <summary>
        /// Combo boxes; each one that has a handler gets it through CreateComboBox. Several
        /// settings sections share a single SelectionChanged handler, such as
        /// GNCombobox_SelectionChanged for printer setup. RFRegulationsCom and EncrypCom get three
        /// fixed items each in InitializeLayout. InitializeComboBoxItems runs last, after naming.
        /// </summary>
        internal ComboBox DeviceSelect, UnitCom, language, themeCombobox, SpeedCom, DensityCom, ThermalModeCom,
            LabelTypeCom, DirectionCom, MirrorCom, DrawReverseCom, PostPrintActionCom, OnDemandCom, TypeCom,
            ReverseSensorCom, CoverCloseAutoFeedCom, BackAfterCut, CutActionCom, CutModeCom, RemoveBlankCom,
            AutoEmulateCom, EmulationTypeCom, StorageDeveCom, CharBitCom, CodePageCom, KBDLanCom, LcdLanCom,
            AutoSeeLevelCom, ManSeeReadLevelCom, ManSeeEmitLevelCom, AutoRefLevelCom, ManRefReadLevelCom,
            ManRefEmitLevelCom, RibbonSilverTailCom, RFOutputPowerCom, RFRegulationsCom, TagTypeCom,
            AdaptiveAntennaCom, ReadWriteAfterCutCom, RfidCalibrateModeCom, WriteRetriesCom,
            TryEncodingLabelsCom, VoidPrintSpeedCom, ErrorHandlingCom, ShiftRWPositionCom, TestModeCom,
            MemoryAreaCom, WifiModeCome, AuthCom, IPModeCome, EncrypCom, BaudRateCom, ParityCom, FlowControlCom,
            DatabitsCom, StopBitsCom, NetIPModeCome, DiskCom, WifiModuleBrandCom, WifiFreqCom, ModuleBrandCom,
            CutterOnOffCom, RewinderOnOffCom, GapDetTypeCom, MemoryCom, WriteDataMemoryBankGen2Com,
            WriteDataUnlockCom, WriteDataLockCom, ReadDataMemoryBankCom, SetAccessPwdUnlockCom,
            SetAccessPwdLockCom, KillUnlockCom, KillLockCom, StatusMemoryBankCom, StatusCom,
            WriteDataMemoryBankCom, ReadDataMemoryBankGJBCom,
            SignalStateGPO1Com, ConditionGPO1Com, SignalStateGPO2Com, ConditionGPO2Com,
            SignalStateGPO3Com, ConditionGPO3Com, SignalStateGPO4Com, ConditionGPO4Com,
            SignalStateGPO5Com, ConditionGPO5Com, SignalStateGPO6Com, ConditionGPO6Com,
            SignalStateGPO7Com, ConditionGPO7Com,
            SignalStateGPI1Com, ConditionGPI1Com, SignalStateGPI2Com, ConditionGPI2Com,
            SignalStateGPI3Com, ConditionGPI3Com, SignalStateGPI4Com, ConditionGPI4Com;

        /// <summary>
        /// The fixed items of RFRegulationsCom (the first three) and EncrypCom (the last three). As
        /// ContentControls, each takes its caption from a resource keyed by its own field name.
        /// </summary>
        internal ComboBoxItem RFID0EComboboxItem, RFID0FComboboxItem, RFID10ComboboxItem,
            NONEComboBoxItem, TKIPComboBoxItem, AESComboBoxItem;

        /// <summary>
        /// No radio button sets a GroupName, so radio buttons group by shared parent. USB, RS232,
        /// Ethernet and Wi-Fi are all direct children of CommunicationUIStackPanel, and the three
        /// memory radios share one Line. Moving one into another panel would split its group.
        /// CaptionKey drops Radio from DramRadio, FlashRadio and NandRadio, giving the Dram, Flash
        /// and Nand keys.
        /// </summary>
        internal RadioButton USBRadio, RS232Radio, EthernetRadio, WIFIRadio, DramRadio, FlashRadio, NandRadio;

        /// <summary>
        /// Check boxes, whose content comes from a resource keyed by field name. Two of them,
        /// NumOfValidLabelCheckbox and NumOfVoidLabelCheckbox, also act as captions in a Captioned
        /// column beside their count boxes.
        /// </summary>
        internal CheckBox NumOfValidLabelCheckbox, NumOfVoidLabelCheckbox, WriteDataUnlockCheckbox, WriteDataCheckbox,
            WriteDataLockCheckbox, WriteProtocolCtrlCheckbox, WriteAccessLockCheckbox, SetAccessPwdUnlockCheckbox,
            SetAccessPwdCheckbox, SetAccessPwdLockCheckbox, OldAccessPasswordCheckbox, KillUnlockCheckbox,
            WriteKillPasswordCheckbox, KillLockCheckbox, OldAccessPasswordCheckbox1, SetWritePwdCheckbox,
            SetReadPwdCheckbox, SetStatusPwdCheckbox, SetRemovePwdCheckbox,
            GPO1Checkbox, GPO2Checkbox, GPO3Checkbox, GPO4Checkbox, GPO5Checkbox, GPO6Checkbox, GPO7Checkbox,
            GPI1Checkbox, GPI2Checkbox, GPI3Checkbox, GPI4Checkbox;

        /// <summary>
        /// Buttons, each created by CreateButton with its click handler. A few handlers are shared:
        /// AutoCalibrationBtn_Click serves both calibration buttons, DefaultGPIOBtn_Click both GPIO
        /// default buttons, and FeedBtn_Click both feed buttons. Each button's content is keyed by
        /// its field name.
        /// </summary>
        internal Button UpdatePIBtn, ConnectSettingBtn, ScanDeviceBtn, ScanEthernetBtn, UnitChageToolBtn,
            DefalutGNBtn, ReadGNBtn, WriteGNBtn, DefaultSysBtn, ReadSysBtn, SetSysBtn, DefaultSensorBtn,
            ReadSensorBtn, SetSensorBtn, RFIDModuleDeafultBtn, ReadRFIDModuleBtn, WriteRFIDModuleBtn,
            AutoCalibrationBtn, SendBtn, DeafultRFIDBtn, ReadRFIDBtn, SetRFIDBtn, LoadReadRFIDBtn, UpdatePI_W,
            SearchAPBtn, DefaultWIFIBtn, TestWIFIBtn, LoadWIFIBtn, WriteWIFIBtn, UpdatePI_B, QueryBTMacBtn,
            CompareBTBtn, DefaultBlueBtn, TestBlueBtn, LoadBlueBtn, WriteBlueBtn, DefaultRS232Btn, ReadRS232Btn,
            SetRS232Btn, UpdatePI_E, ReadMACAddressBtn, SearchDHCPIPBtn, DefaultNetSettingBtn, SetMacAddressBtn,
            ReadNetBtn, WriteNetBtn, LoadFileBtn, SaveFileBtn, RestartBtn, FactoryDefaultBtn, PrintTestPageBtn,
            RTCBtn, CutForwardBtn, CutBackwardBtn, QueryBasBtn, EnableMStorageBtn, FormatDiskBtn, GetDiskInfoBtn,
            BuzzOnBtn, BuzzOffBtn, WifiModuleBrandSetBtn, WifiFreqLoadBtn, WifiFreqWriteBtn, ModuleBrandSetBtn,
            CutterOnOffLoadBtn, CutterOnOffWriteBtn, RewinderOnOffLoadBtn, RewinderOnOffWriteBtn,
            GapDetTypeLoadBtn, GapDetTypeWriteBtn, AutoCalibrationBtn_Copy, LabelAutoCalibrationBtn,
            SendCommandBtn, SendFileBtn, LoadFileListBtn, DeleteFileListBtn, SelectFileBtn, UploadFileBtn,
            WriteDataGen2Btn, FeedBtn, ReadDataGen2Btn, WriteUHFBtn1, LoadUHFBtn1, KillWriteUHFBtn, LoadUHFBtn2,
            SendUHFBtn, WriteGJB1Btn, SetStatusGJBBtn, WriteGJB2Btn, FeedGJBBtn, ReadDataGJBBtn, SendGJBBtn,
            GPODeafultBtn, LoadAllGPOBtn, SetGPOBtn, GPIDeafultBtn, LoadAllGPIBtn, SetGPIBtn;
        #endregion

        #region Layout helpers
        /// <summary>
        /// Returns a new button with the click handler attached. When the handler is null, as for
        /// SendBtn, no handler is attached and clicks do nothing here.
        /// </summary>
        private Button CreateButton(RoutedEventHandler click = null)
        {
            Button button = new Button();
            if (click != null)
                button.Click += click;
            return button;
        }

        /// <summary>
        /// The ComboBox counterpart of CreateButton. A handler, when given, runs on every selection
        /// change, including changes made by setting the selection in code.
        /// </summary>
        private ComboBox CreateComboBox(SelectionChangedEventHandler selectionChanged = null)
        {
            ComboBox comboBox = new ComboBox();
            if (selectionChanged != null)
                comboBox.SelectionChanged += selectionChanged;
            return comboBox;
        }

        /// <summary>
        /// Attaches only to Checked. A radio button is not unchecked by its own click, and the
        /// newly checked button of a group raises Checked, so one handler shared across a group
        /// sees each change of choice.
        /// </summary>
        private RadioButton CreateRadioButton(RoutedEventHandler checkedHandler = null)
        {
            RadioButton radioButton = new RadioButton();
            if (checkedHandler != null)
                radioButton.Checked += checkedHandler;
            return radioButton;
        }

        /// <summary>
        /// Checked and Unchecked are attached separately, so a box can react to one, both or
        /// neither. Passing the same handler for both, as WriteDataCheckbox does, runs it on every
        /// toggle.
        /// </summary>
        private CheckBox CreateCheckBox(RoutedEventHandler checkedHandler = null, RoutedEventHandler uncheckedHandler = null)
        {
            CheckBox checkBox = new CheckBox();
            if (checkedHandler != null)
                checkBox.Checked += checkedHandler;
            if (uncheckedHandler != null)
                checkBox.Unchecked += uncheckedHandler;
            return checkBox;
        }

        /// <summary>
        /// Attaches the given handlers in this order: LostFocus, PreviewTextInput for the input
        /// filter, then TextChanged. PreviewTextInput tunnels before the typed text reaches the
        /// box, so a filter that marks the event handled keeps that text out. Text pasted into the
        /// box does not raise it.
        /// </summary>
        private TextBox CreateTextBox(TextCompositionEventHandler validation = null, RoutedEventHandler lostFocus = null, TextChangedEventHandler textChanged = null)
        {
            TextBox textBox = new TextBox();
            if (lostFocus != null)
                textBox.LostFocus += lostFocus;
            if (validation != null)
                textBox.PreviewTextInput += validation;
            if (textChanged != null)
                textBox.TextChanged += textChanged;
            return textBox;
        }

        /// <summary>
        /// Makes a box whose LostFocus always runs LimitChk_LostFocus, along with the given input
        /// filter and an optional TextChanged handler. Most numeric settings fields and the
        /// old-password fields come from here.
        /// </summary>
        private TextBox CreateLimitedBox(TextCompositionEventHandler validation, TextChangedEventHandler textChanged = null)
        {
            return CreateTextBox(validation, LimitChk_LostFocus, textChanged);
        }

        /// <summary>
        /// Makes a box whose LostFocus always runs AddZero_LostFocus. Unlike CreateLimitedBox, it
        /// takes no TextChanged handler and attaches no limit check.
        /// </summary>
        private TextBox CreatePaddedBox(TextCompositionEventHandler validation)
        {
            return CreateTextBox(validation, AddZero_LostFocus);
        }

        /// <summary>
        /// Every address box runs IPSubZero_LostFocus when it loses focus. No input filter is
        /// attached here.
        /// </summary>
        private IPAddrBox CreateAddressBox()
        {
            IPAddrBox addressBox = new IPAddrBox();
            addressBox.LostFocus += IPSubZero_LostFocus;
            return addressBox;
        }

        /// <summary>
        /// A result link is a TextBlock that runs Hyperlink_Click on a press of any mouse button,
        /// through the tunnelling PreviewMouseDown. Its text is set later by the naming loop, from
        /// the ResultLink key.
        /// </summary>
        private TextBlock CreateResultLink()
        {
            TextBlock textBlock = new TextBlock();
            textBlock.PreviewMouseDown += Hyperlink_Click;
            return textBlock;
        }
        #endregion

        #region Layout
        /// <summary>
        /// Creates each control into its field, then lays the controls out, names and captions
        /// them, and fills the combo boxes. Every field placed must be assigned before PlaceLayout,
        /// because adding a null child fails. A field still null at naming is skipped and gets no
        /// name and no caption.
        /// </summary>
        private void InitializeLayout()
        {
            // The window is a field too, so other code can reach it by that name; the naming loop
            // skips it.
            WindowTitle = this;
            LogoHeightRowDefin1 = new RowDefinition();
            LogoHeightRowDefin2 = new RowDefinition();
            Logo = new Image();

            #region Printer information
            PrinterInfoStackPanel = new StackPanel();
            PirnterModuleNameTxt = new TextBox();
            PirnterSNTxt = new TextBox();
            KernelVersionTxt = new TextBox();
            PirnterStatusTxt = new TextBox();
            uBootVersionTxt = new TextBox();
            PrinterMoreInfoStackPanel = new StackPanel();
            BootstrapeVersionLab = new Label();
            BootstrapeVersionTxt = new TextBox();
            PrintedLengthTxt = new TextBox();
            PrintedLabelsTxt = new TextBox();
            CuttedCountTxt = new TextBox();
            DPITxt = new TextBox();
            // The printer information boxes get no handlers; UpdatePIBtn is the only control in
            // this group that acts.
            UpdatePIBtn = CreateButton(UpdatePIButton_Click);
            #endregion

            #region Communication, unit, language and theme
            CommunicationUIStackPanel = new StackPanel();
            // All four connection radios share ConnectType_SelectionChanged, which runs for the
            // one being checked.
            USBRadio = CreateRadioButton(ConnectType_SelectionChanged);
            RS232Radio = CreateRadioButton(ConnectType_SelectionChanged);
            EthernetRadio = CreateRadioButton(ConnectType_SelectionChanged);
            WIFIRadio = CreateRadioButton(ConnectType_SelectionChanged);
            // DeviceSelect gets its items by binding to Device in PlaceLayout, not from items
            // added in code.
            DeviceSelect = CreateComboBox(Device_SelectionChanged);
            ConnectSettingBtn = CreateButton(ConnectSettingBtn_Click);
            ScanDeviceBtn = CreateButton(ScanDeviceBtn_Click);
            ScanEthernetBtn = CreateButton(ScanEthernetBtn_Click);
            UnitStackPanel = new StackPanel();
            UnitCom = CreateComboBox(UnitCom_SelectionChanged);
            UnitChageToolBtn = CreateButton(UnitChageToolBtn_Click);
            languageBorder = new Border();
            language = CreateComboBox(Language_SelectionChanged);
            themeBorder = new Border();
            themeCombobox = CreateComboBox(Theme_SelectionChanged);
            // These three buttons are locals, not fields, so the naming loop never sees them.
            // PlaceLayout receives them to place them and to set their captions itself.
            Button customizedUIButton = CreateButton(CustomizedUIButton_Click);
            Button aboutButton = CreateButton(AboutButton_Click);
            Button exitButton = CreateButton(ExitButton_Click);
            #endregion

            #region Tabs
            PinterTabControl = new TabControl();
            PrinterConfigTab = new TabItem();
            PrinterFunctionTab = new TabItem();
            CommandToolTab = new TabItem();
            FileManagerTab = new TabItem();
            RFIDTestTab = new TabItem();
            GPIOSettingTab = new TabItem();
            // These adds set the tab order, and with it each tab's index in the control: the
            // configuration tab is index 0 and the GPIO tab index 5.
            PinterTabControl.Items.Add(PrinterConfigTab);
            PinterTabControl.Items.Add(PrinterFunctionTab);
            PinterTabControl.Items.Add(CommandToolTab);
            PinterTabControl.Items.Add(FileManagerTab);
            PinterTabControl.Items.Add(RFIDTestTab);
            PinterTabControl.Items.Add(GPIOSettingTab);
            #endregion

            #region Printer setup (GN)
            PrinterSetupExpander = new Expander();
            LabelWidthLab = new Label();
            LabelHeightLab = new Label();
            LayoutHeightLab = new Label();
            GapDistanceLab = new Label();
            GapOffsetLab = new Label();
            BLineThicknessLab = new Label();
            BLineFeedLenLab = new Label();
            ContinueOffsetLab = new Label();
            GNPanelLeft = new StackPanel();
            // Every printer setup combo box reports to GNCombobox_SelectionChanged and every text
            // box to GNTextbox_TextChanged. A change to any one field therefore reaches the same
            // handler, with the field as sender.
            SpeedCom = CreateComboBox(GNCombobox_SelectionChanged);
            DensityCom = CreateComboBox(GNCombobox_SelectionChanged);
            ThermalModeCom = CreateComboBox(GNCombobox_SelectionChanged);
            LabelTypeCom = CreateComboBox(GNCombobox_SelectionChanged);
            // The numeric fields of this section filter input through NumberValidationTextBox and
            // run LimitChk_LostFocus when left.
            LabelWidthTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            LabelHeightTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            LayoutHeightTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            GapDistanceTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            GapOffsetTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            BLineThicknessTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            BLineFeedLenTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            ContinueOffsetTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            ReferenceXLab = new Label();
            ReferenceYLab = new Label();
            FeedOffsetLab = new Label();
            GNPanelRight = new StackPanel();
            DirectionCom = CreateComboBox(GNCombobox_SelectionChanged);
            MirrorCom = CreateComboBox(GNCombobox_SelectionChanged);
            ReferenceXTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            ReferenceYTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            DrawReverseCom = CreateComboBox(GNCombobox_SelectionChanged);
            PostPrintActionCom = CreateComboBox(GNCombobox_SelectionChanged);
            OnDemandCom = CreateComboBox(GNCombobox_SelectionChanged);
            TypeCom = CreateComboBox(GNCombobox_SelectionChanged);
            ReverseSensorCom = CreateComboBox(GNCombobox_SelectionChanged);
            FeedOffsetBox = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            CoverCloseAutoFeedCom = CreateComboBox(GNCombobox_SelectionChanged);
            CutNumberTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            BackAfterCut = CreateComboBox(GNCombobox_SelectionChanged);
            CutActionCom = CreateComboBox(GNCombobox_SelectionChanged);
            CutModeCom = CreateComboBox(GNCombobox_SelectionChanged);
            RemoveBlankCom = CreateComboBox(GNCombobox_SelectionChanged);
            ReserveBlankLenLab = new Label();
            ReserveBlankLenTxt = CreateLimitedBox(NumberValidationTextBox, GNTextbox_TextChanged);
            // The section buttons map to handlers under other names: ReadGNBtn runs
            // ReadConfigurationButton_Click and WriteGNBtn runs CompleteSettingButton_Click.
            DefalutGNBtn = CreateButton(DefalutGNBtn_Click);
            ReadGNBtn = CreateButton(ReadConfigurationButton_Click);
            WriteGNBtn = CreateButton(CompleteSettingButton_Click);
            #endregion

            #region System setting (SYS1)
            SystemSettingExpander = new Expander();
            AutoEmulateLab = new Label();
            EmulateTypeLab = new Label();
            StorageDevLab = new Label();
            AutoRunFileLab = new Label();
            SysPanelLeft = new StackPanel();
            // In the system section, only AutoEmulateCom and CharBitCom have handlers.
            // CharBitCom_Selected is attached as CharBitCom's SelectionChanged handler. The other
            // combo boxes and AutoRunFileTxt raise nothing to code.
            AutoEmulateCom = CreateComboBox(AutoEmulateCom_SelectionChanged);
            EmulationTypeCom = CreateComboBox();
            StorageDeveCom = CreateComboBox();
            AutoRunFileTxt = new TextBox();
            CharBitLab = new Label();
            CodePageLab = new Label();
            KbdLanLab = new Label();
            LcdLanLab = new Label();
            SysPanelRight = new StackPanel();
            CharBitCom = CreateComboBox(CharBitCom_Selected);
            CodePageCom = CreateComboBox();
            KBDLanCom = CreateComboBox();
            LcdLanCom = CreateComboBox();
            DefaultSysBtn = CreateButton(DefaultSysBtn_Click);
            ReadSysBtn = CreateButton(ReadSysBtn_Click);
            SetSysBtn = CreateButton(SetSysBtn_Click);
            #endregion

            #region Sensor setup (SYS2)
            SensorSetupExpander = new Expander();
            AutoSeeLevelLab = new Label();
            ManSeeReadLevelLab = new Label();
            ManSeeEmitLevelLab = new Label();
            SensorPanelLeft = new StackPanel();
            // All seven sensor combo boxes share SensorCombobox_SelectionChanged.
            AutoSeeLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            ManSeeReadLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            ManSeeEmitLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            AutoRefLevelLab = new Label();
            ManRefReadLevelLab = new Label();
            ManRefEmitLevelLab = new Label();
            SensorPanelRight = new StackPanel();
            AutoRefLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            ManRefReadLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            ManRefEmitLevelCom = CreateComboBox(SensorCombobox_SelectionChanged);
            RibbonSilverTailLab = new Label();
            RibbonSilverTailCom = CreateComboBox(SensorCombobox_SelectionChanged);
            DefaultSensorBtn = CreateButton(DefaultSensorBtn_Click);
            ReadSensorBtn = CreateButton(ReadSensorBtn_Click);
            SetSensorBtn = CreateButton(SetSensorBtn_Click);
            #endregion

            #region RFID module setup (RFM)
            RFIDModuleSetupExpander = new Expander();
            // The RFID module text boxes pass null for LostFocus. Unlike the other settings
            // fields, they get no limit check on leaving, only the numeric filter and
            // RFMTextbox_TextChanged.
            ModuleTypeTxt = CreateTextBox(NumberValidationTextBox, null, RFMTextbox_TextChanged);
            ModuleProtocolTxt = CreateTextBox(NumberValidationTextBox, null, RFMTextbox_TextChanged);
            RFOutputPowerCom = CreateComboBox(RFMCombobox_SelectionChanged);
            ModuleVersionLab = new Label();
            ModuleNumberLab = new Label();
            RFIDRegulationsLab = new Label();
            ModuleVersionTxt = CreateTextBox(NumberValidationTextBox, null, RFMTextbox_TextChanged);
            ModuleNumberTxt = CreateTextBox(NumberValidationTextBox, null, RFMTextbox_TextChanged);
            RFRegulationsCom = CreateComboBox(RFMCombobox_SelectionChanged);
            // RFRegulationsCom gets three fixed items in this order, so their indexes are 0, 1 and
            // 2.
            RFID0EComboboxItem = new ComboBoxItem();
            RFID0FComboboxItem = new ComboBoxItem();
            RFID10ComboboxItem = new ComboBoxItem();
            RFRegulationsCom.Items.Add(RFID0EComboboxItem);
            RFRegulationsCom.Items.Add(RFID0FComboboxItem);
            RFRegulationsCom.Items.Add(RFID10ComboboxItem);
            RFIDModuleDeafultBtn = CreateButton(DefaultRFIDModuleBtn_Click);
            ReadRFIDModuleBtn = CreateButton(ReadRFIDModuleBtn_Click);
            WriteRFIDModuleBtn = CreateButton(SetRFIDModuleBtn_Click);
            #endregion

            #region RFID setup (RM1)
            RFIDSetupExpander = new Expander();
            TagTypeLab = new Label();
            AdaptiveAntennaLab = new Label();
            PositionTagLab = new Label();
            ReadWriteAfterCutLab = new Label();
            // Each count check box handles only Checked, so unchecking it calls nothing. In the
            // layout these boxes stand as captions beside NumOfValidLabelTxt and
            // NumOfVoidLabelTxt.
            NumOfValidLabelCheckbox = CreateCheckBox(NumOfValidLabelCheckbox_Checked);
            NumOfVoidLabelCheckbox = CreateCheckBox(NumOfVoidLabelCheckbox_Checked);
            RfidCalibrateModeLab = new Label();
            TagSettingsLeft = new StackPanel();
            TagTypeCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            AdaptiveAntennaCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            PositionTagTxt = CreateLimitedBox(NumberValidationTextBox, RFIDTextbox_TextChanged);
            ReadWriteAfterCutCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            NumOfValidLabelTxt = CreateLimitedBox(NumberValidationTextBox, RFIDTextbox_TextChanged);
            NumOfVoidLabelTxt = CreateLimitedBox(NumberValidationTextBox, RFIDTextbox_TextChanged);
            RfidCalibrateModeCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            AutoCalibrationBtn = CreateButton(AutoCalibrationBtn_Click);
            WriteRetriesLab = new Label();
            TryEncodingLabelsLab = new Label();
            LengthOfVoidPrintoutLab = new Label();
            VoidPrintSpeedLab = new Label();
            ErrorHandlingLab = new Label();
            HandlingErrorsRight = new StackPanel();
            WriteRetriesCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            TryEncodingLabelsCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            LengthOfVoidPrintoutTxt = CreateLimitedBox(NumberValidationTextBox, RFIDTextbox_TextChanged);
            VoidPrintSpeedCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            ErrorHandlingCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            ShiftRWPositionLab = new Label();
            ShiftRWPositionCom = CreateComboBox(RFIDCombobox_SelectionChanged);
            // SendBtn, TestModeCom and MemoryAreaCom get no handler. The contents and length boxes
            // get only the numeric filter and the limit check.
            SendBtn = CreateButton();
            TestModeCom = CreateComboBox();
            MemoryAreaCom = CreateComboBox();
            ContentsTxt = CreateLimitedBox(NumberValidationTextBox);
            LengthByteTxt = CreateLimitedBox(NumberValidationTextBox);
            DeafultRFIDBtn = CreateButton(DeafultRFIDBtn_Click);
            ReadRFIDBtn = CreateButton(ReadRFIDBtn_Click);
            SetRFIDBtn = CreateButton(SetRFIDBtn_Click);
            #endregion

            #region Read RFID setup
            ReadRFIDSetupExpander = new Expander();
            // The read RFID fields filter input but get no focus or change handlers. Two take
            // numeric input and three take hexadecimal input.
            TagDataTxt = CreateTextBox(NumberValidationTextBox);
            MemoryBankSizeTxt = CreateTextBox(NumberValidationTextBox);
            ProtocolBitsTxt = CreateTextBox(HexValidationTextBox);
            TidInformationTxt = CreateTextBox(HexValidationTextBox);
            PasswordStatusTxt = CreateTextBox(HexValidationTextBox);
            LoadReadRFIDBtn = CreateButton(LoadReadRFIDBtn_Click);
            #endregion

            #region WIFI module setting
            WifiModuleSettingExpander = new Expander();
            WifiDeviceImg = new Image();
            WifiStatusLabel = new Label();
            UpdatePI_W = CreateButton(UpdatePI_W_Click);
            // Among the Wi-Fi combo boxes, WifiModeCome, AuthCom and IPModeCome have handlers;
            // EncrypCom, created below, has none.
            WifiModeCome = CreateComboBox(WifiMode_SelectionChanged);
            WifiConnectImg = new Image();
            WifiConnectLabel = new Label();
            SSIDNoteLabel = new Label();
            SearchAPBtn = CreateButton(SearchAPBtn_Click);
            APNameLabel = new Label();
            APAddressLabel = new Label();
            APPortNumberLabel = new Label();
            APSSIDLabel = new Label();
            AuthLabel = new Label();
            IPModeLabel = new Label();
            PrinterNameLabel = new Label();
            PortNumberLabel = new Label();
            WifiPanelLeft = new StackPanel();
            APNameTxt = new TextBox();
            APTxtBorder = new Border();
            // APTxt goes into APTxtBorder in the layout. The two port boxes take digits through
            // NumberWithoutDotValidationTextBox and run the limit check when left.
            APTxt = CreateAddressBox();
            APPortNoTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            APSSIDTxt = new TextBox();
            AuthCom = CreateComboBox(AuthCom_SelectionChanged);
            IPModeCome = CreateComboBox(IPModeCome_SelectionChanged);
            PrinterNameTxt = new TextBox();
            PortNoTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            EncryLabel = new Label();
            PwdLabel = new Label();
            IPAddressLabel = new Label();
            GatewayLabel = new Label();
            MaskLabel = new Label();
            WifiPanelRight = new StackPanel();
            EncrypCom = CreateComboBox();
            // EncrypCom's three items are fixed and added in this order, so their indexes are 0, 1
            // and 2.
            NONEComboBoxItem = new ComboBoxItem();
            TKIPComboBoxItem = new ComboBoxItem();
            AESComboBoxItem = new ComboBoxItem();
            EncrypCom.Items.Add(NONEComboBoxItem);
            EncrypCom.Items.Add(TKIPComboBoxItem);
            EncrypCom.Items.Add(AESComboBoxItem);
            PwdTxt = new PasswordBox();
            IPTxt = CreateAddressBox();
            GatewayTxt = CreateAddressBox();
            MaskTxt = CreateAddressBox();
            DefaultWIFIBtn = CreateButton(DefaultWIFIBtn_Click);
            TestWIFIBtn = CreateButton(TestWIFIBtn_Click);
            LoadWIFIBtn = CreateButton(LoadWIFIBtn_Click);
            WriteWIFIBtn = CreateButton(WriteWIFIBtn_Click);
            #endregion

            #region Bluetooth setup
            BluetoothSetupExpander = new Expander();
            BlueDeviceImg = new Image();
            BluetoothStatusLabel = new Label();
            UpdatePI_B = CreateButton(UpdatePI_B_Click);
            // The Bluetooth name filters input through NumberAndLetterValidationTextBox and the
            // PIN through NumberWithoutDotValidationTextBox. Both run the limit check when left.
            BlueNameTxt = CreateLimitedBox(NumberAndLetterValidationTextBox);
            BluePinTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            QueryBTMacBtn = CreateButton(QueryBTMacBtn_Click);
            CompareBTBtn = CreateButton(CompareBTBtn_Click);
            DefaultBlueBtn = CreateButton(DefaultBlueBtn_Click);
            TestBlueBtn = CreateButton(TestBlueBtn_Click);
            LoadBlueBtn = CreateButton(LoadBlueBtn_Click);
            WriteBlueBtn = CreateButton(WriteBlueBtn_Click);
            #endregion

            #region RS232 setup
            RS232SetupExpander = new Expander();
            RS232PanelLeft = new StackPanel();
            // The RS232 combo boxes have no handlers; only the three section buttons act.
            BaudRateCom = CreateComboBox();
            ParityCom = CreateComboBox();
            FlowControlCom = CreateComboBox();
            RS232PanelRight = new StackPanel();
            DatabitsCom = CreateComboBox();
            StopBitsCom = CreateComboBox();
            DefaultRS232Btn = CreateButton(DefaultRS232Btn_Click);
            ReadRS232Btn = CreateButton(ReadRS232Btn_Click);
            SetRS232Btn = CreateButton(SetRS232Btn_Click);
            #endregion

            #region Ethernet setup
            EthernetSetupExpander = new Expander();
            EtherDeviceImg = new Image();
            EthernetStatusLabel = new Label();
            UpdatePI_E = CreateButton(UpdatePI_E_Click);
            NetMacAddLabel = new Label();
            ReadMACAddressBtn = CreateButton(ReadMACAddressBtn_Click);
            SearchDHCPIPBtn = CreateButton(SearchDHCPIPBtn_Click);
            EthernetPanelLeft = new StackPanel();
            // NetIPModeCome is the only Ethernet combo box with a handler. The three address boxes
            // below go into new borders in the layout.
            NetIPModeCome = CreateComboBox(NetIPModeCome_SelectionChanged);
            NetPrinterNameTxt = new TextBox();
            NetPortNoTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            DHCPTimeoutTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            NetIPLabel = new Label();
            NetGatewayLabel = new Label();
            NetMaskLabel = new Label();
            EthernetPanelRight = new StackPanel();
            NetIPTxt = CreateAddressBox();
            NetGatewayTxt = CreateAddressBox();
            NetMaskTxt = CreateAddressBox();
            DefaultNetSettingBtn = CreateButton(DefaultNetSettingBtn_Click);
            SetMacAddressBtn = CreateButton(SetMacAddressBtn_Click);
            ReadNetBtn = CreateButton(ReadNetBtn_Click);
            WriteNetBtn = CreateButton(WriteNetBtn_Click);
            #endregion

            #region Setting file
            SettingFileExpander = new Expander();
            LoadFileBtn = CreateButton(LoadFileBtn_Click);
            SaveFileBtn = CreateButton(SaveFileBtn_Click);
            #endregion

            #region Printer functions
            RestartBtn = CreateButton(RestartBtn_Click);
            FactoryDefaultBtn = CreateButton(FactoryDefaultBtn_Click);
            PrintTestPageBtn = CreateButton(PrintTestPageBtn_Click);
            RTCBtn = CreateButton(RTCBtn_Click);
            CutForwardBtn = CreateButton(CutForwardBtn_Click);
            CutBackwardBtn = CreateButton(CutBackwardBtn_Click);
            QueryBasBtn = CreateButton(QueryBasBtn_Click);
            EnableMStorageBtn = CreateButton(EnableMStorageBtn_Click);
            // DiskCom is the only combo box on the function tab with a handler. The module brand,
            // frequency, cutter, rewinder and gap type boxes act only through their buttons.
            DiskCom = CreateComboBox(DiskCom_SelectionChanged);
            FormatDiskBtn = CreateButton(FormatDiskBtn_Click);
            GetDiskInfoBtn = CreateButton(GetDiskInfoBtn_Click);
            BuzzOnBtn = CreateButton(BuzzOnBtn_Click);
            BuzzOffBtn = CreateButton(BuzzOffBtn_Click);
            WifiModuleBrandImg = new Image();
            WifiModuleBrandLab = new Label();
            WifiModuleBrandCom = CreateComboBox();
            WifiModuleBrandSetBtn = CreateButton(SetWifiModuleBrandBtn_Click);
            WifiFreqImg = new Image();
            WifiFreqLab = new Label();
            WifiFreqCom = CreateComboBox();
            WifiFreqLoadBtn = CreateButton(WifiFreqLoadBtn_Click);
            WifiFreqWriteBtn = CreateButton(WifiFreqWriteBtn_Click);
            RFIDModuleBrandImg = new Image();
            RFIDModuleBrandLab = new Label();
            ModuleBrandCom = CreateComboBox();
            ModuleBrandSetBtn = CreateButton(SetRFIDModuleBrandBtn_Click);
            CutterImg = new Image();
            CutterLab = new Label();
            CutterOnOffCom = CreateComboBox();
            CutterOnOffLoadBtn = CreateButton(CutterOnOffLoadBtn_Click);
            CutterOnOffWriteBtn = CreateButton(CutterOnOffWriteBtn_Click);
            RewinderImg = new Image();
            RewinderLab = new Label();
            RewinderOnOffCom = CreateComboBox();
            RewinderOnOffLoadBtn = CreateButton(RewinderOnOffLoadBtn_Click);
            RewinderOnOffWriteBtn = CreateButton(RewinderOnOffWriteBtn_Click);
            TagIDSettingsImg = new Image();
            TagIDSettingsLab = new Label();
            GapDetTypeCom = CreateComboBox();
            GapDetTypeLoadBtn = CreateButton(GapDetTypeLoadBtn_Click);
            GapDetTypeWriteBtn = CreateButton(GapDetTypeWriteBtn_Click);
            // AutoCalibrationBtn_Copy runs the same handler as AutoCalibrationBtn in the RFID
            // setup section.
            AutoCalibrationBtn_Copy = CreateButton(AutoCalibrationBtn_Click);
            LabelAutoCalibrationBtn = CreateButton(LabelAutoCalibrationBtn_Click);
            #endregion

            #region Command tool
            SendCommandExpander = new Expander();
            CommandContentTxt = new TextBox();
            // A typed command can end with the CR LF that every printer command ends with
            CommandContentTxt.AcceptsReturn = true;
            SendCommandBtn = CreateButton(SendCommandBtn_Click);
            SendFileExpander = new Expander();
            SendFileBtn = CreateButton(SendFileBtn_Click);
            #endregion

            #region File manager
            ReadListExpander = new Expander();
            FileContentTxt = new TextBox();
            lvUsers1 = new ListView();
            // The memory radios have no handler, and none is checked here.
            DramRadio = CreateRadioButton();
            FlashRadio = CreateRadioButton();
            NandRadio = CreateRadioButton();
            LoadFileListBtn = CreateButton(LoadFileListButton_Click);
            DeleteFileListBtn = CreateButton(DeleteFileListButton_Click);
            FileNameTxt1 = new TextBox();
            FileNameTxt2 = new TextBox();
            LoadListExpander = new Expander();
            FileNameTxt = new TextBox();
            FileSizeTxt = new TextBox();
            MemoryCom = CreateComboBox(UnitCom_SelectionChanged);
            SelectFileBtn = CreateButton(SelectFileBtn_Click);
            UploadFileBtn = CreateButton(UpLoadFileBtn_Click);
            #endregion

            #region UHF Gen2 test
            UHFGen2TestExpander = new Expander();
            WriteDataUnlockCheckbox = CreateCheckBox();
            // WriteDataCheckbox passes one handler for both events, so it runs on check and on
            // uncheck. WriteDataLockCheckbox and WriteAccessLockCheckbox react only to being
            // checked.
            WriteDataCheckbox = CreateCheckBox(WriteDataCheckbox_Checked, WriteDataCheckbox_Checked);
            WriteDataLockCheckbox = CreateCheckBox(WriteDataLockCheckboxBtn_Click);
            WriteDataMemoryBankGen2Com = CreateComboBox(WriteDataMemoryBankGen2Com_SelectionChanged);
            StartingBlockLab = new Label();
            // StartingBlockTxt is the only Gen2 field with a TextChanged handler, besides its
            // digit filter and limit check.
            StartingBlockTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox, StartingBlockTxt_TextChanged);
            WriteDataUnlockCom = CreateComboBox();
            UnlockAccessPwdLab = new Label();
            WriteDataUnlockPwdTxt = CreateLimitedBox(HexValidationTextBox);
            // The fields for new values, the data and the new passwords, are padded boxes that run
            // AddZero_LostFocus when left. The passwords used to unlock and lock are limited boxes
            // instead.
            WriteDataTxt = CreatePaddedBox(HexValidationTextBox);
            WriteProtocolCtrlCheckbox = CreateCheckBox();
            WriteProtocolCtrlTextblock = new TextBlock();
            WriteDataLockCom = CreateComboBox();
            LockAccessPwdLab = new Label();
            WriteDataLockPwdTxt = CreatePaddedBox(HexValidationTextBox);
            // Each Gen2 test has one result link and one result box per step. Every result box
            // takes the numeric filter and no focus handler.
            WriteDataResultGen2Lab = CreateResultLink();
            WriteDataUnlockResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteDataResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteDataLockResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteDataGen2Btn = CreateButton(WriteDataUHFBtn_Click);
            WriteAccessLockCheckbox = CreateCheckBox(WriteAccessLockCheckboxBtn_Click);
            ReadDataMemoryBankCom = CreateComboBox();
            StartingBlockReadGen2Lab = new Label();
            StartingBlockReadGen2Txt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            NumberOfCharactersReadTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            ReadDataGen2Txt = CreateTextBox(HexValidationTextBox);
            ReadDataResultGen2Lab = CreateResultLink();
            ReadDataResultGen2Txt = CreateTextBox(NumberValidationTextBox);
            FeedBtn = CreateButton(FeedBtn_Click);
            ReadDataGen2Btn = CreateButton(ReadDataUHFBtn_Click);
            SetAccessPwdUnlockCheckbox = CreateCheckBox();
            SetAccessPwdCheckbox = CreateCheckBox();
            SetAccessPwdLockCheckbox = CreateCheckBox();
            SetAccessPwdUnlockCom = CreateComboBox();
            SetAccessPwdUnlockPwdTxt = CreateLimitedBox(HexValidationTextBox);
            WriteAccessPwdTxt = CreatePaddedBox(HexValidationTextBox);
            SetAccessPwdLockCom = CreateComboBox();
            SetAccessPwdLockPwdTxt = CreateLimitedBox(HexValidationTextBox);
            ReturnResult2 = CreateResultLink();
            UnlockResultTxt1 = CreateTextBox(NumberValidationTextBox);
            WriteAccessPwdResultTxt = CreateTextBox(NumberValidationTextBox);
            LockResultTxt1 = CreateTextBox(NumberValidationTextBox);
            WriteUHFBtn1 = CreateButton(SetAccessPwdUHFBtn_Click);
            OldAccessPasswordCheckbox = CreateCheckBox();
            OldAccessPwdTxt1 = CreateLimitedBox(HexValidationTextBox);
            ReturnAccessPasswordLab = new Label();
            ReturnAccessPwdTxt = CreateTextBox(HexValidationTextBox);
            ReturnResult3 = CreateResultLink();
            ReadAccessPwdResultTxt = CreateTextBox(NumberValidationTextBox);
            LoadUHFBtn1 = CreateButton(ReadAccessPwdUHFBtn_Click);
            KillUnlockCheckbox = CreateCheckBox();
            WriteKillPasswordCheckbox = CreateCheckBox();
            KillLockCheckbox = CreateCheckBox();
            KillUnlockCom = CreateComboBox();
            KillOldAccessPwdTxt = CreateLimitedBox(HexValidationTextBox);
            WriteKillPwdTxt = CreatePaddedBox(HexValidationTextBox);
            KillLockCom = CreateComboBox();
            KillNewAccessPwdTxt = CreateLimitedBox(HexValidationTextBox);
            KillReturnResult = CreateResultLink();
            KillUnlockResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteKillPwdResultTxt = CreateTextBox(NumberValidationTextBox);
            KillLockResultTxt = CreateTextBox(NumberValidationTextBox);
            KillWriteUHFBtn = CreateButton(SetKillPwdUHFBtn_Click);
            OldAccessPasswordCheckbox1 = CreateCheckBox();
            OldAccessPwdTxt2 = CreateLimitedBox(HexValidationTextBox);
            ReturnKillPasswordLab = new Label();
            ReturnKillPwdTxt = CreateTextBox(HexValidationTextBox);
            ReturnResult4 = CreateResultLink();
            KillResultTxt = CreateTextBox(NumberValidationTextBox);
            LoadUHFBtn2 = CreateButton(ReadKillPwdUHFBtn_Click);
            KillPwdTxt1 = CreateLimitedBox(HexValidationTextBox);
            ReturnResultRemoveTag = CreateResultLink();
            KillResultTxt1 = CreateTextBox(NumberValidationTextBox);
            SendUHFBtn = CreateButton(KillTagUHFBtn_Click);
            #endregion

            #region UHF GJB test
            UHFGJBTestExpander = new Expander();
            SetWritePwdCheckbox = CreateCheckBox();
            SetReadPwdCheckbox = CreateCheckBox();
            SetStatusPwdCheckbox = CreateCheckBox();
            SetRemovePwdCheckbox = CreateCheckBox();
            OldSetWritePwdTxt = CreateLimitedBox(HexValidationTextBox);
            NewSetWritePwdTxt = CreatePaddedBox(HexValidationTextBox);
            OldSetReadPwdTxt = CreateLimitedBox(HexValidationTextBox);
            NewSetReadPwdTxt = CreatePaddedBox(HexValidationTextBox);
            OldSetStatusPwdTxt = CreateLimitedBox(HexValidationTextBox);
            NewSetStatusPwdTxt = CreatePaddedBox(HexValidationTextBox);
            OldSetRemovePwdTxt = CreateLimitedBox(HexValidationTextBox);
            NewSetRemovePwdTxt = CreatePaddedBox(HexValidationTextBox);
            ReturnResultGJB1 = CreateResultLink();
            SetWritePwdResultTxt = CreateTextBox(NumberValidationTextBox);
            SetReadPwdResultTxt = CreateTextBox(NumberValidationTextBox);
            SetStatusPwdResultTxt = CreateTextBox(NumberValidationTextBox);
            SetRemovePwdResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteGJB1Btn = CreateButton(PwdSetupGJBBtn_Click);
            // In the GJB test, only the status and read memory bank combo boxes have handlers.
            StatusMemoryBankCom = CreateComboBox(StatusMemoryBankCom_SelectionChanged);
            StatusPwdGJBTxt = CreateLimitedBox(HexValidationTextBox);
            StatusCom = CreateComboBox();
            StatusReturnResultGJB = CreateResultLink();
            StatusGJBResultTxt = CreateTextBox(NumberValidationTextBox);
            SetStatusGJBBtn = CreateButton(SetStatusGJBBtn_Click);
            WriteDataMemoryBankCom = CreateComboBox();
            StartingBlockGJBLab = new Label();
            StartingBlockGJBTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            WritePwdGJBTxt = CreateLimitedBox(HexValidationTextBox);
            WriteDataGJBTxt = CreatePaddedBox(HexValidationTextBox);
            ReturnResultGJB2 = CreateResultLink();
            WriteDataGJBResultTxt = CreateTextBox(NumberValidationTextBox);
            WriteGJB2Btn = CreateButton(WriteDataGJBBtn_Click);
            ReadDataMemoryBankGJBCom = CreateComboBox(ReadDataMemoryBankGJBCom_SelectionChanged);
            ReadStartingBlockGJBLab = new Label();
            ReadStartingBlockGJBTxt = CreateLimitedBox(NumberWithoutDotValidationTextBox);
            NumberOfCharactersReadGJBTxt = CreateLimitedBox(NumberValidationTextBox);
            ReadPwdGJBTxt = CreateLimitedBox(HexValidationTextBox);
            ReadDataGJBTxt = CreateTextBox(HexValidationTextBox);
            ReturnResultGJB3 = CreateResultLink();
            ReadDataResultGJBTxt = CreateTextBox(NumberValidationTextBox);
            // FeedGJBBtn shares FeedBtn_Click with the Gen2 feed button.
            FeedGJBBtn = CreateButton(FeedBtn_Click);
            ReadDataGJBBtn = CreateButton(ReadDataGJBBtn_Click);
            KillPwdGJBTxt = CreateLimitedBox(HexValidationTextBox);
            ReturnResultRemoveTagGJB = CreateResultLink();
            KillResultGJBTxt = CreateTextBox(NumberValidationTextBox);
            SendGJBBtn = CreateButton(KillTagGJBBtn_Click);
            #endregion

            #region GPIO setting
            GPIOTestExpander = new Expander();

            // Each of the seven outputs has the same set: an enabling check box, signal state and
            // condition combo boxes without handlers, and four numeric limited boxes for the two
            // delays and two pulses.
            GPO1Checkbox = CreateCheckBox();
            SignalStateGPO1Com = CreateComboBox();
            delay0GPO1Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO1Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO1Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO1Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO1Com = CreateComboBox();

            GPO2Checkbox = CreateCheckBox();
            SignalStateGPO2Com = CreateComboBox();
            delay0GPO2Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO2Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO2Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO2Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO2Com = CreateComboBox();

            GPO3Checkbox = CreateCheckBox();
            SignalStateGPO3Com = CreateComboBox();
            delay0GPO3Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO3Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO3Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO3Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO3Com = CreateComboBox();

            GPO4Checkbox = CreateCheckBox();
            SignalStateGPO4Com = CreateComboBox();
            delay0GPO4Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO4Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO4Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO4Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO4Com = CreateComboBox();

            GPO5Checkbox = CreateCheckBox();
            SignalStateGPO5Com = CreateComboBox();
            delay0GPO5Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO5Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO5Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO5Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO5Com = CreateComboBox();

            GPO6Checkbox = CreateCheckBox();
            SignalStateGPO6Com = CreateComboBox();
            delay0GPO6Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO6Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO6Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO6Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO6Com = CreateComboBox();

            GPO7Checkbox = CreateCheckBox();
            SignalStateGPO7Com = CreateComboBox();
            delay0GPO7Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse0GPO7Txt = CreateLimitedBox(NumberValidationTextBox);
            delay1GPO7Txt = CreateLimitedBox(NumberValidationTextBox);
            pulse1GPO7Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPO7Com = CreateComboBox();

            // The output and input groups share DefaultGPIOBtn_Click for their default buttons,
            // but read and set through separate handlers.
            GPODeafultBtn = CreateButton(DefaultGPIOBtn_Click);
            LoadAllGPOBtn = CreateButton(ReadGPOBtn_Click);
            SetGPOBtn = CreateButton(SetGPOBtn_Click);

            GPI1Checkbox = CreateCheckBox();
            SignalStateGPI1Com = CreateComboBox();
            pulseGPI1Txt = CreateLimitedBox(NumberValidationTextBox);
            // Each input's function combo box runs GPIFunctionNum_SelectionChanged. In the layout
            // it sits on the input's line before the value box and unit label.
            ConditionGPI1Com = CreateComboBox(GPIFunctionNum_SelectionChanged);
            GPI1UnitTxt = CreateLimitedBox(NumberValidationTextBox);
            GPI1UnitLab = new Label();

            GPI2Checkbox = CreateCheckBox();
            SignalStateGPI2Com = CreateComboBox();
            pulseGPI2Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPI2Com = CreateComboBox(GPIFunctionNum_SelectionChanged);
            GPI2UnitTxt = CreateLimitedBox(NumberValidationTextBox);
            GPI2UnitLab = new Label();

            GPI3Checkbox = CreateCheckBox();
            SignalStateGPI3Com = CreateComboBox();
            pulseGPI3Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPI3Com = CreateComboBox(GPIFunctionNum_SelectionChanged);
            GPI3UnitTxt = CreateLimitedBox(NumberValidationTextBox);
            GPI3UnitLab = new Label();

            GPI4Checkbox = CreateCheckBox();
            SignalStateGPI4Com = CreateComboBox();
            pulseGPI4Txt = CreateLimitedBox(NumberValidationTextBox);
            ConditionGPI4Com = CreateComboBox(GPIFunctionNum_SelectionChanged);
            GPI4UnitTxt = CreateLimitedBox(NumberValidationTextBox);
            GPI4UnitLab = new Label();

            GPIDeafultBtn = CreateButton(DefaultGPIOBtn_Click);
            LoadAllGPIBtn = CreateButton(ReadGPIBtn_Click);
            SetGPIBtn = CreateButton(SetGPIBtn_Click);
            #endregion

            // Layout comes first, so every control has its parent, then names and captions, then
            // the combo box items. Each step may run only once: placing a control a second time
            // fails because it already has a parent, and registering a name twice throws.
            PlaceLayout(customizedUIButton, aboutButton, exitButton);
            NameAndCaptionControls();
            InitializeComboBoxItems();
        }

        /// <summary>
        /// Puts every control into the tree in the order InitializeLayout creates it, each section
        /// a vertical stack of lines. Each input has its caption on its left: the named label where
        /// there is one. A panel the empty-field checks walk keeps its fields as direct children,
        /// with their captions in a column beside it. A label that the language code pulls up
        /// beside the control above it (a negative top margin) stands under that control in a
        /// stack of their own, so it does not cover another field.
        /// </summary>
        private void PlaceLayout(Button customizedUIButton, Button aboutButton, Button exitButton)
        {
            // The three local buttons get their captions here, since the naming loop sees only
            // fields.
            customizedUIButton.SetResourceReference(ContentProperty, "CustomizedUIButton");
            aboutButton.SetResourceReference(ContentProperty, "AboutButton");
            exitButton.SetResourceReference(ContentProperty, "ExitButton");
            // The title when no brand flag is set, and the theme's window look
            SetResourceReference(TitleProperty, "WindowTitleRelease");
            // An implicit style is keyed by an element's exact type, so this derived window would
            // not take a style keyed by Window without this explicit reference.
            SetResourceReference(StyleProperty, typeof(Window));
            // The binding's source is the window's DataContext. DeviceSelect stays empty until a
            // DataContext with a Device property is set.
            DeviceSelect.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Device"));

            // The logo and the printer information share the two rows the no-brand layout resizes.
            // The info panel needs 11 children before the no-brand layout inserts at 11 and 12, and
            // the bootstrap label and box stay direct children of the more-info panel it takes
            // them from.
            Grid logoGrid = new Grid();
            // Both rows size to their content, so a row whose content collapses takes no height.
            LogoHeightRowDefin1.Height = LogoHeightRowDefin2.Height = GridLength.Auto;
            logoGrid.RowDefinitions.Add(LogoHeightRowDefin1);
            logoGrid.RowDefinitions.Add(LogoHeightRowDefin2);
            // The logo stays in row 0 by default, and the info panel goes to row 1.
            Grid.SetRow(PrinterInfoStackPanel, 1);
            PrinterMoreInfoStackPanel.Orientation = Orientation.Horizontal;
            // BootstrapeVersionLab serves as its own caption and must stay a direct child of the
            // more-info panel. It is therefore tied to its box here, not through Row, which would
            // wrap the two in a new line.
            Follow(BootstrapeVersionLab, BootstrapeVersionTxt);
            // The info panel's children, in order, are five Rows, the more-info panel, four Rows
            // and the update button.
            Place(logoGrid, Logo, Place(PrinterInfoStackPanel,
                Row(Caption("ModelName"), PirnterModuleNameTxt), Row(Caption("SerialNumber"), PirnterSNTxt),
                Row(Caption("KernelVersion"), KernelVersionTxt), Row(Caption("PrinterStatus"), PirnterStatusTxt),
                Row(Caption("uBootVersion"), uBootVersionTxt),
                Place(PrinterMoreInfoStackPanel, BootstrapeVersionLab, BootstrapeVersionTxt),
                Row(Caption("PrintedLength"), PrintedLengthTxt), Row(Caption("PrintedLabels"), PrintedLabelsTxt),
                Row(Caption("CuttedCount"), CuttedCountTxt), Row(Caption("DPI"), DPITxt), UpdatePIBtn));
            // The WrapPanel moves the connection and unit areas onto a new line when the window is
            // too narrow to fit them beside the logo.
            UIElement top = Place(new WrapPanel(), logoGrid,
                Place(CommunicationUIStackPanel, USBRadio, RS232Radio, EthernetRadio, WIFIRadio,
                    Row(Caption("Device"), DeviceSelect), ConnectSettingBtn, ScanDeviceBtn, ScanEthernetBtn),
                Place(UnitStackPanel, Row(Caption("Unit"), UnitCom), UnitChageToolBtn,
                    Row(Caption("Language"), Wrap(languageBorder, language)),
                    Row(Caption("Theme"), Wrap(themeBorder, themeCombobox)),
                    customizedUIButton, aboutButton, exitButton));
            // The top area is docked at the top. The tab control is added last and fills the rest,
            // as a DockPanel's last child does by default.
            DockPanel.SetDock(top, Dock.Top);
            Content = Place(new DockPanel(), top, PinterTabControl);

            // The combo boxes under a pulled-up label end before it
            foreach (ComboBox box in new[] { WriteDataMemoryBankGen2Com, WriteDataUnlockCom, WriteDataLockCom })
                box.Width = 88;
            ReadDataMemoryBankCom.Width = WriteDataMemoryBankCom.Width = 76;
            ReadDataMemoryBankGJBCom.Width = 72;
            OldAccessPwdTxt1.Width = OldAccessPwdTxt2.Width = 64;

            // Captioned pairs captions with panel children by index. Adding a field to a Captioned
            // panel therefore needs a caption at the same position; otherwise the field takes an
            // empty label and every later caption shifts by one row.
            Tab(PrinterConfigTab,
                Fill(PrinterSetupExpander,
                    Line(Captioned(Place(GNPanelLeft, SpeedCom, DensityCom, ThermalModeCom, LabelTypeCom, LabelWidthTxt,
                                LabelHeightTxt, LayoutHeightTxt, GapDistanceTxt, GapOffsetTxt, BLineThicknessTxt,
                                BLineFeedLenTxt, ContinueOffsetTxt),
                            Caption("Speed"), Caption("Density"), Caption("ThermalMode"), Caption("LabelType"), LabelWidthLab,
                            LabelHeightLab, LayoutHeightLab, GapDistanceLab, GapOffsetLab, BLineThicknessLab,
                            BLineFeedLenLab, ContinueOffsetLab),
                        Captioned(Place(GNPanelRight, DirectionCom, MirrorCom, ReferenceXTxt, ReferenceYTxt, DrawReverseCom,
                                PostPrintActionCom, OnDemandCom, TypeCom, ReverseSensorCom, FeedOffsetBox, CoverCloseAutoFeedCom,
                                CutNumberTxt, BackAfterCut, CutActionCom, CutModeCom, RemoveBlankCom),
                            Caption("Direction"), Caption("Mirror"), ReferenceXLab, ReferenceYLab, Caption("DrawReverse"),
                            Caption("PostPrintAction"), Caption("OnDemand"), Caption("SensorType"), Caption("ReverseSensor"),
                            FeedOffsetLab, Caption("CoverCloseAutoFeed"), Caption("CutNumber"), Caption("BackAfterCut"),
                            Caption("CutAction"), Caption("CutMode"), Caption("RemoveBlank"))),
                    Row(ReserveBlankLenLab, ReserveBlankLenTxt), Line(DefalutGNBtn, ReadGNBtn, WriteGNBtn)),
                Fill(SystemSettingExpander,
                    Line(Captioned(Place(SysPanelLeft, AutoEmulateCom, EmulationTypeCom, StorageDeveCom, AutoRunFileTxt),
                            AutoEmulateLab, EmulateTypeLab, StorageDevLab, AutoRunFileLab),
                        Captioned(Place(SysPanelRight, CharBitCom, CodePageCom, KBDLanCom, LcdLanCom, DefaultSysBtn, ReadSysBtn,
                                SetSysBtn),
                            CharBitLab, CodePageLab, KbdLanLab, LcdLanLab))),
                Fill(SensorSetupExpander,
                    Line(Captioned(Place(SensorPanelLeft, AutoSeeLevelCom, ManSeeReadLevelCom, ManSeeEmitLevelCom),
                            AutoSeeLevelLab, ManSeeReadLevelLab, ManSeeEmitLevelLab),
                        Captioned(Place(SensorPanelRight, AutoRefLevelCom, ManRefReadLevelCom, ManRefEmitLevelCom),
                            AutoRefLevelLab, ManRefReadLevelLab, ManRefEmitLevelLab)),
                    Line(RibbonSilverTailLab, RibbonSilverTailCom), Line(DefaultSensorBtn, ReadSensorBtn, SetSensorBtn)),
                Fill(RFIDModuleSetupExpander, Row(Caption("ModuleType"), ModuleTypeTxt),
                    Row(Caption("ModuleProtocol"), ModuleProtocolTxt), Row(Caption("RFOutputPower"), RFOutputPowerCom),
                    Row(ModuleVersionLab, ModuleVersionTxt), Row(ModuleNumberLab, ModuleNumberTxt),
                    Row(RFIDRegulationsLab, RFRegulationsCom), Line(RFIDModuleDeafultBtn, ReadRFIDModuleBtn, WriteRFIDModuleBtn)),
                // ShiftRWPositionCom and the test fields stay out of HandlingErrorsRight: SetRFIDBtn_Click
                // checks ShiftRWPositionCom apart, and the test fields are not settings.
                Fill(RFIDSetupExpander,
                    Line(Captioned(Place(TagSettingsLeft, TagTypeCom, AdaptiveAntennaCom, PositionTagTxt, ReadWriteAfterCutCom,
                                NumOfValidLabelTxt, NumOfVoidLabelTxt, RfidCalibrateModeCom, AutoCalibrationBtn),
                            TagTypeLab, AdaptiveAntennaLab, PositionTagLab, ReadWriteAfterCutLab, NumOfValidLabelCheckbox,
                            NumOfVoidLabelCheckbox, RfidCalibrateModeLab),
                        Captioned(Place(HandlingErrorsRight, WriteRetriesCom, TryEncodingLabelsCom, LengthOfVoidPrintoutTxt,
                                VoidPrintSpeedCom, ErrorHandlingCom),
                            WriteRetriesLab, TryEncodingLabelsLab, LengthOfVoidPrintoutLab, VoidPrintSpeedLab, ErrorHandlingLab)),
                    Row(ShiftRWPositionLab, ShiftRWPositionCom),
                    Line(SendBtn, Row(Caption("TestMode"), TestModeCom), Row(Caption("MemoryArea"), MemoryAreaCom),
                        Row(Caption("Contents"), ContentsTxt), Row(Caption("LengthByte"), LengthByteTxt)),
                    Line(DeafultRFIDBtn, ReadRFIDBtn, SetRFIDBtn)),
                Fill(ReadRFIDSetupExpander, Row(Caption("TagData"), TagDataTxt),
                    Row(Caption("MemoryBankSize"), MemoryBankSizeTxt), Row(Caption("ProtocolBits"), ProtocolBitsTxt),
                    Row(Caption("TidInformation"), TidInformationTxt), Row(Caption("PasswordStatus"), PasswordStatusTxt),
                    LoadReadRFIDBtn),
                // The Wi-Fi and Ethernet checks look for the address boxes inside borders. The AP
                // address box is outside the Wi-Fi panels: no code fills it and no write reads it.
                Fill(WifiModuleSettingExpander, Line(WifiDeviceImg, WifiStatusLabel, UpdatePI_W),
                    Row(Caption("WifiMode"), WifiModeCome), Line(WifiConnectImg, WifiConnectLabel),
                    Line(SSIDNoteLabel, SearchAPBtn), Row(APAddressLabel, Wrap(APTxtBorder, APTxt)),
                    Line(Captioned(Place(WifiPanelLeft, APNameTxt, APPortNoTxt, APSSIDTxt, AuthCom, IPModeCome, PrinterNameTxt,
                                PortNoTxt),
                            APNameLabel, APPortNumberLabel, APSSIDLabel, AuthLabel, IPModeLabel, PrinterNameLabel, PortNumberLabel),
                        Captioned(Place(WifiPanelRight, EncrypCom, PwdTxt, Wrap(new Border(), IPTxt), Wrap(new Border(), GatewayTxt),
                                Wrap(new Border(), MaskTxt), DefaultWIFIBtn, TestWIFIBtn, LoadWIFIBtn, WriteWIFIBtn),
                            EncryLabel, PwdLabel, IPAddressLabel, GatewayLabel, MaskLabel))),
                Fill(BluetoothSetupExpander, Line(BlueDeviceImg, BluetoothStatusLabel, UpdatePI_B),
                    Row(Caption("BlueName"), BlueNameTxt), Row(Caption("BluePin"), BluePinTxt),
                    Line(QueryBTMacBtn, CompareBTBtn, DefaultBlueBtn, TestBlueBtn, LoadBlueBtn, WriteBlueBtn)),
                Fill(RS232SetupExpander,
                    Line(Captioned(Place(RS232PanelLeft, BaudRateCom, ParityCom, FlowControlCom),
                            Caption("SerialBaudRate"), Caption("SerialParity"), Caption("SerialFlowControl")),
                        Captioned(Place(RS232PanelRight, DatabitsCom, StopBitsCom, DefaultRS232Btn, ReadRS232Btn, SetRS232Btn),
                            Caption("SerialDataBits"), Caption("SerialStopBits")))),
                Fill(EthernetSetupExpander, Line(EtherDeviceImg, EthernetStatusLabel, UpdatePI_E),
                    Line(NetMacAddLabel, ReadMACAddressBtn, SearchDHCPIPBtn),
                    Line(Captioned(Place(EthernetPanelLeft, NetIPModeCome, NetPrinterNameTxt, NetPortNoTxt, DHCPTimeoutTxt),
                            Caption("IPModeLabel"), Caption("PrinterNameLabel"), Caption("PortNumberLabel"), Caption("DHCPTimeout")),
                        Captioned(Place(EthernetPanelRight, Wrap(new Border(), NetIPTxt), Wrap(new Border(), NetGatewayTxt),
                                Wrap(new Border(), NetMaskTxt), DefaultNetSettingBtn, SetMacAddressBtn, ReadNetBtn, WriteNetBtn),
                            NetIPLabel, NetGatewayLabel, NetMaskLabel))),
                Fill(SettingFileExpander, Line(LoadFileBtn, SaveFileBtn)));
            // Its negative top margin would lift it out of its line
            RibbonSilverTailCom.VerticalAlignment = VerticalAlignment.Bottom;
            // The function tab has no expanders. Each optional module line starts with its image,
            // and the disk row keeps its two buttons on the combo box's line.
            Tab(PrinterFunctionTab,
                Line(RestartBtn, FactoryDefaultBtn, PrintTestPageBtn, RTCBtn, CutForwardBtn, CutBackwardBtn, QueryBasBtn,
                    EnableMStorageBtn),
                Row(Caption("Disk"), DiskCom, FormatDiskBtn, GetDiskInfoBtn), Line(BuzzOnBtn, BuzzOffBtn),
                Line(WifiModuleBrandImg, Row(WifiModuleBrandLab, WifiModuleBrandCom, WifiModuleBrandSetBtn)),
                Line(WifiFreqImg, Row(WifiFreqLab, WifiFreqCom, WifiFreqLoadBtn, WifiFreqWriteBtn)),
                Line(RFIDModuleBrandImg, Row(RFIDModuleBrandLab, ModuleBrandCom, ModuleBrandSetBtn)),
                Line(CutterImg, Row(CutterLab, CutterOnOffCom, CutterOnOffLoadBtn, CutterOnOffWriteBtn)),
                Line(RewinderImg, Row(RewinderLab, RewinderOnOffCom, RewinderOnOffLoadBtn, RewinderOnOffWriteBtn)),
                Line(TagIDSettingsImg, Row(TagIDSettingsLab, GapDetTypeCom, GapDetTypeLoadBtn, GapDetTypeWriteBtn)),
                Line(AutoCalibrationBtn_Copy, LabelAutoCalibrationBtn));
            // The command line is a single Row, with the send button after the box.
            Tab(CommandToolTab, Fill(SendCommandExpander, Row(Caption("Command"), CommandContentTxt, SendCommandBtn)),
                Fill(SendFileExpander, SendFileBtn));
            // Both file name rows of the read list share the FileName caption key, so they show
            // the same caption.
            Tab(FileManagerTab,
                Fill(ReadListExpander, Row(Caption("Contents"), FileContentTxt), lvUsers1,
                    Line(DramRadio, FlashRadio, NandRadio, LoadFileListBtn, DeleteFileListBtn),
                    Row(Caption("FileName"), FileNameTxt1), Row(Caption("FileName"), FileNameTxt2)),
                Fill(LoadListExpander, Row(Caption("FileName"), FileNameTxt), Row(Caption("FileSize"), FileSizeTxt),
                    Row(Caption("Memory"), MemoryCom), Line(SelectFileBtn, UploadFileBtn)));
            // Each test is a stack of lines, the memory bank first, then one line for each option: its
            // check box and its fields. Beside the stack stand the test's results and its buttons,
            // as the margins that UHFUI sets expect.
            Tab(RFIDTestTab,
                Fill(UHFGen2TestExpander,
                    Line(Stack(
                            Row(Caption("MemoryBank"), Stack(WriteDataMemoryBankGen2Com, StartingBlockLab), StartingBlockTxt),
                            Line(WriteDataUnlockCheckbox, Stack(WriteDataUnlockCom, UnlockAccessPwdLab), WriteDataUnlockPwdTxt),
                            Line(WriteDataCheckbox, WriteDataTxt, WriteProtocolCtrlCheckbox, WriteProtocolCtrlTextblock),
                            Line(WriteDataLockCheckbox, Stack(WriteDataLockCom, LockAccessPwdLab), WriteDataLockPwdTxt)),
                        Results(WriteDataResultGen2Lab, WriteDataUnlockResultTxt, WriteDataResultTxt, WriteDataLockResultTxt),
                        WriteDataGen2Btn, WriteAccessLockCheckbox),
                    Line(Stack(
                            Line(Row(Caption("MemoryBank"),
                                    Stack(ReadDataMemoryBankCom, StartingBlockReadGen2Lab, StartingBlockReadGen2Txt)),
                                Row(Caption("NumberOfCharacters"), NumberOfCharactersReadTxt)),
                            Row(Caption("ReadData"), ReadDataGen2Txt)),
                        Results(ReadDataResultGen2Lab, ReadDataResultGen2Txt), Stack(FeedBtn, ReadDataGen2Btn)),
                    Line(Stack(
                            Line(SetAccessPwdUnlockCheckbox, SetAccessPwdUnlockCom,
                                Row(Caption("UnlockAccessPwdLab"), SetAccessPwdUnlockPwdTxt)),
                            Line(SetAccessPwdCheckbox, WriteAccessPwdTxt),
                            Line(SetAccessPwdLockCheckbox, SetAccessPwdLockCom,
                                Row(Caption("LockAccessPwdLab"), SetAccessPwdLockPwdTxt))),
                        Results(ReturnResult2, UnlockResultTxt1, WriteAccessPwdResultTxt, LockResultTxt1), WriteUHFBtn1),
                    Line(OldAccessPasswordCheckbox, Stack(OldAccessPwdTxt1, ReturnAccessPasswordLab, ReturnAccessPwdTxt),
                        Results(ReturnResult3, ReadAccessPwdResultTxt), LoadUHFBtn1),
                    Line(Stack(
                            Line(KillUnlockCheckbox, KillUnlockCom, Row(Caption("UnlockAccessPwdLab"), KillOldAccessPwdTxt)),
                            Line(WriteKillPasswordCheckbox, WriteKillPwdTxt),
                            Line(KillLockCheckbox, KillLockCom, Row(Caption("LockAccessPwdLab"), KillNewAccessPwdTxt))),
                        Results(KillReturnResult, KillUnlockResultTxt, WriteKillPwdResultTxt, KillLockResultTxt),
                        KillWriteUHFBtn),
                    Line(OldAccessPasswordCheckbox1, Stack(OldAccessPwdTxt2, ReturnKillPasswordLab, ReturnKillPwdTxt),
                        Results(ReturnResult4, KillResultTxt), LoadUHFBtn2),
                    Line(Row(Caption("SetRemovePwdCheckbox"), KillPwdTxt1), Results(ReturnResultRemoveTag, KillResultTxt1),
                        SendUHFBtn)),
                Fill(UHFGJBTestExpander,
                    Line(Stack(
                            Line(SetWritePwdCheckbox, Row(Caption("OldPassword"), OldSetWritePwdTxt),
                                Row(Caption("NewPassword"), NewSetWritePwdTxt)),
                            Line(SetReadPwdCheckbox, Row(Caption("OldPassword"), OldSetReadPwdTxt),
                                Row(Caption("NewPassword"), NewSetReadPwdTxt)),
                            Line(SetStatusPwdCheckbox, Row(Caption("OldPassword"), OldSetStatusPwdTxt),
                                Row(Caption("NewPassword"), NewSetStatusPwdTxt)),
                            Line(SetRemovePwdCheckbox, Row(Caption("OldPassword"), OldSetRemovePwdTxt),
                                Row(Caption("NewPassword"), NewSetRemovePwdTxt))),
                        Results(ReturnResultGJB1, SetWritePwdResultTxt, SetReadPwdResultTxt, SetStatusPwdResultTxt,
                            SetRemovePwdResultTxt),
                        WriteGJB1Btn),
                    Line(Row(Caption("MemoryBank"), StatusMemoryBankCom), Row(Caption("PwdLabel"), StatusPwdGJBTxt),
                        Row(Caption("Status"), StatusCom), Results(StatusReturnResultGJB, StatusGJBResultTxt), SetStatusGJBBtn),
                    Line(Stack(
                            Row(Caption("MemoryBank"), Stack(WriteDataMemoryBankCom, StartingBlockGJBLab), StartingBlockGJBTxt),
                            Row(Caption("PwdLabel"), WritePwdGJBTxt), Row(Caption("WriteDataCheckbox"), WriteDataGJBTxt)),
                        Results(ReturnResultGJB2, WriteDataGJBResultTxt), WriteGJB2Btn),
                    Line(Stack(
                            Line(Row(Caption("MemoryBank"), Stack(ReadDataMemoryBankGJBCom, ReadStartingBlockGJBLab),
                                    ReadStartingBlockGJBTxt),
                                Row(Caption("NumberOfCharacters"), NumberOfCharactersReadGJBTxt)),
                            Row(Caption("PwdLabel"), ReadPwdGJBTxt), Row(Caption("ReadData"), ReadDataGJBTxt)),
                        Results(ReturnResultGJB3, ReadDataResultGJBTxt), Stack(FeedGJBBtn, ReadDataGJBBtn)),
                    Line(Row(Caption("SetRemovePwdCheckbox"), KillPwdGJBTxt), Results(ReturnResultRemoveTagGJB, KillResultGJBTxt),
                        SendGJBBtn)));
            // A GPIO row: its check box, then each field with its caption
            StackPanel Gpo(CheckBox box, ComboBox signal, TextBox delay0, TextBox pulse0, TextBox delay1, TextBox pulse1,
                ComboBox condition)
            {
                // The caption keys are the same for all seven outputs, and the captions are not
                // fields, so they are never named.
                return Line(box, Row(Caption("SignalState"), signal), Row(Caption("Delay0"), delay0),
                    Row(Caption("Pulse0"), pulse0), Row(Caption("Delay1"), delay1), Row(Caption("Pulse1"), pulse1),
                    Row(Caption("Condition"), condition));
            }
            StackPanel Gpi(CheckBox box, ComboBox signal, TextBox pulse, ComboBox function, TextBox value, Label unit)
            {
                // The unit label follows the value box on its line. Its caption comes from the dot
                // key, through CaptionKey.
                return Line(box, Row(Caption("SignalState"), signal), Row(Caption("Pulse"), pulse),
                    Row(Caption("GPIFunction"), function), Row(Caption("GPIValue"), value, unit));
            }
            // Output lines come first, then their buttons, then the input lines and their buttons,
            // all in one expander.
            Tab(GPIOSettingTab, Fill(GPIOTestExpander,
                Gpo(GPO1Checkbox, SignalStateGPO1Com, delay0GPO1Txt, pulse0GPO1Txt, delay1GPO1Txt, pulse1GPO1Txt, ConditionGPO1Com),
                Gpo(GPO2Checkbox, SignalStateGPO2Com, delay0GPO2Txt, pulse0GPO2Txt, delay1GPO2Txt, pulse1GPO2Txt, ConditionGPO2Com),
                Gpo(GPO3Checkbox, SignalStateGPO3Com, delay0GPO3Txt, pulse0GPO3Txt, delay1GPO3Txt, pulse1GPO3Txt, ConditionGPO3Com),
                Gpo(GPO4Checkbox, SignalStateGPO4Com, delay0GPO4Txt, pulse0GPO4Txt, delay1GPO4Txt, pulse1GPO4Txt, ConditionGPO4Com),
                Gpo(GPO5Checkbox, SignalStateGPO5Com, delay0GPO5Txt, pulse0GPO5Txt, delay1GPO5Txt, pulse1GPO5Txt, ConditionGPO5Com),
                Gpo(GPO6Checkbox, SignalStateGPO6Com, delay0GPO6Txt, pulse0GPO6Txt, delay1GPO6Txt, pulse1GPO6Txt, ConditionGPO6Com),
                Gpo(GPO7Checkbox, SignalStateGPO7Com, delay0GPO7Txt, pulse0GPO7Txt, delay1GPO7Txt, pulse1GPO7Txt, ConditionGPO7Com),
                Line(GPODeafultBtn, LoadAllGPOBtn, SetGPOBtn),
                Gpi(GPI1Checkbox, SignalStateGPI1Com, pulseGPI1Txt, ConditionGPI1Com, GPI1UnitTxt, GPI1UnitLab),
                Gpi(GPI2Checkbox, SignalStateGPI2Com, pulseGPI2Txt, ConditionGPI2Com, GPI2UnitTxt, GPI2UnitLab),
                Gpi(GPI3Checkbox, SignalStateGPI3Com, pulseGPI3Txt, ConditionGPI3Com, GPI3UnitTxt, GPI3UnitLab),
                Gpi(GPI4Checkbox, SignalStateGPI4Com, pulseGPI4Txt, ConditionGPI4Com, GPI4UnitTxt, GPI4UnitLab),
                Line(GPIDeafultBtn, LoadAllGPIBtn, SetGPIBtn)));
        }

        /// <summary>
        /// Names every control field after itself in the window's name scope, for FindName and the
        /// handlers' Name checks; gives labels, buttons, boxes, expanders, tabs and items their
        /// caption by resource key, result links their text, and text and combo boxes a usable width.
        /// </summary>
        private void NameAndCaptionControls()
        {
            // Gives the window its own name scope, so RegisterName below has a scope to register
            // into and FindName on the window resolves these names.
            NameScope.SetNameScope(this, new NameScope());
            // DeclaredOnly limits the search to MainWindow's own instance fields, and NonPublic
            // includes the internal ones. Fields inherited from Window are left out.
            foreach (FieldInfo field in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields that do not hold a FrameworkElement, or are still null, come out as null
                // and are skipped, and so is the window itself.
                FrameworkElement element = field.GetValue(this) as FrameworkElement;
                if (element == null || element == this)
                    continue;
                // The name and the registration both use the field name, so FindName("ReadGNBtn")
                // returns the same button as the field. Registering a name twice throws, so this
                // loop must run only once.
                element.Name = field.Name;
                RegisterName(field.Name, element);
                // The tests go from most to least specific. An expander or tab item is also a
                // ContentControl, and setting its Content would replace the section that Fill or
                // Tab put there. Text boxes, combo boxes and other Controls without a content slot
                // get a 60-unit minimum width instead of a caption.
                if (element is HeaderedContentControl)
                    element.SetResourceReference(HeaderedContentControl.HeaderProperty, CaptionKey(field.Name));
                else if (element is ContentControl)
                    element.SetResourceReference(ContentProperty, CaptionKey(field.Name));
                else if (element is Control)
                    element.MinWidth = 60;
                else if (element is TextBlock)
                    element.SetResourceReference(TextBlock.TextProperty, field.Name == "WriteProtocolCtrlTextblock" ? field.Name : "ResultLink");
            }
        }

        /// <summary>
        /// A caption's key is its control's name, unless an existing key holds the caption (Dram,
        /// Flash, Nand) or later fills the label (setLabelUnitType, the status and GPI unit code).
        /// </summary>
        private static string CaptionKey(string name)
        {
            // A name ending in Lab loses those three letters; any other name loses Radio wherever
            // it appears. LabelWidthLab becomes LabelWidth and DramRadio becomes Dram.
            // WifiStatusLabel ends in Label, not Lab, so it keeps its whole name here.
            string bare = name.EndsWith("Lab") ? name.Remove(name.Length - 3) : name.Replace("Radio", "");
            // The spaces around the list and around the probe make this a whole-word match.
            // LabelWidth matches, but a bare LabelW would need a space after it and does not.
            // TagTypeLab, whose bare TagType is not listed, falls through to the later tests.
            if (" LabelWidth LabelHeight LayoutHeight GapDistance GapOffset BLineThickness BLineFeedLen ContinueOffset ReferenceX ReferenceY FeedOffset ReserveBlankLen LengthOfVoidPrintout Dram Flash Nand ".Contains(" " + bare + " "))
                return bare;
            // Two names return fixed keys that differ from their names.
            if (name == "PositionTagLab")
                return "Read/WritePositionOfTheTag(FromTheLabelTop)";
            if (name == "WifiConnectLabel")
                return "Disonnected";
            // Every status label, such as WifiStatusLabel, BluetoothStatusLabel or
            // EthernetStatusLabel, starts on the NotReady key.
            if (name.EndsWith("StatusLabel"))
                return "NotReady";
            // GPI1UnitLab to GPI4UnitLab all start on the dot key. Every other name is its own
            // key, for example TagTypeLab, USBRadio or ReadGNBtn.
            return name.EndsWith("UnitLab") ? "dot" : name;
        }

        /// <summary>
        /// Adds the children to the panel in order and returns the panel.
        /// </summary>
        private static Panel Place(Panel panel, params UIElement[] children)
        {
            // Children are added in the order given, which is also their visual order. An element
            // can have only one parent, so each control may be placed once; placing the same
            // control again throws.
            foreach (UIElement child in children)
                panel.Children.Add(child);
            return panel;
        }

        /// <summary>
        /// Gives the border its one child and returns the border.
        /// </summary>
        private static Border Wrap(Border border, UIElement child)
        {
            // Setting Child replaces any earlier child, so each border wraps exactly one field.
            border.Child = child;
            return border;
        }

        /// <summary>
        /// Fills the expander with the section's lines, one under another, and returns it.
        /// </summary>
        private static Expander Fill(Expander expander, params UIElement[] children)
        {
            // Replaces any earlier content of the expander, so each section is filled once.
            expander.Content = Place(new StackPanel(), children);
            return expander;
        }

        /// <summary>
        /// Stacks the tab's contents in a scroll viewer.
        /// </summary>
        private static void Tab(TabItem tab, params UIElement[] children)
        {
            // The scroll viewer lets a tab taller than the window scroll. The stack inside has no
            // height limit of its own.
            tab.Content = new ScrollViewer { Content = Place(new StackPanel(), children) };
        }

        /// <summary>
        /// A label whose caption follows the resource key.
        /// </summary>
        private static Label Caption(string key)
        {
            Label label = new Label();
            // A dynamic resource reference, so the caption updates when the resource behind the
            // key is replaced at run time.
            label.SetResourceReference(ContentProperty, key);
            return label;
        }

        /// <summary>
        /// Controls one under another.
        /// </summary>
        private static StackPanel Stack(params UIElement[] children)
        {
            // A StackPanel's default orientation is vertical. The cast holds because Place returns
            // the panel it was given.
            return (StackPanel)Place(new StackPanel(), children);
        }

        /// <summary>
        /// Controls side by side, each centred on the line.
        /// </summary>
        private static StackPanel Line(params UIElement[] children)
        {
            StackPanel line = (StackPanel)Place(new StackPanel { Orientation = Orientation.Horizontal }, children);
            // Centring each child keeps captions, boxes and buttons of different heights on one
            // middle line. Every child must be a FrameworkElement, or the cast in this loop
            // throws.
            foreach (FrameworkElement child in line.Children)
                child.VerticalAlignment = VerticalAlignment.Center;
            return line;
        }

        /// <summary>
        /// A field with its caption on its left, and the controls that follow it on its line.
        /// </summary>
        private static StackPanel Row(Control caption, FrameworkElement field, params UIElement[] more)
        {
            // Follow ties the caption to the field before both go on the line. The extra controls
            // are placed after the field, and Follow does not touch them.
            Follow(caption, field);
            // For example, Row(Caption("Disk"), DiskCom, FormatDiskBtn, GetDiskInfoBtn) gives one
            // horizontal line of four controls, captioned from the Disk key.
            return Line(new UIElement[] { caption, field }.Concat(more).ToArray());
        }

        /// <summary>
        /// The panel with a column of captions on its left, one for each of its children in
        /// order (an empty one for a button), so the panel keeps its fields as direct children.
        /// </summary>
        private static StackPanel Captioned(Panel panel, params Control[] captions)
        {
            StackPanel column = new StackPanel();
            // The loop walks the panel's children, not the captions. Captions beyond the child
            // count are dropped, and children beyond the captions get an empty label.
            // SysPanelRight has seven children and four captions, so its three buttons get empty
            // labels that keep the column rows level.
            for (int i = 0; i < panel.Children.Count; i++)
            {
                Control caption = i < captions.Length ? captions[i] : new Label();
                // Following the child's height and vertical margin keeps each caption level with
                // its child, even when the child's margin or visibility changes later.
                Follow(caption, (FrameworkElement)panel.Children[i]);
                column.Children.Add(caption);
            }
            // The caption column comes first and the panel second, side by side on one horizontal
            // line.
            return (StackPanel)Place(new StackPanel { Orientation = Orientation.Horizontal }, column, panel);
        }

        /// <summary>
        /// A column of results under the test's result link, each result box with its caption.
        /// </summary>
        private static StackPanel Results(TextBlock link, params TextBox[] results)
        {
            // The link heads the column, and each result box follows on its own line with a
            // ResultLink caption. For WriteDataResultGen2Lab and three boxes, the column has four
            // lines.
            StackPanel column = Stack(link);
            foreach (TextBox result in results)
                column.Children.Add(Row(Caption("ResultLink"), result));
            // Room for the negative left margins of the link and of the button after the column
            column.Margin = new Thickness(10, 0, 10, 0);
            return column;
        }

        /// <summary>
        /// Keeps the caption on its field's line: it takes the field's height, top and bottom
        /// margin and visibility (a border's child's), so it moves and hides with the field.
        /// </summary>
        private static void Follow(Control caption, FrameworkElement field)
        {
            // The right padding takes the small negative left margins of the result boxes
            caption.Padding = new Thickness(5, 0, 10, 0);
            // With the caption's height bound to the field's height, centred content keeps the
            // caption text at the field's middle.
            caption.VerticalContentAlignment = VerticalAlignment.Center;
            // ActualHeight changes with layout, so this binding keeps the caption's height in step
            // as the field is measured or resized.
            caption.SetBinding(HeightProperty, new Binding("ActualHeight") { Source = field });
            // Only the top and bottom of the field's margin pass to the caption, so a field's
            // negative left margin does not move the caption sideways. A field margin of (-20, 5,
            // 0, 8) gives the caption (0, 5, 0, 8).
            caption.SetBinding(MarginProperty, new Binding("Margin") { Source = field, Converter = new VerticalMargin() });
            // For a border, the visibility comes from its child, so hiding the box inside a border
            // also hides its caption. A border with no child falls back to the border itself.
            caption.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = (field as Border)?.Child ?? field });
        }

        /// <summary>
        /// A field's top and bottom margin, for the caption beside it.
        /// </summary>
        private class VerticalMargin : IValueConverter
        {
            /// <summary>
            /// Called with the field's Margin, which is always a Thickness, so the cast holds.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                Thickness margin = (Thickness)value;
                return new Thickness(0, margin.Top, 0, margin.Bottom);
            }

            /// <summary>
            /// The margin binding that uses this converter is one-way, so converting back is never
            /// requested.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
