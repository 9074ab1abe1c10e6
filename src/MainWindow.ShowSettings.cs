/*
 * Dispatches printer setting reads and writes over whichever transport DeviceType names ("USB",
 * "WIFI", "RS232" or "Ethernet"). It also decodes the printer's reply buffers into the settings
 * controls. Write handlers check that the relevant combobox has a selection, or show the
 * ColumnEmpty message. Most reply parsers first strip "FB:" extra bytes with removeRedundantByte,
 * map the rest onto a struct with BytesToStruct, fill the controls, set a read flag and, through
 * the dispatcher, re-enable the buttons and post LoadOK. The length fields go through the
 * pixel/unit helpers, which use UnitChange.PrinterDPI; SetPIColumnData sets that value, and until
 * then lengths are shown as raw dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

using PirnterUtility.Tool;
using PirnterUtility.Struct;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Net;
using Microsoft.Win32;
using System.Windows.Threading;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        #region Macfunction
        /// <summary>
        /// The USB branch raises USBConnect.IsSetRFIDModule only around the USBConnectAndSendCmd
        /// call and lowers it right after, the same pattern SetRFIDModuleBrandBtn_Click uses. The
        /// other transports send the command without the flag.
        /// </summary>
        private void SetWifiModuleBrandBtn_Click(object sender, RoutedEventArgs e)
        {


            // A SelectedIndex of -1 means no brand is chosen, so nothing is sent and only the
            // ColumnEmpty message appears.
            if (WifiModuleBrandCom.SelectedIndex != -1)
            {
                // A DeviceType outside the four cases matches no branch, so no command is sent and
                // no message is shown.
                switch (DeviceType)
                {
                    case "USB":
                        // Only the USB branch disables the buttons before sending; the socket and
                        // serial branches leave them as they are.
                        EnableOrDisableBtn(false);
                        USBConnect.IsSetRFIDModule = true;
                        USBConnectAndSendCmd("SetWifiModuleBrand");
                        USBConnect.IsSetRFIDModule = false;
                        break;

                    case "WIFI":
                        // The first argument picks the socket flavour: "W" for the WIFI transport,
                        // "E" for Ethernet, through the same method.
                        SocketConnectAndSendCmd("W", "SetWifiModuleBrand");
                        break;

                    case "RS232":
                        SerialPortConnect("SetWifiModuleBrand");
                        break;

                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetWifiModuleBrand");
                        break;
                }



            }
            else
            {
                // FindResource returns object; the "as string" cast yields null if the resource is
                // not a string.
                MessageBox.Show(FindResource("ColumnEmpty") as string);
            }
        }
        /// <summary>
        /// The read command text is passed in explicitly, and its last field names the transport:
        /// U, W, R or E, matching the branch.
        /// </summary>
        private void WifiFreqLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("ReadWifiFreq", "&GET,WIFI,BAND,U\r\n");
                    break;

                case "WIFI":
                    SocketConnectAndSendCmd("W", "ReadWifiFreq", "&GET,WIFI,BAND,W\r\n");
                    break;

                case "RS232":
                    SerialPortConnect("ReadWifiFreq", "&GET,WIFI,BAND,R\r\n");
                    break;

                case "Ethernet":
                    SocketConnectAndSendCmd("E", "ReadWifiFreq", "&GET,WIFI,BAND,E\r\n");

                    break;
            }

        }
        /// <summary>
        /// Unlike the brand handlers, this write sets no USBConnect flag; only the command name
        /// "SetWifiFreq" reaches the transport method.
        /// </summary>
        private void WifiFreqWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WifiFreqCom.SelectedIndex != -1)
            {
                switch (DeviceType)
                {
                    case "USB":
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetWifiFreq");
                        break;

                    case "WIFI":

                        SocketConnectAndSendCmd("W", "SetWifiFreq");
                        break;

                    case "RS232":

                        SerialPortConnect("SetWifiFreq");
                        break;

                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetWifiFreq");
                        break;
                }


            }
            else
            {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
            }
        }
        /// <summary>
        /// Same flow as the Wi-Fi brand setter, but it checks ModuleBrandCom and sends
        /// "SetRFIDModuleBrand".
        /// </summary>
        private void SetRFIDModuleBrandBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ModuleBrandCom.SelectedIndex != -1)
            {

                switch (DeviceType)
                {
                    case "USB":
                        EnableOrDisableBtn(false);
                        USBConnect.IsSetRFIDModule = true;
                        USBConnectAndSendCmd("SetRFIDModuleBrand");
                        USBConnect.IsSetRFIDModule = false;
                        break;

                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetRFIDModuleBrand");
                        break;

                    case "RS232":
                        SerialPortConnect("SetRFIDModuleBrand");
                        break;

                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetRFIDModuleBrand");
                        break;
                }



            }
            else
            {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
            }
        }

        /// <summary>
        /// Sends a "DV" read with two command strings, an "s" variant and a "d" variant, each
        /// tagged with the transport letter.
        /// </summary>
        private void GapDetTypeLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            // The shared field deviceSetAndRead is set to "TID" before the transport is chosen, so
            // it changes even when DeviceType matches no case.
            deviceSetAndRead = "TID";
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                    break;

                case "WIFI":
                    SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                    break;

                case "RS232":
                    SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                    break;

                case "Ethernet":
                    SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                    break;
            }


        }

        /// <summary>
        /// The write path also sets deviceSetAndRead to "TID", even when no selection is made and
        /// only the ColumnEmpty message is shown.
        /// </summary>
        private void GapDetTypeWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            deviceSetAndRead = "TID";
            if (GapDetTypeCom.SelectedIndex != -1)
            {

                switch (DeviceType)
                {
                    case "USB":
                        EnableOrDisableBtn(false);
                        // The command name "SetDevice" is what the transport methods receive; the
                        // chosen index is not passed here.
                        USBConnectAndSendCmd("SetDevice");
                        break;

                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetDevice");
                        break;

                    case "RS232":
                        SerialPortConnect("SetDevice");
                        break;

                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetDevice");
                        break;
                }

            }
            else
            {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
            }
        }


        #endregion


        #region pixeltounits
        /// <summary>
        /// Converts a dot count into display text in the current unitType, with the decimals fixed
        /// per unit: mm to 1 place, cm to 2, inch to 3. For example, 12.34 mm shows as "12.3". With
        /// no DPI known (PrinterDPI 0), the raw dot count is returned unchanged. A unitType outside
        /// the four cases leaves the result null.
        /// </summary>
        private string ChkDPIandChangePixelToUnit(int pixel)
        {
            string str = null;
            if (UnitChange.PrinterDPI != 0)
            {
                switch (unitType)
                {
                    case "dot":
                        str = pixel.ToString();
                        break;
                    case "mm":
                        str = UnitChange.PixeltoMillim(pixel).ToString("0.0");
                        break;
                    case "cm":
                        str = UnitChange.PixeltoCm(pixel).ToString("0.00");
                        break;
                    case "inch":
                        str = UnitChange.PixeltoInch(pixel).ToString("0.000");
                        break;
                }
            }
            else
            {
                str = pixel.ToString();
            }

            return str;

        }

        /// <summary>
        /// Inverse of ChkDPIandChangePixelToUnit: turns a value typed in the current unit back into
        /// dots. For "dot", or while PrinterDPI is 0, the (int) cast truncates toward zero, so 12.9
        /// becomes 12. An unknown unitType returns 0.
        /// </summary>
        private int ChkDPIandChangeUnitToPixel(double unit)
        {
            int ct = 0;
            if (UnitChange.PrinterDPI != 0)
            {
                switch (unitType)
                {
                    case "dot":
                        ct = (int)unit;
                        break;
                    case "mm":
                        ct = UnitChange.MillimtoPixel(unit);
                        break;
                    case "cm":
                        ct = UnitChange.CmtoPixel(unit);
                        break;
                    case "inch":
                        ct = UnitChange.InchtoPixel(unit);
                        break;
                }
            }
            else
            {
                ct = (int)unit;
            }

            return ct;

        }

        #endregion

        #region SetPIColumnData
        /// <summary>
        /// Decodes the printer information reply into PIS and shows versions, serial number, model,
        /// counters, status and DPI. Storing the DPI in UnitChange.PrinterDPI makes every later
        /// length conversion depend on this reply.
        /// </summary>
        private void SetPIColumnData(byte[] data)
        {
            byte[] dataWithOutFB = null;

            // Replies that contain "FB:" carry extra bytes that removeRedundantByte strips before
            // the bytes are mapped onto the struct. Without this step every struct field would be
            // shifted.
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            // BytesToStruct maps the buffer onto PI_SETTING by position, so the "FB:" bytes must
            // already be removed here.
            PIS = (PrinterSettings.PI_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(PrinterSettings.PI_SETTING));//回傳值轉成 struct

            // Contains checks for "B:" anywhere, but Remove(0, 2) drops the first two characters,
            // so the prefix is expected at the start; for example, "B:1.2" becomes "1.2".
            if (PIS.assBootstrapeVersion.Contains("B:"))
            {

                PIS.assBootstrapeVersion = PIS.assBootstrapeVersion.Remove(0, 2);
            }
            BootstrapeVersionTxt.Text = PIS.assBootstrapeVersion;
            // The raw option device value goes to getOptionDevice, which fills its own controls.
            getOptionDevice(PIS.umOptionDevice);

            // Same prefix handling as the bootstrap version: "U:" is stripped from the start of
            // the u-boot version.
            if (PIS.assuBootVersion.Contains("U:"))
            {

                PIS.assuBootVersion = PIS.assuBootVersion.Remove(0, 2);
            }
            uBootVersionTxt.Text = PIS.assuBootVersion;

            // The long kernel field is shown when the short field's text contains '*', or when the
            // long field's byte 0 is 71 and byte 2 is 46. The long field must hold at least three
            // bytes for this check to run.
            if (Encoding.Default.GetString(PIS.assKernelVersion).Contains("*") || (PIS.assKernelVersionLong[0] == 71 && PIS.assKernelVersionLong[2] == 46))
            {

                KernelVersionTxt.Text = Encoding.Default.GetString(PIS.assKernelVersionLong);
            }
            else
            {
                KernelVersionTxt.Text = Encoding.Default.GetString(PIS.assKernelVersion);
            }

            PirnterSNTxt.Text = Encoding.Default.GetString(PIS.assSerialNumber);
            PirnterModuleNameTxt.Text = PIS.assModelName;
            PrintedLengthTxt.Text = PIS.ulPrintedLength_mm.ToString();
            PrintedLabelsTxt.Text = PIS.ulPrintedLabels.ToString();
            CuttedCountTxt.Text = PIS.ulCuttedCount.ToString();

            // The unsigned status is cast to int before getPrinterStatus maps it onto the status
            // display.
            getPrinterStatus((int)PIS.ulPrinterStatus);

            // From here on, ChkDPIandChangePixelToUnit and ChkDPIandChangeUnitToPixel use this
            // DPI. A reply with DPI 0 puts both back into raw dot mode.
            UnitChange.PrinterDPI = (int)PIS.ulDPI;
            DPITxt.Text = PIS.ulDPI.ToString() + "(dpi)";

            isReadPIData = true;
            // Dispatcher.Invoke runs synchronously at Background priority, so the buttons are
            // re-enabled before the LoadOK message is posted.
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);

            // On USB, only the first printer information read chains a GN read. That way the
            // general settings are shown with the DPI just learned. The flag is set afterwards on
            // every transport, so on other transports the first read consumes it without chaining.
            if (!isGetDPI && DeviceType == "USB")
            {
                USBConnectAndSendCmd("GN", "&GET,GN,U,s\r\n", "&GET,GN,U,d\r\n");
            }
            isGetDPI = true;
        }
        #endregion

        #region SetGNColumnData
        /// <summary>
        /// Decodes the general settings reply into GNS and fills the print, label, cut and sensor
        /// controls. Each length is a dot count converted through ChkDPIandChangePixelToUnit; each
        /// option is written straight into a combobox index.
        /// </summary>
        private void SetGNColumnData(byte[] data)
        {
            byte[] dataWithOutFB = null;

            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            GNS = (GenericSettings.GN_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(GenericSettings.GN_SETTING));//回傳值轉成 struct
            FeedOffsetBox.Text = ChkDPIandChangePixelToUnit(GNS.slFeedOffset_dot);
            // Speed is stored 1-based, so 1 ips selects index 0 and 4 ips selects index 3.
            SpeedCom.SelectedIndex = GNS.slSpeed_ips - 1;
            DensityCom.SelectedIndex = GNS.slDensity;
            ThermalModeCom.SelectedIndex = GNS.slThermalMode;
            DirectionCom.SelectedIndex = GNS.slDirection;
            MirrorCom.SelectedIndex = GNS.slMirror;
            ReferenceXTxt.Text = ChkDPIandChangePixelToUnit(GNS.slReferenceX_dot);
            ReferenceYTxt.Text = ChkDPIandChangePixelToUnit(GNS.slReferenceY_dot);
            DrawReverseCom.SelectedIndex = GNS.slDrawReverse;
            TypeCom.SelectedIndex = GNS.slGapSensor;
            LabelTypeCom.SelectedIndex = GNS.slLabelType;
            LabelWidthTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelWidth_dot);
            // When USBConnect.mLength is 340, the label height comes from umCalibrateLabelLen
            // instead of slLabelHeight_dot. The layout height below always uses slLabelHeight_dot.
            if (USBConnect.mLength == 340)
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.umCalibrateLabelLen);
            }
            else
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelHeight_dot);
            }
            LayoutHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelHeight_dot);
            GapDistanceTxt.Text = ChkDPIandChangePixelToUnit(GNS.slGapDistance_dot);
            GapOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNS.slGapOffset_dot);
            BLineThicknessTxt.Text = ChkDPIandChangePixelToUnit(GNS.slBLineThickness_dot);
            BLineFeedLenTxt.Text = ChkDPIandChangePixelToUnit(GNS.slBLineFeedLen_dot);
            ContinueOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNS.slContinueOffset_dot);

            CutNumberTxt.Text = GNS.slCutNumber.ToString();
            CutActionCom.SelectedIndex = GNS.slCutAction;

            CutModeCom.SelectedIndex = GNS.slCutMode;
            BackAfterCut.SelectedIndex = GNS.slBackAfterCut;
            // ReadWriteAfterCutCom also takes slBackAfterCut here. SetRFIDColumnData sets the same
            // combobox from its own field, so whichever reply is parsed last decides its value.
            ReadWriteAfterCutCom.SelectedIndex = GNS.slBackAfterCut;

            // An after-print value of 5 maps to index 4, and every other value maps to its own
            // index, so both 4 and 5 select index 4.
            if (GNS.slAfterPrint == 5)
            {
                PostPrintActionCom.SelectedIndex = GNS.slAfterPrint - 1;
            }
            else
            {
                PostPrintActionCom.SelectedIndex = GNS.slAfterPrint;
            }

            OnDemandCom.SelectedIndex = GNS.slOnDemand;

            CoverCloseAutoFeedCom.SelectedIndex = GNS.slCoverCloseAutoFeed;
            // Any exception from this assignment is swallowed, leaving ReverseSensorCom on its
            // previous selection.
            try
            {
                ReverseSensorCom.SelectedIndex = GNS.ulGapReverse;

            }
            catch
            {

            }
            // The blank length is cleared when the remove-blank combobox ends up with no
            // selection. Otherwise the stored millimetres are converted to dots, then to the
            // display unit; with unitType "mm" that is a round trip through whole dots.
            RemoveBlankCom.SelectedIndex = GNS.usIsContinueLabelRemoveBlank;
            if (RemoveBlankCom.SelectedIndex == -1)
            {
                ReserveBlankLenTxt.Text = "";
            }
            else
            {
                ReserveBlankLenTxt.Text = ChkDPIandChangePixelToUnit(UnitChange.MillimtoPixel(GNS.usReserveBlankLen_mm));
            }


            isReadGNData = true;

            this.Dispatcher.Invoke(DispatcherPriority.Background,
               new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            // enableLengthColumn runs after the buttons are re-enabled and before the LoadOK
            // message.
            enableLengthColumn();
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);



        }

        #endregion

        #region setSysColumn
        /// <summary>
        /// Decodes the system settings reply into SYS and fills the character, code page, storage,
        /// emulation, keyboard and LCD language controls. Unlike the other parsers, it sets no read
        /// flag, enables only SetSysBtn and calls MessageBoxUIUpdate directly rather than through
        /// the dispatcher.
        /// </summary>
        private void setSysColumn(byte[] data)
        {
            byte[] dataWithOutFB = null;

            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            SYS = (SystemSettings.SY_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(SystemSettings.SY_SETTING));//回傳值轉成 struct
            CharBitCom.SelectedIndex = SYS.slCharBits;
            // Code page, emulation type and keyboard country go through helper setters rather than
            // a direct SelectedIndex, which leaves the value-to-item mapping to them.
            setCodePage(SYS.slCodePage);
            AutoRunFileTxt.Text = SYS.assAutoRunFile;
            StorageDeveCom.SelectedIndex = SYS.slStorageDeviceSel;
            AutoEmulateCom.SelectedIndex = SYS.slEnParserAuto;
            setEmulationType(SYS.slEmulationType);
            setKBDCountry(SYS.slKBD_Country);
            LcdLanCom.SelectedIndex = SYS.slLCD_Language;
            SetSysBtn.IsEnabled = true;
            MessageBoxUIUpdate(FindResource("LoadOK") as string);

        }

        #endregion

        #region SetSensorColumnData
        /// <summary>
        /// Reads the sensor reply without a struct. It starts at offset addFBLen, the count of
        /// leading "FB:" bytes. It decodes six 4-byte little-endian integers at offsets 0, 4, 8,
        /// 12, 16 and 20, then one byte at offset 40, and pushes each into its combobox. The buffer
        /// must hold at least 41 + addFBLen bytes.
        /// </summary>
        private void SetSensorColumnData(byte[] buffer, int addFBLen)
        {
            // The whole buffer, leading bytes included, is kept in SensorData.
            SensorData = buffer;
            int templen = 0;
            int tempi = addFBLen;
            int count = 0;
            while (tempi < 4 + addFBLen)
            {
                // Each byte is shifted by 8 bits per position, least significant first. For
                // example, bytes 0x02, 0x01, 0x00, 0x00 give 2 | (1 << 8) = 258.
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------0-3------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), AutoRefLevelCom, templen);
            Console.WriteLine("Ref_SensorLevel:" + templen);

            templen = 0;
            tempi = 4 + addFBLen;
            count = 0;
            while (tempi < 8 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------4-7------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), AutoSeeLevelCom, templen);
            Console.WriteLine("See_SensorLevel:" + templen);
            templen = 0;
            tempi = 8 + addFBLen;
            count = 0;
            while (tempi < 12 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------8-11------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), ManRefEmitLevelCom, templen - 1);
            Console.WriteLine("RefSensor_Emit_Level:" + templen);
            templen = 0;
            tempi = 12 + addFBLen;
            count = 0;
            while (tempi < 16 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------12-15------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), ManSeeEmitLevelCom, templen - 1);
            Console.WriteLine("SeeSensor_Emit_Level:" + templen);
            templen = 0;
            tempi = 16 + addFBLen;
            count = 0;
            while (tempi < 20 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------16-19------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), ManRefReadLevelCom, templen);
            Console.WriteLine("RefSensor_Read_Level:" + templen);
            templen = 0;
            tempi = 20 + addFBLen;
            count = 0;
            while (tempi < 24 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------20-23------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), ManSeeReadLevelCom, templen);
            Console.WriteLine("SeeSensor_Read_Level:" + templen);
            // The sensor flag is set before the ribbon byte is decoded; bytes 24 to 39 are not
            // read by this method.
            isReadSensorSetting = true;

            templen = 0;
            tempi = 40 + addFBLen;
            count = 0;
            // This loop runs once, so templen is just the single byte at offset 40 + addFBLen.
            while (tempi < 41 + addFBLen)
            {
                templen = templen | (buffer[tempi] << count * 8);
                tempi = tempi + 1;
                count = count + 1;
            }
            /*------40------*/
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new ReceiveComboboxUIUpdateDelegate(ReceiveComboboxUIUpdate), RibbonSilverTailCom, templen);
            Console.WriteLine("RibbonSilverTail:" + templen);
            templen = 0;
            // Dispatcher.Invoke is synchronous, so the combobox already reflects the ribbon value.
            // Any selection other than index 0 or 1, including -1, is forced back to 0.
            if (RibbonSilverTailCom.SelectedIndex != 0 && RibbonSilverTailCom.SelectedIndex != 1)
            {
                RibbonSilverTailCom.SelectedIndex = 0;
            }

            // When the manual read-level labels are hidden, the auto-level comboboxes get a left
            // margin of 54, or 11 when language index 2 is selected.
            if (language.SelectedIndex != 2)
            {
                if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }
                if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }
            }
            else
            {
                if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
                if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
            }


            this.Dispatcher.Invoke(DispatcherPriority.Background,
               new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);
        }

        #endregion

        #region SetRFMColumnData
        /// <summary>
        /// Decodes the RFID module reply into RFM and shows type, protocol, version, serial number,
        /// power and regulation. The power combobox is rebuilt to the range that fits the module
        /// type.
        /// </summary>
        private void SetRFMColumnData(byte[] data)
        {
            byte[] dataWithOutFB = null;

            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            // A stripped reply of exactly "0\r\n" counts as a failed read. The buttons come back,
            // LoadFail is shown, and RFM and isReadRFIDModule stay as they were.
            if (Encoding.Default.GetString(dataWithOutFB) == "0\r\n")
            {
                this.Dispatcher.Invoke(DispatcherPriority.Background,
                   new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                this.Dispatcher.Invoke(DispatcherPriority.Background,
                    new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadFail") as string);
                return;
            }

            RFM = (RFIDModuleSettings.RFIDModule_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(RFIDModuleSettings.RFIDModule_SETTING));//回傳值轉成 struct
            ModuleTypeTxt.Text = RFM.assType;
            ModuleProtocolTxt.Text = RFM.assProtocol;
            // "9810" is tested before "980C6", so a type text containing both takes the first
            // branch. That branch lists power 0 to 26 and shows the three extra RFID items.
            if (ModuleTypeTxt.Text.Contains("9810"))
            {
                RFID0EComboboxItem.Visibility = Visibility.Visible;
                RFID0FComboboxItem.Visibility = Visibility.Visible;
                RFID10ComboboxItem.Visibility = Visibility.Visible;
                RFOutputPowerCom.Items.Clear();
                for (int i = 0; i <= 26; i++)
                {
                    RFOutputPowerCom.Items.Insert(i, i);
                }
            }
            else if (ModuleTypeTxt.Text.Contains("980C6"))
            {
                RFID0EComboboxItem.Visibility = Visibility.Visible;
                RFID0FComboboxItem.Visibility = Visibility.Visible;
                RFID10ComboboxItem.Visibility = Visibility.Visible;
                RFOutputPowerCom.Items.Clear();
                // Items are 10 to 30, so item i sits at index i - 10; for example, power 25 is at
                // index 15.
                for (int i = 10; i <= 30; i++)
                {
                    RFOutputPowerCom.Items.Insert(i - 10, i);
                }
            }
            else
            {
                // Other module types hide the three extra RFID items and list power 0 to 20 at
                // matching indexes.
                RFOutputPowerCom.Items.Clear();
                RFID0EComboboxItem.Visibility = Visibility.Collapsed;
                RFID0FComboboxItem.Visibility = Visibility.Collapsed;
                RFID10ComboboxItem.Visibility = Visibility.Collapsed;
                for (int i = 0; i <= 20; i++)
                {
                    RFOutputPowerCom.Items.Insert(i, i);
                }
            }


            // The index offset matches the list built above: only 980C6 lists start at 10.
            if (ModuleTypeTxt.Text.Contains("980C6"))
            {
                RFOutputPowerCom.SelectedIndex = Convert.ToInt32(RFM.usPowerLevel) - 10;
            }
            else
            {
                RFOutputPowerCom.SelectedIndex = Convert.ToInt32(RFM.usPowerLevel);
            }


            ModuleVersionTxt.Text = RFM.assVer;
            ModuleNumberTxt.Text = RFM.assSN;
            // The regulation value is 1-based, so regulation 1 selects index 0.
            RFRegulationsCom.SelectedIndex = Convert.ToInt32(RFM.usRegulation) - 1;
            isReadRFIDModule = true;

            this.Dispatcher.Invoke(DispatcherPriority.Background,
               new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);
        }

        #endregion

        #region SetRFIDColumnData
        /// <summary>
        /// Decodes the RFID settings reply into RFID. Each control assignment is wrapped so that an
        /// exception selects a fixed fallback instead of aborting the rest. For example, write
        /// retries fall back to index 6 and tag type to index 7.
        /// </summary>
        private void SetRFIDColumnData(byte[] data)
        {
            byte[] dataWithOutFB = null;

            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            RFID = (RFIDSettings.RFID_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(RFIDSettings.RFID_SETTING));//回傳值轉成 struct
            try { AdaptiveAntennaCom.SelectedIndex = RFID.usAdaptiveAntenna; }
            catch { AdaptiveAntennaCom.SelectedIndex = 0; }
            try { WriteRetriesCom.SelectedIndex = RFID.usWriteRetries; }
            catch { WriteRetriesCom.SelectedIndex = 6; }
            // The labels-to-try count is 1-based: a value of 1 selects index 0, and the fallback
            // is index 2.
            try { TryEncodingLabelsCom.SelectedIndex = RFID.usLabelsTryEncoding - 1; }
            catch { TryEncodingLabelsCom.SelectedIndex = 2; }

            // Error handling is stored as a character: 'E' selects index 2, 'P' selects index 1,
            // and anything else selects index 0.
            if (RFID.usErrorHandling == 'E')
                ErrorHandlingCom.SelectedIndex = 2;
            else if (RFID.usErrorHandling == 'P')
                ErrorHandlingCom.SelectedIndex = 1;
            else
                ErrorHandlingCom.SelectedIndex = 0;
            // Void print speed starts at 2 in the reply, so a speed of 2 selects index 0.
            try { VoidPrintSpeedCom.SelectedIndex = RFID.usVoidPrintSpeed - 2; }
            catch { VoidPrintSpeedCom.SelectedIndex = 0; }
            try { TagTypeCom.SelectedIndex = RFID.smTagType - 1; }
            catch { TagTypeCom.SelectedIndex = 7; }
            // The tag position and void printout length are dot counts shown in the current unit,
            // with "0" as the fallback.
            try { PositionTagTxt.Text = ChkDPIandChangePixelToUnit(RFID.smPositionTag); }
            catch { PositionTagTxt.Text = "0"; }
            try { LengthOfVoidPrintoutTxt.Text = ChkDPIandChangePixelToUnit(RFID.smLengthVoidPrintout); }
            catch { LengthOfVoidPrintoutTxt.Text = "0"; }
            try { ReadWriteAfterCutCom.SelectedIndex = RFID.usBackAfterReadWrite; }
            catch { ReadWriteAfterCutCom.SelectedIndex = 0; }
            try { NumOfValidLabelTxt.Text = RFID.ulNumberOfValidLabels.ToString(); }
            catch { NumOfValidLabelTxt.Text = ""; }
            try { NumOfVoidLabelTxt.Text = RFID.ulNumberOfInValidLabels.ToString(); }
            catch { NumOfVoidLabelTxt.Text = ""; }
            try { RfidCalibrateModeCom.SelectedIndex = RFID.usRfidCalibrateMode; }
            catch { RfidCalibrateModeCom.SelectedIndex = 0; }
            try { ShiftRWPositionCom.SelectedIndex = RFID.usShiftRW_Position; }
            catch { ShiftRWPositionCom.SelectedIndex = 0; }
            isReadRFIDSetting = true;
            this.Dispatcher.Invoke(DispatcherPriority.Background,
              new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);
        }

        #endregion

        #region SetReadRFIDColumnData
        /// <summary>
        /// Decodes the tag read reply into ReadRFID and shows tag data, bank sizes, protocol bits,
        /// TID information and password status as text. Each field is wrapped so that a failing one
        /// is left empty.
        /// </summary>
        private void SetReadRFIDColumnData(byte[] data)
        {
            byte[] dataWithOutFB = null;

            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
            {
                //去除 FB 的 Byte 回傳值
                dataWithOutFB = PirnterUtility.Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                dataWithOutFB = data;
            }

            ReadRFID = (ReadRFIDSettings.ReadRFID_SETTING)ConvertTool.BytesToStruct(dataWithOutFB, typeof(ReadRFIDSettings.ReadRFID_SETTING));//回傳值轉成 struct
            try { TagDataTxt.Text = ReadRFID.assTagData; }
            catch { TagDataTxt.Text = ""; }
            // This builds text such as "Tid:96,EPC:128,User:512" followed by the Bits resource.
            // FindResource throws when the key is missing, and the catch then clears the text.
            try { MemoryBankSizeTxt.Text = "Tid:" + ReadRFID.umTidBankSize.ToString() + ",EPC:" + ReadRFID.umEpcBankSize.ToString() + ",User:" + ReadRFID.umUserBankSize.ToString() + FindResource("Bits")?.ToString(); }
            catch { MemoryBankSizeTxt.Text = ""; }
            try { ProtocolBitsTxt.Text = ReadRFID.umProtocalBits.ToString(); }
            catch { ProtocolBitsTxt.Text = ""; }
            try { TidInformationTxt.Text = ReadRFID.assTidInfo; }
            catch { TidInformationTxt.Text = ""; }
            // Both passwords are joined into one line, "Access Pwd:" then ",Kill Pwd:", taken as
            // the struct strings.
            try { PasswordStatusTxt.Text = "Access Pwd:" + ReadRFID.assAccessPwd + ",Kill Pwd:" + ReadRFID.assKillPwd; }
            catch { PasswordStatusTxt.Text = ""; }
            this.Dispatcher.Invoke(DispatcherPriority.Background,
             new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background,
                new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("LoadOK") as string);
        }


        #endregion
       


    }
}
